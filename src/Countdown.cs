/*
 * Watches its own UILabel each frame and plays sound effect 1 when the text turns into "Wait Time:
 * 3". It compares against last frame's text, so a label that stays the same does not replay the
 * sound.
 */
using UnityEngine;

public class Countdown : MonoBehaviour {
	private UILabel label;
	private GameObject sound_effect;
	private string shown_text;
	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		sound_effect = GameObject.FindWithTag("Sound_Effect");
	}
	
	// Update is called once per frame
	void Update () {
		if(label.text.CompareTo("Wait Time: 3") == 0 && label.text != shown_text)
		{
			sound_effect.SendMessage("Set_Play", 1, SendMessageOptions.DontRequireReceiver);
		}
		shown_text = label.text;

	}

	void Clear_Text()
	{
		label.text = null;
	}
}
