using System;
using System.Collections.Generic;
using UIFramework;
using UNO;
using UNOSave;
using UnityEngine;
using Valdemex.Util;
using Valdemex.Components;
using GallaNix.Localization;

namespace GallaNix
{
    /// <summary>
    /// Keeps the console's menu-wide state for the phone across scenes: who the host player is,
    /// the theme of the coming match, the loading tip to show, and whether this phone was kicked.
    /// It also counts played rounds for the store review prompt.
    /// </summary>
    public class MenuPlayLinkWrapper : SimpleSingleton<MenuPlayLinkWrapper>
    {
        /// <summary>
        /// Rounds to play before the review prompt is offered.
        /// </summary>
        private const int ReviewPlayMatchTimesToAsk = 3;

        private int m_hostPlayerId = -1;
        private bool m_isKicked = false;
        private string m_consoleLoadingTips = string.Empty;
        /// <summary>
        /// Every tip key the console has sent; a tip made up locally is picked from these.
        /// </summary>
        private List<string> m_knownLoadingTips = new List<string>();
        private System.Random m_random = new System.Random();

        public MenuPlayLinkWrapper()
        {
            ClassNameTag = "MenuPlayLinkWrapper";
            CurrentSelectedTheme = Theme_Enum.Classic;
            CurrentThemeCardIdx = 0;
        }

        #region Properties
        /// <summary>
        /// Playlink uid of the player who controls the console menus; -1 until the console names one.
        /// </summary>
        public int HostPlayerId
        {
            get { return m_hostPlayerId; }
        }

        public Theme_Enum CurrentSelectedTheme { get; set; }

        public byte CurrentThemeCardIdx { get; set; }

        /// <summary>
        /// Localisation key of the tip for the next loading screen; empty when there is none.
        /// </summary>
        public string ConsoleLoadingTips
        {
            get { return m_consoleLoadingTips; }
        }
        #endregion

        protected override void OnAwake()
        {
            base.OnAwake();
            NetworksManager.Instance.AddMessageListener((UInt16)MessageId.ConsoleSend_ResponseLogin, onResponseLogin);
            NetworksManager.Instance.AddMessageListener((UInt16)MessageId.SyncHostPlayerId, onSyncHostPlayerId);
            NetworksManager.Instance.AddMessageListener((UInt16)MessageId.SyncLoadingTips, onSyncLoadingTips);
            NetworksManager.Instance.AddMessageListener((UInt16)MessageId.SyncMatchSetupData, onSyncMatchSetupData);
            NetworksManager.Instance.AddMessageListener((UInt16)MessageId.SyncHelpOptionData, onSyncHelpOptionData);
        }

        protected override void OnDestroy()
        {
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.ConsoleSend_ResponseLogin, onResponseLogin);
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.SyncHostPlayerId, onSyncHostPlayerId);
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.SyncLoadingTips, onSyncLoadingTips);
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.SyncMatchSetupData, onSyncMatchSetupData);
            NetworksManager.Instance.RemoveMessageListener((UInt16)MessageId.SyncHelpOptionData, onSyncHelpOptionData);
            base.OnDestroy();
        }

        #region Host
        /// <summary>
        /// False while this phone has no uid yet, even if the host id is also unset.
        /// </summary>
        public bool IsHostPlayer()
        {
            int selfUId = NetworksManager.Instance.SelfUId;
            return selfUId >= 0 && selfUId == m_hostPlayerId;
        }

        /// <summary>
        /// The first host id only sets the value; every later change to another player tells the
        /// listeners, since open prompts and host-only buttons no longer fit.
        /// </summary>
        private void setHostPlayerId(int _hostPlayerId)
        {
            if (_hostPlayerId == m_hostPlayerId)
            {
                return;
            }

            bool isHostChanged = m_hostPlayerId >= 0;
            m_hostPlayerId = _hostPlayerId;

            if (isHostChanged)
            {
                EventManager.Instance.SendEvent(new HostPlayerChangedEvent());
            }
        }

        private void onResponseLogin(object _msg)
        {
            ConsolePlaylinkResponseLogin message = _msg as ConsolePlaylinkResponseLogin;
            if (null != message)
            {
                setHostPlayerId(message.HostPlayerUid);
            }
        }

        /// <summary>
        /// In the menus, a phone whose host is now another player waits for that host: over an
        /// online game it cannot join, or else ready to play and free to change its avatar and name.
        /// The host change itself closes the popups opened before.
        /// </summary>
        private void onSyncHostPlayerId(object _msg)
        {
            if (_msg != null && _msg.GetType() == typeof(int))
            {
                bool isHostChanged = (int)_msg != m_hostPlayerId;
                setHostPlayerId((int)_msg);
                if (isHostChanged && !IsHostPlayer() && null != MenuManager.Instance)
                {
                    if (GameSetting.IsOnline())
                    {
                        WaitingHostPopupContext context = UIPopupManager.Instance.OpenPopup(eUIViewName.WaitingHostPopupView) as WaitingHostPopupContext;
                        context.SetPopupType(LOOKUP_TV_TYPE.eWaitingHostFinishOnlineGame);
                    }
                    else
                    {
                        GlobalWaitingHostPopupManager.Open();
                    }
                }
            }
        }

        /// <summary>
        /// Tells the console that this phone has seen the too-many-players notice.
        /// </summary>
        public void ConfirmExceedMaxPlayerCount()
        {
            NetworksManager.Instance.SendData((UInt16)MessageId.NotifyConnectPlayersExceedMax, true);
        }
        #endregion

        #region Match setup
        private void onSyncMatchSetupData(object _msg)
        {
            PL_MessageMatchSetup message = _msg as PL_MessageMatchSetup;
            if (null != message)
            {
                // MSAdapter keeps the rules and hands the theme back to this wrapper.
                MSAdapter.Instance.OnSyncMatchSetupData(message);
            }
        }
        #endregion

        #region Help and options
        /// <summary>
        /// HOAdaptor keeps the console's option values; an open help and options screen shows them.
        /// </summary>
        private void onSyncHelpOptionData(object _msg)
        {
            PL_MessageHelpOption message = _msg as PL_MessageHelpOption;
            if (null != message)
            {
                HOAdaptor.Instance.OnSyncDataFromConsole(message);
                if (null != HOMenuManager.Instance)
                {
                    HOMenuManager.Instance.OnSyncHelpOptionData(message);
                }
            }
        }
        #endregion

        #region Loading tips
        private void onSyncLoadingTips(object _msg)
        {
            string tips = _msg as string;
            if (!string.IsNullOrEmpty(tips))
            {
                m_consoleLoadingTips = tips;
                if (!m_knownLoadingTips.Contains(tips))
                {
                    m_knownLoadingTips.Add(tips);
                }
            }
        }

        /// <summary>
        /// Used when the console cannot send a tip (the phone is sent back to the title screen): one
        /// of the tips seen so far is chosen. With none seen the tip stays as it is.
        /// </summary>
        public void LocalRandomGenerateLoadingTips()
        {
            if (m_knownLoadingTips.Count > 0)
            {
                m_consoleLoadingTips = m_knownLoadingTips[m_random.Next(m_knownLoadingTips.Count)];
            }
        }

        public void ResetConsoleLoadingTips()
        {
            m_consoleLoadingTips = string.Empty;
        }
        #endregion

        #region Kicked
        public void SetKicked(bool _isKicked)
        {
            m_isKicked = _isKicked;
        }

        public bool GetIsKicked()
        {
            return m_isKicked;
        }
        #endregion

        #region Review
        public void AddReviewPlayMatchTimes()
        {
            int times = Convert.ToInt32(SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.ReviewPlayMatchTimes, 0));
            SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.ReviewPlayMatchTimes, times + 1);
            SimpleSingleton<SaveData>.Instance.Save();
        }

        /// <summary>
        /// Asks once, after enough rounds, whether the player wants to rate the app; either answer
        /// ends the asking for good.
        /// </summary>
        public void TryShowReviewPopup()
        {
            bool isShowed = (bool)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.IsShowedReviewPopup, false);
            int times = Convert.ToInt32(SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.ReviewPlayMatchTimes, 0));
            if (isShowed || times < ReviewPlayMatchTimesToAsk || null == UIPopupManager.Instance)
            {
                return;
            }

            SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.IsShowedReviewPopup, true);
            SimpleSingleton<SaveData>.Instance.Save();

            UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_REVIEW_POPUP_TITLE"),
                LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_REVIEW_POPUP_CONTENT"),
                LocalizationManager.Instance.GetTermTranslation("UI_OPTION_YES"),
                LocalizationManager.Instance.GetTermTranslation("UI_OPTION_NO"),
                () => Application.OpenURL("market://details?id=" + Application.identifier),
                null).SetMaskEnabled(true);
        }
        #endregion
    }
}
