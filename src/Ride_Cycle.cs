/*
 * A ride's Photon-synced timer: only the copy whose PhotonView is the local client's advances the
 * state and counts, while other copies receive the state, elapsed time, shown seconds and armed
 * flag through OnPhotonSerializeView. A teller calls OnTriggerEnter_Teller to arm the countdown,
 * and a copy whose view isn't local forwards that call by RPC to the master client. Each Update
 * compares the state with the previous frame's, so every copy, owner or not, broadcasts GetOut to
 * its riders when a run ends.
 */
using UnityEngine;

// The cycle the rides run: Idle until a teller entry, idle_time countdown, Playing for play_time.
public class Ride_Cycle : MonoBehaviour {
	public Equipments_State equipments_State;
	/// <summary>
	/// Last frame's state, kept only to spot the change from Playing to Idle below.
	/// </summary>
	private Equipments_State equipments_State_tmp;
	
	private PhotonView _PhotonView;
	
	float check_time;
	bool idle_flag = false;
	
	public float idle_time = 30f;	//_________________idle_time
	public float play_time = 180f;	//________________play_time
	public int show_time = 0;
	
	protected void Awake () {
		_PhotonView = this.gameObject.GetComponent<PhotonView>();
	}
	
	void GetOut_Player(){
		Debug.Log ("GetOut_Player===========");

		this.gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
	}
	
	protected void Update () {
		if (_PhotonView.isMine) {
			if (equipments_State == Equipments_State.Idle) {	//turn idle
				
				if (idle_flag == true) {
					check_time += Time.deltaTime;	//time counter
					// Seconds left, truncated: with idle_time 30 and check_time 29.4 the 0.6 left
					// becomes 0, so the ride starts that frame.
					show_time = (int)(idle_time - check_time);
					
					if (show_time <= 0) {
						equipments_State = Equipments_State.Playing;
						check_time = 0;
						show_time = (int)play_time;
						idle_flag = false;
					}
				}
			} 
			else if (equipments_State == Equipments_State.Playing) {	//turn playing
				
				check_time += Time.deltaTime;	//time counter
				show_time = (int)(play_time - check_time);
				
				if (show_time <= 0) {
					equipments_State = Equipments_State.Idle;
					check_time = 0;
					show_time = (int)idle_time;
				}
			}
		}
		
		if (equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle) {
			GetOut_Player ();
		}
		
		equipments_State_tmp = equipments_State;
	}
	
	protected void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		//send data for other player to sync
		if (stream.isWriting){  
			// The write order must match the reads below, field for field.
			stream.SendNext(equipments_State);
			stream.SendNext(check_time);
			stream.SendNext(show_time);
			stream.SendNext(idle_flag);
		}
		//accept data form other player and sync
		else{  
			equipments_State =			(Equipments_State)(int)stream.ReceiveNext();
			check_time =				(float)stream.ReceiveNext();
			show_time =					(int)stream.ReceiveNext();
			idle_flag =					(bool)stream.ReceiveNext();
		}
	}
	
	public void OnTriggerEnter_Teller () {
		if(_PhotonView.isMine){
			if(equipments_State == Equipments_State.Idle && idle_flag == false) {
				idle_flag = true;
			}
		}else{
			_PhotonView.RPC("Net_OnTriggerEnter_Teller",PhotonTargets.MasterClient);
		}
	}
	
	[RPC]
	protected void Net_OnTriggerEnter_Teller () {
		OnTriggerEnter_Teller();
	}
}
