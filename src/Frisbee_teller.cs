/*
 * Runs the ticket booth trigger of a ride. When the local player steps in, it marks them as
 * waiting, shows the ride name and fee, and sets the GameButton flag that blocks vehicle
 * switching. While the ride is idle, each frame shows the wait time. Once the ride plays, a player
 * who was not seated is sent to the exit point and the exit logic runs directly, while a seated
 * player starts the ride music once.
 */
using UnityEngine;

public class Frisbee_teller : MonoBehaviour
{
	private RideFrisbee _RideFrisbee;
	public  UILabel    label;
	private bool       enter_flag;
	private GameObject enter_player;	
	private bool start_sound;
	private GameButton gameButton;
	
	void Start()
	{
		gameButton = Camera.main.GetComponent<GameButton>();
		
		_RideFrisbee = gameObject.transform.root.gameObject.GetComponent<RideFrisbee>();

		label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
	}

	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Breakdance_teller other: " + other);
		if(other.tag == "Player")
		{
			// Called for any player, local or remote; only the local player's state below is
			// recorded.
			_RideFrisbee.OnTriggerEnter_Teller();
			
			PhotonView PV = other.GetComponent<PhotonView>();
			if(PV.isMine)
			{
				enter_flag   = true;
				enter_player = other.gameObject;
				start_sound = false;

				Ride_Name_And_Fee _Ride_Name_And_Fee = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(_Ride_Name_And_Fee)
				{
					int ride_fee = Ride_Fee.Get_Ride_Fee("Frisbee");

					_Ride_Name_And_Fee.Set_Ride_Name_And_Fee("Psyclone "+ride_fee.ToString()+"Point");
				}
				gameButton.player_enter_teller_flag = true;
			}
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		if(other.tag == "Player")
		{
			// Keeps notifying the ride on every physics step while a player stays inside and the
			// ride is idle, not just on entry.
			if(_RideFrisbee.equipments_State == Equipments_State.Idle)
			{	
				_RideFrisbee.OnTriggerEnter_Teller();
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView PV = other.GetComponent<PhotonView>();
			if(PV.isMine)
			{
				enter_flag = false;
				enter_player = null;
				label.text = null;
				
				gameButton.player_enter_teller_flag = false;
			}
		}
	}
	
	void Update()
	{
		if(enter_flag && enter_player)
		{
			if(_RideFrisbee.equipments_State == Equipments_State.Idle)
			{
				label.text = "Wait Time: "+_RideFrisbee.show_time;
			}
			else if(_RideFrisbee.equipments_State == Equipments_State.Playing)
			{
				label.text = null;
				
				// No parent means the player was not seated when the ride started; calling
				// OnTriggerExit here clears the waiting flags, label and GameButton flag at once.
				if(enter_player.transform.parent == null)
				{
					GameObject get_out_position = transform.root.Find("Get_Out_Position").gameObject;
					Debug.Log("Get_Out_Position: " + get_out_position.GetComponent<Transform>());
					enter_player.SendMessage("GetOut_NoRide", get_out_position.GetComponent<Transform>(), SendMessageOptions.DontRequireReceiver);
					
					OnTriggerExit(enter_player.collider);
				}
				else
				{
					// start_sound limits the music change to once per entry; OnTriggerEnter resets
					// it.
					if(!start_sound)
					{
						start_sound = true;
						GameObject.FindWithTag("Sound_BG").SendMessage("Set_Play", 3, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
	}
	
}
