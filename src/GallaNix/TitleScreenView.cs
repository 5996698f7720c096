/*
 * Runs the title screen. The play button leads through a notice or a one-time PlayLink tips popup
 * and then into the embedded connection list. Choosing a console passes through a one-time
 * player-info popup before connecting. Start fetches the connection-list and Wi-Fi hotspot
 * embedded contexts and subscribes to their events, and the show and hide helpers swap them along
 * with the backgrounds, icon and menu description. m_connectChosenSystem holds the pending connect
 * across the player-info popup so its OK callback can resume it. A typed address or a console
 * picked after a search connects through a connecting popup whose timeout starts a new search, and
 * a successful connect hides everything and stops the escape-to-quit prompt.
 */
using UnityEngine;
using Valdemex.Util;
using UNOSave;

namespace GallaNix
{
    public class TitleScreenView : UIFramework.BaseView<TitleScreenContext>
    {
        /// <summary>
        /// InitView assigns these textures from Resources. The first two use phone or pad variants,
        /// and OnDestroy unloads only TitleScreenBg's texture.
        /// </summary>
        public UITexture TitleScreenBg;
        public UITexture TitleScreenBgNoLogo;
        public UITexture TitleScreenBgLight;
        public GameObject LoadingAnimation;
        public GameObject BtnBackGround;
        public MeneDescTitleScreenManager m_MenuDescManager;
        public GameObject m_PlayGameBtn;
        public GameObject m_UnoIcon;

        private ConsoleSystemInfo m_chosenPS4Info;
        /// <summary>
        /// How the chosen console is connected once the player info is settled: the list's own
        /// connect, or the connecting popup of a typed or picked address.
        /// </summary>
        private System.Action m_connectChosenSystem;
        /// <summary>
        /// Assigned in Start by initEmbeddedContext. The show and hide helpers and the event
        /// handlers use both contexts and rely on that having run.
        /// </summary>
        private ConnectionListEmbeddedContext m_connectionListContext;
        private WifiHotspotEmbeddedContext m_wifiHotspotContext;

        public override void InitView(UIFramework.eUIViewName _viewName, int _depth, UIFramework.eViewRenderCamera _renderCamera, UIFramework.AfterOpenViewHandler _openHandler, UIFramework.AfterCloseViewHandler _closeHandler, UIFramework.ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            // The binder calls each handler with the old and new value when the context property
            // changes. LoadingAnimation carries a LOADING_ANIMATION_TYPE as an int.
            binder.Add<GameObject>("SelectedTarget", OnButtonClicked);
            binder.Add<int>("LoadingAnimation", OnLoadingAnimationChanged);

            // Phone screens get the plain textures and other screens the _pad variants; the light
            // texture has a single version.
            string titlePath = Util.IsUsePhoneScreen ? "Texture/TitleScreen/title_page" : "Texture/TitleScreen/title_page_pad";
            string bgPath = Util.IsUsePhoneScreen ? "Texture/TitleScreen/UI_bg_nologo" : "Texture/TitleScreen/UI_bg_nologo_pad";
            TitleScreenBg.mainTexture = Resources.Load<Texture2D>(titlePath);
            TitleScreenBgNoLogo.mainTexture = Resources.Load<Texture2D>(bgPath);
            TitleScreenBgLight.mainTexture = Resources.Load<Texture2D>("Texture/TitleScreen/ui_bg_light");

            // On non-phone screens this view's own UITexture and the no-logo background get a
            // fixed size. The height is 1080 and the width is 1080 * 1.7639966, about 1905.1,
            // which the int cast truncates to 1905.
            if (!Util.IsUsePhoneScreen)
            {
                int padHeight = 1080;
                int padWidth = (int)(padHeight * 1.7639966f);
                Debug.LogError("Is not use Phone Screen ScreenHeight:" + UnityEngine.Screen.height + "  padHeight:" + padHeight + "  padWidth:" + padWidth);

                // Free lets the height and width below be set independently of the texture's
                // proportions.
                GetComponent<UITexture>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
                GetComponent<UITexture>().height = padHeight;
                GetComponent<UITexture>().width = padWidth;

                TitleScreenBgNoLogo.GetComponent<UITexture>().keepAspectRatio = UIWidget.AspectRatioSource.Free;
                TitleScreenBgNoLogo.GetComponent<UITexture>().height = padHeight;
                TitleScreenBgNoLogo.GetComponent<UITexture>().width = padWidth;
            }

            // Starting state: the loading animation is off, and the play button and its background
            // are visible.
            LoadingAnimation.SetActive(false);
            BtnBackGround.SetActive(true);
            m_PlayGameBtn.SetActive(true);

            // Escape brings up the quit prompt until onConnectedSuccess removes this listener.
            registerEscapeListener();
        }

        void Start()
        {
            // Runs after InitView. The embedded contexts are fetched and subscribed to here.
            initEmbeddedContext();
        }

        protected override void OnDestroy()
        {
            removeEmbeddedContextDelegate();
            // Unloads the title texture that InitView loaded from Resources.
            Resources.UnloadAsset(TitleScreenBg.mainTexture);
            base.OnDestroy();
        }

        private void initEmbeddedContext()
        {
            m_connectionListContext = BingdingContext.GetEmbeddedView(UIFramework.eUIViewName.ConnectionListEmbeddedView) as ConnectionListEmbeddedContext;
            m_wifiHotspotContext = BingdingContext.GetEmbeddedView(UIFramework.eUIViewName.WifiHotspotEmbeddedView) as WifiHotspotEmbeddedContext;

            // Both embedded views start hidden; the title page stays until the play button starts
            // the flow.
            hideAllEmbeddedView();

            // Removing each handler before adding it keeps it subscribed only once if this runs
            // again.
            m_connectionListContext.OnSelectedSystem -= onSelectedSystem;
            m_connectionListContext.OnSelectedSystem += onSelectedSystem;
            m_connectionListContext.OnConnectedSuccess -= onConnectedSuccess;
            m_connectionListContext.OnConnectedSuccess += onConnectedSuccess;
            m_connectionListContext.OnConnectedFailed -= onConnectedFailed;
            m_connectionListContext.OnConnectedFailed += onConnectedFailed;
            m_connectionListContext.OnChosenWifiHotspot -= onChosenWifiHotspot;
            m_connectionListContext.OnChosenWifiHotspot += onChosenWifiHotspot;

            m_wifiHotspotContext.OnWifiHotspotBack -= onWifiHotspotBack;
            m_wifiHotspotContext.OnWifiHotspotBack += onWifiHotspotBack;
        }

        /// <summary>
        /// Undoes every subscription made in initEmbeddedContext; OnDestroy calls it before the
        /// base teardown.
        /// </summary>
        private void removeEmbeddedContextDelegate()
        {
            m_connectionListContext.OnSelectedSystem -= onSelectedSystem;
            m_connectionListContext.OnConnectedSuccess -= onConnectedSuccess;
            m_connectionListContext.OnConnectedFailed -= onConnectedFailed;
            m_connectionListContext.OnChosenWifiHotspot -= onChosenWifiHotspot;

            m_wifiHotspotContext.OnWifiHotspotBack -= onWifiHotspotBack;
        }

        /// <summary>
        /// Decides what comes before the connection list. Restricted cellular data gets a notice on
        /// every play. Otherwise the tips popup appears only the first time, tracked by
        /// IsShowPlaylinkTips. Every branch ends in startConnect, either directly or from the
        /// popup's OK button.
        /// </summary>
        private void tryToShowPlaylinkTips()
        {
            if (PlayLinkUtils.IsRestrictedCellularData())
            {
                UIFramework.UIPopupManager.Instance.OpenSingleBtnCommonPopup(
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_NOTIFICATION"),
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_APPLE_UNABLECONNECT_WLAN"),
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                    startConnect).SetMaskEnabled(true);
            }
            else
            {
                bool isShow = (bool)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.IsShowPlaylinkTips, false);
                if (isShow)
                {
                    startConnect();
                    return;
                }

                // While the tips popup is up, the plain background shows without the light layer.
                TitleScreenBgNoLogo.gameObject.SetActive(true);
                TitleScreenBgLight.gameObject.SetActive(false);

                // The flag is saved before the popup opens, so the tips count as seen as soon as
                // they appear.
                SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.IsShowPlaylinkTips, true);
                SimpleSingleton<SaveData>.Instance.Save();

                UIFramework.UIPopupManager.Instance.OpenSingleBtnCommonPopup(
                     GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_PLAYLINK_MODE_TIPS_TITLE"),
                     GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_PLAYLINK_MODE_TIPS_CONTENT"),
                     GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                     startConnect).SetMaskEnabled(true);
            }
        }

        /// <summary>
        /// Stores _connect and runs it at once if IsChangedPlayerInfo is already set. Otherwise it
        /// opens ChooseAvaChangeNamePopupView: OK saves the flag and resumes _connect, while cancel
        /// only restarts the list's search.
        /// </summary>
        private void tryToChangePlayerInfo(System.Action _connect)
        {
            // Kept in a field because the popup's OK callback takes no arguments and must still
            // reach this connect.
            m_connectChosenSystem = _connect;
            bool isChanged = (bool)SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.IsChangedPlayerInfo, false);
            if (isChanged)
            {
                TitleScreenBgNoLogo.gameObject.SetActive(true);
                TitleScreenBgLight.gameObject.SetActive(true);

                m_connectChosenSystem();
                return;
            }

            // Hides the list, hotspot view, icon and description so only the popup shows over the
            // plain background.
            hideAllEmbeddedView();

            TitleScreenBgNoLogo.gameObject.SetActive(true);
            TitleScreenBgLight.gameObject.SetActive(false);

            var context = UIFramework.UIPopupManager.Instance.OpenPopup(
                UIFramework.eUIViewName.ChooseAvaChangeNamePopupView, 10) as ChooseAvaChangeNamePopupContext;

            context.ButtonMode(false);
            context.OnOKCallBack += changePlayerInfoOver;
            context.OnCancleCallBack += cancleChangePlayerInfoOver;
        }

        /// <summary>
        /// OK path: the flag makes later calls to tryToChangePlayerInfo skip the popup. The list is
        /// shown again before the stored connect runs.
        /// </summary>
        private void changePlayerInfoOver()
        {
            SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.IsChangedPlayerInfo, true);
            SimpleSingleton<SaveData>.Instance.Save();

            showConnectionListEmbeddedView();

            m_connectChosenSystem();
        }

        /// <summary>
        /// Cancel neither sets the flag nor runs the stored connect. The popup appears again on the
        /// next console choice.
        /// </summary>
        private void cancleChangePlayerInfoOver()
        {
            startConnect();
        }

        /// <summary>
        /// Shows the connection list and tells its context to start connecting. The tips popups,
        /// player-info cancel, hotspot back and ProcessUnableConnectPopupOKBtn all use it.
        /// </summary>
        private void startConnect()
        {
            showConnectionListEmbeddedView();

            m_connectionListContext.StartConnect();
        }

        /// <summary>
        /// Public way to restart the search exactly as startConnect does.
        /// </summary>
        public void ProcessUnableConnectPopupOKBtn()
        {
            startConnect();
        }

        /// <summary>
        /// Shows the list with both backgrounds, the icon and a menu description.
        /// showWifiHotspotEmbeddedView differs only in which embedded view is shown and which term
        /// is displayed.
        /// </summary>
        private void showConnectionListEmbeddedView()
        {
            TitleScreenBgNoLogo.gameObject.SetActive(true);
            TitleScreenBgLight.gameObject.SetActive(true);

            m_connectionListContext.ShowView();
            m_wifiHotspotContext.HideView();
            m_UnoIcon.SetActive(true);
            m_MenuDescManager.gameObject.SetActive(true);
            m_MenuDescManager.showMenuDesLv1(GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_TITLESCREEN_CONNECTION_LIST"),0.25f);
        }

        private void showWifiHotspotEmbeddedView()
        {
            TitleScreenBgNoLogo.gameObject.SetActive(true);
            TitleScreenBgLight.gameObject.SetActive(true);

            m_connectionListContext.HideView();
            m_wifiHotspotContext.ShowView();
            m_UnoIcon.SetActive(true);
            m_MenuDescManager.gameObject.SetActive(true);
            m_MenuDescManager.showMenuDesLv1(GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_ERROR_WIFIHOTSPOT"),0.25f);
        }

        /// <summary>
        /// Turns off everything the show helpers turn on. It is used before the player-info popup
        /// and after a successful connect.
        /// </summary>
        private void hideAllEmbeddedView()
        {
            TitleScreenBgNoLogo.gameObject.SetActive(false);
            TitleScreenBgLight.gameObject.SetActive(false);

            m_connectionListContext.HideView();
            m_wifiHotspotContext.HideView();
            m_UnoIcon.SetActive(false);
            m_MenuDescManager.gameObject.SetActive(false);
        }

        /// <summary>
        /// For a console chosen in the list, the list's ChangeToConnectingSystem becomes the
        /// deferred connect, run once the player info is settled.
        /// </summary>
        private void onSelectedSystem()
        {
            tryToChangePlayerInfo(m_connectionListContext.ChangeToConnectingSystem);
        }

        /// <summary>
        /// Shared by the list's OnConnectedSuccess and the connecting popup's OnConnectSuccess.
        /// Dropping the escape listener ends the quit prompt once connected.
        /// </summary>
        private void onConnectedSuccess()
        {
            hideAllEmbeddedView();
            unregisterEscapeListener();
        }

        /// <summary>
        /// After a failed connect from the list, the list is shown again for another choice.
        /// </summary>
        private void onConnectedFailed()
        {
            showConnectionListEmbeddedView();
        }

        /// <summary>
        /// The advanced button offers the hotspot help or a typed address; backing out of the
        /// address entry, the picker or a search that found nothing comes back here.
        /// </summary>
        private void onChosenWifiHotspot()
        {
            // Callbacks are assigned with = on the newly opened context, replacing any earlier
            // ones.
            ConnectionHelpPopupContext context = UIFramework.UIPopupManager.Instance.OpenPopup(UIFramework.eUIViewName.ConnectionHelpPopupView) as ConnectionHelpPopupContext;
            context.OnWifiHotspot = showWifiHotspotEmbeddedView;
            context.OnEnterIpAddress = onEnterIpAddress;
        }

        private void onEnterIpAddress()
        {
            // Back returns to the help popup; a successful entry goes on with the typed console.
            EnterIpPopupContext context = UIFramework.UIPopupManager.Instance.OpenPopup(UIFramework.eUIViewName.EnterIpPopupView) as EnterIpPopupContext;
            context.OnClickBack = onChosenWifiHotspot;
            context.OnEnterIpAddressSuccess = onEnterIpAddressSuccess;
        }

        /// <summary>
        /// The typed address is kept so the entry popup shows it next time.
        /// </summary>
        private void onEnterIpAddressSuccess(ConsoleSystemInfo _info)
        {
            SimpleSingleton<SaveData>.Instance.SetValue(SaveDataKeys.EnterIpAddress, _info.ConsoleSystemIP);
            SimpleSingleton<SaveData>.Instance.Save();
            // From here a typed address follows the same path as a console picked from a search.
            onSelectConsole(_info);
        }

        private void onSelectConsole(ConsoleSystemInfo _info)
        {
            // The lambda captures _info, so the deferred connect targets the chosen console even
            // if the player-info popup comes first.
            tryToChangePlayerInfo(() => connectConsole(_info));
        }

        private void connectConsole(ConsoleSystemInfo _info)
        {
            // Success reuses onConnectedSuccess; a timeout passes back the console so its name can
            // be shown.
            ConnectingSystemPopupContext context = UIFramework.UIPopupManager.Instance.OpenPopup(UIFramework.eUIViewName.ConnectingSystemPopupView) as ConnectingSystemPopupContext;
            context.OnConnectSuccess = onConnectedSuccess;
            context.OnTimeOut = onConnectConsoleTimeOut;
            context.StartConnectConsole(_info);
        }

        /// <summary>
        /// PlayLink closes the failed socket only after this returns, so the new search waits for
        /// the notice's button.
        /// </summary>
        private void onConnectConsoleTimeOut(ConsoleSystemInfo _ps4)
        {
            // The console's name forms the popup body, and OK starts a fresh search.
            UIFramework.UIPopupManager.Instance.OpenSingleBtnCommonPopup(
                GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_ERROR_UNABLE"),
                _ps4.ConsoleSystemName,
                GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_OPTION_OK"),
                onSearchConsole).SetMaskEnabled(true);
        }

        private void onSearchConsole()
        {
            // Found consoles go to the picker, and a search timeout returns to the help popup.
            SearchPs4PopupContext context = UIFramework.UIPopupManager.Instance.OpenPopup(UIFramework.eUIViewName.SearchPs4PopupView) as SearchPs4PopupContext;
            context.OnFoundGame = onFoundConsoles;
            context.OnTimeOut = onChosenWifiHotspot;
        }

        private void onFoundConsoles(System.Collections.Generic.List<ConsoleSystemInfo> _ps4List)
        {
            // Selection goes through onSelectConsole, the same route a typed address takes, and
            // back returns to the help popup.
            SelectSystemPopupContext context = UIFramework.UIPopupManager.Instance.OpenPopup(UIFramework.eUIViewName.SelectSystemPopupView) as SelectSystemPopupContext;
            context.OnSelectConsole = onSelectConsole;
            context.OnClickBack = onChosenWifiHotspot;
            context.OnListPS4(_ps4List);
        }

        /// <summary>
        /// Leaving the hotspot view restarts the search in the connection list.
        /// </summary>
        private void onWifiHotspotBack()
        {
            startConnect();
        }

        /// <summary>
        /// Only the play button is handled; a null or any other target is ignored. The button and
        /// its background are hidden before the tips and connect flow begins.
        /// </summary>
        private void OnButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                if (_newValue == m_PlayGameBtn)
                {
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
                    BtnBackGround.SetActive(false);
                    m_PlayGameBtn.SetActive(false);
                    tryToShowPlaylinkTips();
                }
            }
        }

        private void OnLoadingAnimationChanged(int _oldValue, int _newValue)
        {
            // Negative values are ignored. eShow also hides the button background, and eHide does
            // not bring it back.
            if (_newValue >= 0)
            {
                switch ((LOADING_ANIMATION_TYPE)_newValue)
                {
                    case LOADING_ANIMATION_TYPE.eShow:
                        BtnBackGround.SetActive(false);
                        LoadingAnimation.SetActive(true);
                        break;
                    case LOADING_ANIMATION_TYPE.eHide:
                        LoadingAnimation.SetActive(false);
                        break;
                }
            }
        }

        private void ShowWifiHotspot()
        {
            // Opens the hotspot popup at the depth given by the Popup layer.
            UIFramework.UIPopupManager.Instance.OpenPopup(UIFramework.eUIViewName.WifiHotspotPopupView, (int)UIFramework.LayerType.Popup);
        } 

        #region Listener

        private void registerEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape);
        }

        private void unregisterEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape);
        }

        /// <summary>
        /// Acts on key release only, when _isInputDown is false. The quit popup pairs null with its
        /// first label (NO) and Application.Quit with its second (YES).
        /// </summary>
        private void inputEscape(bool _isInputDown)
        {
            if (!_isInputDown)
            {
                UIFramework.UIPopupManager.Instance.OpenTwoBtnCommonPopup(
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_PC_MAIN_MENU_QUIT_GAME_POP_UP_TITLE"),
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_PLAYLINK_MAIN_MENU_QUIT_GAME_POP_UP_DES"),
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_OPTION_NO"),
                    GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_OPTION_YES"),
                    null,
                    () => Application.Quit()).SetMaskEnabled(true);
            }
        }

        #endregion
    }
}
