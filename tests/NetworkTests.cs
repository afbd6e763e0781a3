/*
 * Checks a park's network life: finding or creating a room, the reconnect notice, pause and
 * resume, the map popup, scene moves, the connection state label, taking over as master, and
 * spawning the chosen character. Before Load, a test sets server state through the PhotonNetwork
 * Host_ hooks: extra rooms, an unreachable server or a dropped link. Load registers the park
 * prefabs and installs Host.BuildScene, which builds the camera, buttons, popups, ad, network and
 * spawn objects each time a level loads. It then loads the level and steps once. Because each
 * build reassigns button and ad, after a reload these fields point at the new scene's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests : EngineTest
{
	GameButton button;
	Admob ad;
	const string Park = "ThemeparkOnline_WesternLand";

	/// <summary>
	/// This Prefab adds only a PhotonView, so the network code can instantiate the prefab by name.
	/// </summary>
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		var p = Host.Prefab(name);
		p.tag = tag;
		p.AddComponent<PhotonView>();
		return p;
	}

	// A park scene as its scene file holds it, with the prefabs it loads; stepped once.
	void Load(string level = Park)
	{
		Prefab("Player_Boy", "Player");
		Prefab("Player_Girl", "Player");
		Prefab("Ride");
		var notice = Prefab("Notice_Network", "Notice_Network");
		Make("UILabel Content", parent: notice.transform).AddComponent<UILabel>();
		notice.AddComponent<Notice_Network>();
		var map = Prefab("Popup_Map", "Popup");
		map.AddComponent<Popup_Map>().gameObject_home = Make("Home", parent: map.transform);
		// The level name l is not read, so every level loaded during a test, including a reload,
		// gets these same objects.
		Host.BuildScene = l =>
		{
			var camera = Make("Main Camera", "MainCamera");
			camera.AddComponent<Camera>();
			camera.AddComponent<SimpleRpgCamera>();
			camera.AddComponent<MobileSimpleRpgCamera>();
			button = camera.AddComponent<GameButton>();
			button.ItemShop = Make("Item_Shop", "Item_Shop");
			button.ItemShop.SetActive(false);
			button.ItemShop_Items = Make("Items");
			button.Buttons = Make("Buttons");
			button.label_Player_Point = Make("Point").AddComponent<UILabel>();
			button.label_Player_Star = Make("Star").AddComponent<UILabel>();
			button.button_Transforming = Make("Transforming");
			button.button_camera_change = Make("Camera_Change");
			Make("PopupRoot").AddComponent<PopupRoot>();
			ad = Make("AdMob", "AdMob").AddComponent<Admob>();
			Make("Network").AddComponent<Network>();
			// The spawn point sits at (5, 0, 5), where J16 expects the first character to appear.
			Make("Spawn_Player").AddComponent<Spawn_Player>().transform.position = new Vector3(5, 0, 5);
			// Only the master instantiates this object, so the check for Ride(Clone) shows which
			// client is master.
			Make("Ride_Spot").AddComponent<LoadSceneObject>().load_object_name = "Ride";
		};
		Application.LoadLevel(level);
		Host.Step();
	}

	static GameObject Notice() { return GameObject.FindWithTag("Notice_Network"); }

	[Fact]
	public void J12_an_empty_server_gets_a_new_room_whose_master_creates_the_scene_objects_and_quit_leaves()
	{
		Load();
		// Four steps are enough to connect, get into a room and let the master create the scene
		// objects.
		Host.Steps(4);
		Assert.StartsWith("Cat_Friends_Room_0", PhotonNetwork.room.name);
		Assert.Equal(20, PhotonNetwork.room.maxPlayers);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.True(GameObject.Find("Ride(Clone)"));
		Host.Quit();
		Assert.False(PhotonNetwork.connected);
	}

	[Fact]
	public void J12_a_room_with_space_is_joined_and_only_its_master_creates_scene_objects()
	{
		// A room at 20 of 20 players is passed over, and the room with 3 of 20 is joined. Joining
		// an existing room leaves this client a guest, so no Ride is made and nothing is logged as
		// an error.
		PhotonNetwork.Host_AddRoom("Full", 20, 20);
		Room open = PhotonNetwork.Host_AddRoom("Open", 3, 20);
		Load();
		Host.Steps(4);
		Assert.Same(open, PhotonNetwork.room);
		Assert.False(PhotonNetwork.isMasterClient);
		Assert.False(GameObject.Find("Ride(Clone)") || Logged("Error"));
	}

	[Fact]
	public void J12_a_failed_connection_opens_one_notice_never_over_the_item_shop_and_drops_banners()
	{
		PhotonNetwork.Host_Unreachable = true;
		Load();
		// While the item shop is open the notice is held back. Once the shop closes, a single step
		// puts the notice under PopupRoot and destroys the ad banner. A second exit does not add a
		// second notice.
		button.Button_ItemShop_On();
		Host.Steps(3);
		Assert.False(Notice());
		button.Button_ItemShop_Exit();
		Host.Step();
		Assert.Same(PopupRoot.go.transform, Notice().transform.parent);
		Assert.True(Banner(ad).IsDestroyed);
		button.Button_ItemShop_Exit();
		Host.Step();
		Assert.Single(GameObject.FindGameObjectsWithTag("Notice_Network"));
	}

	[Fact]
	public void J12_resume_closes_popups_and_notices_and_pause_disconnects_and_notifies()
	{
		Load();
		Host.Steps(4);
		Make("Popup", "Popup");
		Make("Notice", "Notice");
		// Pause(false) is a resume: it removes everything tagged Popup or Notice, keeps the
		// connection and sends no notification. Pause(true) disconnects at once and logs a
		// notification due in 5 seconds.
		Host.Pause(false);
		Host.Step();
		Assert.False(GameObject.FindWithTag("Popup") || GameObject.FindWithTag("Notice"));
		Assert.True(PhotonNetwork.connected);
		Assert.False(Logged("Notification"));
		Host.Pause(true);
		Assert.False(PhotonNetwork.connected);
		Assert.True(Logged("Notification in 5 s: Themepark Rider"));
	}

	[Fact]
	public void J13_Yes_leaves_and_reloads_this_park_which_reconnects()
	{
		PhotonNetwork.Host_Unreachable = true;
		Load();
		Host.Steps(2);
		PhotonNetwork.Host_Unreachable = false;
		// The server becomes reachable after two steps. Button_Yes then reloads the same park, so
		// the load is logged twice, once by Load and once by the reload. The rebuilt scene joins a
		// room and has no notice.
		Notice().SendMessage("Button_Yes");
		Host.Steps(5);
		Assert.Equal(2, Host.Log.Count(l => l == "Loading level " + Park));
		Assert.NotNull(PhotonNetwork.room);
		Assert.False(Notice());
	}

	[Fact]
	public void J13_the_notice_speaks_the_system_language_and_No_goes_to_the_start()
	{
		Host.Language = SystemLanguage.Korean;
		PhotonNetwork.Host_Unreachable = true;
		Load();
		Host.Steps(3);
		// The notice text follows Host.Language, which is Korean here.
		Assert.Equal("네트워크 연결이 끊어졌습니다. 다시 연결할까요?", Notice().GetComponentInChildren<UILabel>().text);
		Notice().SendMessage("Button_No");
		Host.Step();
		Assert.Equal("ThemeparkOnline_Default", Application.loadedLevelName);
	}

	[Fact]
	public void J10_in_a_park_the_map_shows_Home_Close_gives_the_buttons_back_and_Home_leaves()
	{
		Load();
		Host.Steps(4);
		// Opening the map in a park shows its Home button and hides the game buttons, and Close
		// restores them. Button_Home destroys the banner before any step, and the next step loads
		// the start scene.
		button.Button_Map();
		Host.Step();
		GameObject map = GameObject.FindWithTag("Popup");
		Assert.True(map.transform.Find("Home").gameObject.activeSelf);
		Assert.False(button.Buttons.activeSelf);
		map.SendMessage("Button_Close");
		Host.Step();
		Assert.True(button.Buttons.activeSelf);
		Assert.False(GameObject.FindWithTag("Popup"));
		button.Button_Map();
		Host.Step();
		GameObject.FindWithTag("Popup").SendMessage("Button_Home");
		Assert.True(Banner(ad).IsDestroyed);
		Host.Step();
		Assert.Equal("ThemeparkOnline_Default", Application.loadedLevelName);
	}

	[Fact]
	public void J11_Move_Scene_in_a_park_leaves_the_network_before_loading()
	{
		Load();
		Host.Steps(4);
		// Move_Scene disconnects before returning, and the named level loads on the next step.
		Camera.main.SendMessage("Move_Scene", "ThemeparkOnline_FrozenLand");
		Assert.False(PhotonNetwork.connected);
		Host.Step();
		Assert.Equal("ThemeparkOnline_FrozenLand", Application.loadedLevelName);
	}

	[Fact]
	public void J14_the_label_shows_the_detailed_connection_state()
	{
		Load();
		var label = Make("State").AddComponent<UILabel>();
		label.gameObject.AddComponent<Label_Network_Stete>();
		Host.Step();
		// The label shows Joining after one step and Joined after two more, and it shows
		// Disconnected one step after the link drops.
		Assert.Equal("Joining", label.text);
		Host.Steps(2);
		Assert.Equal("Joined", label.text);
		PhotonNetwork.Host_Drop();
		Host.Step();
		Assert.Equal("Disconnected", label.text);
	}

	[Fact]
	public void J15_Changeserver_makes_this_player_master_and_hides_the_room()
	{
		// A room with 2 players is joined as a guest. Change_Server makes this client master
		// without a step and hides the room, so the room list comes back empty.
		Room other = PhotonNetwork.Host_AddRoom("Other", 2, 20);
		Load();
		Host.Steps(4);
		Assert.False(PhotonNetwork.isMasterClient);
		Make("Changeserver").AddComponent<Changeserver>().Change_Server();
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.False(other.visible);
		Assert.Empty(PhotonNetwork.GetRoomList());
	}

	[Fact]
	public void J15_Test_SetMaster_offers_its_button_only_to_its_own_view()
	{
		// The editor platform lets Test_SetMaster draw its GUI. A view owned by player 1 logs the
		// room's maximum of 20 but offers no Set Master button, while a view owned by the local
		// player offers one, and pressing it makes this client master.
		Host.Platform = RuntimePlatform.OSXEditor;
		PhotonNetwork.Host_AddRoom("Other", 2, 20);
		Load();
		Host.Steps(4);
		var remote = Make("Remote");
		remote.AddComponent<PhotonView>().ownerId = 1;
		remote.AddComponent<Test_SetMaster>();
		Host.Step();
		Assert.True(Logged("ROOM MAX COUNT: 20"));
		Assert.False(Host.Press("Set Master"));
		var mine = Make("Mine");
		mine.AddComponent<PhotonView>().ownerId = PhotonNetwork.player.ID;
		mine.AddComponent<Test_SetMaster>();
		Host.Step();
		Assert.True(Host.Press("Set Master"));
		Assert.True(PhotonNetwork.isMasterClient);
	}

	[Fact]
	public void J15_Test_SetMaster_on_Android_draws_nothing_and_throws_nothing()
	{
		// Host.Platform is left at its default here. No Set Master button is offered, and a GUI
		// pass logs no exception.
		var mine = Make("Mine");
		mine.AddComponent<PhotonView>();
		mine.AddComponent<Test_SetMaster>();
		Host.Step();
		Assert.False(Host.Press("Set Master"));
		Host.GuiPass();
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void J16_the_chosen_character_appears_on_joining_and_Create_Player_replaces_it_in_place()
	{
		// PLAYER_TYPE 1 spawns Player_Girl and 0 spawns Player_Boy. Create_Player, given the old
		// player's transform, replaces that player at its position (9, 0, 1) with a single new one
		// owned by this client.
		PlayerPrefs.SetInt("PLAYER_TYPE", 1);
		Load();
		Host.Steps(4);
		GameObject girl = GameObject.FindWithTag("Player");
		Assert.Equal("Player_Girl(Clone)", girl.name);
		Assert.Equal(new Vector3(5, 0, 5), girl.transform.position);
		girl.transform.position = new Vector3(9, 0, 1);
		PlayerPrefs.SetInt("PLAYER_TYPE", 0);
		GameObject.Find("Spawn_Player").SendMessage("Create_Player", girl.transform);
		Host.Step();
		GameObject boy = Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Equal("Player_Boy(Clone)", boy.name);
		Assert.Equal(new Vector3(9, 0, 1), boy.transform.position);
		Assert.True(boy.GetComponent<PhotonView>().isMine);
	}
}
