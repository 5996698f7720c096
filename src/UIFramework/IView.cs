using UnityEngine;

namespace UIFramework
{
    /// <summary>
    /// What a context asks of the MonoBehaviour that shows it (BaseView implements it); a context
    /// finds it with GetComponent on its view object.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Setting it binds the view's property handlers to the new context and unbinds them from
        /// the old one.
        /// </summary>
        BaseContext BingdingContext { get; set; }

        void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera
            , AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler);

        void OpenView();

        void CloseView();

        void OnShow();

        void OnHide();

        void ToggleBoxColliders(bool _isEnable);

        void OnTouched(eTouchOperation _operation, GameObject _touchedObject);
    }
}
