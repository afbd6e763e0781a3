/*
 * On start, resolves each listed item ID through InvDatabase, builds an item with random quality
 * and level, and equips it on this object's InvEquipment, adding one if missing.
 */
using UnityEngine;

/// <summary>
/// Simple inventory example -- equips new items as soon as the game starts.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment inv = GetComponent<InvEquipment>();

			if (inv == null)
			{
				inv = gameObject.AddComponent<InvEquipment>();
			}

			// Random.Range with ints excludes the upper bound, so quality falls in 0 to 11.
			int qualityLevels = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int index = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(index);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(index, baseItem);
					item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					inv.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + index);
				}
			}
		}

		// Removes only this component, even when no IDs were set.
		Destroy(this);
	}
}
