/*
 * Defines the lobby's menu tree and player records. A menu holds items and a parent link, and each
 * item may open a sub-menu, open a scene or carry a lobby player. Items sort by descending order
 * and online player records by name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valdemex.Util;

namespace GallaNix {
	public class LocalLobbyMenuDataStructure {
	}

	public class UNOLocalLobbyMenu{
		public List<UNOLocalLobbyMenuItem> menuItems = new List<UNOLocalLobbyMenuItem>();
		public string menuDescription;
		public UNOLocalLobbyMenu parentMenu;
		public bool isCustomMenu = false;
		public string BottonsContent = null;

		public bool isLeaf() {
			bool isTerminal = false;

			// A leaf has exactly one item, and that item has no sub-menu; an empty menu, or one
			// with two plain items, is not a leaf.
			if (menuItems.Count == 1 && menuItems[0].relatedMenu == null) {
				isTerminal = true;
			}

			return isTerminal;
		}
	}

	public class UNOLocalLobbyMenuItem : IComparable {

		public string itemName;

		public string itemDescription;

		public short order;

		public GameObject prefab = null;

		public UNOLocalLobbyMenu relatedMenu;

		public TransformMetaData transformMetaData = new TransformMetaData();

		public bool isDisabled;

		public bool openScene;

		public LocalLobbyPlayer lobbyPlayer;

		public UNOLocalLobbyMenuItem(string _itemName, GameObject _prefab, UNOLocalLobbyMenu _relatedMenu, string _itemDescription, short _order, bool _isDisabled, bool _openScene, LocalLobbyPlayer _lobbyPlayer) {
			itemName = _itemName;
			prefab = _prefab;
			relatedMenu = _relatedMenu;
			itemDescription = _itemDescription;
			order = _order;
			isDisabled = _isDisabled;
			// An item with a sub-menu never opens a scene: passing a related menu with openScene
			// true stores false.
			openScene = _relatedMenu == null && _openScene;
			lobbyPlayer = _lobbyPlayer;
		}

		/// <summary>
		/// Returns a negative, zero or positive value as this item's order is higher than, equal to
		/// or lower than the other item's order; a null or wrong-typed obj throws.
		/// </summary>
		public int CompareTo(object obj) {
			try {
				int result;
				UNOLocalLobbyMenuItem item = obj as UNOLocalLobbyMenuItem;

				// The other item's order is compared with this one, so sorting puts higher orders
				// first: this.order 1 against order 3 gives 3.CompareTo(1) = 1, placing this item
				// after.
				result = item.order.CompareTo(this.order);

				return result; 
			}

			catch (Exception e){
				// Any failure is rethrown as a plain Exception that keeps only the message.
				throw new Exception(e.Message);
			}
		}
	}

	public struct platformId_Orbis {
		public byte[] npID;
		public string npOnlineID;
		public UInt16 memberId;
		public platformId_Orbis(byte[] _npID, string _npOnlineID, UInt16 _memberId) {
			npID = _npID;
			npOnlineID = _npOnlineID;
			memberId = _memberId;
		}
	}

	public class OnlinePlayerInfo : IComparable<OnlinePlayerInfo>
	{
		public string	   m_playerName;
		public platformId_Orbis PlatformId;
		public bool		   Ishost;
		public bool		   IsReady;
		public bool		   IsSelf;
		public PlayerDef.PlayerType Type;

		public OnlinePlayerInfo(string _playerName, platformId_Orbis _platformId, bool _ishost, bool _isReady, bool _isSelf, PlayerDef.PlayerType _type)
		{
			m_playerName = _playerName;
			PlatformId = _platformId;
			Ishost = _ishost;
			IsReady = _isReady;
			IsSelf = _isSelf;
			Type = _type;
		}

		public OnlinePlayerInfo() { }

		public int PlayerPlaylinkUid { get; set; }
		public string PlatformOnlineId { get { return PlatformId.npOnlineID; } }
		public int CompareTo(OnlinePlayerInfo obj)
		{
			// Sorts ascending by player name using the string's default comparison; a null
			// argument throws.
			return m_playerName.CompareTo(obj.m_playerName);
		}
	}
}
