/*
 * Booster's ride: Ride_Cycle's timing and sync, nothing added.
 */
using UnityEngine;

public class RideBooster : Ride_Cycle {}
