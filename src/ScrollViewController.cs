/*
 * Builds and animates the DLC theme picker, a column of theme bar items created from a prefab
 * under this transform and driven by events that DLCManager raises. When onInit fires,
 * InitScrollItemPara builds the slot layout and the sprite-name map, then creates the items in one
 * of two layouts. In the Roller layout, items sit in numbered slots around the selected slot 0; in
 * the Listing layout, they form a fixed vertical list. onMoveUp and onMoveDown then move the items
 * (HOTween for Roller, sprite swaps and TweenScale for Listing), refresh the button tips and clear
 * the New label of the item just left. Item index i is the shared key into m_scrollViewItem, the
 * sprite-name map and the manager's item-to-slot dictionary, so all three must line up.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollViewController : MonoBehaviour
{
    /// <summary>
    /// Y positions for the Listing layout, one per item. InitScrollItemForListing reads entry i for
    /// each active theme, so the list needs at least as many entries as there are themes.
    /// </summary>
    public List<float> ScrollItemVerticalPosForListing;
    /// <summary>
    /// CheckDLCIsAvailable replaces this list with one fixed position when only a single theme is
    /// active.
    /// </summary>
    public List<Vector3> ScrollItemUnlockEffectPosForListing;
    /// <summary>
    /// Items in item-index order. The list is null until the onInit handler runs and null again
    /// after OnDestroy, so OnClickedItem and the move handlers need initialization first.
    /// </summary>
    private List<GameObject> m_scrollViewItem;
    /// <summary>
    /// Roller layout keyed by slot offset from the selected item. Slot 0 is the front slot; slots 1
    /// and 2 sit above it and slots -1 and -2 below it, with lower depth and smaller scale. The
    /// table is built only for the Roller type.
    /// </summary>
    private Dictionary<int, ScrollItemPara> m_scrollIndex2ScrollItemParaMap;
    /// <summary>
    /// Maps item index to base sprite name, built as the theme name plus "_Bar". The selected look
    /// appends "_Selected". CheckCurrentSelItemThemeName reverses the mapping by keeping the text
    /// before the first underscore.
    /// </summary>
    private Dictionary<int, string> m_scrollItemIndex2SpritName;
    /// <summary>
    /// Off-slot poses that the Roller move animation uses for items at the ends of the visible
    /// range. InitCheatPara fills them by item count. They keep default values for fewer than two
    /// items, and m_midCheatPara keeps them for every count except two.
    /// </summary>
    private ScrollItemPara m_upCheatPara, m_downCheatPara, m_midCheatPara;

    /// <summary>
    /// Pose for one Roller slot: the NGUI draw depth plus the local transform values that are
    /// applied to an item or tweened onto it.
    /// </summary>
    private struct ScrollItemPara
    {
        public int depth;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
    }

    /// <summary>
    /// Adjusts the Listing layout for a single theme and attaches the DLCManager handlers. It then
    /// multiplies this object's local scale and local position by
    /// GallaNix.Util.ScreenWidthAdaptorScale on every axis; for example, a factor of 0.8 turns
    /// position (100, 50, 0) into (80, 40, 0).
    /// </summary>
    private void Awake()
    {
        CheckDLCIsAvailable();
        RegistEvents();
        transform.localScale = new Vector3(GallaNix.Util.ScreenWidthAdaptorScale * transform.localScale.x, GallaNix.Util.ScreenWidthAdaptorScale * transform.localScale.y, GallaNix.Util.ScreenWidthAdaptorScale *  transform.localScale.z);
        transform.localPosition = new Vector3(GallaNix.Util.ScreenWidthAdaptorScale * transform.localPosition.x, GallaNix.Util.ScreenWidthAdaptorScale * transform.localPosition.y, GallaNix.Util.ScreenWidthAdaptorScale *  transform.localPosition.z);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Destroys every created item and drops the maps. Removing the event handlers is left to
    /// UnRegistEvents, which runs when DLCManager raises onDestroy.
    /// </summary>
    void OnDestroy()
    {
        // The null checks cover the case where onInit never fired and the collections were never
        // created.
        if (null != m_scrollViewItem)
        {
            for (int i = 0; i < m_scrollViewItem.Count; i++)
            {
                Destroy(m_scrollViewItem[i]);
            }
            m_scrollViewItem.Clear();
            m_scrollViewItem = null;
        }

        if (null != m_scrollIndex2ScrollItemParaMap)
        {
            m_scrollIndex2ScrollItemParaMap.Clear();
            m_scrollIndex2ScrollItemParaMap = null;
        }

        if (null != m_scrollItemIndex2SpritName)
        {
            m_scrollItemIndex2SpritName.Clear();
            m_scrollItemIndex2SpritName = null;
        }
    }

    private void Update()
    {        

    }

    /// <summary>
    /// Ties this view to the manager's events. onInit builds the items, onMoveUp and onMoveDown
    /// move the selection, onFinishOpenThemeCard removes the lock of the selected theme, and
    /// onDestroy detaches everything again.
    /// </summary>
    private void RegistEvents()
    {
        DLCManager.Instance.onInit += InitScrollItemPara;
        DLCManager.Instance.onFinishOpenThemeCard += HideLockIcon;
        DLCManager.Instance.onMoveUp += OnMoveUp;
        DLCManager.Instance.onMoveDown += OnMoveDown;
        DLCManager.Instance.onDestroy += UnRegistEvents;
    }

    /// <summary>
    /// Removes the same five handlers, including its own onDestroy subscription, so it runs once
    /// for each raised onDestroy.
    /// </summary>
    private void UnRegistEvents()
    {
        DLCManager.Instance.onInit -= InitScrollItemPara;
        DLCManager.Instance.onFinishOpenThemeCard -= HideLockIcon;

        DLCManager.Instance.onMoveUp -= OnMoveUp;
        DLCManager.Instance.onMoveDown -= OnMoveDown;
        DLCManager.Instance.onDestroy -= UnRegistEvents;
    }

    /// <summary>
    /// Public entry for item clicks; each item's GallaNix.ScrollItem gets this view in scrollView.
    /// It finds the item's index with a linear Equals search and forwards it, passing -1 when the
    /// object is not one of this view's items.
    /// </summary>
    public void OnClickedItem(GameObject _item)
    {
        int index = -1;
        for (int i = 0; i < m_scrollViewItem.Count; i++)
        {
            if (_item.Equals(m_scrollViewItem[i]))
            {
                index = i;
                break;
            }
        }
        DLCManager.Instance.NotifySelectItem(index);
    }

    private void CheckDLCIsAvailable()
    {
        // With exactly one active theme, the Listing layout shrinks to a single row at y 0 plus
        // one unlock effect position, matching the single item that Listing will create.
        if (1 == DLCManager.Instance.ActiveTheme.Length)
        {
            ScrollItemVerticalPosForListing.Clear();
            ScrollItemVerticalPosForListing.Add(0.0f);

            ScrollItemUnlockEffectPosForListing.Clear();
            ScrollItemUnlockEffectPosForListing.Add(new Vector3(-6f, 15f, -0.9f));
        }
    }

    /// <summary>
    /// onInit handler. For Roller, it builds the five-slot table and the edge poses before any item
    /// is created, because InitScrollItemForRoller reads the slot table. For both types, it builds
    /// the sprite-name map from DLCManager.Instance.ActiveTheme with keys 0..n-1. The map must
    /// exist before InitScrollViewItem, since both item builders and CheckCurrentSelItemThemeName
    /// read it.
    /// </summary>
    private void InitScrollItemPara(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        if (DLCManager.ScrollType.Roller == _type)
        {
            // Slots 2 and -2 are the outer rows: depth 0, scale 0.7, tilted 0.6 degrees on x
            // (negated for -2) and shifted 5 units right.
            ScrollItemPara scrollItemPara2 = new ScrollItemPara();
            scrollItemPara2.depth = 0;
            scrollItemPara2.localPosition = new Vector3(5f, 280f, 0f);
            scrollItemPara2.localRotation = Quaternion.Euler(new Vector3(0.6f, 0f, 0f));
            scrollItemPara2.localScale = new Vector3(0.7f, 0.7f, 0f);

            ScrollItemPara scrollItemPara1 = new ScrollItemPara();
            scrollItemPara1.depth = 1;
            scrollItemPara1.localPosition = new Vector3(0f, 160f, 0f);
            scrollItemPara1.localRotation = Quaternion.Euler(new Vector3(0.3f, 0f, 0f));
            scrollItemPara1.localScale = new Vector3(0.8f, 0.8f, 0f);

            // Slot 0 is the selected front item: the highest depth (3), the largest scale (0.9),
            // no tilt, and pulled forward to z -0.5.
            ScrollItemPara scrollItemPara0 = new ScrollItemPara();
            scrollItemPara0.depth = 3;
            scrollItemPara0.localPosition = new Vector3(0f, -10f, -0.5f);
            scrollItemPara0.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            scrollItemPara0.localScale = new Vector3(0.9f, 0.9f, 0f);

            ScrollItemPara scrollItemPara_1 = new ScrollItemPara();
            scrollItemPara_1.depth = 1;
            scrollItemPara_1.localPosition = new Vector3(0f, -178f, 0f);
            scrollItemPara_1.localRotation = Quaternion.Euler(new Vector3(-0.3f, 0f, 0f));
            scrollItemPara_1.localScale = new Vector3(0.8f, 0.8f, 0f);

            ScrollItemPara scrollItemPara_2 = new ScrollItemPara();
            scrollItemPara_2.depth = 0;
            scrollItemPara_2.localPosition = new Vector3(5f, -300f, 0f);
            scrollItemPara_2.localRotation = Quaternion.Euler(new Vector3(-0.6f, 0f, 0f));
            scrollItemPara_2.localScale = new Vector3(0.7f, 0.7f, 0f);

            // The table is recreated on every onInit, so a second init replaces it instead of
            // failing on duplicate keys in Add.
            m_scrollIndex2ScrollItemParaMap = new Dictionary<int, ScrollItemPara>();
            m_scrollIndex2ScrollItemParaMap.Add(2, scrollItemPara2);
            m_scrollIndex2ScrollItemParaMap.Add(1, scrollItemPara1);
            m_scrollIndex2ScrollItemParaMap.Add(0, scrollItemPara0);
            m_scrollIndex2ScrollItemParaMap.Add(-1, scrollItemPara_1);
            m_scrollIndex2ScrollItemParaMap.Add(-2, scrollItemPara_2);

            // Edge poses depend only on the number of roller items. For example, 4 items get up
            // and down poses at y 160 and -178, while 6 items get them at y 280 and -300.
            InitCheatPara(_scrollItemIndex2ScrollIndex.Count);
        }

        m_scrollItemIndex2SpritName = new Dictionary<int, string>();
        int themeCount = DLCManager.Instance.ActiveTheme.Length;
        for (int i = 0; i < themeCount; i++)
        {
            // A theme name containing '_' does not survive the round trip, because
            // CheckCurrentSelItemThemeName keeps only the part before the first underscore.
            string spriteName = DLCManager.Instance.ActiveTheme[i].ThemeName.ToString() + "_Bar";
            m_scrollItemIndex2SpritName.Add(i, spriteName);
        }

        InitScrollViewItem(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
    }

    /// <summary>
    /// Starts a fresh item list and hands off to the builder for the layout type. For an unknown
    /// type it only logs, leaving the list empty.
    /// </summary>
    private void InitScrollViewItem(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        m_scrollViewItem = new List<GameObject>();
        switch (_type)
        {
            case DLCManager.ScrollType.Roller:
                {
                    InitScrollItemForRoller(_scrollItemIndex2ScrollIndex);
                    break;
                }
            case DLCManager.ScrollType.Listing:
                {
                    InitScrollItemForListing(_currentIndex);
                    break;
                }
            default:
                {
                    Debug.Log("why did you choose [Unknow] cycling type for DLC?");
                    break;
                }
        }
    }

    /// <summary>
    /// Creates one prefab copy under this transform for each entry of the manager's item-to-slot
    /// map, keyed 0..Count-1. Each item gets its lock and New markers from licensing and view
    /// state. It then either takes the pose and depth of its slot or is deactivated when its slot
    /// is outside the visible range.
    /// </summary>
    private void InitScrollItemForRoller(Dictionary<int, int> _scrollItemIndex2ScrollIndex)
    {
        GameObject go = Resources.Load("Prefabs/DLC/ScrollItem", typeof(GameObject)) as GameObject;
        int itemCount = _scrollItemIndex2ScrollIndex.Count;
        for (int i = 0; i < itemCount; i++)
        {
            GameObject obj = GameObject.Instantiate(go);
            obj.transform.SetParent(transform);

            obj.transform.GetComponent<GallaNix.ScrollItem>().scrollView = this;
            m_scrollViewItem.Add(obj);
            // The theme name comes from the sprite-name map, so item i must also be a key there;
            // the roller count therefore may not exceed the active theme count. ParseEnum turns
            // the name into UNO.Theme_Enum for the licence check.
            string themeName = CheckCurrentSelItemThemeName(i);
            UNO.Theme_Enum currentTheme = GallaNix.Util.ParseEnum<UNO.Theme_Enum>(themeName);
            bool isThemeLocked = !DLCManager.Instance.IsAddtionalThemeLicensed(currentTheme);
            // Licensed themes lose the lock overlay; locked ones keep the prefab's lock child as
            // it is.
            if (!isThemeLocked)
            {
                m_scrollViewItem[i].transform.Find("ScrollItemLock").gameObject.SetActive(false);
            }

            // A theme marked true in m_DLCThemeViewStats has its New text and background hidden. A
            // theme that is absent, or marked false, keeps them.
            foreach (var item in DLCManager.Instance.m_DLCThemeViewStats)
            {
                if ((themeName == item.Key) && (item.Value == true))
                {
                    m_scrollViewItem[i].transform.Find("ScrollItemNewText").gameObject.SetActive(false);
                    m_scrollViewItem[i].transform.Find("ScrollItemNewLabelBG").gameObject.SetActive(false);
                    break;
                }
            }            

            // The visible range depends on item count. With 1 to 4 items only slots -1..1 are
            // shown; with 5 or more, slots -2..2, matching the keys of the slot table. For
            // example, with 4 items an item at slot 2 fails both tests and is deactivated.
            if ((1 <= _scrollItemIndex2ScrollIndex.Count && _scrollItemIndex2ScrollIndex.Count < 5 && (-1) <= _scrollItemIndex2ScrollIndex[i] && _scrollItemIndex2ScrollIndex[i] <= 1)
                || (5 <= _scrollItemIndex2ScrollIndex.Count && (-2) <= _scrollItemIndex2ScrollIndex[i] && _scrollItemIndex2ScrollIndex[i] <= 2))
            {
                UISprite sp = m_scrollViewItem[i].GetComponent<UISprite>();

                // Only the item in slot 0 shows the selected sprite, and it sets the button tips
                // from its own lock state.
                if (0 == _scrollItemIndex2ScrollIndex[i])
                {
                    sp.spriteName = m_scrollItemIndex2SpritName[i] + "_Selected";
                    DLCManager.Instance.UpdateBtnTips(isThemeLocked);
                }
                else
                {
                    sp.spriteName = m_scrollItemIndex2SpritName[i];
                }
                // All layers of the item share the slot depth, with the New text one higher so it
                // draws over its background. The front slot's higher depth makes it draw over its
                // neighbours.
                sp.depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth;
                m_scrollViewItem[i].transform.Find("ScrollItemLock").GetComponent<UISprite>().depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth;
                m_scrollViewItem[i].transform.Find("ScrollItemNewLabelBG").GetComponent<UISprite>().depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth;
                m_scrollViewItem[i].transform.Find("ScrollItemNewText").GetComponent<UILabel>().depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth + 1;
                m_scrollViewItem[i].transform.localPosition = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].localPosition;
                m_scrollViewItem[i].transform.localRotation = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].localRotation;
                m_scrollViewItem[i].transform.localScale = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].localScale;
            }
            else
            {
                m_scrollViewItem[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Builds one item per active theme without using any slot map. The item at _currentIndex gets
    /// the selected sprite and scale 0.95, the others 0.9. Each row takes its y from
    /// ScrollItemVerticalPosForListing and gets no rotation.
    /// </summary>
    private void InitScrollItemForListing(int _currentIndex)
    {
        GameObject go = Resources.Load("Prefabs/DLC/ScrollItem", typeof(GameObject)) as GameObject;
        int themeCount = DLCManager.Instance.ActiveTheme.Length;
        for (int i = 0; i < themeCount; i++)
        {
            GameObject obj = GameObject.Instantiate(go);
            obj.transform.SetParent(transform);

            obj.transform.GetComponent<GallaNix.ScrollItem>().scrollView = this;
            m_scrollViewItem.Add(obj);

            string themeName = CheckCurrentSelItemThemeName(i);
            UNO.Theme_Enum currentTheme = GallaNix.Util.ParseEnum<UNO.Theme_Enum>(themeName);
            bool isThemeLocked = !DLCManager.Instance.IsAddtionalThemeLicensed(currentTheme);
            if (!isThemeLocked)
            {
                m_scrollViewItem[i].transform.Find("ScrollItemLock").gameObject.SetActive(false);
            }


            foreach (var item in DLCManager.Instance.m_DLCThemeViewStats)
            {
                if ((themeName == item.Key) && (item.Value == true))
                {
                    m_scrollViewItem[i].transform.Find("ScrollItemNewText").gameObject.SetActive(false);
                    m_scrollViewItem[i].transform.Find("ScrollItemNewLabelBG").gameObject.SetActive(false);
                    break;
                }
            }
            
            UISprite sp = m_scrollViewItem[i].GetComponent<UISprite>();
            // If _currentIndex matches no item, every row is left unselected and the button tips
            // are not updated here.
            if (_currentIndex == i)
            {
                sp.spriteName = m_scrollItemIndex2SpritName[i] + "_Selected";
                DLCManager.Instance.UpdateBtnTips(isThemeLocked);

                m_scrollViewItem[i].transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
            }
            else
            {
                sp.spriteName = m_scrollItemIndex2SpritName[i];

                m_scrollViewItem[i].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            Vector3 position = new Vector3(0, ScrollItemVerticalPosForListing[i], 0);
            m_scrollViewItem[i].transform.localPosition = position;
            m_scrollViewItem[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    /// <summary>
    /// Chooses the off-slot poses by item count. The up and down poses sit at z 3 with a scale one
    /// step below the matching visible slot. Two items use the ±1 rows plus a mid pose, three or
    /// four items use the ±1 rows, and five or more use the ±2 rows. Fewer than two returns early
    /// and leaves the earlier or default values.
    /// </summary>
    private void InitCheatPara(int _scrollItemCount)
    {
        if (_scrollItemCount < 2)
        {
            return;
        }
        else if (2 == _scrollItemCount)
        {
            m_upCheatPara = new ScrollItemPara();
            m_upCheatPara.depth = 1;
            m_upCheatPara.localPosition = new Vector3(0f, 160f, 3f);
            m_upCheatPara.localRotation = Quaternion.Euler(new Vector3(0.3f, 0f, 0f));
            m_upCheatPara.localScale = new Vector3(0.7f, 0.7f, 0f);

            m_downCheatPara = new ScrollItemPara();
            m_downCheatPara.depth = 1;
            m_downCheatPara.localPosition = new Vector3(0f, -178f, 3f);
            m_downCheatPara.localRotation = Quaternion.Euler(new Vector3(-0.3f, 0f, 0f));
            m_downCheatPara.localScale = new Vector3(0.7f, 0.7f, 0f);

            m_midCheatPara = new ScrollItemPara();
            m_midCheatPara.depth = 3;
            m_midCheatPara.localPosition = new Vector3(0f, -10f, 0.3f);
            m_midCheatPara.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            m_midCheatPara.localScale = new Vector3(0.8f, 0.8f, 0f);
        }
        else if (3 <= _scrollItemCount && _scrollItemCount < 5)
        {
            m_upCheatPara = new ScrollItemPara();
            m_upCheatPara.depth = 1;
            m_upCheatPara.localPosition = new Vector3(0f, 160f, 3f);
            m_upCheatPara.localRotation = Quaternion.Euler(new Vector3(0.3f, 0f, 0f));
            m_upCheatPara.localScale = new Vector3(0.7f, 0.7f, 0f);

            m_downCheatPara = new ScrollItemPara();
            m_downCheatPara.depth = 1;
            m_downCheatPara.localPosition = new Vector3(0f, -178f, 3f);
            m_downCheatPara.localRotation = Quaternion.Euler(new Vector3(-0.3f, 0f, 0f));
            m_downCheatPara.localScale = new Vector3(0.7f, 0.7f, 0f);
        }
        else
        {
            m_upCheatPara = new ScrollItemPara();
            m_upCheatPara.depth = 0;
            m_upCheatPara.localPosition = new Vector3(5f, 280f, 3f);
            m_upCheatPara.localRotation = Quaternion.Euler(new Vector3(0.6f, 0f, 0f));
            m_upCheatPara.localScale = new Vector3(0.6f, 0.6f, 0f);

            m_downCheatPara = new ScrollItemPara();
            m_downCheatPara.depth = 0;
            m_downCheatPara.localPosition = new Vector3(5f, -300f, 3f);
            m_downCheatPara.localRotation = Quaternion.Euler(new Vector3(-0.6f, 0f, 0f));
            m_downCheatPara.localScale = new Vector3(0.6f, 0.6f, 0f);
        }
    }

    /// <summary>
    /// Moves the layout first, then refreshes the button tips for the newly selected item, then
    /// clears the New label of the item selected before the move. This handler passes isUp false;
    /// OnMoveDown is identical except that it passes true.
    /// </summary>
    private void OnMoveUp(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _PreSelectItemIndex)
    {
        ChangeScrollItemPara(false, _type, _scrollItemIndex2ScrollIndex, _currentIndex, _PreSelectItemIndex);
        UpdateBtns(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        UpdateNewLabel(_PreSelectItemIndex);
    }

    private void OnMoveDown(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _PreSelectItemIndex)
    {
        ChangeScrollItemPara(true, _type, _scrollItemIndex2ScrollIndex, _currentIndex, _PreSelectItemIndex);
        UpdateBtns(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        UpdateNewLabel(_PreSelectItemIndex);
    }

    /// <summary>
    /// Roller needs only the direction and the new slot map; Listing needs only the new and
    /// previous indices.
    /// </summary>
    private void ChangeScrollItemPara(bool isUp, DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex, int _PreSelectItemIndex)
    {
        switch (_type)
        {
            case DLCManager.ScrollType.Roller:
                {
                    ChangeScrollItemParaForRoller(isUp, _scrollItemIndex2ScrollIndex);
                    break;
                }
            case DLCManager.ScrollType.Listing:
                {
                    ChangeScrollItemParaForListing(_currentIndex, _PreSelectItemIndex);
                    break;
                }
            default:
                {
                    Debug.Log("why did you choose [Unknow] cycling type for DLC?");
                    break;
                }
        }
    }

    /// <summary>
    /// index1Up and index1Down mark the slots whose items get the short edge animation below. For
    /// two items they depend on direction: (1, 0) when isUp is true and (0, -1) otherwise. For one
    /// item they stay at the int extremes, so no visible slot matches them.
    /// </summary>
    private void ChangeScrollItemParaForRoller(bool isUp, Dictionary<int, int> _scrollItemIndex2ScrollIndex)
    {
        int index1Up = int.MaxValue, index1Down = int.MinValue;
        switch (_scrollItemIndex2ScrollIndex.Count)
        {
            case 1:
                {                    
                    break;
                }
            case 2:
                {
                    if (true == isUp)
                    {
                        index1Up = 1;
                        index1Down = 0;
                    }
                    else
                    {
                        index1Up = 0;
                        index1Down = -1;
                    }
                    break;
                }
            case 3:
            case 4:
                {
                    index1Up = 1;
                    index1Down = -1;
                    break;
                }
            default:
                {
                    index1Up = 2;
                    index1Down = -2;
                    break;
                }
        }


        int itemCount = _scrollItemIndex2ScrollIndex.Count;
        for (int i = 0; i < itemCount; i++)
        {
            if ((1 <= _scrollItemIndex2ScrollIndex.Count && _scrollItemIndex2ScrollIndex.Count < 5 && (-1) <= _scrollItemIndex2ScrollIndex[i] && _scrollItemIndex2ScrollIndex[i] <= 1)
                || (5 <= _scrollItemIndex2ScrollIndex.Count && (-2) <= _scrollItemIndex2ScrollIndex[i] && _scrollItemIndex2ScrollIndex[i] <= 2))
            {
                // Reactivates items that come back into the visible range; the tween below then
                // moves each one from wherever it was left.
                m_scrollViewItem[i].gameObject.SetActive(true);                

                // Normal moves take 0.5 s. Items that match an edge slot use 0.25 s for both their
                // edge tween and the final slot tween.
                float duration = 0.5f;
                UISprite sp = m_scrollViewItem[i].GetComponent<UISprite>();

                // With isUp false, the item arriving in slot index1Up starts a tween toward the
                // down edge pose. Its transform is then set to the up edge pose (the mid pose for
                // two items) before the slot tween below. Example: with 5 items and isUp false,
                // this is the item now at slot 2.
                if (index1Up == _scrollItemIndex2ScrollIndex[i] && false == isUp)
                {
                    duration = 0.25f;

                    sp.depth = m_downCheatPara.depth;
                    Holoville.HOTween.HOTween.To(m_scrollViewItem[i].transform, duration, new Holoville.HOTween.TweenParms()
                        .Prop("localPosition", m_downCheatPara.localPosition)
                        .Prop("localRotation", m_downCheatPara.localRotation)
                        .Prop("localScale", m_downCheatPara.localScale)
                        .Ease(Holoville.HOTween.EaseType.Linear));

                    if (2 == _scrollItemIndex2ScrollIndex.Count)
                    {
                        sp.depth = m_midCheatPara.depth;
                        m_scrollViewItem[i].transform.localPosition = m_midCheatPara.localPosition;
                        m_scrollViewItem[i].transform.localRotation = m_midCheatPara.localRotation;
                        m_scrollViewItem[i].transform.localScale = m_midCheatPara.localScale;
                    }
                    else
                    {
                        sp.depth = m_upCheatPara.depth;
                        m_scrollViewItem[i].transform.localPosition = m_upCheatPara.localPosition;
                        m_scrollViewItem[i].transform.localRotation = m_upCheatPara.localRotation;
                        m_scrollViewItem[i].transform.localScale = m_upCheatPara.localScale;
                    }
                }

                // Mirror of the case above: with isUp true, the item arriving in slot index1Down
                // starts a tween toward the up edge pose. It is then set to the down edge pose, or
                // the mid pose for two items.
                if (index1Down == _scrollItemIndex2ScrollIndex[i] && true == isUp)
                {
                    duration = 0.25f;

                    sp.depth = m_upCheatPara.depth;
                    Holoville.HOTween.HOTween.To(m_scrollViewItem[i].transform, duration, new Holoville.HOTween.TweenParms()
                        .Prop("localPosition", m_upCheatPara.localPosition)
                        .Prop("localRotation", m_upCheatPara.localRotation)
                        .Prop("localScale", m_upCheatPara.localScale)
                        .Ease(Holoville.HOTween.EaseType.Linear));

                    if (2 == _scrollItemIndex2ScrollIndex.Count)
                    {
                        sp.depth = m_midCheatPara.depth;
                        m_scrollViewItem[i].transform.localPosition = m_midCheatPara.localPosition;
                        m_scrollViewItem[i].transform.localRotation = m_midCheatPara.localRotation;
                        m_scrollViewItem[i].transform.localScale = m_midCheatPara.localScale;
                    }
                    else
                    {
                        sp.depth = m_downCheatPara.depth;
                        m_scrollViewItem[i].transform.localPosition = m_downCheatPara.localPosition;
                        m_scrollViewItem[i].transform.localRotation = m_downCheatPara.localRotation;
                        m_scrollViewItem[i].transform.localScale = m_downCheatPara.localScale;
                    }
                }

                // Sprite and depths are reassigned on every move, so the item in slot 0 always
                // carries the _Selected sprite and the highest depth.
                if (0 == _scrollItemIndex2ScrollIndex[i])
                {
                    sp.spriteName = m_scrollItemIndex2SpritName[i] + "_Selected";
                }
                else
                {
                    sp.spriteName = m_scrollItemIndex2SpritName[i];
                }
                sp.depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth;
                m_scrollViewItem[i].transform.Find("ScrollItemLock").GetComponent<UISprite>().depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth;
                m_scrollViewItem[i].transform.Find("ScrollItemNewLabelBG").GetComponent<UISprite>().depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth;
                m_scrollViewItem[i].transform.Find("ScrollItemNewText").GetComponent<UILabel>().depth = m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].depth + 1;
                // Linear tween to the pose from the slot table, using the duration chosen above.
                Holoville.HOTween.HOTween.To(m_scrollViewItem[i].transform, duration, new Holoville.HOTween.TweenParms()
                        .Prop("localPosition", m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].localPosition)
                        .Prop("localRotation", m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].localRotation)
                        .Prop("localScale", m_scrollIndex2ScrollItemParaMap[_scrollItemIndex2ScrollIndex[i]].localScale)
                        .Ease(Holoville.HOTween.EaseType.Linear));
            }
            else
            {
                // Items outside the range are hidden. When isUp is true, the one at slot index1Up
                // + 1 first gets a 0.5 s tween toward the up edge pose; that is slot 3 with 5 or
                // more items, or slot 2 with 3 or 4.
                if (((index1Up+1) == _scrollItemIndex2ScrollIndex[i]) && (true == isUp))
                {
                    Holoville.HOTween.HOTween.To(m_scrollViewItem[i].transform, 0.5f, new Holoville.HOTween.TweenParms()
                        .Prop("localPosition", m_upCheatPara.localPosition)
                        .Prop("localRotation", m_upCheatPara.localRotation)
                        .Prop("localScale", m_upCheatPara.localScale)
                        .Ease(Holoville.HOTween.EaseType.Linear));
                }

                m_scrollViewItem[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Both indices index m_scrollViewItem directly and must be valid. The UIButton normal sprite
    /// is changed as well, so the button's normal state uses the same image. The previous-item
    /// assignments run second, so equal indices leave that item unselected with both scale tweens
    /// started.
    /// </summary>
    private void ChangeScrollItemParaForListing(int _currentIndex, int _preSelIndex)
    {
        m_scrollViewItem[_currentIndex].GetComponent<UISprite>().spriteName = m_scrollItemIndex2SpritName[_currentIndex] + "_Selected";
        m_scrollViewItem[_currentIndex].GetComponent<UIButton>().normalSprite = m_scrollItemIndex2SpritName[_currentIndex] + "_Selected";

        m_scrollViewItem[_preSelIndex].GetComponent<UISprite>().spriteName = m_scrollItemIndex2SpritName[_preSelIndex];
        m_scrollViewItem[_preSelIndex].GetComponent<UIButton>().normalSprite = m_scrollItemIndex2SpritName[_preSelIndex];

        m_scrollViewItem[_currentIndex].transform.GetComponent<TweenScale>().PlayForward();
        m_scrollViewItem[_preSelIndex].transform.GetComponent<TweenScale>().PlayReverse();
    }

    /// <summary>
    /// Resolves the selected item index for the layout type and returns the part of its sprite name
    /// before the first underscore, which is the theme name. A Roller map with no slot 0, or an
    /// unknown type, yields -1. -1 has no key in the sprite-name map, so the lookup throws.
    /// </summary>
    public string GetCurrentSelectTheme(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        int currentIndex = CheckCurrentSelItemIndex(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        return CheckCurrentSelItemThemeName(currentIndex); 
    }

    /// <summary>
    /// Same lookup as GetCurrentSelectTheme, then asks DLCManager whether that theme is licensed.
    /// </summary>
    public bool CurrentSelectThemeIsUnlock(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        bool isUnlock = false;
        int index = CheckCurrentSelItemIndex(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        string theme = CheckCurrentSelItemThemeName(index);
        UNO.Theme_Enum eTheme = GallaNix.Util.ParseEnum<UNO.Theme_Enum>(theme);
        isUnlock = DLCManager.Instance.IsAddtionalThemeLicensed(eTheme);

        return isUnlock;
    }

    /// <summary>
    /// onFinishOpenThemeCard handler: updates the button tips at once, then removes the lock
    /// overlay one frame later through the coroutine.
    /// </summary>
    public void HideLockIcon(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        UpdateBtns(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        StartCoroutine(HideLockIconImpl(_type, _scrollItemIndex2ScrollIndex, _currentIndex));
    }

    /// <summary>
    /// Waits one frame, then resolves the selected item from the same dictionary reference, so it
    /// sees any slot changes made during that frame. It hides that item's lock child and tells
    /// DLCManager the unlock effect has finished.
    /// </summary>
    private System.Collections.IEnumerator HideLockIconImpl(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        yield return null;
        int tmpIndex = CheckCurrentSelItemIndex(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        m_scrollViewItem[tmpIndex].transform.Find("ScrollItemLock").gameObject.SetActive(false);
        DLCManager.Instance.FinishUnlockThemeCardEffect();
    }

    /// <summary>
    /// Hides the New text and background of the item selected before the move, whatever
    /// m_DLCThemeViewStats holds. The index must be both a valid item index and a key of the
    /// sprite-name map.
    /// </summary>
    private void UpdateNewLabel(int _preScrollItemIndex)
    {
        string preActiveTheme = CheckCurrentSelItemThemeName(_preScrollItemIndex);
        {
            m_scrollViewItem[_preScrollItemIndex].transform.Find("ScrollItemNewText").gameObject.SetActive(false);
            m_scrollViewItem[_preScrollItemIndex].transform.Find("ScrollItemNewLabelBG").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets the manager's button tips for the currently selected theme, passing true when that
    /// theme is not licensed.
    /// </summary>
    private void UpdateBtns(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        int currentIndex = CheckCurrentSelItemIndex(_type, _scrollItemIndex2ScrollIndex, _currentIndex);
        string activeTheme = CheckCurrentSelItemThemeName(currentIndex);
        UNO.Theme_Enum activeThemeEnum = GallaNix.Util.ParseEnum<UNO.Theme_Enum>(activeTheme);
        DLCManager.Instance.UpdateBtnTips(!DLCManager.Instance.IsAddtionalThemeLicensed(activeThemeEnum));
    }

    /// <summary>
    /// For Roller, returns the first item index whose slot is 0, searching keys 0..Count-1; for
    /// Listing, returns _currentIndex as given. For any other type it logs and returns -1.
    /// </summary>
    private int CheckCurrentSelItemIndex(DLCManager.ScrollType _type, Dictionary<int, int> _scrollItemIndex2ScrollIndex, int _currentIndex)
    {
        int currentIndex = -1;

        switch (_type)
        {
            case DLCManager.ScrollType.Roller:
                {
                    int _count = _scrollItemIndex2ScrollIndex.Count;
                    for (int i = 0; i < _count; i++)
                    {
                        if (0 == _scrollItemIndex2ScrollIndex[i])
                        {
                            currentIndex = i;
                            break;
                        }
                    }
                    break;
                }
            case DLCManager.ScrollType.Listing:
                {
                    currentIndex = _currentIndex;
                    break;
                }
            default:
                {
                    Debug.Log("why did you choose [Unknow] cycling type for DLC?");
                    break;
                }
        }
        return currentIndex;        
    }

    /// <summary>
    /// A stored "X_Bar" splits into "X" and "Bar" and returns "X". The map indexer throws
    /// KeyNotFoundException when _index is not a key, such as -1.
    /// </summary>
    private string CheckCurrentSelItemThemeName(int _index)
    {
        string activeItemName = string.Empty;

        string[] splits = m_scrollItemIndex2SpritName[_index].Split('_');
        if (0 < splits.Length)
        {
            activeItemName = splits[0];
        }
        else
        {
            Debug.Log("ScrollViewController->CurrentSelectThemeIsUnlock");
        }

        return activeItemName;
    }
}
