// Stand-in for NGUI's inventory example: InvDatabase, a scene's item database; an item ID is database ID << 16 | item id16.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	static public InvBaseItem FindByID(int id32)
	{
		foreach (InvDatabase db in FindObjectsOfType(typeof(InvDatabase)) as InvDatabase[])
			if (db.databaseID == (id32 >> 16))
				foreach (InvBaseItem item in db.items)
					if (item.id16 == (id32 & 0xFFFF)) return item;
		return null;
	}
}
