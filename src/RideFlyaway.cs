/*
 * Flyaway's ride: Ride_Cycle's countdown and sync with no additions.
 */
using UnityEngine;

public class RideFlyaway : Ride_Cycle {}
