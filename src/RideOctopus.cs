/*
 * Octopus's ride: runs the shared Ride_Cycle timing as it is.
 */
using UnityEngine;

public class RideOctopus : Ride_Cycle {}
