/*
 * Shows a picture and a localized description for the DLC theme selected in a scroll list, driven
 * by events raised on DLCManager.Instance. Awake subscribes the handlers. InitPreview builds
 * per-index sprite names and localization keys from ActiveTheme, then fills the preview. Move
 * events store the latest position mapping and selected index. In Roller mode they fire the
 * Animator's ZoomOut trigger at once; in Listing mode they start a short cooldown, and Update
 * checks it each frame before firing the trigger. UpdatePreview reads the stored state to pick
 * which index to display.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GallaNix.Localization;
using GallaNix;

public class PreViewController : MonoBehaviour
{
    /// <summary>
    /// Seconds a Listing selection must stay unchanged before the preview zooms out; each move
    /// restarts the count.
    /// </summary>
    const double m_updatePreviewCoolDownTime = 0.3f;

    /// <summary>
    /// Cooldown timer in seconds; a negative value means it is stopped, and 0 or above means it is
    /// counting.
    /// </summary>
    private double m_currentTime;
    /// <summary>
    /// Index the preview last displayed in Listing mode, compared with the selected index to decide
    /// whether a zoom is still needed.
    /// </summary>
    private int m_currentShowPreviewIndexForListing;

    private UISprite m_previewItemSprite;
    private UILabel m_previewItemLabel;
    private Dictionary<int, string> m_scrollItemIndex2SpritName;
    private Dictionary<int, string> m_scrollItemIndex2PreviewText;
    /// <summary>
    /// Maps each scroll item index to its position in the scroll view; in Roller mode the item at
    /// position 0 is the one previewed.
    /// </summary>
    private Dictionary<int, int> m_scrollItemIndex2ScrollIndex;
    private int m_currentSelectedScrollItemIndex;
    // Use this for initialization
    void Awake()
    {
        // Start with the cooldown stopped so Update does nothing until a Listing move restarts it.
        m_currentTime = -1;
        RegistEvents();
        // Scales all three axes by the same screen-width factor, so the preview keeps its
        // proportions while fitting the screen.
        transform.localScale = new Vector3(
                Util.ScreenWidthAdaptorScale * transform.localScale.x,
                Util.ScreenWidthAdaptorScale * transform.localScale.y,
                Util.ScreenWidthAdaptorScale * transform.localScale.z);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        if (m_scrollItemIndex2SpritName != null)
        {
            m_scrollItemIndex2SpritName.Clear();
            m_scrollItemIndex2SpritName = null;
        }

        if (m_scrollItemIndex2PreviewText != null)
        {
            m_scrollItemIndex2PreviewText.Clear();
            m_scrollItemIndex2PreviewText = null;
        }

        if (m_scrollItemIndex2ScrollIndex != null)
        {
            m_scrollItemIndex2ScrollIndex.Clear();
            m_scrollItemIndex2ScrollIndex = null;
        }

        m_currentSelectedScrollItemIndex = 0;
    }
    // Update is called once per frame
    void Update()
    {
        CheckIsCoolTimeOutForListing();
    }

    void RegistEvents()
    {
        DLCManager.Instance.onInit += InitPreview;
        DLCManager.Instance.onMoveUp += OnMoveUp;
        DLCManager.Instance.onMoveDown += OnMoveDown;
        DLCManager.Instance.onBackMainMenu += StopCoolTimeCount;
        // Unsubscription is tied to DLCManager's own onDestroy event, and UnRegistEvents removes
        // itself there as well.
        DLCManager.Instance.onDestroy += UnRegistEvents;
    }

    void UnRegistEvents()
    {
        DLCManager.Instance.onInit -= InitPreview;
        DLCManager.Instance.onMoveUp -= OnMoveUp;
        DLCManager.Instance.onMoveDown -= OnMoveDown;
        DLCManager.Instance.onBackMainMenu -= StopCoolTimeCount;
        DLCManager.Instance.onDestroy -= UnRegistEvents;
    }

    void InitPreview(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        m_currentSelectedScrollItemIndex = 0;
        m_currentShowPreviewIndexForListing = m_currentSelectedScrollItemIndex;
        m_scrollItemIndex2ScrollIndex = new Dictionary<int, int>();
        m_scrollItemIndex2SpritName = new Dictionary<int, string>();

        var arrayLenth = DLCManager.Instance.ActiveTheme.Length;
        for (int i = 0; i < arrayLenth; i++)
        {

            // Sprite names are the theme name plus "_Preview", so a theme named Forest uses the
            // sprite Forest_Preview.
            var previewName = DLCManager.Instance.ActiveTheme[i].ThemeName.ToString() + "_Preview";
            m_scrollItemIndex2SpritName.Add(i, previewName);
        }

        m_scrollItemIndex2PreviewText = new Dictionary<int, string>();
        for (int i = 0; i < arrayLenth; i++)
        {
            // Keys use the upper-cased theme name, so a theme named Forest maps to
            // UI_DLC_01_FOREST_DES.
            var text = "UI_DLC_01_" + DLCManager.Instance.ActiveTheme[i].ThemeName.ToString().ToUpper() + "_DES";
            m_scrollItemIndex2PreviewText.Add(i, text);
        }

        // Both children are found by name; if either is missing, Find returns null and the
        // GetComponent call throws.
        m_previewItemSprite = gameObject.transform.Find("PreViewItem").GetComponent<UISprite>();
        m_previewItemLabel = gameObject.transform.Find("PreViewText").GetComponent<UILabel>();

        // The caller's mapping must be stored first, because UpdatePreview reads it to choose the
        // index.
        UpdateScrollIndex(_scrollItemIndex2ScrollIndex, _currentIndex);
        UpdatePreview();
    }

    void OnMoveUp(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex)
    {
        switch (_type)
        {
            case DLCManager.ScrollType.Roller:
                UpdateScrollIndex(_scrollItemIndex2ScrollIndex, _currentIndex);
                gameObject.GetComponent<Animator>().SetTrigger("ZoomOut");
                break;
            case DLCManager.ScrollType.Listing:
                // Listing moves only restart the cooldown; Update fires ZoomOut once 0.3 s pass
                // without another move.
                m_currentTime = 0;
                UpdateScrollIndex(_scrollItemIndex2ScrollIndex, _currentIndex);
                break;
            default:
                Debug.Log("why did you choose [Unknow] cycling type for DLC?");
                break;
        }
    }

    void OnMoveDown(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _preSelectItemIndex)
    {
        switch (_type)
        {
            case DLCManager.ScrollType.Roller:
                UpdateScrollIndex(_scrollItemIndex2ScrollIndex, _currentIndex);
                gameObject.GetComponent<Animator>().SetTrigger("ZoomOut");
                break;
            case DLCManager.ScrollType.Listing:
                m_currentTime = 0;
                UpdateScrollIndex(_scrollItemIndex2ScrollIndex, _currentIndex);
                break;
            default:
                Debug.Log("why did you choose [Unknow] cycling type for DLC?");
                break;
        }
    }

    public void UpdatePreview()
    {
        // Roller mode previews the item at scroll position 0, and Listing mode previews the
        // selected index. A result of -1 makes the dictionary lookups below throw
        // KeyNotFoundException.
        var selectItemIndex = CheckCurrentSelItemIndex(DLCManager.Instance.ThemeItemCyclingType, m_scrollItemIndex2ScrollIndex, m_currentSelectedScrollItemIndex);

        m_previewItemSprite.spriteName = m_scrollItemIndex2SpritName[selectItemIndex];
        var textValue = LocalizationManager.Instance.GetTermTranslation(m_scrollItemIndex2PreviewText[selectItemIndex]);
        m_previewItemLabel.text = textValue;

        // Recording what is shown lets the cooldown check skip a zoom when the selection returns
        // to this same item.
        if (DLCManager.Instance.ThemeItemCyclingType == DLCManager.ScrollType.Listing)
        {
            m_currentShowPreviewIndexForListing = m_currentSelectedScrollItemIndex;
        }
    }

    private void UpdateScrollIndex(Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        // Keeps the dictionary reference as passed, so this class reads the same object the event
        // supplied.
        m_scrollItemIndex2ScrollIndex = _scrollItemIndex2ScrollIndex;
        m_currentSelectedScrollItemIndex = _currentIndex;
    }

    private int CheckCurrentSelItemIndex(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        // Stays -1 when no item sits at position 0 or the type is neither Roller nor Listing.
        int selItemIndex = -1;
        switch (_type)
        {
            case DLCManager.ScrollType.Roller:
                // Looks up keys 0 through Count-1 in order, so the mapping needs consecutive keys
                // from 0; a gap throws. Example: for {0:2, 1:0, 2:1}, key 1 holds 0, so 1 is
                // returned.
                for (int i = 0; i < _scrollItemIndex2ScrollIndex.Count; i++)
                {
                    if (_scrollItemIndex2ScrollIndex[i] == 0)
                    {
                        selItemIndex = i;
                        break;
                    }
                }
                break;
            case DLCManager.ScrollType.Listing:
                selItemIndex = _currentIndex;
                break;
            default:
                Debug.Log("why did you choose [Unknow] cycling type for DLC?");
                break;
        }

        return selItemIndex;
    }

    private void StopCoolTimeCount(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        // Returning to the main menu stops the cooldown so no pending zoom fires afterwards.
        m_currentTime = -1;
    }

    private void CheckIsCoolTimeOutForListing()
    {
        // The timer runs only in Listing mode; Roller zooms are fired directly by the move
        // handlers.
        if (m_currentTime >= 0 && DLCManager.Instance.ThemeItemCyclingType == DLCManager.ScrollType.Listing)
        {
            m_currentTime = m_currentTime + Time.deltaTime;

            // Example: a move sets the timer to 0, and at 60 fps it passes 0.3 after about 18
            // frames. If index 2 is shown while 3 is selected, ZoomOut fires. If the two are
            // equal, the timer keeps counting until the next move or a return to the main menu.
            if ((m_currentTime >= m_updatePreviewCoolDownTime) &&
                (m_currentShowPreviewIndexForListing != m_currentSelectedScrollItemIndex))
            {
                // Stopping the timer before triggering makes the zoom fire only once per cooldown.
                m_currentTime = -1;
                gameObject.GetComponent<Animator>().SetTrigger("ZoomOut");
            }
        }
    }
}
