using UnityEngine;

public class LightFlicker : MonoBehaviour {

	void Update () {
		// This is a rough approximation of "Perlin noise", which would be overkill for our purposes.
		float noise = Mathf.Sin(transform.position.x + (15.58213f * Time.time)) + 
					  Mathf.Sin(transform.position.y + (6.4624f * Time.time));

		// Fiddle with noise a little.
		noise *= 0.25f;
		// The sines sum to -2..2, so noise lands in 0..1 and intensity stays between 1.5 and 1.85.
		noise += 0.5f;

		// Apply to the light intensity.
		light.intensity = 1.5f + (0.35f * noise);
	}

}
