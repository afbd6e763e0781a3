// Stand-in for NGUI's inventory example: InvEquipment, the items a character wears, one a slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	public InvGameItem[] equippedItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	// Puts the item in its slot and returns the one it replaces.
	public InvGameItem Equip(InvGameItem item)
	{
		int slot = (int)item.baseItem.slot;
		InvGameItem prev = equippedItems[slot];
		equippedItems[slot] = item;
		return prev;
	}
}
