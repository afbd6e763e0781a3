/*
 * Runs a networked carousel that waits for someone to enter its platform, counts down, then turns
 * the platform and bobs eight horses for a timed run before ejecting riders and resetting. The
 * Photon owner advances the idle and run timer and streams the state, elapsed time, shown seconds
 * and entry flag. Each client compares the state with the previous frame's to toggle the platform
 * collider. Platform rotation and horse height are computed locally on every client during a run.
 */
using UnityEngine;

public class RideDampfkarussell : MonoBehaviour {
	
	private GameObject teller;
	private float teller_rot;
	/// <summary>
	/// Phase in radians of the shared up-down wave, wrapped to the range 0 to 2π.
	/// </summary>
	private float sin;
	private float ypos;
	private float base_ypos;
	private GameObject[] pferd;
	
	public Equipments_State equipments_State;
	private Equipments_State equipments_State_tmp;
	
	private PhotonView _PhotonView;
	
	private float check_time;
	private bool idle_flag;
	public float idle_time = 30.0f;
	public float play_time = 180.0f;
	public int show_time;
	
	private Quaternion correctTellerRot = Quaternion.identity;
	
	private CapsuleCollider teller_collider;
	
	private void Awake () 
	{
		_PhotonView = GetComponent<PhotonView>();
		teller = transform.Find ("drehteller").gameObject;

		teller_rot = 0;
		teller_collider = teller.gameObject.GetComponent<CapsuleCollider>();
		
		pferd = new GameObject[8];
	
		pferd[0] = teller.transform.Find("pferd1").gameObject;
		pferd[1] = teller.transform.Find("pferd2").gameObject;
		pferd[2] = teller.transform.Find("pferd3").gameObject;
		pferd[3] = teller.transform.Find("pferd4").gameObject;
		pferd[4] = teller.transform.Find("pferd5").gameObject;
		pferd[5] = teller.transform.Find("pferd6").gameObject;
		pferd[6] = teller.transform.Find("pferd7").gameObject;
		pferd[7] = teller.transform.Find("pferd8").gameObject;
	
	
		// World height of the first horse, used as the rest height for all eight horses.
		base_ypos = pferd[0].transform.position.y;
	}
	
	private void Init_Dampfkarussell()
	{
		teller_rot = 0;
		sin = 0;
		teller.transform.localEulerAngles = new Vector3(0,teller_rot,0);
		for (int i = 0; i < 8; i++) 
		{
			// Horses return to the rest height; only y changes, and x and z keep their current
			// world values.
			pferd[i].transform.position = new Vector3(pferd[i].transform.position.x, base_ypos, pferd[i].transform.position.z);
		}

		
	}
	
	private void GetOut_Player()
	{	
		gameObject.BroadcastMessage("GetOut", SendMessageOptions.DontRequireReceiver);	
	}
	
	void Update () 
	{		
		if(_PhotonView.isMine)
		{
			if(equipments_State == Equipments_State.Idle && idle_flag)
			{
				check_time += Time.deltaTime;
				show_time = (int)(idle_time - check_time);
	
				// The shown time truncates, so with play_time 180 and check_time 179.5 the value
				// (int)0.5 = 0 already ends the run.
				if(show_time <= 0)
				{
					equipments_State = Equipments_State.Playing;
					check_time = 0;
					show_time = (int)play_time;
					// The next wait only counts after a new platform entry.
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
		
		// Runs on every client because the state is synced; when a run ends, the collider becomes
		// a trigger again, riders are ejected and the pose resets.
		if(equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle)
		{
			teller_collider.isTrigger = true;	
			GetOut_Player();
			Init_Dampfkarussell();
		}
		else if(equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing)
		{
			teller_collider.isTrigger = false;								
		}

		equipments_State_tmp = equipments_State;
		
		if(equipments_State == Equipments_State.Idle)
		{
			return;
		}

		
		// The lift ranges from 0 to 2 above the rest height; the phase grows by 1 radian per
		// second and wraps at 2π, so one bob takes about 6.28 seconds.
		ypos = (Mathf.Sin(sin) * 1 + 1);
		sin += Time.deltaTime * 1;
		sin = sin%(Mathf.PI*2);
	
		for (int i = 0; i < 8; i++) 
		{
			pferd[i].transform.position = new Vector3(pferd[i].transform.position.x, base_ypos + ypos, pferd[i].transform.position.z);
		}
		
		
		// At 30 degrees per second the platform turns once every 12 seconds.
		teller_rot += Time.deltaTime * 30;
		teller_rot = teller_rot%360;
		
		teller.transform.localEulerAngles = new Vector3(0,teller_rot,0);
	}
	
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
  	{
  	    // No rotation is sent, so each client turns the platform on its own clock; the write and
  	    // read orders must match.
  	    if (stream.isWriting)
  	    {
  	        //We own this player: send the others our data
			stream.SendNext(equipments_State);
			stream.SendNext(check_time);
			stream.SendNext(show_time);
			stream.SendNext(idle_flag);
  	    }
  	    else
  	    {
  	        //Network player, receive data
			equipments_State = (Equipments_State)(int)stream.ReceiveNext();
			check_time = (float)stream.ReceiveNext();
			show_time = (int)stream.ReceiveNext();
			idle_flag = (bool)stream.ReceiveNext();
  		}
   	}
	
	public void OnTriggerEnter_Teller()
	{
		if(_PhotonView.isMine)
		{
			// Later entries during the same wait are ignored.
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
