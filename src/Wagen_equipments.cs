/*
 * On the master client only, checks every wagen_check_out_time seconds whether any object tagged
 * Wagen remains. If none do, it removes every Wagen_Ready and asks each Wagen_Respawn to create a
 * fresh one.
 */
using UnityEngine;

public class Wagen_equipments : MonoBehaviour {
	public int player_in_count = 0;
	public Equipments_State wagen_equipments_state = Equipments_State.Idle;
	public int player_in_max_count = 3;
	public float wagen_check_out_time = 180.0f;	// 3분.
	private float wagen_time	=0.0f;
	public BoxCollider boxCollider;
	
	void Start () {
		wagen_equipments_state = Equipments_State.Idle;
		boxCollider = GetComponentInChildren<BoxCollider>();

	}
	
	// Update is called once per frame
	void Update () {
		
		if (PhotonNetwork.isMasterClient)
		{
			// wagen_time starts at 0, so with 180 the first check happens at 180 s and later ones
			// 180 s after the previous check. Checks that still find cars only reset the timer.
			if(Time.time>=wagen_check_out_time+wagen_time)
			{
				wagen_time = Time.time;
				GameObject[] wagens = GameObject.FindGameObjectsWithTag("Wagen");
				if(wagens.Length==0)
				{
					Wagen_Ready[] wagen_readys = FindObjectsOfType(typeof(Wagen_Ready))as Wagen_Ready[];
					foreach(Wagen_Ready wagen_ready in wagen_readys )
					{
							PhotonNetwork.Destroy( wagen_ready.gameObject );
					}
					Wagen_Respawn[] wagen_respawns = FindObjectsOfType(typeof(Wagen_Respawn))as Wagen_Respawn[];
					foreach(Wagen_Respawn wagen_respawn in wagen_respawns )
					{
							wagen_respawn.Create_Wagen();
					}
				}
			}	

		}
		
	}
	void OnTriggerEnter (Collider other)
	{
	}

	void OnTriggerExit (Collider other)
	{
	}
	

}
