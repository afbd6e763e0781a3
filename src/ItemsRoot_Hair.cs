/*
 * Publishes this object statically and keeps the hair selection, reading and writing a separate
 * PlayerPrefs key when PLAYER_TYPE is nonzero.
 */
using UnityEngine;
public class ItemsRoot_Hair : MonoBehaviour {

	public static GameObject go;
	public static int select;
	void Awake () {
		go = gameObject;
		int player_type = PlayerPrefs.GetInt("PLAYER_TYPE");
		if( player_type == 0) {
			select = PlayerPrefs.GetInt("ITEMS_HAIR_SELECTED") - 1;	
		} else {
			select = PlayerPrefs.GetInt("ITEMS_HAIR_SELECTED_GIRL") - 1;	
		}
		// An unset key reads 0, becomes -1 and is clamped to 0.
		if( select < 0 ){
			select = 0;
		}
	}
	public static void Set_Select (int _select) {
		int player_type = PlayerPrefs.GetInt("PLAYER_TYPE");
		if( player_type == 0) {
			PlayerPrefs.SetInt("ITEMS_HAIR_SELECTED", _select);
		} else {
			PlayerPrefs.SetInt("ITEMS_HAIR_SELECTED_GIRL", _select);
		}
		select = _select;
	}

}
