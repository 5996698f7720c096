/*
 * Context for a contact-information popup that relays clicks through SelectedTarget. Its
 * onShowCompleted method raises OnShowPopupComplete. Subscribers are kept after the event fires,
 * unlike the one-shot callbacks of the other popups, so they run again on every later call until
 * they are removed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UIFramework;


namespace GallaNix
{
    public class ContactInformationPopupContext : PopupBaseContext
	{
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public delegate void ShowPopupComplete();
        public event ShowPopupComplete OnShowPopupComplete;

        public override void InitContext( 
            eUIViewName _viewName,
            GameObject _viewIns,
            int _depth,
            eViewRenderCamera _renderCamera,
            List<EmbeddedViewData> _embeddedViews,
            System.Action<eUIViewName> _endOpenHandler,
            System.Action<eUIViewName> _endCloseHandler )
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
        
            SelectedTarget.Value = null;
        }
        
        public override void OnTouched( eTouchOperation _operation, GameObject _touchedObject )
        {
            base.OnTouched( _operation, _touchedObject );
        
            if ( _operation == eTouchOperation.Click )
            {
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        public void onShowCompleted()
        {
            // The null check is needed because raising an event with no subscribers would throw.
            if(OnShowPopupComplete != null)
            {
                OnShowPopupComplete();
            }
        }
		
    }
}
