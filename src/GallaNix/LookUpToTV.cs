/*
 * Panel on the mobile side that tells the player to look at the TV, switched between modes by
 * LOOKUP_TV_TYPE. Each mode change first blanks the text and buttons, then shows that mode's
 * controls. For news, credits and leaderboard it subscribes to the console message that reports
 * the page is open, and that handler reveals the matching close button. Hide closes child popups,
 * drops the leaderboard-close listener and resets the type and credits speed. While enabled the
 * panel takes the escape key, which opens the quit popup or presses whichever close button is
 * showing.
 */
using UnityEngine;
using UIFramework;
using GallaNix.Localization;
using Valdemex.Util;

namespace GallaNix
{

    public class LookUpToTV : MonoBehaviour
    {
        public UILabel m_MessageLabel;
        public GameObject m_ChooseAvatarButton;
        public GameObject m_ChangeNameButton;
        public GameObject m_QuitButton;
        public GameObject CloseNewsPageButton;
        public GameObject SpeedUpCreditsButton;
        public GameObject CloseCreditsButton;
        public GameObject CloseLeaderboardButton;
        private const string m_speedUpBtnLocalizationKey = "UI_MOBILE_CREDITS_SPEEDUP_PLAY_TIP";
        private const string m_resumeSpeedBtnLocalizationKey = "UI_MOBILE_CREDITS_RESUME_PLAY_TIP";
        private string m_quitLabelText = null;
        private int m_quitLabelFontSize;

        private Animator m_lookUpToTVAnimator;
        private UIPanel m_lookUpToTVPanel;

        private GameObject m_lookUpToTVLight;
        private GameObject m_lookUpToTVParticle;
        /// <summary>
        /// Popups opened from this panel are registered here, so Hide and OnDestroy can close them
        /// all together.
        /// </summary>
        private ChildrenPopupManager m_childrenPopupManager = new ChildrenPopupManager();

        private LOOKUP_TV_TYPE m_type = LOOKUP_TV_TYPE.eNone;
        public LOOKUP_TV_TYPE CurrentType
        {
            get
            {
                return m_type;
            }
        }

        /// <summary>
        /// Credits playback speed as last chosen here. The speed button toggles it, and it returns
        /// to normal when credits finish opening or when the panel hides.
        /// </summary>
        private PL_MessageSyncCreditsOperation.CreditsOperaion m_currentCreditsPlayState = PL_MessageSyncCreditsOperation.CreditsOperaion.eNormal;

        private void Awake()
        {
            // All three references rely on the Mask/Background child path. If a child is missing,
            // Find returns null and the chained call throws here.
            m_lookUpToTVAnimator = transform.Find("Mask").Find("Background").GetComponent<Animator>();
            m_lookUpToTVPanel = transform.GetComponent<UIPanel>();
            m_lookUpToTVLight = transform.Find("Mask").Find("Background").Find("LookTV_Light").gameObject;
            m_lookUpToTVParticle = transform.Find("Mask").Find("Background").Find("LookTV_02").gameObject;
        }
        void OnDestroy()
        {
            // On destruction, child popups are closed and each console message this panel can
            // subscribe to is unsubscribed by its ID.
            m_childrenPopupManager.ClearAllPopup();
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_NEWSPAGE_FINISHED);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_CREDITSPAGE_FINISHED);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_LEADERBOARD_FINISHED);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_CLOSE_LEADERBOARD_FINISHED);
        }

        private void OnEnable()
        {
            // Escape handling follows the enabled state, so Show and Hide, which toggle
            // activation, also add and drop the listener. Registration and removal pass the same
            // value, 10000.
            registerEscapeListener();
        }

        private void OnDisable()
        {
            unregisterEscapeListener();
        }

        private void resetFrame()
        {
            // Sets both animator triggers and arms Update to refresh the background for the next
            // ten frames. The avatar and name popups also call this when they close.
            m_lookUpToTVAnimator.SetTrigger("begin");
            m_lookUpToTVAnimator.SetTrigger("start");
            updateFrame = 10;
        }

        private int updateFrame = 0;
        private void Update()
        {
            // For each of those ten frames, every UIWidget under Background is disabled and
            // enabled again. The light and particle objects are shown only in end-of-round mode;
            // in other modes the particle system is stopped and cleared.
            if (updateFrame > 0)
            {
                updateFrame--;
                Transform background = transform.Find("Mask").Find("Background");
                UIWidget[] texturearray = background.GetComponentsInChildren<UIWidget>();
                foreach (UIWidget item in texturearray)
                {
                    item.enabled = false;
                    item.enabled = true;
                }
                if (m_type == LOOKUP_TV_TYPE.eEndOfRound)
                {
                    m_lookUpToTVLight.SetActive(true);
                    m_lookUpToTVParticle.SetActive(true);
                }
                else
                {
                    m_lookUpToTVLight.SetActive(false);
                    m_lookUpToTVParticle.GetComponent<ParticleSystem>().Stop();
                    m_lookUpToTVParticle.GetComponent<ParticleSystem>().Clear();
                }
            }
        }

        private void resetView()
        {
            // Starts from a blank state: no message and every button hidden. The optional close
            // and speed buttons may be unassigned, hence the null checks, while the quit, avatar
            // and name buttons are assumed present.
            resetFrame();
            m_MessageLabel.text = string.Empty;
            m_QuitButton.SetActive(false);
            m_ChooseAvatarButton.SetActive(false);
            m_ChangeNameButton.SetActive(false);
            if (null != CloseNewsPageButton)
            {
                CloseNewsPageButton.SetActive(false);
            }
            if (null != SpeedUpCreditsButton)
            {
                SpeedUpCreditsButton.SetActive(false);
            }
            if (null != CloseCreditsButton)
            {
                CloseCreditsButton.SetActive(false);
            }
            if (null != CloseLeaderboardButton)
            {
                CloseLeaderboardButton.SetActive(false);
            }
        }

        private void updateType(LOOKUP_TV_TYPE _type)
        {
            // resetView runs first, so only the new mode's controls are left visible afterward.
            resetView();
            switch (_type)
            {
                case LOOKUP_TV_TYPE.eNone:
                    break;
                case LOOKUP_TV_TYPE.eEndOfRound:
                    m_QuitButton.SetActive(true);
                    // Restores the label text and size saved by an earlier eContinue view. If
                    // continue was never shown, the label keeps its authored text.
                    if (null != m_quitLabelText)
                    {
                        m_QuitButton.GetComponentInChildren<UILabel>().text = m_quitLabelText;
                        m_QuitButton.GetComponentInChildren<UILabel>().fontSize = m_quitLabelFontSize;
                    }
                    break;
                case LOOKUP_TV_TYPE.eWaitingHost:
                case LOOKUP_TV_TYPE.eWaitingHostFinishOnlineGame:
                    // Both waiting modes show the avatar and name buttons and differ only in the
                    // message term.
                    m_MessageLabel.text = LocalizationManager.Instance.GetTermTranslation(
                        (_type == LOOKUP_TV_TYPE.eWaitingHost) ? "UI_MOBILE_MENU_WAITING" : "UI_MOBILE_MENU_CANTJOININGAME");
                    m_ChooseAvatarButton.SetActive(true);
                    m_ChangeNameButton.SetActive(true);
                    break;
                case LOOKUP_TV_TYPE.eOpenNews:
                    m_MessageLabel.text = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_NEWS_LOOK_AT_TV_TIP");
                    // Removing before adding keeps the handler from being registered twice when
                    // the same mode is entered again. Credits and the leaderboard below follow the
                    // same pattern.
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_NEWSPAGE_FINISHED, OnRecvConsoleNewsPageFinishedOpen);
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(EMessageID.LOOKUPTV_OPEN_NEWSPAGE_FINISHED, OnRecvConsoleNewsPageFinishedOpen);
                    break;
                case LOOKUP_TV_TYPE.eOpenCredits:
                    m_MessageLabel.text = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CREDITS_LOOK_AT_TV_TIP");
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_CREDITSPAGE_FINISHED, OnRecvConsoleCreditsFinishedOpen);
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(EMessageID.LOOKUPTV_OPEN_CREDITSPAGE_FINISHED, OnRecvConsoleCreditsFinishedOpen);
                    break;
                case LOOKUP_TV_TYPE.eContinue:
                    m_QuitButton.SetActive(true);
                    // The original text and size are captured only on the first continue view, so
                    // later ones don't save the continue text over them.
                    if (null == m_quitLabelText)
                    {
                        m_quitLabelText = m_QuitButton.GetComponentInChildren<UILabel>().text;
                        m_quitLabelFontSize = m_QuitButton.GetComponentInChildren<UILabel>().fontSize;
                    }
                    m_QuitButton.GetComponentInChildren<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("UI_TRIIAL_BUTTON_CONTINUE");
                    // The original label and font size are kept so later EndOfRound views can
                    // restore them.
                    m_QuitButton.GetComponentInChildren<UILabel>().fontSize = 90;
                    break;
                case LOOKUP_TV_TYPE.eNormalWithController:
                    m_MessageLabel.text = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_NEWS_LOOK_AT_TV_TIP");
                    break;
                case LOOKUP_TV_TYPE.eOpenLeaderboard:
                    m_MessageLabel.text = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_NEWS_LOOK_AT_TV_TIP");
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_LEADERBOARD_FINISHED, OnRecvConsoleOpenLeaderboardFinished);
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(EMessageID.LOOKUPTV_OPEN_LEADERBOARD_FINISHED, OnRecvConsoleOpenLeaderboardFinished);
                    // Leaderboard mode also listens for the console's close message, which takes
                    // the panel through HandleCloseLeadboard.
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_CLOSE_LEADERBOARD_FINISHED, OnRecvConsoleCloseLeaderboardFinished);
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(EMessageID.LOOKUPTV_CLOSE_LEADERBOARD_FINISHED, OnRecvConsoleCloseLeaderboardFinished);
                    break;
            }
        }

        private void restoreTypeState(LOOKUP_TV_TYPE _type)
        {
            // Show calls this only when the panel leaves eNormalWithController. It drops the
            // pending listener for the new mode and runs that mode's handler at once with null, so
            // the close button appears without waiting for the console. For eNone, end of round
            // and the waiting modes, the news handler also runs but shows nothing, because it
            // checks for eOpenNews. Continue and eNormalWithController need no action.
            switch (_type)
            {
                case LOOKUP_TV_TYPE.eNone:
                case LOOKUP_TV_TYPE.eEndOfRound:
                case LOOKUP_TV_TYPE.eWaitingHost:
                case LOOKUP_TV_TYPE.eWaitingHostFinishOnlineGame:
                case LOOKUP_TV_TYPE.eOpenNews:
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_NEWSPAGE_FINISHED, OnRecvConsoleNewsPageFinishedOpen);
                    OnRecvConsoleNewsPageFinishedOpen(null);
                    break;
                case LOOKUP_TV_TYPE.eOpenCredits:
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_CREDITSPAGE_FINISHED, OnRecvConsoleCreditsFinishedOpen);
                    OnRecvConsoleCreditsFinishedOpen(null);
                    break;
                case LOOKUP_TV_TYPE.eContinue:
                    break;
                case LOOKUP_TV_TYPE.eNormalWithController:
                    break;
                case LOOKUP_TV_TYPE.eOpenLeaderboard:
                    SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_LEADERBOARD_FINISHED, OnRecvConsoleOpenLeaderboardFinished);
                    OnRecvConsoleOpenLeaderboardFinished(null);
                    break;
            }
        }

        public void OnShowQuitPopup()
        {
            // In continue mode the quit button does not quit. It sends a simulated B button press
            // to the console as a SimulationControllerInput message.
            if (m_type == LOOKUP_TV_TYPE.eContinue)
            {
                PL_MessageBase messageBase = new PL_MessageBase(GamepadInput.GamePad.Button.B, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None);

                SimpleSingleton<NetworksManager>.Instance.SendData((ushort)MessageId.SimulationControllerInput, messageBase);
            }
            else
            {
                // Other modes ask for confirmation first. GameManager's cancel and confirm
                // handlers become the button callbacks, and the popup is tracked so Hide can close
                // it.
                CommonPopupContext popupContext = UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                   LocalizationManager.Instance.GetTermTranslation("PAUSE_QUIT_TITLE"),
                   LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_PAUSE_QUIT_CONTENT"),
                   LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                   LocalizationManager.Instance.GetTermTranslation("PAUSE_QUIT_CONFIRM"),
                   GameManager.GetInstance().CancelQuitMatch,
                    GameManager.GetInstance().ConfirmQuitMatch);
                popupContext.SetMaskEnabled(true);
                m_childrenPopupManager.AddPopup(popupContext);
            }
        }

        public void OnShowChooseAvatarPopup()
        {
            ChooseAvatarPopupContext context = UIPopupManager.Instance.OpenPopup(eUIViewName.ChooseAvatarPopupView) as ChooseAvatarPopupContext;
            // resetFrame is attached as the close callback, re-arming the background refresh when
            // the popup closes.
            context.OnCloseCallBack += resetFrame;
            m_childrenPopupManager.AddPopup(context);
        }


        public void OnShowChangeNamePopup()
        {
            // 弹出一个小键盘
            EnterNamePopupContext context = UIPopupManager.Instance.OpenPopup(eUIViewName.EnterNamePopupView) as EnterNamePopupContext;
            context.OnCloseCallBack += resetFrame;
            m_childrenPopupManager.AddPopup(context);
        }

        public void Show(LOOKUP_TV_TYPE _type = LOOKUP_TV_TYPE.eNormal)
        {
            // The first Show records the type and activates the object, which runs OnEnable and
            // adds the escape listener, then applies the mode. While the panel is visible, the
            // same type is a no-op and a different type reapplies the mode. Leaving
            // eNormalWithController also runs restoreTypeState, so going from it to eOpenNews
            // shows the close-news button immediately.
            if (!gameObject.activeSelf)
            {
                m_type = _type;
                gameObject.SetActive(true);
                updateType(_type);
            }
            else
            {
                if (m_type != _type)
                {
                    // This is captured before m_type is overwritten, because the check concerns
                    // the mode being left.
                    bool isNormalWithController = m_type == LOOKUP_TV_TYPE.eNormalWithController;
                    m_type = _type;
                    updateType(_type);
                    if (isNormalWithController)
                    {
                        restoreTypeState(_type);
                    }
                }
            }
        }

        public void Hide()
        {
            if (gameObject.activeSelf)
            {
                // Child popups close before deactivation removes the escape listener.
                m_childrenPopupManager.ClearAllPopup();
                // A hidden prompt no longer takes the console's close of the leaderboard.
                SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_CLOSE_LEADERBOARD_FINISHED, OnRecvConsoleCloseLeaderboardFinished);
                gameObject.SetActive(false);
                // Resetting the type and credits state here means the next Show and the next
                // credits view start from normal speed.
                m_type = LOOKUP_TV_TYPE.eNone;
                m_currentCreditsPlayState = PL_MessageSyncCreditsOperation.CreditsOperaion.eNormal;
            }
        }

        private void registerEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape, 10000);
        }

        private void unregisterEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape, 10000);
        }
        // Virtual function
        protected virtual void inputEscape(bool _isInputDown)
        {
            // 按下ESC的时候，如果LOOKUP_TV_TYPE类型是eNormal的时候不响应
            if (_isInputDown == false)
            {
                // Acts on key release only. The buttons are checked in order (quit, close news,
                // close leaderboard, close credits), and the first active one is handled. In
                // continue mode a visible quit button swallows escape, and with no button active
                // the key does nothing.
                if (null != m_QuitButton && m_QuitButton.activeSelf)
                {
                    if (m_type != LOOKUP_TV_TYPE.eContinue)
                    {
                        CommonPopupContext popupContext = UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                            LocalizationManager.Instance.GetTermTranslation("PAUSE_QUIT_TITLE"),
                            LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_PAUSE_QUIT_CONTENT"),
                            LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                            LocalizationManager.Instance.GetTermTranslation("PAUSE_QUIT_CONFIRM"),
                            GameManager.GetInstance().CancelQuitMatch,
                            GameManager.GetInstance().ConfirmQuitMatch);
                        popupContext.SetMaskEnabled(true);
                        m_childrenPopupManager.AddPopup(popupContext);
                    }
                }
                else if (null != CloseNewsPageButton && CloseNewsPageButton.activeSelf)
                {
                    OnPressCloseNewsPageBtn();
                }
                else if (null != CloseLeaderboardButton && CloseLeaderboardButton.activeSelf)
                {
                    OnPressCloseLeaderboardBtn();
                }
                else if (null != CloseCreditsButton && CloseCreditsButton.activeSelf)
                {
                    OnPressCloseCreditsBtn();
                }
            }
        }
        public void OnPressCloseNewsPageBtn()
        {
            // Closing news goes through the top bar view's close handling for the news icon. If
            // that view's context is not found, nothing happens.
            TopBarEmbeddedContext topBarEmbeddedContext = (TopBarEmbeddedContext)UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.TopBarEmbeddedView);
            if (topBarEmbeddedContext != null)
            {
                topBarEmbeddedContext.ProcessCloseBtnPressed(TopBarEmbeddedContext.IconType.eNews);
            }
        }

        public void OnPressCloseLeaderboardBtn()
        {
            // The close message goes to the console, and the same local close path used when the
            // console sends it runs right away.
            SimpleSingleton<NetworksManager>.Instance.SendData(EMessageID.LOOKUPTV_CLOSE_LEADERBOARD_FINISHED, null);
            HandleCloseLeadboard();

        }

        public void OnPressCloseCreditsBtn()
        {
            if (null != HOMenuManager.Instance)
            {
                HOMenuManager.Instance.ProcessPlaylinkCreditsClose();
            }
        }

        public bool HasCloseBtn(LOOKUP_TV_TYPE _type)
        {
            bool hasClose = false;
            // True for end of round, continue, news, leaderboard and credits. The waiting modes,
            // eNormal and eNormalWithController have no close button.
            hasClose = _type.Equals(LOOKUP_TV_TYPE.eEndOfRound) || _type.Equals(LOOKUP_TV_TYPE.eContinue)
                || _type.Equals(LOOKUP_TV_TYPE.eOpenNews) || _type.Equals(LOOKUP_TV_TYPE.eOpenLeaderboard) || _type.Equals(LOOKUP_TV_TYPE.eOpenCredits);
            return hasClose;
        }

        public void OnPressSpeedupCreditsBtn()
        {
            // Toggles between normal and speedup, relabels the button with the opposite action,
            // and passes the new state to HOMenuManager. For example, the first press goes from
            // eNormal to eSpeedup.
            switch (m_currentCreditsPlayState)
            {
                case PL_MessageSyncCreditsOperation.CreditsOperaion.eNormal:
                    m_currentCreditsPlayState = PL_MessageSyncCreditsOperation.CreditsOperaion.eSpeedup;
                    if (null != SpeedUpCreditsButton)
                    {
                        // This sets the translation of the resume key.
                        SpeedUpCreditsButton.transform.Find("Label").GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_resumeSpeedBtnLocalizationKey);
                    }
                    break;
                case PL_MessageSyncCreditsOperation.CreditsOperaion.eSpeedup:
                    m_currentCreditsPlayState = PL_MessageSyncCreditsOperation.CreditsOperaion.eNormal;
                    if (null != SpeedUpCreditsButton)
                    {
                        SpeedUpCreditsButton.transform.Find("Label").GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_speedUpBtnLocalizationKey);
                    }
                    break;
            }
            if (null != HOMenuManager.Instance)
            {
                HOMenuManager.Instance.ProcessPlaylinkCreditsSpeedup(m_currentCreditsPlayState);
            }
        }

        private void OnRecvConsoleNewsPageFinishedOpen(object _msg)
        {
            // Each handler first unsubscribes by ID, so one reply is handled once. The close
            // button appears only if the panel is still visible and still in the matching mode.
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_NEWSPAGE_FINISHED);
            if (gameObject.activeSelf)
            {
                if (null != CloseNewsPageButton && m_type == LOOKUP_TV_TYPE.eOpenNews)
                {
                    CloseNewsPageButton.SetActive(true);
                }
            }
        }

        private void OnRecvConsoleOpenLeaderboardFinished(object _msg)
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_LEADERBOARD_FINISHED);
            if (gameObject.activeSelf)
            {
                if (null != CloseLeaderboardButton && m_type == LOOKUP_TV_TYPE.eOpenLeaderboard)
                {
                    CloseLeaderboardButton.SetActive(true);
                }
            }

            // This runs even when the panel is hidden or in another mode, and it turns off the
            // main menu's waiting mask.
            MainMenu3DEmbeddedContext mainMenu3DEmbeddedContext = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
            if (mainMenu3DEmbeddedContext != null)
            {
                mainMenu3DEmbeddedContext.ToggleWaitingMask(false, GallaNix.MainMenu3DEmbeddedContext.eSyncPromptInfoType.None, -1, true);
            }
        }

        private void OnRecvConsoleCloseLeaderboardFinished(object _msg)
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_CLOSE_LEADERBOARD_FINISHED);
            HandleCloseLeadboard();
        }

        private void HandleCloseLeadboard()
        {
            // Steps back from the current menu in a coroutine on this object. It then installs the
            // main menu's finish callback, shows the bottom-right waiting circle and asks the main
            // menu to hide this panel.
            if (null != MenuManager.Instance)
            {
                StartCoroutine(MenuManager.Instance.onBack(MenuManager.Instance.currentMenu));
            }

            MainMenu3DEmbeddedContext mainMenu3DEmbeddedContext = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(UIFramework.eUIViewName.MainMenu3DEmbeddedView);
            if (mainMenu3DEmbeddedContext != null)
            {
                MenuManager.OnShowMenuComplete = mainMenu3DEmbeddedContext.MainMenuFinishShownCallback;
                mainMenu3DEmbeddedContext.ToggleWaitingMask(true, GallaNix.MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, -1, true);
                mainMenu3DEmbeddedContext.HideLookUpToTV();
            }
        }

        private void OnRecvConsoleCreditsFinishedOpen(object _msg)
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(EMessageID.LOOKUPTV_OPEN_CREDITSPAGE_FINISHED);
            // Speed returns to normal each time credits open, and the speed button label below is
            // reset to the speed-up term to match.
            m_currentCreditsPlayState = PL_MessageSyncCreditsOperation.CreditsOperaion.eNormal;
            if (gameObject.activeSelf && m_type == LOOKUP_TV_TYPE.eOpenCredits)
            {
                if (null != CloseCreditsButton)
                {
                    CloseCreditsButton.SetActive(true);
                }
                if (null != SpeedUpCreditsButton)
                {
                    if (null != SpeedUpCreditsButton)
                    {
                        SpeedUpCreditsButton.transform.Find("Label").GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation(m_speedUpBtnLocalizationKey);
                    }
                    SpeedUpCreditsButton.SetActive(true);
                }
            }
        }
    }
}
