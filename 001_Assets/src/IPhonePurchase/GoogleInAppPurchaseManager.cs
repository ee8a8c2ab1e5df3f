/*
 * Connects the Google billing plugin's static events to the callback-based purchase API of the
 * base manager. Init subscribes the handlers and starts billing, and each query or purchase stores
 * its callbacks in a field pair. The matching event handler invokes those callbacks and then
 * clears them, so only one query and one purchase can be outstanding. A successful purchase is
 * first added to the profile's pending list and persisted, then sent to the server. Only order ids
 * that the server reports as processed are removed and consumed on Google's side, and
 * ProcessUnfinishedTransactions retries whatever is still pending.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network;

public class GoogleInAppPurchaseManager : InAppPurchaseManager
{
	[Inject]
	private Client _client;
	[Inject]
	private ErrorHandler _errorHandler;

	/// <summary>
	/// Set on the first Init call, before billing support is known, so every later Init call runs
	/// onSuccess at once.
	/// </summary>
	private bool _initialized;
	/// <summary>
	/// Each pair holds the caller of the outstanding init, query or purchase. A non-null success
	/// callback marks that operation as in progress, and each handler nulls both fields after it
	/// fires.
	/// </summary>
	private Action _onInitSuccess;
	private Action<string> _onInitFailure;
	private Action<List<InAppProductInfo>> _onQuerySuccess;
	private Action<string> _onQueryFailure;
	private Action _onPurchaseSuccess;
	private Action<string> _onPurchaseFailure;

	// Base64 encoded public key from https://console.developers.google.com/
	private static string _key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	private void Init(Action onSuccess, Action<string> onFailure)
	{
		if (_initialized)
		{
			onSuccess();
			return;
		}

		// These static subscriptions are made only once because of the _initialized guard, so
		// handlers are never added twice.
		GoogleIABManager.billingSupportedEvent += OnBillingSupported;
		GoogleIABManager.billingNotSupportedEvent += OnBillingNotSupported;
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumePurchaseSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumePurchaseFailed;

		_initialized = true;
		_onInitSuccess = onSuccess;
		_onInitFailure = onFailure;

		GoogleIAB.init(_key);
	}

	protected override void QueryProducts(string[] productIds, Action<List<InAppProductInfo>> onSuccess, Action<string> onFailure)
	{
		Debug.Log("QueryProducts: {0}", string.Join(",", productIds));

		// While a query waits for its event, _onQuerySuccess is non-null, so a new request does
		// nothing and its callbacks never fire.
		Init(() => {
			if (_onQuerySuccess == default(Action<List<InAppProductInfo>>))
			{
				_onQuerySuccess = onSuccess;
				_onQueryFailure = onFailure;

				GoogleIAB.queryInventory(productIds);
			}
		}, onFailure);
	}

	/// <summary>
	/// Converts the plugin's purchase records into the network model that _client.Purchase sends.
	/// </summary>
	private List<EVTELIX.Network.Thrift.Model.GooglePurchase> ToThrift(ICollection<GooglePurchase> purchases)
	{
		var googlePurchases = new List<EVTELIX.Network.Thrift.Model.GooglePurchase>();

		foreach (var purchase in purchases)
			googlePurchases.Add(ToThrift(purchase));

		return googlePurchases;
	}

	private EVTELIX.Network.Thrift.Model.GooglePurchase ToThrift(GooglePurchase purchase)
	{
		return new EVTELIX.Network.Thrift.Model.GooglePurchase() {
			OrderId = purchase.orderId,
			OriginalJson = purchase.originalJson,
			Signature = purchase.signature,
			ProductIdentifier = purchase.productId
		};
	}

	public override void Purchase(InAppProductInfo productInfo, Action onSuccess, Action<string> onFailure)
	{
		Debug.Log("Purchase: {0}", productInfo);

		Init(() => {
			// A second purchase started while one is pending is dropped in the same way as
			// queries.
			if (_onPurchaseSuccess == default(Action))
			{
				_onPurchaseSuccess = onSuccess;
				_onPurchaseFailure = onFailure;

				GoogleIAB.purchaseProduct(productInfo.Product.ProductId);
			}
		}, onFailure);
	}

	public override void ProcessUnfinishedTransactions()
	{
		Debug.Log("ProcessUnfinishedTransactions");

		// Pending purchases stay in the persisted profile until the server lists their order ids
		// as processed.
		var profile = _settings.Profile;

		if (profile != null && profile.PendingGooglePurchases.Count > 0)
		{
			Init(() => {
				_client.Purchase(profile.PendingGooglePurchases, processedOrderIds => {
					var productIds = new List<string>();

					// For each processed order id, this collects the product ids of matching
					// pending entries and removes those entries. For example, processed ids [A]
					// with pending A (sku1) and B (sku2) consumes sku1 and leaves B for a later
					// retry.
					foreach (var orderId in processedOrderIds)
					{
						foreach (var purchase in profile.PendingGooglePurchases)
							if (string.Equals(purchase.OrderId, orderId))
								productIds.Add(purchase.ProductIdentifier);

						profile.PendingGooglePurchases.RemoveAll(x => string.Equals(orderId, x.OrderId));
					}

					// Products are consumed only after the server has confirmed them.
					GoogleIAB.consumeProducts(productIds.ToArray());
				}, exception => {
					Debug.Log(exception);
				});
			}, exception => {
				Debug.Log(exception);
			});
		}
	}

	private void OnBillingSupported()
	{
		Debug.Log("OnBillingSupported");

		if (_onInitSuccess != default(Action))
			_onInitSuccess();

		_onInitSuccess = null;
		_onInitFailure = null;
	}

	private void OnBillingNotSupported(string error)
	{
		Debug.Log("OnBillingNotSupported: {0}", error);

		if (_onInitFailure != default(Action<string>))
			_onInitFailure(error);

		_onInitSuccess = null;
		_onInitFailure = null;
	}

	private void OnQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skusInfo)
	{
		Debug.Log("OnQueryInventorySucceeded");

		// Product info is built from the SKU details alone, and the purchases list is only logged.
		// Product is left unset here and is filled in by the base class.
		if (_onQuerySuccess != default(Action<List<InAppProductInfo>>))
		{
			var productsInfo = new List<InAppProductInfo>();

			foreach (var skuInfo in skusInfo)
			{
				var productInfo = new InAppProductInfo {
					ProductId = skuInfo.productId,
					Title = skuInfo.title,
					Price = skuInfo.price,
					Type = skuInfo.type,
					Description = skuInfo.description,
					CurrencyCode = skuInfo.currencyCode
				};

				productsInfo.Add(productInfo);

				Debug.Log("OnQueryInventorySucceeded: {0}", productInfo);
			}

			_onQuerySuccess(productsInfo);
		}

		// Clearing the callbacks lets the next QueryProducts call start a new query.
		_onQuerySuccess = null;
		_onQueryFailure = null;

		if (Debug.Enabled && purchases != null)
		{
			foreach (var purchase in purchases)
				Debug.Log("Found non-consumed purchase: {0}", purchase);
		}
	}

	private void OnQueryInventoryFailed(string error)
	{
		Debug.Log("OnQueryInventoryFailed: {0}", error);

		if (_onQueryFailure != default(Action<string>))
			_onQueryFailure(error);

		_onQuerySuccess = null;
		_onQueryFailure = null;
	}

	private void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		Debug.Log("OnPurchaseSucceeded: {0}", purchase);

		// Persist Google purchase to send it later to server
		var googlePurchase = ToThrift(purchase);
		var profile = _settings.Profile;
		profile.PendingGooglePurchases.Add(googlePurchase);
		_settings.Persist();

		// Manage error manually in order to store consumed purchase
		_errorHandler.Execute((onFailure) => {
			_client.Purchase(new List<EVTELIX.Network.Thrift.Model.GooglePurchase>() { googlePurchase }, processedOrderIds => {
				// If the response does not contain this order id, nothing is removed or consumed
				// and neither callback runs.
				foreach (var orderId in processedOrderIds)
					if (string.Equals(purchase.orderId, orderId))
					{
						profile.PendingGooglePurchases.Remove(googlePurchase);
						GoogleIAB.consumeProduct(purchase.productId);

						if (_onPurchaseSuccess != default(Action))
							_onPurchaseSuccess();

						_onPurchaseSuccess = null;
						_onPurchaseFailure = null;
						break;
					}
			}, exception => {
				Debug.Log(exception);

				if (_onPurchaseFailure != default(Action<string>))
					_onPurchaseFailure(exception.ToString());

				_onPurchaseFailure = null;
				_onPurchaseSuccess = null;

				onFailure(exception);
			});
		});
	}

	private void OnPurchaseFailed(string error)
	{
		Debug.Log("OnPurchaseFailed: {0}", error);

		if (_onPurchaseFailure != default(Action<string>))
			_onPurchaseFailure(error);

		_onPurchaseFailure = null;
		_onPurchaseSuccess = null;
	}

	private void OnConsumePurchaseSucceeded(GooglePurchase purchase)
	{
		Debug.Log("OnConsumePurchaseSucceeded: {0}", purchase);
	}

	private void OnConsumePurchaseFailed(string error)
	{
		Debug.Log("OnConsumePurchaseFailed: {0}", error);
	}
}
