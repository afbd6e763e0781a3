/*
 * Shows whether one ride ticket still has to be bought, based on Ride_Fee values, and forwards a
 * tap on it to the parent object as a Buy_Ticket message with this item's number. The purchase
 * itself happens in whatever handles that message on the parent.
 */
using UnityEngine;

public class Items_Pass_Selected : MonoBehaviour {	
	public int item_number;									// 設定是什麼數值的票券（4票或8票）
	
	GameObject sprite_select;								// 是否選取						
	GameObject button_buy;									// 購買按鈕	

	void Start () {	
		sprite_select = transform.Find("Sprite Select Yes").gameObject;							// 撈出現的 Yes-No 圖示
		button_buy = transform.Find("Button Buy").gameObject;									// 撈出按鈕

		Set_item_buy();																			// 10/07 有時候，已經玩過的物件，跨場景回來時，這個按鈕會跑回沒購買時的designs. 
																								// 因此，Start中抓一下存在資料庫的設定
	}
	
	public void Button_Press () {																// 當前此物件選取的狀態							
		Debug.Log("====================Button_Press parent: " + transform.parent);
		GameObject _item_shop = transform.parent.gameObject;
		// The parent receives item_number; if it has no Buy_Ticket handler the message is ignored.
		_item_shop.SendMessage("Buy_Ticket", item_number, SendMessageOptions.DontRequireReceiver);			// 丟訊息讓 Item_Shop 去執行 購買腳本
	}	
	
	void Set_item_buy () {																		// 設置是否購買道具
		// Numbers 0 to 5 each pick one Ride_Fee entry; any other number leaves ride_number at 0.
		int ride_number = 0;																	// 對照 Ride_Fee												
		
		if (item_number == 0) {
			ride_number = Ride_Fee.Get_Ride_Fee("BigWheel");
		}
		else if (item_number == 1) {
			ride_number = Ride_Fee.Get_Ride_Fee("WildeMouse");
		}
		else if (item_number == 2) {
			ride_number = Ride_Fee.Get_Ride_Fee("Breakdance");
		}
		else if (item_number == 3) {
			ride_number = Ride_Fee.Get_Ride_Fee("Wasserride");
		}
		else if (item_number == 4) {
			ride_number = Ride_Fee.Get_Ride_Fee("Coaster");
		}
		else if (item_number == 5) {
			ride_number = Ride_Fee.Get_Ride_Fee("AllFreeTicket");									// 四合一
		}
		
		
		// A fee of 0 hides the buy button and shows the check, so an unlisted item_number also
		// appears already owned.
		if (ride_number == 0) {																	// 當該項 ride_fee 為 0 時(任務設定過票為0，或玩藂真正免費)
			button_buy.SetActive(false);
			sprite_select.SetActive(true);
		}
		else {																					// 當該項 ride_fee 為 1 時(任務設定過票為1，或必須買)
			button_buy.SetActive(true);
			sprite_select.SetActive(false);																							// 先關閉 Yes-No 的圖示
		}
	}	
	
	/// <summary>
	/// Re-runs Set_item_buy under a distinct name; being private, it can be reached from outside
	/// only through a message sent by that name.
	/// </summary>
	void Items_Pass_Selected_Set_item_buy () {													// 設置是否購買道具
		Debug.Log("Items_Pass_Selected_Set_item_buy");
		Set_item_buy();
	}
	
}
