// Stand-in for Unibill: PurchaseFailedEvent, a purchase that did not go through, and why.
namespace Unibill
{
	public enum PurchaseFailureReason
	{
		PAYMENT_DECLINED,
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }
		public PurchaseFailureReason Reason { get; private set; }

		public PurchaseFailedEvent(PurchasableItem purchasedItem, PurchaseFailureReason reason)
		{
			PurchasedItem = purchasedItem;
			Reason = reason;
		}
	}
}
