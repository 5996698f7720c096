/*
 * Minimal context for the game-results transition screen; it adds nothing beyond initialising
 * through BaseContext and exposing clicks. A click publishes the touched object in SelectedTarget
 * and resets it to null at once. Bound listeners therefore react to the moment of the click, and
 * the property holds nothing afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using UIFramework;


namespace GallaNix
{
	public class GameResultsTransitionContext : BaseContext
	{
		// Can receive event handlers:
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
            
			// Resets the selection so that a reused context starts empty.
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
	}
}
