// Stand-in for NGUI: UISlider, a bar filled from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}
