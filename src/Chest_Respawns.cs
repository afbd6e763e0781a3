/*
 * Runs a timed chest event on the master client. It counts idle_time seconds, spawns chest_count
 * scene chests at random child spawn points, counts play_time seconds, then destroys every object
 * tagged Chest. State, elapsed time and remaining seconds reach the other clients through Photon
 * serialization. Every client updates the countdown label and shows a popup when the event starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chest_Respawns : MonoBehaviour {
	public string load_object_name;
	public int chest_count = 3;
	public float idle_time = 60*60;//stop for a while 休息一下先
	public float play_time = 180;

	public UILabel label_happy_time;
	private Transform[] chest;

	public Equipments_State equipments_State;
	private Equipments_State equipments_State_tmp;
	private float check_time;
	public int show_time;

	// Use this for initialization
	void Start () {
		// GetComponentsInChildren includes this object's own Transform at index 0, which is why
		// the random pick below starts at 1.
		chest = GetComponentsInChildren<Transform>();
	}
	
	// Update is called once per frame
	void Update () {
		if(PhotonNetwork.isMasterClient)
		{
			check_time += Time.deltaTime;
			if(equipments_State == Equipments_State.Idle)
			{
				show_time = (int)(idle_time - check_time);
				if(show_time <= 0)
				{
					equipments_State = Equipments_State.Playing;
					check_time = 0;

					List<Transform> chestList = new List<Transform>(chest);

					for(int i=0; i < chest_count; i++)
					{
						// Integer Random.Range excludes its upper bound, so picks run from 1 to
						// Count-1, and removing each pick keeps a spawn point from being reused.
						// Example: with 5 children plus the root and chest_count 3, the list
						// shrinks from 6 to 3 entries, and at least chest_count children are
						// needed.
						int targetIndex = Random.Range(1, chestList.Count);
						Debug.Log("targetIndex: " + chestList[targetIndex]);
						PhotonNetwork.InstantiateSceneObject(load_object_name, chestList[targetIndex].position, chestList[targetIndex].rotation, 0, null);

						chestList.Remove(chestList[targetIndex]);

					}
				}
			}
			else if(equipments_State == Equipments_State.Playing)
			{
				show_time = (int)(play_time - check_time);
				if(show_time <= 0)
				{
					equipments_State = Equipments_State.Idle;

					check_time = 0;
					GameObject[] chests = GameObject.FindGameObjectsWithTag("Chest");
					for(int i=0; i<chests.Length; i++)
					{
						PhotonNetwork.Destroy(chests[i].gameObject);
					}
				}
			}
		}

		if(equipments_State == Equipments_State.Playing)
			label_happy_time.text = "Happy Time: " + show_time;
		// Comparing against last frame's state catches each change of phase, including changes
		// that arrive over the network on clients that are not master.
		if(equipments_State_tmp == Equipments_State.Idle && equipments_State == Equipments_State.Playing)
		{
			GameObject go = (GameObject)Instantiate(Resources.Load("Popup_Happy", typeof(GameObject)));
			NGUITools.AddChild_NoCreateObject(PopupRoot.go, go);
		}
		else if(equipments_State_tmp == Equipments_State.Playing && equipments_State == Equipments_State.Idle)
			label_happy_time.text = null;
		equipments_State_tmp = equipments_State;

	}

	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if(stream.isWriting)
		{
			stream.SendNext(equipments_State);
			stream.SendNext(check_time);
			stream.SendNext(show_time);
		}
		else
		{
			equipments_State = (Equipments_State)stream.ReceiveNext();
			check_time = (float)stream.ReceiveNext();
			show_time = (int)stream.ReceiveNext();
		}
	}


}
