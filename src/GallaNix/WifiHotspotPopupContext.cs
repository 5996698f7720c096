/*
 * Popup explaining the Wi-Fi hotspot route, confirmed by clicking its OK button. OnTouched checks
 * the clicked object against the child named OKButton under ViewObject. On a match it closes the
 * popup and fires OnConfirm once, clearing it afterwards.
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
    public class WifiHotspotPopupContext : PopupBaseContext
    {
        public delegate void Confirm();
        public WifiHotspotPopupContext.Confirm OnConfirm;

        public WifiHotspotPopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            // The && skips the OKButton search on anything but a click. Transform.Find with a
            // plain name looks only at direct children, so the button must sit directly under
            // ViewObject for this to match.
            if(_operation == eTouchOperation.Click && _touchedObject == ViewObject.transform.Find("OKButton").gameObject)
            {
                OnConfirmWifiHotspot();
            }
        }

        private void OnConfirmWifiHotspot()
        {
            // The popup is asked to close before the listener is called.
            ClosePopupMe();
            if (OnConfirm != null)
            {
                OnConfirm();
                // Clearing after the call makes the confirm one-shot, so any later confirm only
                // closes the popup.
                OnConfirm = null;
            }
        }
    }

}
