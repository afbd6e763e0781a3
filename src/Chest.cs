/*
 * A chest that opens once: the first local player to touch it opens it here and on the master
 * client, then gets the coin reward, a sound and a firework. The opened flag then reaches other
 * clients through Photon serialization, so they play the animation too.
 */
using UnityEngine;

public class Chest : MonoBehaviour {
	private bool player_enter_flag;
	private PhotonView _PhotonView;
	public int coin = 1000;

	// Use this for initialization
	void Start () {
		_PhotonView = GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		// Once opened, later entries are ignored, so this client pays the reward at most once.
		if(player_enter_flag)
			return;
		if(other.tag == "Player")
		{
			PhotonView _PhotonView = other.gameObject.GetComponent<PhotonView>();
			if(_PhotonView.isMine)
			{
				Net_Player_Enter();
				this._PhotonView.RPC("Net_Player_Enter", PhotonTargets.MasterClient);

				GameObject.FindWithTag("Sound_Effect").SendMessage("Play", 2, SendMessageOptions.DontRequireReceiver);
				other.gameObject.SendMessage("Set_GoldCoin", coin, SendMessageOptions.DontRequireReceiver);
		
				PhotonNetwork.Instantiate("BlueFireworkEffect", transform.position,transform.rotation, 0);	
			}
		}
	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if(stream.isWriting)
		{
			stream.SendNext(player_enter_flag);
		}
		else
		{
			bool B_player_enter_flag = (bool)stream.ReceiveNext();
			// Only a false-to-true change starts the animation, so repeated true updates don't
			// restart it.
			if(player_enter_flag == false && B_player_enter_flag == true)
			{
				player_enter_flag = true;
				this.animation.Play();
			}
		}
	}

	[RPC]
	void Net_Player_Enter()
	{
		player_enter_flag = true;
		animation.Play();
	}
}
