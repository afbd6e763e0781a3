// Stand-in for the MobileSimpleRpgCamera script: the touch version of SimpleRpgCamera.
using UnityEngine;

public class MobileSimpleRpgCamera : MonoBehaviour
{
	public bool Controllable = true;
	public float distance = 10f;
	public float maxDistance = 30f;
}
