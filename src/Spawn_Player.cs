/*
 * Spawns the local character over Photon from the prefab that PLAYER_TYPE picks (no saved value
 * gives 0, the boy), at this object's pose once the level has loaded; Create_Player removes an
 * existing character and spawns a new one at the same pose.
 */
using UnityEngine;

public class Spawn_Player : MonoBehaviour {

	// Character prefab per PLAYER_TYPE: 0 boy, 1 girl.
	public string[] player_name = new string[] {"Player_Boy", "Player_Girl"};

	void OnNetworkLoadedLevel () {
		Debug.Log("OnNetworkLoadedLevel Spawn_Player");
		Instantiate_Player(transform.position, transform.rotation);
	}

	void Create_Player (Transform player) {
		Debug.Log("Create_Player: " + player.name);
		Vector3 position = player.position;
		Quaternion rotation = player.rotation;
		PhotonNetwork.Destroy(player.gameObject);
		Instantiate_Player(position, rotation);
	}

	void Instantiate_Player (Vector3 position, Quaternion rotation) {
		int player_type = PlayerPrefs.GetInt("PLAYER_TYPE");
		PhotonNetwork.Instantiate(player_name[player_type], position, rotation, 0);
	}
}
