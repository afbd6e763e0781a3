/*
 * While the local player stands in the ticket trigger, shows this ride's name and fee and raises
 * the shared GameButton flag. Remote players are ignored.
 */
using UnityEngine;

public class Wasserride_teller : MonoBehaviour {
	GameButton gameButton;
	void Start () {
		gameButton = Camera.main.GetComponent<GameButton>();
	}
	// teller enter.
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			PhotonView pv = other.GetComponent<PhotonView>();
			if(pv.isMine)
			{
				Ride_Name_And_Fee rideNameAndFee=GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(rideNameAndFee)
				{
					int point=Ride_Fee.Get_Ride_Fee("Wasserride");
					// A fee of 20 shows as "Mine Booster 20Point".
					rideNameAndFee.Set_Ride_Name_And_Fee("Mine Booster "+point+"Point");
				}
				gameButton.player_enter_teller_flag=true;
			}
		}		
	}	
	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player") {
			PhotonView pv = other.GetComponent<PhotonView>();
			if(pv.isMine)
			{
				// Exit only lowers the flag; the name and fee label keeps its text.
				gameButton.player_enter_teller_flag=false;
			}
		}		
	}

}
