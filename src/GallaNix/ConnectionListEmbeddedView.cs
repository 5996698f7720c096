/*
 * Runs a console-connection panel as a small state machine. StartConnect checks for a local
 * network. With no network it shows a no-wifi tip; otherwise it starts a search through the
 * SearchPs4View on m_SearchingSystemLabel. A found list fills the ConnectionListScrollView and
 * becomes selectable, and an empty result shows a no-game tip. The OK button records the
 * highlighted entry and notifies the context. ChangeToConnectingSystem then runs ConnectingPs4View
 * and reports success or timeout back to the context. Every state change goes through
 * changeToStatus, which stores the status and then toggles labels and buttons to match it.
 */
using UnityEngine;
using System.Collections.Generic;
using GallaNix.Localization;
using UIFramework;

namespace GallaNix
{
	/// <summary>
	/// Panel view bound to a ConnectionListEmbeddedContext; the GameObject fields are assigned
	/// outside this code and are compared by reference to find which button was pressed.
	/// </summary>
	public class ConnectionListEmbeddedView : BaseView<ConnectionListEmbeddedContext>
	{
		public GameObject m_LeftRefreshBtn;
		public GameObject m_RightRefreshBtn;
		public GameObject m_AdvancedBtn;
		public GameObject m_OkBtn;
		public GameObject m_SearchingSystemLabel;
		public GameObject m_NoWifi;
		public GameObject m_NoGameFound;
		public GameObject m_ConnectionList;
		public GameObject m_ConnectingSystemLabel;
		public GameObject m_ConnectedError;
		
		/// <summary>
		/// Filled by onSelectedSystem when OK is pressed in the select state, and passed to
		/// ConnectingPs4View.StartConnect; it stays null until then, so ChangeToConnectingSystem
		/// called earlier passes null.
		/// </summary>
		private ConsoleSystemInfo m_selectedSystemInfo = null;
		/// <summary>
		/// Starts as eNone, which neither switch in changeToStatus handles, so no widget is toggled
		/// until the first real status change; it is read only to gate the OK button.
		/// </summary>
		private CONNECTION_LIST_STATUS m_connectionListStatus = CONNECTION_LIST_STATUS.eNone;
		
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
		                              AfterOpenViewHandler _openHandler,
		                              AfterCloseViewHandler _closeHandler,
		                              ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			
			
			
			// Any change to the bound "SelectedTarget" value is routed to OnButtonClicked with its
			// old and new values.
			binder.Add<GameObject>("SelectedTarget", new BindableProperty<GameObject>.ValueChangedHandler(this.OnButtonClicked));
			
		}
		
		/// <summary>
		/// A null new value, or one matching none of the four buttons, does nothing.
		/// </summary>
		private void OnButtonClicked(GameObject _oldValue, GameObject _newValue)
		{
			if(null != _newValue){
				
				// Both refresh buttons restart the whole flow from the network check; only one of
				// them is shown in any given state (see updateButtonStatus).
				if(_newValue == m_LeftRefreshBtn){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					this.StartConnect();
				}
				else if(_newValue == m_RightRefreshBtn){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					this.StartConnect();
				}
				else if(_newValue == m_AdvancedBtn){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					
					// The context is looked up on each click; if it is missing or of another type,
					// the click only plays the sound.
					ConnectionListEmbeddedContext context = BingdingContext as ConnectionListEmbeddedContext;
					if (context != null){
						context.onWifiHotspot();
					}
				}
				else if(_newValue == m_OkBtn){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					
					// Outside the select state OK only plays the sound, so a stale press cannot
					// overwrite m_selectedSystemInfo during a search or a connect.
					if(m_connectionListStatus == CONNECTION_LIST_STATUS.eSelectSystem){
						this.onSelectedSystem();
					}
				}
			}
		}
		
		public void StartConnect()
		{
			// With no local network no search is started, and the right refresh button is shown so
			// the user can retry.
			if(PlayLinkUtils.IsLocalAreaNetwork()){
				
				this.ChangeToSearchingSystem();
			}
			else
			{
				this.ChangeToNoWifiTips();
			}
		}
		public void ChangeToSearchingSystem()
		{
			// Each handler is removed before it is added, because removing an absent handler is a
			// no-op in C#; repeated searches therefore never attach a handler twice and never fire
			// it twice.
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnFoundGame -= this.onFoundSystem;
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnFoundGame += this.onFoundSystem;
			
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnNoGameFound -= this.onNoGameFound;
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnNoGameFound += this.onNoGameFound;
			
			// The status is set before StartSearch, so if the search reports at once, the status
			// set by its handler is applied last and stays on screen.
			changeToStatus(CONNECTION_LIST_STATUS.eSearchingSystem);
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().StartSearch();
		}
		
		public void onFoundSystem(List<ConsoleSystemInfo> _ps4List)
		{
			// Both handlers are detached so that one search delivers exactly one outcome,
			// whichever event fires.
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnFoundGame -= this.onFoundSystem;
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnNoGameFound -= this.onNoGameFound;
			
			ChangeToSelectSystem(_ps4List);
		}
		
		public void onNoGameFound()
		{
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnFoundGame -= this.onFoundSystem;
			m_SearchingSystemLabel.GetComponent<SearchPs4View>().OnNoGameFound -= this.onNoGameFound;
			
			ChangeToNoGameTips();
		}
		
		public void ChangeToNoWifiTips()
		{
			changeToStatus(CONNECTION_LIST_STATUS.eNoWifiTips);
		}
		public void ChangeToNoGameTips()
		{
			changeToStatus(CONNECTION_LIST_STATUS.eNoGameTips);
		}
		
		public void ChangeToConncetedError()
		{
			changeToStatus(CONNECTION_LIST_STATUS.eConncetedError);
		}
		
		public void ChangeToSelectSystem(List<ConsoleSystemInfo> _ps4List)
		{
			// The list is rebuilt before it becomes visible; RefreshList also preselects the first
			// entry, so OK has a target right away.
			m_ConnectionList.GetComponent<ConnectionListScrollView>().RefreshList(_ps4List);
			
			changeToStatus(CONNECTION_LIST_STATUS.eSelectSystem);
		}
		
		private void onSelectedSystem(){
			
			// Null if the scroll view has no selected cell; the value is only stored here, and the
			// connection starts when ChangeToConnectingSystem is called.
			m_selectedSystemInfo = m_ConnectionList.GetComponent<ConnectionListScrollView>().SelectedSystemInfo;
			
			ConnectionListEmbeddedContext context = BingdingContext as ConnectionListEmbeddedContext;
			if (context != null){
				context.onSelectedSystem();
			}
		}
		
		private void onResearchSystem()
		{
			this.ChangeToSearchingSystem();
		}
		
		public void ChangeToConnectingSystem()
		{
			// Same remove-then-add pattern as the search, applied to success and timeout.
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectSuccess -= this.onConnectSuccess;
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectSuccess += this.onConnectSuccess;
			
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectTimeOut -= this.onConnectTimeOut;
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectTimeOut += this.onConnectTimeOut;
			
			changeToStatus(CONNECTION_LIST_STATUS.eConncetingSystem);
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().StartConnect(m_selectedSystemInfo);
		}
		
		public void onConnectSuccess()
		{
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectSuccess -= this.onConnectSuccess;
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectTimeOut -= this.onConnectTimeOut;
			
			ConnectionListEmbeddedContext context = BingdingContext as ConnectionListEmbeddedContext;
			if (context != null){
				context.onConnectSuccess();
			}
		}
		
		public void onConnectTimeOut(ConsoleSystemInfo _ps4)
		{
			// Both handlers are detached before the error state is shown, so a late success after
			// the timeout is not delivered here.
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectSuccess -= this.onConnectSuccess;
			m_ConnectingSystemLabel.GetComponent<ConnectingPs4View>().OnConnectTimeOut -= this.onConnectTimeOut;
			
			// The error state is shown before the context is told, so the right refresh button is
			// already visible whatever the context does next.
			ChangeToConncetedError();
			
			ConnectionListEmbeddedContext context = BingdingContext as ConnectionListEmbeddedContext;
			if (context != null){
				context.onConnectFailed();
			}
		}
		#region private void changeToStatus(CONNECTION_LIST_STATUS _status)
		private void changeToStatus(CONNECTION_LIST_STATUS _status){
			
			// The status is stored first, then the widgets are toggled; eNone and any unlisted
			// value update only this field.
			m_connectionListStatus = _status;
			updateViewStatus(_status);
			updateButtonStatus(_status);
		}
		
		/// <summary>
		/// Busy states hide all three buttons. Tip and error states show only the right refresh
		/// button. The select state shows the left refresh button and OK. m_AdvancedBtn is never
		/// toggled here.
		/// </summary>
		private void updateButtonStatus(CONNECTION_LIST_STATUS _status)
		{
			switch (_status)
			{
			case CONNECTION_LIST_STATUS.eSearchingSystem:
			case CONNECTION_LIST_STATUS.eConncetingSystem:
				m_LeftRefreshBtn.SetActive(false);
				m_RightRefreshBtn.SetActive(false);
				m_OkBtn.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eNoWifiTips:
			case CONNECTION_LIST_STATUS.eNoGameTips:
			case CONNECTION_LIST_STATUS.eConncetedError:
				m_LeftRefreshBtn.SetActive(false);
				m_RightRefreshBtn.SetActive(true);
				m_OkBtn.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eSelectSystem:
				m_LeftRefreshBtn.SetActive(true);
				m_RightRefreshBtn.SetActive(false);
				m_OkBtn.SetActive(true);
				break;
			}
		}
		
		/// <summary>
		/// In each handled status at most one of the five labels is active; in the select state
		/// none is, and the list is shown instead.
		/// </summary>
		private void updateViewStatus(CONNECTION_LIST_STATUS _status)
		{
			switch (_status)
			{
			case CONNECTION_LIST_STATUS.eSearchingSystem:
				m_SearchingSystemLabel.SetActive(true);
				m_NoWifi.SetActive(false);
				m_NoGameFound.SetActive(false);
				// The list is never deactivated: it is hidden by setting its local x to 100000 and
				// shown again by setting x to 0, keeping y and forcing z to 0.
				m_ConnectionList.transform.localPosition = new Vector3(100000.0f, m_ConnectionList.transform.localPosition.y, 0.0f);
				m_ConnectingSystemLabel.SetActive(false);
				m_ConnectedError.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eNoWifiTips:
				m_SearchingSystemLabel.SetActive(false);
				m_NoWifi.SetActive(true);
				m_NoGameFound.SetActive(false);
				m_ConnectionList.transform.localPosition = new Vector3(100000.0f, m_ConnectionList.transform.localPosition.y, 0.0f);
				m_ConnectingSystemLabel.SetActive(false);
				m_ConnectedError.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eNoGameTips:
				m_SearchingSystemLabel.SetActive(false);
				m_NoWifi.SetActive(false);
				m_NoGameFound.SetActive(true);
				m_ConnectionList.transform.localPosition = new Vector3(100000.0f, m_ConnectionList.transform.localPosition.y, 0.0f);
				m_ConnectingSystemLabel.SetActive(false);
				m_ConnectedError.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eSelectSystem:
				m_SearchingSystemLabel.SetActive(false);
				m_NoWifi.SetActive(false);
				m_NoGameFound.SetActive(false);
				m_ConnectionList.transform.localPosition = new Vector3(0.0f, m_ConnectionList.transform.localPosition.y, 0.0f);
				m_ConnectingSystemLabel.SetActive(false);
				m_ConnectedError.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eConncetingSystem:
				m_SearchingSystemLabel.SetActive(false);
				m_NoWifi.SetActive(false);
				m_NoGameFound.SetActive(false);
				m_ConnectionList.transform.localPosition = new Vector3(100000.0f, m_ConnectionList.transform.localPosition.y, 0.0f);
				m_ConnectingSystemLabel.SetActive(true);
				m_ConnectedError.SetActive(false);
				break;
			case CONNECTION_LIST_STATUS.eConncetedError:
				m_SearchingSystemLabel.SetActive(false);
				m_NoWifi.SetActive(false);
				m_NoGameFound.SetActive(false);
				m_ConnectionList.transform.localPosition = new Vector3(100000.0f, m_ConnectionList.transform.localPosition.y, 0.0f);
				m_ConnectingSystemLabel.SetActive(false);
				m_ConnectedError.SetActive(true);
				break;
			}
		}
		#endregion
	}
}
