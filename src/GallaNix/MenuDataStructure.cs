using System.Collections.Generic;
using UnityEngine;

namespace GallaNix
{
	/// <summary>
	/// One node of the menu tree MenuManager mirrors from the console: either a fan of item cards
	/// or, when isCustomMenu is set, a screen of its own spawned from customMenuPrefab.
	/// </summary>
	public class UNOMenu
	{
		/// <summary>
		/// Index and MenuID of the card selected when a menu was last left forward, so that coming
		/// back to that menu selects the same card again.
		/// </summary>
		public static int lastSelIdx = 0;
		public static string lastSelMenuId = string.Empty;

		public string MenuID;

		public string menuDescription;

		public List<UNOMenuItem> menuItems = new List<UNOMenuItem>();

		public UNOMenu parentMenu;

		public bool isCustomMenu;

		public GameObject customMenuPrefab;

		/// <summary>
		/// Bottom buttons of the menu as "Type:LocalizationKey" pairs separated by ';'.
		/// </summary>
		public string BottonsContent = string.Empty;

		/// <summary>
		/// A leaf has exactly one item and that item opens no submenu. An empty menu is not a leaf.
		/// </summary>
		public bool isLeaf()
		{
			return menuItems.Count == 1 && menuItems[0].relatedMenu == null;
		}
	}

	public class UNOMenuItem
	{
		public string itemName;

		public string itemDescription;

		public short order;

		public GameObject prefab;

		public UNOMenu relatedMenu;

		public bool isDisabled;

		public bool openScene;

		public TransformMetaData transformMetaData = new TransformMetaData();

		/// <summary>
		/// The card spawned from prefab while its menu is shown; null otherwise.
		/// </summary>
		public GameObject instance;

		public UNOMenuItem(string _itemName, GameObject _prefab, UNOMenu _relatedMenu, string _itemDescription, short _order, bool _isDisabled, bool _openScene)
		{
			itemName = _itemName;
			prefab = _prefab;
			relatedMenu = _relatedMenu;
			itemDescription = _itemDescription;
			order = _order;
			isDisabled = _isDisabled;
			// An item that opens a submenu never opens a scene.
			openScene = _relatedMenu == null && _openScene;
		}
	}
}
