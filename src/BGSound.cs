using UnityEngine;

// Background tracks for Set_Play, after the 1-4 the other tellers pass.
public static class BGSound {
	public const int Takeoff = 5;
	public const int Topscan = 6;
	public const int Topspin = 7;
}
