/*
 * Backs a tutorial popup: clicks are published through SelectedTarget as a one-shot value, and
 * onClickBack closes the popup and runs the close callback once.
 */
using UnityEngine;
using Valdemex.Util;
using System;
using UIFramework;
using System.Collections.Generic;

namespace GallaNix
{
    public class TutorialCardScorePopupContext : PopupBaseContext
    {
        public delegate void CloseCallBack();
        public CloseCallBack OnCloseCallBack;
         
        /// <summary>
        /// Set to the touched object on a click and cleared at once, so it holds null otherwise.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public TutorialCardScorePopupContext() : base()
        {
        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera, List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);

            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);

            if (_operation == eTouchOperation.Click)
            {
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        /// <summary>
        /// The popup closes before the callback runs; clearing the callback afterwards means a
        /// second call closes without running it again.
        /// </summary>
        public void onClickBack()
        {   
            ClosePopupMe();
            if(OnCloseCallBack != null)
            {
                OnCloseCallBack();
                OnCloseCallBack = null;
            }
        }
    }
}
