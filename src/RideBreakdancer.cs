/*
 * Runs a networked ride whose platform carries four arms of four cars each, switching between an
 * idle wait and a timed run. The Photon owner advances the countdown. Other clients receive the
 * state, the timer and the platform rotation through OnPhotonSerializeView, and forward platform
 * entries to the master client by RPC. Every client compares the state with the previous frame's
 * to toggle the platform collider, eject riders and reset the pose when a run ends. During a run
 * the arms spin locally and each car swings on three summed sine waves.
 */
using UnityEngine;

public class RideBreakdancer : MonoBehaviour {
	
	private GameObject teller;
	/// <summary>
	/// Four arms under the platform; gondeln lists their cars in arm order, so cars 0-3 hang on arm
	/// 0, cars 4-7 on arm 1, and so on.
	/// </summary>
	private GameObject[] kreuze;
	private GameObject[] gondeln;
	
	private float teller_speed = 60.0f;
	private float kreuze_speed = 210.0f;
	private float teller_rotation;
	private float kreuz_rotation;
	
	/// <summary>
	/// Per-car arrays of 16: the yaw the swing is centred on, three sine phases in radians, and the
	/// per-second rates at which those phases advance.
	/// </summary>
	private float[] gondel_start_rot;
	private float[] gondel_rotation;
	private float[] gondel_sin1;
	private float[] gondel_sin2;
	private float[] gondel_sin3;
	private float[] gondel_add1;
	private float[] gondel_add2;
	private float[] gondel_add3;
	
	public Equipments_State equipments_State;
	/// <summary>
	/// State from the previous frame, compared with equipments_State to detect the moment a run
	/// starts or ends.
	/// </summary>
	private Equipments_State equipments_State_tmp;
	
	private PhotonView _PhotonView;
	
	/// <summary>
	/// Seconds elapsed in the current wait or run; show_time holds the remaining whole seconds.
	/// </summary>
	private float check_time;
	/// <summary>
	/// Set when something enters the idle platform; the wait countdown only advances while it is
	/// true.
	/// </summary>
	private bool idle_flag;
	public float idle_time = 30.0f;
	public float play_time = 180.0f;
	public int show_time;
	
	private Quaternion correctTellerRot = Quaternion.identity;
	
	private SphereCollider teller_collider;
	
	private void Awake() 
	{
		_PhotonView = GetComponent<PhotonView>();

		teller = transform.Find ("plattform_typ_01a/teller_null/teller").gameObject;
		teller_collider = teller.GetComponent<SphereCollider>();
		
	
		kreuze = new GameObject[4];
		gondeln = new GameObject[16];
		
		kreuze[0] = teller.transform.Find ("kreuz_01").gameObject;
		kreuze[1] = teller.transform.Find ("kreuz_02").gameObject;
		kreuze[2] = teller.transform.Find ("kreuz_03").gameObject;
		kreuze[3] = teller.transform.Find ("kreuz_04").gameObject;
		
		gondeln[0] = kreuze[0].transform.Find ("gondel1").gameObject;
		gondeln[1] = kreuze[0].transform.Find ("gondel2").gameObject;
		gondeln[2] = kreuze[0].transform.Find ("gondel3").gameObject;
		gondeln[3] = kreuze[0].transform.Find ("gondel4").gameObject;
		gondeln[4] = kreuze[1].transform.Find ("gondel1").gameObject;
		gondeln[5] = kreuze[1].transform.Find ("gondel2").gameObject;
		gondeln[6] = kreuze[1].transform.Find ("gondel3").gameObject;
		gondeln[7] = kreuze[1].transform.Find ("gondel4").gameObject;
		gondeln[8] = kreuze[2].transform.Find ("gondel1").gameObject;
		gondeln[9] = kreuze[2].transform.Find ("gondel2").gameObject;
		gondeln[10] = kreuze[2].transform.Find ("gondel3").gameObject;
		gondeln[11] = kreuze[2].transform.Find ("gondel4").gameObject;
		gondeln[12] = kreuze[3].transform.Find ("gondel1").gameObject;
		gondeln[13] = kreuze[3].transform.Find ("gondel2").gameObject;
		gondeln[14] = kreuze[3].transform.Find ("gondel3").gameObject;
		gondeln[15] = kreuze[3].transform.Find ("gondel4").gameObject;
		
		teller_rotation = 0;
		kreuz_rotation = 0;
		
		gondel_rotation = new float[16];
		gondel_start_rot = new float[16];
		gondel_sin1 = new float[16];
		gondel_sin2 = new float[16];
		gondel_sin3 = new float[16];
		gondel_add1 = new float[16];
		gondel_add2 = new float[16];
		gondel_add3 = new float[16];
		
		for (int i = 0; i < 16; i++) 
		{
			gondel_start_rot[i] = gondeln[i].transform.localEulerAngles.y;
			gondel_rotation[i] = 0;
			// Phases start anywhere from 0 to 360 radians and advance at 0.2 to 3 radians per
			// second, randomized per car.
			gondel_sin1[i] = Random.Range(0.0f, 360.0f);
			gondel_sin2[i] = Random.Range(0.0f, 360.0f);
			gondel_sin3[i] = Random.Range(0.0f, 360.0f);
			gondel_add1[i] = Random.Range(0.2f, 3.0f);
			gondel_add2[i] = Random.Range(0.2f, 3.0f);
			gondel_add3[i] = Random.Range(0.2f, 3.0f);
		}
	}
	
	private void Init_Breakdancer()
	{
		teller_rotation = 0;
		kreuz_rotation = 0;

		teller.transform.localEulerAngles = new Vector3(0,teller_rotation,0);
		
		for (int i = 0; i < 16; i++) 
		{
			// Each car is reset to world identity, and the local yaw that results under its arm's
			// current angle becomes the new swing centre.
			gondeln[i].transform.rotation = Quaternion.identity;
			gondel_start_rot[i] = gondeln[i].transform.localEulerAngles.y;
		}
	}
	
	private void GetOut_Player()
	{	
		// Sends GetOut to this object and all its children; objects without that method are
		// skipped without error.
		gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);	
	}
	
	void Update () 
	{
		// Only the owner advances the timer; other clients take the timer fields from the stream.
		if(_PhotonView.isMine)
		{
			if(equipments_State == Equipments_State.Idle && idle_flag)
			{
				check_time += Time.deltaTime;
				show_time = (int)(idle_time - check_time);
	
				// show_time truncates toward zero, so with idle_time 30 and check_time 29.4 it is
				// (int)0.6 = 0, and the run starts with under a second left.
				if(show_time <= 0)
				{
					equipments_State = Equipments_State.Playing;
					check_time = 0;
					show_time = (int)play_time;
					// Clearing the flag means the next wait only counts after a new platform
					// entry.
					idle_flag = false;
				}
			}
			else if (equipments_State == Equipments_State.Playing)
			{
				check_time += Time.deltaTime;
				show_time = (int)(play_time - check_time);
				if(show_time <= 0)
				{
					equipments_State = Equipments_State.Idle;
					check_time = 0;
					show_time = (int)idle_time;
				}
			}
		}
			

		// Runs on every client because the state is synced; a finished run turns the collider back
		// into a trigger, ejects riders and resets the pose.
		if(equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle)
		{
			teller_collider.isTrigger = true;	
			GetOut_Player();	
			Init_Breakdancer();
		}
		else if(equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing)
		{
			teller_collider.isTrigger = false;								
		}
		
		equipments_State_tmp = equipments_State;
		
		// While idle nothing below animates, so the pose set by Init_Breakdancer stays.
		if(equipments_State == Equipments_State.Idle)
		{
			return;
		}
		

		
		// Drehung
		if(_PhotonView.isMine)
		{
			// The owner turns the platform at 60 degrees per second, one turn every 6 seconds;
			// other clients ease toward the last received rotation.
			teller_rotation = (teller_rotation + Time.deltaTime * teller_speed) % 360;
			teller.transform.localEulerAngles = new Vector3(0,teller_rotation,0);	
		}
		else 
		{
			teller.transform.rotation = Quaternion.Lerp(teller.transform.rotation, correctTellerRot, Time.deltaTime * 5);
		}
		
		// The arms turn opposite to the platform at 210 degrees per second; this angle is not
		// sent, so each client computes its own.
		kreuz_rotation = (kreuz_rotation - Time.deltaTime * kreuze_speed) % 360;
		
		for (int i = 0; i < 4; i++) 
		{
			kreuze[i].transform.localEulerAngles = new Vector3(0,kreuz_rotation,0);	
		
		}
		
		for (int i = 0; i < 16; i++) 
		{
			float a;
			float b;
			float c;
			
			a = Mathf.Sin(gondel_sin1[i]) * 360;
			b = Mathf.Sin(gondel_sin2[i]) * 210;
			c = Mathf.Sin(gondel_sin3[i]) * 450;
			
			// The amplitudes sum to at most 360 + 210 + 450 = 1020, so after dividing by 3.5 a car
			// swings up to about 291 degrees either side of its centre.
			a = (a + b + c) / 3.5f;
			
			gondeln[i].transform.localEulerAngles = new Vector3(0,a + gondel_start_rot[i],0);	
		
			gondel_sin1[i] += gondel_add1[i] * Time.deltaTime % 360;
			gondel_sin2[i] -= gondel_add2[i] * Time.deltaTime % 360;
			gondel_sin3[i] += gondel_add3[i] * Time.deltaTime % 360;
		}
	}
	
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
  	{
  	    // Both branches handle rotation, state, elapsed time, shown seconds and flag in the same
  	    // order, and the two lists must stay aligned.
  	    if (stream.isWriting)
  	    {
  	        //We own this player: send the others our data
  	        stream.SendNext(teller.transform.rotation);
			stream.SendNext(equipments_State);
			stream.SendNext(check_time);
			stream.SendNext(show_time);
			stream.SendNext(idle_flag);
  	    }
  	    else
  	    {
  	        //Network player, receive data
  	        correctTellerRot = (Quaternion)stream.ReceiveNext();
			// The state is unboxed as an int and then cast back to the enum.
			equipments_State = (Equipments_State)(int)stream.ReceiveNext();
			check_time = (float)stream.ReceiveNext();
			show_time = (int)stream.ReceiveNext();
			idle_flag = (bool)stream.ReceiveNext();
  		}
   	}
	
	public void OnTriggerEnter_Teller()
	{
		Debug.Log("OnTriggerEnter_Teller==================");
		
		if(_PhotonView.isMine)
		{
			// Further entries during the same wait do nothing, so the countdown is not restarted.
			if(equipments_State == Equipments_State.Idle && !idle_flag)
			{
				idle_flag = true;	
			}	
		}
		else 
		{
			// Non-owners ask the master client to run this method through
			// Net_OnTriggerEnter_Teller.
			_PhotonView.RPC("Net_OnTriggerEnter_Teller", PhotonTargets.MasterClient);
		}
	}
	private void TriggerExit(Collider other)
  	{	
		// Passes the exiting collider on to OnTriggerExit handlers on the platform collider's
		// object.
		teller_collider.SendMessage("OnTriggerExit", other, SendMessageOptions.DontRequireReceiver);
	}
	
	[RPC]
	private void Net_OnTriggerEnter_Teller()
	{
		OnTriggerEnter_Teller();
	}

}
