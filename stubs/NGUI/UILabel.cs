// Stand-in for NGUI: UILabel, a text widget.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public int fontSize = 16;
	public int defaultFontSize = 16;
	public Color color = Color.white;
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
