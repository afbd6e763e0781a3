using UnityEngine;

// The script of the character prefabs and of the item shop's previews: the items shown, getting off a ride, weightless jumps.
public class Player_Character : MonoBehaviour {
	public GameObject[] items_Hairs;
	public GameObject[] items_Cloth;
	public GameObject[] items_Hand;			// accessories by item number, each in its place: hand, head, wings
	public GameObject[] items_Head;
	public GameObject[] items_Wings;
	public GameObject[] items_Pet;
	public GameObject[] items_Car;

	void SetActive_Items (GameObject[] items, int n) {		// shows the n-th item and hides the others of that kind
		for (int i = 0; i < items.Length; i++) {
			if (items[i]) {
				items[i].SetActive(i == n);
			}
		}
	}

	void SetActive_Items_Hairs (int n) {
		SetActive_Items(items_Hairs, n);
	}

	void SetActive_Items_Cloth (int n) {
		SetActive_Items(items_Cloth, n);
	}

	void SetActive_Items_Accessory (int n) {
		foreach (GameObject[] items in new GameObject[][] { items_Hand, items_Head, items_Wings }) {
			if (n < items.Length && items[n]) {
				SetActive_Items(items, n);
			}
		}
	}

	void SetActive_Items_Pet (int n) {
		SetActive_Items(items_Pet, n);
	}

	void SetActive_Items_Car (int n) {
		SetActive_Items(items_Car, n);
	}

	void GetOut_NoRide (Transform exit) {		// in the booth but not aboard when the ride starts
		transform.position = exit.position;
		transform.rotation = exit.rotation;
	}

	void GetOut () {		// the ride's run is over: off the ride, standing where it is
		transform.parent = null;
	}

	void Jump_Weightless (bool weightless) {
		rigidbody.useGravity = !weightless;
	}
}
