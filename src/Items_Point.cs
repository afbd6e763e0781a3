/*
 * Runs in-app purchases through Unibill. Start checks that the inventory resource exists,
 * subscribes to the Unibiller events, initialises billing once and caches the item list. Buy_Point
 * and Buy_Ticket, reached by SendMessage from child buttons, start a purchase by index into that
 * list. onPurchased maps the bought item back to its index: indices 0 to 6 add points to
 * PLAYER_POINT and refresh the shop, while higher indices set ticket flags and broadcast a refresh
 * to child objects.
 */
using UnityEngine;
using Unibill;

public class Items_Point : MonoBehaviour {

	int item_number;

	PurchasableItem[] items;

	void Start () {

		// Without the inventory resource the component disables its object and skips all billing
		// setup.
		if (Resources.Load("unibillInventory.json") == null) {
			Debug.LogError("You must define your purchasable inventory within the inventory editor!");
			gameObject.SetActive(false);
			return;
		}

		// 预设密匙.
		EncryptedPlayerPrefs.keys = new string[] {"KEY_PLACEHOLDER_1", "KEY_PLACEHOLDER_2", "KEY_PLACEHOLDER_3", "KEY_PLACEHOLDER_4", "KEY_PLACEHOLDER_5","KEY_PLACEHOLDER_6", "KEY_PLACEHOLDER_7", "KEY_PLACEHOLDER_8", "KEY_PLACEHOLDER_9", "KEY_PLACEHOLDER_10","KEY_PLACEHOLDER_11" };
			
		Debug.Log("Unibiller.Initialised: " + Unibiller.Initialised);
		// Handlers are subscribed only when billing is not yet initialised, so a later instance
		// attaches no handlers of its own.
		if(!Unibiller.Initialised){
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
			Unibiller.onPurchaseDeferred += onDeferred;
			
			Unibiller.Initialise(null);
		}

		// Buy_Point and Buy_Ticket index this cached array directly, so their indices must lie
		// within its length.
		items = Unibiller.AllPurchasableItems;

		Debug.Log("items: " + items.Length);

	}

	void onBillerReady(UnibillState state){
		Debug.Log("onBillerReady:" + state);
	}

	private void onFailed(PurchaseFailedEvent e)
	{
		Debug.Log("Purchase failed: " + e.PurchasedItem.Id);
		Debug.Log(e.Reason);
	}

	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
	}

	private void onDeferred(PurchasableItem item)
	{
		Debug.Log("Purchase deferred blud: " + item.Id);
	}

	private void onPurchased(PurchaseEvent e)
	{
		Debug.Log("onPurchased: " + e.PurchasedItem.Id);
		item_number = Index_Of_Item(e.PurchasedItem);
		Debug.Log("onPurchased item_number: " + item_number);
		if(item_number < 0){
			return;
		}

		// The index picks the point amount; for example, index 2 adds 15500 to the stored balance.
		if(item_number <= 6){
			int point = 0;
			if(item_number == 0){
				point = 5000;
			}else if(item_number == 1){
				point = 10000;
			}else if(item_number == 2){
				point = 15500;
			}else if(item_number == 3){
				point = 26500;
			}else if(item_number == 4){
				point = 55000;
			}else if(item_number == 5){
				point = 112000;
			}else if(item_number == 6){
				point = 300000;
			}
			int player_point = EncryptedPlayerPrefs.GetInt("PLAYER_POINT");

			EncryptedPlayerPrefs.SetInt("PLAYER_POINT", player_point + point);
			GameObject go = GameObject.Find("Item_Shop");
			if(go){
				go.SendMessage("Set_Point_And_Start", SendMessageOptions.DontRequireReceiver);
			}

		}else{
			// This flag key is built from the store item id, not from the index.
			EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_" + e.PurchasedItem.Id, 1);
			// Index 12 also sets five named ticket flags and two accessory purchase flags in one
			// step.
			if(item_number == 12){
				EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_themeparkracingland", 1);
				EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_themeparkhorroland", 1);
				EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_themeparkwesternland", 1);
				EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_themeparkfrozenland", 1);
				EncryptedPlayerPrefs.SetInt("PLAYER_TICKET_themeparkmagickingdom", 1);

				EncryptedPlayerPrefs.SetInt("ITEMS_ACCESSORY_BUY_25", 1);
				EncryptedPlayerPrefs.SetInt("ITEMS_ACCESSORY_BUY_37", 1);
			}
			gameObject.BroadcastMessage("Items_Pass_Selected_Set_item_buy", SendMessageOptions.DontRequireReceiver);
		}
		
	}

	/// <summary>
	/// Matches by Id against the current item list and returns -1 for a null item, a null list or
	/// no match.
	/// </summary>
	private int Index_Of_Item(PurchasableItem item){
		PurchasableItem[] all = Unibiller.AllPurchasableItems;
		if(item == null || all == null){
			return -1;
		}
		for(int i = 0; i < all.Length; i++){
			if(all[i] != null && all[i].Id == item.Id){
				return i;
			}
		}
		return -1;
	}

	void Buy_Point(int _item_number){
		item_number = _item_number;
		PlayerPrefs.SetInt("BUY_ITEM_NUMBER", item_number);
		Debug.Log("============Buy_Point: " + item_number);
		Unibiller.initiatePurchase(items[item_number], string.Empty);
	}

	void Buy_Ticket(int _item_number){
		// Tickets come after the seven point packs in the item list, so ticket 0 buys item 7.
		item_number = _item_number + 7;
		PlayerPrefs.SetInt("BUY_ITEM_NUMBER", item_number);
		Debug.Log("============Buy_Point: " + item_number);
		Unibiller.initiatePurchase(items[item_number], string.Empty);
	}
}
