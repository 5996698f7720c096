/*
 * Results-transition view whose only handled button, QuitBtn, opens a two-button confirmation
 * whose Yes and No call GameManager's ConfirmQuitMatch and CancelQuitMatch. Each popup opened this
 * way is tracked in m_childrenPopupManager so that destroying the view clears it.
 */
using UIFramework;
using UnityEngine;
using GallaNix.Localization;

namespace GallaNix
{
	public class GameResultsTransitionView : BaseView<GameResultsTransitionContext> 
	{
		public UnityEngine.GameObject QuitBtn = null;

        	ChildrenPopupManager m_childrenPopupManager = new ChildrenPopupManager();
		
		public override void InitView(eUIViewName _viewName, 
			int _depth, 
			eViewRenderCamera _renderCamera,
			AfterOpenViewHandler _openHandler, 
			AfterCloseViewHandler _closeHandler,
			ButtonPressedHandler _btnPressedHandler) 
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			base.binder.Add("SelectedTarget", onButtonClicked);
		}

		private void onButtonClicked(UnityEngine.GameObject _oldValue, UnityEngine.GameObject _newValue)
		{
			if(null != _newValue)
			{
				if (QuitBtn == _newValue)
				{
					onQuitMatch();
				}
			}
		}
		
        void onQuitMatch()
        {
			// The title is empty. Each click opens and tracks one more popup, so repeated clicks
			// leave several tracked.
			CommonPopupContext popup = UIPopupManager.Instance.OpenTwoBtnCommonPopup(string.Empty, "Are you sure Quit Game now?", LocalizationManager.Instance.GetTermTranslation("UI_OPTION_YES"), LocalizationManager.Instance.GetTermTranslation("UI_OPTION_NO"), GameManager.GetInstance().ConfirmQuitMatch, GameManager.GetInstance().CancelQuitMatch);
			m_childrenPopupManager.AddPopup(popup);
        }

        protected override void OnDestroy()
        {
			base.OnDestroy();
            // Runs after base.OnDestroy, so tracked quit popups are cleared as the view is
            // destroyed.
            m_childrenPopupManager.ClearAllPopup();
        }
	}
}
