using UnityEngine;

// The script of Sound_Effect: the effect sounds, silent while EFFECT_ONOFF is 1.
public class EffectSound : MonoBehaviour {
	public AudioClip[] clip;

	bool effect_flag;

	void Start () {
		Set_Effect_Flag();
	}

	void Set_Effect_Flag () {
		effect_flag = PlayerPrefs.GetInt("EFFECT_ONOFF") == 0;	// 0 on, 1 off
	}

	void Set_Play (int n) {
		if (effect_flag) {
			audio.clip = clip[n];
			audio.Play();
		}
	}

	void Play (int n) {
		if (effect_flag) {
			audio.PlayOneShot(clip[n]);
		}
	}
}
