/*
 * Builds a park scene for GameButton and drives it the way the HUD's buttons and messages would.
 * HudScene.Park creates the camera with both RPG controllers and GameButton, the popup and HUD
 * roots, the ad object, a hidden item shop with labels, tabs and two preview characters, and the
 * hidden list roots. It also registers list and popup prefabs with Host and, for a networked park,
 * a player prefab and spawner. The small helpers read results back from that scene: shown items,
 * selection sprites, encrypted prefs, listed clones and the banner. Each HudTests case calls Park
 * first, then presses buttons or sends messages, steps the host and asserts labels, saved prefs,
 * active objects, camera control and banner state.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

// A park scene's HUD as GameButton needs it, with the item shop, its roots and its item lists.
public abstract class HudScene : EngineTest
{
	/// <summary>
	/// Park fills these in; player stays null in the networked park, where the player is the
	/// spawned Player_Boy clone instead.
	/// </summary>
	protected GameButton hud;
	protected GameObject shop, items, buttons, transforming, cameraButton;
	protected UILabel shopPoint, shopStar;
	protected Item_Shop itemShop;
	protected Player_Character player, boy, girl;
	protected SimpleRpgCamera rpg;
	protected MobileSimpleRpgCamera mobileRpg;

	/// <summary>
	/// Every object is made before GameButton is added and given its references, and one Host.Step
	/// then starts the scene; tests that need network join or spawning step further themselves.
	/// </summary>
	protected void Park(bool network = false)
	{
		var cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		rpg = cam.AddComponent<SimpleRpgCamera>();
		mobileRpg = cam.AddComponent<MobileSimpleRpgCamera>();
		Make("PopupRoot").AddComponent<PopupRoot>();
		Make("HUDRoot").AddComponent<HUDRoot>();
		Make("AdMob", "AdMob").AddComponent<Admob>();
		shop = Make("Item_Shop", "Item_Shop");
		// The shop starts inactive, so the J18 tests can tell from activeSelf whether a press
		// opened it.
		shop.SetActive(false);
		shopPoint = Make("Label", parent: Make("Sprite Point", parent: shop.transform).transform).AddComponent<UILabel>();
		shopStar = Make("Label", parent: Make("Sprite Star", parent: shop.transform).transform).AddComponent<UILabel>();
		var tabs = new Transform[7];
		// Tabs sit at x = 0, 100, ..., 600; opening tab 1 puts button_focus at x 100, which is how
		// the Ticket test checks the chosen tab.
		for (int i = 0; i < 7; i++) (tabs[i] = Make("Tab" + i, parent: shop.transform).transform).localPosition = new Vector3(i * 100, 0, 0);
		// The two shop previews are children of the shop, built like the player so items can be
		// shown on them.
		boy = Character("Boy", "Item_Player", shop.transform);
		girl = Character("Girl", "Item_Player", shop.transform);
		itemShop = shop.AddComponent<Item_Shop>();
		itemShop.button_focus = Make("Focus", parent: shop.transform).transform;
		itemShop.buttons = tabs;
		itemShop.item_Players = new[] { boy.gameObject, girl.gameObject };
		items = Make("ItemShop_Items");
		items.SetActive(false);
		items.AddComponent<UICamera>();
		// Each list root becomes a child named after its type, e.g. ItemsRoot_Pass, so Listed can
		// look for ItemsRoot_Pass/Items_Pass(Clone).
		foreach (System.Type t in new[] { typeof(ItemsRoot_Point), typeof(ItemsRoot_Pass), typeof(ItemsRoot_Hair), typeof(ItemsRoot_Cloth), typeof(ItemsRoot_Accessory), typeof(ItemsRoot_Pet), typeof(ItemsRoot_Car) })
			Make(t.Name, parent: items.transform).AddComponent(t);
		// Each name here is registered as an empty prefab; Item later adds items to it.
		foreach (string n in new[] { "Items_Point", "Items_Pass", "Items_Hair", "Items_Hair_GIRL", "Items_Cloth", "Items_Cloth_GIRL", "Items_Accessory", "Items_Pet", "Items_Car" })
			Host.Prefab(n);
		foreach (string n in new[] { "Popup", "Popup_Ok" })
		{
			var p = Host.Prefab(n);
			p.tag = "Popup";
			Make("UILabel Content", parent: p.transform).AddComponent<UILabel>();
			// Both popup prefabs carry the Popup tag and a content label; star_popup_flag is true
			// only on Popup_Ok.
			p.AddComponent<Popup>().star_popup_flag = n == "Popup_Ok";
		}
		// The networked park has no ready-made player: Player_Boy brings the Camera_Target the
		// camera test uses and a Pivot whose ChatParticipant shows the Name_Tag prefab, and
		// Network and Spawn_Player create it over the following steps.
		if (network)
		{
			var p = Host.Prefab("Player_Boy");
			p.tag = "Player";
			Make("Camera_Target", parent: p.transform);
			var pivot = Make("Pivot", parent: p.transform);
			p.AddComponent<PhotonView>();
			var nameTag = Host.Prefab("Name_Tag");
			Make("Text", parent: nameTag.transform).AddComponent<HUDText>();
			pivot.AddComponent<ChatParticipant>().prefab = nameTag;
			Host.Prefab("Notice_Network").tag = "Notice_Network";
			Make("Network").AddComponent<Network>();
			Make("Spawn_Player").AddComponent<Spawn_Player>();
		}
		else player = Character("Player", "Player");
		buttons = Make("Buttons");
		transforming = Make("Button_Transforming");
		cameraButton = Make("Button_Camera");
		// GameButton sits on the camera object, next to the two RPG controllers whose Controllable
		// flags the tests read.
		hud = cam.AddComponent<GameButton>();
		hud.ItemShop = shop;
		hud.ItemShop_Items = items;
		hud.Buttons = buttons;
		hud.label_Player_Point = Make("Point").AddComponent<UILabel>();
		hud.label_Player_Star = Make("Star").AddComponent<UILabel>();
		hud.button_Transforming = transforming;
		hud.button_camera_change = cameraButton;
		Host.Step();
	}

	protected void Open(int tab)
	{
		// The saved focus tab is set before opening, as the shop tab follows
		// ITEMSHOP_BUTTON_FOCUS, and two steps follow so the shop and its list are in place when
		// the test reads them.
		PlayerPrefs.SetInt("ITEMSHOP_BUTTON_FOCUS", tab);
		hud.Button_ItemShop_On();
		Host.Steps(2);
	}

	// An item of a list prefab, as the prefab holds it.
	protected static GameObject Item(string list, System.Type t, int number, int cost = 0)
	{
		// Resources.Load only finds prefabs Park registered, so Park must run first, or the cast
		// gives null and .transform throws.
		var go = Make("Item" + number, parent: ((GameObject)Resources.Load(list)).transform);
		// These are the children the item scripts and the Yes and BuyShown helpers look up by
		// name; only Sprite Select Yes starts hidden.
		foreach (string n in new[] { "Label", "Sprite Point", "Button Buy", "Sprite Select No", "Sprite Select Yes" }) Make(n, parent: go.transform);
		go.transform.Find("Label").gameObject.AddComponent<UILabel>();
		go.transform.Find("Sprite Select Yes").gameObject.SetActive(false);
		Component c = go.AddComponent(t);
		// item_number is set by reflection on any item type; point only where the type declares
		// it, as GetField gives null and ?. skips the call.
		t.GetField("item_number").SetValue(c, number);
		t.GetField("point")?.SetValue(c, cost);
		return go;
	}

	// A character or shop preview as its prefab holds it: hidden placeholder items of each kind, accessories by number in their places.
	static Player_Character Character(string name, string tag, Transform parent = null)
	{
		var c = Make(name, tag, parent).AddComponent<Player_Character>();
		GameObject[] Items(string kind, params int[] numbers)
		{
			var items = new GameObject[numbers.Max() + 1];
			foreach (int n in numbers) (items[n] = Make(kind + n, parent: c.transform)).SetActive(false);
			return items;
		}
		int[] six = { 0, 1, 2, 3, 4, 5 };
		c.items_Hairs = Items("Hair", six);
		c.items_Cloth = Items("Cloth", six);
		c.items_Pet = Items("Pet", six);
		c.items_Car = Items("Car", six);
		c.items_Hand = Items("Accessory", 3, 4);
		c.items_Head = Items("Accessory", 7, 12);
		c.items_Wings = Items("Accessory", 21);
		return c;
	}

	// The items a character shows.
	protected static string[] Shown(Component c)
	{
		// Names of direct children that are active themselves (activeSelf, not activeInHierarchy),
		// in child order; after Hair2 is switched on, a fresh character gives ["Hair2"].
		return Enumerable.Range(0, c.transform.childCount).Select(c.transform.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
	}

	/// <summary>
	/// Returns the first object of type T whose public item_number equals n, or null; a T without
	/// that field makes GetField give null and GetValue throw.
	/// </summary>
	protected static T Got<T>(int n) where T : Component
	{
		foreach (T c in (T[])Object.FindObjectsOfType(typeof(T)))
			if ((int)typeof(T).GetField("item_number").GetValue(c) == n) return c;
		return null;
	}

	protected static bool Yes(Component c) { return c.transform.Find("Sprite Select Yes").gameObject.activeSelf; }
	protected static bool BuyShown(Component c) { return c.transform.Find("Button Buy").gameObject.activeSelf; }
	/// <summary>
	/// Reads through EncryptedPlayerPrefs, not the plain key, which is the value the J17 tests
	/// treat as the real total.
	/// </summary>
	protected static int Enc(string key) { return EncryptedPlayerPrefs.GetInt(key); }
	/// <summary>
	/// Looks for a clone by its path under ItemShop_Items, e.g. ItemsRoot_Point/Items_Point(Clone).
	/// </summary>
	protected static bool Listed(string path) { return GameObject.Find("ItemShop_Items/" + path) != null; }
	protected static BannerView Banner()
	{
		return Banner(GameObject.FindWithTag("AdMob").GetComponent<Admob>());
	}
}

public class HudTests : HudScene
{
	[Fact]
	public void J17_Points_and_stars_add_save_show_and_refresh_the_open_shop()
	{
		Park();
		Assert.Equal("0", hud.label_Player_Point.text);
		hud.SendMessage("Set_PlayerPoint", 150);
		hud.SendMessage("Set_PlayerStar", 2);
		Assert.Equal("150", hud.label_Player_Point.text);
		Assert.Equal("2", hud.label_Player_Star.text);
		Assert.Equal(150, Enc("PLAYER_POINT"));
		Assert.Equal(2, Enc("PLAYER_STAR"));
		Open(0);
		hud.SendMessage("Set_PlayerPoint", 50);
		Assert.Equal("200", shopPoint.text);
		hud.SendMessage("Set_PlayerStar", 1);
		Assert.Equal("3", shopStar.text);
	}

	[Fact]
	public void J17_Points_edited_outside_the_game_are_not_taken()
	{
		Park();
		PlayerPrefs.SetInt("PLAYER_POINT", 99999);
		hud.SendMessage("Set_PlayerPoint", 10);
		Assert.Equal("10", hud.label_Player_Point.text);
	}

	[Fact]
	public void J18_Item_shop_opens_and_exits()
	{
		Park();
		hud.Button_ItemShop_On();
		Host.Step();
		Assert.True(shop.activeSelf && items.activeSelf);
		Assert.False(buttons.activeSelf || rpg.Controllable || mobileRpg.Controllable || Banner().IsShown);
		Assert.False(transforming.activeSelf);
		PlayerPrefs.SetInt("ITEMS_CAR_SELECTED", 1);
		hud.Button_ItemShop_Exit();
		Assert.False(shop.activeSelf || items.activeSelf);
		Assert.True(buttons.activeSelf && rpg.Controllable && mobileRpg.Controllable && Banner().IsShown && transforming.activeSelf);
	}

	[Fact]
	public void J18_Point_and_Ticket_buttons_open_the_shop_on_that_tab()
	{
		Park();
		PlayerPrefs.SetInt("ITEMSHOP_BUTTON_FOCUS", 4);
		hud.Button_ItemShop_Ticket();
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"));
		Assert.Equal(100f, itemShop.button_focus.position.x);
		Assert.True(Listed("ItemsRoot_Pass/Items_Pass(Clone)"));
		hud.Button_ItemShop_Exit();
		hud.Button_ItemShop_Point();
		Assert.Equal(0, PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"));
		Assert.True(Listed("ItemsRoot_Point/Items_Point(Clone)"));
		Assert.False(Listed("ItemsRoot_Pass/Items_Pass(Clone)"));
	}

	[Fact]
	public void J18_Shop_stays_shut_under_a_notice_or_popup()
	{
		Park();
		var notice = Make("Notice", "Notice");
		hud.Button_ItemShop_On();
		Assert.False(shop.activeSelf);
		Object.DestroyImmediate(notice);
		var popup = Make("Popup", "Popup");
		hud.Button_ItemShop_On();
		Assert.False(shop.activeSelf);
		popup.SetActive(false);
		hud.Button_ItemShop_On();
		popup.SetActive(true);
		hud.Button_ItemShop_Exit();
		Assert.True(shop.activeSelf);
		Assert.False(buttons.activeSelf);
	}

	[Fact]
	public void J18_Network_notice_waits_until_the_shop_is_left()
	{
		Park(true);
		PhotonNetwork.Host_Unreachable = true;
		hud.Button_ItemShop_On();
		Host.Steps(2);
		Assert.True(Logged("OnFailedToConnectToPhoton"));
		Assert.Equal(0, PopupRoot.go.transform.childCount);
		hud.Button_ItemShop_Exit();
		Assert.NotNull(GameObject.Find("PopupRoot/Notice_Network(Clone)"));
	}

	/// <summary>
	/// Two effect toggles and two music toggles; J34 shows the index that is on equals the saved
	/// value, 0 for on and 1 for off.
	/// </summary>
	void OptionPrefab()
	{
		var o = Host.Prefab("Popup_Option");
		var t = new UIToggle[4];
		for (int i = 0; i < 4; i++) t[i] = Make("Toggle" + i, parent: o.transform).AddComponent<UIToggle>();
		var po = o.AddComponent<Popup_Option>();
		po.toggle_Effect = new[] { t[0], t[1] };
		po.toggle_Music = new[] { t[2], t[3] };
	}

	[Fact]
	public void J19_Map_and_Option_popups_open_and_close()
	{
		Park();
		var map = Host.Prefab("Popup_Map");
		var home = Make("Home", parent: map.transform);
		map.AddComponent<Popup_Map>().gameObject_home = home;
		OptionPrefab();
		foreach (string name in new[] { "Popup_Map", "Popup_Option" })
		{
			if (name == "Popup_Map") hud.Button_Map(); else hud.Button_Option();
			Host.Step();
			Assert.False(buttons.activeSelf || rpg.Controllable || mobileRpg.Controllable);
			var popup = GameObject.Find("PopupRoot/" + name + "(Clone)");
			popup.SendMessage("Button_Close");
			Host.Step();
			Assert.False(popup);
			Assert.True(buttons.activeSelf && rpg.Controllable && mobileRpg.Controllable);
		}
	}

	[Fact]
	public void J20_Chosen_car_replaces_the_player_and_back()
	{
		PlayerPrefs.SetInt("ITEMS_CAR_SELECTED", 2);
		Park(true);
		var car = Host.Prefab("Car/Muscule");
		car.tag = "Player";
		car.AddComponent<PhotonView>();
		Host.Steps(5);
		Assert.True(transforming.activeSelf);
		var p = GameObject.FindWithTag("Player");
		p.transform.position = new Vector3(5, 0, 5);
		hud.Button_Change_Plane_Car();
		Host.Step();
		Assert.False(p);
		p = GameObject.FindWithTag("Player");
		Assert.Equal("Car/Muscule(Clone)", p.name);
		Assert.Equal(5f, p.transform.position.x);
		hud.Button_Change_Plane_Car();
		Host.Step();
		Assert.False(p);
		p = GameObject.FindWithTag("Player");
		Assert.Equal("Player_Boy(Clone)", p.name);
		Assert.Equal(5f, p.transform.position.z);
	}

	[Fact]
	public void J20_Plane_goes_back_to_the_character_but_not_at_a_booth_or_riding()
	{
		Park(true);
		Host.Steps(5);
		var p = GameObject.FindWithTag("Player");
		hud.Button_Change_Plane_Car();
		hud.SendMessage("Set_player_Plane_flag", true);
		hud.SendMessage("Set_Button_Transforming", true);
		hud.SendMessage("Set_player_enter_teller_flag", true);
		hud.Button_Change_Plane_Car();
		hud.SendMessage("Set_player_enter_teller_flag", false);
		var seat = Make("Seat");
		p.transform.parent = seat.transform;
		hud.Button_Change_Plane_Car();
		Host.Step();
		Assert.True(p);
		p.transform.parent = null;
		hud.Button_Change_Plane_Car();
		Host.Step();
		Assert.False(p);
		Assert.Equal("Player_Boy(Clone)", GameObject.FindWithTag("Player").name);
		Assert.False(transforming.activeSelf);
	}

	[Fact]
	public void J21_First_person_camera_on_the_target_hides_the_name_tag_and_back()
	{
		Park(true);
		Host.Steps(6);
		Assert.False(cameraButton.activeSelf);
		var target = GameObject.FindWithTag("Player").transform.Find("Camera_Target");
		var text = GameObject.Find("HUDRoot/Name_Tag(Clone)/Text");
		hud.Button_Change_Camera();
		var cam = target.GetComponent<Camera>();
		Assert.Equal(1.4f, cam.nearClipPlane);
		Assert.Equal(180f, cam.farClipPlane);
		Assert.False(text.activeSelf);
		hud.Button_Change_Camera();
		Host.Step();
		Assert.Null(target.GetComponent<Camera>());
		Assert.True(text.activeSelf);
	}

	[Fact]
	public void J21_Camera_button_without_a_player_or_target_does_nothing()
	{
		Park();
		hud.Button_Change_Camera();
		Object.DestroyImmediate(player.gameObject);
		hud.Button_Change_Camera();
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void J22_Screenshot_saved_to_the_gallery()
	{
		Park();
		hud.Button_Screenshot();
		byte[] png = File.ReadAllBytes(Path.Combine(folder, "Gallery", "Themepark.png"));
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[..4]);
		Assert.True(Logged("did save to gallery: True"));
	}

	[Fact]
	public void J22_No_screenshot_off_Android_or_for_the_master()
	{
		Park(true);
		Host.Platform = RuntimePlatform.WindowsPlayer;
		hud.Button_Screenshot();
		Host.Platform = RuntimePlatform.Android;
		Host.Steps(5);
		Assert.True(PhotonNetwork.isMasterClient);
		hud.Button_Screenshot();
		Assert.False(Directory.Exists(Path.Combine(folder, "Gallery")));
	}

	[Fact]
	public void J23_Clear_Label_Time_clears_the_wait_time()
	{
		Park();
		hud.SendMessage("Clear_Label_Time");
		var label = Make("Label_Time", "Label_Time").AddComponent<UILabel>();
		label.gameObject.AddComponent<Countdown>();
		label.text = "Wait Time: 5";
		Host.Step();
		hud.SendMessage("Clear_Label_Time");
		Assert.Equal("", label.text);
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void J34_Option_effect_and_music_saved_and_sent()
	{
		PlayerPrefs.SetInt("EFFECT_ONOFF", 1);
		Park();
		OptionPrefab();
		Sound();
		GameObject bg = GameObject.FindWithTag("Sound_BG"), fx = GameObject.FindWithTag("Sound_Effect");
		bg.audio.clip = AudioClip.Create("Park", 200, 1, 100, false);
		hud.Button_Option();
		Host.Step();
		fx.SendMessage("Play", 2);
		var po = GameObject.Find("PopupRoot/Popup_Option(Clone)").GetComponent<Popup_Option>();
		Assert.True(po.toggle_Effect[1].value && po.toggle_Music[0].value);
		Assert.False(po.toggle_Effect[0].value || po.toggle_Music[1].value);
		po.Button_EffectON();
		Assert.Equal(0, PlayerPrefs.GetInt("EFFECT_ONOFF"));
		fx.SendMessage("Play", 2);
		po.Button_MusicOFF();
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_ONOFF"));
		Assert.False(bg.audio.isPlaying);
		po.Button_MusicON();
		Assert.True(bg.audio.isPlaying);
		po.Button_EffectOFF();
		Assert.Equal(1, PlayerPrefs.GetInt("EFFECT_ONOFF"));
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_ONOFF"));
		fx.SendMessage("Set_Play", 1);
		fx.SendMessage("Play", 2);
		// The park's music at the start and again on Music ON, and the effect only while Effect is ON.
		Assert.Equal(new[] { "Park", "FX2", "Park" }, Host.Played);
	}

	[Fact]
	public void J35_Banner_failure_logged_and_banner_hidden_shown_destroyed()
	{
		Park();
		Host.Step();
		Assert.True(Logged("HandleAdFailedToLoad: No fill"));
		var ad = GameObject.FindWithTag("AdMob");
		ad.SendMessage("Hide_BannerView");
		Assert.False(Banner().IsShown);
		ad.SendMessage("Show_BannerView");
		Assert.True(Banner().IsShown);
		ad.SendMessage("Destroy_BannerView");
		Assert.True(Banner().IsDestroyed);
	}
}
