// Stand-in for NGUI's HUD Text add-on: HUDText, labels that leave after their time, and a country label.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public float time;
		public float stay;
		public UILabel label;
	}

	public UILabel country;
	public List<Entry> mList = new List<Entry>();

	void Awake()
	{
		if (country == null) country = NewLabel("Country");
	}

	UILabel NewLabel(string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = transform;
		return go.AddComponent<UILabel>();
	}

	public void Add(object obj, Color c, float stayDuration, bool flag)
	{
		Entry e = new Entry { time = Time.time, stay = stayDuration, label = NewLabel("Entry") };
		e.label.text = obj == null ? "" : obj.ToString();
		e.label.color = c;
		mList.Add(e);
	}

	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			if (Time.time < mList[i].time + mList[i].stay) continue;
			if (mList[i].label != null) Destroy(mList[i].label.gameObject);
			mList.RemoveAt(i);
		}
	}

	public string Get_mList_Label()
	{
		return mList.Count > 0 ? mList[0].label.text : "";
	}

	// A copy seen on another device has no entry yet: the name comes as a lasting one.
	public void Set_mList_Label(string text)
	{
		if (mList.Count == 0) Add(text, Color.white, 86400f, false);
		foreach (Entry e in mList) e.label.text = text;
	}

	public void Set_Country_Label(string text)
	{
		country.text = text;
	}
}
