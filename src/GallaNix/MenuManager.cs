using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UIFramework;
using GamepadInput;
using Valdemex.Util;
using GallaNix.Localization;

namespace GallaNix
{
    /// <summary>
    /// Names the menu a MenuManager was opened from, as the card scripts spell it.
    /// </summary>
    public static class OpenMenuSrc
    {
        public const MenuManager.EOpenFrom MAIN_EMBEDDED_MENU = MenuManager.EOpenFrom.MainMenu;
    }

    /// <summary>
    /// The phone's copy of the console's menu tree. A menu is a fan of cards spawned under
    /// menuItemRoot, or a custom screen spawned under spawnManager. Every move the player makes
    /// here is sent to the console, and the console's own selection is followed, so both show the
    /// same menu. The tree is read from the text asset Menu/MenuConfig:
    /// &lt;menus&gt;&lt;menu id="" description="" buttons="" custom=""&gt;&lt;item name="" prefab="" description=""
    /// order="" disabled="" openScene="" menu=""/&gt;&lt;/menu&gt;&lt;/menus&gt;, where "menu" names the submenu an
    /// item opens and "custom" the prefab of a custom screen.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public enum EOpenFrom
        {
            MainMenu,
            PauseMenu,
        }

        public delegate void menuHiddenCallBackDelegate();
        public delegate void beforeMenuHiddenCallBackDelegate();

        private const string MenuConfigPath = "Menu/MenuConfig";
        private const string MenuItemDescPrefabPath = "Menu/2D_Assets/Prefabs/MenuItemDes";
        private const string PlayerCounterPrefabPath = "Menu/2D_Assets/Prefabs/PlayerCounter";
        private const float MenuTweenDuration = 0.25f;
        /// <summary>
        /// How far the cards sink below the fan while a menu comes in or goes out.
        /// </summary>
        private static readonly Vector3 MenuOutOffset = new Vector3(0.0f, -10.0f, 0.0f);

        #region Static
        /// <summary>
        /// MenuID of the menu shown when a MenuManager starts.
        /// </summary>
        public static string startupMenuNode = "mainmenu";

        public static EOpenFrom OpenFrom = EOpenFrom.MainMenu;

        /// <summary>
        /// Called once, the next time a menu has finished showing.
        /// </summary>
        public static Action OnShowMenuComplete;

        private static MenuManager m_instance;
        public static MenuManager Instance
        {
            get { return m_instance; }
        }
        #endregion

        public GameObject desktop;
        public Transform menuItemRoot;
        public Transform spawnManager;
        public bool IsTrailVersion = false;

        public UNOMenu currentMenu;
        public UNOMenuItem selectedMenuItem;

        public menuHiddenCallBackDelegate menuHiddenCallBack;
        public beforeMenuHiddenCallBackDelegate beforeMenuHiddenByValidateCallBack;
        public event Action OnBackToPauseMenu;

        private Dictionary<string, UNOMenu> m_menus = new Dictionary<string, UNOMenu>();
        private GameObject m_customMenuInstance;
        private GameObject m_descriptionObject;
        private UNOMenuItem m_pressedMenuItem;
        private UNOMenu m_nextMenu;
        private bool m_isBack = false;
        private bool m_isTransiting = false;
        private bool m_isWaitingValidation = false;
        private bool m_isHyperJump = false;
        private bool m_isDefaultButtonContentShown = true;

        #region MonoBehaviour
        private void Awake()
        {
            m_instance = this;
            loadMenuConfig();
            NetworksManager.Instance.AddMessageListener((UInt16)MessageId.NotifyBackMainMenu, onRecvNotifyBackMainMenu);
        }

        private void Start()
        {
            showStartupMenu();
        }

        private void OnDestroy()
        {
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.NotifyBackMainMenu, onRecvNotifyBackMainMenu);
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.MenuGoValidateResult, OnRecvConsoleGoValidateResult);
            NetworksManager.Instance.RemoveMessageListener((UInt16)eNetworkMessageID.GetOnlineAuthenticationTicket, OnRecvConsoleGoValidateResult);
            NetworksManager.Instance.RemoveMessageListener((UInt16)eNetworkMessageID.CheckCanJoinOnlineMatch, OnRecvCheckCanJoinOnlineMatch);

            // The next MenuManager starts in the main menu unless a pause menu says otherwise.
            OpenFrom = EOpenFrom.MainMenu;
            if (m_instance == this)
            {
                m_instance = null;
            }
        }
        #endregion

        #region Menu config
        private void loadMenuConfig()
        {
            TextAsset config = Resources.Load<TextAsset>(MenuConfigPath);
            if (config == null)
            {
                UnityEngine.Debug.LogError("MenuManager: no menu config at " + MenuConfigPath);
                return;
            }

            XmlDocument document = new XmlDocument();
            document.LoadXml(config.text);
            XmlNodeList menuNodes = document.DocumentElement.SelectNodes("menu");

            // Menus first, so items can name a submenu defined further down.
            foreach (XmlElement menuNode in menuNodes)
            {
                UNOMenu menu = new UNOMenu();
                menu.MenuID = menuNode.GetAttribute("id");
                menu.menuDescription = menuNode.GetAttribute("description");
                menu.BottonsContent = menuNode.GetAttribute("buttons");
                string customPrefab = menuNode.GetAttribute("custom");
                menu.isCustomMenu = !string.IsNullOrEmpty(customPrefab);
                if (menu.isCustomMenu)
                {
                    menu.customMenuPrefab = SimpleSingleton<PreloadSystem>.Instance.GetMenuPrefab(customPrefab);
                }
                m_menus[menu.MenuID] = menu;
            }

            foreach (XmlElement menuNode in menuNodes)
            {
                UNOMenu menu = m_menus[menuNode.GetAttribute("id")];
                foreach (XmlElement itemNode in menuNode.SelectNodes("item"))
                {
                    UNOMenu relatedMenu = null;
                    string relatedMenuId = itemNode.GetAttribute("menu");
                    if (!string.IsNullOrEmpty(relatedMenuId) && m_menus.TryGetValue(relatedMenuId, out relatedMenu))
                    {
                        // The first menu that leads to a submenu is where Back returns to.
                        if (relatedMenu.parentMenu == null)
                        {
                            relatedMenu.parentMenu = menu;
                        }
                    }

                    short order = 0;
                    short.TryParse(itemNode.GetAttribute("order"), out order);

                    UNOMenuItem item = new UNOMenuItem(
                        itemNode.GetAttribute("name"),
                        SimpleSingleton<PreloadSystem>.Instance.GetMenuPrefab(itemNode.GetAttribute("prefab")),
                        relatedMenu,
                        itemNode.GetAttribute("description"),
                        order,
                        itemNode.GetAttribute("disabled") == "true",
                        itemNode.GetAttribute("openScene") == "true");
                    menu.menuItems.Add(item);
                }

                // Stable sort by order, so equal orders keep the file order.
                List<UNOMenuItem> sortedItems = new List<UNOMenuItem>(menu.menuItems);
                menu.menuItems.Sort((a, b) =>
                {
                    int result = a.order.CompareTo(b.order);
                    return result != 0 ? result : sortedItems.IndexOf(a).CompareTo(sortedItems.IndexOf(b));
                });
            }
        }

        private UNOMenu getMenu(string _menuId)
        {
            UNOMenu menu = null;
            if (!string.IsNullOrEmpty(_menuId))
            {
                m_menus.TryGetValue(_menuId, out menu);
            }
            return menu;
        }
        #endregion

        #region Show
        private void showStartupMenu()
        {
            UNOMenu startupMenu = getMenu(startupMenuNode);
            if (startupMenu == null)
            {
                UnityEngine.Debug.LogError("MenuManager: unknown startup menu " + startupMenuNode);
                return;
            }
            showMenu(startupMenu);
        }

        /// <summary>
        /// Started again from a pause menu while this manager still exists.
        /// </summary>
        public void StartByPauseMenu()
        {
            OpenFrom = EOpenFrom.PauseMenu;
            gameObject.SetActive(true);
            Util.SetLayerRecursively(gameObject, LayerMask.NameToLayer("PauseMenu"));
            if (currentMenu == null || currentMenu.MenuID != startupMenuNode)
            {
                showStartupMenu();
            }
        }

        private void showMenu(UNOMenu _menu)
        {
            currentMenu = _menu;
            selectedMenuItem = null;
            m_isTransiting = true;
            m_isHyperJump = false;

            if (MeneDescScriptionManager.Instance != null && !string.IsNullOrEmpty(_menu.menuDescription))
            {
                MeneDescScriptionManager.Instance.showMenuDesLv1(_menu.menuDescription, 0.5f);
            }

            if (_menu.isCustomMenu)
            {
                showCustomMenu(_menu);
            }
            else
            {
                StartCoroutine(showItemsMenu(_menu));
            }
        }

        /// <summary>
        /// A custom screen that has OverridingOnOpen plays its own opening and calls onMenuShown;
        /// any other is shown at once.
        /// </summary>
        private void showCustomMenu(UNOMenu _menu)
        {
            if (_menu.customMenuPrefab == null)
            {
                UnityEngine.Debug.LogError("MenuManager: no prefab for custom menu " + _menu.MenuID);
                onMenuShown();
                return;
            }

            m_customMenuInstance = Instantiate(_menu.customMenuPrefab);
            m_customMenuInstance.transform.SetParent(spawnManager != null ? spawnManager : transform, false);
            bindTouchActions(m_customMenuInstance);

            // A custom screen is always left through Back (to its menu, or to the pause menu); its
            // own buttons replace those of the menu it came from.
            MainMenu3DEmbeddedContext context = getMainMenu3DContext();
            if (context != null)
            {
                context.ShowBackBtn();
                context.GenerateCommonBtns(_menu.BottonsContent, false);
            }

            if (hasMessageReceiver(m_customMenuInstance, "OverridingOnOpen"))
            {
                m_customMenuInstance.SendMessage("OverridingOnOpen");
            }
            else
            {
                onMenuShown();
                if (context != null)
                {
                    context.MobileFinishCurrentAction();
                }
            }
        }

        private IEnumerator showItemsMenu(UNOMenu _menu)
        {
            List<UNOMenuItem> shownItems = new List<UNOMenuItem>();
            foreach (UNOMenuItem item in _menu.menuItems)
            {
                if (item.prefab == null)
                {
                    continue;
                }

                GameObject card = Instantiate(item.prefab);
                card.transform.SetParent(menuItemRoot, false);
                MenuItemBase script = card.GetComponent<MenuItemBase>();
                if (script != null)
                {
                    script.MenuItemData = item;
                    if (!script.willShow())
                    {
                        Destroy(card);
                        continue;
                    }
                }
                item.instance = card;
                shownItems.Add(item);
            }

            int selectedIndex = 0;
            if (_menu.MenuID == UNOMenu.lastSelMenuId && UNOMenu.lastSelIdx < shownItems.Count)
            {
                selectedIndex = UNOMenu.lastSelIdx;
            }

            // The cards rise from below into the fan around the selected card.
            List<TransformMetaData> originalInfos = MenuManagerUtil.generateMenuItemOriginalInfo(shownItems.Count);
            for (int i = 0; i < shownItems.Count; ++i)
            {
                Transform cardTransform = shownItems[i].instance.transform;
                cardTransform.localPosition = originalInfos[i].localPosition + MenuOutOffset;
                cardTransform.localEulerAngles = originalInfos[i].localEulerAngles;
                cardTransform.localScale = originalInfos[i].localScale;
                bindTouchActions(shownItems[i].instance);
                shownItems[i].instance.SendMessage("onMenuShown", SendMessageOptions.DontRequireReceiver);
            }

            if (shownItems.Count > 0)
            {
                selectItem(shownItems[selectedIndex]);
            }

            if (m_isDefaultButtonContentShown)
            {
                UpdateBtnWhenMainMenuItemsSwtich(_menu.BottonsContent);
            }

            yield return new WaitForSeconds(MenuTweenDuration);

            onMenuShown();
        }

        /// <summary>
        /// The current menu has finished showing: its cards hear "onMenuShowsReady", input is taken
        /// again and OnShowMenuComplete runs once.
        /// </summary>
        public void onMenuShown()
        {
            m_isTransiting = false;

            if (currentMenu != null && !currentMenu.isCustomMenu)
            {
                foreach (UNOMenuItem item in getShownItems())
                {
                    item.instance.SendMessage("onMenuShowsReady", SendMessageOptions.DontRequireReceiver);
                }

                MainMenu3DEmbeddedContext context = getMainMenu3DContext();
                if (context != null)
                {
                    context.MobileFinishCurrentAction();
                    if (currentMenu.parentMenu != null)
                    {
                        context.ShowBackBtn();
                    }
                    else
                    {
                        context.HideBackBtn();
                    }
                }
            }

            if (OnShowMenuComplete != null)
            {
                Action callback = OnShowMenuComplete;
                OnShowMenuComplete = null;
                callback();
            }
        }
        #endregion

        #region Selection
        private List<UNOMenuItem> getShownItems()
        {
            List<UNOMenuItem> shownItems = new List<UNOMenuItem>();
            if (currentMenu != null)
            {
                foreach (UNOMenuItem item in currentMenu.menuItems)
                {
                    if (item.instance != null)
                    {
                        shownItems.Add(item);
                    }
                }
            }
            return shownItems;
        }

        /// <summary>
        /// Moves the fan to the card, replaces the description and tells both cards.
        /// </summary>
        private void selectItem(UNOMenuItem _item)
        {
            List<UNOMenuItem> shownItems = getShownItems();
            int selectedIndex = shownItems.IndexOf(_item);
            if (selectedIndex < 0)
            {
                return;
            }

            if (selectedMenuItem != null && selectedMenuItem != _item && selectedMenuItem.instance != null)
            {
                selectedMenuItem.instance.SendMessage("OnItemDeselected", SendMessageOptions.DontRequireReceiver);
            }
            selectedMenuItem = _item;

            List<TransformMetaData> infos = MenuManagerUtil.generateMenuItemInfo(shownItems.Count, selectedIndex);
            for (int i = 0; i < shownItems.Count; ++i)
            {
                shownItems[i].transformMetaData = infos[i];
                GameObject card = shownItems[i].instance;
                card.transform.localEulerAngles = infos[i].localEulerAngles;
                TweenPosition.Begin(card, MenuTweenDuration, infos[i].localPosition);
                TweenScale.Begin(card, MenuTweenDuration, infos[i].localScale);
            }

            showDescription(_item);
            _item.instance.SendMessage("OnItemSelected", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// The description sits as the last child of the desktop, tagged "Transient" so card
        /// scripts can find and rewrite it.
        /// </summary>
        private void showDescription(UNOMenuItem _item)
        {
            destroyDescription();

            GameObject descPrefab = SimpleSingleton<PreloadSystem>.Instance.GetMenuPrefab(MenuItemDescPrefabPath);
            if (descPrefab == null || desktop == null || string.IsNullOrEmpty(_item.itemDescription))
            {
                return;
            }

            m_descriptionObject = Instantiate(descPrefab);
            m_descriptionObject.tag = "Transient";
            m_descriptionObject.transform.SetParent(desktop.transform, false);
            Transform text = m_descriptionObject.transform.Find("Container/text");
            if (text != null)
            {
                text.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(_item.itemDescription);
            }
        }

        private void destroyDescription()
        {
            if (m_descriptionObject != null)
            {
                Destroy(m_descriptionObject);
                m_descriptionObject = null;
            }
        }

        /// <summary>
        /// The console moved its selection; the phone follows without answering.
        /// </summary>
        public void onConsoleSelected(UNOMenuItem _item)
        {
            if (_item != null && _item.instance != null && _item != selectedMenuItem && !m_isTransiting)
            {
                selectItem(_item);
            }
        }

        private UNOMenuItem findItem(GameObject _obj)
        {
            foreach (UNOMenuItem item in getShownItems())
            {
                for (Transform parent = _obj.transform; parent != null; parent = parent.parent)
                {
                    if (parent.gameObject == item.instance)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public void ToggleHyperJump(bool _isEnabled)
        {
            m_isHyperJump = _isEnabled;
        }
        #endregion

        #region Input
        /// <summary>
        /// Input of the card menus from the 3D main menu view. A tap on another card selects it, a
        /// tap on the selected card or Next chooses it, Back goes up (also from a custom screen
        /// that handles no input itself). Returns the sync number of the message sent to the
        /// console, or -1.
        /// </summary>
        public double MainMenuInputListener(eTouchOperation _event, GameObject _obj, MainMenu3DEmbeddedContext.eMainMenuButtonType _btnType)
        {
            double currentSyn = -1;
            if (_event != eTouchOperation.Click || m_isTransiting || currentMenu == null)
            {
                return currentSyn;
            }

            bool isBackButton = _btnType == MainMenu3DEmbeddedContext.eMainMenuButtonType.Back || _btnType == MainMenu3DEmbeddedContext.eMainMenuButtonType.Cancel;
            if (currentMenu.isCustomMenu)
            {
                // A custom screen without input of its own is only left.
                if (isBackButton)
                {
                    currentSyn = BackInput();
                }
            }
            else if (isBackButton)
            {
                if (currentMenu.parentMenu != null)
                {
                    MenuItemBase script = selectedMenuItem != null && selectedMenuItem.instance != null ? selectedMenuItem.instance.GetComponent<MenuItemBase>() : null;
                    if (script != null && script.WillItemPreBack())
                    {
                        script.OnItemPreBack();
                    }
                    currentSyn = BackInput();
                }
            }
            // While a choice waits for the console only Back is taken.
            else if (_btnType == MainMenu3DEmbeddedContext.eMainMenuButtonType.Next && !m_isWaitingValidation)
            {
                if (selectedMenuItem != null)
                {
                    currentSyn = pressItem(selectedMenuItem);
                }
            }
            else if (_obj != null && !m_isWaitingValidation)
            {
                UNOMenuItem item = findItem(_obj);
                if (item != null)
                {
                    if (item == selectedMenuItem)
                    {
                        currentSyn = pressItem(item);
                    }
                    else
                    {
                        selectItem(item);
                        PL_MessageMainMenuCard message = new PL_MessageMainMenuCard(currentMenu.menuItems.IndexOf(item), GamePad.Button.None, GamePad.Trigger.None, GamePad.Axis.None);
                        NetworksManager.Instance.SendData((UInt16)MessageId.ClickMainMenuCard, message);
                    }
                }
            }

            return currentSyn;
        }

        /// <summary>
        /// The player pressed Back on the current menu or custom screen: the console gets a B press
        /// and the phone goes back with it. Returns the sync number of that message.
        /// </summary>
        public double BackInput()
        {
            PL_MessageBase message = new PL_MessageBase(GamePad.Button.B, GamePad.Trigger.None, GamePad.Axis.None);
            NetworksManager.Instance.SendData((UInt16)MessageId.SimulationControllerInput, message);
            StartCoroutine(onBack(currentMenu));
            return message.CurrentSyn;
        }

        /// <summary>
        /// The console hears of the choice at once; the phone goes on only when the card says it
        /// is available. A card that waits for the console calls OnItemPreValidate itself later.
        /// </summary>
        private double pressItem(UNOMenuItem _item)
        {
            PL_MessageMainMenuCard message = new PL_MessageMainMenuCard(currentMenu.menuItems.IndexOf(_item), GamePad.Button.A, GamePad.Trigger.None, GamePad.Axis.None);
            NetworksManager.Instance.SendData((UInt16)MessageId.ClickMainMenuCard, message);

            MenuItemBase script = _item.instance.GetComponent<MenuItemBase>();
            if (script == null)
            {
                onItemPreValidated(_item);
            }
            else if (script.ValidateItemAvailable())
            {
                script.OnItemPreValidate();
            }
            return message.CurrentSyn;
        }

        /// <summary>
        /// The card passed its checks: it hears "OnItemPressed", then the before-hide validation it
        /// registered runs, which answers with menuHiddenbyValidateCallBackGo or
        /// menuHiddenbyValidateFailureCallBackGo. Without one the menu is left at once.
        /// </summary>
        public void onItemPreValidated(UNOMenuItem _item)
        {
            if (_item == null || _item.instance == null || m_isTransiting || m_isWaitingValidation || currentMenu == null)
            {
                return;
            }

            m_pressedMenuItem = _item;
            m_isWaitingValidation = true;
            _item.instance.SendMessage("OnItemPressed", SendMessageOptions.DontRequireReceiver);

            beforeMenuHiddenCallBackDelegate validation = beforeMenuHiddenByValidateCallBack;
            beforeMenuHiddenByValidateCallBack = null;
            if (validation != null)
            {
                validation();
            }
            else
            {
                menuHiddenbyValidateCallBackGo();
            }
        }

        public void menuHiddenbyValidateCallBackGo()
        {
            if (!m_isWaitingValidation || m_pressedMenuItem == null)
            {
                return;
            }
            m_isWaitingValidation = false;

            List<UNOMenuItem> shownItems = getShownItems();
            UNOMenu.lastSelMenuId = currentMenu.MenuID;
            UNOMenu.lastSelIdx = Mathf.Max(0, shownItems.IndexOf(m_pressedMenuItem));

            m_isBack = false;
            m_nextMenu = m_pressedMenuItem.relatedMenu;
            hideMenu(currentMenu);
        }

        /// <summary>
        /// The console refused the choice: the menu stays and takes input again.
        /// </summary>
        public void menuHiddenbyValidateFailureCallBackGo()
        {
            m_isWaitingValidation = false;
            m_pressedMenuItem = null;

            MainMenu3DEmbeddedContext context = getMainMenu3DContext();
            if (context != null)
            {
                context.MobileFinishCurrentAction();
            }
        }

        /// <summary>
        /// Answer to a choice that needs the console's go: a true body lets the menu go on.
        /// </summary>
        public void OnRecvConsoleGoValidateResult(object _msg)
        {
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.MenuGoValidateResult, OnRecvConsoleGoValidateResult);
            NetworksManager.Instance.RemoveMessageListener((UInt16)eNetworkMessageID.GetOnlineAuthenticationTicket, OnRecvConsoleGoValidateResult);

            if (_msg != null && _msg.GetType() == typeof(bool) && (bool)_msg)
            {
                menuHiddenbyValidateCallBackGo();
            }
            else
            {
                menuHiddenbyValidateFailureCallBackGo();
            }
        }

        /// <summary>
        /// Only a refusal acts here; an accepted check waits for the go result.
        /// </summary>
        public void OnRecvCheckCanJoinOnlineMatch(object _msg)
        {
            NetworksManager.Instance.RemoveMessageListener((UInt16)eNetworkMessageID.CheckCanJoinOnlineMatch, OnRecvCheckCanJoinOnlineMatch);

            if (_msg != null && _msg.GetType() == typeof(bool) && !(bool)_msg)
            {
                NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.MenuGoValidateResult, OnRecvConsoleGoValidateResult);
                NetworksManager.Instance.RemoveMessageListener((UInt16)eNetworkMessageID.GetOnlineAuthenticationTicket, OnRecvConsoleGoValidateResult);
                menuHiddenbyValidateFailureCallBackGo();
            }
        }
        #endregion

        #region Back and hide
        /// <summary>
        /// Leaves _menu for its parent. Starting from the pause menu, leaving the startup menu
        /// returns to the pause menu instead.
        /// </summary>
        /// <remarks>
        /// The work is done before the first yield, so it also happens when the coroutine runs on
        /// an object that is switched off right after (the look-up-to-TV panel, for one).
        /// </remarks>
        public IEnumerator onBack(UNOMenu _menu)
        {
            bool isPauseMenuRoot = OpenFrom == EOpenFrom.PauseMenu && _menu != null && _menu.MenuID == startupMenuNode;
            if (_menu != null && _menu == currentMenu && !m_isTransiting && (_menu.parentMenu != null || isPauseMenuRoot))
            {
                m_isWaitingValidation = false;
                m_pressedMenuItem = null;
                menuHiddenCallBack = null;
                beforeMenuHiddenByValidateCallBack = null;

                m_isBack = true;
                m_nextMenu = _menu.parentMenu;
                hideMenu(_menu);
            }
            yield break;
        }

        private void hideMenu(UNOMenu _menu)
        {
            m_isTransiting = true;

            if (_menu.isCustomMenu)
            {
                string closeMessage = m_isBack ? "OverridingOnBackClose" : "OverridingOnValidateClose";
                if (m_customMenuInstance != null && hasMessageReceiver(m_customMenuInstance, closeMessage))
                {
                    // The screen closes itself and calls onMenuHidden.
                    m_customMenuInstance.SendMessage(closeMessage);
                }
                else
                {
                    if (m_customMenuInstance != null)
                    {
                        Destroy(m_customMenuInstance);
                    }
                    onMenuHidden();
                }
            }
            else
            {
                StartCoroutine(hideItemsMenu(_menu));
            }
        }

        private IEnumerator hideItemsMenu(UNOMenu _menu)
        {
            destroyDescription();

            List<UNOMenuItem> shownItems = getShownItems();
            foreach (UNOMenuItem item in shownItems)
            {
                item.instance.SendMessage("onMenuHides", SendMessageOptions.DontRequireReceiver);

                Vector3 position = item.instance.transform.localPosition;
                if (!m_isBack && m_isHyperJump && item == m_pressedMenuItem)
                {
                    // With hyper jump the chosen card flies at the player instead of sinking.
                    TweenPosition.Begin(item.instance, MenuTweenDuration, position + new Vector3(0.0f, 0.0f, -5.0f));
                    TweenScale.Begin(item.instance, MenuTweenDuration, item.instance.transform.localScale * 1.5f);
                }
                else
                {
                    TweenPosition.Begin(item.instance, MenuTweenDuration, position + MenuOutOffset);
                }
            }

            yield return new WaitForSeconds(MenuTweenDuration);

            foreach (UNOMenuItem item in shownItems)
            {
                if (item.instance != null)
                {
                    Destroy(item.instance);
                }
                item.instance = null;
            }
            selectedMenuItem = null;

            onMenuHidden();
        }

        /// <summary>
        /// The current menu has gone. After a choice its menuHiddenCallBack handlers run once, then
        /// the next menu opens; _nextMenu, when given, replaces it.
        /// </summary>
        public void onMenuHidden(UNOMenu _nextMenu = null)
        {
            if (_nextMenu != null)
            {
                m_nextMenu = _nextMenu;
            }

            UNOMenu hiddenMenu = currentMenu;
            m_customMenuInstance = null;
            m_pressedMenuItem = null;

            if (!m_isBack)
            {
                menuHiddenCallBackDelegate callBack = menuHiddenCallBack;
                menuHiddenCallBack = null;
                if (callBack != null)
                {
                    callBack();
                }
            }

            if (m_isBack && OpenFrom == EOpenFrom.PauseMenu && hiddenMenu != null && hiddenMenu.MenuID == startupMenuNode)
            {
                backToPauseMenu();
                return;
            }

            UNOMenu nextMenu = m_nextMenu;
            m_nextMenu = null;
            if (nextMenu != null)
            {
                showMenu(nextMenu);
            }
            else
            {
                // A choice that leaves the menus (a scene, a match): nothing more is shown.
                currentMenu = null;
                m_isTransiting = false;
            }
        }

        private void backToPauseMenu()
        {
            currentMenu = null;
            m_isTransiting = false;
            if (desktop != null)
            {
                desktop.SetActive(false);
            }
            if (OnBackToPauseMenu != null)
            {
                OnBackToPauseMenu();
            }
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The console went back to its main menu; the phone follows from wherever it is.
        /// </summary>
        private void onRecvNotifyBackMainMenu(object _msg)
        {
            UNOMenu mainMenu = getMenu("mainmenu");
            if (mainMenu == null || currentMenu == mainMenu || currentMenu == null || m_isTransiting || OpenFrom == EOpenFrom.PauseMenu)
            {
                return;
            }

            m_isWaitingValidation = false;
            menuHiddenCallBack = null;
            beforeMenuHiddenByValidateCallBack = null;
            m_isBack = true;
            m_nextMenu = mainMenu;
            hideMenu(currentMenu);
        }
        #endregion

        #region Buttons
        public void UpdateBtnWhenMainMenuItemsSwtich(string _buttonsContent)
        {
            MainMenu3DEmbeddedContext context = getMainMenu3DContext();
            if (context != null)
            {
                context.GenerateCommonBtns(_buttonsContent, false);
            }
        }

        /// <summary>
        /// Hides the current menu's bottom buttons while a screen puts its own there, and restores
        /// them after.
        /// </summary>
        public void ToggleDefaultButtonContent(bool _isShow)
        {
            m_isDefaultButtonContentShown = _isShow;

            MainMenu3DEmbeddedContext context = getMainMenu3DContext();
            if (context == null)
            {
                return;
            }

            if (_isShow && currentMenu != null)
            {
                context.GenerateCommonBtns(currentMenu.BottonsContent, false);
            }
            else
            {
                context.DestroyCommonBtns();
            }
        }

        /// <summary>
        /// Spawns the player-count badge of a card ("1-4"), parented to the card.
        /// </summary>
        public GameObject DisplayPlayerCounter(int _minPlayers, int _maxPlayers, Transform _parent)
        {
            GameObject counterPrefab = SimpleSingleton<PreloadSystem>.Instance.GetMenuPrefab(PlayerCounterPrefabPath);
            if (counterPrefab == null)
            {
                return null;
            }

            GameObject counter = Instantiate(counterPrefab);
            counter.transform.SetParent(_parent, false);
            UILabel label = counter.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = _minPlayers + "-" + _maxPlayers;
            }
            return counter;
        }
        #endregion

        #region Helpers
        private MainMenu3DEmbeddedContext getMainMenu3DContext()
        {
            if (UIManager.Instance == null)
            {
                return null;
            }
            return UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
        }

        /// <summary>
        /// Touches on the cards and custom screens go to the 3D main menu view like its own.
        /// </summary>
        private void bindTouchActions(GameObject _root)
        {
            MainMenu3DEmbeddedContext context = getMainMenu3DContext();
            if (context != null)
            {
                context.BindTouchActions(_root);
            }
        }

        /// <summary>
        /// Whether SendMessage(_methodName) would reach a method on one of the object's scripts.
        /// </summary>
        private static bool hasMessageReceiver(GameObject _go, string _methodName)
        {
            foreach (MonoBehaviour behaviour in _go.GetComponents<MonoBehaviour>())
            {
                if (behaviour != null && behaviour.GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
