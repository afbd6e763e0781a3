// Stand-in for Unibill: PurchaseEvent, a completed purchase.
namespace Unibill
{
	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		public PurchaseEvent(PurchasableItem purchasedItem)
		{
			PurchasedItem = purchasedItem;
		}
	}
}
