/*
 * Checks the ride ticket booths and the fee and wait-time labels in the park scene that RideScene
 * builds through Park(). Tests push trigger events and messages into the scene, advance simulated
 * time with Host.Step and Host.Steps, and then read the fee and time labels,
 * gb.player_enter_teller_flag and the sounds in Host.Played. The last test checks ride fees
 * against pass purchases by calling the shop's private purchase handler through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TellerTests : RideScene
{
	[Fact]
	public void J37_Plain_tellers_show_name_and_fee_to_the_local_player_only()
	{
		Park();
		GameObject me = Player(Me), other = Player(Me + 1);
		foreach (var (type, label) in new[] { (typeof(BigWheel_teller), "Ferris Wheel 100"), (typeof(Coaster_teller), "Frozen Coaster 400"), (typeof(Loopingcoaster_teller), "Dynamic Ghost Train 400"), (typeof(Wasserride_teller), "Mine Booster 300"), (typeof(WildeMouse_teller), "Stunt Coaster 300") })
		{
			var teller = Make("Teller");
			teller.AddComponent<BoxCollider>().isTrigger = true;
			teller.AddComponent(type);
			Host.Step();
			// Clearing the label first lets the next assert show that another player's collider
			// writes nothing.
			fee.text = "";
			teller.SendMessage("OnTriggerEnter", other.collider);
			Assert.Equal("", fee.text);
			Assert.False(gb.player_enter_teller_flag);
			teller.SendMessage("OnTriggerEnter", me.collider);
			Assert.Equal(label + "Point", fee.text);
			// BigWheel_teller writes its label but leaves the flag false, while the other four set
			// it.
			Assert.Equal(type != typeof(BigWheel_teller), gb.player_enter_teller_flag);
			// DontRequireReceiver keeps the loop going for a teller type that has no OnTriggerExit
			// handler, and the flag must still read false.
			teller.SendMessage("OnTriggerExit", me.collider, SendMessageOptions.DontRequireReceiver);
			Assert.False(gb.player_enter_teller_flag);
		}
		NoErrors();
	}

	[Fact]
	public void J41_Ride_name_clears_after_show_time_and_the_countdown_sounds_at_3()
	{
		Park();
		fee.SendMessage("Set_Ride_Name_And_Fee", "Viking 200Point");
		// After four one-second steps the name is still shown, and the fifth step clears it, so
		// the show time is over 4 s and at most 5 s.
		Host.Steps(4, 1f);
		Assert.Equal("Viking 200Point", fee.text);
		Host.Step(1f);
		Assert.Equal("", fee.text);
		time.text = "Wait Time: 4";
		Host.Step();
		Assert.Empty(Host.Played);
		time.text = "Wait Time: 3";
		// Ten more steps at a wait of 3 still play only one "FX1", so the sound fires once on
		// reaching 3 and not once per frame.
		Host.Steps(10);
		Assert.Equal(new[] { "FX1" }, Host.Played);
		gb.SendMessage("Clear_Label_Time");
		Host.Step();
		Assert.Equal("", time.text);
		Assert.Single(Host.Played);
	}

	[Fact]
	public void J41_A_second_name_restarts_the_show_time_and_other_waits_stay_silent()
	{
		Park();
		fee.SendMessage("Set_Ride_Name_And_Fee", "Viking 200Point");
		Host.Steps(3, 1f);
		fee.SendMessage("Set_Ride_Name_And_Fee", "Psyclone 300Point");
		// The new name is still shown 7 s after the first, which proves the second message
		// restarted the timer.
		Host.Steps(4, 1f);
		Assert.Equal("Psyclone 300Point", fee.text);
		Host.Step(1f);
		Assert.Equal("", fee.text);
		time.text = "Wait Time: 30";
		Host.Step();
		Assert.Empty(Host.Played);
	}

	[Fact]
	public void J42_Rides_cost_their_fee_until_the_pass_of_their_park_is_bought()
	{
		string[] rides = "WildeMouse Autoscooter Booster Freefall Breakdance Loopingcoaster Flyaway Octopus Wasserride Topscan Pirate_boat Condor Coaster Steamkaroussell Frisbee BigWheel Takeoff Topspin FlyingCircus AllFreeTicket".Split(' ');
		Assert.All(rides, r => Assert.True(Ride_Fee.Get_Ride_Fee(r) > 0));
		var shop = Make("Item_Shop").AddComponent<Items_Point>();
		Host.Step();
		MethodInfo purchased = typeof(Items_Point).GetMethod("onPurchased", BindingFlags.Instance | BindingFlags.NonPublic);
		// Single throws if the id matches no purchasable item or more than one.
		Action<string> buy = id => purchased.Invoke(shop, new object[] { new Unibill.PurchaseEvent(Unibiller.AllPurchasableItems.Single(i => i.Id == id)) });
		buy("themeparkracingland");
		// The racing-land pass frees exactly the first four rides of the list, and Breakdance
		// keeps its fee of 300.
		Assert.Equal(rides.Take(4), rides.Where(r => Ride_Fee.Get_Ride_Fee(r) == 0));
		Assert.Equal(300, Ride_Fee.Get_Ride_Fee("Breakdance"));
		buy("themeparkallpark");
		Assert.All(rides, r => Assert.Equal(0, Ride_Fee.Get_Ride_Fee(r)));
	}
}
