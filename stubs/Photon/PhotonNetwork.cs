// Stand-in for Photon Unity Networking (PUN): PhotonNetwork over one in-process server kept in static state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class PhotonNetwork
{
	static readonly List<Room> rooms = new List<Room>();
	static PhotonPlayer local;
	static string address, version;
	static int session, lastViewId;

	static PhotonNetwork()
	{
		Clear();
		Host.Resetting += Clear;
	}

	static void Clear()
	{
		session++;
		rooms.Clear();
		local = new PhotonPlayer(-1, "");
		lastViewId = 0;
		room = null;
		connectionState = ConnectionState.Disconnected;
		connectionStateDetailed = PeerState.PeerCreated;
		Host_Unreachable = false;
	}

	public static ConnectionState connectionState { get; private set; }
	public static PeerState connectionStateDetailed { get; private set; }
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static Room room { get; private set; }
	public static PhotonPlayer player { get { return local; } }
	public static PhotonPlayer masterClient { get { return room == null ? null : room.master; } }
	public static bool isMasterClient { get { return room != null && room.master == local; } }
	public static bool isNonMasterClientInRoom { get { return room != null && !isMasterClient; } }
	public static int countOfRooms { get { return connected ? rooms.Count(Ours) : 0; } }

	public static RoomInfo[] GetRoomList()
	{
		return connected ? rooms.Where(r => r.visible && Ours(r)).ToArray() : new RoomInfo[0];
	}

	// The cloud keeps the rooms of each server address and game version apart; a room the host added without them is seen from all.
	static bool Ours(RoomInfo r) { return (r.address == null || r.address == address) && (r.version == null || r.version == version); }

	public static bool ConnectToMaster(string masterServerAddress, int port, string appID, string gameVersion)
	{
		if (connectionState != ConnectionState.Disconnected)
		{
			Debug.LogWarning("ConnectToMaster() failed. Can only connect while in state 'Disconnected'. Current state: " + connectionState);
			return false;
		}
		connectionState = ConnectionState.Connecting;
		connectionStateDetailed = PeerState.Connecting;
		address = masterServerAddress;
		version = gameVersion;
		Later(() =>
		{
			if (Host_Unreachable)
			{
				connectionState = ConnectionState.Disconnected;
				connectionStateDetailed = PeerState.PeerCreated;
				Send("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return;
			}
			connectionState = ConnectionState.Connected;
			connectionStateDetailed = PeerState.JoinedLobby;
			Send("OnJoinedLobby", null);
			Send("OnReceivedRoomListUpdate", null);
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!InLobby("JoinRandomRoom")) return false;
		connectionStateDetailed = PeerState.Joining;
		Later(() =>
		{
			Room r = rooms.FirstOrDefault(x => x.open && x.visible && Ours(x) && (x.maxPlayers == 0 || x.playerCount < x.maxPlayers));
			if (r == null)
			{
				connectionStateDetailed = PeerState.JoinedLobby;
				Send("OnPhotonRandomJoinFailed", null);
				return;
			}
			Enter(r);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, object typedLobby)
	{
		if (!InLobby("CreateRoom")) return false;
		connectionStateDetailed = PeerState.Joining;
		Later(() =>
		{
			if (rooms.Any(x => x.name == roomName && Ours(x)))
			{
				connectionStateDetailed = PeerState.JoinedLobby;
				Send("OnPhotonCreateRoomFailed", null);
				return;
			}
			// A null roomName is stored as it is, and a second null one fails as a duplicate;
			// PUN's server instead makes up a unique name for a null or empty one.
			Room r = new Room { name = roomName, maxPlayers = roomOptions == null ? 0 : roomOptions.maxPlayers, address = address, version = version };
			rooms.Add(r);
			Enter(r);
			Send("OnCreatedRoom", null);
			Send("OnJoinedRoom", null);
		});
		return true;
	}

	public static bool SetMasterClient(PhotonPlayer masterClientPlayer)
	{
		if (room == null || !room.players.Contains(masterClientPlayer)) return false;
		// Only the field changes and no OnMasterClientSwitched is sent, while PUN calls it on the
		// scripts whenever the master changes.
		room.master = masterClientPlayer;
		return true;
	}

	// Disconnecting is the client's own act: it ends at once and the scene hears it in this frame.
	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected) return;
		GoOffline();
		Send("OnDisconnectedFromPhoton", null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		// The group argument is ignored here; PUN puts the new views in that interest group.
		return Spawn(prefabName, position, rotation, room == null ? null : local);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!isMasterClient)
		{
			Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
			return null;
		}
		return Spawn(prefabName, position, rotation, null);
	}

	public static void Destroy(GameObject targetGo)
	{
		PhotonView view = targetGo.GetComponent<PhotonView>();
		if (view == null || (room != null && !view.isMine && !isMasterClient))
		{
			Debug.LogError("Failed to 'network-remove' GameObject: " + targetGo.name + ". Client is neither owner nor MasterClient, or it has no PhotonView.");
			return;
		}
		// Only this client's object is removed; PUN also removes its copies on the other clients.
		UnityEngine.Object.Destroy(targetGo);
	}

	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, PhotonPlayer owner)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (room == null || prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room and the prefab in a Resources folder. Current connectionStateDetailed: " + connectionStateDetailed);
			return null;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation) as GameObject;
		int ownerId = owner == null ? 0 : owner.ID;
		foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
		{
			view.ownerId = ownerId;
			view.viewID = ownerId * 1000 + ++lastViewId;
		}
		return go;
	}

	static bool InLobby(string what)
	{
		if (connectionStateDetailed == PeerState.JoinedLobby) return true;
		Debug.LogError(what + " failed. Client is not in the lobby. Current connectionStateDetailed: " + connectionStateDetailed);
		return false;
	}

	static void Enter(Room r)
	{
		local.ID = ++r.lastActor;
		r.players.Add(local);
		if (r.master == null) r.master = local;
		room = r;
		connectionStateDetailed = PeerState.Joined;
	}

	static void GoOffline()
	{
		session++;
		if (room != null)
		{
			room.players.Remove(local);
			if (room.players.Count == 0) rooms.Remove(room);
			else if (room.master == local) room.master = room.players.OrderBy(p => p.ID).First();
		}
		room = null;
		local.ID = -1;
		connectionState = ConnectionState.Disconnected;
		connectionStateDetailed = PeerState.Disconnected;
	}

	static void Later(Action a)
	{
		int s = session;
		Host.NextFrame(() => { if (s == session) a(); });
	}

	static void Send(string message, object arg)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[])
		{
			if (go == null) continue;
			if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}
	}

	// The host's part (tests and the example only): the server's other players and rooms.
	public static bool Host_Unreachable;

	public static Room Host_AddRoom(string name, int playerCount, int maxPlayers, bool open = true, bool visible = true, string address = null, string version = null)
	{
		Room r = new Room { name = name, maxPlayers = maxPlayers, open = open, visible = visible, address = address, version = version };
		for (int i = 0; i < playerCount; i++) r.players.Add(new PhotonPlayer(++r.lastActor, ""));
		r.master = r.players.FirstOrDefault();
		rooms.Add(r);
		return r;
	}

	public static void Host_PlayerLeaves(PhotonPlayer p)
	{
		Later(() =>
		{
			room.players.Remove(p);
			if (room.master == p) room.master = room.players.OrderBy(x => x.ID).First();
			foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)) as PhotonView[])
				if (view.ownerId == p.ID) UnityEngine.Object.Destroy(view.gameObject);
			Send("OnPhotonPlayerDisconnected", p);
		});
	}

	public static void Host_Drop()
	{
		Later(() =>
		{
			GoOffline();
			Send("OnConnectionFail", DisconnectCause.DisconnectByServer);
			Send("OnDisconnectedFromPhoton", null);
		});
	}

	// What the server does between an owner and its copies: the view's scripts write to or read from the stream.
	public static void Host_Serialize(PhotonView view, PhotonStream stream)
	{
		foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = mb.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(mb, new object[] { stream, new PhotonMessageInfo() });
		}
	}
}
