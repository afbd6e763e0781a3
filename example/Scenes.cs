// The start: the engine's assets, i.e. the scenes and prefabs of the game, built as plain objects carrying the project's scripts.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each scene's objects in code and registers the prefabs; Program calls RegisterPrefabs
/// once before any level loads, and hands Build to the host for every level load.
/// </summary>
static class Scenes
{
	/// <summary>
	/// The current scene's top-level objects, gathered by Obj so that Build can wake them together;
	/// it is cleared on each build so that an earlier scene's objects are not activated again.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	// Application.LoadLevel asks for a scene: its objects are made inactive, their fields set, then all wake as a loaded scene does.
	public static void Build(string level)
	{
		roots.Clear();
		// Any other name is a park level, e.g. ThemeparkOnline_FrozenLand builds Park.
		if (level == "ThemeparkOnline_Default") Default();
		else if (level == "ThemeparkOnline_Main") Title();
		else if (level == "ThemeparkOnline_Option") Options();
		else Park();
		// Waking only the roots wakes their children too, except the ones deactivated on their
		// own, such as the shop, its item lists and the characters' items, which stay hidden.
		foreach (GameObject go in roots) go.SetActive(true);
	}

	/// <summary>
	/// Makes a named object with its tag set first; one without a parent starts inactive and joins
	/// roots, while a child follows its parent's activity.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		else { go.SetActive(false); roots.Add(go); }
		return go;
	}

	/// <summary>
	/// A label on its own object, returned so that the caller can keep it in a script field.
	/// </summary>
	static UILabel Label(string name, GameObject parent = null, string tag = null) { return Obj(name, parent, tag).AddComponent<UILabel>(); }

	/// <summary>
	/// One toggle per name under the parent, all in one group; the UIToggle shown clears the others
	/// of a group when one turns on, so each call gives a set of exclusive choices.
	/// </summary>
	static UIToggle[] Toggles(GameObject parent, int group, params string[] names)
	{
		UIToggle[] toggles = new UIToggle[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			toggles[i] = Obj(names[i], parent).AddComponent<UIToggle>();
			toggles[i].group = group;
		}
		return toggles;
	}

	static GameObject MainCamera()
	{
		// The MainCamera tag is the one that Camera.main looks for.
		GameObject go = Obj("Main Camera", null, "MainCamera");
		go.AddComponent<Camera>();
		return go;
	}

	static void Default()
	{
		// The scene's own serialized setting test_direct_flag goes straight on to the title: no OBB is needed.
		Obj("Download_OBB").AddComponent<Download_OBB>().test_direct_flag = true;
	}

	static void Title()
	{
		Themepark_Main main = MainCamera().AddComponent<Themepark_Main>();
		GameObject ui = Obj("UI Root");
		// Toggle_Boy is index 0 and Toggle_Girl is index 1.
		main._toggle = Toggles(ui, 1, "Toggle_Boy", "Toggle_Girl");
		main.input_ID = Obj("Input_ID", ui, "Input_ID").AddComponent<UIInput>();
		main.sprite_Title = new GameObject[] { Obj("Sprite_Title", ui), Obj("Sprite_Title_Korean", ui) };
		Obj("PopupRoot", ui).AddComponent<PopupRoot>();
	}

	static void Options()
	{
		MainCamera();
		GameObject ui = Obj("UI Root");
		Option option = Obj("Option", ui).AddComponent<Option>();
		option.toggle_Server = Toggles(ui, 1, "Toggle_US", "Toggle_EU", "Toggle_ASIA", "Toggle_JAPAN", "Toggle_AUSTRALIA");
		// The theme toggles and appVersion below are in the same order, so toggle i and
		// appVersion[i] name the same land; index 1 is HorroLand.
		option.toggle_Theme = Toggles(ui, 2, "Toggle_FrozenLand", "Toggle_HorroLand", "Toggle_MagicKingdom", "Toggle_RacingLand", "Toggle_WesternLand");
		option.appVersion = new string[] { "FrozenLand", "HorroLand", "MagicKingdom", "RacingLand", "WesternLand" };
		option.label_Player_Count = Label("Label_Player_Count", ui);
		option.label_Network_State = Label("Label_Network_State", ui);
	}

	static void Park()
	{
		GameObject camera = MainCamera();
		camera.AddComponent<SimpleRpgCamera>();
		camera.AddComponent<MobileSimpleRpgCamera>();
		GameButton hud = camera.AddComponent<GameButton>();
		GameObject ui = Obj("UI Root");
		hud.Buttons = Obj("Buttons", ui);
		hud.label_Player_Point = Label("Label_Player_Point", hud.Buttons);
		hud.label_Player_Star = Label("Label_Player_Star", hud.Buttons);
		hud.button_Transforming = Obj("Button_Transforming", hud.Buttons);
		hud.button_camera_change = Obj("Button_Camera_Change", hud.Buttons);

		hud.ItemShop = Obj("Item_Shop", ui, "Item_Shop");
		Item_Shop shop = hud.ItemShop.AddComponent<Item_Shop>();
		Label("Label", Obj("Sprite Point", hud.ItemShop));
		Label("Label", Obj("Sprite Star", hud.ItemShop));
		shop.button_focus = Obj("Sprite_Focus", hud.ItemShop).transform;
		string[] tabs = { "Point", "Pass", "Hair", "Cloth", "Accessory", "Pet", "Car" };
		shop.buttons = new Transform[tabs.Length];
		for (int i = 0; i < tabs.Length; i++)
		{
			shop.buttons[i] = Obj("Button_" + tabs[i], hud.ItemShop).transform;
			// The tabs are 120 apart on one row at y 300: Point at x 0, Car (index 6) at x 720.
			shop.buttons[i].localPosition = new Vector3(i * 120, 300, 0);
		}
		// Both previews are tagged Item_Player and get the same items as the player prefabs.
		shop.item_Players = new GameObject[] { Character(Obj("Item_Player_Boy", hud.ItemShop, "Item_Player")), Character(Obj("Item_Player_Girl", hud.ItemShop, "Item_Player")) };
		// Deactivated once its children are in place, so it stays closed when Build wakes the UI
		// Root.
		hud.ItemShop.SetActive(false);
		hud.ItemShop_Items = Obj("ItemShop_Items", ui);
		Obj("ItemsRoot_Point", hud.ItemShop_Items).AddComponent<ItemsRoot_Point>();
		Obj("ItemsRoot_Pass", hud.ItemShop_Items).AddComponent<ItemsRoot_Pass>();
		Obj("ItemsRoot_Hair", hud.ItemShop_Items).AddComponent<ItemsRoot_Hair>();
		Obj("ItemsRoot_Cloth", hud.ItemShop_Items).AddComponent<ItemsRoot_Cloth>();
		Obj("ItemsRoot_Accessory", hud.ItemShop_Items).AddComponent<ItemsRoot_Accessory>();
		Obj("ItemsRoot_Pet", hud.ItemShop_Items).AddComponent<ItemsRoot_Pet>();
		Obj("ItemsRoot_Car", hud.ItemShop_Items).AddComponent<ItemsRoot_Car>();
		// Hidden in the same way, so no item list wakes with the scene.
		hud.ItemShop_Items.SetActive(false);

		Obj("PopupRoot", ui).AddComponent<PopupRoot>();
		Obj("HUDRoot", ui).AddComponent<HUDRoot>();
		Label("Label_Time", ui, "Label_Time").gameObject.AddComponent<Countdown>();
		Label("Label Ride Name And Fee", ui, "Label Ride Name And Fee").gameObject.AddComponent<Ride_Name_And_Fee>();
		// The sounds are blank placeholder clips: the park's music on Sound_BG's source, the rides' tracks 0-7, the effects 0-2.
		GameObject sound = Obj("Sound");
		GameObject music = Obj("Sound_BG", sound, "Sound_BG");
		music.AddComponent<AudioSource>().clip = Clip("Park");
		// BGSound indexes this array by the number that Set_Play gets, so its Topspin constant, 7,
		// names the last slot.
		music.AddComponent<BGSound>().clip = Clips("Track", 8);
		GameObject effect = Obj("Sound_Effect", sound, "Sound_Effect");
		effect.AddComponent<AudioSource>();
		effect.AddComponent<EffectSound>().clip = Clips("Effect", 3);
		Obj("AdMob", null, "AdMob").AddComponent<Admob>();
		// The loaded level's name without its prefix, e.g. ThemeparkOnline_FrozenLand gives
		// FrozenLand.
		Obj("Network").AddComponent<Network>().appVersion = Application.loadedLevelName.Replace("ThemeparkOnline_", "");
		// Spawn_Player spawns at its own transform, so the player appears at (0, 1, 0).
		Obj("Spawn_Player").AddComponent<Spawn_Player>().transform.position = new Vector3(0, 1, 0);
	}

	/// <summary>
	/// 88200 samples on one channel at 44100 Hz make a two-second clip.
	/// </summary>
	static AudioClip Clip(string name) { return AudioClip.Create(name, 88200, 1, 44100, false); }

	/// <summary>
	/// Clips named by index, e.g. Clips("Effect", 3) gives Effect0, Effect1 and Effect2.
	/// </summary>
	static AudioClip[] Clips(string name, int count)
	{
		AudioClip[] clips = new AudioClip[count];
		for (int i = 0; i < count; i++) clips[i] = Clip(name + i);
		return clips;
	}

	// A character's items as its prefab holds them, blank placeholders hidden until chosen; accessories by number in their places.
	static GameObject Character(GameObject character)
	{
		Player_Character c = character.AddComponent<Player_Character>();
		c.items_Hairs = Items(character, "Hair", 0, 1, 2);
		c.items_Cloth = Items(character, "Cloth", 0, 1, 2);
		// The accessory numbers 0, 5 and 21 each go to one place, hand, head and wings, so an
		// accessory's number decides where it shows.
		c.items_Hand = Items(character, "Accessory", 0);
		c.items_Head = Items(character, "Accessory", 5);
		c.items_Wings = Items(character, "Accessory", 21);
		c.items_Pet = Items(character, "Pet", 0, 1, 2);
		c.items_Car = Items(character, "Car", 0, 1, 2);
		return character;
	}

	static GameObject[] Items(GameObject character, string kind, params int[] numbers)
	{
		// The length is the last number plus one, so numbers must come in ascending order, and the
		// slots between them stay null; Accessory 21 gives 22 entries with only index 21 set.
		GameObject[] items = new GameObject[numbers[numbers.Length - 1] + 1];
		foreach (int n in numbers)
		{
			items[n] = Obj(kind + n, character);
			// Deactivated on its own, so it stays hidden even after its parent wakes.
			items[n].SetActive(false);
		}
		return items;
	}

	// Prefabs: assets outside the scene that Resources.Load returns; children are parented before their scripts are added.
	public static void RegisterPrefabs()
	{
		// Every object made here has a parent, so none joins roots and Build never activates them.
		GameObject map = Host.Prefab("Popup_Map");
		map.tag = "Popup";
		map.AddComponent<Popup_Map>().gameObject_home = Obj("Button_Home", map);

		GameObject option = Host.Prefab("Popup_Option");
		option.tag = "Popup";
		Popup_Option popup_Option = option.AddComponent<Popup_Option>();
		// Effects use group 1 and music group 2, so turning on a music toggle doesn't clear an
		// effect toggle.
		popup_Option.toggle_Effect = Toggles(option, 1, "Toggle_EffectON", "Toggle_EffectOFF");
		popup_Option.toggle_Music = Toggles(option, 2, "Toggle_MusicON", "Toggle_MusicOFF");

		GameObject notice = Host.Prefab("Notice_Network");
		notice.tag = "Notice_Network";
		Label("UILabel Content", notice);
		// The script is added only after its label child exists.
		notice.AddComponent<Notice_Network>();

		GameObject nameTag = Host.Prefab("Name_Tag");
		nameTag.AddComponent<PhotonView>();
		nameTag.AddComponent<HUDText>();
		nameTag.AddComponent<HUDText_Parent_Check>();
		foreach (string name in new string[] { "Player_Boy", "Player_Girl" })
		{
			GameObject player = Host.Prefab(name);
			player.tag = "Player";
			player.AddComponent<PhotonView>();
			player.AddComponent<Network_Remote>();
			player.AddComponent<Rigidbody>();
			Obj("Camera_Target", player);
			// Each player's chat pivot keeps the Name_Tag prefab built above.
			Obj("Pivot", player).AddComponent<ChatParticipant>().prefab = nameTag;
			Character(player);
		}

		// The shop's lists: point packs and passes from the purchase inventory; the other lists' items and prices are not known, so they come empty.
		GameObject points = Host.Prefab("Items_Point");
		// Seven point items, 0 to 6, each with its index as item_number.
		for (int i = 0; i < 7; i++) Obj("Item_" + i, points).AddComponent<Items_Point_Selected>().item_number = i;
		points.AddComponent<Items_Point>();
		GameObject passes = Host.Prefab("Items_Pass");
		for (int i = 0; i < 6; i++)
		{
			GameObject pass = Obj("Item_" + i, passes);
			Obj("Sprite Select Yes", pass);
			Obj("Button Buy", pass);
			pass.AddComponent<Items_Pass_Selected>().item_number = i;
		}
		passes.AddComponent<Items_Point>();
		foreach (string list in new string[] { "Items_Hair", "Items_Hair_GIRL", "Items_Cloth", "Items_Cloth_GIRL", "Items_Accessory", "Items_Pet", "Items_Car" })
			Host.Prefab(list);
	}
}
