// Stand-in for NGUI: UIToggle, a checkbox; toggles of one group (not 0) exclude each other.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public int group;
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (!value || group == 0) return;
			foreach (UIToggle t in FindObjectsOfType(typeof(UIToggle)) as UIToggle[])
				if (t != this && t.group == group) t.mValue = false;
		}
	}
}
