/*
 * Drives the title screen: it restores the saved player type and nickname into the toggles and
 * input field, saves changes to PlayerPrefs, and opens the map popup or external pages from
 * buttons. Most handlers first look for an object tagged Popup and return if one exists, so the
 * screen ignores input while a popup is open. Button_Enter saves the name through OnSubmit before
 * locking the toggles and input and opening the map popup; Button_Map_Exit undoes that lock.
 */
using UnityEngine;
using System;

	public class Themepark_Main : MonoBehaviour {
	public UIToggle[] _toggle;
	public UIInput input_ID;
	public GameObject[] sprite_Title;

	UIInput mInput;
	// Use this for initialization
	void Start () {
			// Overwrites the stored master server address on every start.
			PlayerPrefs.SetString ("MASTER_SERVER_ADDRESS", "app-us.exitgamescloud.com");
		if (Application.systemLanguage == SystemLanguage.Korean) {
				// Hides the title sprite for the other language: index 0 when Korean, index 1
				// otherwise.
				sprite_Title [0].SetActive(false);
		} else {
				sprite_Title [1].SetActive(false);
		}

		// GetInt returns 0 for a missing key, so a first run selects the first toggle. Any stored
		// value must be 0 or 1 to index the two toggles.
		int player_type = PlayerPrefs.GetInt ("PLAYER_TYPE");
		_toggle [player_type].value = true;

		GameObject ObjInput = GameObject.FindWithTag ("Input_ID");
		if (ObjInput) {
			mInput= ObjInput.GetComponent<UIInput>();
		}	
		string id = PlayerPrefs.GetString ("LOGIN_ID");
		if (string.IsNullOrEmpty (id)) {
			id = "Nick Name";
		}
		// Relies on an object tagged Input_ID being present, since mInput is only assigned when
		// one is found.
		mInput.value = id;

		Debug.Log ("DateTime.UtcNow: " + DateTime.UtcNow);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Button_Enter()
	{
		GameObject popup = GameObject.FindWithTag ("Popup");
		if(popup)
		{
			return;
		}
		OnSubmit ();
		_toggle [0].enabled = false;
		_toggle [1].enabled = false;
		input_ID.enabled = false;
		GameObject go = Instantiate (Resources.Load ("Popup_Map", typeof(GameObject))) as GameObject;
		NGUITools.AddChild_NoCreateObject(PopupRoot.go,go);
	}

	void Button_Map_Exit()
	{
		_toggle [0].enabled = true;
		_toggle [1].enabled = true;
		input_ID.enabled = true;
	}

	public void Button_More()
	{
		GameObject popup = GameObject.FindWithTag ("Popup");
		if(popup)
		{
			return;
		}
		Application.OpenURL ("market://search?q=pub:braraNix");
	}
	public void OnSubmit()
	{
		GameObject popup = GameObject.FindWithTag ("Popup");
		if(popup)
		{
			return;
		}
		string _Text = mInput.value;
		Debug.Log ("OnSubmit============ "+_Text);
		// The placeholder counts as no name: an empty field or "Nick Name" is saved as "Unnamed",
		// and the field is changed to show it.
		if(!string.IsNullOrEmpty(_Text) && string.Compare(_Text ,"Nick Name" )!=0)
		{
			PlayerPrefs.SetString("LOGIN_ID",_Text);
		}
		else
		{
			PlayerPrefs.SetString("LOGIN_ID","Unnamed");	
			mInput.value = "Unnamed";
		}
	}

	public void Checkbox_ChangeValue()
	{
		GameObject popup = GameObject.FindWithTag ("Popup");
		if(popup)
		{
			return;
		}
		Debug.Log ("map: " + popup);
		// Both toggles are checked in turn, so if both were on, the stored type ends as 1.
		if (_toggle [0].value == true) {
			PlayerPrefs.SetInt ("PLAYER_TYPE", 0);
		} 
		if (_toggle [1].value == true) {
			PlayerPrefs.SetInt ("PLAYER_TYPE", 1);
		}
	}

	public void Button_Email(){
		GameObject popup = GameObject.FindWithTag ("Popup");
		if(popup)
		{
			return;
		}
		Debug.Log ("Button_Email============");
		if (Application.systemLanguage == SystemLanguage.Korean) {
			EtceteraAndroid.showEmailComposer (string.Empty, "놀이기구 타타타 온라인 다운로드 URL https://play.google.com/store/apps/details?id=com.lanmeVan.ThemeparkOnline",
			                                  "다운로드 URL https://play.google.com/store/apps/details?id=com.lanmeVan.ThemeparkOnline", true);
		} else {
			EtceteraAndroid.showEmailComposer (string.Empty, "Theme Park Rider Download URL https://play.google.com/store/apps/details?id=com.lanmeVan.ThemeparkOnline",
			                                  "Download URL https://play.google.com/store/apps/details?id=com.lanmeVan.ThemeparkOnline", true); 
		}
	}

	public void Button_SMS(){
				Application.OpenURL("https://www.facebook.com/themepark.fanpage");
	}

	void Move_Scene(string scene)
	{
		if(PhotonNetwork.connected) PhotonNetwork.Disconnect();
		Application.LoadLevel(scene);
	}

	public void Button_Option()
	{

		Application.LoadLevel ("ThemeparkOnline_Option");
	}

	public void Button_Privacy()
	{
		Application.OpenURL ("http://www.sample-studio.example/PRIVACYPOLICY.html");
	}
	void OnApplicationPause(bool pauseStatus) { 
		Debug.Log ("OnApplicationPause: " + pauseStatus);
				if (pauseStatus == true) {
						// Schedules a local reminder each time the app is sent to the background.
						EtceteraAndroid.scheduleNotification (5, "Theme Park Rider", "Have a Good Day!", 
						                         "Have a Good Day!", "my-special-data");
						
				}
		}
}
