/*
 * Purchase teaser popup whose buy and cancel buttons reach the bound context's OnConfirmBuy and
 * OnCancelBuy. OpenView turns both button colliders on. A selection turns them off and then
 * dispatches by which button was picked, with each path playing its own sound first. An escape
 * release counts as cancel while the popup and cancel button are active and the cancel collider is
 * still on.
 */
using UnityEngine;
using UIFramework;

namespace GallaNix
{
    public class TeaserRaymanPopupView : PopupBaseView<TeaserRaymanPopupContext>
    {
        public GameObject m_BuyButton = null;
        public GameObject m_CancelButton = null;

        public TeaserRaymanPopupView()
        {

        }

        public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
            AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            // SelectedTarget bind
            binder.Add<GameObject>("SelectedTarget", onButtonClicked);
        }

        public override void OpenView()
        {
            base.OpenView();
            // Collider state carries over from the last click, so it is restored each time the
            // popup opens.
            m_BuyButton.GetComponent<BoxCollider>().enabled = true;
            m_CancelButton.GetComponent<BoxCollider>().enabled = true;
        }

        private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                // Turning off both colliders before dispatch means only one purchase choice is
                // taken per opening.
                m_BuyButton.GetComponent<BoxCollider>().enabled = false;
                m_CancelButton.GetComponent<BoxCollider>().enabled = false;
                if (_newValue == m_BuyButton)
                {
                    onBuy();
                }
                else if (_newValue == m_CancelButton)
                {
                    onCancel();
                }
            }
        }

        private void onCancel()
        {
            UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eCancel);
            // A failed cast to this popup's context type leaves only the sound playing.
            TeaserRaymanPopupContext context = BingdingContext as TeaserRaymanPopupContext;
            if (null != context)
            {
                context.OnCancelBuy();
            }
        }

        private void onBuy()
        {
            UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
            TeaserRaymanPopupContext context = BingdingContext as TeaserRaymanPopupContext;
            if (null != context)
            {
                context.OnConfirmBuy();
            }
        }

        protected override void inputEscape(bool _isInputDown)
        {
            // After a click the cancel collider is off, so escape no longer cancels.
            if (!_isInputDown && gameObject.activeSelf && m_CancelButton.activeSelf && m_CancelButton.GetComponent<BoxCollider>().enabled)
            {
                onCancel();
            }
        }
    }
}
