/*
 * Medal-category menu item that, while its menu is shown, spawns a MedalTypeState object under
 * itself with this item's title type, scale and position, and destroys it on hide. The item counts
 * as available only while that object exists and reports its type unlocked. Selecting it turns
 * hyper jump on and fills the shared description box. A slash-separated translation goes into a
 * two-label description prefab; otherwise an unlocked-description text is written into the box's
 * label. Once the menu has hidden after a press, it sets MedalSystemManager's current title type
 * to Fun.
 */
using UnityEngine;
using UNO.GamePlay;
using Valdemex.Util;
using GallaNix;
using GallaNix.Localization;

public class Script_MedalSystem_Action : MenuItemBase
{
    /// <summary>
    /// Prefab instantiated on each menu show; it must carry a MedalTypeState component.
    /// </summary>
    public GameObject m_medalSystemState;

    /// <summary>
    /// Applied after parenting with worldPositionStays false, so this value and m_localPosition are
    /// relative to this item.
    /// </summary>
    public Vector3 m_localScale;

    public Vector3 m_localPosition;

    public ETitleType m_titleType;

    /// <summary>
    /// Prefab for the two-part description, with LeftLabel, RightLabel and IconSprite children.
    /// </summary>
    public GameObject m_medalDesc;

    /// <summary>
    /// Exists only between onMenuShown and onMenuHides; the availability checks treat null as
    /// locked.
    /// </summary>
    private GameObject m_spawnedItemObject;

    /// <summary>
    /// Replaced by a new instance on each selection that has a two-part description.
    /// </summary>
    private GameObject m_spawnedDescObject;

    protected override void onMenuShown()
    {
        base.onMenuShown();
        // Spawn medal system action object
        m_spawnedItemObject = GameObject.Instantiate(m_medalSystemState);
        m_spawnedItemObject.transform.SetParent(transform, false);
        m_spawnedItemObject.transform.localScale = m_localScale;
        m_spawnedItemObject.transform.localPosition = m_localPosition;
        m_spawnedItemObject.GetComponent<MedalTypeState>().m_titleType = m_titleType;
        m_spawnedItemObject.GetComponent<MedalTypeState>().ShowState();
        // On non-phone screens, the item is active only between menu show and menu hide.
        if (!Util.IsUsePhoneScreen)
        {
            this.gameObject.SetActive(true);
        }
    }


    void OnItemSelected()
    {
        MenuManager.Instance.ToggleHyperJump(true);
        string insertStr = LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT02_DESC");
        // "A/B" splits into two parts and takes the two-label path, while text without a slash
        // gives one part and falls to the else branch; with extra slashes only the first two parts
        // are used.
        string[] descs = insertStr.Split('/');
        if (descs.Length >= 2)
        {
            GameObject[] descGameObjects = GameObject.FindGameObjectsWithTag("Transient");

            // Instantiated before the search, so it stays unparented if no MenuItemDes object is
            // found.
            m_spawnedDescObject = GameObject.Instantiate(m_medalDesc);

            foreach (GameObject go in descGameObjects)
            {
                // Each matching object loses its text child and receives the new description under
                // Container; with several matches, the same instance is moved to each in turn and
                // ends under the last one.
                if (go.name.Contains("MenuItemDes"))
                {
                    Transform textObject = go.transform.Find("Container/text");
                    if (textObject != null)
                    {
                        Destroy(go.transform.Find("Container/text").gameObject);
                    }
                    m_spawnedDescObject.transform.SetParent(go.transform.Find("Container"), false);
                    UpdateText(descs);
                }
            }
        }
        else
        {
            // Written only when the spawned state reports its type unlocked.
            UpdateText(LocalizationManager.Instance.GetTermTranslation("UI_TITLE_CAT02_UNLOCKED_DESC"));
        }
    }

    void UpdateText(string _text)
    {
        // Writes into every MenuItemDes label under Transient-tagged objects; a missing
        // Container/text child throws.
        if (m_spawnedItemObject.GetComponent<MedalTypeState>().IsTypeUnlock())
        {
            GameObject[] descGameObjects = GameObject.FindGameObjectsWithTag("Transient");
            foreach (GameObject go in descGameObjects)
            {
                if(go.name.Contains("MenuItemDes"))
                {
                    Transform descTextObject = go.transform.Find("Container/text");
                    descTextObject.gameObject.GetComponent<UILabel>().text = _text;
                }
            }
        }
    }
    /// <summary>
    /// Fills both labels and centres the pair by shifting the prefab by half the width difference.
    /// For example, a 200-wide left label and a 120-wide right label give (200 - 120) / 2 = 40, so
    /// the prefab sits at (40, -16, 0).
    /// </summary>
    void UpdateText(string[] _texts)
    {
        m_spawnedDescObject.transform.Find("LeftLabel").GetComponent<UILabel>().text = _texts[0];
        m_spawnedDescObject.transform.Find("RightLabel").GetComponent<UILabel>().text = _texts[1];

        float leftLabelWidth = m_spawnedDescObject.transform.Find("LeftLabel").GetComponent<UILabel>().width;
        float leftLabelHeight = m_spawnedDescObject.transform.Find("LeftLabel").GetComponent<UILabel>().height;
        float rightLabelWidth = m_spawnedDescObject.transform.Find("RightLabel").GetComponent<UILabel>().width;
        float rightLabelHeight = m_spawnedDescObject.transform.Find("RightLabel").GetComponent<UILabel>().height;
        float iconWidth = m_spawnedDescObject.transform.Find("IconSprite").GetComponent<UISprite>().width;
        float iconHeight = m_spawnedDescObject.transform.Find("IconSprite").GetComponent<UISprite>().height;

        float padding = (leftLabelWidth - rightLabelWidth) / 2.0f;
        m_spawnedDescObject.transform.localPosition = new Vector3(padding, -16f, 0);
    }
    void OnItemDeselected()
    {

        MenuManager.Instance.ToggleHyperJump(false);
    }

    void OnItemPressed()
    {
        MenuManager.Instance.menuHiddenCallBack += new MenuManager.menuHiddenCallBackDelegate(ActionCallBack);
    }

    void ActionCallBack()
    {
        processNextScene();
    }

    void processNextScene()
    {
        // Always Fun, whatever m_titleType holds.
        MedalSystemManager.m_currentTitleType = ETitleType.Fun;
    }

    public override void OnItemPreValidate()
    {
        // Pre-validation goes through only while the spawned state exists and is unlocked.
        if (ValidateItemAvailableImpl())
        {
            base.OnItemPreValidate();
        }
    }

    public override bool ValidateItemAvailable()
    {

        // The local check runs first, so while no state object exists, the base check is skipped.
        return ValidateItemAvailableImpl() && base.ValidateItemAvailable();
    }

    protected override void onMenuHides()
    {
        base.onMenuHides();
        // Destroying the object and clearing the field keeps the availability checks false until
        // the next show.
        Destroy(m_spawnedItemObject);
        m_spawnedItemObject = null;
        if (!Util.IsUsePhoneScreen)
        {
            this.gameObject.SetActive(false);
        }
    }

    private bool ValidateItemAvailableImpl()
    {
        return m_spawnedItemObject != null && m_spawnedItemObject.GetComponent<MedalTypeState>().IsTypeUnlock();
    }
}
