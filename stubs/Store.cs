// Stand-in for the app store's in-app purchases (GSSAndroidInApp). There is no store here, so a
// purchase answers unpaid: it prints that it did not complete and calls nothing back. Only a
// test's own call sets AnswerPaid, and then the purchase calls PurchaseSuccessful.
using UnityEngine;

namespace GSSAndroidInApp {

	public interface IinAppPurchaseEvents {
		void PurchaseSuccessful (string id);
	}

	public static class AndroidInAppPurchases {
		public static bool AnswerPaid;

		public static void PurchaseItem (string sku, IinAppPurchaseEvents listener)
		{
			if (AnswerPaid)
				listener.PurchaseSuccessful (sku);
			else
				Debug.Log ("Store: the purchase of " + sku + " did not complete");
		}
	}
}
