/*
 * Load-save menu item whose willShow always returns false. Selecting it halves the start colour of
 * each particle system under its last child. Pressing it, the confirm handler and the hidden-menu
 * callback all begin a match and load the game. showDescription writes the current UTC time into a
 * new description prefab under the Desktop object.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;

public class Script_LocalPlay_LoadSave : MenuItemBase
{
    void Start()
    {

    }

    void OnItemSelected()
    {
        // Treats the last child as the selection effect; with no children, GetChild(-1) throws.
        GameObject selectGameObject = transform.GetChild(transform.childCount - 1).gameObject;
        ParticleSystem[] rippleParticle = selectGameObject.GetComponentsInChildren<ParticleSystem>();
        for(int i = 0; i < rippleParticle.Length; ++i)
        {
            // Multiplying a Color by 0.5 scales all four channels, alpha included, so (1,1,1,1)
            // becomes (0.5,0.5,0.5,0.5); each selection halves it again, since deselection
            // restores nothing.
            rippleParticle[i].startColor = rippleParticle[i].startColor * 0.5f;
        }
    }


    void OnItemDeselected()
    {
    }

    void OnItemPressed()
    {
        processNextScene();
    }

    void ConfirmHandler()
    {
        processNextScene();
    }

    void ActionCallBack()
    {
        processNextScene();
    }

    void processNextScene()
    {
        DropInHandler.Instance.BeginMatch();
        GameLoading.LoadGame();
    }

    public override bool willShow()
    {
        return false;
    }

    private void showDescription()
    {
        //write current time into layer
        System.DateTime CurrentTime = System.DateTime.UtcNow;

        GameObject descPlane = GameObject.Find("Desktop");
        // Removes Desktop's last child before adding the new description, so Desktop must have at
        // least one child.
        Destroy(descPlane.transform.GetChild(descPlane.transform.childCount - 1).gameObject);

        GameObject descObject = Instantiate((GameObject)Resources.Load("Menu/2D_Assets/Prefabs/MenuItemDes", typeof(GameObject)));
        GameObject descTextObject = descObject.transform.Find("Container/text").gameObject;
        // The "f" format is the full date with a short time in the current culture.
        string desc = CurrentTime.ToString("f");
        descTextObject.GetComponent<UILabel>().text = desc;
        descObject.transform.SetParent(GameObject.Find("Desktop").transform);
    }
}
