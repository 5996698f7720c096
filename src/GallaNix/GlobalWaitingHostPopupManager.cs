/*
 * Keeps one shared "waiting for host" popup with a reference count. Each Open adds one, and only
 * the first Open creates the view. Each Close subtracts one, and the popup closes when the count
 * reaches zero; ForceClose closes at once. All state is static, so every caller shares the same
 * popup and count. onClose clears the context if the popup closes some other way, which makes
 * IsActive false so the next Open reopens it.
 */
using UnityEngine;
using UIFramework;
using GallaNix.Localization;

namespace GallaNix
{
	class GlobalWaitingHostPopupManager
	{
		static GlobalWaitingHostPopupContext m_waitingHostPopupContext = null;
        static int m_retainCount = 0;

		public static void Open()
		{
            if (!IsActive)
            {
				m_waitingHostPopupContext = UIPopupManager.Instance.OpenPopup(eUIViewName.GlobalWaitingHostPopupView) as GlobalWaitingHostPopupContext;
                m_waitingHostPopupContext.OnCloseContext += onClose;
                // The count is reset before the increment, so a fresh popup starts at 1. For
                // example, Open, Open, Close leaves it at 1 and still showing.
                m_retainCount = 0;
            }

            ++m_retainCount;
		}

		public static void Close(GlobalWaitingHostPopupContext.GlobalWaitingHostPopupCloseHandler _closeAction = null)
		{
			// Nothing to do if it is not active
            if (!IsActive)
			{
                m_retainCount = 0;
				return;
			}

            --m_retainCount;
            if (m_retainCount <= 0)
            {
                ForceClose(_closeAction);
            }
		}

        public static void ForceClose(GlobalWaitingHostPopupContext.GlobalWaitingHostPopupCloseHandler _closeAction = null)
        {
            m_retainCount = 0;

            if (IsActive)
            {
                // onClose is detached before closing, and the field is then cleared here directly.
                m_waitingHostPopupContext.OnCloseContext -= onClose;
                m_waitingHostPopupContext.CloseWithAnimation(_closeAction);
                m_waitingHostPopupContext = null;
            }
        }
		private static void onClose(BaseContext _context)
		{
			m_waitingHostPopupContext= null;
		}


		public static void FreshTitleLabel(string _newText)
		{
			if (IsActive)
			{
				UILabel titleLabel = m_waitingHostPopupContext.ViewObject.transform.Find("Mask/TitleBg/Title").GetComponent<UILabel>();
				titleLabel.text = LocalizationManager.Instance.GetTermTranslation(_newText);
			}
		}

		public static bool IsActive
		{
			get
			{
                return null != m_waitingHostPopupContext;
			}
            
		}
	}
}
