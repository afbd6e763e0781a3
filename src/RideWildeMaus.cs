using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class RideWildeMaus : MonoBehaviour {
    private Vector3 correctBootPos = Vector3.zero;
	private Quaternion correctBootRot = Quaternion.identity;
    private Vector3 correctBootPos2 = Vector3.zero;
	private Quaternion correctBootRot2 = Quaternion.identity;
    private Vector3 correctBootPos3 = Vector3.zero;
	private Quaternion correctBootRot3 = Quaternion.identity;

    private GameObject boot_01;
    private GameObject boot_02;
    private GameObject boot_03;
    private Animation boot_01_anim;
    private Animation boot_02_anim;
    private Animation boot_03_anim;
    private GameObject boot_01_boot;
    private BoxCollider[] boot_01_boot_chair;
    private GameObject boot_02_boot;
    private BoxCollider[] boot_02_boot_chair;
    private GameObject boot_03_boot;
    private BoxCollider[] boot_03_boot_chair;

	public float idle_time = 3.0f;
	private PhotonView _PhotonView;
	private float boot_01_anim_time;
	private bool _PhotonView_change_flag;


	// 状態
	public Equipments_State[] equipments_State;
	public Equipments_State[] equipments_State_tmp;
	private float[] check_time;
	private bool first_flag;
	private float animation_length;

	void Awake() {
		_PhotonView = this.GetComponent<PhotonView>();

		// オブジェクト取得
        boot_01 = this.transform.Find("wilde_maus_wagen1").gameObject;
        boot_02 = this.transform.Find("wilde_maus_wagen2").gameObject;
        boot_03 = this.transform.Find("wilde_maus_wagen3").gameObject;
        boot_01_anim = boot_01.GetComponent<Animation>();
        boot_02_anim = boot_02.GetComponent<Animation>();
        boot_03_anim = boot_03.GetComponent<Animation>();

		boot_01_boot = boot_01.transform.Find("wagen").gameObject;
		boot_01_boot_chair = new BoxCollider[4];
		boot_01_boot_chair = boot_01_boot.GetComponentsInChildren<BoxCollider>();

		boot_02_boot = boot_02.transform.Find("wagen").gameObject;
		boot_02_boot_chair = new BoxCollider[4];
		boot_02_boot_chair = boot_02_boot.GetComponentsInChildren<BoxCollider>();

		boot_03_boot = boot_03.transform.Find("wagen").gameObject;
		boot_03_boot_chair = new BoxCollider[4];
		boot_03_boot_chair = boot_03_boot.GetComponentsInChildren<BoxCollider>();

		// 車両ごとの状態
		equipments_State = new Equipments_State[3];
		equipments_State_tmp = new Equipments_State[3];
		check_time = new float[3];

		// サーバーとクライアントの初期化内容を変更
		if (_PhotonView.isMine) {

			// _PhotonView_Changeで同期
			_PhotonView_change_flag = true;
			boot_01_anim.CrossFade("fahren_loop");
			boot_02_anim["fahren_loop"].time = 30;
			boot_02_anim.CrossFade("fahren_loop");
			boot_03_anim["fahren_loop"].time = 60;
			boot_03_anim.CrossFade("fahren_loop");

			// _PhotonView_Changeで同期
			equipments_State[0] = Equipments_State.Playing;
			equipments_State[1] = Equipments_State.Playing;
			equipments_State[2] = Equipments_State.Playing;
		}

		animation_length = boot_01_anim["fahren_loop"].length;
	}

	private void GetOut_Player(GameObject _gameObject) {
		_gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update () {
		// 通常
		if (_PhotonView.isMine) {
			if (_PhotonView_change_flag == false) {
				_PhotonView_change_flag = true;

				// 進軸中のアニメーション更新
				boot_01_anim["fahren_loop"].time = boot_01_anim_time;
				if (equipments_State[0] == Equipments_State.Playing) {
					boot_01_anim.CrossFade("fahren_loop");
				}

				float ANIM_TIME = boot_01_anim_time + 30;
				if (ANIM_TIME > animation_length) {
					ANIM_TIME -= animation_length;
				}
				boot_02_anim["fahren_loop"].time = ANIM_TIME;
				if (equipments_State[1] == Equipments_State.Playing) {
					boot_02_anim.CrossFade("fahren_loop");
				}

				ANIM_TIME = boot_01_anim_time + 60;
				if (ANIM_TIME > animation_length) {
					ANIM_TIME -= animation_length;
				}
				boot_03_anim["fahren_loop"].time = ANIM_TIME;
				if (equipments_State[2] == Equipments_State.Playing) {
					boot_03_anim.CrossFade("fahren_loop");
				}
			}
		}

		// 送信用にアニメーションの時間を保持
		if (_PhotonView.isMine) {
			boot_01_anim_time = boot_01_anim["fahren_loop"].time;
		}

		// マスター→他プレイヤー → 他プレイヤー側で同期受信
		if (_PhotonView.isMine == false) {
			boot_01_boot.transform.position = Vector3.Lerp(boot_01_boot.transform.position, correctBootPos, Time.deltaTime * 5);
			boot_01_boot.transform.rotation = Quaternion.Lerp(boot_01_boot.transform.rotation, correctBootRot, Time.deltaTime * 5);
			boot_02_boot.transform.position = Vector3.Lerp(boot_02_boot.transform.position, correctBootPos2, Time.deltaTime * 5);
			boot_02_boot.transform.rotation = Quaternion.Lerp(boot_02_boot.transform.rotation, correctBootRot2, Time.deltaTime * 5);
			boot_03_boot.transform.position = Vector3.Lerp(boot_03_boot.transform.position, correctBootPos3, Time.deltaTime * 5);
			boot_03_boot.transform.rotation = Quaternion.Lerp(boot_03_boot.transform.rotation, correctBootRot3, Time.deltaTime * 5);
		}



		if (_PhotonView.isMine) {
			if (equipments_State[0] == Equipments_State.Idle) {
				check_time[0] += Time.deltaTime;
				if (check_time[0] >= idle_time) {
					equipments_State[0] = Equipments_State.Playing;
					check_time[0] = 0;

					boot_01_anim.CrossFade("fahren_loop");
				}
			} else if (equipments_State[0] == Equipments_State.Playing) {
				if (boot_01_anim.IsPlaying("fahren_loop") == false) {
					equipments_State[0] = Equipments_State.Idle;

				}
			}
		}

		// 終了
		if (equipments_State_tmp[0] == Equipments_State.Playing && equipments_State[0] == Equipments_State.Idle) {
			GetOut_Player(boot_01_boot);
		}
		equipments_State_tmp[0] = equipments_State[0];

		if (_PhotonView.isMine) {
			if (equipments_State[1] == Equipments_State.Idle) {
				check_time[1] += Time.deltaTime;
				if (check_time[1] >= idle_time) {
					equipments_State[1] = Equipments_State.Playing;
					check_time[1] = 0;

					boot_02_anim.CrossFade("fahren_loop");
				}
			} else if (equipments_State[1] == Equipments_State.Playing) {
				if (boot_02_anim.IsPlaying("fahren_loop") == false) {
					equipments_State[1] = Equipments_State.Idle;

				}
			}
		}

		// 終了
		if (equipments_State_tmp[1] == Equipments_State.Playing && equipments_State[1] == Equipments_State.Idle) {
			GetOut_Player(boot_02_boot);
		}
		equipments_State_tmp[1] = equipments_State[1];

		if (_PhotonView.isMine) {
			if (equipments_State[2] == Equipments_State.Idle) {
				check_time[2] += Time.deltaTime;
				if (check_time[2] >= idle_time) {
					equipments_State[2] = Equipments_State.Playing;
					check_time[2] = 0;

					boot_03_anim.CrossFade("fahren_loop");
				}
			} else if (equipments_State[2] == Equipments_State.Playing) {
				if (boot_03_anim.IsPlaying("fahren_loop") == false) {
					equipments_State[2] = Equipments_State.Idle;

				}
			}
		}

		// 終了
		if (equipments_State_tmp[2] == Equipments_State.Playing && equipments_State[2] == Equipments_State.Idle) {
			GetOut_Player(boot_03_boot);
		}
		equipments_State_tmp[2] = equipments_State[2];
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {
			stream.SendNext(boot_01_boot.transform.position);
			stream.SendNext(boot_01_boot.transform.rotation);
			stream.SendNext(boot_01_anim_time);
			stream.SendNext(equipments_State[0]);
			stream.SendNext(check_time[0]);
			stream.SendNext(boot_02_boot.transform.position);
			stream.SendNext(boot_02_boot.transform.rotation);
			stream.SendNext(equipments_State[1]);
			stream.SendNext(check_time[1]);
			stream.SendNext(boot_03_boot.transform.position);
			stream.SendNext(boot_03_boot.transform.rotation);
			stream.SendNext(equipments_State[2]);
			stream.SendNext(check_time[2]);
		} else {
			correctBootPos = (Vector3)stream.ReceiveNext();
			correctBootRot = (Quaternion)stream.ReceiveNext();
			boot_01_anim_time = (float)stream.ReceiveNext();
			equipments_State[0] = (Equipments_State)stream.ReceiveNext();
			check_time[0] = (float)stream.ReceiveNext();
			correctBootPos2 = (Vector3)stream.ReceiveNext();
			correctBootRot2 = (Quaternion)stream.ReceiveNext();
			equipments_State[1] = (Equipments_State)stream.ReceiveNext();
			check_time[1] = (float)stream.ReceiveNext();
			correctBootPos3 = (Vector3)stream.ReceiveNext();
			correctBootRot3 = (Quaternion)stream.ReceiveNext();
			equipments_State[2] = (Equipments_State)stream.ReceiveNext();
			check_time[2] = (float)stream.ReceiveNext();

			// 初回はとりあえず遅延無視
			if (first_flag == false) {
				first_flag = true;
				boot_01_boot.transform.position = correctBootPos;
				boot_01_boot.transform.rotation = correctBootRot;
				boot_02_boot.transform.position = correctBootPos2;
				boot_02_boot.transform.rotation = correctBootRot2;
				boot_03_boot.transform.position = correctBootPos3;
				boot_03_boot.transform.rotation = correctBootRot3;
			}
		}
	}
}
