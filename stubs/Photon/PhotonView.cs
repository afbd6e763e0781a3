// Stand-in for Photon Unity Networking (PUN): PhotonView, an object's identity on the network and its RPCs.
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId;

	// As in PUN: owned by the local player (whose ID is -1 outside a room), or a scene view (ownerId 0) while this player is master.
	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (PhotonNetwork.room == null)
		{
			Debug.LogWarning("Cannot send RPCs in Lobby! RPC dropped: " + methodName);
			return;
		}
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
		if (target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
		object[] args = parameters ?? new object[0];
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (m.Name == methodName && m.IsDefined(typeof(UnityEngine.RPC), true) && m.GetParameters().Length == args.Length)
					m.Invoke(mb, args);
	}
}
