/*
 * When Create_SceneObject is called, spawns the named resource as a Photon scene object at this
 * transform's position and rotation.
 */
using UnityEngine;

public class LoadSceneObject : MonoBehaviour {
	
	public string load_object_name;

	public void Create_SceneObject(){

		PhotonNetwork.InstantiateSceneObject(load_object_name, transform.position, transform.rotation, 0, null);

	}
}
