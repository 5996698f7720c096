using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UIFramework;
using GamepadInput;
using Valdemex.Util;

namespace GallaNix
{
    /// <summary>
    /// 2D layer over the 3D main menu: the Back button and the bottom buttons, the waiting circle
    /// shown while the console catches up, and the look-up-to-TV panel. Every touch on it, on the
    /// menu cards or on a sub screen of the menu is handed to whichever screen is open (lobby,
    /// medals, theme store, match setup, help and options, or the card menus).
    /// </summary>
    public class MainMenu3DEmbeddedContext : BaseContext
    {
        public enum eMainMenuButtonType
        {
            None,
            Back,
            Cancel,
            Next,
            DefaultSetting,
            UnlockLobby,
        }

        public enum eSyncPromptInfoType
        {
            None,
            BottomRightWaitingCircle,
        }

        /// <summary>
        /// Seconds a waiting circle stays without an answer before input is given back.
        /// </summary>
        private const float WaitingMaskTimeOut = 3.0f;

        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();
        public readonly BindableProperty<string> CommonBtnsContent = new BindableProperty<string>();
        public readonly BindableProperty<bool> IsBackBtnShown = new BindableProperty<bool>();
        public readonly BindableProperty<eSyncPromptInfoType> WaitingPrompt = new BindableProperty<eSyncPromptInfoType>();
        public readonly BindableProperty<LOOKUP_TV_TYPE> LookUpToTVType = new BindableProperty<LOOKUP_TV_TYPE>();

        /// <summary>
        /// True while the Back button reports Cancel, for screens whose way out is Cancel.
        /// </summary>
        public bool IsBackAsCancel { get; private set; }

        private double m_waitingAck = -1;
        /// <summary>
        /// Counts the masks shown, so a time-out only ends the mask it was started for.
        /// </summary>
        private int m_waitingMaskIndex = 0;

        public MainMenu3DEmbeddedContext() : base()
        { }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera, List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            SelectedTarget.Value = null;
            CommonBtnsContent.Value = string.Empty;
            IsBackBtnShown.Value = false;
            WaitingPrompt.Value = eSyncPromptInfoType.None;
            LookUpToTVType.Value = LOOKUP_TV_TYPE.eNone;
            IsBackAsCancel = false;
            m_waitingAck = -1;

            SimpleSingleton<NetworksManager>.Instance.AddMessageListener((UInt16)MessageId.SyncResponse, onRecvConsoleResponse);
        }

        public override void Close()
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener((UInt16)MessageId.SyncResponse, onRecvConsoleResponse);
            ++m_waitingMaskIndex;
            base.Close();
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // Set then cleared so a second click on the same object is seen as well.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        #region Input
        /// <summary>
        /// A click the view has sorted out: _btnType names the button, or is None for a touched
        /// object. Nothing is taken while the waiting circle is up. When the screen sent something
        /// to the console, the circle waits for its answer.
        /// </summary>
        public void ProcessInput(GameObject _touchedObject, eMainMenuButtonType _btnType)
        {
            if (WaitingPrompt.Value != eSyncPromptInfoType.None)
            {
                return;
            }

            double currentSyn = -1;
            GameObject touchedObject = _btnType == eMainMenuButtonType.None ? _touchedObject : null;

            if (LobbyMenuManager.Instance != null)
            {
                currentSyn = LobbyMenuManager.Instance.lobbyPlayerListener(eTouchOperation.Click, _btnType);
            }
            else if (LocalLobbyCtrl.Instance != null)
            {
                currentSyn = LocalLobbyCtrl.Instance.lobbyPlayerListener(eTouchOperation.Click, _btnType);
            }
            else if (MedalSystemManager.Instance != null)
            {
                currentSyn = MedalSystemManager.Instance.MedalInputListener(eTouchOperation.Click, touchedObject, _btnType);
            }
            else if (DLCManager.Instance != null)
            {
                currentSyn = DLCManager.Instance.DLCInputListener(eTouchOperation.Click, _btnType);
            }
            else if (HouserulesController.Instance != null)
            {
                currentSyn = processMatchSetupInput(touchedObject, _btnType);
            }
            else if (HOMenuManager.Instance != null)
            {
                currentSyn = processHelpOptionInput(touchedObject, _btnType);
            }
            else if (MenuManager.Instance != null)
            {
                currentSyn = MenuManager.Instance.MainMenuInputListener(eTouchOperation.Click, touchedObject, _btnType);
                // Back from the leaderboard leaves the TV's screen as well: its prompt goes.
                if (currentSyn >= 0 && _btnType == eMainMenuButtonType.Back && LookUpToTVType.Value == LOOKUP_TV_TYPE.eOpenLeaderboard)
                {
                    HideLookUpToTV();
                }
            }

            if (currentSyn >= 0)
            {
                ToggleWaitingMask(true, eSyncPromptInfoType.BottomRightWaitingCircle, currentSyn, false);
            }
        }

        /// <summary>
        /// Buttons go to the help menu. Page arrows of the rule books turn the page on the TV; the
        /// arrows of a setting change it on both sides. The volume bars handle their own touches.
        /// </summary>
        private double processHelpOptionInput(GameObject _touchedObject, eMainMenuButtonType _btnType)
        {
            HOMenuManager helpOption = HOMenuManager.Instance;
            if (_btnType != eMainMenuButtonType.None)
            {
                return helpOption.HOInputListener(eTouchOperation.Click, _btnType);
            }

            double currentSyn = -1;
            if (_touchedObject == null || !helpOption.CheckIsClickHelpOption(_touchedObject))
            {
                return currentSyn;
            }

            if (helpOption.HouseRuleController.CheckIsClickCurrentPageArrow(_touchedObject))
            {
                helpOption.HouseRuleController.HouesRuleInputListener(eTouchOperation.Click, _touchedObject);
            }
            else if (helpOption.ClassicRuleController.CheckIsClickCurrentPageArrow(_touchedObject))
            {
                helpOption.ClassicRuleController.ClassicRuleInputListener(eTouchOperation.Click, _touchedObject);
            }
            else if (helpOption.SpecialRuleController.CheckIsClickCurrentPageArrow(_touchedObject))
            {
                helpOption.SpecialRuleController.HouesRuleInputListener(eTouchOperation.Click, _touchedObject);
            }
            else
            {
                GeneralArrowSwitcher switcher = _touchedObject.GetComponentInParent<GeneralArrowSwitcher>();
                if (switcher != null)
                {
                    if (_touchedObject == helpOption.LanguageLeftArrow || _touchedObject == helpOption.VoiceLeftArrow
                        || _touchedObject == helpOption.CardHintLeftArrow || _touchedObject == helpOption.CameraChatLeftArrow
                        || _touchedObject == helpOption.VoiceChatLeftArrow)
                    {
                        currentSyn = switcher.ToggleLeftSyncWithConsole();
                    }
                    else if (_touchedObject == helpOption.LanguageRightArrow || _touchedObject == helpOption.VoiceRightArrow
                        || _touchedObject == helpOption.CardHintRightArrow || _touchedObject == helpOption.CameraChatRightArrow
                        || _touchedObject == helpOption.VoiceChatRightArrow)
                    {
                        currentSyn = switcher.ToggleRightSyncWithConsole();
                    }
                }
            }
            return currentSyn;
        }

        /// <summary>
        /// Rule tiles and the score limit go to the house rules; the circle waits only where the
        /// house rules say a tap needs the console. Next confirms the setup on the console, Back
        /// leaves it.
        /// </summary>
        private double processMatchSetupInput(GameObject _touchedObject, eMainMenuButtonType _btnType)
        {
            double currentSyn = -1;
            HouserulesController houserules = HouserulesController.Instance;

            if (_btnType == eMainMenuButtonType.Back || _btnType == eMainMenuButtonType.Cancel)
            {
                if (MenuManager.Instance != null)
                {
                    currentSyn = MenuManager.Instance.BackInput();
                }
            }
            else if (_btnType == eMainMenuButtonType.Next)
            {
                PL_MessageBase message = new PL_MessageBase(GamePad.Button.A, GamePad.Trigger.None, GamePad.Axis.None);
                currentSyn = message.CurrentSyn;
                SimpleSingleton<NetworksManager>.Instance.SendData((UInt16)MessageId.SimulationControllerInput, message);
            }
            else if (_touchedObject != null && houserules.CheckIsHouseRulesIcon(_touchedObject))
            {
                bool isNeedWaitingMask = houserules.IsNeedWaitingMask(_touchedObject);
                double houseruleSyn = houserules.HouseruleInputListener(eTouchOperation.Click, _touchedObject);
                if (isNeedWaitingMask)
                {
                    currentSyn = houseruleSyn;
                }
            }
            return currentSyn;
        }

        /// <summary>
        /// Points the touch scripts under _root (cards, sub screens) at this view, hidden ones too
        /// (a screen may hide its arrows until it has settled).
        /// </summary>
        public void BindTouchActions(GameObject _root)
        {
            if (ViewObject == null || _root == null)
            {
                return;
            }

            IView view = ViewObject.GetComponent<IView>();
            TouchAction[] touchActions = _root.GetComponentsInChildren<TouchAction>(true);
            for (int i = 0; i < touchActions.Length; ++i)
            {
                touchActions[i].SetCurrentView(view);
            }
        }
        #endregion

        #region Buttons
        public void ShowBackBtn()
        {
            IsBackBtnShown.Value = true;
        }

        public void HideBackBtn()
        {
            IsBackBtnShown.Value = false;
        }

        /// <summary>
        /// _content lists the buttons as "Type:LocalizationKey" pairs separated by ';', the type
        /// being a member of eMainMenuButtonType. _isBackAsCancel makes the Back button report
        /// Cancel.
        /// </summary>
        public void GenerateCommonBtns(string _content, bool _isBackAsCancel)
        {
            IsBackAsCancel = _isBackAsCancel;
            CommonBtnsContent.Value = _content ?? string.Empty;
        }

        public void DestroyCommonBtns()
        {
            CommonBtnsContent.Value = string.Empty;
        }
        #endregion

        #region Waiting mask
        /// <summary>
        /// With _isShow the circle comes up and input waits. It goes when the console answers
        /// _waitingAck (the CurrentSyn of the message sent), when the current action is reported
        /// finished, or after a few seconds unless _isInfiniteWaiting. Called without arguments it
        /// hides the circle.
        /// </summary>
        public void ToggleWaitingMask(bool _isShow = false, eSyncPromptInfoType _type = eSyncPromptInfoType.None, double _waitingAck = -1, bool _isInfiniteWaiting = false)
        {
            ++m_waitingMaskIndex;

            if (_isShow && _type != eSyncPromptInfoType.None)
            {
                m_waitingAck = _waitingAck;
                WaitingPrompt.Value = _type;
                if (!_isInfiniteWaiting)
                {
                    Singleton<RootScript>.Instance.StartCoroutine(waitingMaskTimeOut(m_waitingMaskIndex));
                }
            }
            else
            {
                m_waitingAck = -1;
                WaitingPrompt.Value = eSyncPromptInfoType.None;
            }
        }

        private IEnumerator waitingMaskTimeOut(int _maskIndex)
        {
            yield return new WaitForSeconds(WaitingMaskTimeOut);
            if (_maskIndex == m_waitingMaskIndex)
            {
                ToggleWaitingMask(false);
            }
        }

        private void onRecvConsoleResponse(object _msg)
        {
            PL_MessageConsoleResponse response = _msg as PL_MessageConsoleResponse;
            if (response != null && m_waitingAck >= 0 && response.CurrentAck == m_waitingAck)
            {
                ToggleWaitingMask(false);
            }
        }

        /// <summary>
        /// The action the phone was waiting on is done; input is taken again.
        /// </summary>
        public void MobileFinishCurrentAction()
        {
            ToggleWaitingMask(false);
        }
        #endregion

        #region Sub screens
        /// <summary>
        /// Handed to MenuManager.OnShowMenuComplete by the sub screens on their way back: the card
        /// menu is back, with its own buttons.
        /// </summary>
        public void MainMenuFinishShownCallback()
        {
            MobileFinishCurrentAction();
            IsBackAsCancel = false;

            MenuManager menuManager = MenuManager.Instance;
            if (menuManager != null && menuManager.currentMenu != null)
            {
                GenerateCommonBtns(menuManager.currentMenu.BottonsContent, false);
                IsBackBtnShown.Value = menuManager.currentMenu.parentMenu != null;
            }
        }

        public void FinishOpenHelpOption()
        {
            ShowBackBtn();
        }

        /// <summary>
        /// The help menu's own buttons (Default) go with it.
        /// </summary>
        public void FinishCloseHelpOption()
        {
            DestroyCommonBtns();
        }

        public void FinishOpenMatchSetup()
        {
            ShowBackBtn();
            if (MenuManager.Instance != null && MenuManager.Instance.currentMenu != null)
            {
                GenerateCommonBtns(MenuManager.Instance.currentMenu.BottonsContent, false);
            }
        }

        /// <summary>
        /// The medal screen leaves through Cancel.
        /// </summary>
        public void FinishOpenMedal()
        {
            IsBackAsCancel = true;
            ShowBackBtn();
        }
        #endregion

        #region Look up to TV
        public void ShowLookUpToTV(LOOKUP_TV_TYPE _type)
        {
            LookUpToTVType.Value = _type;
        }

        public void HideLookUpToTV()
        {
            LookUpToTVType.Value = LOOKUP_TV_TYPE.eNone;
        }
        #endregion
    }
}
