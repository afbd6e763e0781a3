using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class RideTopspin : MonoBehaviour {
    private GameObject arme;
    private GameObject gondel;

	private Quaternion correctTellerRot = Quaternion.identity;
	
	private float arm_rot;			// 腕の回転（現在）
	private float gondel_sin;		// ゴンドラの回転サイン

	private int arm_mode;			// 腕の回転モード（0:プログラム制御、1:回転）
	private float arm_timer;		// 腕の停止/回転時間タイマー
	private bool arm_direction;		// 腕の回転方向

    public Equipments_State equipments_State = Equipments_State.Idle;	// 設備の状態
	private Equipments_State equipments_State_tmp;

	public float idle_time = 30f;
	public float play_time = 180f;

	private PhotonView _PhotonView;
	private float check_time;
	private bool idle_flag;

	public int show_time;
	private BoxCollider teller_collider;

	private void Awake() {
		_PhotonView = this.GetComponent<PhotonView>();

		teller_collider = this.transform.Find("plattform").gameObject.GetComponent<BoxCollider>();
		
        arme = this.transform.Find("rotationsarm_achse").gameObject;
        gondel = arme.transform.Find("gondel").gameObject;

		arm_direction = true;
		arm_mode = 0;
		arm_timer = 0f;
		arm_rot = 0f;
		gondel_sin = 0f;
	}

	private void Init_Topspin() {
		arm_direction = true;
		arm_mode = 0;
		arm_timer = 0f;
		arm_rot = 0f;
		gondel_sin = 0f;
		
		arme.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		gondel.transform.localEulerAngles = new Vector3(0f, -4.514978f, 0f);
	}

	private void GetOut_Player() {
		this.gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
	}

    private void Update() {
		// ローカル値
		if (_PhotonView.isMine) {
			if (equipments_State == Equipments_State.Idle) {
				if (idle_flag) {
					check_time += Time.deltaTime;
					show_time = (int)(idle_time - check_time);
					if (show_time <= 0) {
						equipments_State = Equipments_State.Playing;
						check_time = 0;
						show_time = (int)play_time;
						idle_flag = false;
					}
				}
			} else if(equipments_State == Equipments_State.Playing) {
				check_time += Time.deltaTime;
				show_time = (int)(play_time - check_time);
				if (show_time <= 0) {
					equipments_State = Equipments_State.Idle;
					check_time = 0;
					show_time = (int)idle_time;
				}
			}
		}

		// 終了
		if (equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle) {
			teller_collider.isTrigger = true;

			GetOut_Player();
			Init_Topspin();
		} else if (equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing) {
			teller_collider.isTrigger = false;
		}
		equipments_State_tmp = equipments_State;

		if (equipments_State == Equipments_State.Idle) {
			return;
		}

		// 腕の回転
		// プログラム制御
		if (arm_mode == 0) {
			arm_timer -= Time.deltaTime * 1.0f;
			if (arm_timer < 0f) {
				arm_timer = UnityEngine.Random.Range(16f, 32f);
				arm_mode = 1;
				arm_direction = !arm_direction;
			}
		// 回転
		} else {
			arm_timer -= Time.deltaTime * 1.0f;
			if (arm_timer < 0f) {
				arm_timer = UnityEngine.Random.Range(2f, 5f);
				arm_mode = 0;
			// 回転
			} else if (arm_direction) {
				arm_rot += Time.deltaTime * 60f;
			// 逆回転
			} else {
				arm_rot -= Time.deltaTime * 60f;
			}
		}

		arme.transform.localEulerAngles = new Vector3(arm_rot, 0f, 0f);

		// ゴンドラの回転
		float rotE = Mathf.Sin(gondel_sin) * 45f;
		gondel.transform.localEulerAngles = new Vector3(-arm_rot + rotE, 0f, 0f);
		
		gondel_sin += 5f * Time.deltaTime % 360f;
    }

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext(equipments_State);
			stream.SendNext(check_time);
			stream.SendNext(show_time);
			stream.SendNext(idle_flag);
		} else {
			equipments_State = (Equipments_State)stream.ReceiveNext();
			check_time = (float)stream.ReceiveNext();
			show_time = (int)stream.ReceiveNext();
			idle_flag = (bool)stream.ReceiveNext();
		}
	}

	public void OnTriggerEnter_Teller() {
		Debug.Log("OnTriggerEnter_Teller==================");

		if (_PhotonView.isMine) {
			if (equipments_State == Equipments_State.Idle && !idle_flag) {
				idle_flag = true;
			}
		// サーバーへ転送
		} else {
			_PhotonView.RPC("Net_OnTriggerEnter_Teller", PhotonTargets.MasterClient);
		}
	}

	void TriggerExit(Collider other) {
		teller_collider.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
	}
	
	[RPC] private void Net_OnTriggerEnter_Teller() {
		OnTriggerEnter_Teller();
	}
}
