/*
 * Embedded Wi-Fi hotspot context whose only job is passing the view's back action to
 * OnWifiHotspotBack. As a BaseContext it never closes itself, so the listener decides what happens
 * next. Clicks pass through SelectedTarget, which returns to null right after each one.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using Valdemex.Util;
using UnityEngine.SceneManagement;

namespace GallaNix
{
    public class WifiHotspotEmbeddedContext : BaseContext
    {
        public delegate void WifiHotspotBack();
        /// <summary>
        /// This holds a clicked object only between the set and the reset in OnTouched.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public WifiHotspotEmbeddedContext.WifiHotspotBack OnWifiHotspotBack;

        public WifiHotspotEmbeddedContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The selection starts out empty after the base setup.
            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, UnityEngine.GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // Every click sets the value and then resets it, so repeated clicks on one object
                // each register as a change.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        /// <summary>
        /// With no listener set, the call does nothing; nothing is closed or stored.
        /// </summary>
        public void onWifiHotspotBack()
        {
            if(OnWifiHotspotBack != null)
            {
                OnWifiHotspotBack();
            }
        }
    }

}
