/*
 * Publishes this object statically at Awake and loads the saved accessory selections from
 * PlayerPrefs.
 */
using UnityEngine;
public class ItemsRoot_Accessory : MonoBehaviour {

	public static GameObject go;
	public static int select;
	public static int select_hand;
	public static int select_head;
	public static int select_wings;
	void Awake () {
		go = gameObject;
		select = PlayerPrefs.GetInt("ITEMS_ACCESSORY_SELECTED");
		
		// Subtracts one from each saved value, so an unset key reads 0 and gives -1.
		select_hand = PlayerPrefs.GetInt("ITEMS_HAND_SELECTED") - 1;
		select_head = PlayerPrefs.GetInt("ITEMS_HEAD_SELECTED") - 1;
		select_wings = PlayerPrefs.GetInt("ITEMS_WINGS_SELECTED") - 1;
	}
	public static void Set_Select (int _select) {
		PlayerPrefs.SetInt("ITEMS_ACCESSORY_SELECTED", _select);
		select = _select;
	}

}
