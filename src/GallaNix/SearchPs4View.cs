/*
 * Runs one PlayLink console search and reports its result once. StartSearch subscribes to
 * PlayLink's OnListPS4 and opens the UDP socket. The first list delivered stops the search, which
 * unsubscribes and stops UDP. It then raises OnFoundGame for a non-empty list, or OnNoGameFound
 * otherwise. The two public delegate fields are filled by ConnectionListEmbeddedView.
 */
using UnityEngine;
using System.Collections.Generic;
using Valdemex.Util;
using UIFramework;

namespace GallaNix
{
	public class SearchPs4View : MonoBehaviour {
		
		public delegate void	FoundGame(List<ConsoleSystemInfo> _ps4List);
		public delegate void	TimeOut();
		
		public FoundGame OnFoundGame = null;
		public TimeOut OnNoGameFound = null;
		
		private float m_searchTimeInterval = 0.0f;
		
		private bool m_isSearching = false;
		
		public void StartSearch()
		{
			m_searchTimeInterval = 0.0f;
			m_isSearching = true;
			
			// A subscription is added on every call; stopSearch(true) in onListPS4 removes it.
			SimpleSingleton<PlayLink>.Instance.OnListPS4 += this.onListPS4;
			SimpleSingleton<PlayLink>.Instance.InitUdpSoket();
		}
		
		private void stopSearch(bool _needRemoveDelegate)
		{	
			m_isSearching = false;
			m_searchTimeInterval = 0.0f;
			
			if(_needRemoveDelegate){
				SimpleSingleton<PlayLink>.Instance.OnListPS4 -= this.onListPS4;
			}
			SimpleSingleton<PlayLink>.Instance.StopUdp();
		}
		
		private void FixedUpdate()
		{
		}
		
		void onTimeOut()
		{
		}
		
		void onListPS4(List<ConsoleSystemInfo> _ps4List)
		{
			// The search is stopped before the listeners are invoked, so a listener that restarts
			// the search begins from a stopped state.
			stopSearch(true);
			
			// A null list and an empty list both count as "no game found".
			if(null != _ps4List && _ps4List.Count > 0){
				
				if(null != OnFoundGame){
					OnFoundGame.Invoke(_ps4List);
				}
				
			}else{
				
				if(null != OnNoGameFound){
					OnNoGameFound.Invoke();
				}
			}
		}
	}
}
