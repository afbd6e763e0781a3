/*
 * A ride's two states, sent between copies by Ride_Cycle.
 */
using UnityEngine;

public enum Equipments_State {
	Idle,
	Playing
}
