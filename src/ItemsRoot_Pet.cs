/*
 * Publishes this object statically and keeps the pet selection, loaded minus one, in a static
 * field.
 */
using UnityEngine;
public class ItemsRoot_Pet : MonoBehaviour {

	public static GameObject go;
	public static int select;
	void Awake () {
		go = gameObject;
		select = PlayerPrefs.GetInt("ITEMS_PET_SELECTED") - 1;
	}
	public static void Set_Select (int _select) {
		PlayerPrefs.SetInt("ITEMS_PET_SELECTED", _select);
		select = _select;
	}

}
