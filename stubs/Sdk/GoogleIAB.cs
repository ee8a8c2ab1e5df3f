// Stand-in for Prime31's Google Play In-App Billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): the store is reachable, nothing is ever paid.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string originalJson;
	public string signature;

	public override string ToString() { return "<GooglePurchase> orderId: " + orderId + ", productId: " + productId; }
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string type;
	public string description;
	public string productId;
	public string currencyCode;
}

public static class GoogleIAB
{
	public static void init(string publicKey) { GoogleIABManager.BillingSupported(); }

	public static void queryInventory(string[] skus) { GoogleIABManager.QueryInventory(); }

	public static void purchaseProduct(string sku) { GoogleIABManager.PurchaseFailed("Purchase of " + sku + " failed: not paid"); }

	public static void consumeProduct(string sku) { GoogleIABManager.Consume(sku); }

	public static void consumeProducts(string[] skus)
	{
		foreach (var sku in skus) GoogleIABManager.Consume(sku);
	}
}

public static class GoogleIABManager
{
	// Purchases a test made and nothing consumed yet.
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	public static event Action billingSupportedEvent;
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	internal static void BillingSupported() { if (billingSupportedEvent != null) billingSupportedEvent(); }

	// The store knows no products; the inventory holds what is owned.
	internal static void QueryInventory()
	{
		if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>());
	}

	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }

	internal static void Consume(string sku)
	{
		var purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent("Item not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
	}

	// For tests only: the one way a purchase succeeds. Nothing in the game or this stand-in calls it.
	public static void SimulatePurchaseSucceededForTest(GooglePurchase purchase)
	{
		owned.Add(purchase);
		if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
	}
}
