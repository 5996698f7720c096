/*
 * Backs a two-button confirm popup. DynamicSetCustomPopup publishes the content and button labels
 * and stores one callback per button. A click on either button publishes a press pulse, closes the
 * popup and runs that button's callback once. Cancel also hides the main menu's look-up-to-TV
 * prompt.
 */
using System.Collections.Generic;
using UIFramework;
using UnityEngine;
using System;

namespace GallaNix
{
    public class UplayPopupContext : PopupBaseContext
    {
        private Action m_confirmCallBack;
        private Action m_cancelCallBack;
        public readonly BindableProperty<string> Content = new BindableProperty<string>();
        public readonly BindableProperty<List<string>> Buttons = new BindableProperty<List<string>>();
        /// <summary>
        /// Both press properties are pulsed true then false on each click of their button.
        /// </summary>
        public readonly BindableProperty<bool> CanelBtnPressed = new BindableProperty<bool>();
        public readonly BindableProperty<bool> ConfirmBtnPressed = new BindableProperty<bool>();

        public UplayPopupContext() : base()
        { }

        public override void InitContext(eUIViewName _viewName, GameObject _viewIns, int _depth, eViewRenderCamera _renderCamera, List<EmbeddedViewData> _embeddedViews,Action<eUIViewName> _endOpenHandler, Action<eUIViewName> _endCloseHandler)
        {
            base.InitContext(_viewName, _viewIns, _depth, _renderCamera, _embeddedViews, _endOpenHandler, _endCloseHandler);
            Content.Value = string.Empty;
            Buttons.Value = null;
            CanelBtnPressed.Value = false;
            ConfirmBtnPressed.Value = false;
            m_confirmCallBack = null;
            m_cancelCallBack = null;
        }

        public override void DynamicSetCustomPopup(string _title, string _content, string _confirmBtn, string _CancelBtn, Action _confirmCb, Action _cancelCb)
        {
            // Content and labels are set and cleared right after, so bound views receive them once
            // and the properties hold empty or null otherwise.
            Content.Value = _content;
            Content.Value = string.Empty;
            // Labels go in cancel, confirm order.
            Buttons.Value = new List<string>(){ _CancelBtn, _confirmBtn };
            Buttons.Value = null;
            m_confirmCallBack = _confirmCb;
            m_cancelCallBack = _cancelCb;
        }

        public override void OnTouched(eTouchOperation _operation, GameObject _touchedObject)
        {
            base.OnTouched(_operation, _touchedObject);

            if (_operation == eTouchOperation.Click)
            {
                // Both buttons are looked up by path under the view on each click; a touch on any
                // other object does nothing here.
                if(_touchedObject == ViewObject.transform.Find("Content/BtnPanel/CancelBtn").gameObject)
                {
                    CanelBtnPressed.Value = true;
                    CanelBtnPressed.Value = false;
                    OnCancelGoToUplay();
                }
                else if(_touchedObject == ViewObject.transform.Find("Content/BtnPanel/ConfirmBtn").gameObject)
                {
                    ConfirmBtnPressed.Value = true;
                    ConfirmBtnPressed.Value = false;
                    OnConfirmGoToUplay();
                }
            }
        }

        private void OnCancelGoToUplay()
        {
            ClosePopupMe();
            // The callback is cleared after it runs, so it fires at most once per setup.
            if(m_cancelCallBack != null)
            {
                m_cancelCallBack();
                m_cancelCallBack = null;
            }

            // Cancel also hides the TV prompt on the main menu when that context exists; confirm
            // does not.
            MainMenu3DEmbeddedContext mainMenu3DCtx = UIManager.Instance.GetViewContextByViewName(eUIViewName.MainMenu3DEmbeddedView) as MainMenu3DEmbeddedContext;
            if (mainMenu3DCtx != null)
            {
                mainMenu3DCtx.HideLookUpToTV();
            }
        }

        private void OnConfirmGoToUplay()
        {
            ClosePopupMe();
            if(m_confirmCallBack != null)
            {
                m_confirmCallBack();
                m_confirmCallBack = null;
            }
        }
    }
}
