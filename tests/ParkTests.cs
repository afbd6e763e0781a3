/*
 * ParkFeatureTest gives the park tests shared builders. Join connects and creates the Park room as
 * master, or joins it as a guest. Player makes Player-tagged colliders that are owned locally or
 * by 99, each with a fresh view id. Hud puts a GameButton with point and star labels on the main
 * camera. ParkTests then covers automatic points, happy-time chests, notes, the gate, ship and
 * spaceship docks, the weightless zone, piano keys and screenshots. Tests call the trigger
 * handlers through SendMessage with a collider rather than through physics, and Sync copies an
 * owner's networked state to its copy.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Park scenes for J43-J60: a room joined as its master, players, speakers, network prefabs and the HUD.
public abstract class ParkFeatureTest : EngineTest
{
	/// <summary>
	/// A static counter shared by every test in the process and never reset, so each Player gets a
	/// view id above 500 that no earlier one used.
	/// </summary>
	static int views;

	// What an animal's AI would hear.
	public class Heard : MonoBehaviour
	{
		/// <summary>
		/// Collects each bool sent to Set_Weak_Animal_AI, in the order received.
		/// </summary>
		public List<bool> got = new List<bool>();
		void Set_Weak_Animal_AI(bool b) { got.Add(b); }
	}

	protected static void Join(bool master = true)
	{
		// For a guest, a room named Park already holding one player is added first, so
		// JoinRandomRoom lands in it and this client is not master.
		if (!master) PhotonNetwork.Host_AddRoom("Park", 1, 0);
		PhotonNetwork.ConnectToMaster("", 0, "", "");
		// One step lets the connection finish before the room request, and the second step lets
		// the room join finish.
		Host.Step();
		if (master) PhotonNetwork.CreateRoom("Park", new RoomOptions(), null);
		else PhotonNetwork.JoinRandomRoom();
		Host.Step();
	}

	protected static Collider Player(bool mine, string name = "Player")
	{
		var p = Make(name, "Player");
		var v = p.AddComponent<PhotonView>();
		v.ownerId = mine ? PhotonNetwork.player.ID : 99;
		v.viewID = 500 + ++views;
		return p.AddComponent<CapsuleCollider>();
	}

	protected static AudioSource Speaker(GameObject go, string clip)
	{
		var a = go.AddComponent<AudioSource>();
		// The clip takes the given name, the same name that tests expect to find in Host.Played.
		a.clip = AudioClip.Create(clip, 100, 1, 100, false);
		return a;
	}

	protected static GameObject Prefab(string name, string tag = "Untagged")
	{
		var p = Host.Prefab(name);
		p.tag = tag;
		p.AddComponent<PhotonView>();
		// Unlike NetworkTests' Prefab, this one also adds a CapsuleCollider, so instances can be
		// passed to trigger handlers.
		p.AddComponent<CapsuleCollider>();
		return p;
	}

	/// <summary>
	/// Counts loaded GameObjects whose name matches exactly; FindObjectsOfType returns only active
	/// objects.
	/// </summary>
	protected static int Count(string name) { return (Object.FindObjectsOfType(typeof(GameObject)) as GameObject[]).Count(g => g.name == name); }


	protected static GameButton Hud()
	{
		var cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		var b = cam.AddComponent<GameButton>();
		b.label_Player_Point = Make("Point").AddComponent<UILabel>();
		b.label_Player_Star = Make("Star").AddComponent<UILabel>();
		b.ItemShop = Make("ItemShop");
		b.ItemShop.SetActive(false);
		b.button_Transforming = Make("Button Transforming");
		b.button_camera_change = Make("Button Camera");
		return b;
	}

	protected static void Png(string file, int w, int h)
	{
		byte[] b = File.ReadAllBytes(file);
		// A PNG starts with a signature byte followed by PNG. Width and height are 4-byte
		// big-endian values at offsets 16 and 20, so bytes 19 and 23 are their low bytes, which
		// match only for sizes under 256.
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(b, 1, 3));
		Assert.Equal(w, b[19]);
		Assert.Equal(h, b[23]);
	}
}

public class ParkTests : ParkFeatureTest
{
	// A player with Auto_Check_Point and its HUD point text, under a HUDRoot.
	static Collider Earner(bool mine)
	{
		// HUDRoot is created only once, so a second earner in the same test shares it.
		if (HUDRoot.go == null) Make("HUDRoot").AddComponent<HUDRoot>();
		var p = Player(mine);
		// With point_time 1, a point is due each second of game time.
		p.gameObject.AddComponent<Auto_Check_Point>().point_time = 1;
		var t = Make("Pivot", "Untagged", p.transform).AddComponent<HUDText_Point>();
		t.prefab = Host.Prefab("HUD");
		t.prefab.AddComponent<HUDText>();
		return p;
	}

	[Fact]
	public void J43_owner_gets_AUTO_POINT_every_point_time_with_a_HUD_text()
	{
		var hud = Hud();
		Join();
		EncryptedPlayerPrefs.SetInt("AUTO_POINT", 200); // as ServerInfo saves it, under the keys GameButton set
		Earner(true);
		// After 0.5 + 0.4 = 0.9 s nothing is paid yet. At 1.1 s the 200 arrives with a "+200
		// Point" HUD text, and two further 0.55 s steps, ending at 2.2 s, bring the total to 400.
		Host.Step(0.5f);
		Host.Step(0.4f);
		Assert.Equal("0", hud.label_Player_Point.text);
		Host.Step(0.2f);
		Assert.Equal("200", hud.label_Player_Point.text);
		Assert.Equal("+200 Point", HUDRoot.go.GetComponentInChildren<HUDText>().Get_mList_Label());
		Host.Steps(2, 0.55f);
		Assert.Equal(400, EncryptedPlayerPrefs.GetInt("PLAYER_POINT"));
	}

	[Fact]
	public void J43_remote_copy_earns_nothing_and_unset_AUTO_POINT_gives_150()
	{
		var hud = Hud();
		Join();
		var other = Earner(false);
		Earner(true);
		Host.Step(0.5f);
		// After 1.1 s, with AUTO_POINT unset, 150 is paid. The remote earner's Auto_Check_Point
		// has already removed itself.
		Host.Step(0.6f);
		Assert.Equal("150", hud.label_Player_Point.text);
		Assert.Null(other.GetComponent<Auto_Check_Point>());
	}

	[Fact]
	public void J44_happy_time_places_chests_with_label_and_popup_then_removes_them()
	{
		Join();
		Make("PopupRoot").AddComponent<PopupRoot>();
		Host.Prefab("Popup_Happy");
		Prefab("Chest", "Chest");
		var r = Make("Chest_Respawns").AddComponent<Chest_Respawns>();
		for (int i = 1; i <= 3; i++) Make("Spot", "Untagged", r.transform).transform.position = new Vector3(i, 0, 0);
		r.load_object_name = "Chest";
		// Idle and play periods are both 10 seconds long. No chest shows during the first idle
		// stretch. One second into play, a chest stands at each of the three spots, the label
		// reads 9 and the happy popup opens. Ten seconds later the chests are gone and the label
		// is empty.
		r.idle_time = r.play_time = 10;
		r.label_happy_time = Make("Label").AddComponent<UILabel>();
		Host.Step();
		Host.Step(5);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Chest"));
		Host.Step(5);
		Host.Step(1);
		Assert.Equal(new[] { 1f, 2f, 3f }, GameObject.FindGameObjectsWithTag("Chest").Select(c => c.transform.position.x).OrderBy(x => x));
		Assert.Equal("Happy Time: 9", r.label_happy_time.text);
		Assert.Equal("Popup_Happy(Clone)", PopupRoot.go.transform.GetChild(0).name);
		Host.Step(10);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Chest"));
		Assert.Equal("", r.label_happy_time.text);
	}

	// A guest's touch reaches the master later: the chest pays and opens at once all the same.
	[Theory, InlineData(true), InlineData(false)]
	public void J44_chest_gives_its_coins_once_to_its_own_toucher_and_opens(bool master)
	{
		var hud = Hud();
		Join(master);
		Sound();
		Prefab("BlueFireworkEffect");
		// Each chest has its own view, an Open clip and 500 coins; copy stands for the same chest
		// on another client.
		GameObject Chest()
		{
			var c = Make("Chest", "Chest");
			c.AddComponent<PhotonView>();
			c.AddComponent<Animation>().AddClip(new AnimationClip(), "Open");
			c.AddComponent<Chest>().coin = 500;
			return c;
		}
		var chest = Chest();
		var copy = Chest();
		var me = Earner(true);
		Host.Step();
		// A remote player's touch does nothing. Two touches by the own player pay 500 only once,
		// start Open, make one firework and play FX2 only once. The copy opens only after Sync.
		chest.SendMessage("OnTriggerEnter", Player(false, "Other"));
		Assert.False(chest.animation.isPlaying);
		chest.SendMessage("OnTriggerEnter", me);
		chest.SendMessage("OnTriggerEnter", me);
		Assert.Equal("500", hud.label_Player_Point.text);
		Assert.True(chest.animation.IsPlaying("Open"));
		Assert.Equal(1, Count("BlueFireworkEffect(Clone)"));
		Assert.Equal(new[] { "FX2" }, Host.Played);
		Assert.False(copy.animation.isPlaying);
		Sync(chest.transform, copy.transform);
		Assert.True(copy.animation.IsPlaying("Open"));
	}

	[Fact]
	public void J44_of_two_chests_from_one_prefab_only_the_touched_one_opens()
	{
		Join();
		Make("Sound", "Sound_Effect");
		Prefab("BlueFireworkEffect");
		var p = Prefab("Chest", "Chest");
		p.AddComponent<Animation>().AddClip(new AnimationClip(), "Open");
		p.AddComponent<Chest>();
		// Two instances of one prefab: touching one leaves the other closed, so the opened state
		// belongs to each instance.
		var chest = Object.Instantiate(p) as GameObject;
		var other = Object.Instantiate(p) as GameObject;
		Host.Step();
		chest.SendMessage("OnTriggerEnter", Player(true));
		Assert.True(chest.animation.IsPlaying("Open"));
		Assert.False(other.animation.isPlaying);
	}

	/// <summary>
	/// In these tests, owner 0 marks the note that takes touches, and owner 99 marks a copy that
	/// follows it through Sync.
	/// </summary>
	static Note NoteAt(int owner)
	{
		var n = Make("Note");
		n.AddComponent<PhotonView>().ownerId = owner;
		Make("Mesh", "Untagged", n.transform).AddComponent<SkinnedMeshRenderer>();
		Speaker(n, "Note");
		return n.AddComponent<Note>();
	}

	[Fact]
	public void J45_touched_note_hides_and_shows_again_after_its_time()
	{
		Join();
		var note = NoteAt(0);
		var mesh = note.GetComponentInChildren<SkinnedMeshRenderer>();
		Host.Step();
		note.SendMessage("OnTriggerEnter", Player(true));
		Assert.False(mesh.enabled);
		Assert.Equal(new[] { "Note" }, Host.Played);
		// The note stays hidden through 8 seconds of one-second steps and is shown again by 9
		// seconds.
		Host.Steps(8, 1);
		Assert.False(mesh.enabled);
		Host.Step(1);
		Assert.True(mesh.enabled);
	}

	[Fact]
	public void J45_remote_or_second_touches_do_nothing_and_copies_follow_the_owner()
	{
		Join();
		var note = NoteAt(0);
		var copy = NoteAt(99);
		var me = Player(true);
		Host.Step();
		// The first sync and step leave the copy visible before any touch.
		Sync(note, copy);
		Host.Step();
		Assert.True(copy.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		// A remote touch plays nothing, and a second own touch plays nothing more. The next sync
		// hides the copy as well.
		note.SendMessage("OnTriggerEnter", Player(false, "Other"));
		Assert.Empty(Host.Played);
		note.SendMessage("OnTriggerEnter", me);
		note.SendMessage("OnTriggerEnter", me);
		Assert.Single(Host.Played);
		Sync(note, copy);
		Host.Step();
		Assert.False(copy.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
	}

	static GameObject Gate()
	{
		Join();
		Make("Spawn_Player").AddComponent<Spawn_Player>();
		Prefab("Player_Boy", "Player");
		Prefab("Player_Girl", "Player");
		var g = Make("Hell_Gate");
		Speaker(g, "Gate");
		g.AddComponent<Hell_Gate>();
		// Three seconds pass before the gate is returned, so the tests start with its delay
		// already over.
		Host.Step(3);
		return g;
	}

	[Fact]
	public void J46_gate_swaps_PLAYER_TYPE_and_recreates_the_player()
	{
		var g = Gate();
		var me = Player(true);
		me.transform.position = new Vector3(4, 0, 0);
		// The own player at x 4 is replaced by Player_Girl at x 4, PLAYER_TYPE changes from 0 to 1
		// and the gate sound plays.
		g.SendMessage("OnTriggerEnter", me);
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_TYPE"));
		Assert.True(me.gameObject == null);
		Assert.Equal(4, GameObject.Find("Player_Girl(Clone)").transform.position.x);
		Assert.Equal(new[] { "Gate" }, Host.Played);
	}

	[Fact]
	public void J46_gate_ignores_remote_players_and_reentry_within_its_delay()
	{
		var g = Gate();
		g.SendMessage("OnTriggerEnter", Player(false, "Other"));
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_TYPE"));
		g.SendMessage("OnTriggerEnter", Player(true));
		// A re-entry 2.9 seconds later is ignored, while one at 3.1 seconds switches back to the
		// boy. The remote player's touch changed nothing, and Other is still there.
		Host.Step(2.9f);
		var girl = GameObject.Find("Player_Girl(Clone)").collider;
		g.SendMessage("OnTriggerEnter", girl);
		Assert.Equal(1, PlayerPrefs.GetInt("PLAYER_TYPE"));
		Host.Step(0.2f);
		g.SendMessage("OnTriggerEnter", girl);
		Host.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_TYPE"));
		Assert.Equal(1, Count("Player_Boy(Clone)"));
		Assert.Equal(1, Count("Other"));
	}

	[Fact]
	public void J47_own_player_becomes_the_ship_at_its_dock()
	{
		Join();
		Prefab("Ship_Brigantine");
		var dock = Make("Ship_Ready");
		dock.transform.position = new Vector3(7, 0, 0);
		dock.AddComponent<Ship_Ready>();
		Host.Step();
		// Once started, Ship_Ready makes the default layer ignore collisions with the Ship layer.
		Assert.True(Physics.GetIgnoreLayerCollision(0, LayerMask.NameToLayer("Ship")));
		var other = Player(false, "Other");
		var me = Player(true);
		// The remote player stays. The own player is replaced by one ship placed at the dock, at x
		// 7.
		dock.SendMessage("OnTriggerEnter", other);
		dock.SendMessage("OnTriggerEnter", me);
		Host.Step();
		Assert.True(other.gameObject != null);
		Assert.True(me.gameObject == null);
		Assert.Equal(1, Count("Ship_Brigantine(Clone)"));
		Assert.Equal(7, GameObject.Find("Ship_Brigantine(Clone)").transform.position.x);
	}

	[Fact]
	public void J47_only_a_Cat_layer_player_becomes_the_spaceship_and_the_HUD_is_told()
	{
		var hud = Hud();
		Join();
		Prefab("SpaceShip");
		var pad = Make("SpaceShip_Ready");
		pad.AddComponent<PhotonView>();
		pad.AddComponent<SpaceShip_Ready>().loadGameObject_name = "SpaceShip";
		Host.Step();
		var me = Player(true);
		pad.SendMessage("OnTriggerEnter", me);
		Host.Step();
		// On its default layer, the player is ignored. After the player moves to the Cat layer,
		// the next touch makes a SpaceShip at z 0.3 and shows the transform button.
		Assert.Equal(0, Count("SpaceShip(Clone)"));
		Assert.False(hud.button_Transforming.activeSelf);
		me.gameObject.layer = LayerMask.NameToLayer("Cat");
		pad.SendMessage("OnTriggerEnter", me);
		Host.Step();
		Assert.True(me.gameObject == null);
		Assert.Equal(0.3f, GameObject.Find("SpaceShip(Clone)").transform.position.z, 4);
		Assert.True(hud.button_Transforming.activeSelf);
	}

	[Fact]
	public void J48_weightless_zone_lifts_only_the_own_player_with_its_sound()
	{
		Join();
		var z = Make("WeightlessZone");
		z.AddComponent<BoxCollider>();
		var sound = Speaker(z, "Space");
		z.AddComponent<WeightlessZone>();
		// The zone makes its collider a trigger as soon as the component is added.
		Assert.True(z.collider.isTrigger);
		var other = Player(false, "Other");
		var me = Player(true);
		foreach (Collider p in new[] { me, other }) { p.gameObject.AddComponent<Rigidbody>(); p.gameObject.AddComponent<Player_Character>(); }
		// Both players enter and stay, but only the own player loses gravity, and the sound plays
		// once. Leaving restores gravity and stops the sound.
		foreach (string m in new[] { "OnTriggerEnter", "OnTriggerStay" }) { z.SendMessage(m, other); z.SendMessage(m, me); }
		Assert.Equal(new[] { "Space" }, Host.Played);
		Assert.True(sound.isPlaying);
		Assert.False(me.rigidbody.useGravity);
		Assert.True(other.rigidbody.useGravity);
		z.SendMessage("OnTriggerExit", other);
		z.SendMessage("OnTriggerExit", me);
		Assert.True(me.rigidbody.useGravity);
		Assert.False(sound.isPlaying);
	}

	[Fact]
	public void J48_piano_key_plays_its_note_for_players_only()
	{
		var key = Make("Key");
		key.AddComponent<AudioSource>();
		var piano = key.AddComponent<Piano>();
		// With 8 clips, key 10 plays Note2, which matches 10 modulo 8. A collider under a
		// Player-tagged object plays even for a remote player, while a lone ball plays nothing.
		piano.key_number = 10;
		piano.clip = Enumerable.Range(0, 8).Select(i => AudioClip.Create("Note" + i, 10, 1, 100, false)).ToArray();
		key.SendMessage("OnTriggerEnter", Make("Ball").AddComponent<SphereCollider>());
		Assert.Empty(Host.Played);
		key.SendMessage("OnTriggerEnter", Make("Foot", "Untagged", Player(false).transform).AddComponent<BoxCollider>());
		Assert.Equal(new[] { "Note2" }, Host.Played);
	}

	[Fact]
	public void J49_screenshot_button_shows_in_the_zone_only_and_writes_a_PNG()
	{
		Join();
		// The 8 by 4 screen size lets Png check the written file. The button stays hidden until
		// the own player enters, and a remote player's entry does not show it.
		Host.SetScreen(8, 4);
		var button = Make("Button ScreenShot");
		var zone = Make("Dinos");
		zone.AddComponent<Screenshot>();
		zone.AddComponent<Character_Dinos_Screenshot>();
		Host.Step();
		Assert.False(button.activeSelf);
		var me = Player(true);
		zone.SendMessage("OnTriggerEnter", Player(false, "Other"));
		Assert.False(button.activeSelf);
		zone.SendMessage("OnTriggerEnter", me);
		Assert.True(button.activeSelf);
		string cwd = Directory.GetCurrentDirectory(), dir = Directory.CreateDirectory(Path.Combine(folder, "mnt/sdcard/DCIM/Camera")).FullName;
		// The screenshot is written to a relative camera folder, so the working directory points
		// at the test folder. The finally block restores it for later tests even when the step
		// fails.
		Directory.SetCurrentDirectory(folder);
		try
		{
			zone.SendMessage("Button_Screenshot");
			Host.Step();
		}
		finally { Directory.SetCurrentDirectory(cwd); }
		Png(Directory.GetFiles(dir).Single(), 8, 4);
		zone.SendMessage("OnTriggerExit", me);
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void J50_screenshot_test_GUI_button_writes_a_PNG()
	{
		// The editor platform and a 6 by 2 screen. No PNG exists until the Screen Shot button is
		// pressed, and after one more step a single PNG is in the Data folder.
		Host.Platform = RuntimePlatform.OSXEditor;
		Host.SetScreen(6, 2);
		Make("Cam").AddComponent<Screenshot_Test>();
		Host.Step();
		Host.GuiPass();
		Host.Step();
		Assert.Empty(Directory.GetFiles(folder, "*.png"));
		Assert.True(Host.Press("Screen Shot"));
		Host.Step();
		Png(Directory.GetFiles(Path.Combine(folder, "Data"), "*.png").Single(), 6, 2);
	}
}
