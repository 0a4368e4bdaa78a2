using System;

namespace Bigfoot {
	/// <summary>
	/// Store events; a succeeded purchase hands over the item bought.
	/// </summary>
	public static class BFStoreEvents {
		public static Action<Item> OnItemPurchaseSucceed;

		public static void ItemPurchaseSucceed(Item item) {
			if (OnItemPurchaseSucceed != null) {
				OnItemPurchaseSucceed(item);
			}
		}
	}
}
