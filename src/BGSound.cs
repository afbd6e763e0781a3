using UnityEngine;

// The script of Sound_BG: the park's music and the rides' tracks, numbered as the tellers pass them to Set_Play.
public class BGSound : MonoBehaviour {
	public const int Takeoff = 5;
	public const int Topscan = 6;
	public const int Topspin = 7;

	public AudioClip[] clip;

	void Start () {
		if (PlayerPrefs.GetInt("MUSIC_ONOFF") == 0) {	// 0 on, 1 off
			audio.Play();
		}
	}

	void Set_Play (int n) {
		if (PlayerPrefs.GetInt("MUSIC_ONOFF") == 1 || (audio.isPlaying && audio.clip == clip[n])) {
			return;
		}
		audio.clip = clip[n];
		audio.Play();
	}

	void Play () {
		audio.Play();
	}

	void Stop () {
		audio.Stop();
	}
}
