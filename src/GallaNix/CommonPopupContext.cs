/*
 * Fills a shared message popup in one of three layouts: no button, one confirm button, or confirm
 * and cancel buttons. It also provides a background mask toggle. Each setter looks up
 * CommonPopupView on ViewObject and forwards its arguments. When there is no view object or no
 * such component, the call silently does nothing, so calls made before the view is attached have
 * no effect. Button handlers are passed straight to the view as CommonPopupView.ButtonEvent
 * delegates, and this context keeps no reference to them.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;
using Valdemex.Util;


namespace GallaNix {
	public class CommonPopupContext : PopupBaseContext
	{
		public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public override void InitContext( 
                                         eUIViewName _viewName,
                                         GameObject _viewIns,
                                         int _depth,
                                         eViewRenderCamera _renderCamera,
                                         List<EmbeddedViewData> _embeddedViews,
                                         System.Action<eUIViewName> _endOpenHandler,
                                         System.Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(
                             _viewName,
                             _viewIns,
                             _depth,
                             _renderCamera,
                             _embeddedViews,
                             _endOpenHandler,
                             _endCloseHandler
                             );
            
            // Starts each opening with no selection; OnTouched keeps it empty except during a
            // click.
            SelectedTarget.Value = null;
        }
        
        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject )
        {
            base.OnTouched( _operation, _touchedObject );
            
            if ( _operation == eTouchOperation.Click )
            {
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }


        // functions:

        public void SetNoBtnPopup(string _title, string _msg)
        {
            // Every setter guards the same way, so a missing view object or component turns the
            // call into a no-op rather than an exception.
            if(null != ViewObject)
            {

                CommonPopupView _view = ViewObject.transform.GetComponent<CommonPopupView>();

                if(_view != null)
                {
                    _view.SetNoBtnPopup(_title, _msg);
                }
            }
            
        }


        public void SetSingleBtnPopup(string _title, string _msg, string _singleConfirmBtnText, CommonPopupView.ButtonEvent _singleConfirmEvent)
        {
            if(null != ViewObject)
            {

                CommonPopupView _view = ViewObject.transform.GetComponent<CommonPopupView>();

                if(_view != null)
                {
                    // The single-button layout takes one label and one handler, alongside the
                    // title and message.
                    _view.SetSingleBtnPopup( _title, _msg, _singleConfirmBtnText, _singleConfirmEvent);
                }
            }
            
        }


        public void SetTwoBtnPopup(string _title, string _msg, string _confirmBtnText, string _cancelBtnText, CommonPopupView.ButtonEvent _confirmEvent, CommonPopupView.ButtonEvent _cancelEvent)
        {
            if(null != ViewObject)
            {

                CommonPopupView _view = ViewObject.transform.GetComponent<CommonPopupView>();

                if(_view != null)
                {
                    // Confirm and cancel each get their own label and handler, in that order, so
                    // swapping the arguments swaps what the two buttons do.
                    _view.SetTwoBtnPopup( _title, _msg, _confirmBtnText, _cancelBtnText, _confirmEvent, _cancelEvent);
                }
            }
            
        }

        public void SetMaskEnabled(bool _enabled)
        {
            if(null != ViewObject)
            {

                CommonPopupView _view = ViewObject.transform.GetComponent<CommonPopupView>();

                if(_view != null)
                {
                    // Can be called independently of the layout setters and uses the same guard.
                    _view.SetMaskEnabled( _enabled );
                }
            }
        }
		
		
    }
}
