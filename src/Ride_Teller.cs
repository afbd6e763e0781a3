/*
 * Runs the ride delegate list on every physics step in which a Player-tagged collider enters or
 * stays in the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ride_Teller : MonoBehaviour
{
	static public UIEventTrigger current;
	public List<EventDelegate> ride = new List<EventDelegate>();

	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			OnEnter();
		}
	}

	void OnTriggerStay(Collider other)
	{	
		OnTriggerEnter(other);
	}

	void OnTriggerExit(Collider other)
	{

	}

	void OnEnter()
	{
		EventDelegate.Execute(ride);
	}
}
