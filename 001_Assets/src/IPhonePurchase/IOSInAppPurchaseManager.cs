/*
 * Adapts StoreKit's event-based purchasing to the callback-style InAppPurchaseManager API.
 * Purchase and QueryProducts each store one pair of callbacks and start a StoreKit request. The
 * handlers hooked up once in Init invoke the stored callbacks and then clear them, so only one
 * query and one purchase can be in flight at a time. A purchase awaiting confirmation is first
 * saved to the profile's pending list, then sent to the server through _client. It is finished
 * with StoreKit only after the server returns its transaction id. ProcessUnfinishedTransactions
 * resends whatever is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network;

public class IOSInAppPurchaseManager : InAppPurchaseManager
{
	[Inject]
	private Client _client;
	[Inject]
	private ErrorHandler _errorHandler;

	private Action<List<InAppProductInfo>> _onQuerySuccess;
	private Action<string> _onQueryFailure;
	private Action _onPurchaseSuccess;
	private Action<string> _onPurchaseFailure;
	private bool _initialized;

	private void Init()
	{
		if (!_initialized)
		{
			// With auto-confirm off, StoreKit leaves each transaction open until
			// finishPendingTransaction is called, which happens here only after the server has
			// processed it.
			StoreKitManager.autoConfirmTransactions = false;
			StoreKitManager.purchaseSuccessfulEvent += OnPurchaseSuccessful;
			StoreKitManager.productListReceivedEvent += OnProductListReceived;
			StoreKitManager.productListRequestFailedEvent += OnProductListRequestFailed;
			StoreKitManager.productPurchaseAwaitingConfirmationEvent += OnProductPurchaseAwaitingConfirmation;
			StoreKitManager.purchaseFailedEvent += OnPurchaseFailed;
			StoreKitManager.purchaseCancelledEvent += OnPurchaseCancelled;
			StoreKitManager.restoreTransactionsFinishedEvent += OnRestoreTransactionsFinished;

			_initialized = true;
		}
	}

	public override void Purchase(InAppProductInfo productInfo, Action onSuccess, Action<string> onFailure)
	{
		Debug.Log("Purchase: {0}", productInfo);

		Init();

		// The stored success callback doubles as the busy flag. A call made while a purchase is
		// pending returns without buying and never invokes its own callbacks. A null onSuccess
		// leaves the slot empty and so blocks nothing.
		if (_onPurchaseSuccess == default(Action))
		{
			_onPurchaseSuccess = onSuccess;
			_onPurchaseFailure = onFailure;

			StoreKitBinding.purchaseProduct(productInfo.ProductId, 1);
		}
	}

	protected override void QueryProducts(string[] productIds, Action<List<InAppProductInfo>> onSuccess, Action<string> onFailure)
	{
		Debug.Log("QueryProducts: {0}", string.Join(",", productIds));

		Init();

		// Same single-slot rule as Purchase: a second query while one is pending is dropped
		// without any callback.
		if (_onQuerySuccess == default(Action<List<InAppProductInfo>>))
		{
			_onQuerySuccess = onSuccess;
			_onQueryFailure = onFailure;

			StoreKitBinding.requestProductData(productIds);
		}
	}

	public override void ProcessUnfinishedTransactions()
	{
		Debug.Log("ProcessUnfinishedTransactions");

		Init();

		var profile = _settings.Profile;

		if (profile != null && profile.PendingStoreKitTransactions.Count > 0)
		{
			// The server answers with the ids it processed. Only those are removed and finished;
			// the rest stay pending for a later call. On failure the exception is only logged and
			// the list is kept.
			_client.Purchase(profile.PendingStoreKitTransactions, (processedTransactionIds) => {
				foreach (var transactionId in processedTransactionIds)
				{
					profile.PendingStoreKitTransactions.RemoveAll(x => string.Equals(transactionId, x.TransactionIdentifier));
					StoreKitBinding.finishPendingTransaction(transactionId);
				}
			}, exception => {
				Debug.Log(exception);
			});
		}
	}

	private void OnProductListReceived(List<StoreKitProduct> products)
	{
		Debug.Log("OnProductListReceived");

		// If no query is pending, the received list is discarded, but both slots are still
		// cleared.
		if (_onQuerySuccess != default(Action<List<InAppProductInfo>>))
		{
			var productsInfo = new List<InAppProductInfo>();

			foreach (var product in products)
			{
				var productInfo = new InAppProductInfo {
					ProductId = product.productIdentifier,
					Title = product.title,
					Description = product.description,
					Price = product.price,
					CurrencyCode = product.currencyCode
				};

				productsInfo.Add(productInfo);

				Debug.Log("OnProductListReceived: {0}", productInfo);
			}

			_onQuerySuccess(productsInfo);
		}

		_onQuerySuccess = null;
		_onQueryFailure = null;
	}

	private void OnProductListRequestFailed(string error)
	{
		Debug.Log("OnProductListRequestFailed: {0}", error);

		if (_onQueryFailure != default(Action<string>))
			_onQueryFailure(error);

		_onQuerySuccess = null;
		_onQueryFailure = null;
	}

	private EVTELIX.Network.Thrift.Model.StoreKitTransaction ToThrift(StoreKitTransaction transaction)
	{
		return new EVTELIX.Network.Thrift.Model.StoreKitTransaction() {
			ProductIdentifier = transaction.productIdentifier,
			TransactionIdentifier = transaction.transactionIdentifier,
			Quantity = transaction.quantity,
			Base64EncodedTransactionReceipt = transaction.base64EncodedTransactionReceipt
		};
	}

	private void OnProductPurchaseAwaitingConfirmation(StoreKitTransaction transaction)
	{
		Debug.Log("OnProductPurchaseAwaitingConfirmation: {0}", transaction);

		// Persist StoreKit transaction to send it later to server
		var storeKitTransaction = ToThrift(transaction);
		// The transaction is added and persisted before the server call, so it survives a failed
		// request or a restart and ProcessUnfinishedTransactions can retry it.
		var profile = _settings.Profile;
		profile.PendingStoreKitTransactions.Add(storeKitTransaction);
		_settings.Persist();

		// Manage error manually in order to store consumed transaction
		_errorHandler.Execute((onFailure) => {
			// Only a returned id equal to this transaction's id completes it. The caller's success
			// callback then runs through OnPurchaseSuccessful before StoreKit is told to finish
			// the transaction.
			_client.Purchase(new List<EVTELIX.Network.Thrift.Model.StoreKitTransaction>() { storeKitTransaction }, (processedTransactionIds) => {
				foreach (var transactionId in processedTransactionIds)
					if (string.Equals(transaction.transactionIdentifier, transactionId))
					{
						profile.PendingStoreKitTransactions.Remove(storeKitTransaction);
						OnPurchaseSuccessful(transaction);
						StoreKitBinding.finishPendingTransaction(transaction.transactionIdentifier);
						break;
					}
			}, exception => {
				Debug.Log(exception);

				// On a server error the caller gets the failure and both slots are freed. The
				// transaction stays in the pending list, and the exception is then passed on to
				// the error handler.
				if (_onPurchaseFailure != default(Action<string>))
					_onPurchaseFailure(exception.ToString());

				_onPurchaseFailure = null;
				_onPurchaseSuccess = null;

				onFailure(exception);
			});
		});
	}

	/// <summary>
	/// Also subscribed to StoreKit's purchaseSuccessfulEvent, so whichever path runs first consumes
	/// the stored callback; later calls find it null.
	/// </summary>
	private void OnPurchaseSuccessful(StoreKitTransaction transaction)
	{
		Debug.Log("OnPurchaseSuccessful: {0}", transaction);

		if (_onPurchaseSuccess != default(Action))
			_onPurchaseSuccess();

		_onPurchaseSuccess = null;
		_onPurchaseFailure = null;
	}

	private void OnPurchaseFailed(string error)
	{
		Debug.Log("OnPurchaseFailed: {0}", error);

		if (_onPurchaseFailure != default(Action<string>))
			_onPurchaseFailure(error);

		_onPurchaseFailure = null;
		_onPurchaseSuccess = null;
	}

	/// <summary>
	/// Cancellation is reported through the same failure callback as an error, so callers cannot
	/// tell them apart.
	/// </summary>
	private void OnPurchaseCancelled(string error)
	{
		Debug.Log("OnPurchaseCancelled: {0}", error);

		if (_onPurchaseFailure != default(Action<string>))
			_onPurchaseFailure(error);

		_onPurchaseFailure = null;
		_onPurchaseSuccess = null;
	}

	private void OnRestoreTransactionsFinished()
	{
		Debug.Log("OnRestoreTransactionsFinished");
	}
}
