// Stand-in for the Google Play billing plug-in. Billing answers unpaid: only a test's own call may
// put products in the store (storeProducts) or make it pay (pays).
using System;
using System.Collections.Generic;

public class GooglePurchase {
	public string productId;
	public string orderId;
	public string signature;
}

public class GoogleSkuInfo {
	public string productId;
	public string price;
}

public static class GoogleIAB {
	public static Dictionary<string, string> storeProducts = new Dictionary<string, string>();
	public static bool pays;
	public static string declineError = "Purchase declined (response: 6:Error)";
	public static string queryError;
	public static List<GooglePurchase> purchases = new List<GooglePurchase>();

	public static void init(string publicKey) {
	}

	/// <summary>
	/// Answers with the asked-for products that are in the store and the purchases not yet
	/// consumed, or fails with queryError when one is set.
	/// </summary>
	public static void queryInventory(string[] skus) {
		if (queryError != null) {
			GoogleIABManager.queryInventoryFailed(queryError);
			return;
		}
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string sku in skus) {
			if (storeProducts.ContainsKey(sku)) {
				found.Add(new GoogleSkuInfo { productId = sku, price = storeProducts[sku] });
			}
		}
		GoogleIABManager.queryInventorySucceeded(new List<GooglePurchase>(purchases), found);
	}

	/// <summary>
	/// This stub reports the result before returning, whereas Google Play billing answers only
	/// after the player goes through its purchase flow.
	/// </summary>
	public static void purchaseProduct(string sku) {
		Console.WriteLine("[GoogleIAB] purchase " + sku + (pays ? ": paid" : ": not paid"));
		if (!pays) {
			GoogleIABManager.purchaseFailed(declineError);
			return;
		}
		GooglePurchase purchase = new GooglePurchase { productId = sku, orderId = "order-" + (purchases.Count + 1), signature = string.Empty };
		purchases.Add(purchase);
		GoogleIABManager.purchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku) {
		GooglePurchase purchase = purchases.Find(p => p.productId.Equals(sku, StringComparison.OrdinalIgnoreCase));
		if (purchase != null) {
			purchases.Remove(purchase);
			Console.WriteLine("[GoogleIAB] consumed " + sku);
		}
	}
}

public static class GoogleIABManager {
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) {
		if (queryInventorySucceededEvent != null) {
			queryInventorySucceededEvent(purchases, skus);
		}
	}

	internal static void queryInventoryFailed(string error) {
		if (queryInventoryFailedEvent != null) {
			queryInventoryFailedEvent(error);
		}
	}

	internal static void purchaseSucceeded(GooglePurchase purchase) {
		if (purchaseSucceededEvent != null) {
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void purchaseFailed(string error) {
		if (purchaseFailedEvent != null) {
			purchaseFailedEvent(error);
		}
	}
}
