/*
 * Drives one car slot in the item shop. Start finds the child objects and restores the owned state
 * from EncryptedPlayerPrefs, and Update mirrors ItemsRoot_Car.select into the yes/no marks.
 * Button_Press equips an owned car and Button_Buy pays for a new one, then equips and records it.
 * Car 3 is paid in stars and every other car in points. There is a single car selection, saved
 * under one key.
 */
using UnityEngine;

public class Items_Car_Selected : MonoBehaviour {	
	public int item_number;
	public bool item_buy_flag;
	
	GameObject item_Player;
	
	public int point;										// 購買需要耗費的GOLD 多少（偉大來自表格設定）
	
	UILabel label_point;									// 上面的GOLD數字
	GameObject sprite_point;								// 獎盃ICON
	GameObject button_buy;									// 購買按鈕	

	public GameObject[] sprite_select;						// 上面灰色的打勾（yes）與紅色的叉叉（no）
	
	//私有

	Item_Shop _Item_Shop;
	
	void Start () {
		_Item_Shop = GameObject.Find("Item_Shop").GetComponent<Item_Shop>();	// Item_Shop中的控制腳本（等等有用到購買是花GOLD買的，所以要扣錢）
		
		// Installs the key list on the static EncryptedPlayerPrefs before Set_item_buy reads the
		// encrypted purchase flag.
		EncryptedPlayerPrefs.keys = new string[]{ "KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5", "KEY_PLACEHOLDER_6", "KEY_PLACEHOLDER_7", "KEY_PLACEHOLDER_8", "KEY_PLACEHOLDER_9", "KEY_PLACEHOLDER_10", "KEY_PLACEHOLDER_11" };
		
		item_Player = GameObject.FindWithTag("Item_Player");
		
		// Takes the first UILabel under this object as the price label.
		label_point = GetComponentInChildren<UILabel>();											// 撈GOLD的文字UI
		label_point.text = point.ToString();

		sprite_point = transform.Find("Sprite Point").gameObject;
		button_buy = transform.Find("Button Buy").gameObject;
		
		// Overwrites any Inspector array: index 0 is the no mark and index 1 the yes mark, the
		// order the later methods expect.
		sprite_select = new GameObject[2];
		sprite_select[0] = transform.Find("Sprite Select No").gameObject;						// 上面紅色的叉叉（no）
		sprite_select[1] = transform.Find("Sprite Select Yes").gameObject;						// 上面灰色的打勾（yes）

		// Must follow the child lookups, since it hides the price icon, label, button or marks.
		Set_item_buy();																			// 10/07 有時候，已經玩過的物件，跨場景回來時，這個按鈕會跑回沒購買時的designs. 
																								// 因此，Start中抓一下存在資料庫的設定

		if (ItemsRoot_Car.select == item_number) {
			// Equips the stored car on the Item_Player object as soon as the slot holding it
			// starts.
			item_Player.SendMessage("SetActive_Items_Car", item_number, SendMessageOptions.DontRequireReceiver);			// 傳送訊息讓角色設定可使用的道具
		}		
	}
	
	void Update () {
		// Polled every frame so that a selection changed by another car slot is shown here too.
		Set_Selecte();																		// 設定指示此按鈕當前是否被選取
	}
	
	public void Button_Press () {
		 // Only an owned car becomes the selection; the message below is sent either way.
		 if (item_buy_flag) {															// 如果已經有購買此項人物
			ItemsRoot_Car.Set_Select(item_number);
			Set_Item_Selected();														// 設定此為使用中道具
		}
		item_Player.SendMessage("SetActive_Items_Car", item_number, SendMessageOptions.DontRequireReceiver);			// 傳送訊息讓角色設定可使用的道具
	}
	
	public void Button_Buy () {															// 購買按鈕
		// Any open Popup-tagged object makes the whole purchase a no-op.
		GameObject _popup = GameObject.FindWithTag("Popup");
		Debug.Log("========popup: " + _popup);
		if (_popup) {
			return;
		}
																																								
		// Only car 3 costs PLAYER_STAR. Example: 80 stars against a point of 100 gives c_star -20,
		// so Popup_Ok opens and no balance or flag changes.
		if (item_number == 3) {
			int player_star = EncryptedPlayerPrefs.GetInt("PLAYER_STAR");
			print("player_star: " + player_star);
			int c_star = player_star - point;
			if (c_star >= 0) {
				EncryptedPlayerPrefs.SetInt("PLAYER_STAR", c_star);
				// Redraws the shop balance, which must come after the new value is saved.
				_Item_Shop.Set_Point_And_Start();										// 設定 player 身上的金額			
				ItemsRoot_Car.Set_Select(item_number);
				Set_Item_Selected();													// 設定此為使用中道具
				EncryptedPlayerPrefs.SetInt("ITEMS_CAR_BUY_"+item_number, 1);			// 設定此物件已購買
				Set_item_buy();															// 立即設定設定此物件已購買
			}
			else {
				GameObject popup = Instantiate(Resources.Load("Popup_Ok", typeof(GameObject))) as GameObject;	// 錢不夠的時候 popup 提示
				// The popup gets this slot's great-grandparent, so the slot has to be nested three
				// levels below it.
				popup.GetComponent<Popup>().Set_LoaedRoot(transform.parent.parent.parent.gameObject);			// g.p.01 顯示購買內容
				NGUITools.AddChild_NoCreateObject(PopupRoot.go , popup);
			}
		}
		else {
			int player_point = EncryptedPlayerPrefs.GetInt("PLAYER_POINT");
			print("player_point: " + player_point);
			int c_point = player_point - point;
			// Example: 500 points against a point of 300 leaves 200, which is saved before the car
			// is selected and marked bought.
			if (c_point >= 0) {
				EncryptedPlayerPrefs.SetInt("PLAYER_POINT", c_point);
				_Item_Shop.Set_Point_And_Start();										// 設定 player 身上的金額			
				ItemsRoot_Car.Set_Select(item_number);
				Set_Item_Selected();													// 設定此為使用中道具
				EncryptedPlayerPrefs.SetInt("ITEMS_CAR_BUY_"+item_number, 1);			// 設定此物件已購買
				Set_item_buy();															// 立即設定設定此物件已購買
			}
			else {
				GameObject popup = Instantiate(Resources.Load("Popup", typeof(GameObject))) as GameObject;		// 錢不夠的時候 popup 提示
				popup.GetComponent<Popup>().Set_LoaedRoot(transform.parent.parent.parent.gameObject);			// g.p.01 顯示購買內容
				NGUITools.AddChild_NoCreateObject(PopupRoot.go , popup);
			}
		}
		
	}	
	
	
	/// <summary>
	/// Saves item_number + 1, so car 0 is stored as 1; unlike the accessory slot it sends no
	/// message to the Player object.
	/// </summary>
	void Set_Item_Selected () {																// 設定 player 上方的 flag 確認此人物能使用
		PlayerPrefs.SetInt("ITEMS_CAR_SELECTED", item_number + 1);
	}
	

	void Set_item_buy () {																	// 設置是否購買道具
		// Any value above 0 counts as owned: it hides the buy controls and sets item_buy_flag,
		// which Button_Press and Set_Selecte check.
		int player_buy = EncryptedPlayerPrefs.GetInt("ITEMS_CAR_BUY_"+item_number);							// 是否給玩家拿到免費的道具（成就項）
		if (player_buy > 0) {																				// 已經購買過 or 獲贈成就品
			sprite_point.SetActive(false);
			label_point.gameObject.SetActive(false);
			button_buy.SetActive(false);
			item_buy_flag = true;
		}
		else {
			sprite_select[0].SetActive(false);																// 先關閉 Yes-No 的圖示
			sprite_select[1].SetActive(false);																// 先關閉 Yes-No 的圖示
			
		}
	}	
	
	/// <summary>
	/// Leaves unowned cars untouched, so the marks hidden by Set_item_buy stay hidden; owned cars
	/// show yes only when they match ItemsRoot_Car.select.
	/// </summary>
	void Set_Selecte () {																	// 設定此道具按下是否為現在使用中
		if (item_buy_flag) {
		
			if (ItemsRoot_Car.select == item_number) {
				sprite_select[0].SetActive(false);
				sprite_select[1].SetActive(true);
			}
			else {
				sprite_select[0].SetActive(true);
				sprite_select[1].SetActive(false);
			}
		}
	}	
	
}
