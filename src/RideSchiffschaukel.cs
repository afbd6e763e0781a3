/*
 * Swings an arm under network control. After OnTriggerEnter_Teller arms the ride, the owner counts
 * down an idle wait and then a play period, and it sends the state, timer and flag to the other
 * clients. Each client reacts to its own copy of the state. When play starts, the platform
 * collider becomes solid. When play ends, the collider becomes a trigger, GetOut is broadcast and
 * the arm's angles are zeroed. During play, each client swings the arm from its own frame time.
 */
using UnityEngine;

public class RideSchiffschaukel:MonoBehaviour {
	private GameObject gondelarm;
	
	/// <summary>
	/// The angle in radians of the swing, kept in [0, 2π).
	/// </summary>
	float gondelarm_sin;
	
	public Equipments_State equipments_State;
	private Equipments_State equipments_State_tmp;
	
	private PhotonView _PhotonView;
	
	float check_time;
	bool idle_flag = false;
	
	public float idle_time = 30f;	//_________________idle_time
	public float play_time = 180f;	//________________play_time
	public int show_time = 0;
	
	Quaternion correctTellerRot = Quaternion.identity;
	
	BoxCollider teller_collider;//プレイヤ乗る込むとき。
	
	void Awake () {
		_PhotonView = this.gameObject.GetComponent<PhotonView>();
		
		teller_collider = transform.Find ("plattform").gameObject.GetComponent <BoxCollider> ();
		
		gondelarm = transform.Find("plattform/staender/gondel_arm").gameObject;
		
		gondelarm_sin = 0;
	}
	
	void Init_Pirate_boat(){
		gondelarm_sin = 0;
		gondelarm.transform.localEulerAngles = new Vector3(0,0,0);
	}
	
	void GetOut_Player(){	//プレイヤー仕方画面設定する。
		this.gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update () {
		if (_PhotonView.isMine) {
			if (equipments_State == Equipments_State.Idle) {	//turn idle
				
				if (idle_flag == true) {
					check_time += Time.deltaTime;	//time counter
					// Truncation makes this reach 0 about a second early, so with idle_time 30
					// play begins once check_time passes 29.
					show_time = (int)(idle_time - check_time);
					
					if (show_time <= 0) {
						equipments_State = Equipments_State.Playing;
						check_time = 0;
						show_time = (int)play_time;
						idle_flag = false;
					}
				}
			} else if (equipments_State == Equipments_State.Playing) {	//turn playing
				
				check_time += Time.deltaTime;	//time counter
				show_time = (int)(play_time - check_time);
				
				if (show_time <= 0) {
					equipments_State = Equipments_State.Idle;
					check_time = 0;
					show_time = (int)idle_time;
				}
			}
		}
		
		//teller collider switch!
		if (equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle) {
			teller_collider.isTrigger = true;
			GetOut_Player ();	//カメラ戻る
			
			Init_Pirate_boat();
		} else if (equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing) {
			teller_collider.isTrigger = false;
		}
		
		equipments_State_tmp = equipments_State;
		
		if (equipments_State == Equipments_State.Idle) {
			return;
		}
		
		// The swing peaks at ±80 degrees about Z, giving 80 at angle π/2 and -80 at 3π/2, with one
		// full swing every 2π ≈ 6.3 s.
		float gondelarm_rot = Mathf.Sin(gondelarm_sin)*80;
		gondelarm_sin = (gondelarm_sin + Time.deltaTime*1) % (Mathf.PI*2);

		gondelarm.transform.localEulerAngles = new Vector3(0,0,gondelarm_rot);
		
	}
	
	/// <summary>
	/// The receiving side must read the four values in the same order they are sent.
	/// </summary>
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		//send data for other player to sync
		if (stream.isWriting){  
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
	
	
	/// <summary>
	/// Only the owner sets the flag, and other clients route the call to the master client.
	/// </summary>
	public void OnTriggerEnter_Teller () {
		Debug.Log ("OnTriggerEnter_Teller==================");
		
		if(_PhotonView.isMine){
			if(equipments_State == Equipments_State.Idle && idle_flag == false) {
				idle_flag = true;
			}
		}else{
			_PhotonView.RPC("Net_OnTriggerEnter_Teller",PhotonTargets.MasterClient);
		}
	}
	
	
	void TriggerExit (Collider other) {
		teller_collider.SendMessage("OnTriggerExit",other,SendMessageOptions.DontRequireReceiver);
	}
	
	[RPC]
	void Net_OnTriggerEnter_Teller () {
		OnTriggerEnter_Teller();
		
	}
}
