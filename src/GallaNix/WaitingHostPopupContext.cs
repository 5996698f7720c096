/*
 * Holds the type of the waiting-for-host popup and publishes it as a one-shot value through
 * CurrentPopupType.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class WaitingHostPopupContext : PopupBaseContext
    {
        public readonly BindableProperty<LOOKUP_TV_TYPE> CurrentPopupType = new BindableProperty<LOOKUP_TV_TYPE>();

        public WaitingHostPopupContext() : base()
        { }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera, List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            // Reset to Unknown before the base initialisation runs rather than after it.
            CurrentPopupType.Value = LOOKUP_TV_TYPE.Unknown;
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
        }

        public void SetPopupType(LOOKUP_TV_TYPE _type)
        {
            // Set and then cleared to Unknown, so between calls the property holds Unknown.
            CurrentPopupType.Value = _type;
            CurrentPopupType.Value = LOOKUP_TV_TYPE.Unknown;
        }
    }
}
