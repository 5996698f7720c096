/*
 * Controls a waiting popup whose closing is animated by its view. CloseWithAnimation registers an
 * optional close action and asks GlobalWaitingHostPopupView to animate. onDoClose runs every
 * registered action once and then clears them. Actions are held in the public OnDoClose delegate,
 * which is shared by both methods.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;


namespace GallaNix
{
    public class GlobalWaitingHostPopupContext : PopupBaseContext
	{
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public delegate void GlobalWaitingHostPopupCloseHandler();
        public GlobalWaitingHostPopupCloseHandler OnDoClose;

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

        /// <summary>
        /// close window with animation
        /// </summary>
        /// <param name="_closeAction"></param>
        public void CloseWithAnimation(GlobalWaitingHostPopupCloseHandler _closeAction = null)
        {
            GlobalWaitingHostPopupView _view = ViewObject.transform.GetComponent<GlobalWaitingHostPopupView>();

            // If the view component is missing, the close action is not registered and no
            // animation starts; ViewObject itself must not be null, since .transform is read
            // first.
            if(null != _view)
            {
                // Removing before adding keeps the same delegate from being registered twice when
                // CloseWithAnimation is called repeatedly, so it runs only once on close.
                if(null != _closeAction)
                {
                    OnDoClose -= _closeAction;
                    OnDoClose += _closeAction;
                }

                _view.CloseWithAnimation();
            }
        }

        public void onDoClose()
        {
            if(OnDoClose != null)
            {
                // All registered actions run in one call and the delegate is then cleared, so a
                // second onDoClose does nothing until new actions are added.
                OnDoClose();
                OnDoClose = null;
            }
        }
    }
}
