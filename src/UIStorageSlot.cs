using UnityEngine;

/// <summary>
/// Add this script to an item slot to turn it into a storage slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// With no storage set, the slot shows as empty.
	/// </summary>
	protected override InvGameItem observedItem { get { return storage != null ? storage.GetItem(slot) : null; } }
	/// <summary>
	/// With no storage set, the item is returned unchanged.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item) { return (storage != null ? storage.Replace(slot, item) : item); }
}
