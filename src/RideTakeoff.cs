/*
 * Takeoff's ride: Ride_Cycle's timing and sync, nothing of its own.
 */
using UnityEngine;

public class RideTakeoff : Ride_Cycle {}
