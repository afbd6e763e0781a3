// Stand-in for NGUI's HUD Text add-on: UIFollowTarget, keeps a HUD object on its target; hidden children when not visible.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	bool mVisible = true;

	public bool isVisible
	{
		get { return mVisible; }
		set
		{
			mVisible = value;
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(value);
		}
	}

	void LateUpdate()
	{
		if (target != null) transform.position = target.position;
	}
}
