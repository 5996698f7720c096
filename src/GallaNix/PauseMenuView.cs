/*
 * Pause menu view spawned by NewPauseMenuController. Each time it is enabled it picks the host or
 * non-host layout, shows the rule book button, and for the host picks single or grouped quit
 * buttons for online or local play. It then plays a scale-in tween and registers an escape
 * listener that resumes the game. Touch stays off from Awake until the tween completes, and each
 * click turns it off again until the action or popup is set up. Popups opened here are tracked so
 * a player-info change or destruction closes them. Remote eGameOption messages trigger the same
 * resume, restart and quit actions as the local buttons.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Valdemex.Util;
using Valdemex.Components;
using UIFramework;
using GallaNix.Localization;

namespace GallaNix
{
    /// <summary>
    /// 暂停菜单示图
    /// </summary>
    public class PauseMenuView : MonoBehaviour
    {
        /// <summary>
        /// The root scaled by the show tween.
        /// </summary>
        public GameObject m_PauseMenuBg;
        /// <summary>
        /// Host layout; must contain RuleButtons, RuleBookButton, QuitButton and QuitButtons
        /// children.
        /// </summary>
        public GameObject m_HostView;
        /// <summary>
        /// Non-host layout; must contain RuleButtons and RuleBookButton children.
        /// </summary>
        public GameObject m_NonHostView;

        /// <summary>
        /// Holds popups opened from this view so onRefreshView and OnDestroy can close them all at
        /// once.
        /// </summary>
        private ChildrenPopupManager m_childrenPopupManager = new ChildrenPopupManager();

        /// <summary>
        /// Read from the game setting in Awake; stays false when MSAdapter returns no setting.
        /// </summary>
        private bool m_isHouseRuleOpened;

        /// <summary>
        /// Write-only. Toggles every Collider under the view, inactive ones included, turning input
        /// off at the collider level without hiding anything.
        /// </summary>
        public bool IsTouchEnabled
        {
            set
            {
                Collider[] _colliders = transform.GetComponentsInChildren<Collider>(true);
                foreach (Collider _collider in _colliders)
                {
                    _collider.enabled = value;
                }
            }
        }

        /// <summary>
        /// Set by NewPauseMenuController.OpenPauseMenu right after spawning. Every use null-checks
        /// it, so a view without a controller can still resume the game but cannot close itself.
        /// </summary>
        public NewPauseMenuController PauseMenuController
        {
            get;
            set;
        }

        /// <summary>
        /// Touch starts disabled so nothing can be pressed mid-animation; onShowCompleted turns it
        /// back on.
        /// </summary>
        void Awake()
        {
            IsTouchEnabled = false;
            initIsHouseRuleOpened();
            registerMessageHandle();
        }

        // Use this for initialization
        void Start()
        {
            Debug.Log("PauseMenuView   Pause Menu Open ************** ");
            // Player info changes close any child popups and rebuild the layout through
            // onRefreshView.
            SimpleSingleton<EventManager>.Instance.Subscribe(new PlayerInfoChangedEvent(), onRefreshView);
        }
        
        /// <summary>
        /// Runs on spawn and again whenever SetPauseMenuActive(true) reactivates the view. Each
        /// time, the layout is rebuilt, the tween replays and escape is registered.
        /// </summary>
        void OnEnable()
        {
            refreshView();
            onShow();
            registerEscapeListener();
        }

        /// <summary>
        /// Escape is listened to only while the view is active, so hiding the view for options
        /// releases escape to other listeners.
        /// </summary>
        void OnDisable()
        {
            unregisterEscapeListener();
        }

        void OnDestroy()
        {
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new PlayerInfoChangedEvent(), onRefreshView);
            m_childrenPopupManager.ClearAllPopup();
            unregisterMessageHandle();
        }

        /// <summary>
        /// The host check is made afresh on each call, so a host change reported by
        /// PlayerInfoChangedEvent swaps layouts. Only the host layout gets the end-match buttons.
        /// </summary>
        private void refreshView()
        {
            if (SimpleSingleton<MenuPlayLinkWrapper>.Instance.IsHostPlayer())
            {
                m_HostView.SetActive(true);
                m_NonHostView.SetActive(false);
                refreshHouseRule(m_HostView);
                refreshEndMatch();
            }
            else
            {
                m_HostView.SetActive(false);
                m_NonHostView.SetActive(true);
                refreshHouseRule(m_NonHostView);
            }
        }

        /// <summary>
        /// Always hides the separate rule buttons and shows the single RuleBookButton, which opens
        /// the rule book selector.
        /// </summary>
        private void refreshHouseRule(GameObject _parentObject)
        {
            _parentObject.transform.Find("RuleButtons").gameObject.SetActive(false);
            _parentObject.transform.Find("RuleBookButton").gameObject.SetActive(true);
        }

        /// <summary>
        /// Online play shows the single QuitButton; offline play shows the QuitButtons group
        /// instead.
        /// </summary>
        private void refreshEndMatch()
        {
            if (GameSetting.IsOnline())
            {
                m_HostView.transform.Find("QuitButton").gameObject.SetActive(true);
                m_HostView.transform.Find("QuitButtons").gameObject.SetActive(false);
            }
            else
            {
                m_HostView.transform.Find("QuitButton").gameObject.SetActive(false);
                m_HostView.transform.Find("QuitButtons").gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// RefreshView by event
        /// </summary>
        private void onRefreshView(EventBase _evt)
        {
            // Open child popups are closed before the layout is rebuilt.
            m_childrenPopupManager.ClearAllPopup();
            refreshView();
        }

        private void initIsHouseRuleOpened()
        {
            GameSetting _gameSetting = MSAdapter.Instance.GetGameSetting();

            if (null != _gameSetting)
            {
                m_isHouseRuleOpened = _gameSetting.IsHouseRuleOpened();
            }
        }

        //进入显示动画
        private void onShow()
        {
            // Tweens the background from 0.05 scale up to its set scale over 0.2 seconds with an
            // overshoot ease. The time-scale-independent update keeps it animating even when
            // Time.timeScale is 0.
            UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);

            HOTween.From(
                m_PauseMenuBg.transform,
                0.2f,
                new TweenParms()
                .Prop("localScale", new Vector3(0.05f, 0.05f, 0.05f))
                .Ease(EaseType.EaseOutBack)
                .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                .OnComplete(onShowCompleted)
                );
        }

        private void onShowCompleted()
        {
            IsTouchEnabled = true;
        }

        /// <summary>
        /// Notifies the game manager first, then closes the menu through the controller, which
        /// recycles this view.
        /// </summary>
        public void onBackToGame()
        {
            GameManager.GetInstance().BackFromPauseMenu();
            if (null != PauseMenuController)
            {
                PauseMenuController.ClosePauseMenu();
            }
        }

        /// <summary>
        /// 实现继续游戏按钮
        /// </summary>
        public void DoResumeGame()
        {
            onBackToGame();
        }
        /// <summary>
        /// 实现退出游戏按钮
        /// </summary>
        public void DoQuitGame()
        {
            // Only closes the menu; unlike resume, it does not call BackFromPauseMenu.
            if (null != PauseMenuController)
            {
                PauseMenuController.ClosePauseMenu();
            }
        }
        /// <summary>
        /// 实现重开游戏按钮
        /// </summary>
        public void DoRestartGame()
        {
            // Locally this only leaves the pause menu, exactly like resume; the restart itself is
            // requested by confirmRestartHandler.
            onBackToGame();
        }
        /// <summary>
        /// 实现退出选项菜单按钮
        /// </summary>
        public void BackFromOptionSubMenu()
        {
            SetPauseMenuActive(true);
        }

        /// <summary>
        /// Activation raises OnEnable, which replays the refresh, the show tween and escape
        /// registration. Deactivation raises OnDisable, which releases escape.
        /// </summary>
        public void SetPauseMenuActive(bool _active)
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
        /// Registered in Awake and removed only in OnDestroy, so remote resume, restart and quit
        /// still reach the view while it is hidden.
        /// </summary>
        private void registerMessageHandle()
        {
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener((int)ePL_MessageType.eGameOption, onGameOptionHandle);
        }

        private void unregisterMessageHandle()
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((int)ePL_MessageType.eGameOption, onGameOptionHandle);
        }

        /// <summary>
        /// Non-matching bodies and other handle values, including the options handles
        /// NewPauseMenuController acts on, are ignored.
        /// </summary>
        private void onGameOptionHandle(object _body)
        {
            BothSideGameOptionHandle _uiFramework_handle = _body as BothSideGameOptionHandle;
            if (null != _uiFramework_handle)
            {
                switch (_uiFramework_handle.Handle)
                {
                    case GameOptionHandle.eResume:
                        DoResumeGame();
                        break;

                    case GameOptionHandle.eRestart:
                        DoRestartGame();
                        break;

                    case GameOptionHandle.eQuit:
                        DoQuitGame();
                        break;
                }
            }
        }

        /// <summary>
        /// Colliders are disabled first so a second tap cannot fire while an action runs. Branches
        /// that open a popup re-enable touch at once. Resume and club close the menu, and the rule
        /// book branches leave touch off while a rule screen covers the view.
        /// </summary>
        public void OnClick(GameTouchAction _touchAction)
        {
            IsTouchEnabled = false;
            switch (_touchAction.gameObject.name)
            {
                case "ResumeButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    DoResumeGame();
                    break;
                case "OptionsButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    GameMessageManager.Instance().ShowOptions();
                    break;
                case "UClubButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    // The club screen is requested before resuming closes this menu.
                    GameMessageManager.Instance().ShowValdemexClub();
                    DoResumeGame();
                    break;
                case "RestartButton":
                    showRestartPopup();
                    IsTouchEnabled = true;
                    break;
                case "QuitButton":
                    showQuitPopup();
                    IsTouchEnabled = true;
                    break;
                case "EndButton":
                    showEndPopup();
                    IsTouchEnabled = true;
                    break;
                case "ChooseAvatarButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    m_childrenPopupManager.AddPopup(UIPopupManager.Instance.OpenPopup(eUIViewName.ChooseAvatarPopupView));
                    IsTouchEnabled = true;
                    break;
                case "ChangeNameButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    m_childrenPopupManager.AddPopup(UIPopupManager.Instance.OpenPopup(eUIViewName.EnterNamePopupView));
                    IsTouchEnabled = true;
                    break;
                case "RuleBookButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    if (null != NewPauseMenuController.Instance)
                    {
                        NewPauseMenuController.Instance.ShowRuleBookSelector();
                    }
                    break;

                case "HouseRuleButton":
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
                    if (null != NewPauseMenuController.Instance)
                    {
                        NewPauseMenuController.Instance.ShowHouseRule();
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Cancel only re-enables touch. OnClick already re-enabled it when the popup opened, so
        /// this repeats that state.
        /// </summary>
        private void cancelPopupHandler()
        {
            IsTouchEnabled = true;
        }

        private void showRestartPopup()
        {
            // The popup is masked and tracked, so a player-info refresh or the view's destruction
            // closes it.
            CommonPopupContext _popup = UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                LocalizationManager.Instance.GetTermTranslation("PAUSE_RESTART_TITLE"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_RESTART_CONTENT"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_RESTART_CONFIRM"),
                cancelPopupHandler,
                confirmRestartHandler);

            _popup.SetMaskEnabled(true);

            m_childrenPopupManager.AddPopup(_popup);
        }

        private void confirmRestartHandler()
        {
            // Unlike quit and end, the menu is not closed here.
            GameMessageManager.Instance().RestartGame();
        }

        private void showQuitPopup()
        {
            CommonPopupContext _popup = UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_QUIT"),
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_QUIT_DETAIL"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                cancelPopupHandler,
                confirmQuitHandler);

            _popup.SetMaskEnabled(true);

            m_childrenPopupManager.AddPopup(_popup);
        }

        /// <summary>
        /// Requests the quit, then closes the pause menu directly.
        /// </summary>
        private void confirmQuitHandler()
        {
            GameMessageManager.Instance().QuitGame();
            if (null != PauseMenuController)
            {
                PauseMenuController.ClosePauseMenu();
            }
        }

        private void showEndPopup()
        {
            CommonPopupContext _popup = UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_END"),
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_END_DETAIL"),
                LocalizationManager.Instance.GetTermTranslation("PAUSE_POP_CANCEL"),
                LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                cancelPopupHandler,
                confirmEndHandler);

            _popup.SetMaskEnabled(true);

            m_childrenPopupManager.AddPopup(_popup);
        }

        private void confirmEndHandler()
        {
            // Requests the end of the match, then closes the pause menu, mirroring
            // confirmQuitHandler.
            GameMessageManager.Instance().EndGame();
            if (null != PauseMenuController)
            {
                PauseMenuController.ClosePauseMenu();
            }
        }

        private void registerEscapeListener()
        {
            // The same eMenu priority is passed to add and remove so the registration is matched.
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape, (int)EscapeListenerPriority.eMenu);
        }

        private void unregisterEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape, (int)EscapeListenerPriority.eMenu);
        }

        /// <summary>
        /// Acts on release (_isInputDown false), so holding escape does nothing until the key comes
        /// up.
        /// </summary>
        protected virtual void inputEscape(bool _isInputDown)
        {
            if (!_isInputDown)
            {
                DoResumeGame();
            }
        }
    }
}
