/*
 * Debug helper that, only in the macOS editor, logs the room's player limit and shows a button
 * that makes the local client the Photon master client.
 */
using UnityEngine;

public class Test_SetMaster : MonoBehaviour {
	PhotonView _PhotonView = null;
	// Use this for initialization
	void Start () {
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			return;
		}
		Debug.Log("==================================================");
		Debug.Log("==================================================");
		Debug.Log("ROOM MAX COUNT: "+PhotonNetwork.room.maxPlayers);
		Debug.Log("==================================================");
		Debug.Log("==================================================");
		_PhotonView = gameObject.GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI()
	{
		// _PhotonView is only assigned after the platform check, so on any other platform the
		// button never appears. In the editor it also requires this view to be locally owned.
		if(_PhotonView && _PhotonView.isMine)
		{
			if(GUI.Button(new Rect(100,100,100,100),"Set Master"))
			{
				PhotonPlayer player = PhotonNetwork.player;
				PhotonNetwork.SetMasterClient(player);
			}
		}
	}
}
