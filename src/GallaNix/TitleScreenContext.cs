/*
 * Drives the title screen until the main scene can be shown. A connection-confirm message with an
 * accepted count starts a coroutine. The coroutine waits for this device's id, tells the console
 * it has arrived, and loads "MainScene" with activation held back. Opening needs two flags: the
 * console's finished-loading signal, and the scene reaching its held-back point.
 * ProcessOpenMainMenu runs after each one, so whichever comes second lets the scene activate. A
 * lobby-status message of true stops the loading coroutine and unloads the scene; listeners are
 * added in InitContext and removed in Close.
 */
using System.Collections;
using UIFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valdemex.Util;
using System;
using System.Collections.Generic;
using GallaNix.Localization;

namespace GallaNix
{
    public class TitleScreenContext : BaseContext
    {
        /// <summary>
        /// Set to the touched object on each click and cleared right after, so bound views see a
        /// one-shot value and the property holds null between clicks.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();
        /// <summary>
        /// Pulsed the same way: 0 when a connection is accepted and 1 when the main menu opens,
        /// then back to -1.
        /// </summary>
        public readonly BindableProperty<int> LoadingAnimation= new BindableProperty<int>();

        /// <summary>
        /// Handle of the running WaitForLoadingCompleted coroutine, kept so a lobby-status message
        /// can stop it; null when none is running.
        /// </summary>
        private Coroutine m_loadingMainMeunCoroutine;
        private bool m_IsMainMenuLoadingComplete = false;
        private bool m_isRecvConsoleFinishedLoading = false;
        private bool m_isHostInLocalLobby = false;
        /// <summary>
        /// Sync value of the last entry message sent, shown later with the main menu's waiting
        /// mask; -1 means none is pending.
        /// </summary>
        private double m_currentWaitingAck = -1;
        /// <summary>
        /// Kept across runs of the loading coroutine, so a held-back load left pending can be taken
        /// up again.
        /// </summary>
        private AsyncOperation ao = null;

        public TitleScreenContext() : base()
        { }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera, List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            SelectedTarget.Value = null;
            LoadingAnimation.Value = -1;
            m_loadingMainMeunCoroutine = null;
            m_IsMainMenuLoadingComplete = false;
            m_isRecvConsoleFinishedLoading = false;
            m_isHostInLocalLobby = false;
            m_currentWaitingAck = -1;
            // Each handler is removed in Close by message id alone.
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_ConsoleFinishLoading, OnConsoleFinishLoading);
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_LobbyStatus, OnCheckConsoleIsInLobby);
            SimpleSingleton<NetworksManager>.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsolegMsg_ConnectionConfirm, OnRecvCheckConnectionFeedBack);
            SimpleSingleton<DropInHandler>.Instance.Reset();        //DropInHandler需要在进入MainMenu时重置，并且先于banner的打开和关闭

        }

        public override void Close()
        {
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_ConsoleFinishLoading);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_LobbyStatus);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(NetworksManager.E_MESSAGE_DEF.eConsolegMsg_ConnectionConfirm);
            // Only the flags and coroutine handle are cleared here; the pending scene load and the
            // waiting ack value stay as they are.
            m_loadingMainMeunCoroutine = null;
            m_IsMainMenuLoadingComplete = false;
            m_isRecvConsoleFinishedLoading = false;
            m_isHostInLocalLobby = false;
            base.Close();
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        private void EnterMainMenuView()
        {
            // Runs on the RootScript singleton; the handle is stored so OnCheckConsoleIsInLobby
            // can stop it.
            m_loadingMainMeunCoroutine = Singleton<RootScript>.Instance.StartCoroutine(WaitForLoadingCompleted());
        }

        public void ProcessMemberPlayerConnected()
        {
            SimpleSingleton<CrashReportManager>.Instance.TrackAllCrashReports();
            // Goes through the same handler as the network message, with true, so the open check
            // runs the same way for members as for the host.
            OnConsoleFinishLoading(true);
        }

        public bool IsMainMenuLoadingComplete()
        {
            return m_IsMainMenuLoadingComplete;
        }

        private void OnConsoleFinishLoading(object _msg)
        {
            // Any payload that is not a bool is ignored.
            if(_msg.GetType() == typeof(bool))
            {
                m_isRecvConsoleFinishedLoading = (bool)_msg;
                ProcessOpenMainMenu();
            }
        }

        private void OnRecvCheckConnectionFeedBack(object _msg)
        {
            if (_msg.GetType() == typeof(int))
            {
                // Counts up to 4 go on to load the main menu; anything larger opens the
                // too-many-players popup instead.
                if ((int)_msg <= 4)
                {
                    // While the host sits in the local lobby, an accepted connection does not
                    // start loading.
                    if (!m_isHostInLocalLobby) {
                        EnterMainMenuView();
                        LoadingAnimation.Value = 0;
                        LoadingAnimation.Value = -1;
                    }
                }
                else
                {
                    //open error popup
                    SimpleSingleton<MenuPlayLinkWrapper>.Instance.ConfirmExceedMaxPlayerCount();
                    UIPopupManager.Instance.OpenSingleBtnCommonPopup(LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_ERROR_UNABLE"), LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_ERROR_TOOMANYTEXT"), LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"), OnPressUnableConnectPopupOKBtn);
                }
            }
        }

        private void OnPressUnableConnectPopupOKBtn()
        {
            UIPopupManager.Instance.CloseAllPopups();
        }

        private IEnumerator WaitForLoadingCompleted()
        {
            // SelfUId stays negative until the network layer assigns an id, so the coroutine polls
            // once per frame.
            while (SimpleSingleton<NetworksManager>.Instance.SelfUId < 0)
            {
                yield return null;
            }

            // Host and member send different entry messages, and only the host sends a
            // MobileEnterTitleScreen.
            if (SimpleSingleton<NetworksManager>.Instance.SelfUId == SimpleSingleton<MenuPlayLinkWrapper>.Instance.HostPlayerId)
            {
                MobileEnterTitleScreen mess = new MobileEnterTitleScreen(GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0.0f, 0.0f);
                // Saved for the waiting mask that DelayCloseTitleScreen shows.
                m_currentWaitingAck = mess.CurrentSyn;
                SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_MobileEnterTitleScreen, mess);
                SimpleSingleton<CrashReportManager>.Instance.TrackLastCrashReport();
            } else
            {
                // A virtual-gamepad message with no button, trigger or axis; its sync value is
                // still recorded.
                PL_MessageBase mess = new PL_MessageBase(GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0.0f, 0.0f);
                m_currentWaitingAck = mess.CurrentSyn;
                SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_VirtualGamepad, mess);
                // A member's login makes the console load nothing, so no loading end comes for it.
                ProcessMemberPlayerConnected();
            }

            // A held-back load cannot be cancelled, so one left pending when the host went to the
            // lobby is taken up again rather than queued behind.
            if (ao == null || ao.isDone)
            {
                ao = SceneManager.LoadSceneAsync("MainScene");
                // With activation held back, Unity stops the operation's progress at 0.9 until
                // ProcessOpenMainMenu sets allowSceneActivation to true.
                ao.allowSceneActivation = false;
                ao.priority = 4;
            }

            // Waits for that 0.9 point, checking at the end of each frame.
            while (ao.progress < 0.9f)
            {
                yield return new WaitForEndOfFrame();
            }

            // Marks the scene ready; if the console flag has already arrived this call opens the
            // menu, otherwise the later OnConsoleFinishLoading does.
            m_IsMainMenuLoadingComplete = true;
            ProcessOpenMainMenu();
            m_loadingMainMeunCoroutine = null;
        }

        private IEnumerator DelayCloseTitleScreen()
        {
            // Waits each frame until MenuManager.Instance is non-null before closing the title
            // screen.
            while (MenuManager.Instance == null)
            { yield return null; }

            CloseMe();

            MainMenu3DEmbeddedContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
            if (mainMenu3DCtx != null)
            {
                // The main menu shows a waiting circle keyed to the entry message's sync value;
                // the field is then reset to -1.
                mainMenu3DCtx.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, m_currentWaitingAck, false);
                m_currentWaitingAck = -1;
            }

        }



        private void ProcessOpenMainMenu()
        {
            // Both flags must hold. If the scene is ready first, this call does nothing and the
            // console message's call opens the menu; the reverse order works the same way.
            if (m_isRecvConsoleFinishedLoading && m_IsMainMenuLoadingComplete)
            {
                // Inside this branch the console flag is true, so the pulse is 1 before resetting
                // to -1.
                LoadingAnimation.Value = m_isRecvConsoleFinishedLoading ? 1 : 0;
                LoadingAnimation.Value = -1;
                // Lets the held-back load finish and activate MainScene.
                ao.allowSceneActivation = true;                 
                Singleton<RootScript>.Instance.StartCoroutine(DelayCloseTitleScreen());
            } 
        }

        private void OnCheckConsoleIsInLobby(object _msg)
        {
            if(_msg.GetType() == typeof(bool))
            {
                // Stored so that a later connection confirm skips loading while the host is in the
                // lobby.
                m_isHostInLocalLobby = (bool)_msg;
                if (m_isHostInLocalLobby)
                {
                    if (m_loadingMainMeunCoroutine != null)
                    {
                        // Stopping here leaves ao untouched; a later run of
                        // WaitForLoadingCompleted reuses it if it is not done.
                        Singleton<RootScript>.Instance.StopCoroutine(m_loadingMainMeunCoroutine);
                        m_loadingMainMeunCoroutine = null;
                    }
                    // Only a scene that is already loaded is unloaded.
                    if (SceneManager.GetSceneByName("MainScene").isLoaded)
                    {
                        SceneManager.UnloadSceneAsync("MainScene");
                    }
                }
            }
        }
    }
}
