/*
 * Turns its collider into a trigger that keeps the local player in weightless jumping while
 * inside, with its audio playing from entry to exit.
 */
using UnityEngine;

public class WeightlessZone : MonoBehaviour {

	public float lift;
	private float counter;
	
	void Awake()
	{
		collider.isTrigger = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag=="Player")
		{
			PhotonView pv = other.gameObject.GetComponent<PhotonView>();
			if(pv.isMine)
			{
				audio.Play();
			}
		}
		
	}
	void OnTriggerStay (Collider other)
	{
		if(other.tag=="Player")
		{
			PhotonView pv = other.gameObject.GetComponent<PhotonView>();
			if(pv.isMine)
			{
				// Sent on every physics step while the player stays, not only on entry.
				other.gameObject.SendMessage("Jump_Weightless",true,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		// Checks the root's tag, so an exit by any child collider of the player counts.
		Transform tr=other.transform.root;
		if(tr.tag=="Player")
		{
			PhotonView pv = tr.gameObject.GetComponent<PhotonView>();
			if(pv.isMine)
			{
				other.gameObject.SendMessage("Jump_Weightless",false,SendMessageOptions.DontRequireReceiver);
				audio.Stop();
			}
		}
	}
}
