/*
 * Help popup that fills three labels once in InitView with localized terms, each prefixed by "- ".
 */
using UnityEngine;
using GallaNix.Localization;
using UIFramework;

namespace GallaNix
{
	public class WifiHotspotPopupView : PopupBaseView<WifiHotspotPopupContext>
	{
		public UILabel RightContent2;
		public UILabel RightContent3;
		public UILabel RightContent4;
		
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
		                              AfterOpenViewHandler _openHandler,
		                              AfterCloseViewHandler _closeHandler,
		                              ButtonPressedHandler _btnPressedHandler)
		{
			
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			
			RightContent2.text = "- " + LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_HOTSPOT_HELP_04");
			// Only the fifth term is trimmed: spaces and slashes are removed from both ends, so "/
			// abc /" becomes "abc".
			RightContent3.text = "- " + LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_HOTSPOT_HELP_05").Trim(new char[]{' ', '/'});
			RightContent4.text = "- " + LocalizationManager.Instance.GetTermTranslation("UI_MOBILE_CONNECT_HOTSPOT_HELP_06");
		}
		
	}
}
