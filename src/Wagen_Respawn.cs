using UnityEngine;

public class Wagen_Respawn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Create_Wagen()
		{
			PhotonNetwork.InstantiateSceneObject("Wagen_Ready",transform.position,transform.rotation,0,null);
		}
}
