/*
 * Syncs position and rotation over Photon. The owner writes its transform on each serialize tick,
 * and other clients store the received values and ease toward them in Update.
 */
using UnityEngine;

public class Network_Remote : MonoBehaviour {
	
	PhotonView _PhotonView;

	private Vector3 correctPlayerPos = Vector3.zero; 
	private Quaternion correctPlayerRot = Quaternion.identity;

	void Awake () {
		// Starts the targets at the spawn transform, so remote copies hold still until the first
		// update arrives.
		correctPlayerPos = transform.position;
		correctPlayerRot = transform.rotation;
	}

	void Start () {

		_PhotonView = GetComponent<PhotonView>();

	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		
		if (stream.isWriting) {
			
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);

		} else {
			
			correctPlayerPos = (Vector3)stream.ReceiveNext();
			correctPlayerRot = (Quaternion)stream.ReceiveNext();
		}
	}

	bool first_flag;

	void Update () {

		if(!_PhotonView.isMine){
			// Covers a fixed share of the gap each frame; at 50 fps that is 5 × 0.02 = 0.1 of the
			// distance per frame.
			transform.position = Vector3.Lerp(transform.position, this.correctPlayerPos, Time.deltaTime * 5);
			transform.rotation = Quaternion.Lerp(transform.rotation, this.correctPlayerRot, Time.deltaTime * 5);

			// On the first remote frame it snaps to the target, overriding the lerp, so a new copy
			// does not glide from where it was placed.
			if(!first_flag){
				first_flag = true;
				
				transform.position = this.correctPlayerPos;
				transform.rotation = this.correctPlayerRot;
			}
		}
	}

}
