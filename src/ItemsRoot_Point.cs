/*
 * Publishes this object through a static field when Awake runs.
 */
using UnityEngine;
public class ItemsRoot_Point : MonoBehaviour {

	public static GameObject go;

	void Awake () {
		go = gameObject;
	}

}
