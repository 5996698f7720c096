using UnityEngine;

namespace GallaNix
{
	/// <summary>
	/// Base of every card script of the mirrored menu. MenuManager talks to a card with messages:
	/// "onMenuShown" when its menu is spawned, "onMenuShowsReady" once the menu has settled,
	/// "OnItemSelected" / "OnItemDeselected" as the selection moves, "OnItemPressed" when the card
	/// is chosen and "onMenuHides" when its menu goes away.
	/// </summary>
	public class MenuItemBase : MonoBehaviour
	{
		/// <summary>
		/// Set by MenuManager when it spawns the card.
		/// </summary>
		public UNOMenuItem MenuItemData { get; set; }

		private bool m_isMenuShown = false;

		protected virtual void onMenuShown()
		{
			m_isMenuShown = true;

			// A "TrailLock" child marks the card as locked in the trial version.
			Transform trailLock = transform.Find("TrailLock");
			if (trailLock != null)
			{
				trailLock.gameObject.SetActive(isTrailLocked());
			}
		}

		protected virtual void onMenuHides()
		{
			m_isMenuShown = false;
		}

		/// <summary>
		/// True means the trial version locks this card.
		/// </summary>
		protected virtual bool checkMenuLockForTrailVersion()
		{
			return true;
		}

		/// <summary>
		/// False keeps the card out of its menu.
		/// </summary>
		public virtual bool willShow()
		{
			return true;
		}

		/// <summary>
		/// True asks MenuManager to call OnItemPreBack before it leaves the menu through Back.
		/// </summary>
		public virtual bool WillItemPreBack()
		{
			return false;
		}

		/// <summary>
		/// The card is left as though deselected, so what its selection turned on is turned off.
		/// </summary>
		public virtual void OnItemPreBack()
		{
			SendMessage("OnItemDeselected", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A card can be chosen only while its menu is shown, when the menu does not disable it and
		/// the trial does not lock it.
		/// </summary>
		public virtual bool ValidateItemAvailable()
		{
			return m_isMenuShown && MenuItemData != null && !MenuItemData.isDisabled && !isTrailLocked();
		}

		/// <summary>
		/// Called once the card may be chosen; MenuManager then presses it and leaves the menu.
		/// </summary>
		public virtual void OnItemPreValidate()
		{
			if (MenuManager.Instance != null)
			{
				MenuManager.Instance.onItemPreValidated(MenuItemData);
			}
		}

		private bool isTrailLocked()
		{
			return MenuManager.Instance != null && MenuManager.Instance.IsTrailVersion && checkMenuLockForTrailVersion();
		}
	}
}
