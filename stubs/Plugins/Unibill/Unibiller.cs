// Stand-in for Unibill: Unibiller, the store front; it reads the inventory, and the store answers every purchase unpaid.
using System;
using System.Collections.Generic;
using System.Text.Json;
using Unibill;
using UnityEngine;

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<bool> onTransactionsRestored;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
	public static event Action<PurchasableItem> onPurchaseDeferred;

	public static bool Initialised { get; private set; }
	public static PurchasableItem[] AllPurchasableItems { get; private set; } = new PurchasableItem[0];

	static Unibiller()
	{
		Host.Resetting += () =>
		{
			onBillerReady = null; onTransactionsRestored = null; onPurchaseFailed = null;
			onPurchaseCompleteEvent = null; onPurchaseDeferred = null;
			Initialised = false;
			AllPurchasableItems = new PurchasableItem[0];
		};
	}

	public static void Initialise(List<PurchasableItem> runtimeProducts = null)
	{
		TextAsset inventory = Resources.Load("unibillInventory.json") as TextAsset;
		if (inventory == null)
		{
			Debug.LogError("Unibill: no inventory");
			onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
			return;
		}
		var items = new List<PurchasableItem>();
		foreach (JsonElement e in JsonDocument.Parse(inventory.text).RootElement.GetProperty("items").EnumerateArray())
			items.Add(new PurchasableItem(e.GetProperty("id").GetString(), e.GetProperty("name").GetString()));
		AllPurchasableItems = items.ToArray();
		Initialised = true;
		onBillerReady?.Invoke(UnibillState.SUCCESS);
	}

	public static void initiatePurchase(PurchasableItem item, string developerPayload = "")
	{
		Debug.Log("Unibill: purchase of " + item.Id + " asked");
		Host.NextFrame(() => onPurchaseFailed?.Invoke(new PurchaseFailedEvent(item, PurchaseFailureReason.PAYMENT_DECLINED)));
	}
}
