/*
 * Teaser popup with confirm and cancel choices. Its callbacks are set only through
 * DynamicSetCustomPopup, which keeps the two actions and ignores the title, content and button
 * texts passed with them. OnConfirmBuy and OnCancelBuy each close the popup and then run their
 * stored action, if any. Clicks are copied into SelectedTarget as a brief pulse.
 */
using System;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Valdemex.Util;

namespace GallaNix
{
    public class TeaserJustDancePopupContext : PopupBaseContext
    {
        /// <summary>
        /// SelectedTarget holds a clicked object only until OnTouched sets it back to null.
        /// </summary>
        public readonly BindableProperty<GameObject> SelectedTarget = new BindableProperty<GameObject>();

        /// <summary>
        /// These stay set after use, so a second confirm or cancel runs the same action again. Both
        /// stay null until DynamicSetCustomPopup is called.
        /// </summary>
        private Action m_confirmCallBack = null;
        private Action m_cancelCallBack = null;
        public TeaserJustDancePopupContext()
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
                // Set and cleared at once, so every click moves the value away from null, even on
                // the same button.
                SelectedTarget.Value = _touchedObject;
                SelectedTarget.Value = null;
            }
        }

        /// <summary>
        /// Only the two actions are stored. Passing null for either one makes that button simply
        /// close the popup.
        /// </summary>
        public override void DynamicSetCustomPopup(string _title, string _content, string _confirmBtn, string _CancelBtn, System.Action _confirmCb, System.Action _cancelCb)
        {
            m_confirmCallBack = _confirmCb;
            m_cancelCallBack = _cancelCb;
        }
        public void OnCancelBuy()
        {
            // Cancel closes the popup before it runs the stored action.
            ClosePopupMe();
            if (m_cancelCallBack != null)
            {
                m_cancelCallBack();
            }
        }

        /// <summary>
        /// Confirm closes the popup first, as cancel does, and then calls back.
        /// </summary>
        public void OnConfirmBuy()
        {
            ClosePopupMe();
            if (m_confirmCallBack != null)
            {
                m_confirmCallBack();
            }
            
        }
    }

}
