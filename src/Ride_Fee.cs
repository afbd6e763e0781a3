/*
 * Looks up a ride's fee in points by name: the three arrays share one index, and a ride costs
 * nothing when the player's encrypted prefs hold its land's ticket or when the name isn't listed.
 */
using UnityEngine;

public class Ride_Fee : MonoBehaviour {

	// Ride name, fee in points, and the item id of the pass that makes it free (AllFreeTicket: 1 until bought).
	static string[] ride_name = new string[] {
		"WildeMouse", "Autoscooter", "Booster", "Freefall",
		"Breakdance", "Loopingcoaster", "Flyaway", "Octopus",
		"Wasserride", "Topscan", "Pirate_boat", "Condor",
		"Coaster", "Steamkaroussell", "Frisbee",
		"BigWheel", "Takeoff", "Topspin", "FlyingCircus",
		"AllFreeTicket" };
	static int[] ride_fee = new int[] {
		300, 100, 300, 300,
		300, 400, 200, 200,
		300, 300, 200, 200,
		400, 100, 300,
		100, 200, 300, 200,
		1 };
	static string[] ride_pass = new string[] {
		"themeparkracingland", "themeparkracingland", "themeparkracingland", "themeparkracingland",
		"themeparkhorroland", "themeparkhorroland", "themeparkhorroland", "themeparkhorroland",
		"themeparkwesternland", "themeparkwesternland", "themeparkwesternland", "themeparkwesternland",
		"themeparkfrozenland", "themeparkfrozenland", "themeparkfrozenland",
		"themeparkmagickingdom", "themeparkmagickingdom", "themeparkmagickingdom", "themeparkmagickingdom",
		"themeparkallpark" };

	public static int Get_Ride_Fee (string name) {
		// The keys are set anew on every call, before the ticket is read.
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5", "KEY_PLACEHOLDER_6", "KEY_PLACEHOLDER_7", "KEY_PLACEHOLDER_8", "KEY_PLACEHOLDER_9", "KEY_PLACEHOLDER_10", "KEY_PLACEHOLDER_11" };
		
		for (int i = 0; i < ride_name.Length; i++) {
			if (ride_name[i] == name) {
				// Topscan is index 9: with PLAYER_TICKET_themeparkwesternland at 1 it costs 0,
				// otherwise 300.
				if (EncryptedPlayerPrefs.GetInt("PLAYER_TICKET_" + ride_pass[i]) == 1) {
					return 0;
				}
				return ride_fee[i];
			}
		}
		// An unknown or empty name comes back as 0.
		return 0;
	}
}
