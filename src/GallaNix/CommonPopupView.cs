/*
 * Configures a reusable popup with a title, a message and zero, one or two buttons. One of the
 * three Set...Popup methods picks the visible buttons, writes their labels and adds the given
 * handler to the matching event, and every path sends the message through setMsgContent so the
 * label is measured again. Clicks arrive through the binder's SelectedTarget entry registered in
 * InitView, and escape releases through inputEscape; both play a sound, close the popup first and
 * only then raise the event.
 */
using UIFramework;
using UnityEngine;

namespace GallaNix
{
	public class CommonPopupView : PopupBaseView<CommonPopupContext>
	{
		/// <summary>
		/// Printed message height above which the scroll view and scroll bar are turned on.
		/// </summary>
		public float m_MsgLabelHieghtMax;

		public GameObject m_ConfrimBtn = null;

		public GameObject m_CancelBtn = null;

		public GameObject m_SingleConfrimBtn = null;

		public GameObject m_BgMask = null;

		public UILabel m_TitleLabel = null;

		public UILabel m_MsgLabel = null;

		public UIScrollView m_ScrollView = null;

		public GameObject m_ScrollBar = null;

		public delegate void ButtonEvent();

		public event ButtonEvent OnSingleConfirm;
		public event ButtonEvent OnConfirm;
		public event ButtonEvent OnCancel;

		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			binder.Add("SelectedTarget", OnButtonClicked);
			// The background mask starts hidden; callers turn it on with SetMaskEnabled(true).
			SetMaskEnabled(false);
		}

		/// <summary>
		/// Must run after the label text is set, because printedSize reflects the current text; it
		/// resizes the label, picks its parent and picks its alignment.
		/// </summary>
		private void updateTextAlign()
		{
			bool bShowScrollView = false;

			var printedTextWidth = new Vector2(m_MsgLabel.printedSize.x, m_MsgLabel.printedSize.y);
			// For example, with a maximum of 300, a printed height of 420 turns scrolling on and
			// 200 leaves it off.
			bShowScrollView = printedTextWidth.y > m_MsgLabelHieghtMax;

			// The cast truncates, so a printed height of 95.7 gives a label height of 95.
			m_MsgLabel.height = (int)printedTextWidth.y;

			m_ScrollView.enabled = bShowScrollView;
			m_ScrollBar.SetActive(bShowScrollView);

			if (bShowScrollView)
			{
				m_ScrollView.ResetPosition();
				m_MsgLabel.transform.parent = m_ScrollView.transform;
			}
			else
			{
				// Without scrolling, the label returns under the "Background" child so it does not
				// stay inside the disabled scroll view.
				m_MsgLabel.transform.parent = transform.Find("Background").transform;
			}

			// With fontSize 24, a printed height of 72 gives 3 and aligns left; 48 gives exactly 2
			// and stays centered.
			if (printedTextWidth.y / m_MsgLabel.fontSize > 2f)
			{
				m_MsgLabel.alignment = NGUIText.Alignment.Left;
			}
			else
			{
				m_MsgLabel.alignment = NGUIText.Alignment.Center;
			}
		}

		/// <summary>
		/// Escape does nothing on this popup, because inputEscape finds neither confirm button
		/// active.
		/// </summary>
		public void SetNoBtnPopup(string _title, string _msg)
		{
			m_ConfrimBtn.SetActive(false);
			m_CancelBtn.SetActive(false);
			m_SingleConfrimBtn.SetActive(false);

			m_TitleLabel.text = _title;
			setMsgContent(_msg);
		}

		/// <summary>
		/// Only the two-button pair is hidden; the single button keeps whatever active state it
		/// already has. Its text goes to the UILabel on a child named "Label".
		/// </summary>
		public void SetSingleBtnPopup(string _title, string _msg, string _singleConfirmBtnText ,ButtonEvent _singleConfirmEvent = null)
		{
			m_ConfrimBtn.SetActive(false);
			m_CancelBtn.SetActive(false);

			m_TitleLabel.text = _title;
			setMsgContent(_msg);

			var singleConfirmButtonLabelGameObj = m_SingleConfrimBtn.transform.Find("Label").gameObject;
			var singleConfirmButtonLabel = singleConfirmButtonLabelGameObj.GetComponent<UILabel>();
			singleConfirmButtonLabel.text = _singleConfirmBtnText;

			// The handler is added to any already subscribed, and a null argument adds nothing.
			OnSingleConfirm += _singleConfirmEvent;
		}

		/// <summary>
		/// The confirm and cancel buttons are not activated here, so they keep their current active
		/// state.
		/// </summary>
		public void SetTwoBtnPopup(string _title, string _msg, string _confirmBtnText, string _cancelBtnText, ButtonEvent _confirmEvent = null, ButtonEvent _cancelEvent = null)
		{
			m_SingleConfrimBtn.SetActive(false);

			m_TitleLabel.text = _title;
			setMsgContent(_msg);

			var confirmButtonLabelGameObj = m_ConfrimBtn.transform.Find("Label").gameObject;
			var confirmButtonLabel = confirmButtonLabelGameObj.GetComponent<UILabel>();
			confirmButtonLabel.text = _confirmBtnText;

			var cancelButtonLabelGameObj = m_CancelBtn.transform.Find("Label").gameObject;
			var cancelButtonLabel = cancelButtonLabelGameObj.GetComponent<UILabel>();
			cancelButtonLabel.text = _cancelBtnText;

			OnConfirm += _confirmEvent;
			OnCancel += _cancelEvent;
		}

		public void SetMaskEnabled(bool _enabled)
		{	
			m_BgMask.SetActive(_enabled);
		}

		private void setMsgContent(string _msg)
		{
			m_MsgLabel.text = _msg;
			updateTextAlign();
		}

		/// <summary>
		/// Only the UIButton components are disabled; the button GameObjects stay active.
		/// </summary>
		private void disableAllButtons()
		{
			m_ConfrimBtn.GetComponent<UIButton>().enabled = false;
			m_CancelBtn.GetComponent<UIButton>().enabled = false;
			m_SingleConfrimBtn.GetComponent<UIButton>().enabled = false;
		}

		/// <summary>
		/// Only the new selection is used; a null selection or any other object is ignored.
		/// </summary>
		private void OnButtonClicked(UnityEngine.GameObject _oldValue, UnityEngine.GameObject _newValue)
		{
			if (null != _newValue)
			{
				if (_newValue == m_ConfrimBtn)
				{
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					(BingdingContext as PopupBaseContext).ClosePopupMe();
					if (OnConfirm != null)
					{
						OnConfirm();
					}
				}
				else if (_newValue == m_CancelBtn)
				{
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eCancel);
					(BingdingContext as PopupBaseContext).ClosePopupMe();
					if (OnCancel != null)
					{
						OnCancel();
					}
				}
				else if (_newValue == m_SingleConfrimBtn)
				{
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					(BingdingContext as PopupBaseContext).ClosePopupMe();
					if (OnSingleConfirm != null)
					{
						OnSingleConfirm();
					}
				}
			}
		}

		protected override void showWithAni()
		{
			showWithAni(transform.Find("Background").transform);
		}

		/// <summary>
		/// Reacts on key release. The single button takes precedence over confirm, and cancel is
		/// never chosen. On a two-button popup escape therefore closes the popup and raises
		/// OnConfirm, while with no confirm button active nothing happens.
		/// </summary>
		protected override void inputEscape(bool _isInputDown)
		{
			if (!_isInputDown)
			{
				var defaultEscType = 0;
				if (m_SingleConfrimBtn.activeSelf)
				{
					defaultEscType = 1;
				}
				else if (m_ConfrimBtn.activeSelf)
				{
					defaultEscType = 2;
				}

				if (defaultEscType > 0)
					(BingdingContext as PopupBaseContext).ClosePopupMe();
				
				switch (defaultEscType)
				{
					case 1:
						if (OnSingleConfirm != null)
						{
							OnSingleConfirm();
						}
						break;
					case 2:
						if (OnConfirm != null)
						{
							OnConfirm();
						}
						break;
				}
			}
		}
	}
}
