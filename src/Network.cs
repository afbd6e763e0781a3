/*
 * Connects to the Photon master server on Start, using the address saved in prefs or a default.
 * After joining the lobby it tries a random room; if that fails, it waits briefly for the room
 * list and then creates a room. On joining a room it messages every object, and the master client
 * spawns each LoadSceneObject. Connection failures show a reconnect notice, and pausing
 * disconnects, while resuming clears any leftover dialogs.
 */
using UnityEngine;
using System.Collections;

public class Network : MonoBehaviour {

    public string server;
    public string appID;
    public int port = 5055;
    public string appVersion = "1.0";

    private bool receivedRoomList;

    private float disconnected_time;
    private float check_time;


    // Use this for initialization
    void Start()
    {
        server = PlayerPrefs.GetString("MASTER_SERVER_ADDRESS");

        // Both null and empty fall back to the default cloud address.
        if (string.IsNullOrEmpty(server))
        {
            server = "app-us.exitgamescloud.com";
        }
        PhotonNetwork.ConnectToMaster(server, port, appID, this.appVersion);
    }

    #region Photon Messages

    void OnJoinedLobby()
    {
        Debug.Log("OnJoinedLobby");
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        Debug.Log("OnPhotonRandomJoinFailed");
        // Runs as a coroutine so the wait for the room list does not block the frame.
        StartCoroutine(JoinOrCreateRoom());
    }

    void OnReceivedRoomListUpdate()
    {
        receivedRoomList = true;
    }

    IEnumerator JoinOrCreateRoom()
    {
        Debug.Log("JoinOrCreateRoom");

        // wait for room list update
        float timeOut = Time.time + 2.0f;
        // Waits up to two seconds, one frame at a time, for OnReceivedRoomListUpdate to set the
        // flag, and goes on after the timeout even if no list arrived.
        while (Time.time < timeOut && !receivedRoomList)
        {
            yield return 0;
           
        }
        int roomCount = 0;
        foreach (RoomInfo info in PhotonNetwork.GetRoomList()) {
            roomCount++;
        }

        // The room name joins the number of listed rooms with the current local date and time;
        // with 3 rooms listed, "3" comes just before the time.
        var roomName = "Cat_Friends_Room_" + roomCount + System.DateTime.Now;

        // A room holds up to twenty players.
        PhotonNetwork.CreateRoom(roomName, new RoomOptions() { maxPlayers = 20 }, null);
    }

    void OnJoinedRoom()
    {
        Debug.Log("OnJoinedRoom");
        
        // Every active GameObject gets OnNetworkLoadedLevel; objects without that handler are
        // skipped without error.
        GameObject[] gameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject go in gameObjects)
            go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
        
		
		// MasterClient创建场景物体. 模式有动画，可以在大家进入的时候开始动画.
		if(PhotonNetwork.isMasterClient){
			// FindObjectsOfType returns only active components, so inactive spawners create
			// nothing.
			LoadSceneObject[] _LoadSceneObjects = FindObjectsOfType(typeof(LoadSceneObject)) as LoadSceneObject[];

			foreach (LoadSceneObject _LoadSceneObject in _LoadSceneObjects){

				_LoadSceneObject.Create_SceneObject();
			}
		}
    }

    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        Debug.Log("Disconnected: " + player);
    }

    void OnConnectionFail(DisconnectCause cause)
    {
        Debug.Log("OnConnectionFail");
    }

    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Debug.Log("OnFailedToConnectToPhoton: " + cause);

        Set_Notice_Network();
    }

    void OnDisconnectedFromPhoton()
    {
        Debug.Log("OnDisconnectedFromPhoton");

        Set_Notice_Network();
    }

    void OnPhotonCreateRoomFailed()
    {
        Debug.Log("OnPhotonCreateRoomFailed");

        Set_Notice_Network();
    }

    void OnPhotonJoinRoomFailed()
    {
        Debug.Log("OnPhotonJoinRoomFailed");
    }

    void OnApplicationQuit()
    {
		Debug.Log("OnApplicationQuit: " + PhotonNetwork.connected);
		if(PhotonNetwork.connected){
			
			PhotonNetwork.Disconnect();
		}
    }
    
    void OnApplicationPause(bool pauseStatus){
    	Debug.Log("OnApplicationPause_0: " + pauseStatus);

        Debug.Log("PhotonNetwork.connected: " + PhotonNetwork.connected);
        // Pausing disconnects unless the state is already Disconnected. Resuming removes a
        // leftover Popup and Notice object.
        if (pauseStatus && PhotonNetwork.connectionState != ConnectionState.Disconnected)
        {
            PhotonNetwork.Disconnect();
        }else if(!pauseStatus){
            GameObject go = GameObject.FindGameObjectWithTag("Popup");
            if (go)
            {
                Destroy(go);
            }

            GameObject go_ = GameObject.FindGameObjectWithTag("Notice");
            if (go_)
            {
                Destroy(go_);
            }
        }

		// A local notification is scheduled on every pause, whether or not a disconnect happened.
		if(pauseStatus){
			EtceteraAndroid.scheduleNotification(5L, "Themepark Rider", "Have a Good Day!", "Have a Good Day!", "my-special-data");
		}
    }

    void Set_Notice_Network()
    {
        GameObject Notice_Network = GameObject.FindWithTag("Notice_Network");
        GameObject Item_Shop = GameObject.FindWithTag("Item_Shop");
        // No notice appears while one is already shown or the item shop is present, so several
        // failure callbacks in a row add only one notice.
        if (Notice_Network || Item_Shop)
        {
            return;
        }

        // Banners are removed before the notice is added under PopupRoot.go.
        Destroy_Banner();

        // 切记需要Resource_load
        GameObject popup = Instantiate(Resources.Load("Notice_Network", typeof(GameObject))) as GameObject;
        
        NGUITools.AddChild_NoCreateObject(PopupRoot.go, popup);
    }

    void Destroy_Banner()
    {
        // Calls Destroy_BannerView on every active Admob component.
        Admob[] gos = FindObjectsOfType(typeof(Admob)) as Admob[];
        Debug.Log("_Admobs: " + gos.Length);
        foreach (Admob _Admob in gos)
        {
            _Admob.Destroy_BannerView();
        }
    }

   

    #endregion
}
