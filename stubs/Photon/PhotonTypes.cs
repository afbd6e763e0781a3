// Stand-in for Photon Unity Networking (PUN): the stream, message info, player, room and enum types the scripts name.
using System;
using System.Collections.Generic;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }
public enum DisconnectCause { ExceptionOnConnect, DisconnectByServer }
public enum ConnectionState { Disconnected, Connecting, Connected }
public enum PeerState { PeerCreated, Connecting, JoinedLobby, Joining, Joined, Disconnected }

public class PhotonStream
{
	readonly List<object> data = new List<object>();
	int next;

	public PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		if (incoming != null) data.AddRange(incoming);
	}

	public bool isWriting { get; private set; }
	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext()
	{
		object o = data[next++];
		return o is Enum ? Convert.ToInt32(o) : o;
	}
	public object[] ToArray() { return data.ToArray(); }
}

public class PhotonMessageInfo { }

public class PhotonPlayer
{
	public string name = "";
	internal PhotonPlayer(int id, string name) { ID = id; this.name = name; }
	public int ID { get; internal set; }
	public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }
	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, name); }
}

public class RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	internal int lastActor;
	internal string address, version;

	public string name { get; internal set; }
	public int playerCount { get { return players.Count; } }
	public int maxPlayers { get; set; }
	public bool open { get; set; } = true;
	public bool visible { get; set; } = true;
}

public class Room : RoomInfo
{
	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", name, visible ? "visible" : "hidden", open ? "open" : "closed", playerCount, maxPlayers);
	}
}

public class RoomOptions
{
	public int maxPlayers;
}
