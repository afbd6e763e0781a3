/*
 * Exercises the park's rides on a scene built by RideScene, where Park sets up the HUD labels,
 * countdown, fee label, sound, popup root and a Photon room that the local player creates or
 * joins. RideTests assembles each ride from an R record, building its part paths before adding the
 * ride component. It then drives the ride through teller entries, timed steps and Sync from a
 * locally owned copy to one owned by player 0. Track rides and the Autoscooter carts have their
 * own builders, Track and Scooter.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A park as the ride tests need it: HUD labels, speakers, the camera's GameButton, a room joined.
public abstract class RideScene : EngineTest
{
	protected GameButton gb;
	protected UILabel time, fee;

	/// <summary>
	/// Tests that compare a locally owned ride with one owned by player 0 pass false, so the local
	/// player joins a room added under the host instead of creating it.
	/// </summary>
	protected void Park(bool master = true)
	{
		var cam = Make("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		gb = cam.AddComponent<GameButton>();
		gb.label_Player_Point = Make("Point").AddComponent<UILabel>();
		gb.label_Player_Star = Make("Star").AddComponent<UILabel>();
		gb.ItemShop = Make("Item_Shop");
		gb.button_Transforming = Make("Transforming");
		gb.button_camera_change = Make("Camera_Change");
		time = Make("Label_Time", "Label_Time").AddComponent<UILabel>();
		time.gameObject.AddComponent<Countdown>();
		fee = Make("Fee", "Label Ride Name And Fee").AddComponent<UILabel>();
		fee.gameObject.AddComponent<Ride_Name_And_Fee>();
		Sound();
		Make("PopupRoot").AddComponent<PopupRoot>();
		PhotonNetwork.ConnectToMaster("", 0, "", "1");
		Host.Step();
		if (master) PhotonNetwork.CreateRoom("Park", null, null);
		else { PhotonNetwork.Host_AddRoom("Park", 1, 0); PhotonNetwork.JoinRandomRoom(); }
		Host.Step();
	}

	protected static GameObject Player(int owner, Transform parent = null)
	{
		var p = Make("Player", "Player", parent);
		p.AddComponent<CapsuleCollider>();
		p.AddComponent<PhotonView>().ownerId = owner;
		p.AddComponent<Player_Character>();
		return p;
	}

	protected static int Me { get { return PhotonNetwork.player.ID; } }
	/// <summary>
	/// Steps of 1f, at most 999 of them, until done holds, then asserts it, so a state that is
	/// never reached fails instead of looping forever.
	/// </summary>
	protected static void Until(Func<bool> done) { for (int i = 0; i < 999 && !done(); i++) Host.Step(1f); Assert.True(done()); }
	/// <summary>
	/// Any logged line starting with Exception or Error fails the test.
	/// </summary>
	protected static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("Exception") || l.StartsWith("Error")); }

}

public class RideTests : RideScene
{
	// Teller, ride, fee name, label, track, teller collider and the paths Awake finds (collider's first), the part that moves.
	public record R(Type Teller, Type Ride, string Key, string Label, int Track, Type Col = null, string Parts = "", string Moves = null);
	/// <summary>
	/// Breakdance's Parts put this path first, so its collider lands on the teller node, and then
	/// add the 16 gondolas: kreuz_01 to kreuz_04, each with gondel1 to gondel4.
	/// </summary>
	const string BD = "plattform_typ_01a/teller_null/teller";
	/// <summary>
	/// Order matters: Rides[6] is Freefall, Rides[8] is Octopus, and Skip(1) leaves the first
	/// entry, Autoscooter, to the cart tests. Entries without Col or Parts get a bare root with no
	/// trigger collider or moving part.
	/// </summary>
	static readonly R[] Rides = {
		new(typeof(Autoscooter_teller), typeof(Autoscooter), "Autoscooter", "Manic Karts 100", 2, typeof(BoxCollider), "plattform"),
		new(typeof(Booster_teller), typeof(RideBooster), "Booster", "Twist Rider 300", 3),
		new(typeof(Breakdance_teller), typeof(RideBreakdancer), "Breakdance", "Jet Screem 300", 2, typeof(SphereCollider), string.Join(" ", from k in "1234" from g in "1234" select $"{BD}/kreuz_0{k}/gondel{g}").Insert(0, BD + " "), BD),
		new(typeof(Condor_teller), typeof(RideCondor), "Condor", "Sky Adventure 200", 4),
		new(typeof(Flyaway_teller), typeof(RideFlyaway), "Flyaway", "Hurricane Bat 200", 3),
		new(typeof(FlyingCircus_teller), typeof(RideFlyingCircus), "FlyingCircus", "Panic Star 200", 3, typeof(BoxCollider), "plattform plattform/staender/arm1/arm2/gondel", "plattform/staender/arm1"),
		new(typeof(Freefall_teller), typeof(RideFreefall), "Freefall", "Wild Drop Top 300", 2, typeof(BoxCollider), "plattform plattform/mast/gondel", "plattform/mast/gondel"),
		new(typeof(Frisbee_teller), typeof(RideFrisbee), "Frisbee", "Psyclone 300", 3, typeof(BoxCollider), "unterbau/plattform unterbau/plattform/staender/arm/gondel", "unterbau/plattform/staender/arm"),
		new(typeof(Octopus_teller), typeof(RideOctopus), "Octopus", "The Kraken 200", 4),
		new(typeof(Pirate_boat_teller), typeof(RideSchiffschaukel), "Pirate_boat", "Viking 200", 2, typeof(BoxCollider), "plattform plattform/staender/gondel_arm", "plattform/staender/gondel_arm"),
		new(typeof(Steamkaroussell_teller), typeof(RideDampfkarussell), "Steamkaroussell", "Winter carousel 100", 3, typeof(CapsuleCollider), "drehteller " + string.Join(" ", from p in "12345678" select "drehteller/pferd" + p), "drehteller"),
		new(typeof(Takeoff_teller), typeof(RideTakeoff), "Takeoff", "Magic Swing 200", BGSound.Takeoff),
		new(typeof(Topscan_teller), typeof(RideTopscan), "Topscan", "Sand Blast 300", BGSound.Topscan),
		new(typeof(Topspin_teller), typeof(RideTopspin), "Topspin", "Mushroom Fly 300", BGSound.Topspin, typeof(BoxCollider), "plattform rotationsarm_achse/gondel", "rotationsarm_achse"),
	};

	/// <summary>
	/// Paths are space-separated, and segments that already exist are reused, so plattform followed
	/// by plattform/mast/gondel makes only one plattform. The collider goes on the first path, so
	/// Col needs non-empty Parts, and the ride component is added only once the parts exist.
	/// </summary>
	static GameObject Ride(R r, int owner)
	{
		var go = Make(r.Key, r.Key);
		go.AddComponent<PhotonView>().ownerId = owner;
		string[] paths = r.Parts.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		foreach (string p in paths)
		{
			Transform t = go.transform;
			foreach (string n in p.Split('/')) t = t.Find(n) ?? Make(n, "Untagged", t).transform;
		}
		if (r.Col != null) ((Collider)go.transform.Find(paths[0]).gameObject.AddComponent(r.Col)).isTrigger = true;
		go.AddComponent(r.Ride);
		// J36 waits for a player standing in the teller to be moved to this point.
		Make("Get_Out_Position", "Untagged", go.transform).transform.position = new Vector3(7, 0, 7);
		return go;
	}

	static GameObject Teller(GameObject ride, Type t)
	{
		var go = Make("Teller", "Untagged", ride.transform);
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent(t);
		return go;
	}

	[Fact]
	public void J36_Tellers_show_fee_and_wait_put_out_non_riders_and_play_music_once()
	{
		// A reset and a fresh Park come before each ride, so the three sounds expected at the end
		// belong to this ride alone.
		foreach (R r in Rides)
		{
			Host.Reset();
			Park();
			var ride = Ride(r, 0);
			dynamic cycle = ride.GetComponent(r.Ride);
			var teller = Teller(ride, r.Teller);
			var seat = Make("Seat", "Wagen", ride.transform).transform;
			var me = Player(Me);
			Transform exit = ride.transform.Find("Get_Out_Position");
			Host.Step();
			teller.SendMessage("OnTriggerEnter", me.collider);
			// The fee label joins the ride's label and Point, e.g. Manic Karts 100Point.
			Assert.Equal(r.Label + "Point", fee.text);
			Assert.True(gb.player_enter_teller_flag);
			Host.Step(1f);
			// The wait starts at 30, so one 1f step shows 29.
			Assert.Equal("Wait Time: 29", time.text);
			// Parenting the player under the Wagen-tagged seat puts it aboard, and the loop then
			// waits for the ride to unparent it.
			me.transform.parent = seat;
			Until(() => me.transform.parent == null);
			Assert.Equal(Equipments_State.Idle, cycle.equipments_State);
			Assert.Equal(Vector3.zero, me.transform.position);
			// Still in the booth: the stay starts the next wait, and a player not aboard is put out.
			teller.SendMessage("OnTriggerStay", me.collider);
			Until(() => me.transform.position == exit.position);
			Assert.Equal("", time.text);
			Assert.False(gb.player_enter_teller_flag);
			// The countdown beeps at 3 in each wait, and the ride's track plays once, while the player is aboard.
			Assert.Equal(new[] { "FX1", "BG" + r.Track, "FX1" }, Host.Played);
			NoErrors();
		}
	}

	[Fact]
	public void J36_A_remote_players_entry_starts_the_wait_but_shows_nothing_here()
	{
		Park();
		R r = Rides[8];
		var ride = Ride(r, 0);
		var teller = Teller(ride, r.Teller);
		var other = Player(Me + 1);
		Host.Step();
		teller.SendMessage("OnTriggerEnter", other.collider);
		Host.Step(1f);
		// The wait still counts down, from 30 to 29, on a remote player's entry, while the labels
		// and the flag stay untouched.
		Assert.Equal(29, ((dynamic)ride.GetComponent(r.Ride)).show_time);
		Assert.Equal("", fee.text);
		Assert.Equal("", time.text);
		Assert.False(gb.player_enter_teller_flag);
		// Forty seconds runs past the 30-second wait, yet the remote player is not moved and
		// nothing plays.
		Host.Steps(40, 1f);
		Assert.Equal(Vector3.zero, other.transform.position);
		Assert.Empty(Host.Played);
	}

	static bool AtRest(Transform t) { return t.localRotation == Quaternion.identity && t.localPosition == Vector3.zero; }

	[Fact]
	public void J38_Ride_cycles_count_down_play_let_riders_out_and_non_owners_follow_the_stream()
	{
		foreach (R r in Rides.Skip(1))
		{
			Host.Reset();
			Park(false);
			// a belongs to the local player and b to player 0, so b only follows what Sync copies
			// from a, and riders of owner 9 belong to neither.
			GameObject a = Ride(r, Me), b = Ride(r, 0);
			dynamic ca = a.GetComponent(r.Ride), cb = b.GetComponent(r.Ride);
			Transform ra = Player(9, a.transform).transform, rb = Player(9, b.transform).transform;
			Transform pa = r.Moves == null ? null : a.transform.Find(r.Moves), pb = r.Moves == null ? null : b.transform.Find(r.Moves);
			Collider col = r.Col == null ? null : a.transform.Find(r.Parts.Split(' ')[0]).GetComponent<Collider>();
			Host.Step();
			ca.OnTriggerEnter_Teller();
			cb.OnTriggerEnter_Teller();
			Host.Steps(5, 1f);
			// Five 1f steps take the owner from 30 to 25, while b does not count at all until Sync
			// hands it a's value.
			Assert.Equal(25, ca.show_time);
			Assert.Equal(0, cb.show_time);
			Sync(a.transform, b.transform);
			Assert.Equal(25, cb.show_time);
			Until(() => ca.equipments_State == Equipments_State.Playing);
			Host.Steps(2, 1f);
			// Into the run, the collider stops being a trigger and the moving part leaves rest;
			// rides without them pass these checks trivially.
			Assert.False(col != null && col.isTrigger);
			Assert.False(pa != null && AtRest(pa));
			Sync(a.transform, b.transform);
			Host.Steps(2, 1f);
			Assert.Equal(Equipments_State.Playing, cb.equipments_State);
			Assert.False(pb != null && AtRest(pb));
			// When a's cycle ends, its rider is released, its part is back at rest and its
			// collider is a trigger again, but b's rider stays aboard until the next Sync carries
			// the idle state over.
			Until(() => ra.parent == null);
			Assert.Equal(Equipments_State.Idle, ca.equipments_State);
			Assert.True(pa == null || AtRest(pa));
			Assert.True(col?.isTrigger ?? true);
			Assert.Equal(b.transform, rb.parent);
			Sync(a.transform, b.transform);
			Host.Step(1f);
			Assert.Null(rb.parent);
			NoErrors();
		}
	}

	[Fact]
	public void J38_Freefall_gondola_climbs_and_swings_without_a_jump_in_a_second_run()
	{
		Park();
		var ride = Ride(Rides[6], 0);
		var freefall = ride.GetComponent<RideFreefall>();
		Transform gondel = ride.transform.Find(Rides[6].Moves);
		Host.Step();
		for (int run = 0; run < 2; run++)
		{
			freefall.OnTriggerEnter_Teller();
			Until(() => freefall.equipments_State == Equipments_State.Playing);
			// y holds the previous sample, refreshed by the update clause after each step, and
			// restarts at 0 in each run, so the second run's first sample must also lie within 1.5
			// of 0, and a gondola that starts far from 0 fails.
			for (float y = 0; freefall.equipments_State == Equipments_State.Playing; y = gondel.localPosition.y)
			{
				Host.Step(0.1f);
				Assert.InRange(gondel.localPosition.y - y, -1.5f, 1.5f);
			}
		}
	}

	/// <summary>
	/// Count cars named Car1 to CarCount, each with a Boot child and a Clip; Gap is the expected
	/// start offset between neighbouring cars, and Locks says whether seats are disabled while a
	/// car runs.
	/// </summary>
	public record W(Type Ride, string Car, int Count, string Boot, string Clip, int Gap, bool Locks);

	/// <summary>
	/// Each car gets a clip of length 100 and two chair colliders under its boot, and the ride
	/// component is added after all the cars.
	/// </summary>
	static GameObject Track(W w, int owner)
	{
		var go = Make(w.Car);
		go.AddComponent<PhotonView>().ownerId = owner;
		for (int i = 1; i <= w.Count; i++)
		{
			var car = Make(w.Car + i, "Untagged", go.transform);
			car.AddComponent<Animation>().AddClip(new AnimationClip { length = 100 }, w.Clip);
			var boot = Make(w.Boot, "Untagged", car.transform);
			for (int s = 0; s < 2; s++) Make("chair", "Untagged", boot.transform).AddComponent<BoxCollider>();
		}
		go.AddComponent(w.Ride);
		return go;
	}

	[Fact]
	public void J39_Cars_start_staggered_let_riders_out_at_their_end_and_restart_after_idle_time()
	{
		foreach (W w in new W[] { new(typeof(RideWasserbahn), "wasserbahn_boot", 5, "wasserbahn [boot]", "fahren", 10, true), new(typeof(RideWildeMaus), "wilde_maus_wagen", 3, "wagen", "fahren_loop", 30, false) })
		{
			Host.Reset();
			Park(false);
			GameObject a = Track(w, Me), b = Track(w, 0);
			dynamic ca = a.GetComponent(w.Ride), cb = b.GetComponent(w.Ride);
			Transform last = a.transform.Find(w.Car + w.Count), boot = last.Find(w.Boot);
			var seat = boot.GetComponentInChildren<BoxCollider>();
			var rider = Player(9, boot).transform;
			// The last car starts furthest into its clip: 10 × (5 − 1) = 40 for Wasserbahn and 30
			// × (3 − 1) = 60 for WildeMaus.
			Assert.Equal(w.Gap * (w.Count - 1), last.GetComponent<Animation>()[w.Clip].time);
			Host.Step(1f);
			Assert.Equal(!w.Locks, seat.enabled);
			// The last car reaches its end first and lets its rider out, while the first car still
			// plays and the seat is enabled again.
			Until(() => rider.parent == null);
			Assert.Equal(Equipments_State.Idle, ca.equipments_State[w.Count - 1]);
			Assert.Equal(Equipments_State.Playing, ca.equipments_State[0]);
			Assert.True(seat.enabled);
			// The idle pause outlasts two 1f steps and ends by the third, when the clip plays
			// again.
			Host.Steps(2, 1f);
			Assert.Equal(Equipments_State.Idle, ca.equipments_State[w.Count - 1]);
			Host.Step(1f);
			Assert.True(last.GetComponent<Animation>().IsPlaying(w.Clip));
			Assert.Equal(Equipments_State.Playing, ca.equipments_State[w.Count - 1]);
			a.transform.Find(w.Car + "1/" + w.Boot).position = new Vector3(1, 2, 3);
			Sync(a.transform, b.transform);
			Assert.Equal(new Vector3(1, 2, 3), b.transform.Find(w.Car + "1/" + w.Boot).position);
			Assert.Equal((Equipments_State[])ca.equipments_State, (Equipments_State[])cb.equipments_State);
			NoErrors();
		}
	}

	/// <summary>
	/// Two respawn points at x 0 and x 5, plus the Wagen_Ready, Wagen and Notice prefabs; the
	/// closing two steps let the ready carts appear, two of them as the tests expect.
	/// </summary>
	static GameObject Scooter()
	{
		var s = Make("Autoscooter", "Autoscooter");
		s.AddComponent<PhotonView>();
		Make("plattform", "Untagged", s.transform).AddComponent<BoxCollider>().isTrigger = true;
		for (int i = 0; i < 2; i++) Make("Respawn", "Untagged", s.transform).AddComponent<Wagen_Respawn>().transform.position = new Vector3(5 * i, 0, 0);
		s.AddComponent<Autoscooter>();
		s.AddComponent<Wagen_equipments>();
		var ready = Host.Prefab("Wagen_Ready");
		Make("wagen", "Untagged", ready.transform).AddComponent<BoxCollider>();
		ready.AddComponent<PhotonView>();
		ready.AddComponent<Wagen_Ready>();
		var cart = Host.Prefab("Wagen");
		cart.tag = "Wagen";
		Make("body", "Untagged", cart.transform).AddComponent<BoxCollider>();
		cart.AddComponent<PhotonView>();
		Host.Prefab("Notice").tag = "Notice";
		Host.Steps(2);
		return s;
	}

	static Wagen_Ready[] Readies() { return UnityEngine.Object.FindObjectsOfType(typeof(Wagen_Ready)) as Wagen_Ready[]; }

	[Fact]
	public void J40_A_player_with_enough_points_takes_a_waiting_cart()
	{
		Park();
		gb.SendMessage("Set_PlayerPoint", 100);
		Scooter();
		Assert.Equal(2, Readies().Length);
		Wagen_Ready taken = Readies()[1];
		// With 100 points, a local entry takes the cart: the Wagen_Ready is destroyed, which
		// Unity's == reports as null, and a Wagen appears at (5, 0, 0), the second respawn point.
		taken.SendMessage("OnTriggerEnter", Player(Me).collider);
		Host.Step();
		Assert.True(taken == null);
		Assert.Single(Readies());
		Assert.Equal(new Vector3(5, 0, 0), GameObject.FindWithTag("Wagen").transform.position);
		NoErrors();
	}

	[Fact]
	public void J40_Without_enough_points_one_notice_opens_and_a_remote_entry_does_nothing()
	{
		Park();
		gb.SendMessage("Set_PlayerPoint", 99);
		Scooter();
		Wagen_Ready ready = Readies()[0];
		// A remote entry is ignored, and the Notice check runs before any step.
		ready.SendMessage("OnTriggerEnter", Player(Me + 1).collider);
		Assert.Null(GameObject.FindWithTag("Notice"));
		var me = Player(Me);
		// With 99 points, two local entries in a row still open only one Notice under PopupRoot.
		ready.SendMessage("OnTriggerEnter", me.collider);
		ready.SendMessage("OnTriggerEnter", me.collider);
		Host.Step();
		Assert.Equal(PopupRoot.go.transform, GameObject.FindGameObjectsWithTag("Notice").Single().transform.parent);
		Assert.Null(GameObject.FindWithTag("Wagen"));
		Assert.Equal(2, Readies().Length);
	}

	[Fact]
	public void J40_Carts_respawn_after_a_run_and_when_none_is_taken()
	{
		Park();
		gb.SendMessage("Set_PlayerPoint", 100);
		var scooter = Scooter().GetComponent<Autoscooter>();
		Wagen_Ready first = Readies()[0];
		scooter.OnTriggerEnter_Teller();
		// With no cart out, a run ends as it starts.
		Until(() => first == null);
		// Time.time below 35 means the empty run ended soon after the 30-second wait.
		Assert.True(Time.time < 35);
		Assert.Equal(Equipments_State.Idle, scooter.equipments_State);
		first = Readies()[0];
		Until(() => first == null);
		Assert.True(Time.time >= 180);
		Assert.Equal(2, Readies().Length);
		Host.Step();
		// With a cart out, the run plays in full, and the remaining ready cart lasts through 170
		// more seconds before it is replaced when the run ends.
		Readies()[0].SendMessage("OnTriggerEnter", Player(Me).collider);
		scooter.OnTriggerEnter_Teller();
		Host.Step();
		Wagen_Ready kept = Readies().Single();
		Until(() => scooter.equipments_State == Equipments_State.Playing);
		Host.Steps(170, 1f);
		Assert.True(kept != null);
		Until(() => kept == null);
		Assert.Equal(Equipments_State.Idle, scooter.equipments_State);
		Assert.Equal(2, Readies().Length);
		NoErrors();
	}
}
