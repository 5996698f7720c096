/*
 * Popup whose text, button labels and pressed state come from bound context properties. The
 * Buttons list is read by index: entry 0 labels CancelBtn and entry 1 labels ConfirmBtn, each
 * translated. An empty entry leaves its button hidden. A single label puts its button in the
 * centre, and two labels put the buttons side by side. A press switches that button's sprite from
 * "big" to "big_sel".
 */
using System.Collections.Generic;
using UnityEngine;
using Valdemex.Util;

namespace GallaNix
{
    public class UplayPopupView : UIFramework.PopupBaseView<UplayPopupContext>
    {
        public UILabel Content;
        public GameObject CancelBtn;
        public GameObject ConfirmBtn;
        
        /// <summary>
        /// Cancel sits at x=140 and Confirm at x=-140, so Confirm appears left of Cancel; a lone
        /// button sits at x=0.
        /// </summary>
        private UnityEngine.Vector3 m_cancelBtnPos = new UnityEngine.Vector3(140, -320, 0);
        private UnityEngine.Vector3 m_confirmBtnPos = new UnityEngine.Vector3(-140, -320, 0);
        private UnityEngine.Vector3 m_singleBtnPos = new UnityEngine.Vector3(0, -320, 0);

        public override void InitView(UIFramework.eUIViewName _viewName, int _depth, UIFramework.eViewRenderCamera _renderCamera, UIFramework.AfterOpenViewHandler _openHandler, UIFramework.AfterCloseViewHandler _closeHandler, UIFramework.ButtonPressedHandler _btnPressedHandler)
        {
            base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);

            binder.Add<string>("Content", OnContentChanged);
            binder.Add<List<string>>("Buttons", OnButtonsChanged);
            binder.Add<bool>("CanelBtnPressed", OnCancelBtnPressed);
            binder.Add<bool>("ConfirmBtnPressed", OnConfirmBtnPressed);

            // Both buttons start hidden with the unpressed sprite until Buttons arrives.
            CancelBtn.SetActive(false);
            CancelBtn.transform.GetComponent<UISprite>().spriteName = "big";
            ConfirmBtn.SetActive(false);
            ConfirmBtn.transform.GetComponent<UISprite>().spriteName = "big";
        }

        private void OnContentChanged(string _oldValue, string _newValue)
        {
            // Null or empty content keeps the previous text.
            if(!string.IsNullOrEmpty(_newValue))
            {
                Content.text = _newValue;
            }
        }

        private void OnButtonsChanged(List<string> _oldValue, List<string> _newValue)
        {
            if(_newValue != null)
            {
                // The number of non-empty labels picks the layout. For example, {"", "OK"} counts
                // 1; the loop skips index 0, centres ConfirmBtn with the translated "OK" and hides
                // CancelBtn.
                switch(CheckValidBtns(_newValue))
                {
                    case 0:
                        CancelBtn.SetActive(false);
                        ConfirmBtn.SetActive(false);
                        break;
                    case 1:
                        for(int i=0; i < _newValue.Count; i++)
                        {
                            if(!string.IsNullOrEmpty(_newValue[i]))
                            {
                                switch(i)
                                {
                                    case 0:
                                        CancelBtn.transform.localPosition = m_singleBtnPos;
                                        // The label is the UILabel on the child named Text.
                                        CancelBtn.transform.Find("Text").GetComponent<UILabel>().text
                                            = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_newValue[i], false);
                                        CancelBtn.SetActive(true);
                                        ConfirmBtn.SetActive(false);
                                        break;
                                    case 1:
                                        ConfirmBtn.transform.localPosition = m_singleBtnPos;
                                        ConfirmBtn.transform.Find("Text").GetComponent<UILabel>().text
                                            = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_newValue[i], false);
                                        ConfirmBtn.SetActive(true);
                                        CancelBtn.SetActive(false);
                                        break;
                                    default:
                                        break;
                                }
                                // Stops at the first non-empty entry. An entry past index 1
                                // matches no case and changes nothing.
                                break;
                            }
                        }
                        break;
                    case 2:
                        // Case 2 reads entries 0 and 1 directly, whichever entries were the
                        // non-empty ones.
                        CancelBtn.transform.localPosition = m_cancelBtnPos;
                        CancelBtn.transform.Find("Text").GetComponent<UILabel>().text
                            = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_newValue[0], false);
                        CancelBtn.SetActive(true);
                        ConfirmBtn.transform.localPosition = m_confirmBtnPos;
                        ConfirmBtn.transform.Find("Text").GetComponent<UILabel>().text
                            = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation(_newValue[1], false);
                        ConfirmBtn.SetActive(true);
                        break;
                    // Three or more non-empty labels leave both buttons as they were.
                    default:
                        break;
                }
            }
        }

        private void OnCancelBtnPressed(bool _oldValue, bool _newValue)
        {
            // Only true changes the sprite; false leaves it as it is.
            if(_newValue == true)
            {
                CancelBtn.transform.GetComponent<UISprite>().spriteName = "big_sel";
            }
        }

        private void OnConfirmBtnPressed(bool _oldValue, bool _newValue)
        {
            if (_newValue == true)
            {
                ConfirmBtn.transform.GetComponent<UISprite>().spriteName = "big_sel";
            }
        }

        /// <summary>
        /// Counts entries that are neither null nor empty; OnButtonsChanged switches on the result.
        /// </summary>
        private int CheckValidBtns(List<string> _btns)
        {
            int count = 0;
            for (int i = 0; i < _btns.Count; i++)
            {
                if (!string.IsNullOrEmpty(_btns[i]))
                {
                    count++;
                }
            }

            return count;
        }   
    }
}
