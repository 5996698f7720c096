/*
 * Main menu context that shows a toast whenever a HostPlayerChangedEvent is published through the
 * EventManager while the menu is open. InitContext subscribes after the base setup, and Close
 * unsubscribes before the base teardown. Clicks on the menu are only logged.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Valdemex.Util;
using UIFramework;
using UnityEngine;
using GallaNix;
using Valdemex.Components;

namespace GallaNix
{
    public class MainMenuContext : BaseContext
    {


        public MainMenuContext()
        {
        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The handler is tied to this context's lifetime and must be removed in Close, or the
            // EventManager singleton would keep calling it after the menu is gone.
            SimpleSingleton<EventManager>.Instance.Subscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);
            
        }

        public override void Close()
        {
            // Unsubscribing before base.Close means this handler cannot raise a host-change toast
            // while the base class is tearing down.
            SimpleSingleton<EventManager>.Instance.Unsubscribe(new HostPlayerChangedEvent(), onHostPlayerChangedHandler);
            base.Close();
            
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // Clicks here only write a debug log line; nothing else reacts to them.
                Debug.Log("MainMenuContext Click");

            }
        }

        void onHostPlayerChangedHandler(EventBase _evt)
        {
            // The localized term is used as a format pattern, with the name from
            // PlaylinkPlayerManager.GetMyName filling {0}. The event object itself is not read.
            UIToastManager.Instance.Show(string.Format(Localization.LocalizationManager.Instance.
                GetTermTranslation("UI_CONSOLE_CONNECT_ERROR_NEWHOST"), PlaylinkPlayerManager.GetMyName())
                , 0);

        }
    }
}
