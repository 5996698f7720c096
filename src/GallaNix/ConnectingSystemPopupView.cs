/*
 * Popup that shows an animated connecting message. FixedUpdate adds the fixed timestep to a timer
 * and, every half second, rebuilds the label with one to three trailing dots. setConnectSystemName
 * switches to the named message and redraws at once. UseSimpleConnectPopup switches to the generic
 * message, shows the Mask child and leaves the redraw to the next tick.
 */
using UnityEngine;
using UIFramework;

namespace GallaNix
{
    public class ConnectingSystemPopupView : PopupBaseView<ConnectingSystemPopupContext>
    {
        public UILabel m_ConnectTipsLabel;

        private const int ConnectTipsIndexMax = 3;

        /// <summary>
        /// Dot count for the next redraw, kept between 1 and ConnectTipsIndexMax.
        /// </summary>
        private int m_connectTipsIndex = 1;
        private float m_connectTipsUpdateInterval = 0;
        private string m_connectSystemName = string.Empty;
        private bool m_bSimpleConnectPopup = false;

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
            AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
            m_ConnectTipsLabel.text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_SIMPLE_CONNECTING");
        }

        private void FixedUpdate()
        {
            m_connectTipsUpdateInterval += Time.fixedDeltaTime;
            // The timer resets to 0 rather than subtracting 0.5, so any overshoot past the half
            // second is dropped.
            if (m_connectTipsUpdateInterval >= 0.5)
            {
                m_connectTipsUpdateInterval = 0;
                updateTips();
            }
        }

        public void setConnectSystemName(string _systemName)
        {
            m_connectSystemName = _systemName;
            m_bSimpleConnectPopup = false;
            updateTips();
        }

        public void UseSimpleConnectPopup()
        {
            m_connectSystemName = string.Empty;
            m_bSimpleConnectPopup = true;
            transform.Find("Mask").gameObject.SetActive(true);
        }

        private void updateTips()
        {
            string tipsPoint = string.Empty;
            // Builds the dots from the current index; for example, index 2 gives two dots.
            for (int i = 0; i < m_connectTipsIndex; ++i)
            {
                tipsPoint += ".";
            }

            if (!m_bSimpleConnectPopup)
            {
                m_ConnectTipsLabel.text = string.Format(GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_CONNECTING"), m_connectSystemName) + tipsPoint;
            }
            else
            {
                m_ConnectTipsLabel.text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_SIMPLE_CONNECTING") + tipsPoint;
            }

            // Advances after drawing and wraps from 4 back to 1, so the label cycles through one,
            // two and three dots and then repeats.
            m_connectTipsIndex++;
            if (m_connectTipsIndex > ConnectTipsIndexMax)
            {
                m_connectTipsIndex = 1;
            }
        }

        protected override void showWithAni()
        {
            // No open animation for the connecting tip.
        }
    }
}
