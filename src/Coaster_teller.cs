/*
 * Tells the camera's GameButton whether the local player is standing at the coaster booth. On
 * entry it also writes the coaster's name and its fee from Ride_Fee into the ride label.
 */
using UnityEngine;

public class Coaster_teller : MonoBehaviour {
	private GameButton gameButton;
	// Use this for initialization
	void Start () {
		gameButton = Camera.main.GetComponent<GameButton>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			// Only the player owned by this client changes the shared UI, so other players passing
			// through have no effect.
			if(_PhotonView.isMine)
			{
				Ride_Name_And_Fee _Label = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(_Label)
				{
					int price = Ride_Fee.Get_Ride_Fee("Coaster");
					_Label.Set_Ride_Name_And_Fee("Frozen Coaster " + price + "Point");
				}

				gameButton.player_enter_teller_flag = true;
			}
		}		
	}

	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			if(_PhotonView.isMine)
			{
				gameButton.player_enter_teller_flag = false;
			}
		}		
	}
}
