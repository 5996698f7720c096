/*
 * Links an embedded connection list view with whoever owns it, in both directions. StartConnect
 * and ChangeToConnectingSystem look up the ConnectionListEmbeddedView on ViewObject and forward to
 * it, and do nothing if that component is absent. The on-prefixed methods go the other way and
 * turn view events into the four public callbacks, each skipped when unset. Unlike the popup
 * contexts here, it never closes itself, so the owner decides what follows each event.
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
    public class ConnectionListEmbeddedContext : BaseContext
    {
        public delegate void ConnectCallBack();
        public delegate void SelectedSystem();
        public delegate void WifiHotspot();
        /// <summary>
        /// SelectedTarget briefly holds the last clicked object; OnTouched clears it right after
        /// setting it.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        /// <summary>
        /// Success and failure share the ConnectCallBack signature, so one parameterless method can
        /// serve as either listener.
        /// </summary>
        public ConnectionListEmbeddedContext.ConnectCallBack OnConnectedSuccess;
        public ConnectionListEmbeddedContext.ConnectCallBack OnConnectedFailed;
        public ConnectionListEmbeddedContext.SelectedSystem OnSelectedSystem;
        public ConnectionListEmbeddedContext.WifiHotspot OnChosenWifiHotspot;

        public ConnectionListEmbeddedContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The selection is reset after the base setup, so the list starts with nothing
            // selected.
            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, UnityEngine.GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // The value goes to the clicked object and straight back to null, so two clicks on
                // the same object still register as two changes.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        public void StartConnect()
        {
            // The view is looked up on every call, so this uses whatever component ViewObject
            // carries at that moment; without one, the request is dropped.
            ConnectionListEmbeddedView connectionListEmbeddedViewIns = ViewObject.transform.GetComponent<ConnectionListEmbeddedView>();
            if (null != connectionListEmbeddedViewIns)
            {
                connectionListEmbeddedViewIns.StartConnect();
            }
        }

        public void ChangeToConnectingSystem()
        {
            // This uses the same lookup as StartConnect and switches the embedded view to its
            // connecting state.
            ConnectionListEmbeddedView connectionListEmbeddedViewIns = ViewObject.transform.GetComponent<ConnectionListEmbeddedView>();
            if (null != connectionListEmbeddedViewIns)
            {
                connectionListEmbeddedViewIns.ChangeToConnectingSystem();
            }
        }

        /// <summary>
        /// Each of these relays is called from outside and only forwards. With no listener set, the
        /// event is lost, because nothing is queued for later.
        /// </summary>
        public void onConnectSuccess()
        {
            if(OnConnectedSuccess != null)
            {
                OnConnectedSuccess();
            }
        }

        public void onConnectFailed()
        {
            if (OnConnectedFailed != null)
            {
                OnConnectedFailed();
            }
        }

        public void onSelectedSystem()
        {
            if (OnSelectedSystem != null)
            {
                OnSelectedSystem();
            }
        }

        /// <summary>
        /// This forwards to OnChosenWifiHotspot; the method name and the field name differ.
        /// </summary>
        public void onWifiHotspot()
        {
            if (OnChosenWifiHotspot != null)
            {
                OnChosenWifiHotspot();
            }
        }
    }

}
