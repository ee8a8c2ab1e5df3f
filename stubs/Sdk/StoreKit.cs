// Stand-in for Prime31's iOS StoreKit plugin (StoreKitManager, StoreKitBinding, StoreKitProduct, StoreKitTransaction): the App Store is reachable, nothing is ever paid.
using System;
using System.Collections.Generic;

public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
	public string currencyCode;
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public string transactionIdentifier;
	public string base64EncodedTransactionReceipt;
	public int quantity;

	public override string ToString() { return "<StoreKitTransaction> ID: " + productIdentifier + ", quantity: " + quantity + ", transactionIdentifier: " + transactionIdentifier; }
}

public static class StoreKitBinding
{
	public static void requestProductData(string[] productIdentifiers) { StoreKitManager.ProductListReceived(); }

	public static void purchaseProduct(string productIdentifier, int quantity) { StoreKitManager.PurchaseFailed("Purchase of " + productIdentifier + " failed: not paid"); }

	// Nothing is ever pending here but what a test made; finishing it needs no store.
	public static void finishPendingTransaction(string transactionIdentifier) { }
}

public static class StoreKitManager
{
	public static bool autoConfirmTransactions = true;

	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action<StoreKitTransaction> productPurchaseAwaitingConfirmationEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action restoreTransactionsFinishedEvent;

	// The store knows none of the asked products.
	internal static void ProductListReceived() { if (productListReceivedEvent != null) productListReceivedEvent(new List<StoreKitProduct>()); }

	internal static void PurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }

	// For tests only: the one way a purchase succeeds. Nothing in the game or this stand-in calls it.
	// As StoreKit does: with autoConfirmTransactions off the transaction waits for finishPendingTransaction
	// (productPurchaseAwaitingConfirmationEvent), otherwise it is finished at once (purchaseSuccessfulEvent).
	public static void SimulatePurchaseSucceededForTest(StoreKitTransaction transaction)
	{
		if (autoConfirmTransactions)
		{
			if (purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(transaction);
			return;
		}
		if (productPurchaseAwaitingConfirmationEvent != null) productPurchaseAwaitingConfirmationEvent(transaction);
	}
}
