/*
 * Popup for typing an IPv4 address. On init it binds button selection to onButtonClicked and sets
 * a localized placeholder. It also pre-fills the label with the address part of an IPEndPoint
 * saved under SaveDataKeys.EnterIpAddress. Back notifies the context. Done passes the label text
 * to the context only when it matches a dotted-quad pattern; otherwise it plays the confirm sound
 * and does nothing else.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UNOSave;
using System.Net;
using UIFramework;
using Valdemex.Util;

namespace GallaNix
{
	public class EnterIpPopupView : PopupBaseView<EnterIpPopupContext>
	{
		public GameObject	m_BackButton;
		public GameObject	m_DoneButton;
		
		public UILabel		m_EnterIpAddress;
		public UIInput		m_EnterIpAddressInput;
		
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
		                              AfterOpenViewHandler _openHandler,
		                              AfterCloseViewHandler _closeHandler,
		                              ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			
			binder.Add<GameObject>("SelectedTarget", new BindableProperty<GameObject>.ValueChangedHandler(this.onButtonClicked));
			
			m_EnterIpAddressInput.defaultText = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_ERROR_ENTERIP");
			
			// A missing key yields null, and a stored value of another type also becomes null
			// through the as cast; in both cases the label is left unchanged. Only the address is
			// shown, not the port.
			IPEndPoint ipEndPoint = SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.EnterIpAddress, null) as IPEndPoint;
			if(null != ipEndPoint)
			{
				m_EnterIpAddress.text = ipEndPoint.Address.ToString();
			}
		}
		
		private bool isIpAddress(string _ipAddress)
		{
			return Regex.IsMatch(_ipAddress, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
		}
		
		public void OnInputSubmit()
		{
			updateDoneButtonType();
		}
		
		public void OnInputChange()
		{
			updateDoneButtonType();
		}
		
		private void updateDoneButtonType()
		{
		}
		
		private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
		{
			if(null != _newValue){
				
				if(_newValue == m_BackButton){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eCancel);
					EnterIpPopupContext context = BingdingContext as EnterIpPopupContext;
					if (context != null){
						context.onClickBack();
					}
				}
				else if(_newValue == m_DoneButton){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					
					// The text checked and sent is the label's, not the UIInput's value.
					if(isIpAddress(m_EnterIpAddress.text)){
						
						EnterIpPopupContext context = BingdingContext as EnterIpPopupContext;
						if (context != null){
							context.onEnterIpAddressSuccess(m_EnterIpAddress.text);
						}
					}
				}
			}
		}
		
	}//end public class EnterIpPopupView : PopupBaseView<EnterIpPopupContext>
}//end Namespace
