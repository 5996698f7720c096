/*
 * Popup that shows a player card. SetData hands a PL_MessagePlayerCardPopup to the
 * PlayerCardPopupView on ViewObject, which fills in the display. Back closes the popup and fires
 * OnCloseCallBack once. The callback is cleared after it runs, so a later back only closes the
 * popup.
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
    public class PlayerCardPopupContext : PopupBaseContext
    {
        public delegate void CloseCallBack();
        /// <summary>
        /// SelectedTarget holds a clicked object only between the two assignments in OnTouched.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        public PlayerCardPopupContext.CloseCallBack OnCloseCallBack;

        public PlayerCardPopupContext()
        {

        }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera
            , List<EmbeddedViewData> _embeddedViews, Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            // The selection starts empty once the base setup is done.
            SelectedTarget.Value = null;
        }

        public override void OnTouched(eTouchOperation _operation, UnityEngine.GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);
            if ( _operation == eTouchOperation.Click)
            {
                // The value is set and reset right away, so the same card element clicked twice is
                // seen twice.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        public void onClickBack()
        {
            // The popup is closed even when no callback is set.
            ClosePopupMe();
            if (OnCloseCallBack != null)
            {
                OnCloseCallBack();
                // Clearing after the call makes the callback one-shot. A callback assigned from
                // inside the running callback is also wiped, because this line runs after that
                // callback returns.
                OnCloseCallBack = null;
            }
        }

        public void SetData(PL_MessagePlayerCardPopup _data)
        {
            // Without a PlayerCardPopupView on ViewObject, the data is dropped and nothing is
            // shown.
            PlayerCardPopupView playerCardPopupViewIns = ViewObject.transform.GetComponent<PlayerCardPopupView>();
            if(playerCardPopupViewIns != null)
            {
                playerCardPopupViewIns.SetData(_data);
            }
        }
    }

}
