/*
 * Search-in-progress popup. It shows the localized searching text followed by one to three dots,
 * cycling every 0.5 s of fixed time. After 5 s it calls the context's onTimeOut. Neither timer is
 * reset by a timeout, so once 5 s have passed the timeout branch runs on every fixed step and the
 * dots stop changing.
 */
using UnityEngine;
using GallaNix.Localization;
using UIFramework;

namespace GallaNix
{
	public class SearchPs4PopupView : PopupBaseView<SearchPs4PopupContext>
	{
		public UILabel m_SearchTipsLabel;
		
		private const int	SearchTipsIndexMax = 3;
		/// <summary>
		/// Number of dots for the next updateTips call; always 1 to SearchTipsIndexMax.
		/// </summary>
		private int 		m_searchTipsIndex = 1;
		
		private float		m_searchTipsUpdateInterval = 0.0f;
		
		private const float	m_searchTimeMax = 5.0f; // unit: second
		private float 		m_searchTimeInterval = 0.0f;
			
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera, AfterOpenViewHandler _openHandler, AfterCloseViewHandler _closeHandler, ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			
			updateTips();
		}
		
		private void FixedUpdate()
		{
			m_searchTimeInterval += Time.fixedDeltaTime;
			m_searchTipsUpdateInterval += Time.fixedDeltaTime;
			
			// The timeout check comes first, so the dot animation cannot run in a step where the
			// timeout fires.
			if(m_searchTimeInterval >= m_searchTimeMax)
			{
				SearchPs4PopupContext context = BingdingContext as SearchPs4PopupContext;
				if (context != null){
					context.onTimeOut();
				}
			}
			else if(m_searchTipsUpdateInterval >= 0.5)
			{
				m_searchTipsUpdateInterval = 0.0f;
				updateTips();
			}
		}
		
		/// <summary>
		/// With index 1 the label gets "." and the index becomes 2, then "..", then "..."; after
		/// that the index wraps back to 1.
		/// </summary>
		private void updateTips()
		{
			string strIndex = string.Empty;
			for(int i=0; i<m_searchTipsIndex; i++)
			{
				strIndex += ".";
			}
			
			m_SearchTipsLabel.text = GallaNix.Localization.LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_SEARCHING") + strIndex;
			
			m_searchTipsIndex ++;
			if(m_searchTipsIndex > SearchTipsIndexMax){
				m_searchTipsIndex = 1;
			}
		}
		
		protected override void showWithAni()
		{
		}
	}
}
