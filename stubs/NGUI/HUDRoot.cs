// Stand-in for NGUI's HUD Text add-on: HUDRoot, the object that HUD texts are put under.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	static public GameObject go;

	static HUDRoot() { Host.Resetting += () => go = null; }

	void Awake() { go = gameObject; }
}
