/*
 * Runs the pause menu as a single live instance reachable through Instance. Awake hides the option
 * buttons and background, turns option touch off and subscribes to network game-option and
 * player-leave messages. Start turns off the front depth camera's physics raycaster, blurs the HUD
 * camera and starts a timed coroutine that reveals each panel before turning touch back on. Option
 * clicks from the paused player go either to GameMessageManager or to confirmation popups, and
 * incoming game-option messages are sent on to the resume, options, restart, quit and
 * close-options actions. Leaving clears the blur and destroys the object tagged PauseMenuScene,
 * and OnDestroy reverses the setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using GallaNix.Localization;
using UIFramework;
using Valdemex.Util;
using DG.Tweening;

namespace GallaNix
{
    public class PauseMenuController : MonoBehaviour
    {
        /// <summary>
        /// Chooses which prompt string SetButtonContent builds.
        /// </summary>
        private enum eButtonState
        {
            option,
            player,
            subMenu,
            popup
        }

        /// <summary>
        /// resume is 0, which is also the value PauseMenuOptions.OnClick falls back to for a button
        /// name it does not list.
        /// </summary>
        public enum eOptionType
        {
            resume = 0,
            options,
            uplay,
            restart,
            quit,
            endMatch
        }

        //  private variables
        private static PauseMenuController _instance;

        //  editable instance variables
        public Camera PauseMenuCam;
        public GameObject FullBackground;
        public GameObject Background;
        public GameObject PlayerCards;
        public GameObject OptionButtons;
        public GameObject MatchInfo;
        public GameObject LabelTitle;
        public GameObject PausedPlayer;
        public GameObject OptionsSubPrefab;
        /// <summary>
        /// Points at the OptionsSubPrefab object itself, not a copy, once showOptions runs.
        /// </summary>
        private GameObject OptionsSub;
        public GameObject ButtonPanel;

        //other private instance variables
        private GameManager game;
        /// <summary>
        /// The original X positions are read from the scene in initialize.
        /// </summary>
        private float optionOriginalX;
        private float playerCardsOrigX;
        private float matchInfoOrigX;
        private List<Tweener> tweens;
        /// <summary>
        /// Taken from OptionButtons in Awake; the IsTouchEnabled setter writes straight through to
        /// it.
        /// </summary>
        private PauseMenuOptions options;
        private Camera HUDCamera;
        public GameObject CardDeck;
        /// <summary>
        /// The button-less popup shown to players who cannot open options; DoCloseOptionsPopup
        /// closes it and sets it back to null.
        /// </summary>
        private CommonPopupContext m_optionsPopup = null;
        /// <summary>
        /// True only when the main player's seat matches the seat that paused; set in
        /// InitPauseMenuData.
        /// </summary>
        private bool m_isPausePlayer = false;

        //other instance variables
        private bool focusOnOption = true;
        /// <summary>
        /// Cleared while a confirmation popup or the options sub-menu is open, and set again by
        /// cancelPopupHandler or backFromOptionSubMenu.
        /// </summary>
        private bool enableToBackByCancelButton = true;
        private string LogTag = "PauseMenuController";

        /// <summary>
        /// Assigned in Awake and reset to null in OnDestroy, so it is null whenever no pause menu
        /// exists.
        /// </summary>
        public static PauseMenuController Instance
        {
            get { return _instance; }
        }

        public bool IsPausePlayer
        {
            get { return m_isPausePlayer; }
        }

        /// <summary>
        /// Write-only; PauseMenuOptions applies the value to every UIButton under it.
        /// </summary>
        public bool IsTouchEnabled
        {
            set { options.IsTouchEnabled = value; }
        }



        //------------------------------------------------------------------------------------
        //Monobehavior Callbacks
        //------------------------------------------------------------------------------------

        void Awake()
        {
            // options has to be fetched before IsTouchEnabled is set, because the setter
            // dereferences options and would throw while it is still null.
            _instance = this;
            OptionButtons.SetActive(false);
            Background.SetActive(false);
            options = OptionButtons.GetComponent<PauseMenuOptions>();
            IsTouchEnabled = false;
            // Listeners are added in Awake, so messages can already arrive before Start has built
            // the menu.
            registerMessageHandle();
        }

        // Use this for initialization
        void Start()
        {
            UnityEngine.Debug.Log("PauseMenuController   Pause Menu Open ************** ");
            // The blur target; cleanUp later uses this same reference to switch the blur off.
            HUDCamera = GameObject.Find("Cameras/Depth_Camera_Front").GetComponent<Camera>();
            GameObject depthCamera = GameObject.Find("Cameras/Depth_Camera_Front");
            if (depthCamera != null)
            {
                // A disabled PhysicsRaycaster stops the EventSystem from sending pointer events to
                // 3D colliders through this camera while the menu is open; OnDestroy turns it back
                // on.
                depthCamera.GetComponent<PhysicsRaycaster>().enabled = false;
            }
            initialize();
            // The card deck stays hidden until the options sub-menu opens it.
            CardDeck.SetActive(false);
        }

        void OnDestroy()
        {
            // Undoes Awake and Start: listeners, coroutines and tweens are dropped, the raycaster
            // is turned back on and the singleton is cleared.
            unregisterMessageHandle();
            StopAllCoroutines();
            destroyTweens();
            game = null;
            GameObject depthCamera = GameObject.Find("Cameras/Depth_Camera_Front");
            if (depthCamera != null)
            {
                depthCamera.GetComponent<PhysicsRaycaster>().enabled = true;
            }
            _instance = null;
        }

        /// <summary>
        /// Leaves the menu like onBackToGame does, but without calling game.BackFromPauseMenu.
        /// </summary>
        private void acceptInviateHandler()
        {
            cleanUp();
            Destroy(GameObject.FindGameObjectWithTag("PauseMenuScene"));
        }

        void Update()
        {
            if (OptionsSub != null && OptionsSub.activeSelf)
            {
                return;
            }
        }

        /// <summary>
        /// Kills every non-null tween, then drops the list; it does nothing when the list is
        /// already null.
        /// </summary>
        private void destroyTweens()
        {
            if (tweens != null)
            {
                for (int i = 0, j = tweens.Count; i < j; i++)
                {
                    if (tweens[i] != null)
                    {
                        tweens[i].Kill();
                    }
                }
                tweens.Clear();
                tweens = null;
            }
        }

        //------------------------------------------------------------------------------------
        //Public Instance Methods
        //------------------------------------------------------------------------------------
        public void InitPauseMenuData(ConsoleShowGameOption _showGameOption)
        {
            // game is only assigned here, so onBackToGame, and with it resume and the drop-out
            // close, rely on this method having run first.
            game = GameManager.GetInstance();
            MatchInfoController matchInfoController = MatchInfo.GetComponent<MatchInfoController>();
            matchInfoController.InitMacthInfo(_showGameOption.RoundNumber, _showGameOption.ScoreMark);
            PauseMenuPlayers playerController = PlayerCards.GetComponent<PauseMenuPlayers>();
            playerController.InitPlayers(_showGameOption.PlayerDatas, _showGameOption.PausePlayerPosition);
            PlayerDef _playerDef = null;
            // Takes the first player whose seat equals the paused seat; if none matches,
            // _playerDef stays null and null goes to the view.
            foreach (Player obj in game.m_players)
            {
                if ((int)obj.Position == _showGameOption.PausePlayerPosition)
                {
                    _playerDef = obj.Def;
                    break;
                }
            }
            updatePausedPlayerName(_playerDef);
            // Compared as ints because PausePlayerPosition is numeric while Player.Position is an
            // enum.
            if ((int)game.MainPlayer().Position == _showGameOption.PausePlayerPosition)
                m_isPausePlayer = true;
            else
                m_isPausePlayer = false;
        }
        //------------------------------------------------------------------------------------
        //Private Instance Methods  These Do not need to be changed
        //------------------------------------------------------------------------------------
        private void initialize()
        {
            FullBackground.SetActive(false);
            // Each panel's starting X is recorded before anything moves it.
            optionOriginalX = OptionButtons.transform.localPosition.x;
            playerCardsOrigX = PlayerCards.transform.localPosition.x;
            matchInfoOrigX = MatchInfo.transform.localPosition.x;
            LabelTitle.GetComponent<UILabel>().text = LocalizationManager.Instance.GetTermTranslation("PAUSE_TITLE", LabelTitle != null);
            // Always passes false for online, so only the local option group stays visible.
            // IsPausePlayer is only correct here if InitPauseMenuData ran before Start; otherwise
            // it is still false.
            options.Initialize(false, IsPausePlayer);
            PlayerCards.SetActive(false);
            MatchInfo.SetActive(false);
            PausedPlayer.SetActive(false);
            Vector3 start = new Vector3(0f, 0f, 0.5859375f);
            Vector3 end = new Vector3(0f, 0f, 0.52734375f);
            // Blurs the HUD camera behind the menu; cleanUp removes it at once when the menu
            // closes.
            TweenBlur.Begin(HUDCamera.gameObject, 0.25f, 8f, start, end, 0.9f);
            StartCoroutine(openShowFlowProcess());
        }
        /// <summary>
        /// Shows the panels in stages after waits of 0.3, 0.3 and 0.2 seconds, 0.8 in all. Touch is
        /// enabled only at the very end, so no option can be clicked while the panels are still
        /// appearing.
        /// </summary>
        private IEnumerator openShowFlowProcess()
        {
            yield return StartCoroutine(AnimationController.WaitForRealSeconds(0.3f));
            Background.GetComponent<PauseMenuBackground>().OpenningShow();
            yield return StartCoroutine(AnimationController.WaitForRealSeconds(0.3f));
            OptionButtons.SetActive(true);
            yield return StartCoroutine(AnimationController.WaitForRealSeconds(0.2f));
            PlayerCards.SetActive(true);
            MatchInfo.SetActive(true);
            PausedPlayer.SetActive(true);
            // The house rule box is reached through fixed child names under MatchInfo.
            MatchInfo.transform.Find("ScreenAdapter").Find("HouseRuleBox").GetComponent<HouseRuleBox>().ShowHouseRule();
            IsTouchEnabled = true;
        }
        /// <summary>
        /// Switches the blur off at once, but only while the HUD camera still exists.
        /// </summary>
        private void cleanUp()
        {
            if (null != HUDCamera && HUDCamera.gameObject != null)
                TweenBlur.OffImmdiately(HUDCamera);
        }

        /// <summary>
        /// The blur is removed and the game is told to resume before the scene root is destroyed.
        /// </summary>
        public void onBackToGame()
        {
            cleanUp();
            game.BackFromPauseMenu();
            Destroy(GameObject.FindGameObjectWithTag("PauseMenuScene"));
        }

        public void DoResumeGame()
        {
            onBackToGame();
        }

        /// <summary>
        /// Only a client that is both the paused player and the host opens the options sub-menu;
        /// everyone else gets a button-less notice, which an eCloseOptions message later closes.
        /// </summary>
        public void DoOpenOptions()
        {
            if (IsPausePlayer && options.IsHostPlayer)
            {
                enableToBackByCancelButton = false;
                FullBackground.SetActive(true);
                showOptions();
                // Deactivating this GameObject also stops its running coroutines and turns off
                // option touch until backFromOptionSubMenu reactivates it.
                setActive(false);
            }
            else
            {
                m_optionsPopup = UIPopupManager.Instance.OpenNoBtnCommonPopup(string.Empty, LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_PAUSE_HOST_OPTIONS"), 0);
                m_optionsPopup.SetMaskEnabled(true);
            }
        }

        public void DoCloseOptionsPopup()
        {
            if (m_optionsPopup != null)
            {
                m_optionsPopup.ClosePopupMe();
                m_optionsPopup = null;
                // Touch goes back on here because OnClickOptionBtn turned it off before the
                // options request.
                IsTouchEnabled = true;
            }
        }

        public void DoQuitGame()
        {
            cleanUp();
            Destroy(GameObject.FindGameObjectWithTag("PauseMenuScene"));
        }

        /// <summary>
        /// The pause scene is destroyed before the game is loaded again.
        /// </summary>
        public void DoRestartGame()
        {
            cleanUp();
            Destroy(GameObject.FindGameObjectWithTag("PauseMenuScene"));
            GameLoading.LoadGame();
        }

        /// <summary>
        /// Reuses the object referenced by OptionsSubPrefab and does not instantiate it.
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
        /// The startup node is set before the menu starts. Either an existing MenuManager is
        /// started from the pause menu, or the sub-menu is activated, marked as opened from the
        /// pause menu and moved entirely onto the PauseMenu layer.
        /// </summary>
        private void InitHelpOptionMenu()
        {
            OptionsSub.GetComponent<MenuManager>().desktop.SetActive(true);
            MenuManager.startupMenuNode = "helpoption_display";
            CardDeck.SetActive(true);
            MenuManagerUtil.toggleCardDeck(true);
            // Every open adds this handler once and backFromOptionSubMenu removes it once, so the
            // two calls must stay paired.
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
        }
        /// <summary>
        /// Reverses the host branch of DoOpenOptions: hides the card deck, reactivates this menu
        /// with touch on, hides the full background and allows cancel again.
        /// </summary>
        private void backFromOptionSubMenu()
        {
            CardDeck.SetActive(false);
            setActive(true);
            FullBackground.SetActive(false);
            if (OptionsSub != null)
            {
                OptionsSub.GetComponent<MenuManager>().OnBackToPauseMenu -= backFromOptionSubMenu;
            }
            enableToBackByCancelButton = true;
            SetButtonContent(eButtonState.option);
        }

        /// <summary>
        /// On enable, touch is switched on before the object is activated; on disable, it is
        /// switched off after deactivation.
        /// </summary>
        private void setActive(bool _active)
        {
            if (_active)
            {
                IsTouchEnabled = true;
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
                IsTouchEnabled = false;
            }
        }

        /// <summary>
        /// Builds a prompt string of "button:term" pairs separated by ';'. subMenu keeps just the
        /// back entry.
        /// </summary>
        private void SetButtonContent(eButtonState _state)
        {
            string newContent = "B:UI_ENDPAGE_BACK";
            switch (_state)
            {
                case eButtonState.subMenu:
                    break;

                case eButtonState.option:
                    newContent = "A:UI_MAIN_MENU_TIP_SELECT;B:UI_ENDPAGE_BACK";
                    break;

                case eButtonState.player:
                    newContent = "A:UI_MAIN_MENU_TIP_VIEW_PLAYERCARD;B:UI_ENDPAGE_BACK";
                    break;
                case eButtonState.popup:
                    newContent = "A:UI_MAIN_MENU_TIP_SELECT;B:UI_ENDPAGE_BACK";
                    break;
            }
        }

        public void UpdateButtonContentForPlayerSelection()
        {
            SetButtonContent(eButtonState.player);
        }

        /// <summary>
        /// Does nothing when PausedPlayer is unset; a null _playerDef is passed on as it is.
        /// </summary>
        private void updatePausedPlayerName(PlayerDef _playerDef)
        {
            if (PausedPlayer != null)
            {
                PausedPlayer.transform.GetComponent<PlaylinkPlayerInfoView>().PlayerDef = _playerDef;
            }
        }
        //------------------------------------------------------------------------------------
        //Message Handle
        //------------------------------------------------------------------------------------
        private void registerMessageHandle()
        {
            // The game option message carries the chosen option from the network; the drop-out
            // notice forces the menu closed when a player drops out.
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener((int)ePL_MessageType.eGameOption, onGameOptionHandle);
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener((int)ePL_MessageType.eRoomPlayerLeave, OnRecvForceClosePauseMenu4Dropout);
        }

        private void unregisterMessageHandle()
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((int)ePL_MessageType.eGameOption, onGameOptionHandle);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((int)ePL_MessageType.eRoomPlayerLeave, OnRecvForceClosePauseMenu4Dropout);
        }

        /// <summary>
        /// Messages of any other type, and handle values not listed here, are ignored.
        /// </summary>
        private void onGameOptionHandle(object _msg)
        {
            BothSideGameOptionHandle _body = _msg as BothSideGameOptionHandle;
            if (_body != null)
            {
                switch (_body.Handle)
                {
                    case GameOptionHandle.eResume:
                        DoResumeGame();
                        break;
                    case GameOptionHandle.eOptions:
                        DoOpenOptions();
                        break;
                    case GameOptionHandle.eRestart:
                        DoRestartGame();
                        break;
                    case GameOptionHandle.eQuit:
                        DoQuitGame();
                        break;
                    case GameOptionHandle.eCloseOptions:
                        DoCloseOptionsPopup();
                        break;
                }
            }
        }

        /// <summary>
        /// Clicks from anyone but the paused player do nothing. Touch stays off until the outcome:
        /// popup cancel turns it back on, and the other paths close or replace the menu.
        /// </summary>
        public void OnClickOptionBtn(eOptionType _optionType)
        {
            if (!IsPausePlayer)
            {
                return;
            }

            IsTouchEnabled = false;
            switch (_optionType)
            {
                case eOptionType.resume:
                    // Resume and options are not acted on here; they are passed on to
                    // GameMessageManager.
                    GameMessageManager.Instance().ResumeGame();
                    break;
                case eOptionType.options:
                    GameMessageManager.Instance().ShowOptions();
                    break;
                case eOptionType.restart:
                    showRestartPopup();
                    break;
                case eOptionType.quit:
                    showQuitPopup();
                    break;
                case eOptionType.endMatch:
                    showEndPopup();
                    break;
            }
        }

        /// <summary>
        /// Shared cancel for all three confirmation popups; it restores the button panel, the
        /// cancel-back flag and touch.
        /// </summary>
        private void cancelPopupHandler()
        {
            ButtonPanel.SetActive(true);
            enableToBackByCancelButton = true;
            IsTouchEnabled = true;
        }

        /// <summary>
        /// The button panel is hidden while the popup is open; confirming asks GameMessageManager
        /// to restart, and cancelling runs cancelPopupHandler.
        /// </summary>
        private void showRestartPopup()
        {
            enableToBackByCancelButton = false;
            ButtonPanel.SetActive(false);
            UIPopupManager.Instance.OpenTwoBtnCommonPopup(LocalizationManager.Instance.GetTermTranslation("PAUSE_RESTART_TITLE"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_RESTART_CONTENT"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_RESTART_CONFIRM"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                confirmRestartHandler,
                cancelPopupHandler,
                0
                ).SetMaskEnabled(true);
        }

        private void confirmRestartHandler()
        {
            GameMessageManager.Instance().RestartGame();
        }

        private void showQuitPopup()
        {
            enableToBackByCancelButton = false;
            ButtonPanel.SetActive(false);
            UIPopupManager.Instance.OpenTwoBtnCommonPopup(LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_QUIT"),
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_QUIT_DETAIL"),
                LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                confirmQuitHandler,
                cancelPopupHandler,
                0
                ).SetMaskEnabled(true);
        }

        private void confirmQuitHandler()
        {
            GameMessageManager.Instance().QuitGame();
        }

        /// <summary>
        /// Same pattern as the restart and quit popups, but confirming ends the match.
        /// </summary>
        private void showEndPopup()
        {
            enableToBackByCancelButton = false;
            ButtonPanel.SetActive(false);
            UIPopupManager.Instance.OpenTwoBtnCommonPopup(LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_END"),
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_END_DETAIL"),
                LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                confirmEndHandler,
                cancelPopupHandler,
                0
                ).SetMaskEnabled(true);
        }

        private void confirmEndHandler()
        {
            GameMessageManager.Instance().EndGame();
        }

        /// <summary>
        /// Any room player-leave message returns to the game as long as the menu is alive.
        /// </summary>
        private void OnRecvForceClosePauseMenu4Dropout(object _msg)
        {
            if (_instance != null)
            {
                onBackToGame();
            }
        }
    }
}
