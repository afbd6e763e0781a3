/*
 * Swings an arm and spins a gondel under network control. After OnTriggerEnter_Teller arms the
 * ride, the owner counts down an idle wait and then a play period, and it sends the state, timer
 * and flag to the other clients. On every client, a change to Playing makes the platform collider
 * solid. A change back to Idle makes the collider a trigger, broadcasts GetOut and zeroes the arm
 * and gondel. During play, each client animates from its own frame time.
 */
using UnityEngine;

public class RideFrisbee:MonoBehaviour {
	private GameObject arm;
	private GameObject gondel;

	/// <summary>
	/// The angle in radians that drives the arm swing, wrapped to [0, 2π).
	/// </summary>
	float arm_sin;
	private float arm_rot;
	private float gondel_rot;

	public Equipments_State equipments_State;
	private Equipments_State equipments_State_tmp;
	
	private PhotonView _PhotonView;
	
	float check_time;
	bool idle_flag = false;
	
	public float idle_time = 30f;	//_________________idle_time
	public float play_time = 180f;	//________________play_time
	public int show_time = 0;
	
	BoxCollider teller_collider;//プレイヤ乗る込むとき。
	
	void Awake () {
		_PhotonView = this.gameObject.GetComponent<PhotonView>();
		
		teller_collider = transform.Find ("unterbau/plattform").gameObject.GetComponent <BoxCollider> ();
		
		arm = transform.Find("unterbau/plattform/staender/arm").gameObject;
		gondel = arm.transform.Find("gondel").gameObject;
		
		arm_sin = 0;
		gondel_rot = 0;

	}
	
	void Init_Frisbee(){
		arm_sin = 0;
		gondel_rot = 0;
		arm.transform.localEulerAngles = new Vector3(0,0,0);
		gondel.transform.localEulerAngles = new Vector3(0,0,0);
	}
	
	void GetOut_Player(){	//プレイヤー仕方画面設定する。
		Debug.Log ("GetOut_Player===========");

		this.gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update () {
		if (_PhotonView.isMine) {
			if (equipments_State == Equipments_State.Idle) {	//turn idle                                             
				
				if (idle_flag == true) {
					check_time += Time.deltaTime;	//time counter
					show_time = (int)(idle_time - check_time);
					
					if (show_time <= 0) {
						equipments_State = Equipments_State.Playing;
						check_time = 0;
						// Seeds the display with the full play period, for example 180, before the
						// countdown starts in the next frame.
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
		
		//teller collider switch!
		if (equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle) {
			teller_collider.isTrigger = true;
			GetOut_Player ();	//カメラ戻る
			
			Init_Frisbee();
		} else if (equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing) {
			teller_collider.isTrigger = false;
		}
		
		// This is taken after the checks above so that a transition is handled only once.
		equipments_State_tmp = equipments_State;
		
		if (equipments_State == Equipments_State.Idle) {
			return;
		}
		
		// The sine keeps the arm within ±90 degrees about Z. The angle rises by 1 per second, so
		// the arm reaches 90 at about 1.6 s and completes a swing in about 6.3 s.
		arm_rot = Mathf.Sin(arm_sin)*90;
		arm_sin = (arm_sin + Time.deltaTime*1) % (Mathf.PI*2);
		arm.transform.localEulerAngles = new Vector3(0,0,arm_rot);
		
		// The gondel turns 80 degrees per second about Y, so a full turn takes 4.5 s.
		gondel_rot = (gondel_rot + Time.deltaTime*80)%360;
		gondel.transform.localEulerAngles = new Vector3(0,gondel_rot,0);
		
	}
	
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
		if(_PhotonView.isMine){
			// Repeated calls while the flag is already set do not restart the countdown.
			if(equipments_State == Equipments_State.Idle && idle_flag == false) {
				idle_flag = true;
			}
		}else{
			// A client that does not own the view forwards the call to the master client.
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
