/*
 * Help popup with two buttons, bound through the framework's SelectedTarget property. When the
 * selection changes to the back button, the popup plays the confirm sound and calls onWifiHotspot
 * on its context. The done button plays the same sound and calls onEnterIpAddress. Any other
 * selection, or null, does nothing.
 */
using UIFramework;
using UnityEngine;

namespace GallaNix
{
    public class ConnectionHelpPopupView : PopupBaseView<ConnectionHelpPopupContext>
    {
        public GameObject m_BackButton = null;
        public GameObject m_DoneButton = null;
        
        public ConnectionHelpPopupView()
        {
        }

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
            AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            // SelectedTarget bind
            binder.Add<GameObject>("SelectedTarget", OnButtonClicked);
        }
        
        // ----------- Private methods -----------

        private void OnButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            // Only the new value is used; the old value passed by the binder is ignored.
            if (null != _newValue)
            {
                if (_newValue == m_BackButton)
                {
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
                    // The bound context is cast to this popup's context type; if the cast yields
                    // null, the sound still plays but no action is taken.
                    ConnectionHelpPopupContext context = BingdingContext as ConnectionHelpPopupContext;
                    if (null != context)
                    {
                        context.onWifiHotspot();
                    }
                }
                else if (_newValue == m_DoneButton)
                {
                    UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
                    ConnectionHelpPopupContext context = BingdingContext as ConnectionHelpPopupContext;
                    if (null != context)
                    {
                        context.onEnterIpAddress();
                    }
                }
            }
        }
    }
}
