/*
 * Booth trigger for the Condor ride on the root object. Any player inside keeps calling the ride
 * while it is idle, and the local player sees the wait time and fee. When the ride switches to
 * Playing, a local player not parented onto the ride is moved to the root's Get_Out_Position and
 * treated as having left. A seated player instead gets the ride's background music once.
 */
using UnityEngine;

public class Condor_teller : MonoBehaviour {
	private RideCondor _RideCondor;
	public UILabel label;
	private bool enter_flag;
	private GameObject enter_player;
	private bool start_sound;
	private GameButton gameButton;
	// Use this for initialization
	void Start () {
		gameButton = Camera.main.GetComponent<GameButton>();
		_RideCondor = transform.root.gameObject.GetComponent<RideCondor>();
		label = GameObject.FindWithTag("Label_Time").GetComponent<UILabel>();
	}

	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Breakdance_teller other: " + other);
		if(other.tag == "Player")
		{
			// Runs for every player, not only the local one, so each client's copy of the ride
			// hears about every arrival.
			_RideCondor.OnTriggerEnter_Teller();
			
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			if(_PhotonView.isMine)
			{
				enter_flag = true;
				enter_player = other.gameObject;
				start_sound = false;
				Ride_Name_And_Fee _Label = GameObject.FindWithTag("Label Ride Name And Fee").GetComponent<Ride_Name_And_Fee>();
				if(_Label)
				{
					int price = Ride_Fee.Get_Ride_Fee("Condor");
					_Label.Set_Ride_Name_And_Fee("Sky Adventure " + price + "Point");
				}

				gameButton.player_enter_teller_flag = true;
			}
		}		
	}

	void OnTriggerStay(Collider other)
	{
		// Repeats every physics step while the ride is idle, so players still standing in the
		// booth after a cycle keep calling the ride.
		if(other.tag == "Player" && _RideCondor.equipments_State == Equipments_State.Idle)
		{
			_RideCondor.OnTriggerEnter_Teller();
		}		
	}

	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			if(_PhotonView.isMine)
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
			if(_RideCondor.equipments_State == Equipments_State.Idle)
			{
				label.text = "Wait Time: " + _RideCondor.show_time;
			}
			else if(_RideCondor.equipments_State == Equipments_State.Playing)
			{
				label.text = null;
				// A null parent means the player was not attached to the ride when it started, so
				// they are sent out instead of riding.
				if(enter_player.transform.parent == null)
				{
					GameObject go = transform.root.Find("Get_Out_Position").gameObject;
					Debug.Log("Get_Out_Position: " + go.GetComponent<Transform>());
					enter_player.SendMessage("GetOut_NoRide", go.GetComponent<Transform>(), SendMessageOptions.DontRequireReceiver);

					// Calling OnTriggerExit directly clears enter_flag, so this branch runs once
					// per ride start.
					OnTriggerExit(enter_player.collider);
				}
				else if(!start_sound)
				{
					// start_sound is reset on each entry, so the music request goes out once per
					// visit.
					start_sound = true;
					GameObject.FindWithTag("Sound_BG").SendMessage("Set_Play", 4, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
}
