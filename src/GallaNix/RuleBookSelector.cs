/*
 * Screen for choosing the classic, house or special rule page from the pause menu. The most
 * recently awakened selector is exposed through a static Instance, and it listens for escape while
 * shown. A choice hides the selector and asks NewPauseMenuController to open that page. Closing
 * runs the callback set by the controller, then destroys the selector.
 */
using UnityEngine;
using Valdemex.Util;
using Valdemex.Components;

namespace GallaNix
{
	/// <summary>
	/// Rule book selector,选择去局内规则页面还是局外规则页面
	/// </summary>
	public class RuleBookSelector : MonoBehaviour
	{
		private static RuleBookSelector _instance;

		/// <summary>
		/// Close rule book
		/// </summary>
		public OnCloseRuleBookDelegate closeRuleBookCallBak;

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>The instance.</value>
		public static RuleBookSelector Instance
		{
			get
			{
				return _instance;
			}
		}

		private void Awake()
		{
			_instance = this;
		}

		public void ShowRuleBookSelector()
		{
            registerEscapeListener();
			this.gameObject.SetActive(true);
		}

		public void OnShowClassicRuleBook()
		{
            unregisterEscapeListener();
			NewPauseMenuController.Instance.ShowRuleBook();
			this.gameObject.SetActive(false);
		}

		public void OnShowHouseRuleBook()
		{
            unregisterEscapeListener();
			NewPauseMenuController.Instance.ShowHouseRule();
			this.gameObject.SetActive(false);
		}

		public void OnShowSpecialRuleBook()
		{
            unregisterEscapeListener();
            NewPauseMenuController.Instance.ShowSpecialRule();
			this.gameObject.SetActive(false);
		}

		/// <summary>
		/// The callback runs before destruction. The controller sets it to BackToPauseMenu, which
		/// destroys m_RuleBookInstance and reopens the pause menu.
		/// </summary>
		public void OnClose()
		{
			if(closeRuleBookCallBak != null)
			{
				closeRuleBookCallBak();
			}
            unregisterEscapeListener();
			GameObject.Destroy(this.gameObject);
		}

        private void registerEscapeListener()
        {
            // The same fixed priority is used for add and remove so the registration matches.
            SimpleSingleton<KeypadInputManager>.Instance.TryAddEscapeListener(inputEscape, 99999);
        }

        private void unregisterEscapeListener()
        {
            SimpleSingleton<KeypadInputManager>.Instance.RemoveEscapeListener(inputEscape, 99999);
        }

        /// <summary>
        /// Releasing escape closes the selector the same way as OnClose.
        /// </summary>
        protected virtual void inputEscape(bool _isInputDown)
        {
            if (!_isInputDown)
            {
                OnClose();
            }
        }

		public delegate void OnCloseRuleBookDelegate();
	}
}
