/*
 * Paged console picker. onListPS4 copies the list and draws the current page onto the fixed array
 * of slot buttons; one page holds m_SelectSystemBtns.Length entries. The turn buttons move the
 * page and redraw. Clicking a slot highlights it and records the entry's absolute index, and Done
 * sends that entry to the context. Because the selection is stored as an index into the whole
 * list, it survives page turns, and the highlight appears only on the page that contains it.
 */
using UnityEngine; 
using System.Collections.Generic;
using UIFramework;
using UNOSave;

namespace GallaNix
{
	public class SelectSystemPopupView : PopupBaseView<SelectSystemPopupContext>
	{
		public GameObject m_DoneButton;
		public GameObject m_BackButton;
		
		public UIButton	m_TurnLeftButton;
		public UIButton	m_TurnRightButton;
		
		public GameObject[] m_SelectSystemBtns;
		
		/// <summary>
		/// Null until onListPS4 is called; Done checks for this before reading it.
		/// </summary>
		private List<ConsoleSystemInfo> m_PS4Systems = null;

		/// <summary>
		/// Index into the whole list, not the page; starting at 0 makes the first console the
		/// default choice.
		/// </summary>
		private int m_SelectPS4Index = 0;
		private int m_PS4SystemPage = 0;
		/// <summary>
		/// The current page covers m_pageStartIndex (included) to m_pageEndIndex (excluded).
		/// </summary>
		private int m_pageStartIndex = 0;
		private int m_pageEndIndex = 0;
		
		public override void InitView(eUIViewName _viewName, int _depth, eViewRenderCamera _renderCamera,
		                              AfterOpenViewHandler _openHandler,
		                              AfterCloseViewHandler _closeHandler,
		                              ButtonPressedHandler _btnPressedHandler)
		{
			base.InitView(_viewName, _depth, _renderCamera, _openHandler, _closeHandler, _btnPressedHandler);
			
			binder.Add<GameObject>("SelectedTarget", new BindableProperty<GameObject>.ValueChangedHandler(this.onButtonClicked));
		}
		
		public void onListPS4(List<ConsoleSystemInfo> _ps4List)
		{
			m_PS4Systems = new List<ConsoleSystemInfo>(_ps4List);
			updateSelectSystemUi();
		}
		
		private void updateSelectSystemUi()
		{
			updateCurrentPage();
			updateTurnPageBtn();
		}
		
		/// <summary>
		/// Rounds up: 7 systems with 3 slots give 2 + 1 = 3 pages, 6 give 2, and 0 give 0.
		/// </summary>
		private int getTotalPages()
		{
			return m_PS4Systems.Count / m_SelectSystemBtns.Length + (m_PS4Systems.Count%m_SelectSystemBtns.Length > 0 ? 1 : 0);
		}
		
		private void updateCurrentPage()
		{
			// Keeps the page in range after the list shrinks. With no systems the page becomes -1
			// and then 0, and the method returns before hiding or filling any slot.
			if(m_PS4SystemPage >= getTotalPages()){
				m_PS4SystemPage = getTotalPages() -1;
			}
			if(m_PS4SystemPage < 0){
				m_PS4SystemPage = 0;
				return;
			}
			
			// For page 2 with 3 slots and 7 systems: start 6, end 9 clamped to 7, so only the
			// first slot is shown.
			m_pageStartIndex = m_PS4SystemPage * m_SelectSystemBtns.Length;
			m_pageEndIndex = m_pageStartIndex + m_SelectSystemBtns.Length;
			if(m_pageEndIndex > m_PS4Systems.Count){
				m_pageEndIndex = m_PS4Systems.Count;
			}
			
			// All slots are hidden first, so unused slots on a short last page stay hidden.
			foreach(GameObject go in m_SelectSystemBtns){
				go.SetActive(false);
			}
			
			for(int i=m_pageStartIndex; i<m_pageEndIndex; i++)
			{
				GameObject selectBtn = m_SelectSystemBtns[i-m_pageStartIndex];
				selectBtn.SetActive(true);
				
				GameObject label = selectBtn.transform.Find("Label").gameObject;
				label.GetComponent<UILabel>().text = m_PS4Systems[i].ConsoleSystemName;
				
				// The highlight shows only when the stored absolute index falls on this page.
				if(i == m_SelectPS4Index){
					GameObject selected = selectBtn.transform.Find("Selected").gameObject;
					selected.SetActive(true);
				}else{
					GameObject selected = selectBtn.transform.Find("Selected").gameObject;
					selected.SetActive(false);
				}
			}
		}
		
		private void turnLeft()
		{
			if(isCanTurnLeft())
			{
				m_PS4SystemPage--;
				updateSelectSystemUi();
			}
		}
		
		private void turnRight()
		{
			if(isCanTurnRight())
			{
				m_PS4SystemPage++;
				updateSelectSystemUi();
			}
		}
		
		/// <summary>
		/// Of each pair of assignments only the second one lasts, so each turn button ends up
		/// enabled exactly when a turn that way is possible.
		/// </summary>
		private void updateTurnPageBtn()
		{
			bool canTurnLeft = isCanTurnLeft();
			bool canTurnRight = isCanTurnRight();
			
			m_TurnLeftButton.isEnabled = !canTurnLeft;
			m_TurnLeftButton.isEnabled = canTurnLeft;
			
			m_TurnRightButton.isEnabled = !canTurnRight;
			m_TurnRightButton.isEnabled = canTurnRight;
		}
		
		private bool isCanTurnLeft()
		{
			if(m_PS4SystemPage <= 0){
				return false;
			}
			return true;
		}
		
		private bool isCanTurnRight()
		{
			// With zero pages the limit is -1, so turning right is refused.
			if(m_PS4SystemPage >= getTotalPages()-1){
				return false;
			}
			return true;
		}
		
		private void onButtonClicked(GameObject _oldValue, GameObject _newValue)
		{
			if(null != _newValue){
				
				if(_newValue == m_BackButton){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eCancel);
					SelectSystemPopupContext context = BingdingContext as SelectSystemPopupContext;
					if (context != null){
						context.onClickBack();
					}
				}
				else if(_newValue == m_DoneButton){
					
					UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eComfirm);
					
					// The index is checked against the current list, because the list may have
					// been replaced since the slot was clicked.
					if(null != m_PS4Systems && m_PS4Systems.Count > 0 && m_SelectPS4Index >= 0 && m_SelectPS4Index < m_PS4Systems.Count)
					{
						SelectSystemPopupContext context = BingdingContext as SelectSystemPopupContext;
						if (context != null){
							context.onSelectConsole(m_PS4Systems[m_SelectPS4Index]);
						}
					}
				}
				else if(_newValue == m_TurnLeftButton.gameObject)
				{
					turnLeft();
				}
				else if(_newValue == m_TurnRightButton.gameObject)
				{
					turnRight();
				}
				else
				{
					// A slot click clears the highlight on every slot, including hidden ones, then
					// highlights the clicked slot. The absolute index is the page start plus the
					// slot number; for example, page 1 with 3 slots and slot 2 gives index 5.
					for(int i=0; i<m_SelectSystemBtns.Length; i++) {
						
						if(m_SelectSystemBtns[i] == _newValue) {
							
							UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
							foreach(GameObject go in m_SelectSystemBtns){
								GameObject selected = go.transform.Find("Selected").gameObject;
								selected.SetActive(false);
							}
							GameObject currentSelect = m_SelectSystemBtns[i].transform.Find("Selected").gameObject;
							currentSelect.SetActive(true);
							
							m_SelectPS4Index = m_pageStartIndex + i;
							break;
						}
					}
				}
			}
		}
		
		protected override void OnDestroy ()
		{
			base.OnDestroy();
		}
	}
}
