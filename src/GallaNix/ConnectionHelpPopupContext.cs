/*
 * Offers two help routes for connecting: typing an IP address or using a Wi-Fi hotspot. Either
 * choice closes the popup and then raises OnEnterIpAddress or OnWifiHotspot. With no listener set,
 * a choice only closes the popup. Clicks are also copied into SelectedTarget.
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
    public class ConnectionHelpPopupContext : PopupBaseContext
    {
        public delegate void EnterIpAddress();
        public delegate void WifiHotspot();
        /// <summary>
        /// Holds the clicked object only for a moment, because OnTouched sets it and resets it to
        /// null right away, so it rests at null between clicks.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public ConnectionHelpPopupContext.EnterIpAddress OnEnterIpAddress;
        public ConnectionHelpPopupContext.WifiHotspot OnWifiHotspot;

        public ConnectionHelpPopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // After the base setup, the selection starts out empty.
            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, UnityEngine.GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // Setting and then clearing means a second click on the same object still moves
                // the value away from null, instead of assigning a value it already holds.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        public void onEnterIpAddress()
        {
            // The popup is closed whether or not anyone listens, so the choice always dismisses
            // it.
            ClosePopupMe();
            if(OnEnterIpAddress != null)
            {
                OnEnterIpAddress();
            }
        }

        public void onWifiHotspot()
        {
            // This works like onEnterIpAddress: it closes first and then calls the hotspot
            // listener, if one is set.
            ClosePopupMe();
            if (OnWifiHotspot != null)
            {
                OnWifiHotspot();
            }
        }
    }

}
