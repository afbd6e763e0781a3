/*
 * Checks the title scene. Title() registers a scene builder, loads the title level and steps once,
 * so Themepark_Main starts with the toggles, input and title sprites wired to it. Tests set
 * PlayerPrefs and Host.Language before calling Title() to check start-up. Other tests call the
 * button handlers directly and check saved prefs, objects tagged "Popup", logged URL, email and
 * notification calls, and the loaded level name. Creating any object tagged "Popup" makes most
 * title actions do nothing.
 */
using UnityEngine;
using Xunit;

public class TitleTests : EngineTest
{
	Themepark_Main main;

	// The title scene as ThemeparkOnline_Main holds it, with the Popup_Map prefab it loads.
	void Title()
	{
		// The prefab is tagged so that Map() and the popup checks find the map once it has been
		// instantiated.
		var map = Host.Prefab("Popup_Map");
		map.tag = "Popup";
		map.AddComponent<Popup_Map>().gameObject_home = Make("Home", parent: map.transform);
		Host.BuildScene = level =>
		{
			// The builder runs on every level load, so other levels, such as the option scene,
			// load empty.
			if (level != "ThemeparkOnline_Main") return;
			var camera = Make("Main Camera", "MainCamera");
			camera.AddComponent<Camera>();
			var boy = Make("Boy").AddComponent<UIToggle>();
			var girl = Make("Girl").AddComponent<UIToggle>();
			// Sharing a group makes the toggles exclusive, so checking one clears the other, which
			// J03 relies on.
			boy.group = girl.group = 1;
			var input = Make("Input", "Input_ID").AddComponent<UIInput>();
			main = camera.AddComponent<Themepark_Main>();
			main._toggle = new[] { boy, girl };
			main.input_ID = input;
			main.sprite_Title = new[] { Make("Title_English"), Make("Title_Korean") };
			// The opened map is parented under this object, which J04 checks through PopupRoot.go.
			Make("PopupRoot").AddComponent<PopupRoot>();
		};
		Application.LoadLevel("ThemeparkOnline_Main");
		// One step lets the new scene's components run their start-up before the tests read them.
		Host.Step();
	}

	/// <summary>
	/// Returns null when no popup exists, and Unity's bool conversion on that null lets
	/// Assert.False(Map()) pass.
	/// </summary>
	static GameObject Map() { return GameObject.FindWithTag("Popup"); }

	[Fact]
	public void J01_Start_shows_title_toggle_and_nickname()
	{
		// PLAYER_TYPE 1 checks the second toggle, and the Korean language shows sprite_Title[1].
		PlayerPrefs.SetInt("PLAYER_TYPE", 1);
		PlayerPrefs.SetString("LOGIN_ID", "Mina");
		Host.Language = SystemLanguage.Korean;
		Title();
		Assert.True(main.sprite_Title[1].activeSelf);
		Assert.False(main.sprite_Title[0].activeSelf);
		Assert.True(main._toggle[1].value);
		Assert.Equal("Mina", main.input_ID.value);
	}

	[Fact]
	public void J01_Start_without_a_saved_nickname_asks_for_one()
	{
		Title();
		Assert.False(main.sprite_Title[1].activeSelf);
		Assert.True(main._toggle[0].value);
		Assert.Equal("Nick Name", main.input_ID.value);
	}

	[Fact]
	public void J02_Submit_saves_the_nickname_and_an_empty_or_default_one_as_Unnamed()
	{
		Title();
		main.input_ID.value = "Mina";
		main.OnSubmit();
		Assert.Equal("Mina", PlayerPrefs.GetString("LOGIN_ID"));
		// The empty string and the placeholder "Nick Name" are both stored and shown as "Unnamed".
		foreach (string empty in new[] { "", "Nick Name" })
		{
			main.input_ID.value = empty;
			main.OnSubmit();
			Assert.Equal("Unnamed", PlayerPrefs.GetString("LOGIN_ID"));
			Assert.Equal("Unnamed", main.input_ID.value);
		}
	}

	[Fact]
	public void J03_the_checked_toggle_is_saved_but_not_under_a_popup()
	{
		Title();
		main._toggle[1].value = true;
		main.Checkbox_ChangeValue();
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_TYPE"));
		// Once a popup is present the change is ignored, so PLAYER_TYPE stays at 1.
		Make("Popup", "Popup");
		main._toggle[0].value = true;
		main.Checkbox_ChangeValue();
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_TYPE"));
	}

	[Fact]
	public void J04_Enter_opens_one_map_without_Home_and_locks_the_title_until_it_closes()
	{
		Title();
		main.input_ID.value = "Mina";
		main.Button_Enter();
		Host.Step();
		GameObject map = Map();
		Assert.Same(PopupRoot.go.transform, map.transform.parent);
		Assert.False(map.transform.Find("Home").gameObject.activeSelf);
		Assert.False(main._toggle[0].enabled || main._toggle[1].enabled || main.input_ID.enabled);
		Assert.Equal("Mina", PlayerPrefs.GetString("LOGIN_ID"));
		// A second Enter while the map is open creates no second popup.
		main.Button_Enter();
		Host.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("Popup"));
		map.SendMessage("Button_Close");
		Host.Step();
		Assert.False(Map());
		Assert.True(main._toggle[0].enabled && main._toggle[1].enabled && main.input_ID.enabled);
	}

	[Fact]
	public void J05_More_SMS_Privacy_open_their_pages_and_Option_loads_the_options()
	{
		Title();
		main.Button_More();
		main.Button_SMS();
		main.Button_Privacy();
		Assert.True(Logged("OpenURL: market://search?q=pub:braraNix"));
		Assert.True(Logged("OpenURL: https://www.facebook.com/themepark.fanpage"));
		Assert.True(Logged("OpenURL: http://www.sample-studio.example/PRIVACYPOLICY.html"));
		main.Button_Option();
		Host.Step();
		Assert.Equal("ThemeparkOnline_Option", Application.loadedLevelName);
	}

	[Fact]
	public void J05_Email_speaks_the_system_language_nothing_opens_under_a_popup_and_pause_notifies()
	{
		Host.Language = SystemLanguage.Korean;
		Title();
		main.Button_Email();
		Assert.True(Logged("subject '놀이기구 타타타"));
		// For Korean the subject line is localized, while French gets the English subject line.
		Host.Language = SystemLanguage.French;
		main.Button_Email();
		Assert.True(Logged("subject 'Theme Park Rider Download URL"));
		Make("Popup", "Popup");
		Host.Log.Clear();
		main.Button_Email();
		main.Button_More();
		// With a popup open, Email, More and unpausing log nothing. Pausing then schedules the
		// notification 5 s ahead.
		Host.Pause(false);
		Assert.False(Logged("Email composer") || Logged("OpenURL") || Logged("Notification"));
		Host.Pause(true);
		Assert.True(Logged("Notification in 5 s: Theme Park Rider / Have a Good Day!"));
	}

	[Fact]
	public void J10_J11_the_current_map_button_just_closes_another_park_drops_banners_and_moves_there()
	{
		Title();
		var ad = Make("AdMob", "AdMob").AddComponent<Admob>();
		Host.Step();
		main.Button_Enter();
		Host.Step();
		// Choosing the current park only closes the map, unlocks the title and leaves the banner
		// in place.
		Map().SendMessage("Button_Main");
		Host.Step();
		Assert.False(Map());
		Assert.True(main._toggle[0].enabled);
		Assert.False(Banner(ad).IsDestroyed);
		main.Button_Enter();
		Host.Step();
		Map().SendMessage("Button_WesternLand");
		// The banner is destroyed as soon as the button is handled, before the step that loads the
		// new level.
		Assert.True(Banner(ad).IsDestroyed);
		Host.Step();
		Assert.Equal("ThemeparkOnline_WesternLand", Application.loadedLevelName);
	}

	[Fact]
	public void J11_Move_Scene_leaves_the_connection_the_option_scene_left_open()
	{
		Title();
		PhotonNetwork.ConnectToMaster("app-us.exitgamescloud.com", 5055, "", "WesternLand");
		Host.Step();
		// A connection opened earlier is closed when Move_Scene runs.
		main.SendMessage("Move_Scene", "ThemeparkOnline_WesternLand");
		Assert.Equal(ConnectionState.Disconnected, PhotonNetwork.connectionState);
	}

}
