/*
 * Handles clicks on the main menu's top bar. Each click is published with the touched object and
 * ProcessClickLogic as a callback, so whatever is bound can call back with an icon type. News and
 * player card send requests to the console and react to its replies through message listeners;
 * hotspot and email open popups. The close button sends the news-close message. Several paths look
 * up the main menu 3D context and skip their visual step when it is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valdemex.Util;
using UIFramework;

namespace GallaNix
{
    public class TopBarEmbeddedContext : BaseContext
    {
        /// <summary>
        /// Pulsed: set to an IconInfo holding the touched object and callback, then reset to a
        /// default IconInfo whose fields are both null.
        /// </summary>
        public readonly BindableProperty<IconInfo> SelectedTarget = new BindableProperty<IconInfo>();

        public TopBarEmbeddedContext() : base()
        { }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera, List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            SelectedTarget.Value = new IconInfo();
            
            // Registers the player card popup prefab with the preload system when the top bar
            // opens, before OnRecvPlayerCardPopup can open that popup.
            SimpleSingleton<PreloadSystem>.Instance.RegisterWithFullUrl("Prefabs/UI/PlayerCard/PlayerCardPopupView");
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if(_operation == eTouchOperation.Click)
            {
                IconInfo info = new IconInfo(_touchedObject, ProcessClickLogic);
                SelectedTarget.Value = info;
                SelectedTarget.Value = new IconInfo();
            }
            
        }


        public void ProcessClickLogic(IconType _type)
        {
            switch(_type)
            {
                case IconType.eNews:
                    // Listens for the console's news sync replies; only a reply with the page
                    // closed changes anything here.
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eMobileMsg_SyncNewsOperation, OnRecvSyncNewsOperationMsg);
                    // The first argument, true, asks for the news page to open;
                    // ProcessCloseBtnPressed sends the same message with false.
                    PL_MessageSyncNewsOperation mess = new PL_MessageSyncNewsOperation(true, GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0.0f, 0.0f);
                    SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_SyncNewsOperation, mess);
                    MainMenu3DEmbeddedContext mainMenu3DCtxOpenNews = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                    if (mainMenu3DCtxOpenNews != null)
                    {
                        mainMenu3DCtxOpenNews.ShowLookUpToTV(LOOKUP_TV_TYPE.eOpenNews);
                    }
                    break;
                case IconType.ePlayerCard:
                    // Sends a virtual gamepad press of the left shoulder button to the console.
                    PL_MessageBase playerCardMess = new PL_MessageBase(GamepadInput.GamePad.Button.LeftShoulder, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0.0f, 0.0f);
                    SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_VirtualGamepad, playerCardMess);
                    // Both replies go to one handler, which removes both listeners, so whichever
                    // arrives first ends the wait.
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_PlayerCard_Popup, OnRecvPlayerCardPopup);
                    SimpleSingleton<NetworksManager>.Instance.AddMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_GoPlayerCardDisabled, OnRecvPlayerCardPopup);
                    MainMenu3DEmbeddedContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                    if (mainMenu3DCtx != null)
                    {
                        // Shows a waiting circle with no sync value (-1) until a reply arrives.
                        mainMenu3DCtx.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, -1, true);
                    }
                    break;
                case IconType.eFriends:
                    UIPopupManager.Instance.OpenSingleBtnCommonPopup("Coming soon", "Option is not available now!", GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MAIN_MENU_TIP_BACK")).SetMaskEnabled(true);
                    break;
                case IconType.eHotspot:
                    // This message brackets the hotspot popup: true when it opens, false from
                    // onHideHotspotInfo when the hide button is pressed.
                    SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_HotspotInfo, true);
                    UIPopupManager.Instance.OpenSingleBtnCommonPopup(GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_TITLESCREEN_HOTSPOT_TITLE"), 
                       GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_TITLESCREEN_HOTSPOT_INFO_TIPS"), GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_BUTTON_HIDE"), onHideHotspotInfo).SetMaskEnabled(true);
                   break;
                case IconType.eEmail:
                    UIPopupManager.Instance.OpenPopup(eUIViewName.ContactInformationPopupView);
                    break;
                default:
                    break;
            }
        }


        private void onHideHotspotInfo()
        {
            SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_HotspotInfo, false);
        }
        /// <summary>
        /// Closes the news page by telling the console false, waiting on the message's own sync
        /// value, hiding the TV prompt and ending the main menu's current action. Nothing is sent
        /// when the main menu 3D context is missing.
        /// </summary>
        public void ProcessCloseBtnPressed(IconType _type)
        {
            MainMenu3DEmbeddedContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
            if (mainMenu3DCtx != null)
            {
                PL_MessageSyncNewsOperation mess = new PL_MessageSyncNewsOperation(false, GamepadInput.GamePad.Button.None, GamepadInput.GamePad.Trigger.None, GamepadInput.GamePad.Axis.None, 0.0f, 0.0f);
                SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_SyncNewsOperation, mess);
                mainMenu3DCtx.ToggleWaitingMask(true, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, mess.CurrentSyn, false);
                mainMenu3DCtx.HideLookUpToTV();
                mainMenu3DCtx.MobileFinishCurrentAction();
            }
        }

        private void OnRecvSyncNewsOperationMsg(object _msg)
        {
            if(_msg != null && _msg.GetType() == typeof(PL_MessageSyncNewsOperation))
            {
                PL_MessageSyncNewsOperation mess = _msg as PL_MessageSyncNewsOperation;
                // Only a closed-page reply hides the TV prompt; open replies and other payload
                // types are ignored.
                if(mess.IsOpenNewsPage == false)
                {
                    MainMenu3DEmbeddedContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
                    if (mainMenu3DCtx != null)
                    {
                        mainMenu3DCtx.HideLookUpToTV();
                    }
                }
            }
        }

        private void OnRecvPlayerCardPopup(object _msg)
        {
            // Both listeners are removed first, so a second reply of either kind finds no handler.
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_PlayerCard_Popup, OnRecvPlayerCardPopup);
            SimpleSingleton<NetworksManager>.Instance.RemoveMessageListener(NetworksManager.E_MESSAGE_DEF.eConsoleMsg_GoPlayerCardDisabled, OnRecvPlayerCardPopup);
            MainMenu3DEmbeddedContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
            if (mainMenu3DCtx != null)
            {
                // Clears the waiting circle for either reply.
                mainMenu3DCtx.ToggleWaitingMask(false, MainMenu3DEmbeddedContext.eSyncPromptInfoType.BottomRightWaitingCircle, -1, true);
            }
            // A disabled reply, or any payload other than PL_MessagePlayerCardPopup, stops here
            // after the mask is cleared.
            if (_msg == null || _msg.GetType() != typeof(PL_MessagePlayerCardPopup))
                return;
            var context = UIPopupManager.Instance.OpenPopup(eUIViewName.PlayerCardPopupView, 1) as PlayerCardPopupContext;
            // When the popup closes, OnClosePlayerCardPopup tells the console false.
            context.OnCloseCallBack += OnClosePlayerCardPopup;
            PL_MessagePlayerCardPopup playerCardMess = _msg as PL_MessagePlayerCardPopup;
            context.SetData(playerCardMess);
        }

        private void OnClosePlayerCardPopup()
        {
            SimpleSingleton<NetworksManager>.Instance.SendData(NetworksManager.E_MESSAGE_DEF.eMobileMsg_PlayerCardPopup, false);
        }

        public enum IconType
        {
            eNews,
            ePlayerCard,
            eFriends,
            eHotspot,
            eEmail,
            eUnknown
        }

        /// <summary>
        /// Carries a touched object and the callback for the clicked icon; default(IconInfo) has
        /// both fields null, which is what the reset after each click publishes.
        /// </summary>
        public struct IconInfo
        {
            public GameObject TargetObject;
            public Action<IconType> TargetCallBack;

            public IconInfo(GameObject _taget, Action<IconType> _cb)
            {
                TargetObject = _taget;
                TargetCallBack = _cb;
            }
        }
    }
}
