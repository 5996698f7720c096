/*
 * Main-menu DLC item that listens for the network card-click message and forwards the chosen card
 * to MenuManager as a console selection. Each time its menu shows, it switches the icon's material
 * to the Uno/MenuItem shader when Shader.Find can locate it.
 */
using UnityEngine;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;
using UIFramework;

public class Script_MainMenu_DLC : MenuItemBase
{
    public Script_MainMenu_DLC()
    { }

    void Start()
    {
        // The listener is added in Start and removed in OnDestroy.
        NetworksManager.Instance.AddMessageListener((ushort)MessageId.ClickMainMenuCard, OnRecvConsoleMessages);
    }

    void OnDestroy()
    {
        NetworksManager.Instance.RemoveMessageListener((ushort)MessageId.ClickMainMenuCard, OnRecvConsoleMessages);
    }

    void onSpawn()
    {
        // Reading renderer.material gives this renderer its own material instance, so the shader
        // swap leaves the shared material untouched.
        Renderer renderer = transform.Find("BoneRoot/Menu_Icon").GetComponent<SkinnedMeshRenderer>();

        Material material = renderer.material;

        Shader standardShader = Shader.Find("Uno/MenuItem");

        if (null != standardShader)
        {
            material.shader = standardShader;
        }
    }

    private void OnRecvConsoleMessages(object _msg)
    {
        GallaNix.PL_MessageMainMenuCard CardBtn = _msg as GallaNix.PL_MessageMainMenuCard;
        // Messages of any other type are ignored; an index outside currentMenu.menuItems throws.
        if (CardBtn != null)
        {
            MenuManager.Instance.onConsoleSelected(MenuManager.Instance.currentMenu.menuItems[CardBtn.CurrentSelectCardIndex]);
        }
    }

    protected override void onMenuShown()
    {
        
        base.onMenuShown();

        onSpawn();
    }

    void OnItemSelected()
    {
    }

    void OnItemDeselected()
    {
    }

    protected override void onMenuHides()
    {
        base.onMenuHides();
    }

    void onMenuShowsReady()
    {
    }
}
