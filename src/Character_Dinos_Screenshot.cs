/*
 * Shows a screenshot button only while this client's own player is inside this object's trigger,
 * and passes button presses to the Screenshot component on the same object.
 */
using UnityEngine;

public class Character_Dinos_Screenshot : MonoBehaviour {
	private GameObject Button_ScreenShot;

	// Use this for initialization
	void Start () {
		// GameObject.Find only finds active objects, so the button must start active; it is hidden
		// right away until the player enters.
		Button_ScreenShot = GameObject.Find("Button ScreenShot");
		Button_ScreenShot.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			if(_PhotonView.isMine)
			{
				Button_ScreenShot.SetActive(true);
			}
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Player")
		{
			PhotonView _PhotonView = other.GetComponent<PhotonView>();
			if(_PhotonView.isMine)
			{
				Button_ScreenShot.SetActive(false);
			}
		}
	}

	public void Button_Screenshot()
	{
		this.GetComponent<Screenshot>().Start_ScreenShot();
	}

}
