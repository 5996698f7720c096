/*
 * Menu item for the social medal title, with the same spawn-on-show and destroy-on-hide handling
 * of the medal-state prefab. On selection, it reads a localized description and splits it on '/'.
 * With two or more parts, it puts a two-label description prefab into each transient "MenuItemDes"
 * object, in place of that object's text child. With fewer parts, it writes the unlocked
 * description into the existing label, but only if the title type is unlocked. The item counts as
 * available only while the spawned state exists and reports its type as unlocked; this gates both
 * validation overrides.
 */
using GallaNix;
using GallaNix.Localization;
using UnityEngine;
using UNO.GamePlay;

public class Script_MedalSystem_Social : MenuItemBase
{
    public GameObject m_medalSystemState;
    public Vector3 m_localScale;
    public Vector3 m_localPosition;
    public ETitleType m_titleType;

    public GameObject m_medalDesc;

    private GameObject m_spawnedItemObject;
    private GameObject m_spawnedDescObject;

    protected override void onMenuShown()
    {
        base.onMenuShown();
        m_spawnedItemObject = GameObject.Instantiate(m_medalSystemState);
        m_spawnedItemObject.transform.SetParent(transform, false);
        m_spawnedItemObject.transform.localScale = m_localScale;
        m_spawnedItemObject.transform.localPosition = m_localPosition;
        m_spawnedItemObject.GetComponent<MedalTypeState>().m_titleType = m_titleType;

        m_spawnedItemObject.GetComponent<MedalTypeState>().ShowState();

        if (!Util.IsUsePhoneScreen)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnItemSelected()
    {
        MenuManager.Instance.ToggleHyperJump(true);
        
        string descResult = LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT03_DESC");
        string[] descArray = descResult.Split('/');
        // For example, "A/B" gives two parts, which become the left and right labels, while text
        // without a '/' takes the else branch.
        if (descArray.Length >= 2)
        {
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Transient");
            // One instance is created before the loop, so each matching object reparents that same
            // instance and it ends up under the last match.
            m_spawnedDescObject = GameObject.Instantiate(m_medalDesc);
            foreach (GameObject gameObject in gameObjects)
            {
                if (gameObject.name.Contains("MenuItemDes"))
                {
                    // These locals named gameObject and transform hide the component's own
                    // properties inside the loop.
                    Transform transform = gameObject.transform.Find("Container/text");
                    if (transform != null)
                    {
                        // Unity's Destroy takes effect at the end of the frame, so the old text
                        // child still exists while the loop runs.
                        GameObject.Destroy(gameObject.transform.Find("Container/text").gameObject);
                    }

                    m_spawnedDescObject.transform.SetParent(gameObject.transform.Find("Container"), false);
                    UpdateText(descArray);
                }
            }
        }
        else
        {
            UpdateText(LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT03_UNLOCKED_DESC"));
        }
    }

    /// <summary>
    /// Writes into each matching "Container/text" label, but only when the spawned medal state
    /// reports its type as unlocked.
    /// </summary>
    private void UpdateText(string _text)
    {
        if (m_spawnedItemObject.GetComponent<MedalTypeState>().IsTypeUnlock())
        {
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Transient");
            foreach (GameObject gameObject in gameObjects)
            {
                if (gameObject.name.Contains("MenuItemDes"))
                {
                    Transform transform = gameObject.transform.Find("Container/text");
                    gameObject.transform.Find("Container/text").gameObject.GetComponent<UILabel>().text = _text;
                }
            }
        }
    }

    /// <summary>
    /// Safe to index 0 and 1 only because the caller checks for at least two parts.
    /// </summary>
    private void UpdateText(string[] _texts)
    {
        m_spawnedDescObject.transform.Find("LeftLabel").GetComponent<UILabel>().text = _texts[0];
        m_spawnedDescObject.transform.Find("RightLabel").GetComponent<UILabel>().text = _texts[1];
        float leftLabelWidth = m_spawnedDescObject.transform.Find("LeftLabel").GetComponent<UILabel>().width;
        float leftLabelHeight = m_spawnedDescObject.transform.Find("LeftLabel").GetComponent<UILabel>().height;
        float rightLabelWidth = m_spawnedDescObject.transform.Find("RightLabel").GetComponent<UILabel>().width;
        float rightLabelHeight = m_spawnedDescObject.transform.Find("RightLabel").GetComponent<UILabel>().height;
        float iconWidth = m_spawnedDescObject.transform.Find("IconSprite").GetComponent<UISprite>().width;
        float iconHeight = m_spawnedDescObject.transform.Find("IconSprite").GetComponent<UISprite>().height;

        // Offsets the prefab horizontally by half the width difference, for example (120 − 80) / 2
        // = 20, with y fixed at -16.
        float positionX = (leftLabelWidth - rightLabelWidth) / 2;
        m_spawnedDescObject.transform.localPosition = new Vector3(positionX, -16, 0);
    }

    private void OnItemDeselected()
    {
        MenuManager.Instance.ToggleHyperJump(false);
    }

    private void OnItemPressed()
    {
        MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
    }

    void ActionCallBack()
    {
        processNextScene();
    }

    void processNextScene()
    {
        MedalSystemManager.m_currentTitleType = ETitleType.Social;
    }

    public override void OnItemPreValidate()
    {
        // The base pre-validation runs only when the social type is available.
        if (ValidateItemAvailableImpl())
        {   
            base.OnItemPreValidate();
        }
    }

    public override bool ValidateItemAvailable()
    {        
        // Short-circuits, so the base check is never consulted while the type is locked or the
        // state has not been spawned.
        return ValidateItemAvailableImpl() && base.ValidateItemAvailable();
    }

    protected override void onMenuHides()
    {
        base.onMenuHides();

        GameObject.Destroy(m_spawnedItemObject);
        // Clearing the reference makes ValidateItemAvailableImpl return false while the menu is
        // hidden.
        m_spawnedItemObject = null;

        if (!Util.IsUsePhoneScreen)
        {
            gameObject.SetActive(false);
        }
    }

    private bool ValidateItemAvailableImpl()
    {
        return (m_spawnedItemObject != null) && m_spawnedItemObject.GetComponent<MedalTypeState>().IsTypeUnlock();
    }
}
