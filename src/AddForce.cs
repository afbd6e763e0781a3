/*
 * On start, pushes the rigidbody once along its local up by force_value.
 */
using UnityEngine;

public class AddForce : MonoBehaviour
{
    public float force_value=100f;
    void Start()
    {
        Vector3 force = transform.TransformDirection(Vector3.up) * force_value;
        rigidbody.AddForce(force);
    }
}
