/*
 * Popup for entering a player name. InitView fills the input placeholder with a localized term and
 * puts any saved name on the label. Submit passes the label text to the context's onUpdateName
 * with false, and Done passes it with true. Done with an empty input that still shows the
 * localized placeholder is treated like Close and goes back.
 */
using System;
using UIFramework;
using UnityEngine;
using GallaNix.Localization;
using UNOSave;
using Valdemex.Util;


namespace GallaNix
{
	public class EnterNamePopupView : PopupBaseView<EnterNamePopupContext> 
	{
		public GameObject m_CloseButton = null;
		public GameObject m_DoneButton = null;
		public UILabel m_EnterNameLabel = null;
		public UIInput m_EnterNameInput = null;

		public override void InitView(eUIViewName _viewName, 
			int _depth, 
			eViewRenderCamera _renderCamera,
			AfterOpenViewHandler _openHandler, 
			AfterCloseViewHandler _closeHandler,
			ButtonPressedHandler _btnPressedHandler) 
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			base.binder.Add("SelectedTarget", onButtonClicked);


			// Do this to avoid empty string in placeholder
            m_EnterNameInput.defaultText = LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_ENTERNAME");

			// The saved value is read with a null default, and `as string` also turns a non-string
			// value into null; a null or empty result leaves the label as it is.
			string playerName = SimpleSingleton<SaveData>.Instance.GetValue(SaveDataKeys.PlayerEnterName, null) as string;
			if(playerName != null && String.Empty != playerName)
			{
				m_EnterNameLabel.text = playerName;
			}
		}

		/// <summary>
		/// Sends the label's text, not m_EnterNameInput.value, and does nothing if the context is
		/// not an EnterNamePopupContext.
		/// </summary>
		public void OnInputSubmit()
		{
			var ctx = BingdingContext as EnterNamePopupContext;
			if(ctx != null)
			{
				ctx.onUpdateName(m_EnterNameLabel.text, false);
			}
		}

		public void OnInputChange()
		{
			
		}

		private void onButtonClicked(UnityEngine.GameObject _oldValue, UnityEngine.GameObject _newValue)
		{
			if(null != _newValue)
			{
				if (m_DoneButton == _newValue)
				{
					var ctx = BingdingContext as EnterNamePopupContext;
					
					if(ctx != null)
					{
						// An untouched localized placeholder is not a name, so it is not saved.
						if(string.IsNullOrEmpty(m_EnterNameInput.value)
							&& m_EnterNameInput.defaultText == LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_MENU_ENTERNAME"))
						{
							ctx.onClickBack();
						}
						else
						{
							// Any typed value, or a placeholder that differs from the localized
							// term, reaches here, and the label text is saved with true.
							ctx.onUpdateName(m_EnterNameLabel.text, true);
						}
					}
				}
				else if (m_CloseButton == _newValue)
				{
					var ctx = BingdingContext as EnterNamePopupContext;
					
					if(ctx != null)
					{
						ctx.onClickBack();
					}
				}
			}
		}

		protected override void showWithAni()
		{
			showWithAni(transform.Find("Background").transform);
		}
	}
}
