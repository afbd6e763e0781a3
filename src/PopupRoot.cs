/*
 * Awake publishes this object statically; a later-woken PopupRoot replaces it.
 */
using UnityEngine;
public class PopupRoot : MonoBehaviour {

	public static GameObject go;
	void Awake () {
		go = gameObject;
	}
}
