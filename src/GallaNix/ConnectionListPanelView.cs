/*
 * Keeps a scrollable list of consoles with at most one highlighted cell. RefreshList rebuilds the
 * grid from one prefab instance per entry and highlights the first. Each cell receives this view
 * in InitCell, and OnCellClick moves the highlight. SelectedSystemInfo reports the highlighted
 * cell's info, or null when none is highlighted. The drag callbacks only track and log whether the
 * list was moved.
 */
using UnityEngine;
using System.Collections.Generic;
using GallaNix.Localization;
using UIFramework;

namespace GallaNix
{
	public class ConnectionListScrollView : MonoBehaviour {
		
		private UIScrollView m_scrollView;
		private UIGrid m_scrollGrid = null;
		
		private List<ConsoleSystemInfo> m_ps4List = null;
		
		private ConnectionListCell m_selectedCell = null;
		
		private bool m_isMove = false;
		
		public ConsoleSystemInfo SelectedSystemInfo{
			get{
				if(null != m_selectedCell){
					return m_selectedCell.PSInfo;
				}
				return null;
			}
		}
		/// <summary>
		/// Looks up the children "ScrollView" and "ScrollView/Grid" once, on first use; RefreshList
		/// calls it so the list works before any other setup.
		/// </summary>
		private void initObject()
		{
			if(null == m_scrollView){
				m_scrollView = transform.Find("ScrollView").GetComponent<UIScrollView>();
			}
			if(null == m_scrollGrid){
				m_scrollGrid = transform.Find("ScrollView").Find("Grid").GetComponent<UIGrid>();
			}
		}
		
		public void RefreshList(List<ConsoleSystemInfo> _ps4List){
			
			initObject();
			
			// A copy is stored, while the loop reads the argument itself.
			m_ps4List = new List<ConsoleSystemInfo>(_ps4List);
			m_selectedCell = null;
			
			m_scrollGrid.RemoveAllChildren();
			
			int i=0;
			foreach(ConsoleSystemInfo psInfo in _ps4List)
			{
				GameObject cell = (GameObject) Instantiate(Resources.Load("Prefabs/UI/TitleScreen/ConnectionListCell", typeof(GameObject)));
				if(null != cell)
				{
					m_scrollGrid.AddChild(cell.transform);
					
					ConnectionListCell script = cell.GetComponent<ConnectionListCell>();
					if(null != script){
						script.InitCell(this, psInfo);
					}
					// i counts only cells that instantiated, so the first cell actually created
					// becomes the selection.
					if(i == 0){
						script.IsSelected = true;
						m_selectedCell = script;
					}
					i++;
				}
			}
			
			// The scroll position is reset after all children are added, so a refilled list opens
			// at its start.
			m_scrollView.ResetPosition();
		}
		
		public void OnCellClick(ConnectionListCell _cell)
		{
			if(null != _cell){
				
				// The previous cell is cleared before the new one is set, so only one cell shows
				// as selected.
				if(null != m_selectedCell){
					m_selectedCell.IsSelected = false;
				}
				m_selectedCell = _cell;
				m_selectedCell.IsSelected = true;
				
				UIAudioClipManager.Instance.PlayAudioClip(UI_AUDIO_CLIP_TYPE.eTap);
			}
		}
		
		#region scrollview move callback
		private void onDragStarted(){
		}
		
		private void onDragFinished(){
			m_isMove = true;
			Debug.LogWarning("private void onDragFinished()");
		}
		
		private void onMomentumMove(){
			Debug.LogWarning("private void onMomentumMove()");
		}
		
		/// <summary>
		/// m_isMove is set only by onDragFinished, so a stop after a drag logs "touch not cell",
		/// and any other stop logs "touch cell"; the flag is then cleared for the next gesture.
		/// </summary>
		private void onStoppedMoving() {
			if(false == m_isMove){
				Debug.LogWarning("touch cell");
			}
			else{
				Debug.LogWarning("touch not cell");
			}
			m_isMove = false;
		}
		#endregion
	}
}
