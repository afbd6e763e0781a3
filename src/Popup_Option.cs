/*
 * Options popup for sound effects and music. 0 means on and 1 means off for both EFFECT_ONOFF and
 * MUSIC_ONOFF, and each button saves its value and notifies the sound objects at once.
 */
using UnityEngine;

public class Popup_Option : MonoBehaviour
{
    public UIToggle[] toggle_Effect;
    public UIToggle[] toggle_Music;
    
    // Use this for initialization
    void Start()
    {
        // The saved value doubles as the toggle index, and prefs never saved read as 0, so both
        // start on.
        toggle_Effect[PlayerPrefs.GetInt("EFFECT_ONOFF")].value = true;
        toggle_Music[PlayerPrefs.GetInt("MUSIC_ONOFF")].value = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Button_Close()
    {
        Camera.main.SendMessage("Button_Option_Exit", SendMessageOptions.DontRequireReceiver);

        Destroy(this.gameObject);
    }

    public void  Button_EffectON()
    {
        PlayerPrefs.SetInt("EFFECT_ONOFF", 0);
        // Broadcast reaches the Sound object and all its children, so every effect source hears of
        // the change.
        GameObject.Find("Sound").BroadcastMessage("Set_Effect_Flag", SendMessageOptions.DontRequireReceiver);

    }

    public void  Button_EffectOFF()
    {
        PlayerPrefs.SetInt("EFFECT_ONOFF", 1);
        GameObject.Find("Sound").BroadcastMessage("Set_Effect_Flag", SendMessageOptions.DontRequireReceiver);
    }

    public void  Button_MusicON()
    {
        PlayerPrefs.SetInt("MUSIC_ONOFF", 0);
        // Music is started or stopped on the Sound_BG object right away as well as being saved.
        GameObject.FindWithTag("Sound_BG").SendMessage("Play", SendMessageOptions.DontRequireReceiver);

    }

    public void  Button_MusicOFF()
    {
        PlayerPrefs.SetInt("MUSIC_ONOFF", 1);
        GameObject.FindWithTag("Sound_BG").SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
    }
}
