/*
 * Manages the ticket trigger for the RideTopspin on this root. Trigger entry and idle stays notify
 * the ride for every player. Only the locally owned player fills enter_flag and enter_player,
 * which Update uses to show the wait time while Idle. While Playing, it either ejects an unseated
 * player or plays the ride music once.
 */
using UnityEngine;

public class Topspin_teller : MonoBehaviour {

	RideTopspin _RideTopspin;
	public UILabel label;
	bool enter_flag = false;
	GameObject enter_player = null;
	bool start_sound = false;
	GameButton gameButton;
	// Use this for initialization
	void Start () {
		gameButton = Camera.main.GetComponent<GameButton>();
		_RideTopspin = transform.root.gameObject.GetComponent<RideTopspin>();
		// Uses the shared Label_Time label, whatever was set in the inspector.
		label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
	}
	void OnTriggerEnter (Collider other)
	{
		Debug.Log("Breakdance_teller other: "+other);
		if (other.tag == "Player") {
			// get in.
			_RideTopspin.OnTriggerEnter_Teller();
			PhotonView pv = other.GetComponent<PhotonView>();
			if(pv.isMine)
			{
				enter_flag = true;
				enter_player = other.gameObject;
				start_sound = false;
				Ride_Name_And_Fee rideNameAndFee=GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(rideNameAndFee)
				{
					int point=Ride_Fee.Get_Ride_Fee("Topspin");
					// A fee of 25 displays as "Mushroom Fly 25Point".
					rideNameAndFee.Set_Ride_Name_And_Fee("Mushroom Fly "+point+"Point");
				}
				gameButton.player_enter_teller_flag=true;
			}
		}	
	}

	void OnTriggerStay (Collider other) {
		if (other.tag == "Player" && _RideTopspin.equipments_State==Equipments_State.Idle) {
			// Fires on every physics step while the ride is Idle and a player remains.
			_RideTopspin.OnTriggerEnter_Teller();
		}
	}
	void OnTriggerExit (Collider other)
	{
		if (other.tag == "Player") {
			PhotonView pv = other.GetComponent<PhotonView>();
			if(pv.isMine)
			{
			enter_flag = false;
			enter_player = null;
			label.text = null;
			gameButton.player_enter_teller_flag=false;
			}
		}		
	}
		void Update()
	{
		if (enter_flag == true) {
			if(enter_player)
			{
				if (_RideTopspin.equipments_State == Equipments_State.Idle) {
					label.text = "Wait Time: " + _RideTopspin.show_time;
				}
				else if(_RideTopspin.equipments_State == Equipments_State.Playing){
					
					label.text = null;
					
				// The player's transform has no parent when the ride left without them. They are
				// sent to the exit point, and the exit handler is called directly to clear the
				// state.
				if(enter_player.transform.parent==null)
				{
						GameObject getOutPosition = transform.root.Find("Get_Out_Position").gameObject;
						Debug.Log("Get_Out_Position: "+getOutPosition.GetComponent<Transform>());
						enter_player.SendMessage("GetOut_NoRide",getOutPosition.GetComponent<Transform>(),SendMessageOptions.DontRequireReceiver);
						OnTriggerExit(enter_player.collider);

				}
						else
						{
							// Guarded by a flag cleared on entry, so the music is asked for only
							// once per ride.
							if(start_sound==false)
							{
								start_sound = true;
								GameObject.FindWithTag("Sound_BG").SendMessage("Set_Play",BGSound.Topspin,SendMessageOptions.DontRequireReceiver);									
							}
						}
				}
			}
		}	
		
	}
			
}
