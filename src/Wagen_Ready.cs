/*
 * Acts as a parked bumper car placeholder. When the local player touches it with enough points, it
 * asks the master client to remove it and spawns a networked Wagen in the same pose; otherwise it
 * shows a Notice popup. Start fills EncryptedPlayerPrefs.keys, the static table the encrypted
 * reads use, before any points are read.
 */
using UnityEngine;

public class Wagen_Ready : MonoBehaviour {

	PhotonView _PhotonView = null;
	// Use this for initialization
	void Start () {
		// The table gets exactly eleven entries, and indices 0 to 10 are all assigned.
		EncryptedPlayerPrefs.keys = new string[11];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_4";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_5";
		EncryptedPlayerPrefs.keys[5] = "KEY_PLACEHOLDER_6";
		EncryptedPlayerPrefs.keys[6] = "KEY_PLACEHOLDER_7";
		EncryptedPlayerPrefs.keys[7] = "KEY_PLACEHOLDER_8";
		EncryptedPlayerPrefs.keys[8] = "KEY_PLACEHOLDER_9";
		EncryptedPlayerPrefs.keys[9] = "KEY_PLACEHOLDER_10";
		EncryptedPlayerPrefs.keys[10] = "KEY_PLACEHOLDER_11";
		_PhotonView = this.GetComponent<PhotonView>();
		BoxCollider myCollide = transform.Find("wagen").GetComponent<BoxCollider>();
		BoxCollider bodyCollide = GameObject.FindWithTag("Autoscooter").gameObject.transform.Find("plattform").GetComponent<BoxCollider>();
			if(myCollide!=null && bodyCollide!=null)
		{
						// Stops the car from colliding with the platform under the
						// Autoscooter-tagged object.
						Physics.IgnoreCollision(bodyCollide, myCollide);
				}
	}
	void OnTriggerEnter (Collider other)
	{
		// player exist.
		if (other.tag == "Player") {
			PhotonView pv = other.gameObject.GetComponent<PhotonView>();
			if (pv.isMine) {
				int poin=EncryptedPlayerPrefs.GetInt("PLAYER_POINT");
				int useFee = Ride_Fee.Get_Ride_Fee("Autoscooter");
				// With 100 points and a fee of 30, remain is 70 and the car spawns. With 20
				// points, remain is -10 and the notice shows. A balance equal to the fee is
				// enough.
				int remain=poin-useFee;
				if(remain>=0)
				{
					_PhotonView.RPC("Destroy_Wagen_Ready",PhotonTargets.MasterClient,_PhotonView.ownerId);
					GameObject wagen =PhotonNetwork.Instantiate("Wagen",transform.position,transform.rotation,0);
					
						BoxCollider myCollide = wagen.GetComponentInChildren<BoxCollider>();
						BoxCollider bodyCollide = gameObject.GetComponentInChildren<BoxCollider>();
						Debug.Log("OnTriggerEnter==================================================");
						
							Debug.Log("wagen_boxCollider: "+myCollide);
							Debug.Log("wagen_ready_boxCollider: "+bodyCollide);
							if(myCollide!=null && bodyCollide!=null)
						{
							// The new car ignores this placeholder's collider, which stays until
							// the master's destroy arrives.
							Physics.IgnoreCollision(bodyCollide, myCollide);
						}
				}
				else
				{
					GameObject noticeResouce = GameObject.FindWithTag("Notice");
					// Skips showing a notice while one exists or while View UI is open, so
					// repeated touches don't stack popups.
					if(noticeResouce)
					{
						return;
					}
					GameObject viewui = GameObject.Find("View UI");
					if(viewui)
					{
						return;
					}
					
					GameObject test = Instantiate (Resources.Load ("Notice", typeof(GameObject))) as GameObject;
					NGUITools.AddChild_NoCreateObject(PopupRoot.go,test);
				}
			}
		}	
	}
	[RPC]
		void  Destroy_Wagen_Ready (int ownerId )
	{
		// On the master, destroys this placeholder once if any PhotonView in the scene has the
		// given owner id, and does nothing otherwise.
		PhotonView[] photonViews = FindObjectsOfType(typeof(PhotonView))as PhotonView[];
		foreach(PhotonView pv in photonViews )
		{
			if(pv.ownerId == ownerId )
			{
				PhotonNetwork.Destroy( gameObject );
				break;
			}
		}
	}
}
