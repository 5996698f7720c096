/*
 * Describes lobby menus as a tree. Each UNOLobbyMenu lists UNOLobbyMenuItem entries that may point
 * to a submenu, and items sort by order in descending order through CompareTo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GallaNix
{
	public class LobbyMenuDataStructure
	{
	}

	public class UNOLobbyMenu
	{
		public string menuDescription;

		public List<UNOLobbyMenuItem> menuItems = new List<UNOLobbyMenuItem>();

		public UNOLobbyMenu parentMenu;

		public bool isCustomMenu;

		public string BottonsContent;

		/// <summary>
		/// True only for a menu with exactly one item that has no submenu under it; an empty menu
		/// is not a leaf.
		/// </summary>
		public bool isLeaf()
		{
			bool result = false;
			if (this.menuItems.Count == 1 && this.menuItems[0].relatedMenu == null)
			{
				result = true;
			}
			return result;
		}
	}

	public class UNOLobbyMenuItem : IComparable
	{
		public string itemName;

		public string itemDescription;

		public short order;

		public GameObject prefab;

		public UNOLobbyMenu relatedMenu;

		public bool isDisabled;

		public bool openScene;

		/// <summary>
		/// Null for an empty slot; LobbyItem reads and updates this player's state.
		/// </summary>
		public LobbyMenuManager.LobbyPlayer lobbyPlayer;

		public TransformMetaData transformMetaData = new TransformMetaData();

		public UNOLobbyMenuItem(string _itemName, GameObject _prefab, UNOLobbyMenu _relatedMenu, string _itemDescription, short _order, bool _isDisabled, bool _openScene, LobbyMenuManager.LobbyPlayer _lobbyPlayer)
		{
			this.itemName = _itemName;
			this.prefab = _prefab;
			this.relatedMenu = _relatedMenu;
			this.itemDescription = _itemDescription;
			this.order = _order;
			this.isDisabled = _isDisabled;
			// openScene is kept only when there is no related menu, so an item that opens a
			// submenu never opens a scene even if _openScene is true.
			this.openScene = (_relatedMenu == null && _openScene);
            this.lobbyPlayer = _lobbyPlayer;
        }

		/// <summary>
		/// Returns -1 when this order is higher, 0 when equal and 1 when lower. A
		/// non-item or null argument throws, and the rethrow keeps only the message.
		/// </summary>
		public int CompareTo(object obj)
		{
			int result;
			try
			{
				UNOLobbyMenuItem otherItem = obj as UNOLobbyMenuItem;
				if (this.order > otherItem.order)
				{
					result = -1;
				}
				else if (this.order == otherItem.order)
				{
					result = 0;
				}
				else
				{
					result = 1;
				}
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			return result;
		}
	}
}
