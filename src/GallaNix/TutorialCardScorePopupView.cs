/*
 * Popup view whose close button, reported through the context's SelectedTarget, calls the
 * context's onClickBack. Any other target or null is ignored. OnDestroy and OnShow only defer to
 * the base class.
 */
using UnityEngine;
using UNOSave;

namespace GallaNix
{
    public class TutorialCardScorePopupView : UIFramework.PopupBaseView<TutorialCardScorePopupContext>
    {
        public GameObject m_CloseButton;

        public override void InitView(UIFramework.eUIViewName _viewName, int _depth, UIFramework.eViewRenderCamera _renderCamera, UIFramework.AfterOpenViewHandler _openHandler, UIFramework.AfterCloseViewHandler _closeHandler, UIFramework.ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            binder.Add<GameObject>("SelectedTarget", onButtonClicked);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
        {
            if (null != _newValue)
            {
                if (_newValue == m_CloseButton)
                {
                    // BingdingContext is cast with as, so a context of another type makes the
                    // click do nothing.
                    var context = BingdingContext as TutorialCardScorePopupContext;
                    if(context != null)
                        context.onClickBack();
                }
            }
        }

 
    }
}
