/*
 * Stands in for a store: purchases succeed right away after an alert, and product queries return
 * placeholder entries built from the requested ids.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using UnityEngine;
using Debug = EVTELIX.Debug;

public class OfflineInAppPurchaseManager : InAppPurchaseManager
{
	public override void Purchase(InAppProductInfo productInfo, Action onSuccess, Action<string> onFailure)
	{
		Debug.Log("Purchase: {0}", productInfo);
		UIScreenStaticManager.Alert("Purchase of '" + productInfo.ProductId + "' completed.");
		// onFailure is never called; success is reported before the method returns.
		onSuccess();
	}

	protected override void QueryProducts(string[] productIds, Action<List<InAppProductInfo>> onSuccess,
		Action<string> onFailure)
	{
		Debug.Log("Purchase: {0}", String.Join(",", productIds));

		var products = new List<InAppProductInfo>();
		// Each id yields one product whose title repeats the id, with a fixed price string and
		// currency code.
		foreach (string productId in productIds)
		{
			products.Add(new InAppProductInfo
			{
				ProductId = productId,
				Title = productId,
				Price = "-.-",
				CurrencyCode = "ILR"
			});
		}

		onSuccess(products);
	}
}
