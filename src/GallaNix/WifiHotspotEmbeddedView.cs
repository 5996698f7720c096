/*
 * Two-button panel. The hotspot button opens WifiHotspotPopupView through UIPopupManager. The back
 * button calls the context's onWifiHotspotBack, or does nothing if the context is missing or of
 * another type. Unlike the other views here, it plays no click sound.
 */
using UnityEngine;
using GallaNix.Localization;
using UIFramework;

namespace GallaNix
{
	public class WifiHotspotEmbeddedView : BaseView<WifiHotspotEmbeddedContext>
	{
		public GameObject m_WifiHotspotButton;
		public GameObject m_BackButton;
		
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
		                              AfterOpenViewHandler _openHandler,
		                              AfterCloseViewHandler _closeHandler,
		                              ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			
			binder.Add<GameObject>("SelectedTarget", new BindableProperty<GameObject>.ValueChangedHandler(this.OnButtonClicked));
			
		}
		
		/// <summary>
		/// Buttons are matched by reference; a null value or any other object is ignored.
		/// </summary>
		private void OnButtonClicked(GameObject _oldValue, GameObject _newValue)
		{
			if(null != _newValue){
				
				if(m_WifiHotspotButton == _newValue){
					
					UIPopupManager.Instance.OpenPopup(eUIViewName.WifiHotspotPopupView);
				}
				else if(m_BackButton == _newValue){
					
					WifiHotspotEmbeddedContext context = BingdingContext as WifiHotspotEmbeddedContext;
					if (context != null){
						context.onWifiHotspotBack();
					}
				}
			}
		}
	}
}
