/*
 * Popup that lists consoles to choose from. OnListPS4 forwards a list to the SelectSystemPopupView
 * for display. Picking one console closes the popup and passes its ConsoleSystemInfo to
 * OnSelectConsole; back closes the popup and raises OnClickBack. Clicks go into SelectedTarget as
 * a brief pulse.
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
    public class SelectSystemPopupContext : PopupBaseContext
    {
        public delegate void SelectConsole(ConsoleSystemInfo _info);
        public delegate void ClickBack();
        
        /// <summary>
        /// This value holds each clicked object only for a moment, because OnTouched resets it to
        /// null at once.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public SelectSystemPopupContext.SelectConsole OnSelectConsole;
        public SelectSystemPopupContext.ClickBack OnClickBack;

        public SelectSystemPopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The selection starts at null after the base setup.
            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, UnityEngine.GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if (_operation == eTouchOperation.Click)
            {
                // Setting and then clearing lets repeated clicks on one row each count as a
                // change.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        /// <summary>
        /// Called from outside with the list to display. It does nothing when ViewObject lacks a
        /// SelectSystemPopupView, and the list is passed on without any check for null or empty.
        /// </summary>
        public void OnListPS4(List<ConsoleSystemInfo> _ps4List)
        {
            SelectSystemPopupView selectSystemPopupViewIns = ViewObject.transform.GetComponent<SelectSystemPopupView>();
            if(null != selectSystemPopupViewIns)
            {
                selectSystemPopupViewIns.onListPS4(_ps4List);
            }
        }

        public void onSelectConsole(ConsoleSystemInfo _info)
        {
            // The chosen info is passed on exactly as the view gave it, after the popup has been
            // asked to close.
            ClosePopupMe();
            if(OnSelectConsole != null)
            {
                OnSelectConsole(_info);
            }
        }

        public void onClickBack()
        {
            // Back closes the popup first and then notifies the listener, if one is set.
            ClosePopupMe();
            if (OnClickBack != null)
            {
                OnClickBack();
            }
        }
    }

}
