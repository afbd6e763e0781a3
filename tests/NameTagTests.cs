/*
 * Checks the floating HUD texts of a park: the own player's name tag, tag copies on other clients,
 * point text, riding interjections, label font size by camera distance, and hiding of far players.
 * Scene joins a room through ParkFeatureTest.Join and builds the HUDRoot and the NameTag prefab.
 * Avatar then hangs a ChatParticipant under a player, and TagOf builds a bare tag owned either
 * locally or by owner 99. Each test steps Host and then reads HUDRoot's children, label texts and
 * renderer states.
 */
using UnityEngine;
using Xunit;

public class NameTagTests : ParkFeatureTest
{
	/// <summary>
	/// Scene sets this and Avatar hands it to each ChatParticipant, so Scene has to run first or
	/// the participant gets a null prefab.
	/// </summary>
	GameObject tagPrefab;

	// A park with its HUD root and the name tag prefab that ChatParticipant instantiates over the network.
	void Scene(bool hudRoot = true)
	{
		Join();
		// With hudRoot false no HUDRoot exists, and every check of a tag goes through HUDRoot.go.
		if (hudRoot) Make("HUDRoot").AddComponent<HUDRoot>();
		tagPrefab = Prefab("NameTag");
		tagPrefab.AddComponent<HUDText>();
		tagPrefab.AddComponent<HUDText_Parent_Check>();
	}

	ChatParticipant Avatar(bool mine)
	{
		// The participant sits on a child named Pivot, not on the player itself. The player's
		// PhotonView owner, local or 99 as Player sets it, decides whether a tag appears, and the
		// tag's UIFollowTarget is expected to point at this child.
		var c = Make("Pivot", "Untagged", Player(mine).transform).AddComponent<ChatParticipant>();
		c.prefab = tagPrefab;
		return c;
	}

	static HUDText TagOf(bool mine)
	{
		var t = Make("NameTag");
		// Owner 99 makes this tag a remote copy; the local player's ID makes it the owning tag
		// whose state Sync copies.
		t.AddComponent<PhotonView>().ownerId = mine ? PhotonNetwork.player.ID : 99;
		t.AddComponent<HUDText_Parent_Check>();
		return t.AddComponent<HUDText>();
	}

	[Fact]
	public void J51_own_name_tag_cut_to_18_characters_with_country_hides_and_shows()
	{
		// The login id has 21 letters, and the label keeps only the first 18, ABCDEFGHIJKLMNOPQR.
		PlayerPrefs.SetString("LOGIN_ID", "ABCDEFGHIJKLMNOPQRSTU");
		PlayerPrefs.SetString("COUNTRY", "KR");
		Scene();
		var c = Avatar(true);
		// One step lets the participant start and instantiate its tag under HUDRoot, where it is
		// child 0.
		Host.Step();
		var tag = HUDRoot.go.transform.GetChild(0);
		Assert.Equal("NameTag(Clone)", tag.name);
		Assert.Same(c.hudText, tag.GetComponent<HUDText>());
		Assert.Equal("ABCDEFGHIJKLMNOPQR", c.hudText.Get_mList_Label());
		Assert.Equal("KR", c.hudText.country.text);
		Assert.Same(c.transform, tag.GetComponent<UIFollowTarget>().target);
		// The message is sent by name, as the game sends it. Hiding deactivates the country label
		// and showing activates it again.
		c.SendMessage("Set_ChatParticipant_Visible", false);
		Assert.False(c.hudText.country.gameObject.activeSelf);
		c.SendMessage("Set_ChatParticipant_Visible", true);
		Assert.True(c.hudText.country.gameObject.activeSelf);
	}

	[Fact]
	public void J51_no_tag_for_remote_players_or_without_a_HUDRoot()
	{
		Scene();
		var remote = Avatar(false);
		Host.Step();
		// A remote participant has no tag, and sending it a visibility change must still leave
		// HUDRoot empty.
		remote.SendMessage("Set_ChatParticipant_Visible", false);
		Assert.Equal(0, HUDRoot.go.transform.childCount);
		// Destroy takes effect at the end of the frame, so a step runs before the next avatar is
		// made.
		Object.Destroy(HUDRoot.go);
		Host.Step();
		var mine = Avatar(true);
		Host.Step();
		// Unity's == reads a destroyed object as null. Without a HUDRoot the own participant
		// removes itself, makes no tag and logs no exception.
		Assert.True(mine == null);
		Assert.Equal(0, Count("NameTag(Clone)"));
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void J52_remote_name_tag_follows_its_player_by_view_id_with_name_and_country()
	{
		Scene();
		var player = Player(true).gameObject;
		var pivot = Make("Pivot", "Untagged", player.transform).transform;
		var owner = TagOf(true);
		owner.Add("Mina", Color.white, 86400, false);
		owner.country.text = "KR";
		// Set_Parent gives the owning tag its player. The copy later finds that same player by its
		// view id and follows the Pivot under it.
		owner.SendMessage("Set_Parent", player);
		var copy = TagOf(false);
		Host.Step();
		// After one step the copy has moved itself under HUDRoot.
		Assert.Same(HUDRoot.go.transform, copy.transform.parent);
		Sync(owner, copy);
		Assert.Same(pivot, copy.GetComponent<UIFollowTarget>().target);
		Assert.Equal("Mina", copy.Get_mList_Label());
		Assert.Equal("KR", copy.country.text);
	}

	[Fact]
	public void J52_tag_waits_for_a_parent_takes_the_name_once_and_leaves_with_its_player()
	{
		Scene();
		var owner = TagOf(true);
		owner.Add("Mina", Color.white, 86400, false);
		var copy = TagOf(false);
		Host.Step();
		Sync(owner, copy);
		// When synced before the owner has a parent, the copy gets no follow target and keeps an
		// empty label.
		Assert.Null(copy.GetComponent<UIFollowTarget>());
		Assert.Equal("", copy.Get_mList_Label());
		var player = Player(true).gameObject;
		Make("Pivot", "Untagged", player.transform);
		owner.SendMessage("Set_Parent", player);
		Sync(owner, copy);
		// A rename after the copy already has its name does not reach the copy, because the name
		// is taken only once.
		owner.mList[0].label.text = "Yuna";
		Sync(owner, copy);
		Assert.Equal("Mina", copy.Get_mList_Label());
		Object.Destroy(player);
		// Two steps after its player is destroyed, the owning tag is gone while the remote copy
		// stays.
		Host.Steps(2);
		Assert.True(owner == null);
		Assert.True(copy != null);
	}

	static UILabel Label(float z)
	{
		// Builds a name label at depth z with a default size of 30, and HUDText_AutoFontSize sets
		// fontSize from the camera distance. The tests expect 15 at camera distance 20 with z 5,
		// and at distance 5 they expect 30 near and 10 far.
		var l = Make("Name").AddComponent<UILabel>();
		l.defaultFontSize = 30;
		l.transform.position = new Vector3(0, 0, z);
		l.gameObject.AddComponent<HUDText_AutoFontSize>();
		return l;
	}

	static MobileSimpleRpgCamera Cam()
	{
		var cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		return cam.AddComponent<MobileSimpleRpgCamera>();
	}

	[Fact]
	public void J53_point_text_riding_interjections_and_font_size_by_camera_distance()
	{
		Scene();
		var hud = Host.Prefab("HUD");
		hud.AddComponent<HUDText>();
		var me = Player(true).transform;
		var pt = Make("Head", "Untagged", me).AddComponent<HUDText_Point>();
		pt.prefab = hud;
		var ij = Make("Rider").AddComponent<HUDText_Interjection>();
		ij.prefab = hud;
		ij.player = me;
		ij.show_time_max = 1;
		Cam().distance = 20;
		var label = Label(5);
		Host.Step();
		Assert.Equal(15, label.fontSize);
		pt.Set_hudText_Point_ADD("+5 Point");
		// HUDRoot's children follow creation order: the point text's HUD is first and the
		// interjection's is second.
		var point = HUDRoot.go.transform.GetChild(0).GetComponent<HUDText>();
		var shout = HUDRoot.go.transform.GetChild(1).GetComponent<HUDText>();
		Assert.Equal("+5 Point", point.Get_mList_Label());
		Host.Step(1);
		Assert.Empty(shout.mList);
		// Parenting the player under a seat counts as riding. A second later the interjection
		// shows a number from 0 to 9, where unparented it showed nothing.
		me.parent = Make("Seat").transform;
		Host.Step(1);
		Assert.InRange(int.Parse(shout.Get_mList_Label()), 0, 9);
	}

	[Fact]
	public void J53_remote_players_get_no_point_text_and_font_sizes_stay_in_bounds()
	{
		Scene();
		var pt = Make("Head", "Untagged", Player(false).transform).AddComponent<HUDText_Point>();
		Cam().distance = 5;
		var near = Label(5);
		var far = Label(30);
		Host.Step();
		// The point text on a remote player destroys itself and makes no HUD.
		Assert.True(pt == null);
		Assert.Equal(0, HUDRoot.go.transform.childCount);
		Assert.Equal(30, near.fontSize);
		Assert.Equal(10, far.fontSize);
	}

	[Fact]
	public void J55_players_beyond_show_distance_are_hidden()
	{
		Make("Main Camera", "MainCamera").AddComponent<Camera>();
		var p = Make("Other", "Player");
		p.AddComponent<PhotonView>();
		p.AddComponent<Player_Texture>();
		var body = Make("Body", "Untagged", p.transform).AddComponent<SkinnedMeshRenderer>();
		var hat = Make("Hat", "Untagged", p.transform).AddComponent<MeshRenderer>();
		// With the camera at the origin, the renderers stay on at distance 29 and go off at 30.
		// Moving the camera to z 5 brings the distance down to 25 and turns them on again.
		p.transform.position = new Vector3(0, 0, 29);
		Host.Step();
		Assert.True(body.enabled && hat.enabled);
		p.transform.position = new Vector3(0, 0, 30);
		Host.Step();
		Assert.False(body.enabled || hat.enabled);
		Camera.main.transform.position = new Vector3(0, 0, 5);
		Host.Step();
		Assert.True(body.enabled && hat.enabled);
	}
}
