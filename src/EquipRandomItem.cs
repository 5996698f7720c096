using UnityEngine;

/// <summary>
/// Attach to a button to equip a random piece of armor.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is used, and it must exist.
		var items = InvDatabase.list[0].items;

		if (items.Count == 0)
		{
			return;
		}
		else
		{
			// 12 is a pretty intimidating max quality
			int maxQuality = 12;

			// It's actually easier to randomize by integer index than by string
			int index = Random.Range(0, items.Count);
			var item = items[index];
			// The index within that list is used as the item's ID.
			var gi = new InvGameItem(index, item);
			// Quality falls in 0 to 11.
			gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
			gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
			equipment.Equip(gi);
		}
	}
}
