/*
 * Equips items once at start: each ID is resolved through InvDatabase, given a random quality and
 * level, and equipped on this object's InvEquipment, which is added if missing.
 */
using UnityEngine;

/// <summary>
/// Example script showing how you can equip items by their IDs.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem item = InvDatabase.FindByID(id);

				if (item != null)
				{
					InvGameItem gi = new InvGameItem(id, item);
					// Integer Random.Range excludes the upper bound, so quality indices run from 0
					// to 11.
					gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}
