using UnityEngine;

public class Rotate : MonoBehaviour {

	public Vector3 axis;
	public float rate;

	/// <summary>
	/// Scaled by deltaTime, so rate is degrees per second about axis.
	/// </summary>
	void Update() {
		// Spin the thing one way.
		transform.Rotate(axis * Time.deltaTime * rate);
	}

}
