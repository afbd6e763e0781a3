/*
 * A pickup that hides when the local player touches it and reappears later. Touching sends an RPC
 * to the master client, which hides the mesh. The owning client's Update re-enables the mesh after
 * appearTime, and serialization carries its renderer state to the other clients.
 */
using UnityEngine;

public class Note : MonoBehaviour {

	PhotonView _PhotonView;

	SkinnedMeshRenderer _MeshRenderer;

	float appearTime;				// 消失时间.
	float check_time;

	bool player_enter_flag;	 		// master上面玩家进入消失的时候 发送给其他玩家的标记量(真).
	bool _MeshRenderer_flag;		// 网络玩家接收到的MeshRenderer的开关.

	void Start () {

		_PhotonView = GetComponent<PhotonView>();

		_MeshRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>();

		// The hidden time is the clip length plus 7.7 seconds; a 2.3 s clip gives 10 s.
		appearTime = audio.clip.length + 7.7f;
	}
	
	void Update () {

		if(_PhotonView.isMine){
			// check_time advances only while the mesh is hidden and resets when it reappears.
			if(!_MeshRenderer.enabled){
				check_time += Time.deltaTime;
				if(check_time >= appearTime){
					_MeshRenderer.enabled = true;
					check_time = 0;
				}
			}
		}else{
			_MeshRenderer.enabled = _MeshRenderer_flag;
		}
	}

	void OnTriggerEnter(Collider other) {

		// Only a visible note reacts, so a hidden one cannot be triggered again.
		if(other.tag == "Player" && _MeshRenderer.enabled){

			PhotonView _PhotonView2 = other.gameObject.GetComponent<PhotonView>();
			if(_PhotonView2.isMine){

				_PhotonView.RPC("Net_Player_Enter", PhotonTargets.MasterClient);
				audio.Play();
			}
		}
	}
	
	void Player_Enter(){
		_MeshRenderer.enabled = false;

		player_enter_flag = true;
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting) {

			stream.SendNext(player_enter_flag);
			stream.SendNext(_MeshRenderer.enabled);

			// The enter flag is written once and then cleared, so it goes out in a single update.
			if(player_enter_flag){
				player_enter_flag = false;
			}

		} else {
			player_enter_flag = (bool)stream.ReceiveNext();
			_MeshRenderer_flag = (bool)stream.ReceiveNext();

			if(player_enter_flag){
				player_enter_flag = false;
			}
		}
	}
	
	
	[RPC]
	void Net_Player_Enter() {
		
		Player_Enter();
	}
}
