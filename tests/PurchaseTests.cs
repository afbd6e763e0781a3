/*
 * Tests the shop's point and pass lists through their purchase flows. Store builds a list with
 * Items_Point on its prefab root, and Complete delivers a finished purchase by calling the
 * non-public onPurchased handler through reflection. Pass tests then read selection and buy-button
 * state, and point tests read stored points and the shop and HUD labels.
 */
using System.Reflection;
using Unibill;
using UnityEngine;
using Xunit;

public class PurchaseTests : HudScene
{
	// A list prefab whose root buys (Items_Point) and whose items press it.
	void Store(string list, System.Type t, params int[] numbers)
	{
		Park();
		foreach (int n in numbers) Item(list, t, n);
		((GameObject)Resources.Load(list)).AddComponent<Items_Point>();
	}

	// The store's completed purchase, which the stand-in never sends.
	static void Complete(PurchasableItem item)
	{
		// Reflection reaches the non-public instance method, and FindObjectOfType picks the first
		// Items_Point in the scene, so Store must have run and the list must be open before this
		// call.
		typeof(Items_Point).GetMethod("onPurchased", BindingFlags.NonPublic | BindingFlags.Instance)
			.Invoke(Object.FindObjectOfType(typeof(Items_Point)), new object[] { new PurchaseEvent(item) });
	}

	[Fact]
	public void J30_Pass_shows_bought_when_its_ride_is_free_and_pressing_asks_for_it()
	{
		Store("Items_Pass", typeof(Items_Pass_Selected), 0, 5);
		EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_themeparkmagickingdom", 1);
		Open(1);
		var wheel = Got<Items_Pass_Selected>(0);
		var all = Got<Items_Pass_Selected>(5);
		Assert.True(Yes(wheel));
		Assert.False(BuyShown(wheel));
		Assert.True(BuyShown(all));
		Assert.False(Yes(all));
		all.Button_Press();
		// Pressing pass 5 records 12, the same AllPurchasableItems index that the all-park pass
		// test completes.
		Assert.Equal(12, PlayerPrefs.GetInt("BUY_ITEM_NUMBER"));
		Assert.True(Logged("purchase of themeparkallpark asked"));
	}

	[Fact]
	public void J31_Point_pack_unpaid_is_logged_and_a_completed_one_adds_its_points()
	{
		Store("Items_Point", typeof(Items_Point_Selected), 2);
		Open(0);
		Got<Items_Point_Selected>(2).Button_Press();
		Host.Step();
		Assert.True(Logged("Purchase failed: themeparkpoint15500"));
		Assert.True(Logged("PAYMENT_DECLINED"));
		// An id outside the catalogue grants nothing, so points stay 0 until the entry at index 2
		// adds its 15500.
		Complete(new PurchasableItem("themeparkpoint999", "Unknown"));
		Assert.Equal(0, Enc("PLAYER_POINT"));
		Complete(Unibiller.AllPurchasableItems[2]);
		Assert.Equal(15500, Enc("PLAYER_POINT"));
		Assert.Equal("15500", shopPoint.text);
		hud.Button_ItemShop_Exit();
		Assert.Equal("15500", hud.label_Player_Point.text);
	}

	[Fact]
	public void J31_Completed_pass_frees_its_park_and_the_all_park_pass_every_park()
	{
		Store("Items_Pass", typeof(Items_Pass_Selected), 0, 1, 2, 3, 4, 5);
		Open(1);
		Complete(Unibiller.AllPurchasableItems[8]);
		Assert.True(Yes(Got<Items_Pass_Selected>(1)));
		Assert.False(Yes(Got<Items_Pass_Selected>(0)));
		Assert.Equal(0, Enc("ITEMS_ACCESSORY_BUY_25"));
		Complete(Unibiller.AllPurchasableItems[12]);
		for (int i = 0; i < 6; i++) Assert.False(BuyShown(Got<Items_Pass_Selected>(i)));
		Assert.Equal(1, Enc("ITEMS_ACCESSORY_BUY_25"));
		Assert.Equal(1, Enc("ITEMS_ACCESSORY_BUY_37"));
	}
}
