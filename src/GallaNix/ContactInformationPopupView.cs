/*
 * Popup with a confirm button and a contact button. Confirm, or an escape release, closes the
 * popup and raises OnConfirm at most once. Contact opens an external support page and leaves the
 * popup open. The context is told the popup has finished showing 0.25 seconds after the base show
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using UIFramework;
using UnityEngine;

namespace GallaNix
{
	public class ContactInformationPopupView : PopupBaseView<ContactInformationPopupContext>
	{
		public UnityEngine.GameObject	m_ConfrimBtn = null;
		public UnityEngine.GameObject	m_ContactBtn = null;
		
        public delegate void ButtonEvent();
        public event ButtonEvent OnConfirm;
		
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			base.binder.Add("SelectedTarget", OnButtonClicked);
		}
		
		private void OnButtonClicked(UnityEngine.GameObject _oldValue, UnityEngine.GameObject _newValue)
		{
			if(null != _newValue)
			{
				// The confirm sound plays for any non-null selection, including objects that match
				// neither button.
				UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
				if (m_ConfrimBtn == _newValue)
				{
					(BingdingContext as PopupBaseContext).ClosePopupMe();
					if(OnConfirm != null)
					{
						OnConfirm();
						// Clearing the event after invoking it means a later confirm or escape
						// only closes the popup.
						OnConfirm = null;
					}
				}
				else if (m_ContactBtn == _newValue)
				{
					goToContactUrl();
				}
			}
		}
		
		private void goToContactUrl()
		{
			string url = "https://support.example";
			Application.OpenURL(url);
		}
		
		protected override void showWithAni()
		{
			showWithAni(transform.Find("Background").transform);
		}

		protected override void onShowCompleted()
		{
			base.onShowCompleted();
			StartCoroutine(DelayShowCompleted());
		}

		/// <summary>
		/// Waits 0.25 seconds after the base completion before notifying the context, which must be
		/// a ContactInformationPopupContext.
		/// </summary>
		IEnumerator DelayShowCompleted()
		{
			yield return new WaitForSeconds(0.25f);

			(BingdingContext as ContactInformationPopupContext).onShowCompleted();
		}

		protected override void inputEscape(bool _isInputDown)
		{
			if (!_isInputDown)
			{
				(BingdingContext as PopupBaseContext).ClosePopupMe();
				if (OnConfirm != null)
				{
					OnConfirm();
					OnConfirm = null;
				}
			}
		}
	}
}
