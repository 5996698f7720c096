/*
 * Handles the popup where the user types a console's IP address. On success it closes, then builds
 * a ConsoleSystemInfo whose name is the typed text and whose endpoint is that address on port
 * 4777, and hands it to OnEnterIpAddressSuccess. Back closes the popup and raises OnClickBack.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Net;
using UIFramework;
using UnityEngine;
using Valdemex.Util;
using UnityEngine.SceneManagement;

namespace GallaNix
{
    public class EnterIpPopupContext : PopupBaseContext
    {
        public delegate void EnterIpAddressSuccess(ConsoleSystemInfo _info);
        public delegate void ClickBack();
        /// <summary>
        /// SelectedTarget holds each clicked object only until OnTouched resets it to null.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public EnterIpPopupContext.EnterIpAddressSuccess OnEnterIpAddressSuccess;
        public EnterIpPopupContext.ClickBack OnClickBack;

        public EnterIpPopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The selection starts cleared after the base setup.
            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, UnityEngine.GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // Assigning and then clearing makes every click, even a repeat on the same object,
                // move the value away from null and back.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        public void onEnterIpAddressSuccess(string _ipAddressString)
        {
            // The popup closes before anything else, whether or not a listener is set.
            ClosePopupMe();
            if(OnEnterIpAddressSuccess != null)
            {
                ConsoleSystemInfo ps4Info = new ConsoleSystemInfo();
                ps4Info.ConsoleSystemName = _ipAddressString;
                // Every typed address gets the same fixed port, 4777; the user cannot choose a
                // port here.
                ps4Info.ConsoleSystemIP = new IPEndPoint(IPAddress.Parse(_ipAddressString), 4777);
                OnEnterIpAddressSuccess(ps4Info);
            }
        }

        public void onClickBack()
        {
            // Back closes the popup first and then tells the listener, if one is set.
            ClosePopupMe();
            if (OnClickBack != null)
            {
                OnClickBack();
            }
        }
    }

}
