/*
 * Swaps the saved player type between 0 and 1 and respawns the local player on entry, at most once
 * every three seconds.
 */
using UnityEngine;

public class Hell_Gate : MonoBehaviour
{
	private float check_time;
	private float delay_time = 3f;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView PV = other.GetComponent<PhotonView>();
			// Example: accepted at 10s, re-entry at 12s ignored, at 13s accepted.
			if(PV.isMine && Time.time - check_time >= delay_time)
			{
				check_time = Time.time;
				
				// 남자 <-> 여자 바꾸기
				int player_type = PlayerPrefs.GetInt("PLAYER_TYPE");
				player_type = (player_type == 0) ? 1 : 0;
				PlayerPrefs.SetInt("PLAYER_TYPE", player_type);
				
				GameObject.Find("Spawn_Player").SendMessage("Create_Player", PV.gameObject.transform);
				audio.Play();
			}
		}
	}
	
}
