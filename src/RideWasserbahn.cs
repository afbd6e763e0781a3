/*
 * Runs five looping boats on one ride, keeps them in step over Photon, and lets riders sit in each
 * boat only while it is stopped. Awake finds each boat, its "fahren" animation and the seat
 * colliders under its "wasserbahn [boot]" child. On the owning client, Update moves each boat
 * between Idle and Playing: a boat plays once, rests for idle_time seconds, then plays again.
 * OnPhotonSerializeView sends boat poses, states, timers and the first boat's animation time to
 * other clients. Those clients ease their boats toward the received poses. On every client, a boat
 * that goes from Playing to Idle releases its riders and opens its seats again, and a playing boat
 * keeps its seats closed.
 */
using UnityEngine;

/// <summary>
/// The same pattern is written out five times, once per boat, so any change to one boat's handling
/// has to be repeated for the other four.
/// </summary>
public class RideWasserbahn : MonoBehaviour
{
	/// <summary>
	/// Root object of each boat, found by name in Awake; it holds the Animation that drives the
	/// boat along the track.
	/// </summary>
	GameObject boot_01;
	GameObject boot_02;
	GameObject boot_03;
	GameObject boot_04;
	GameObject boot_05;
	
	Animation boot_01_anim;	
	Animation boot_02_anim;	
	Animation boot_03_anim;	
	Animation boot_04_anim;	
	Animation boot_05_anim;	

	/// <summary>
	/// Seat colliders of the first boat's "wasserbahn [boot]" child; Awake replaces the two-element
	/// array with whatever BoxColliders GetComponentsInChildren returns, so the seat count follows
	/// the model.
	/// </summary>
	GameObject boot_01_boot;
	BoxCollider[] boot_01_boot_chair = new BoxCollider[2];
	
	GameObject boot_02_boot;
	BoxCollider[] boot_02_boot_chair = new BoxCollider[2];
	
	GameObject boot_03_boot;
	BoxCollider[] boot_03_boot_chair = new BoxCollider[2];
	
	GameObject boot_04_boot;
	BoxCollider[] boot_04_boot_chair = new BoxCollider[2];
	
	GameObject boot_05_boot;
	BoxCollider[] boot_05_boot_chair = new BoxCollider[2];

	PhotonView _PhotonView;
	/// <summary>
	/// Playback time of boat 1's "fahren" clip: the owner records it every frame, and other clients
	/// receive it; it is the reference time used to line the boats up again when ownership arrives
	/// after Awake.
	/// </summary>
	float boot_01_anim_time = 0;

	/// <summary>
	/// Becomes true once this client has started the boat animations as owner, either in Awake or
	/// on the first owned Update, so the start-up timing is applied only once.
	/// </summary>
	bool _PhotonView_change_flag = false;

	#region protect PhotonView Data

	/// <summary>
	/// Latest pose of each boat received from the owner; non-owning clients ease their boats toward
	/// these values in Update.
	/// </summary>
	Vector3 correctBootPos = Vector3.zero;
    Quaternion correctBootRot = Quaternion.identity;
	
	Vector3 correctBootPos2 = Vector3.zero;
    Quaternion correctBootRot2 = Quaternion.identity;
	
	Vector3 correctBootPos3 = Vector3.zero;
    Quaternion correctBootRot3 = Quaternion.identity;
	
	Vector3 correctBootPos4 = Vector3.zero;
    Quaternion correctBootRot4 = Quaternion.identity;
	
	Vector3 correctBootPos5 = Vector3.zero;
    Quaternion correctBootRot5 = Quaternion.identity;

	/// <summary>
	/// One state per boat, indexed 0 to 4 in boot_01 to boot_05 order; the owner sets it and other
	/// clients receive it.
	/// </summary>
	public Equipments_State[] equipments_State;	
	/// <summary>
	/// Each boat's state from the previous frame, kept so that Update can spot the single frame in
	/// which a boat goes from Playing to Idle.
	/// </summary>
	Equipments_State[] equipments_State_tmp;
	
	/// <summary>
	/// Seconds each boat has been Idle on the owner; it is reset to 0 when the boat starts again.
	/// </summary>
	float[] check_time;
	/// <summary>
	/// Rest time in seconds before an idle boat starts its next run.
	/// </summary>
	public float idle_time = 3.0f;
	#endregion
	
	// プレイヤーデータを受信したか
	bool first_flag = false;


    /// <summary>
    /// Must run before the first Update or network message, because both use the references and
    /// arrays set up here.
    /// </summary>
    void Awake()
    {
		_PhotonView = GetComponent<PhotonView>();

		boot_01 = transform.Find("wasserbahn_boot1").gameObject;	
		boot_02 = transform.Find("wasserbahn_boot2").gameObject;	
		boot_03 = transform.Find("wasserbahn_boot3").gameObject;	                                         
		boot_04 = transform.Find("wasserbahn_boot4").gameObject;	
		boot_05 = transform.Find("wasserbahn_boot5").gameObject;	
		
		
		boot_01_anim = boot_01.GetComponent<Animation>();	
		boot_02_anim = boot_02.GetComponent<Animation>();
		boot_03_anim = boot_03.GetComponent<Animation>();
		boot_04_anim = boot_04.GetComponent<Animation>();
		boot_05_anim = boot_05.GetComponent<Animation>();

		boot_01_boot = boot_01.transform.Find("wasserbahn [boot]").gameObject;
		boot_01_boot_chair = boot_01_boot.GetComponentsInChildren<BoxCollider>();
		
		boot_02_boot = boot_02.transform.Find("wasserbahn [boot]").gameObject;
		boot_02_boot_chair = boot_02_boot.GetComponentsInChildren<BoxCollider>();

		boot_03_boot = boot_03.transform.Find("wasserbahn [boot]").gameObject;
		boot_03_boot_chair = boot_03_boot.GetComponentsInChildren<BoxCollider>();

		boot_04_boot = boot_04.transform.Find("wasserbahn [boot]").gameObject;
		boot_04_boot_chair = boot_04_boot.GetComponentsInChildren<BoxCollider>();

		boot_05_boot = boot_05.transform.Find("wasserbahn [boot]").gameObject;
		boot_05_boot_chair = boot_05_boot.GetComponentsInChildren<BoxCollider>();

        // Five slots, one per boat; until the owner changes them or a network update arrives they
        // hold the enum's default value.
        equipments_State = new Equipments_State[5];	
		equipments_State_tmp = new Equipments_State[5];
		
		check_time = new float[5];

		// Photon通信で相手のアニメーションを設定
		if(_PhotonView.isMine) {
			_PhotonView_change_flag = true;
	  	    
			boot_01_anim.CrossFade("fahren");
	  		
	  	    boot_02_anim["fahren"].time = 10;
	  	    boot_02_anim.CrossFade("fahren");
			
	  	    boot_03_anim["fahren"].time = 20;
	  	    boot_03_anim.CrossFade("fahren");
			
	  	    boot_04_anim["fahren"].time = 30;
	  	    boot_04_anim.CrossFade("fahren");
			
	  	    boot_05_anim["fahren"].time = 40;
	  	    boot_05_anim.CrossFade("fahren");
			
	  		equipments_State[0] = Equipments_State.Playing;
	  		equipments_State[1] = Equipments_State.Playing;
	  		equipments_State[2] = Equipments_State.Playing;
	  		equipments_State[3] = Equipments_State.Playing;
	  		equipments_State[4] = Equipments_State.Playing;
		}
		
		// Clip length taken from boat 1 and used in Update to wrap offset times; the five clips
		// are treated as having this same length.
		animation_length = boot_01_anim["fahren"].length;	
    }
    private float animation_length;
	
	/// <summary>
	/// Sends "GetOut" to the boat and all of its children; DontRequireReceiver means an empty boat
	/// raises no error.
	/// </summary>
	void GetOut_Player(GameObject _gameObject) {
		_gameObject.BroadcastMessage("GetOut",  SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// For each boat, in order: the owner advances its state, then every client compares the state
	/// with last frame's copy to release riders, and then the seats are closed if the boat is
	/// playing.
	/// </summary>
	void Update () {
		// Photon通信で相手のアニメーションの時間を設定
		if(_PhotonView.isMine&&!_PhotonView_change_flag) {
			_PhotonView_change_flag = true;
			
			boot_01_anim["fahren"].time = boot_01_anim_time;
			boot_01_anim.CrossFade("fahren");
			
            // Wraps once past the clip end: with a length of 45 and boat 1 at 20, boat 4 gets 20 +
            // 30 = 50, then 50 - 45 = 5.
            float _time = boot_01_anim_time + 10;
			if(_time>animation_length) {
				_time -= animation_length;
			}
            boot_02_anim["fahren"].time = _time;
            boot_02_anim.CrossFade("fahren");
			
            _time = boot_01_anim_time + 20;
			if(_time>animation_length) {
				_time -= animation_length;
			}
            boot_03_anim["fahren"].time = _time;
            boot_03_anim.CrossFade("fahren");
			
            _time = boot_01_anim_time + 30;
			if(_time>animation_length) {
				_time -= animation_length;
			}
            boot_04_anim["fahren"].time = _time;
            boot_04_anim.CrossFade("fahren");
			
            _time = boot_01_anim_time + 40;
			if(_time>animation_length) {
				_time -= animation_length;
			}
            boot_05_anim["fahren"].time = _time;
            boot_05_anim.CrossFade("fahren");
		}
		
		// Recorded after the resync block so that the resync uses the time received from the
		// previous owner, not the local clip's own time.
		if(_PhotonView.isMine) {
			boot_01_anim_time = boot_01_anim["fahren"].time;
		}

		
		// 相手の位置を補完
		if(!_PhotonView.isMine) {
	        boot_01_boot.transform.position = Vector3.Lerp(boot_01_boot.transform.position, correctBootPos, Time.deltaTime * 5);
	        boot_01_boot.transform.rotation = Quaternion.Lerp(boot_01_boot.transform.rotation, correctBootRot, Time.deltaTime * 5);
			
	        boot_02_boot.transform.position = Vector3.Lerp(boot_02_boot.transform.position, correctBootPos2, Time.deltaTime * 5);
	        boot_02_boot.transform.rotation = Quaternion.Lerp(boot_02_boot.transform.rotation, correctBootRot2, Time.deltaTime * 5);
			
	        boot_03_boot.transform.position = Vector3.Lerp(boot_03_boot.transform.position, correctBootPos3, Time.deltaTime * 5);
	        boot_03_boot.transform.rotation = Quaternion.Lerp(boot_03_boot.transform.rotation, correctBootRot3, Time.deltaTime * 5);
			
	        boot_04_boot.transform.position = Vector3.Lerp(boot_04_boot.transform.position, correctBootPos4, Time.deltaTime * 5);
	        boot_04_boot.transform.rotation = Quaternion.Lerp(boot_04_boot.transform.rotation, correctBootRot4, Time.deltaTime * 5);
			
	        boot_05_boot.transform.position = Vector3.Lerp(boot_05_boot.transform.position, correctBootPos5, Time.deltaTime * 5);
	        boot_05_boot.transform.rotation = Quaternion.Lerp(boot_05_boot.transform.rotation, correctBootRot5, Time.deltaTime * 5);
		}
		
		
		
		if(_PhotonView.isMine) {
			// 状態取得
			if(equipments_State[0]==Equipments_State.Idle) {
				check_time[0] += Time.deltaTime;
				
				if(check_time[0]>=idle_time) {
					equipments_State[0] = Equipments_State.Playing;
					check_time[0] = 0;
	
					boot_01_anim.CrossFade("fahren");
				}
			}
			else if(equipments_State[0]==Equipments_State.Playing) {
				// アニメーションが終わったら　見送り状態
				if(!boot_01_anim.IsPlaying("fahren")) {
					equipments_State[0] = Equipments_State.Idle;
				}
			}
		}

		// True only on the frame in which the boat becomes Idle. This runs on every client, so
		// remote clients also release riders when a received state changes.
		if(equipments_State_tmp[0]==Equipments_State.Playing&&equipments_State[0]==Equipments_State.Idle) {
			GetOut_Player (boot_01_boot);
			foreach(BoxCollider _BoxCollider in boot_01_boot_chair)
			{
				_BoxCollider.enabled = true;
			}
		}
		// Saved after the check and before the next frame, so the Playing-to-Idle change is seen
		// exactly once.
		equipments_State_tmp[0] = equipments_State[0];
		
		// Runs every frame while the boat plays, which keeps the seats closed even on clients
		// whose state came from the network.
		if(equipments_State[0]==Equipments_State.Playing) {
			foreach(BoxCollider _BoxCollider in boot_01_boot_chair)
			{
				_BoxCollider.enabled = false;
			}
		}
		
		// Same steps as for boat 1, for boot_02 at index 1.
		if(_PhotonView.isMine) {
			// 状態取得
			if(equipments_State[1]==Equipments_State.Idle) {
				check_time[1] += Time.deltaTime;
				
				if(check_time[1]>=idle_time) {
					equipments_State[1] = Equipments_State.Playing;
					check_time[1] = 0;
	
					boot_02_anim.CrossFade("fahren");
				}
			}
			else if(equipments_State[1]==Equipments_State.Playing) {
				// アニメーションが終わったら　見送り状態
				if(!boot_02_anim.IsPlaying("fahren")) {
					equipments_State[1] = Equipments_State.Idle;
				}
			}
		}
		
		if(equipments_State_tmp[1]==Equipments_State.Playing&&equipments_State[1]==Equipments_State.Idle) {
			GetOut_Player (boot_02_boot);
			foreach(BoxCollider _BoxCollider in boot_02_boot_chair)
			{
				_BoxCollider.enabled = true;
			}
		}
		equipments_State_tmp[1] = equipments_State[1];
		
		if(equipments_State[1]==Equipments_State.Playing) {
			foreach(BoxCollider _BoxCollider in boot_02_boot_chair)
			{
				_BoxCollider.enabled = false;
			}
		}		
		
		if(_PhotonView.isMine) {
			// 状態取得
			if(equipments_State[2]==Equipments_State.Idle) {
				check_time[2] += Time.deltaTime;
				
				if(check_time[2]>=idle_time) {
					equipments_State[2] = Equipments_State.Playing;
					check_time[2] = 0;
	
					boot_03_anim.CrossFade("fahren");
				}
			}
			else if(equipments_State[2]==Equipments_State.Playing) {
				// アニメーションが終わったら　見送り状態
				if(!boot_03_anim.IsPlaying("fahren")) {
					equipments_State[2] = Equipments_State.Idle;
				}
			}
		}
		
		if(equipments_State_tmp[2]==Equipments_State.Playing&&equipments_State[2]==Equipments_State.Idle) {
			GetOut_Player (boot_03_boot);
			foreach(BoxCollider _BoxCollider in boot_03_boot_chair)
			{
				_BoxCollider.enabled = true;
			}
		}
		equipments_State_tmp[2] = equipments_State[2];
		
		if(equipments_State[2]==Equipments_State.Playing) {
			foreach(BoxCollider _BoxCollider in boot_03_boot_chair)
			{
				_BoxCollider.enabled = false;
			}
		}
		
		
		if(_PhotonView.isMine) {
			// 状態取得
			if(equipments_State[3]==Equipments_State.Idle) {
				check_time[3] += Time.deltaTime;
				
				if(check_time[3]>=idle_time) {
					equipments_State[3] = Equipments_State.Playing;
					check_time[3] = 0;
	
					boot_04_anim.CrossFade("fahren");
				}
			}
			else if(equipments_State[3]==Equipments_State.Playing) {
				// アニメーションが終わったら　見送り状態
				if(!boot_04_anim.IsPlaying("fahren")) {
					equipments_State[3] = Equipments_State.Idle;
				}
			}
		}

		if(equipments_State_tmp[3]==Equipments_State.Playing&&equipments_State[3]==Equipments_State.Idle) {
			GetOut_Player (boot_04_boot);
			foreach(BoxCollider _BoxCollider in boot_04_boot_chair)
			{
				_BoxCollider.enabled = true;
			}
		}
		equipments_State_tmp[3] = equipments_State[3];
		
		if(equipments_State[3]==Equipments_State.Playing) {
			foreach(BoxCollider _BoxCollider in boot_04_boot_chair)
			{
				_BoxCollider.enabled = false;
			}
		}		
		
		if(_PhotonView.isMine) {
			// 状態取得
			if(equipments_State[4]==Equipments_State.Idle) {
				check_time[4] += Time.deltaTime;
				
				if(check_time[4]>=idle_time) {
					equipments_State[4] = Equipments_State.Playing;
					check_time[4] = 0;
	
					boot_05_anim.CrossFade("fahren");
				}
			}
			else if(equipments_State[4]==Equipments_State.Playing) {
				// アニメーションが終わったら　見送り状態
				if(!boot_05_anim.IsPlaying("fahren")) {
					equipments_State[4] = Equipments_State.Idle;
				}
			}
		}

		if(equipments_State_tmp[4]==Equipments_State.Playing&&equipments_State[4]==Equipments_State.Idle) {
			GetOut_Player (boot_05_boot);
			foreach(BoxCollider _BoxCollider in boot_05_boot_chair)
			{
				_BoxCollider.enabled = true;
			}
		}
		equipments_State_tmp[4] = equipments_State[4];
		
		if(equipments_State[4]==Equipments_State.Playing) {
			foreach(BoxCollider _BoxCollider in boot_05_boot_chair)
			{
				_BoxCollider.enabled = false;
			}
		}				
	}
	
	/// <summary>
	/// Photon calls this on a regular schedule; the owner writes and the other clients read.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// The read branch below takes values in exactly this order: pose, boat-1 time, then state
		// and timer for boat 1, followed by pose, state and timer for boats 2 to 5. Any change to
		// one branch must be made in the other as well.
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
			
         	stream.SendNext(boot_04_boot.transform.position);
         	stream.SendNext(boot_04_boot.transform.rotation);
			
			stream.SendNext(equipments_State[3]);
			stream.SendNext(check_time[3]);
			
         	stream.SendNext(boot_05_boot.transform.position);
         	stream.SendNext(boot_05_boot.transform.rotation);
			
			stream.SendNext(equipments_State[4]);
			stream.SendNext(check_time[4]);		
       	} else {
         	correctBootPos   = (Vector3)stream.ReceiveNext();
         	correctBootRot   = (Quaternion)stream.ReceiveNext();
			
			boot_01_anim_time   = (float)stream.ReceiveNext();
			
			// The state is unpacked as an int and then cast to the enum.
			equipments_State[0]   = (Equipments_State)((int)stream.ReceiveNext());
			check_time[0]   = (float)stream.ReceiveNext();
			
         	correctBootPos2   = (Vector3)stream.ReceiveNext();
         	correctBootRot2   = (Quaternion)stream.ReceiveNext();
			
			equipments_State[1]   = (Equipments_State)((int)stream.ReceiveNext());
			check_time[1]   = (float)stream.ReceiveNext();
			
         	correctBootPos3   = (Vector3)stream.ReceiveNext();
         	correctBootRot3   = (Quaternion)stream.ReceiveNext();
			
			equipments_State[2]   = (Equipments_State)((int)stream.ReceiveNext());
			check_time[2]   = (float)stream.ReceiveNext();
			
         	correctBootPos4   = (Vector3)stream.ReceiveNext();
         	correctBootRot4   = (Quaternion)stream.ReceiveNext();
			
			equipments_State[3]   = (Equipments_State)((int)stream.ReceiveNext());
			check_time[3]   = (float)stream.ReceiveNext();
			
         	correctBootPos5   = (Vector3)stream.ReceiveNext();
         	correctBootRot5   = (Quaternion)stream.ReceiveNext();
			
			equipments_State[4]   = (Equipments_State)((int)stream.ReceiveNext());
			check_time[4]   = (float)stream.ReceiveNext();
			
			
			// On the first packet the boats jump straight to the received poses instead of easing
			// toward them from where the scene placed them.
			if(!first_flag) {
				first_flag = true;
				
		        boot_01_boot.transform.position = correctBootPos;
		        boot_01_boot.transform.rotation = correctBootRot;
		
		        boot_02_boot.transform.position = correctBootPos2;
		        boot_02_boot.transform.rotation = correctBootRot2;
		
		        boot_03_boot.transform.position = correctBootPos3;
		        boot_03_boot.transform.rotation = correctBootRot3;
		
		        boot_04_boot.transform.position = correctBootPos4;
		        boot_04_boot.transform.rotation = correctBootRot4;
		
		        boot_05_boot.transform.position = correctBootPos5;
		        boot_05_boot.transform.rotation = correctBootRot5;
			}
		}
    }
}
