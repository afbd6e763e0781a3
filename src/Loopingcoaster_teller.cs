/*
 * Trigger at a ride's booth. When the local player's avatar enters, it shows the ride name and the
 * fee from Ride_Fee and sets the GameButton flag on the main camera; leaving clears the flag.
 */
using UnityEngine;

public class Loopingcoaster_teller : MonoBehaviour {
	
	GameButton gameButton;

	void Start () {
		
		gameButton = Camera.main.GetComponent<GameButton>();
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player"){

			PhotonView _PhotonView = other.GetComponent<PhotonView>();

			// Only the avatar owned by this client changes the label and flag; remote players
			// passing through are ignored.
			if(_PhotonView.isMine){
				Ride_Name_And_Fee _Ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(_Ride_Name_And_Fee){
					int ride_fee = Ride_Fee.Get_Ride_Fee("Loopingcoaster");
					_Ride_Name_And_Fee.Set_Ride_Name_And_Fee("Dynamic Ghost Train " + ride_fee + "Point");
				}
				
				gameButton.player_enter_teller_flag = true;
			}
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag == "Player"){
			
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			
			if(_PhotonView.isMine){
				
				gameButton.player_enter_teller_flag = false;
			}
		}
	}
}
