/*
 * Tests the item shop's tabs, purchases, selection and popups on the HUD scene. Shop sets points
 * and stars and opens a tab on a list built from number and cost pairs. Purchase tests then buy,
 * press and read stored counts, selection keys and shown models. Short checks that buying twice
 * without enough opens exactly one popup, and the popup and Notice tests check their localized
 * text and their Yes and No buttons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : HudScene
{
	// The shop open on a tab whose list holds these items (number, cost pairs).
	void Shop(string list, int tab, System.Type t, int points, int stars, params int[] items)
	{
		Park();
		// items alternates number and cost, so an odd count throws at the last item; for example,
		// 3, 300, 4, 100 lists item 3 at 300 and item 4 at 100.
		for (int i = 0; i < items.Length; i += 2) Item(list, t, items[i], items[i + 1]);
		hud.SendMessage("Set_PlayerPoint", points);
		hud.SendMessage("Set_PlayerStar", stars);
		Open(tab);
	}

	// Buying without enough opens this popup, once, and buys nothing.
	static void Short(Component item, string popup)
	{
		// Two presses in a row must still leave only one popup child under PopupRoot, and the
		// popup is destroyed at the end, so a second Short call starts from an empty root.
		item.SendMessage("Button_Buy");
		item.SendMessage("Button_Buy");
		Transform root = PopupRoot.go.transform;
		Assert.Equal(1, root.childCount);
		Assert.Equal(popup + "(Clone)", root.GetChild(0).name);
		Assert.True(BuyShown(item));
		Object.DestroyImmediate(root.GetChild(0).gameObject);
	}

	static string Text(Component popup) { return popup.transform.Find("UILabel Content").GetComponent<UILabel>().text; }

	[Fact]
	public void J24_Tab_moves_the_focus_loads_its_list_and_shows_points()
	{
		PlayerPrefs.SetInt("PLAYER_TYPE", 1);
		Park();
		hud.SendMessage("Set_PlayerPoint", 700);
		hud.SendMessage("Set_PlayerStar", 3);
		Open(0);
		Assert.True(girl.gameObject.activeSelf);
		Assert.False(boy.gameObject.activeSelf);
		Assert.Equal("700", shopPoint.text);
		Assert.Equal("3", shopStar.text);
		// The Hair tab moves the focus to x 200 and stores 2 as the focused tab, the same index
		// that Open(2) uses.
		itemShop.Button_Hair();
		Assert.Equal(200f, itemShop.button_focus.position.x);
		Assert.Equal(2, PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"));
		// With PLAYER_TYPE 1, the girl variants of the hair and cloth lists load, and the point
		// list is no longer listed.
		Assert.True(Listed("ItemsRoot_Hair/Items_Hair_GIRL(Clone)"));
		Assert.False(Listed("ItemsRoot_Point/Items_Point(Clone)"));
		itemShop.Button_Cloth();
		Assert.True(Listed("ItemsRoot_Cloth/Items_Cloth_GIRL(Clone)"));
		itemShop.Button_Pet();
		Assert.True(Listed("ItemsRoot_Pet/Items_Pet(Clone)"));
	}

	[Fact]
	public void J24_Tabs_do_nothing_while_a_popup_is_open()
	{
		Park();
		Open(2);
		// An object tagged Popup is enough for tab presses to be ignored.
		Make("Popup", "Popup");
		itemShop.Button_Car();
		Assert.Equal(2, PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"));
		Assert.True(Listed("ItemsRoot_Hair/Items_Hair(Clone)"));
		Assert.False(Listed("ItemsRoot_Car/Items_Car(Clone)"));
	}

	[Fact]
	public void J25_Accessories_bought_fill_their_hand_head_and_wings_slots()
	{
		// Starting from 1000 points and 2 stars, items 3, 4 and 21 cost 300 + 100 + 50 = 450
		// points, leaving 550, and item 7's cost of 2 takes both stars.
		Shop("Items_Accessory", 4, typeof(Items_Accessory_Selected), 1000, 2, 3, 300, 4, 100, 21, 50, 7, 2);
		var hand = Got<Items_Accessory_Selected>(3);
		var hand2 = Got<Items_Accessory_Selected>(4);
		foreach (int n in new[] { 3, 4, 21, 7 }) Got<Items_Accessory_Selected>(n).Button_Buy();
		Host.Step();
		Assert.Equal(550, Enc("PLAYER_POINT"));
		Assert.Equal(0, Enc("PLAYER_STAR"));
		Assert.Equal("550", shopPoint.text);
		Assert.Equal(1, Enc("ITEMS_ACCESSORY_BUY_7"));
		// Selection keys store the item number plus one: 4, the hand item bought last, gives 5,
		// item 7 gives 8, and item 21 gives 22.
		Assert.Equal(5, PlayerPrefs.GetInt("ITEMS_HAND_SELECTED"));
		Assert.Equal(8, PlayerPrefs.GetInt("ITEMS_HEAD_SELECTED"));
		Assert.Equal(22, PlayerPrefs.GetInt("ITEMS_WINGS_SELECTED"));
		// Buying 4 after 3 leaves 3 owned but not selected, with its buy button gone.
		Assert.False(BuyShown(hand));
		Assert.False(Yes(hand));
		Assert.True(Yes(hand2) && Yes(Got<Items_Accessory_Selected>(21)) && Yes(Got<Items_Accessory_Selected>(7)));
		Assert.Equal(new[] { "Accessory4", "Accessory7", "Accessory21" }, Shown(player));
		// Pressing an owned item changes only its own slot: 3 replaces 4 in the hand, giving key
		// 4, while head and wings keep 7 and 21.
		hand.Button_Press();
		Host.Step();
		Assert.True(Yes(hand));
		Assert.False(Yes(hand2));
		Assert.Equal(4, PlayerPrefs.GetInt("ITEMS_HAND_SELECTED"));
		Assert.Equal(new[] { "Accessory3", "Accessory7", "Accessory21" }, Shown(player));
		// The boy model shows only Accessory3, without the head and wings items.
		Assert.Equal(new[] { "Accessory3" }, Shown(boy));
	}

	[Fact]
	public void J25_Accessory_without_enough_points_or_stars_opens_a_popup()
	{
		// 100 points cannot pay item 3's 300, which opens Popup; 1 star cannot pay item 12's 2,
		// which opens Popup_Ok.
		Shop("Items_Accessory", 4, typeof(Items_Accessory_Selected), 100, 1, 3, 300, 12, 2);
		Short(Got<Items_Accessory_Selected>(3), "Popup");
		Short(Got<Items_Accessory_Selected>(12), "Popup_Ok");
		Assert.Equal(100, Enc("PLAYER_POINT"));
		Assert.Equal(1, Enc("PLAYER_STAR"));
	}

	[Fact]
	public void J26_Car_bought_is_selected_and_offered_on_leaving_the_shop()
	{
		// 500 points and 3 stars buy car 1 for 400 and car 3 for 3, leaving 100 and 0, and car 3,
		// bought last, is selected as 4.
		Shop("Items_Car", 6, typeof(Items_Car_Selected), 500, 3, 1, 400, 3, 3);
		var car = Got<Items_Car_Selected>(1);
		var star = Got<Items_Car_Selected>(3);
		car.Button_Buy();
		star.Button_Buy();
		Host.Step();
		Assert.Equal(100, Enc("PLAYER_POINT"));
		Assert.Equal(0, Enc("PLAYER_STAR"));
		Assert.Equal(1, Enc("ITEMS_CAR_BUY_1"));
		Assert.Equal(4, PlayerPrefs.GetInt("ITEMS_CAR_SELECTED"));
		Assert.True(Yes(star));
		Assert.False(Yes(car) || BuyShown(car));
		car.Button_Press();
		Host.Step();
		Assert.True(Yes(car));
		Assert.False(Yes(star));
		Assert.Equal(new[] { "Car1" }, Shown(boy));
		hud.Button_ItemShop_Exit();
		// Leaving the shop with a car selected shows the Transforming button.
		Assert.True(transforming.activeSelf);
	}

	[Fact]
	public void J26_Car_without_enough_points_or_stars_opens_a_popup()
	{
		Shop("Items_Car", 6, typeof(Items_Car_Selected), 100, 1, 0, 300, 3, 2);
		Short(Got<Items_Car_Selected>(0), "Popup");
		Short(Got<Items_Car_Selected>(3), "Popup_Ok");
		Assert.Equal(0, PlayerPrefs.GetInt("ITEMS_CAR_SELECTED"));
	}

	[Fact]
	public void J27_Girl_cloth_bought_and_selected_under_the_girl_keys()
	{
		// PLAYER_TYPE 1 sends cloth purchases and selection to the keys ending in _GIRL, and the
		// plain keys stay at 0.
		PlayerPrefs.SetInt("PLAYER_TYPE", 1);
		// 900 points pay exactly 300 + 600 for items 2 and 5.
		Shop("Items_Cloth_GIRL", 3, typeof(Items_Cloth_Selected), 900, 0, 2, 300, 5, 600);
		var a = Got<Items_Cloth_Selected>(2);
		var b = Got<Items_Cloth_Selected>(5);
		a.Button_Buy();
		b.Button_Buy();
		Host.Step();
		Assert.Equal(0, Enc("PLAYER_POINT"));
		Assert.Equal(1, Enc("ITEMS_CLOTH_BUY_5_GIRL"));
		Assert.Equal(0, Enc("ITEMS_CLOTH_BUY_5"));
		Assert.Equal(6, PlayerPrefs.GetInt("ITEMS_CLOTH_SELECTED_GIRL"));
		Assert.Equal(new[] { "Cloth5" }, Shown(player));
		a.Button_Press();
		Host.Step();
		Assert.True(Yes(a));
		Assert.False(Yes(b));
		Assert.Equal(3, PlayerPrefs.GetInt("ITEMS_CLOTH_SELECTED_GIRL"));
		Assert.Equal(new[] { "Cloth2" }, Shown(player));
		Assert.Equal(new[] { "Cloth2" }, Shown(girl));
	}

	[Fact]
	public void J27_Cloth_without_enough_points_opens_Popup()
	{
		Shop("Items_Cloth", 3, typeof(Items_Cloth_Selected), 100, 5, 1, 300);
		Short(Got<Items_Cloth_Selected>(1), "Popup");
		Assert.Equal(100, Enc("PLAYER_POINT"));
	}

	[Fact]
	public void J28_Hair_bought_and_selected_and_a_bought_one_pressed_again()
	{
		Shop("Items_Hair", 2, typeof(Items_Hair_Selected), 1000, 0, 3, 300, 4, 500);
		var a = Got<Items_Hair_Selected>(3);
		var b = Got<Items_Hair_Selected>(4);
		Assert.Equal("300", a.GetComponentInChildren<UILabel>().text);
		a.Button_Buy();
		b.Button_Buy();
		Host.Step();
		// 1000 − 300 − 500 = 200, and hair 4, bought last, is selected as 5.
		Assert.Equal(200, Enc("PLAYER_POINT"));
		Assert.Equal(1, Enc("ITEMS_HAIR_BUY_3"));
		Assert.Equal(5, PlayerPrefs.GetInt("ITEMS_HAIR_SELECTED"));
		Assert.True(Yes(b));
		Assert.False(Yes(a) || BuyShown(a));
		Assert.Equal(new[] { "Hair4" }, Shown(player));
		// Pressing a bought item selects it again: key 4, with Hair3 on both the player and the
		// boy.
		a.Button_Press();
		Host.Step();
		Assert.True(Yes(a));
		Assert.False(Yes(b));
		Assert.Equal(4, PlayerPrefs.GetInt("ITEMS_HAIR_SELECTED"));
		Assert.Equal(new[] { "Hair3" }, Shown(player));
		Assert.Equal(new[] { "Hair3" }, Shown(boy));
	}

	[Fact]
	public void J28_Hair_without_enough_points_opens_Popup()
	{
		Shop("Items_Hair", 2, typeof(Items_Hair_Selected), 100, 5, 1, 300);
		Short(Got<Items_Hair_Selected>(1), "Popup");
		Assert.Equal(0, Enc("ITEMS_HAIR_BUY_1"));
	}

	[Fact]
	public void J29_Pets_bought_with_points_and_stars_and_selected()
	{
		// 300 points pay for pet 0 and 4 stars pay for pet 2, leaving both at zero, and pet 2 is
		// selected as 3.
		Shop("Items_Pet", 5, typeof(Items_Pet_Selected), 300, 4, 0, 300, 2, 4);
		var pet = Got<Items_Pet_Selected>(0);
		var star = Got<Items_Pet_Selected>(2);
		pet.Button_Buy();
		star.Button_Buy();
		Host.Step();
		Assert.Equal(0, Enc("PLAYER_POINT"));
		Assert.Equal(0, Enc("PLAYER_STAR"));
		Assert.Equal("0", shopStar.text);
		Assert.Equal(1, Enc("ITEMS_PET_BUY_2"));
		Assert.Equal(3, PlayerPrefs.GetInt("ITEMS_PET_SELECTED"));
		Assert.Equal(new[] { "Pet2" }, Shown(player));
		pet.Button_Press();
		Host.Step();
		Assert.True(Yes(pet));
		Assert.False(Yes(star));
		Assert.Equal(1, PlayerPrefs.GetInt("ITEMS_PET_SELECTED"));
		Assert.Equal(new[] { "Pet0" }, Shown(player));
		Assert.Equal(new[] { "Pet0" }, Shown(boy));
	}

	[Fact]
	public void J29_Pet_without_enough_points_or_stars_opens_a_popup()
	{
		Shop("Items_Pet", 5, typeof(Items_Pet_Selected), 100, 1, 0, 300, 2, 4);
		Short(Got<Items_Pet_Selected>(0), "Popup");
		Short(Got<Items_Pet_Selected>(2), "Popup_Ok");
		Assert.Equal(0, Enc("ITEMS_PET_BUY_2"));
	}

	[Fact]
	public void J32_Popup_tells_why_locks_the_list_and_Yes_moves_to_the_point_tab()
	{
		Host.Language = SystemLanguage.German;
		Shop("Items_Hair", 2, typeof(Items_Hair_Selected), 0, 0, 3, 300);
		Got<Items_Hair_Selected>(3).Button_Buy();
		Host.Step();
		var popup = PopupRoot.go.GetComponentInChildren<Popup>();
		Assert.Equal("Point ist nicht genug. Würden Sie kaufen?", Text(popup));
		// While the popup is up, the item list's UICamera is disabled, so the list takes no NGUI
		// input.
		Assert.False(items.GetComponent<UICamera>().enabled);
		// Yes closes the popup, re-enables the list and switches to the point tab with focus 0.
		popup.Button_Yes();
		Host.Step();
		// A destroyed Unity object converts to false, so this checks that the popup is gone after
		// the step.
		Assert.False(popup);
		Assert.True(items.GetComponent<UICamera>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"));
		Assert.True(Listed("ItemsRoot_Point/Items_Point(Clone)"));
	}

	[Fact]
	public void J32_Star_popup_tells_where_stars_come_from_and_No_closes()
	{
		Host.Language = SystemLanguage.French;
		Shop("Items_Pet", 5, typeof(Items_Pet_Selected), 0, 0, 2, 4);
		Got<Items_Pet_Selected>(2).Button_Buy();
		Host.Step();
		var popup = PopupRoot.go.GetComponentInChildren<Popup>();
		Assert.Contains("points étoiles", Text(popup));
		// No closes the popup and re-enables the list but keeps the pet list.
		popup.Button_No();
		Host.Step();
		Assert.False(popup);
		Assert.True(items.GetComponent<UICamera>().enabled);
		Assert.True(Listed("ItemsRoot_Pet/Items_Pet(Clone)"));
	}

	[Fact]
	public void J33_Notice_text_No_closes_Yes_opens_the_point_tab()
	{
		Host.Language = SystemLanguage.Spanish;
		Park();
		var prefab = Host.Prefab("Notice");
		prefab.tag = "Notice";
		// The Notice prefab needs the UILabel Content child that Text reads.
		Make("UILabel Content", parent: prefab.transform).AddComponent<UILabel>();
		prefab.AddComponent<Notice>();
		// Instantiates the loaded Notice prefab under PopupRoot and steps once before returning
		// its Notice.
		Notice Show()
		{
			var go = NGUITools.AddChild_NoCreateObject(PopupRoot.go, Object.Instantiate(Resources.Load("Notice", typeof(GameObject))) as GameObject);
			Host.Step();
			return go.GetComponent<Notice>();
		}
		var notice = Show();
		Assert.Equal("Falta punto. Te gustaria ir a la pantalla de compra?", Text(notice));
		notice.Button_No();
		Host.Step();
		Assert.False(notice);
		Assert.False(shop.activeSelf);
		// The focus is set to 3 first, so the test can see Yes reset it to 0 and list the point
		// tab.
		PlayerPrefs.SetInt("ITEMSHOP_BUTTON_FOCUS", 3);
		notice = Show();
		notice.Button_Yes();
		Host.Step();
		Assert.False(notice);
		Assert.True(shop.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("ITEMSHOP_BUTTON_FOCUS"));
		Assert.True(Listed("ItemsRoot_Point/Items_Point(Clone)"));
	}
}
