/*
 * Runs a networked ride whose owning client handles the timing. Once OnTriggerEnter_Teller arms
 * the ride, the owner counts down an idle wait and then a play period, and it streams the state,
 * timer and flag to the other clients. Every client compares the state with its value from the
 * last frame. When play starts, the platform collider becomes solid. When play ends, the collider
 * becomes a trigger again, GetOut is broadcast and the three joints are zeroed. During play, each
 * client turns the joints from its own frame time, and the angles are never sent.
 */
using UnityEngine;

public class RideFlyingCircus:MonoBehaviour {
	private GameObject arm1;
	private GameObject arm2;
	private GameObject gondel;

	private float arm1_rot;
	private float arm2_rot;
	private float gondel_rot;

	public Equipments_State equipments_State;
	/// <summary>
	/// The state from the last frame, which Update compares with the current state to catch
	/// transitions on every client.
	/// </summary>
	private Equipments_State equipments_State_tmp;

	private PhotonView _PhotonView;

	/// <summary>
	/// Seconds counted toward idle_time or play_time on the owner, reset to 0 at each switch.
	/// </summary>
	float check_time;
	/// <summary>
	/// The idle countdown only advances while this is true, and it is cleared when play begins.
	/// </summary>
	bool idle_flag = false;

	public float idle_time = 30f;	//_________________idle_time
	public float play_time = 180f;	//________________play_time
	public int show_time = 0;

	Quaternion correctTellerRot = Quaternion.identity;

	BoxCollider teller_collider;//プレイヤ乗る込むとき。

	void Awake () {
		_PhotonView = this.gameObject.GetComponent<PhotonView>();

		teller_collider = transform.Find ("plattform").gameObject.GetComponent <BoxCollider> ();
		
		arm1 = transform.Find("plattform/staender/arm1").gameObject;
		arm2 = arm1.transform.Find("arm2").gameObject;
		gondel = arm2.transform.Find("gondel").gameObject;

		arm1_rot = 0;
		arm2_rot = 0;
		gondel_rot = 0;
	}

	void Init_FlyingCircus(){
		arm1_rot = 0;
		arm2_rot = 0;
		gondel_rot = 0;
		arm1.transform.localEulerAngles = new Vector3(0,0,0);
		arm2.transform.localEulerAngles = new Vector3(0,0,0);
		gondel.transform.localEulerAngles = new Vector3(0,0,0);
	}

	void GetOut_Player(){	//プレイヤー仕方画面設定する。
		this.gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
	}

	void Update () {
		if (_PhotonView.isMine) {
			if(equipments_State == Equipments_State.Idle){	//turn idle
				
				if(idle_flag == true){
					check_time += Time.deltaTime;	//time counter
					// The cast truncates, so with idle_time 30 the value hits 0 once check_time
					// passes 29, for example 29.2 gives 0.8 and then 0.
					show_time = (int)(idle_time - check_time);

					if(show_time <= 0){
						equipments_State = Equipments_State.Playing;
						check_time = 0;
						show_time = (int)play_time;
						idle_flag = false;
					}
				}
			}else if(equipments_State == Equipments_State.Playing){	//turn playing
				
				check_time += Time.deltaTime;	//time counter
				show_time = (int)(play_time - check_time);

				if(show_time <= 0){
					equipments_State = Equipments_State.Idle;
					check_time = 0;
					show_time = (int)idle_time;
				}
			}
		}
		
		//teller collider switch!
		if(equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle) {
			teller_collider.isTrigger = true;
			GetOut_Player();	//カメラ戻る
			
			Init_FlyingCircus();
		}else if(equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing) {
			teller_collider.isTrigger = false;
		}

		// This is stored after the checks so that each transition is acted on only once, in the
		// first frame it is seen.
		equipments_State_tmp = equipments_State;

		if(equipments_State == Equipments_State.Idle){
			return;
		}
		
		arm1_rot = (arm1_rot + Time.deltaTime*40)%360;
		arm1.transform.localEulerAngles = new Vector3(0,0,arm1_rot);

		// C#'s % keeps the sign of the left operand, so this angle runs from 0 down toward -360
		// and wraps there.
		arm2_rot = (arm2_rot - Time.deltaTime*80)%360;
		arm2.transform.localEulerAngles = new Vector3(0,0,arm2_rot);

		gondel_rot = (gondel_rot + Time.deltaTime*110)%360;
		gondel.transform.localEulerAngles = new Vector3(0,gondel_rot,0);

	}

	/// <summary>
	/// Reading must follow the same order as writing: state, timer, shown seconds, flag.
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


	public void OnTriggerEnter_Teller () {
		Debug.Log ("OnTriggerEnter_Teller==================");

		if(_PhotonView.isMine){
			// Only the first call while idle arms the countdown, and later calls leave the running
			// timer alone.
			if(equipments_State == Equipments_State.Idle && idle_flag == false) {
				idle_flag = true;
			}
		}else{
			// A client that does not own the view asks the master client to run this method
			// through the RPC below.
			_PhotonView.RPC("Net_OnTriggerEnter_Teller",PhotonTargets.MasterClient);
		}
	}


	void TriggerExit (Collider other) {
		// Passes the exiting collider on to the platform object's OnTriggerExit handlers, and a
		// missing receiver raises no error.
		teller_collider.SendMessage("OnTriggerExit",other,SendMessageOptions.DontRequireReceiver);
	}

	[RPC]
	void Net_OnTriggerEnter_Teller () {
		OnTriggerEnter_Teller();
		
	}
}
