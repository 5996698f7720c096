/*
 * Runs the in-match pause menu. It spawns the menu view from a theme prefab. It switches on a
 * dedicated camera and turns off the front depth camera's physics raycaster so touches reach the
 * menu. It then swaps rule book screens or the options menu in over the view. A static instance
 * set in Awake lets the view, the rule book selector and the options menu call back into it.
 * Network messages drive the options flow: the host gets the embedded options menu over a full
 * background, other players get a popup without buttons that a later close message removes, and a
 * player-leave message shuts everything down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GallaNix.Localization;
using UIFramework;
using Valdemex.Util;
using Valdemex.Components;

namespace GallaNix
{
    /// <summary>
    /// 控制3D暂停菜单界面。
    /// </summary>
    public class NewPauseMenuController : MonoBehaviour
    {
        /// <summary>
        /// UNO-3D场景中，摄影机。
        /// </summary>
        public Camera PauseMenuCam;

        /// <summary>
        /// 背景
        /// </summary>
        public GameObject FullBackground;
        /// <summary>
        /// 按钮面板
        /// </summary>
        public GameObject ButtonPanel;
        /// <summary>
        /// 牌背景
        /// </summary>
        public GameObject CardDeck;
        /// <summary>
        /// showOptions copies this reference into OptionsSub without instantiating it, so every
        /// options opening works on this same object and its MenuManager.
        /// </summary>
        public GameObject OptionsSubPrefab;
        private GameObject OptionsSub;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so Instance returns null once the controller is
        /// destroyed.
        /// </summary>
        private static NewPauseMenuController _instance = null;
        /// <summary>
        /// Non-null only while a pause view is spawned. OpenPauseMenu uses it to avoid spawning a
        /// second view, and most other methods null-check it before touching the view.
        /// </summary>
        private PauseMenuView m_pauseMenu = null;
        /// <summary>
        /// The popup shown to players who are not the host. It is kept so the eCloseOptions message
        /// or a player leaving can close it, and so repeated eOptions messages do not stack popups.
        /// </summary>
        private CommonPopupContext m_optionsPopup = null;

        /// <summary>
        /// Whichever rule screen was instantiated last, either the selector or the H&amp;O menu.
        /// ShowingRuleBook reports on it and CloseRuleBook destroys it.
        /// </summary>
        private GameObject m_RuleBookInstance = null;

        /// <summary>
        /// Cleared while the host has the options menu open; set back to true in
        /// backFromOptionSubMenu.
        /// </summary>
        private bool enableToBackByCancelButton = true;

        private string LogTag = "NewPauseMenuController";

        #region MonoBehaviour

        /// <summary>
        /// Network listeners are registered here and removed only in OnDestroy, so they stay live
        /// even while the object is inactive.
        /// </summary>
        void Awake()
        {
            _instance = this;
            registerMessageHandle();
        }

        /// <summary>
        /// Both backdrops start hidden; only the host options path in doOpenOptions and
        /// InitHelpOptionMenu shows them.
        /// </summary>
        void Start()
        {
            FullBackground.SetActive(false);
            this.CardDeck.SetActive(false);
        }

        /// <summary>
        /// ClosePauseMenu runs before CloseRuleBook, so m_pauseMenu is already null by then.
        /// CloseRuleBook therefore skips its resume branch and only destroys the rule screen.
        /// </summary>
        void OnDestroy()
        {
            ClosePauseMenu();
            CloseRuleBook();
            unregisterMessageHandle();
            _instance = null;
        }
        #endregion
        public static NewPauseMenuController Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Looks up the front depth camera by hierarchy path on every call and does nothing if that
        /// object is absent. When the object is present, it must carry a PhysicsRaycaster.
        /// </summary>
        private void setPhysicsRaycasterEnabled(bool _enabled)
        {
            GameObject _depthCamFrontGo = GameObject.Find("Cameras/Depth_Camera_Front");
            if (null != _depthCamFrontGo)
            {
                _depthCamFrontGo.GetComponent<UnityEngine.EventSystems.PhysicsRaycaster>().enabled = _enabled;
            }
        }

        /// <summary>
        /// The camera is shown on every call. The raycaster is turned off and the prefab fetched
        /// only when no view exists. If ThemeManager returns null, the camera stays on and the
        /// raycaster stays off, with no view.
        /// </summary>
        public void OpenPauseMenu()
        {
            showPauseMenuCam();
            if (null == m_pauseMenu)
            {
                setPhysicsRaycasterEnabled(false);
                GameObject _go = ThemeManager.Instance.getGameObject("Prefabs/InGame/PauseMenuView");
                if (null != _go)
                {
                    // SetParent keeps the world transform by default and so may change localScale;
                    // the next line forces the view back to unit scale under the controller.
                    _go.transform.SetParent(this.transform);
                    _go.transform.localScale = new Vector3(1f, 1f, 1f);
                    m_pauseMenu = _go.GetComponent<PauseMenuView>();
                    // The back-reference lets the view close itself through ClosePauseMenu.
                    m_pauseMenu.PauseMenuController = this;
                }
            }
        }        

        /// <summary>
        /// Can be called repeatedly. The camera is always hidden, but the view is recycled and
        /// raycasting restored only when a view exists, mirroring OpenPauseMenu.
        /// </summary>
        public void ClosePauseMenu()
        {
            hidePauseMenuCam();
            if (null != m_pauseMenu)
            {
                m_pauseMenu.gameObject.Recycle();
                m_pauseMenu = null;
                setPhysicsRaycasterEnabled(true);
            }
        }

        /// <summary>
        /// Expects an open view, because it hides the view's Bg child directly. The selector is
        /// spawned at the origin, shrunk, and moved onto the PauseMenu layer. Its close callback is
        /// BackToPauseMenu.
        /// </summary>
        public void ShowRuleBookSelector()
        {
            m_pauseMenu.transform.Find("Bg").gameObject.SetActive(false);

            GameObject ruleBook = SimpleSingleton<PreloadSystem>.Instance.GetPrefab("Prefabs/InGame/RuleBookSelector");
            m_RuleBookInstance = GameObject.Instantiate(ruleBook, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            m_RuleBookInstance.transform.localScale = new Vector3(0.0004f, 0.0004f, 1.0f);
            Util.SetLayerRecursively(m_RuleBookInstance, LayerMask.NameToLayer("PauseMenu"));
            // Unity runs Awake during Instantiate for an active object, so
            // RuleBookSelector.Instance already refers to the selector just created.
            RuleBookSelector.Instance.ShowRuleBookSelector();
            RuleBookSelector.Instance.closeRuleBookCallBak = BackToPauseMenu;
        }

        /// <summary>
        /// Back action for the classic, house and special rule screens. The selector's choice
        /// handlers only deactivate it, so this re-shows it. The rule screen itself is not
        /// destroyed here, and nothing happens if RuleBookSelector.Instance is null.
        /// </summary>
        public void BackToRuleBookSelector()
        {
            if (RuleBookSelector.Instance != null)
            {
                RuleBookSelector.Instance.ShowRuleBookSelector();
            }
        }

        /// <summary>
        /// With forTutorial set, the back action is CloseRuleBook, which also resumes the game;
        /// otherwise back returns to the selector. A menu-click tracking event is sent in both
        /// cases.
        /// </summary>
        public void ShowRuleBook(bool forTutorial = false)
        {
            m_pauseMenu.transform.Find("Bg").gameObject.SetActive(false);
            GameObject ruleBook = SimpleSingleton<PreloadSystem>.Instance.GetPrefab("Prefabs/UI/MainMenu/Help&Option/H&OMenu");
            m_RuleBookInstance = GameObject.Instantiate(ruleBook, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            m_RuleBookInstance.transform.localScale = new Vector3(0.13f,0.13f, 1.0f);
            Util.SetLayerRecursively(m_RuleBookInstance, LayerMask.NameToLayer("PauseMenu"));
            if (forTutorial)
            {
                HOMenuManager.Instance.OnShowRuleBookBack(CloseRuleBook,forTutorial);
            }
            else
            {
                HOMenuManager.Instance.OnShowRuleBookBack(BackToRuleBookSelector, forTutorial);
            }
            // Tracking payload: Target names the screen and Page marks it as opened during a
            // match. The house and special rule screens send the same shape with their own Target.
            Dictionary<string, string> m_MessageTrackEventData = new Dictionary<string, string>();
            m_MessageTrackEventData.Add("Target", "Rulebook");
            m_MessageTrackEventData.Add("Page", "match");
            PL_MessageTrackEvent pl_MsgTackEvt = new PL_MessageTrackEvent(PL_MessageTrackEvent.eTrackEventName.eMenuClick, m_MessageTrackEventData);
            SimpleSingleton<NetworksManager>.Instance.SendData((int)ePL_MessageType.eMessageTrackEvent, pl_MsgTackEvt);
        }

        /// <summary>
        /// Same setup as ShowRuleBook, but opens the house rule page and always backs out to the
        /// selector. When reached from the view's HouseRuleButton there may be no selector, and
        /// back then does nothing.
        /// </summary>
        public void ShowHouseRule()
        {
            m_pauseMenu.transform.Find("Bg").gameObject.SetActive(false);
            GameObject ruleBook = SimpleSingleton<PreloadSystem>.Instance.GetPrefab("Prefabs/UI/MainMenu/Help&Option/H&OMenu");
            m_RuleBookInstance = GameObject.Instantiate(ruleBook, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            m_RuleBookInstance.transform.localScale = new Vector3(0.13f, 0.13f, 1.0f);
            Util.SetLayerRecursively(m_RuleBookInstance, LayerMask.NameToLayer("PauseMenu"));
            HOMenuManager.Instance.OnShowHouseRuleBack(BackToRuleBookSelector);

            Dictionary<string, string> m_MessageTrackEventData = new Dictionary<string, string>();
            m_MessageTrackEventData.Add("Target", "HouseRule");
            m_MessageTrackEventData.Add("Page", "match");
            PL_MessageTrackEvent pl_MsgTackEvt = new PL_MessageTrackEvent(PL_MessageTrackEvent.eTrackEventName.eMenuClick, m_MessageTrackEventData);
            SimpleSingleton<NetworksManager>.Instance.SendData((int)ePL_MessageType.eMessageTrackEvent, pl_MsgTackEvt);
        }

        /// <summary>
        /// Same as ShowHouseRule, but for the special rule page and with its own tracking Target.
        /// </summary>
        public void ShowSpecialRule()
        {
            m_pauseMenu.transform.Find("Bg").gameObject.SetActive(false);
            GameObject ruleBook = SimpleSingleton<PreloadSystem>.Instance.GetPrefab("Prefabs/UI/MainMenu/Help&Option/H&OMenu");
            m_RuleBookInstance = GameObject.Instantiate(ruleBook, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            m_RuleBookInstance.transform.localScale = new Vector3(0.13f, 0.13f, 1.0f);
            Util.SetLayerRecursively(m_RuleBookInstance, LayerMask.NameToLayer("PauseMenu"));
            HOMenuManager.Instance.OnShowSpecialRuleBack(BackToRuleBookSelector);

            Dictionary<string, string> m_MessageTrackEventData = new Dictionary<string, string>();
            m_MessageTrackEventData.Add("Target", "SpecialRuleBook");
            m_MessageTrackEventData.Add("Page", "match");
            PL_MessageTrackEvent pl_MsgTackEvt = new PL_MessageTrackEvent(PL_MessageTrackEvent.eTrackEventName.eMenuClick, m_MessageTrackEventData);
            SimpleSingleton<NetworksManager>.Instance.SendData((int)ePL_MessageType.eMessageTrackEvent, pl_MsgTackEvt);
        }

        /// <summary>
        /// Restores the view's Bg, then resumes the game through the view. Resuming closes the
        /// pause menu entirely, so closing a rule book ends the pause rather than returning to the
        /// menu.
        /// </summary>
        public void CloseRuleBook()
        {
            if (null != m_pauseMenu)
            {
                m_pauseMenu.transform.Find("Bg").gameObject.SetActive(true);
                m_pauseMenu.DoResumeGame();
            }

            if (null != m_RuleBookInstance)
            {
                MonoBehaviour.Destroy(m_RuleBookInstance);
                m_RuleBookInstance = null;
            }
        }

        /// <summary>
        /// CloseRuleBook has already resumed and recycled the view, so OpenPauseMenu spawns a fresh
        /// one and the player lands back on the pause menu.
        /// </summary>
        public void BackToPauseMenu()
        {
            CloseRuleBook();
            OpenPauseMenu();
        }

        /// <summary>
        /// True from the moment a rule screen is instantiated until CloseRuleBook destroys it.
        /// </summary>
        public bool ShowingRuleBook()
        {
            return m_RuleBookInstance != null;
        }

        /// <summary>
        /// Destroys only the first object found with the PauseMenuScene tag.
        /// </summary>
        public void OnResumeGame()
        {
            MonoBehaviour.Destroy(GameObject.FindGameObjectWithTag("PauseMenuScene"));
        }

        private void showPauseMenuCam()
        {
            if (null != PauseMenuCam)
            {
                PauseMenuCam.gameObject.SetActive(true);
            }
        }

        private void hidePauseMenuCam()
        {
            if (null != PauseMenuCam)
            {
                PauseMenuCam.gameObject.SetActive(false);
            }
        }

        #region Open Options SubMenu
        /// <summary>
        /// Hides the view first, then branches on whether this player hosts. The host gets the full
        /// background and the embedded options menu; everyone else gets the notice popup.
        /// </summary>
        private void doOpenOptions()
        {
            if (null != m_pauseMenu)
            {
                m_pauseMenu.SetPauseMenuActive(false);
            }

            if (SimpleSingleton<MenuPlayLinkWrapper>.Instance.IsHostPlayer())
            {
                enableToBackByCancelButton = false;
                FullBackground.SetActive(true);

                showOptions();
            }
            else
            {
                openOptionsPopup();
            }
        }

        /// <summary>
        /// At most one popup is created. The view stays hidden until doCloseOptionsPopup shows it
        /// again.
        /// </summary>
        private void openOptionsPopup()
        {
            if (m_optionsPopup == null)
            {
                m_optionsPopup = UIPopupManager.Instance.OpenNoBtnCommonPopup(String.Empty, LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_PAUSE_HOST_OPTIONS"));
                m_optionsPopup.SetMaskEnabled(true);
            }

            if (null != m_pauseMenu)
            {
                m_pauseMenu.SetPauseMenuActive(false);
            }
        }

        /// <summary>
        /// Re-shows the view even when no popup was open. On the player-leave path this briefly
        /// reactivates the view just before ClosePauseMenu recycles it.
        /// </summary>
        private void doCloseOptionsPopup()
        {
            if (m_optionsPopup != null)
            {
                m_optionsPopup.ClosePopupMe();
                m_optionsPopup = null;
            }

            if (null != m_pauseMenu)
            {
                m_pauseMenu.SetPauseMenuActive(true);
            }
        }

		/// <summary>
		/// When OptionsSubPrefab is unassigned, nothing further happens. The host is left with the
		/// full background shown and the view hidden.
		/// </summary>
		private void showOptions()
		{
			OptionsSub = OptionsSubPrefab;
            if (OptionsSub != null)
            {
                InitHelpOptionMenu();
            }
		}

        /// <summary>
        /// First sets MenuManager's static startup node so the menu opens on the help/option
        /// display. An existing MenuManager instance is restarted in pause mode. Otherwise
        /// OptionsSub is activated, marked as opened from the pause menu, and moved to the
        /// PauseMenu layer. The OnBackToPauseMenu subscription made here is removed in
        /// backFromOptionSubMenu.
        /// </summary>
        private void InitHelpOptionMenu()
        {
            OptionsSub.GetComponent<MenuManager>().desktop.SetActive(true);
            MenuManager.startupMenuNode="helpoption_display";
            this.CardDeck.SetActive(true);
            MenuManagerUtil.toggleCardDeck(true);
            OptionsSub.GetComponent<MenuManager>().OnBackToPauseMenu += backFromOptionSubMenu;
            if (MenuManager.Instance != null)
            {
                MenuManager.Instance.StartByPauseMenu();
            }
            else
            {
                OptionsSub.SetActive(true);
                MenuManager.OpenFrom = MenuManager.EOpenFrom.PauseMenu;

                Util.SetLayerRecursively(OptionsSub, LayerMask.NameToLayer("PauseMenu"));
            }
            MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)(UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView));
            if (context != null)
            {
                // Removes the main menu's common buttons, which would otherwise show above the
                // embedded options. The view (hidden in the match) holds the options' Back button.
                context.DestroyCommonBtns();
                context.ShowView();
            }
        }

		/// <summary>
		/// Undoes InitHelpOptionMenu. It hides both backdrops and drops the handler so a later
		/// return does not fire twice. It then restores the cancel flag, hides the embedded view
		/// and re-shows the pause view.
		/// </summary>
		private void backFromOptionSubMenu()
		{
            this.CardDeck.SetActive(false);
            FullBackground.SetActive(false);
            
            if ((OptionsSub != null))
            {
                OptionsSub.GetComponent<MenuManager>().OnBackToPauseMenu -= backFromOptionSubMenu;
            }
            enableToBackByCancelButton = true;
            UIFramework.UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView).HideView();
			if (null != m_pauseMenu)
			{
				m_pauseMenu.BackFromOptionSubMenu();
			}
		}



        #endregion

        /// <summary>
        /// eGameOption drives the options flow and eRoomPlayerLeave forces the menu shut.
        /// PauseMenuView registers its own eGameOption listener for resume, restart and quit.
        /// </summary>
        private void registerMessageHandle()
        {
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener((int)ePL_MessageType.eGameOption, onGameOptionHandle);
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener((int)ePL_MessageType.eRoomPlayerLeave, OnRecvForceClosePauseMenu4Dropout);
        }

        /// <summary>
        /// Passes the same method groups used at registration, so the network manager can match and
        /// remove them.
        /// </summary>
        private void unregisterMessageHandle()
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((int)ePL_MessageType.eGameOption, onGameOptionHandle);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((int)ePL_MessageType.eRoomPlayerLeave, OnRecvForceClosePauseMenu4Dropout);
        }

        /// <summary>
        /// Ignores bodies that are not BothSideGameOptionHandle and any other Handle values;
        /// resume, restart and quit are handled by PauseMenuView.
        /// </summary>
        private void onGameOptionHandle(object _body)
        {
            BothSideGameOptionHandle _uiFramework_handle = _body as BothSideGameOptionHandle;
            if (null != _uiFramework_handle)
            {
                switch (_uiFramework_handle.Handle)
                {
                    case GameOptionHandle.eOptions:
                        doOpenOptions();
                        break;

                    case GameOptionHandle.eCloseOptions:
                        doCloseOptionsPopup();
                        break;
                }
            }
        }

        /// <summary>
        /// Any player leaving closes the options popup and then the pause menu, whatever the
        /// message body contains.
        /// </summary>
        private void OnRecvForceClosePauseMenu4Dropout(object _msg)
        {
            doCloseOptionsPopup();
            ClosePauseMenu();
        }
    }
}
