/*
 * Turns popup requests sent by the console over NetworksManager into local UI popups and reports
 * the player's button choice back. A received message can pause the game, then opens either a
 * common popup shaped by which button labels are present or a named custom view. Each button
 * carries a callback name that OnPressBtn resolves by reflection to a private Process method in
 * this class. Those methods send an eConsolePopupRespones message with the selection and may
 * resume play or drive the main menu.
 */
using System;
using System.Reflection;
using UIFramework;
using Valdemex.Util;
using GallaNix.Localization;
using UnityEngine;

namespace GallaNix
{
    public class ConsolePopupAdaptor : SimpleSingleton<ConsolePopupAdaptor>
    {
        protected override void OnAwake()
        {
            base.OnAwake();
            ClassNameTag = "ConsolePopupAdaptor";
            Init();
        }

        protected override void OnDestroy()
        {
            ClearUp();
            base.OnDestroy();
        }

        private void Init()
        {
            RegistMessagesListeners();
        }

        private void ClearUp()
        {
            UnRegistMessagesListeners();
        }

        private void RegistMessagesListeners()
        {
            NetworksManager.Instance.AddMessageListener((ushort)PL_MessageId.eConsolePopup, new NetworksManager.HandleMessage(OnRecvConsolePopupMsg));
        }

        private void UnRegistMessagesListeners()
        {
            NetworksManager.Instance.RemoveMessageListener((ushort)PL_MessageId.eConsolePopup, new NetworksManager.HandleMessage(OnRecvConsolePopupMsg));
        }

        private void OnRecvConsolePopupMsg(object _msg)
        {
            // Exact type match: null and any other message class are ignored.
            if (_msg != null && _msg.GetType() == typeof(PL_MessageConsolePopup))
            {
                PL_MessageConsolePopup data = _msg as PL_MessageConsolePopup;

                // The pause happens before the popup opens and is not undone in this method; only
                // some Process callbacks resume the game.
                if (data.IsNeedPauseGame)
                {
                    PauseGame();
                }

                if (data.IsCustomPopup)
                {
                    ProcessCustomPopup(data);
                }
                else
                {
                    ProcessCommonPopup(data);
                }
            }
        }

        /// <summary>
        /// Title and content are translated only when non-empty and are otherwise shown as empty
        /// text. The button layout follows which labels are present: both give a two-button popup,
        /// exactly one gives a single-button popup, and none gives a popup with no buttons. Every
        /// variant enables the mask.
        /// </summary>
        private void ProcessCommonPopup(PL_MessageConsolePopup _data)
        {
            string title = default(string);

            if (null != _data.Title && string.Empty != _data.Title)
            {
                // PL_MessageConsolePopup.Title already has the format or setup string which is match in the LanguagePreFix for console.
                title = Localization.LocalizationManager.Instance.GetTermTranslation(_data.Title);
            }
            else
            {
                title = string.Empty;
            }

            string content = default(string);

            if (null != _data.Content && string.Empty != _data.Content)
            {
                // PL_MessageConsolePopup.Content already has the format or setup string which is match in the LanguagePreFix for console.
                content = Localization.LocalizationManager.Instance.GetTermTranslation(_data.Content);
            }
            else
            {
                content = string.Empty;
            }

            if (null != _data.ConfirmBtn && null != _data.CancelBtn)
            {
                UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                    title,
                    content,
                    LocalizationManager.Instance.GetTermTranslation(_data.ConfirmBtn),
                    LocalizationManager.Instance.GetTermTranslation(_data.CancelBtn),
                    new CommonPopupView.ButtonEvent(delegate()
                        {
                            OnPressBtn(_data.ConfirmBtnCallBack, _data.IsCustomPopup);
                        }),
                    new CommonPopupView.ButtonEvent(delegate()
                        {
                            OnPressBtn(_data.CancelBtnCallBack, _data.IsCustomPopup);
                        }))
                    .SetMaskEnabled(true);
            }
            else if ((null != _data.ConfirmBtn && null == _data.CancelBtn) || (null == _data.ConfirmBtn && null != _data.CancelBtn))
            {
                // The single button's label comes from whichever label is set. Its callback is
                // ConfirmBtnCallBack when that is non-null, else CancelBtnCallBack. Example: only
                // CancelBtn "Back" with only CancelBtnCallBack "TeaserBack" shows Back and runs
                // ProcessTeaserBack.
                UIPopupManager.Instance.OpenSingleBtnCommonPopup(
                    title,
                    content,
                    _data.ConfirmBtn != null ? LocalizationManager.Instance.GetTermTranslation(_data.ConfirmBtn) : LocalizationManager.Instance.GetTermTranslation(_data.CancelBtn),
                    new CommonPopupView.ButtonEvent(delegate()
                        {
                            OnPressBtn(_data.ConfirmBtnCallBack != null ? _data.ConfirmBtnCallBack : _data.CancelBtnCallBack != null ? _data.CancelBtnCallBack : null, _data.IsCustomPopup);
                        }))
                    .SetMaskEnabled(true);
            }
            else
            {
                UIPopupManager.Instance.OpenNoBtnCommonPopup(
                    title,
                    content)
                    .SetMaskEnabled(true);
            }
        }

        private void ProcessCustomPopup(PL_MessageConsolePopup _data)
        {
            // Nothing opens when CustomPopupName is null or empty. Otherwise it must exactly match
            // an eUIViewName member, since Enum.Parse throws on unknown names.
            if (!string.IsNullOrEmpty(_data.CustomPopupName))
            {
                eUIViewName viewName = (eUIViewName)System.Enum.Parse(typeof(eUIViewName), _data.CustomPopupName);
                
                PopupBaseContext context = UIPopupManager.Instance.OpenPopup(
                    viewName);
                
                // Unlike the common path, any non-null string is translated, even an empty one,
                // and only null becomes empty text. Both button callbacks are always passed,
                // whichever labels exist.
                if (null != context)
                {
                    context.DynamicSetCustomPopup(_data.Title == null ? string.Empty : Localization.LocalizationManager.Instance.GetTermTranslation(_data.Title),
                    _data.Content == null ? string.Empty : Localization.LocalizationManager.Instance.GetTermTranslation(_data.Content),
                    _data.ConfirmBtn == null ? string.Empty : LocalizationManager.Instance.GetTermTranslation(_data.ConfirmBtn),
                    _data.CancelBtn == null ? string.Empty : LocalizationManager.Instance.GetTermTranslation(_data.CancelBtn),
                    () => OnPressBtn(_data.ConfirmBtnCallBack, _data.IsCustomPopup),
                    () => OnPressBtn(_data.CancelBtnCallBack, _data.IsCustomPopup));
                }
            }
        }

        /// <summary>
        /// Prefixes the callback name with Process, e.g. CommonConfirm resolves to
        /// ProcessCommonConfirm, and looks it up among the non-public instance methods of the
        /// runtime type. The target must take one bool, which receives the popup kind. A null or
        /// empty name does nothing and sends no response; an unknown name only logs an error.
        /// </summary>
        private void OnPressBtn(string _callBackName, bool _isCustomPopup)
        {
            if (!string.IsNullOrEmpty(_callBackName))
            {
                string methodName = "Process" + _callBackName;
                Type type = this.GetType();

                MethodInfo m = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic);

                if (null != m)
                {
                    m.Invoke(this, new object[] { _isCustomPopup });
                }
                else
                {
                    UnityEngine.Debug.LogError(string.Format("can't reflection method {0}", methodName));
                }
            }
        }

        /// <summary>
        /// Paused means a time scale of exactly zero. PauseGame sets 0 only when not paused, and
        /// ResumeGame sets 1 only when the scale is exactly 0, so a scale such as 0.5 is left as it
        /// is.
        /// </summary>
        private bool IsGamePaused()
        {
            return (Time.timeScale == 0.0f);
        }

        private void PauseGame()
        {
            if (!IsGamePaused())
            {
                Time.timeScale = 0.0f;
            }
        }

        private void ResumeGame()
        {
            if (IsGamePaused())
            {
                Time.timeScale = 1.0f;
            }
        }

        /// <summary>
        /// The Common and Retry senders differ only in the PL_EPlayerSelection value sent alongside
        /// the popup kind.
        /// </summary>
        private void ProcessCommonConfirm(bool _isCustomPopup)
        {
            PL_MessageConsolePopupRespones data = new PL_MessageConsolePopupRespones();
            data.PlayerSelection = (int)PL_EPlayerSelection.eConfirmed;
            data.IsCustomPopup = _isCustomPopup;

            NetworksManager.Instance.SendData((ushort)PL_MessageId.eConsolePopupRespones, data);
        }

        private void ProcessCommonCancel(bool _isCustomPopup)
        {
            PL_MessageConsolePopupRespones data = new PL_MessageConsolePopupRespones();
            data.PlayerSelection = (int)PL_EPlayerSelection.eCanceled;
            data.IsCustomPopup = _isCustomPopup;

            NetworksManager.Instance.SendData((ushort)PL_MessageId.eConsolePopupRespones, data);
        }

        private void ProcessRetryTRCMsg(bool _isCustomPopup)
        {
            PL_MessageConsolePopupRespones data = new PL_MessageConsolePopupRespones();
            data.PlayerSelection = (int)PL_EPlayerSelection.eRetryTRCMsg;
            data.IsCustomPopup = _isCustomPopup;

            NetworksManager.Instance.SendData((ushort)PL_MessageId.eConsolePopupRespones, data);
        }

        /// <summary>
        /// Back sends a cancel response, then lifts any pause.
        /// </summary>
        private void ProcessTeaserBack(bool _isCustomPopup)
        {
            ProcessCommonCancel(_isCustomPopup);
            ResumeGame();
        }

        /// <summary>
        /// Confirms, starts loading the tutorial, then forces the time scale to 1 without the
        /// paused check.
        /// </summary>
        private void ProcessPlayTutorial(bool _isCustomPopup)
        {
            ProcessCommonConfirm(_isCustomPopup);

            GameLoading.LoadTutorial();

            Time.timeScale = 1.0f;
        }

        private void ProcessNoPlayTutorial(bool _isCustomPopup)
        {
            ProcessCommonCancel(_isCustomPopup);
            ResumeGame();
        }

        /// <summary>
        /// After confirming, re-enables the multiplayer item of the currently selected main-menu
        /// entry. If that entry lacks the component, the method stops once the confirm has been
        /// sent.
        /// </summary>
        private void ProcessConfirmDisconnectPlayersToOnline(bool _isCustomPopup)
        {
            ProcessCommonConfirm(_isCustomPopup);

            if (MenuManager.Instance != null)
            {
                Script_MainMenu_Multiplayers multiPlayerButton =
                    MenuManager.Instance.selectedMenuItem.instance.transform.GetComponent<Script_MainMenu_Multiplayers>();

                if (multiPlayerButton != null)
                {
                    multiPlayerButton.IsAvailable = true;
                }
                else
                {
                    return;
                }

                MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
                if (context != null)
                {
                    // multiPlayerButton is non-null here, since the method returns earlier
                    // otherwise.
                    context.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, multiPlayerButton.NeedSyncAck, false);
                }

                // NeedSyncAck is reset to -1 only after the waiting mask has been shown with its
                // previous value; the item then re-runs its pre-validation.
                multiPlayerButton.NeedSyncAck = -1;

                multiPlayerButton.OnItemPreValidate(); 
            }
        }

        private void ProcessConfirmGoToUbiClub(bool _isCustomPopup)
        {
            ProcessCommonConfirm(_isCustomPopup);

            // The look-up-to-TV prompt is shown only when the embedded main menu view has a
            // context.
            MainMenu3DEmbeddedContext context = (MainMenu3DEmbeddedContext)UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView);
            if (context != null)
            {
                context.ShowLookUpToTV(LOOKUP_TV_TYPE.eNormalWithController);
            }
        }
    }
}
