// Stand-in for NGUI: UIEventTrigger, a component that fires event delegates.
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
}
