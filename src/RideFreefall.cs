/*
 * Moves a gondel along its local Y axis under network control. After OnTriggerEnter_Teller arms
 * it, the owner counts down an idle wait. It then drives a climb, a timed bobbing phase and a
 * descent, and only the end of the descent returns the ride to Idle. The owner sends the position,
 * phase, state, timer and flag, and other clients ease their gondel toward the received position.
 * Every client detects state changes itself, switching the platform collider, broadcasting GetOut
 * and resetting the gondel.
 */
using UnityEngine;

public class RideFreefall:MonoBehaviour {
	private GameObject gondel;

	/// <summary>
	/// The phase on the owner: 0 is climbing, 1 is bobbing and 2 is descending.
	/// </summary>
	int mode;
	/// <summary>
	/// The angle in radians for the bobbing phase, kept in [0, 2π).
	/// </summary>
	private float sin;
	private float ypos;

	public Equipments_State equipments_State;
	private Equipments_State equipments_State_tmp;

	private PhotonView _PhotonView;

	float check_time;
	bool idle_flag = false;

	public float idle_time = 30f;	//_________________idle_time
	public float play_time = 180f;	//________________play_time
	public int show_time = 0;

	/// <summary>
	/// The last position received from the owner, which Update moves toward on other clients.
	/// </summary>
	Vector3 correctgondelPos = Vector3.zero;

	BoxCollider teller_collider;//プレイヤ乗る込むとき。
	
	void Awake () {
		_PhotonView = this.gameObject.GetComponent<PhotonView>();

		teller_collider = transform.Find ("plattform").gameObject.GetComponent <BoxCollider> ();

		gondel = transform.Find("plattform/mast/gondel").gameObject;
		
		sin = 0f;

	}

	void Init_Freefall(){
		gondel.transform.localPosition = new Vector3(0,0,0);
		sin = 0f;
	}

	void GetOut_Player(){	//プレイヤー仕方画面設定する。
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
						// Play has no countdown here, because the ride ends when the descent does.
						show_time = 0;
						idle_flag = false;
					}
				}
			} 
		}
		
		//teller collider switch!
		if (equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle) {
			teller_collider.isTrigger = true;
			GetOut_Player ();	//カメラ戻る
			
			Init_Freefall();
		} else if (equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing) {
			teller_collider.isTrigger = false;
		}
		
		equipments_State_tmp = equipments_State;
		
		if (equipments_State == Equipments_State.Idle) {
			return;
		}

		if(_PhotonView.isMine){
			//1段階設定します
			if(mode == 0){
				ypos += Time.deltaTime*1f;
				if(ypos>=14){
					mode = 1;
				}
			}
			//2段階設定します
			else if(mode == 1){
				// The angle starts at 0, so this begins at 14 where the climb stopped, then swings
				// between -0.1 and 28.1.
				ypos = Mathf.Sin(sin)*14.1f+14f;
				check_time += Time.deltaTime*1f;
				sin = (sin + Time.deltaTime*1f)%(Mathf.PI*2);
				// With play_time 180, the drop starts at the first frame after 180 s where the
				// angle lies in [0, π], because only there is ypos at least 14. One cycle lasts
				// about 6.3 s.
				if(check_time>=play_time && ypos>=14){
					check_time = 0;
					mode = 2;
				}
			}
			//3段階設定します
			else if(mode == 2){
				ypos -= Time.deltaTime*2f;
				if(ypos<=0){
					mode = 0;
					equipments_State = Equipments_State.Idle;
				}
			}
			
			gondel.transform.localPosition = new Vector3(0,ypos,0);	
		}else{
			// Each frame this closes a share of deltaTime*5 of the remaining gap, for example a
			// tenth at 0.02 s, so the remote gondel trails the owner smoothly.
			gondel.transform.localPosition = Vector3.Lerp (gondel.transform.localPosition,correctgondelPos,Time.deltaTime * 5);
		}	

	}

	/// <summary>
	/// Values are read in the order they are written, so any new field must take the same place on
	/// both sides.
	/// </summary>
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		//send data for other player to sync
		if (stream.isWriting){  
			stream.SendNext(gondel.transform.localPosition);
			stream.SendNext(mode);

			stream.SendNext(equipments_State);
			stream.SendNext(check_time);
			stream.SendNext(show_time);
			stream.SendNext(idle_flag);
		}
		//accept data form other player and sync
		else{  
			correctgondelPos = (Vector3)stream.ReceiveNext();
			mode  =					   (int)stream.ReceiveNext();

			equipments_State =			(Equipments_State)(int)stream.ReceiveNext();
			check_time =				(float)stream.ReceiveNext();
			show_time =					(int)stream.ReceiveNext();
			idle_flag =					(bool)stream.ReceiveNext();
		}
	}


	public void OnTriggerEnter_Teller () {
		Debug.Log ("OnTriggerEnter_Teller==================");
		
		if (_PhotonView.isMine) {
			if (equipments_State == Equipments_State.Idle && idle_flag == false) {
				idle_flag = true;
			}
		} else {
			_PhotonView.RPC ("Net_OnTriggerEnter_Teller", PhotonTargets.MasterClient);
		}
	}
	
	
	void TriggerExit (Collider other) {
		teller_collider.SendMessage ("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
	}

	[RPC]
	void Net_OnTriggerEnter_Teller () {
		OnTriggerEnter_Teller();
		
	}
}
