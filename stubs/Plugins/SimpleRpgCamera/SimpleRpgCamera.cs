// Stand-in for the SimpleRpgCamera script: a camera controller the player may or may not steer.
using UnityEngine;

public class SimpleRpgCamera : MonoBehaviour
{
	public bool Controllable = true;
	public float distance = 10f;
	public float maxDistance = 30f;
}
