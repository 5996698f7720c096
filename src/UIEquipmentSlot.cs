using UnityEngine;

/// <summary>
/// Add this script to an item slot to turn it into an equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// With no equipment set, the slot shows as empty.
	/// </summary>
	protected override InvGameItem observedItem { get { return equipment != null ? equipment.GetItem(slot) : null; } }
	/// <summary>
	/// With no equipment set, the item is returned unchanged.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null ? equipment.Replace(slot, item) : item); }
}
