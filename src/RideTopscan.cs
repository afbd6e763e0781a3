/*
 * Topscan's ride: the shared Ride_Cycle countdown and sync unchanged.
 */
using UnityEngine;

public class RideTopscan : Ride_Cycle {}
