/*
 * Shows a connecting popup for one console and passes on how the connection attempt ends.
 * StartConnectConsole puts the console's name on the view and hooks onConnected and onTimeOut onto
 * the shared PlayLink instance's connect and timeout events. It then asks PlayLink to open the TCP
 * socket for that console. Whichever event arrives first closes the popup and forwards to
 * OnConnectSuccess or to OnTimeOut with the console info. Close detaches both handlers from
 * PlayLink, so a closed popup is no longer called back.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using Valdemex.Util;
using UnityEngine.SceneManagement;

namespace GallaNix
{
    public class ConnectingSystemPopupContext : PopupBaseContext
    {

        public delegate void ConnectSuccess();
        public delegate void TimeOut(ConsoleSystemInfo _ps4);

        public ConnectingSystemPopupContext.ConnectSuccess OnConnectSuccess;
        public ConnectingSystemPopupContext.TimeOut OnTimeOut;

        public ConnectingSystemPopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
        }

        public void StartConnectConsole(ConsoleSystemInfo _info)
        {
            // The view component is looked up on every call rather than cached. If ViewObject has
            // no ConnectingSystemPopupView, the name is not shown but the connection still starts.
            ConnectingSystemPopupView connectingSystemPopupViewIns = ViewObject.transform.GetComponent<ConnectingSystemPopupView>();
            if (null != connectingSystemPopupViewIns)
            {
                connectingSystemPopupViewIns.setConnectSystemName(_info.ConsoleSystemName);
            }
            // The handlers are attached before InitTcpSocket, so an event raised from inside that
            // call can still reach this popup. Each call adds them again, and Close removes only
            // one copy of each, so calling this twice before Close leaves one extra copy of each
            // handler attached.
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4 += onConnected;
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4Timeout += onTimeOut;
            SimpleSingleton<PlayLink>.Instance.InitTcpSocket(_info);
        }

        public void UseSimpleConnectPopup()
        {
            ConnectingSystemPopupView connectingSystemPopupViewIns = ViewObject.transform.GetComponent<ConnectingSystemPopupView>();
            if (null != connectingSystemPopupViewIns)
            {
                connectingSystemPopupViewIns.UseSimpleConnectPopup();
            }
        }

        private void onConnected()
        {
            // The popup is asked to close before the listener runs, so a listener that opens the
            // next screen does so after this one is already closing.
            ClosePopupMe();
            if (OnConnectSuccess != null)
            {
                OnConnectSuccess();
            }
        }

        /// <summary>
        /// This is public and passes PlayLink's console info straight through, so the listener
        /// learns which console timed out.
        /// </summary>
        public void onTimeOut(ConsoleSystemInfo _ps4)
        {
            ClosePopupMe();
            if (OnTimeOut != null)
            {
                OnTimeOut(_ps4);
            }
        }

        public override void Close()
        {
            base.Close();
            // Closing runs the base teardown first and then removes the handlers that
            // StartConnectConsole added. Without these two lines, the shared PlayLink instance
            // would keep calling into this closed context.
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4 -= onConnected;
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4Timeout -= onTimeOut;
        }

    }

}
