/*
 * Teaser popup offering a purchase, with buy and cancel buttons bound through SelectedTarget.
 * Opening the view enables both buttons' colliders. The first selection disables both colliders
 * before routing to onBuy or onCancel, which play the confirm or cancel sound and call
 * OnConfirmBuy or OnCancelBuy on the bound context. Releasing escape also cancels, but only while
 * the popup and the cancel button are active and the cancel collider is still enabled.
 */
using UnityEngine;
using UIFramework;

namespace GallaNix
{
    public class TeaserJustDancePopupView : PopupBaseView<TeaserJustDancePopupContext>
    {
        public GameObject m_BuyButton = null;
        public GameObject m_CancelButton = null;

        public TeaserJustDancePopupView()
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
            // Re-enables what a previous click disabled, so a reopened popup accepts input again.
            m_BuyButton.GetComponent<BoxCollider>().enabled = true;
            m_CancelButton.GetComponent<BoxCollider>().enabled = true;
        }

        private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                // Disabling both colliders first blocks a second click on either button until
                // OpenView runs again.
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
            TeaserJustDancePopupContext context = BingdingContext as TeaserJustDancePopupContext;
            if (null != context)
            {
                context.OnCancelBuy();
            }
        }

        private void onBuy()
        {
            UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
            TeaserJustDancePopupContext context = BingdingContext as TeaserJustDancePopupContext;
            if (null != context)
            {
                context.OnConfirmBuy();
            }
        }

        protected override void inputEscape(bool _isInputDown)
        {
            // Checking the collider means escape is ignored once a button has been clicked.
            if (!_isInputDown && gameObject.activeSelf && m_CancelButton.activeSelf && m_CancelButton.GetComponent<BoxCollider>().enabled)
            {
                onCancel();
            }
        }
    }
}
