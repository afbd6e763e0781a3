/*
 * Tests smaller park scripts, each case building only the few objects it needs: network pose
 * copies for players and the rabbit, lights, rotation, force, progress bar and UI scaling, the
 * inventory equip script, the mesh baker GUI, ride tellers and item selections kept in
 * PlayerPrefs. Network cases join a room first and carry data between views with Sync or
 * Host_Serialize. Time moves with Host.Step, by default or by a given amount.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiscTests : ParkFeatureTest
{
	[Fact]
	public void J54_remote_copy_snaps_then_eases_to_received_poses()
	{
		Join();
		var own = Player(true).gameObject.AddComponent<Network_Remote>();
		var copy = Player(false, "Copy").gameObject.AddComponent<Network_Remote>();
		own.transform.position = new Vector3(10, 0, 0);
		Sync(own, copy);
		Host.Step();
		Assert.Equal(10, copy.transform.position.x);
		own.transform.position = new Vector3(20, 0, 0);
		Sync(own, copy);
		Host.Step(0.1f);
		Assert.Equal(15, copy.transform.position.x, 3);
		Assert.Equal(20, own.transform.position.x);
	}

	[Fact]
	public void J54_rabbit_AI_runs_only_for_its_owner_and_copies_follow_pose_and_animation()
	{
		PhotonNetwork.Host_AddRoom("Park", 1, 10);
		PhotonNetwork.ConnectToMaster("", 0, "", "");
		Host.Step();
		PhotonNetwork.JoinRandomRoom();
		Host.Step();
		var rabbit = Make("Rabbit");
		var view = rabbit.AddComponent<PhotonView>();
		var anim = rabbit.AddComponent<Animation>();
		anim.AddClip(new AnimationClip { name = "Idle" }, "Idle");
		anim.AddClip(new AnimationClip(), "Jump");
		var ai = rabbit.AddComponent<Heard>();
		rabbit.AddComponent<Rabbit_Remote>();
		Host.Step();
		Assert.Equal(new[] { false }, ai.got);
		PhotonNetwork.Host_Serialize(view, new PhotonStream(false, new object[] { new Vector3(3, 0, 0), Quaternion.identity, "Jump" }));
		Assert.Equal(3, rabbit.transform.position.x);
		Assert.True(anim.IsPlaying("Jump"));
		PhotonNetwork.Host_PlayerLeaves(PhotonNetwork.masterClient);
		Host.Steps(2);
		Assert.Equal(new[] { false, true }, ai.got);
		var s = new PhotonStream(true, null);
		PhotonNetwork.Host_Serialize(view, s);
		Assert.Equal(new object[] { rabbit.transform.position, rabbit.transform.rotation, "Idle" }, s.ToArray());
	}

	[Fact]
	public void J56_flicker_rotate_force_progress_bar_and_UI_size()
	{
		Host.SetScreen(1024, 768);
		var light = Make("Lamp").AddComponent<Light>();
		light.gameObject.AddComponent<LightFlicker>();
		var wheel = Make("Wheel").AddComponent<Rotate>();
		wheel.axis = Vector3.up;
		wheel.rate = 90;
		var box = Make("Box");
		box.transform.rotation = Quaternion.Euler(0, 0, 90);
		var body = box.AddComponent<Rigidbody>();
		box.AddComponent<AddForce>();
		var slider = Make("Bar").AddComponent<UISlider>();
		slider.gameObject.AddComponent<ProgressBar>();
		Camera UI()
		{
			var ui = Make("UI Root");
			var cam = Make("Camera", "Untagged", ui.transform).AddComponent<Camera>();
			ui.AddComponent<NGUI_Resoultion>();
			return cam;
		}
		var cam1 = UI();
		var seen = new HashSet<float>();
		for (int i = 0; i < 25; i++)
		{
			Host.Step();
			Assert.InRange(light.intensity, 1.5f, 1.85f);
			seen.Add(light.intensity);
		}
		Assert.True(seen.Count > 10);
		Assert.Equal(45, wheel.transform.eulerAngles.y, 2);
		Vector3 v = body.velocity;
		Assert.Equal(-1, v.normalized.x, 3);
		Assert.Equal(0.5f, slider.sliderValue, 3);
		Host.Step(0.3f);
		Host.Step(0.3f);
		Assert.Equal(0, slider.sliderValue);
		Assert.True(body.velocity == v);
		Assert.Equal(480f / 1024, cam1.orthographicSize, 4);
		Host.SetScreen(800, 480);
		var cam2 = UI();
		Host.Step();
		Assert.Equal(320f / 480, cam2.orthographicSize, 4);
	}

	/// <summary>
	/// The sword is id16 3 in database 1; EquipItems IDs keep the database ID above bit 16, so 1
	/// &lt;&lt; 16 | 3 = 65539 names it.
	/// </summary>
	static InvDatabase Database()
	{
		var db = Make("Database").AddComponent<InvDatabase>();
		db.databaseID = 1;
		db.items.Add(new InvBaseItem { id16 = 3, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 5, maxItemLevel = 7 });
		return db;
	}

	[Fact]
	public void J57_equip_items_equips_the_listed_items_and_removes_itself()
	{
		Database();
		var hero = Make("Hero");
		hero.AddComponent<EquipItems>().itemIDs = new[] { 1 << 16 | 3 };
		Host.Step();
		var sword = hero.GetComponent<InvEquipment>().equippedItems[(int)InvBaseItem.Slot.Weapon];
		Assert.Equal("Sword", sword.baseItem.name);
		Assert.InRange(sword.itemLevel, 5, 7);
		Assert.InRange((int)sword.quality, 0, 11);
		Assert.Null(hero.GetComponent<EquipItems>());
	}

	[Fact]
	public void J57_unknown_ids_are_warned_and_an_empty_list_adds_no_equipment()
	{
		Database();
		var hero = Make("Hero");
		hero.AddComponent<EquipItems>().itemIDs = new[] { 3, 2 << 16 | 3 };
		var idle = Make("Idle");
		idle.AddComponent<EquipItems>();
		Host.Step();
		Assert.True(Logged("Can't resolve the item ID of 3"));
		Assert.True(Logged("Can't resolve the item ID of " + (2 << 16 | 3)));
		Assert.All(hero.GetComponent<InvEquipment>().equippedItems, Assert.Null);
		Assert.Null(idle.GetComponent<InvEquipment>());
		Assert.Null(idle.GetComponent<EquipItems>());
	}

	[Fact]
	public void J58_bake_button_combines_the_objects_and_descriptions_show()
	{
		var target = Make("Baker");
		var mom = target.AddComponent<MB3_MeshBaker>();
		var tc = target.AddComponent<MB3_TextureBaker>();
		var a = Make("A");
		var ra = a.AddComponent<MeshRenderer>();
		tc.objsToMesh.Add(a);
		Make("GUI").AddComponent<BakeTexturesAtRuntime>().target = target;
		Make("Info").AddComponent<MB_PrepareObjectsForDynamicBatchingDescription>();
		Make("Info2").AddComponent<MB_BatchPrepareObjectsForDynamicBatchingDescription>();
		Host.GuiPass();
		Assert.Contains("Time to bake textures: 0", Host.Labels);
		Assert.Contains(Host.Labels, l => l.StartsWith("This scene creates a combined material"));
		Assert.Contains(Host.Labels, l => l.StartsWith("This scene is set up to create"));
		Assert.Empty(mom.objsInCombinedMesh);
		Assert.True(Host.Press("Combine textures & build combined mesh"));
		Assert.Equal(new[] { a }, mom.objsInCombinedMesh);
		Assert.False(ra.enabled);
		Assert.True(mom.applied);
		Assert.Same(tc.textureBakeResults, mom.textureBakeResults);
		Assert.Equal("Diffuse", mom.textureBakeResults.resultMaterial.shader.name);
	}

	/// <summary>
	/// Set by Teller, so each test reads show_time on the booster its teller calls.
	/// </summary>
	RideBooster booster;
	/// <summary>
	/// Joins, then makes a booster ride and a teller whose ride list calls the booster's
	/// OnTriggerEnter_Teller, and steps once so both start.
	/// </summary>
	Ride_Teller Teller()
	{
		Join();
		var ride = Make("Booster");
		ride.AddComponent<PhotonView>();
		booster = ride.AddComponent<RideBooster>();
		var t = Make("Teller").AddComponent<Ride_Teller>();
		t.ride.Add(new EventDelegate(booster, "OnTriggerEnter_Teller"));
		Host.Step();
		return t;
	}

	[Fact]
	public void J59_ride_teller_runs_its_list_when_a_player_enters()
	{
		var t = Teller();
		t.SendMessage("OnTriggerEnter", Player(false));
		Host.Step(1);
		Assert.Equal(29, booster.show_time);
	}

	[Fact]
	public void J59_others_do_not_run_the_list_and_a_staying_player_does()
	{
		var t = Teller();
		var ball = Make("Ball").AddComponent<SphereCollider>();
		t.SendMessage("OnTriggerEnter", ball);
		t.SendMessage("OnTriggerStay", ball);
		Host.Step(1);
		Assert.Equal(0, booster.show_time);
		t.SendMessage("OnTriggerStay", Player(true));
		Host.Step(1);
		Assert.Equal(29, booster.show_time);
	}

	/// <summary>
	/// All seven root scripts share one object; their selections are static, and Pass and Point
	/// keep that object in go.
	/// </summary>
	static GameObject Roots()
	{
		var items = Make("Items");
		items.AddComponent<ItemsRoot_Car>();
		items.AddComponent<ItemsRoot_Pet>();
		items.AddComponent<ItemsRoot_Cloth>();
		items.AddComponent<ItemsRoot_Hair>();
		items.AddComponent<ItemsRoot_Accessory>();
		items.AddComponent<ItemsRoot_Pass>();
		items.AddComponent<ItemsRoot_Point>();
		return items;
	}

	/// <summary>
	/// Keys with no underscore get _SELECTED: CAR gives ITEMS_CAR_SELECTED, while
	/// CLOTH_SELECTED_GIRL is kept as is, giving ITEMS_CLOTH_SELECTED_GIRL.
	/// </summary>
	static void Save(string keys, int v) { foreach (string k in keys.Split(' ')) PlayerPrefs.SetInt("ITEMS_" + k + (k.Contains('_') ? "" : "_SELECTED"), v); }

	[Fact]
	public void J60_items_roots_restore_the_girls_saved_selections_and_save_new_ones()
	{
		PlayerPrefs.SetInt("PLAYER_TYPE", 1);
		Save("CAR PET CLOTH_SELECTED_GIRL HAIR_SELECTED_GIRL HAND HEAD WINGS", 4);
		Save("CLOTH HAIR", 9);
		Save("ACCESSORY", 2);
		var items = Roots();
		Assert.Equal(new[] { 3, 3, 3, 3, 2, 3, 3, 3 }, new[] { ItemsRoot_Car.select, ItemsRoot_Pet.select, ItemsRoot_Cloth.select, ItemsRoot_Hair.select,
			ItemsRoot_Accessory.select, ItemsRoot_Accessory.select_hand, ItemsRoot_Accessory.select_head, ItemsRoot_Accessory.select_wings });
		Assert.Same(items, ItemsRoot_Pass.go);
		Assert.Same(items, ItemsRoot_Point.go);
		ItemsRoot_Cloth.Set_Select(5);
		ItemsRoot_Hair.Set_Select(6);
		ItemsRoot_Car.Set_Select(1);
		ItemsRoot_Pet.Set_Select(2);
		ItemsRoot_Accessory.Set_Select(7);
		Assert.Equal(new[] { 5, 6, 9, 9, 1, 2, 7 }, "CLOTH_SELECTED_GIRL HAIR_SELECTED_GIRL CLOTH HAIR CAR PET ACCESSORY".Split(' ')
			.Select(k => PlayerPrefs.GetInt("ITEMS_" + k + (k.Contains('_') ? "" : "_SELECTED"))));
		Assert.Equal(5, ItemsRoot_Cloth.select);
	}

	[Fact]
	public void J60_nothing_saved_restores_no_car_pet_or_accessory_and_the_first_cloth_and_hair()
	{
		PlayerPrefs.SetInt("ITEMS_CLOTH_SELECTED_GIRL", 5);
		Roots();
		Assert.Equal(new[] { -1, -1, 0, 0, 0, -1, -1, -1 }, new[] { ItemsRoot_Car.select, ItemsRoot_Pet.select, ItemsRoot_Cloth.select, ItemsRoot_Hair.select,
			ItemsRoot_Accessory.select, ItemsRoot_Accessory.select_hand, ItemsRoot_Accessory.select_head, ItemsRoot_Accessory.select_wings });
		ItemsRoot_Hair.Set_Select(3);
		Assert.Equal(3, PlayerPrefs.GetInt("ITEMS_HAIR_SELECTED"));
		Assert.False(PlayerPrefs.HasKey("ITEMS_HAIR_SELECTED_GIRL"));
	}
}
