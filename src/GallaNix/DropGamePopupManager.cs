/*
 * Chooses which popup to show when a player tries to drop into a game. If the player was kicked,
 * it clears the kicked flag and shows a single-button notice. That notice's button calls Open
 * again and, on the host, sends a button-A message to every instance. Otherwise, if a match is in
 * progress and this player is not the host, it shows a two-button join prompt. The join prompt is
 * registered with a ChildrenPopupManager so that close can remove it. Every Open starts with
 * close, and a Backtomenuloading network message also calls close; that listener is added in
 * OnAwake and removed in OnDestroy.
 */
namespace GallaNix
{
    using UnityEngine;
    using GamepadInput;
    using Localization;
    using UIFramework;
    using Valdemex.Util;

    class DropGamePopupManager : SimpleSingleton<DropGamePopupManager>
    {
        /// <summary>
        /// Holds the popups this manager must be able to remove later: the join prompt is added,
        /// the kick notice is not.
        /// </summary>
        private ChildrenPopupManager m_childrenPopupManager = new ChildrenPopupManager();

        protected override void OnAwake()
        {
            base.OnAwake();
            NetworksManager.Instance.AddMessageListener((int)eMessageType.Backtomenuloading, onBackToMenuLoading);
        }

        protected override void OnDestroy()
        {
            close();
            NetworksManager.Instance.RemoveMessageListener((int)eMessageType.Backtomenuloading, onBackToMenuLoading);
            base.OnDestroy();
        }

        public void Open()
        {
            // Removes any earlier join prompt first, so repeated calls never leave two prompts
            // tracked at once.
            close();
            if (MenuPlayLinkWrapper.Instance.GetIsKicked())
            {
                // The flag is cleared before the notice opens, so the Open called from its button
                // falls through to the join-prompt check instead of showing the kick notice again.
                MenuPlayLinkWrapper.Instance.SetKicked(false);
                UIPopupManager.Instance.OpenSingleBtnCommonPopup(LocalizationManager.Instance.GetTermTranslation("UI_MAIN_MENU_POPUP_KICK_PLAYER_TITLE"),
                                                             LocalizationManager.Instance.GetTermTranslation("UI_MAIN_MENU_POPUP_KICK_PLAYER_DES"),
                                                             LocalizationManager.Instance.GetTermTranslation("UI_MAIN_MENU_POPUP_KICK_PLAYER_BUTTON_OK"),
                                                             () =>
                                                             {
                                                                 Open();
                                                                 if (MenuPlayLinkWrapper.Instance.IsHostPlayer())
                                                                 {
                                                                     // Only the host builds a message carrying button A,
                                                                     // with no trigger or axis input and zero values, and
                                                                     // sends it to all destinations.
                                                                     PL_MessageBase _pl_MessageBase = new PL_MessageBase(GamePad.Button.A, GamePad.Trigger.None, GamePad.Axis.None, 0f, 0f);
                                                                     NetworksManager.Instance.SendData((int)NetworksManager.eDestInstance.All, _pl_MessageBase);
                                                                 }
                                                             },
                                                             (int)eUIPriority.UIPriorityHigh);
            }
            else if (DropInHandler.Instance.IsInMatch && !MenuPlayLinkWrapper.Instance.IsHostPlayer())
            {
                // Handlers pair with the button texts in order: the cancel-labelled button runs
                // the first handler, which closes the prompt, and the confirm-labelled button runs
                // the second, which starts the drop-in.
                CommonPopupContext commonPopupContext = UIPopupManager.Instance.OpenTwoBtnCommonPopup(LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_JOIN_THE_GAME_TITLE"),
                                                                                                     LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_JOIN_THE_GAME_CONTENT"),
                                                                                                     LocalizationManager.Instance.GetTermTranslation("UI_OPTION_CANCEL"),
                                                                                                     LocalizationManager.Instance.GetTermTranslation("UI_OPTION_CONFIRM"),
                                                                                                     () =>
                                                                                                     {
                                                                                                         close();
                                                                                                     },
                                                                                                     () =>
                                                                                                     {
                                                                                                         // IsInMatch is checked again because the match can
                                                                                                         // end while the prompt is open; in that case
                                                                                                         // confirming only closes the prompt.
                                                                                                         if (DropInHandler.Instance.IsInMatch)
                                                                                                         {
                                                                                                             // Drop-in begins, every popup is closed, and only
                                                                                                             // then does the game start loading.
                                                                                                             DropInHandler.Instance.BeginDropIn();
                                                                                                             UIPopupManager.Instance.CloseAllPopups();
                                                                                                             GameLoading.LoadGame();
                                                                                                         }
                                                                                                         else
                                                                                                         {
                                                                                                             close();
                                                                                                         }

                                                                                                     },
                                                                                                     (int)eUIPriority.UIPriorityHigh);
                // The mask is turned on, and the prompt is registered so that close, OnDestroy and
                // the back-to-menu message can remove it.
                commonPopupContext.SetMaskEnabled(true);
                m_childrenPopupManager.AddPopup(commonPopupContext);
            }
        }

        private void close()
        {
            m_childrenPopupManager.ClearAllPopup();
        }

        /// <summary>
        /// The message body is ignored; any back-to-menu message clears the tracked popups.
        /// </summary>
        private void onBackToMenuLoading(object _body)
        {
            close();
        }
    }
}
