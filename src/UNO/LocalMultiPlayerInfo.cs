/*
 * Serializable record of a local player's id, host and remote flags, and display name.
 */
using System;
using UnityEngine;

namespace UNO {
		// some multiplayer infos about user
	[Serializable]
	public class LocalMultiPlayerInfo{
	
		/// <summary>
		/// Defaults: id -1, not host, empty name; IsRemote stays false.
		/// </summary>
		public LocalMultiPlayerInfo(){
			PlayerId = -1;
			IsHost = false; 
			PlayerDisplayName = string.Empty;
		}
		
		public LocalMultiPlayerInfo(int _uId, bool _isHost, string _name){
			PlayerId = _uId;
			IsHost = _isHost;
			PlayerDisplayName = _name;
		}
		public bool IsHost;
		public bool IsRemote;
		public int PlayerId = -1;
		public string PlayerDisplayName = string.Empty;
	}

}
