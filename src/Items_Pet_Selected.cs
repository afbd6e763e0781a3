/*
 * Drives one pet entry in a shop list. On Start it finds its child widgets, shows the price, and
 * reads from encrypted prefs whether the pet is owned; if it is, the price and buy button are
 * hidden. Button_Buy takes the price from stars for item 2 and from points for every other item,
 * then records the purchase and selects the pet, while Button_Press selects a pet that is already
 * owned. The shared static ItemsRoot_Pet.select decides which entry shows the "yes" marker,
 * refreshed every frame, and each selection path sends SetActive_Items_Pet to a player object.
 */
using UnityEngine;

public class Items_Pet_Selected : MonoBehaviour {

	public int item_number;

	public bool item_buy_flag;

	GameObject item_Player;

	public int point ;

	UILabel label_point;

	GameObject sprite_point;

	GameObject button_buy;

	public GameObject[] sprite_select;

	Item_Shop _Item_Shop;

	void Start () {

		// Start needs an object named Item_Shop to exist; its Set_Point_And_Start is called after
		// each successful purchase.
		_Item_Shop = GameObject.Find("Item_Shop").GetComponent<Item_Shop>();

		// 预设密匙.
		EncryptedPlayerPrefs.keys = new string[] {"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5","KEY_PLACEHOLDER_6", "KEY_PLACEHOLDER_7", "KEY_PLACEHOLDER_8", "KEY_PLACEHOLDER_9", "KEY_PLACEHOLDER_10","KEY_PLACEHOLDER_11" };

		item_Player = GameObject.FindWithTag("Item_Player");
		label_point = GetComponentInChildren<UILabel>();
		label_point.text = point.ToString();
		sprite_point = transform.Find("Sprite Point").gameObject;
		button_buy = transform.Find("Button Buy").gameObject;
		// Replaces any array assigned in the Inspector; index 0 is the unselected marker and index
		// 1 the selected one, matching Set_Selecte.
		sprite_select = new GameObject[2];
		sprite_select[0] = transform.Find("Sprite Select No").gameObject;
		sprite_select[1] = transform.Find("Sprite Select Yes").gameObject;

		// Must run after the lookups above, since it toggles sprite_point, label_point, button_buy
		// and sprite_select.
		Set_item_buy();
		// Shows the pet on the player for the entry that is already selected when the list starts.
		if(ItemsRoot_Pet.select == item_number){
			item_Player.SendMessage("SetActive_Items_Pet", item_number, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Update () {

		Set_Selecte();

	}

	public void Button_Press(){
		// Unowned pets are not stored as selected, but the message below is still sent, so the
		// player object shows them anyway.
		if(item_buy_flag){
			ItemsRoot_Pet.Set_Select(item_number);
			Set_Item_Selected();
		}
		item_Player.SendMessage("SetActive_Items_Pet", item_number, SendMessageOptions.DontRequireReceiver);
	}

	public void Button_Buy(){

		GameObject popup_ = GameObject.FindWithTag("Popup");
		Debug.Log("========popup: " + popup_);
		// Any open popup blocks buying, so a second popup cannot stack on the first.
		if(popup_){
			return;
		}

		if(item_number == 2){
			int player_star = EncryptedPlayerPrefs.GetInt("PLAYER_STAR");
			print("player_star: " + player_star);
			// Remaining balance. With 30 stars and a price of 20, 10 is saved; with a price of 40
			// the result is -10, so nothing is saved and the Popup_Ok prefab opens instead.
			int point___ = player_star - point;
			if(point___ >= 0){
				EncryptedPlayerPrefs.SetInt("PLAYER_STAR", point___);
				_Item_Shop.Set_Point_And_Start();
				ItemsRoot_Pet.Set_Select(item_number);
				
				Set_Item_Selected();
				EncryptedPlayerPrefs.SetInt("ITEMS_PET_BUY_" + item_number, 1);
				Set_item_buy();
				
			}else{
				GameObject popup = Instantiate(Resources.Load("Popup_Ok", typeof(GameObject))) as GameObject;

				// The popup is given this entry's great-grandparent as its root.
				popup.GetComponent<Popup>().Set_LoaedRoot(transform.parent.parent.parent.gameObject);

				NGUITools.AddChild_NoCreateObject(PopupRoot.go, popup);
			}
		}else{
			int player_point = EncryptedPlayerPrefs.GetInt("PLAYER_POINT");
			print("player_point: " + player_point);
			int point__ = player_point - point;
			if(point__ >= 0){
				EncryptedPlayerPrefs.SetInt("PLAYER_POINT", point__);
				_Item_Shop.Set_Point_And_Start();
				ItemsRoot_Pet.Set_Select(item_number);
				
				Set_Item_Selected();
				EncryptedPlayerPrefs.SetInt("ITEMS_PET_BUY_" + item_number, 1);
				Set_item_buy();
				
			}else{
				GameObject popup = Instantiate(Resources.Load("Popup", typeof(GameObject))) as GameObject;

				popup.GetComponent<Popup>().Set_LoaedRoot(transform.parent.parent.parent.gameObject);

				NGUITools.AddChild_NoCreateObject(PopupRoot.go, popup);
			}
		}
	}

	/// <summary>
	/// Stores the index plus one in plain PlayerPrefs, so item 0 is saved as 1. It then tells the
	/// object tagged Player to show the pet, if that object exists.
	/// </summary>
	void Set_Item_Selected(){
		PlayerPrefs.SetInt("ITEMS_PET_SELECTED", item_number + 1);

		GameObject go = GameObject.FindWithTag("Player");
		if(go){
			go.SendMessage("SetActive_Items_Pet", item_number, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Set_item_buy(){
		// Any positive saved value counts as bought; otherwise item_buy_flag is left as it is and
		// both selection markers are hidden.
		int buy = EncryptedPlayerPrefs.GetInt("ITEMS_PET_BUY_" + item_number);
		if(buy > 0){
			sprite_point.SetActive(false);
			label_point.gameObject.SetActive(false);
			button_buy.SetActive(false);
			item_buy_flag = true;
		}else{
			sprite_select[0].SetActive(false);
			sprite_select[1].SetActive(false);
		}
	}

	void Set_Selecte(){
		// Only owned entries show a marker: the yes sprite for the selected index and the no
		// sprite for all the others.
		if(item_buy_flag){
			if(ItemsRoot_Pet.select == item_number){
				sprite_select[0].SetActive(false);
				sprite_select[1].SetActive(true);
			}else{
				sprite_select[0].SetActive(true);
				sprite_select[1].SetActive(false);
			}
		}
	}
}
