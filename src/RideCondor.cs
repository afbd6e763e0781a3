/*
 * Condor's ride: the shared Ride_Cycle timing and sync unchanged.
 */
using UnityEngine;

public class RideCondor : Ride_Cycle {}
