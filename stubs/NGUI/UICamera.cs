// Stand-in for NGUI: UICamera, the component that sends UI events while enabled.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
