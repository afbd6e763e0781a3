/*
 * Writes the detailed Photon connection state into its UILabel every frame.
 */
using UnityEngine;

public class Label_Network_Stete : MonoBehaviour {
	
	UILabel label;

	void Start(){
		label = GetComponent<UILabel>();
	}

	void Update () {
		label.text = PhotonNetwork.connectionStateDetailed.ToString();
	}
}
