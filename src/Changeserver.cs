/*
 * Makes the local player the room's master client, logs the resulting Photon room state, then
 * hides the current room from the lobby and logs the room count and its new visibility.
 */
using UnityEngine;

public class Changeserver : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Change_Server()
	{
		//這樣真有換成本身为isMasterClient
		PhotonNetwork.SetMasterClient(PhotonNetwork.player);

		Debug.Log("PhotonNetwork.isMasterClient: " + PhotonNetwork.isMasterClient);
		Debug.Log("PhotonNetwork.masterClient: " + PhotonNetwork.masterClient);
		Debug.Log("PhotonNetwork.room: " + PhotonNetwork.room);
		Debug.Log("PhotonNetwork.PhotonNetwork.isNonMasterClientInRoom: " + PhotonNetwork.isNonMasterClientInRoom);

        // With visible set to false the room stays out of the lobby's room list, while players
        // already inside remain connected.
        PhotonNetwork.room.visible = false;
        Debug.Log("PhotonNetwork.PhotonNetwork.room.visible: " + PhotonNetwork.countOfRooms);
        Debug.Log("PhotonNetwork.PhotonNetwork.room.visible: " + PhotonNetwork.room.visible);
	}

}
