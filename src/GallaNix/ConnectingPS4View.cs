/*
 * Drives a console connection attempt behind a waiting label. It sets the label's text, hooks this
 * component's handlers onto the PlayLink singleton's connect and timeout events, and then opens
 * the TCP socket. Whichever event fires first unhooks both handlers and is passed on to
 * OnConnectSuccess or OnConnectTimeOut, so a caller subscribes to those delegates before calling
 * StartConnect.
 */
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class ConnectingPs4View : MonoBehaviour
    {
        public delegate void ConnectSuccess();
        public ConnectSuccess OnConnectSuccess;
        public delegate void TimeOut(ConsoleSystemInfo _ps4);
        public TimeOut OnConnectTimeOut;

        private bool m_bSimpleConnectPopup = false;

        public void StartConnect(ConsoleSystemInfo _ps4Info)
        {
            updateConnectSystemInfo(_ps4Info);
            // Handlers are attached before InitTcpSocket so that a result raised while the socket
            // is being set up still reaches this view.
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4 += onConnected;
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4Timeout += onTimeOut;
            SimpleSingleton<PlayLink>.Instance.InitTcpSocket(_ps4Info);
        }

        private void stopConnect()
        {
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4 -= onConnected;
            SimpleSingleton<PlayLink>.Instance.OnConnectPS4Timeout -= onTimeOut;
        }

        private void updateConnectSystemInfo(ConsoleSystemInfo _ps4Info)
        {
            string displayConnectSentence = string.Empty;
            if (!m_bSimpleConnectPopup)
            {
                displayConnectSentence = string.Format(GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_CONNECTING"), _ps4Info.ConsoleSystemName);
            }
            else
            {
                displayConnectSentence = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_SIMPLE_CONNECTING");
            }

            // Needs a WaitingTipsLabel on the same GameObject; the text is written to its
            // NormalText.
            GetComponent<WaitingTipsLabel>().NormalText = displayConnectSentence;
        }

        private void onConnected()
        {
            // Unhooks both events first so a later timeout cannot also report after a success;
            // onTimeOut does the same in the other direction.
            stopConnect();

            if (OnConnectSuccess != null)
            {
                OnConnectSuccess();
            }
        }

        public void onTimeOut(ConsoleSystemInfo _ps4)
        {
            stopConnect();
            if (OnConnectTimeOut != null)
            {
                OnConnectTimeOut(_ps4);
            }
        }
    }
}
