/*
 * Base class for store-specific purchase managers. It filters the configured products, caches the
 * store's product info for up to five minutes, and processes pending transactions on every level
 * load. Dependencies come from the InjectTarget base constructor, which runs before this
 * constructor subscribes to the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public abstract class InAppPurchaseManager : InjectTarget
{
	[Inject]
	protected Settings _settings;
	[Inject]
	private ApplicationEventDispatcher appEventDispatcher;

	/// <summary>
	/// This static cache is shared by all instances and holds the last queried product list, the
	/// matched store info and the query time.
	/// </summary>
	private static List<PurchaseProduct> _products;
	private static List<InAppProductInfo> _productsInfo;
	private static DateTime? _dtProductsInfo;

	public class InAppProductInfo
	{
		public PurchaseProduct Product { get; set; }
		public string ProductId { get; set; }
		public string Title { get; set; }
		public string Price { get; set; }
		public string Type { get; set; }
		public string Description { get; set; }
		public string CurrencyCode { get; set; }

		public override string ToString()
		{
			return string.Format("[InAppProductInfo: Product={0}, ProductId={1}, Title={2}, Price={3}, Type={4}, Description={5}, CurrencyCode={6}]", Product, ProductId, Title, Price, Type, Description, CurrencyCode);
		}
	}

	public InAppPurchaseManager()
	{
		// appEventDispatcher is already set here because the base InjectTarget constructor
		// performs injection first.
		appEventDispatcher.OnLevelLoaded += ProcessUnfinishedTransactions;
	}

	protected abstract void QueryProducts(string[] productIds, Action<List<InAppProductInfo>> onSuccess, Action<string> onFailure);
	public abstract void Purchase(InAppProductInfo product, Action onSuccess, Action<string> onFailure);

	public void QueryProducts(Action<List<InAppProductInfo>> onSuccess, Action<string> onFailure)
	{
		var products = new List<PurchaseProduct>();

		foreach (var product in _settings.PurchaseProducts.Products)
		{
			// A product is kept only if it is non-null, has premiumAmount set and has a non-empty
			// ProductId.
			if (product != default(PurchaseProduct) && product.__isset.premiumAmount && !String.IsNullOrEmpty(product.ProductId))
				products.Add(product);
		}

		// if db has been changed or older than 5 minutes then do request
		var dt = DateTime.UtcNow;
		// A new query is made when either cache is empty, the product list differs by element
		// Equals, there is no timestamp, or more than 5 minutes have passed. For example, a cache
		// stored 6 minutes ago gives 6 > 5, so the store is queried again.
		if (_products == default(List<PurchaseProduct>) ||
			_productsInfo == default(List<InAppProductInfo>) ||
			!products.SequenceEqual(_products) ||
			!_dtProductsInfo.HasValue ||
			Math.Abs((dt - _dtProductsInfo.Value).TotalMinutes) > 5)
		{
			_products = products;

			QueryProducts(_products.Select(p => p.ProductId).ToArray(), productsInfo => {
				var matchedProductsInfo = new List<InAppProductInfo>();

				// The result follows the configured product order and keeps the first store match
				// for each product. Configured products the store did not return are dropped.
				foreach (var p in _products)
				{
					foreach (var pi in productsInfo)
					{
						if (string.Equals(pi.ProductId, p.ProductId))
						{
							pi.Product = p;
							matchedProductsInfo.Add(pi);
							break;
						}
					}
				}

				_productsInfo = matchedProductsInfo;
				// The timestamp records when the request started, not when the response arrived.
				_dtProductsInfo = dt;

				// notify subscribers about new list
				onSuccess(_productsInfo);

			}, onFailure);
		}
		else
		{
			onSuccess(_productsInfo);
		}
	}

	public virtual void ProcessUnfinishedTransactions()
	{
	}
}
