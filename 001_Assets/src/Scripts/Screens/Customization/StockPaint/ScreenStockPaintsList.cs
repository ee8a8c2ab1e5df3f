/*
 * Builds a row of stock paint swatches from the player car's stock paints, keeps the selection
 * mark on the chosen one and passes picks to the controller.
 */
using EVTELIX.Network.Thrift.Model;
using System.Collections.Generic;
using UnityEngine;

public class ScreenStockPaintsList : MonoBehaviour
{
	[Inject]
	UIAssetManager _uiAssetManager;

	[Inject]
	PurchaseManager _purchaseManager;

	public ScreenStockPaintController controller;

	List<ScreenStockPaintVariant> _variants;

	void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void InitList()
	{
		// The same tracking list is reused across calls to InitList.
		if (_variants != null)
		{
			_variants.Clear();
		}
		else
		{
			_variants = new List<ScreenStockPaintVariant>();
		}

		List<CustomizationColor> stockPaints = _purchaseManager.playerCar.StockCar.Customizations.StockPaints;

		GameObject prefab = _uiAssetManager.GetPrefab("Element-StockPaint-Variant");

		// Swatches sit 180 apart. The parent is then shifted by -(180n - 180)/2; e.g. three
		// swatches at 0, 180 and 360 shift by -180, which centres the middle one on x 0.
		float ix = 0;
		foreach (CustomizationColor customizationColor in stockPaints)
		{
			GameObject stockPaintVariant = prefab.Instantiate(transform);
			ScreenStockPaintVariant stockPaintController = stockPaintVariant.GetComponent<ScreenStockPaintVariant>();
			stockPaintController.Init(customizationColor, this);
			stockPaintController.selectedMark.SetActive(false);
			stockPaintController.transform.localPosition = new Vector3(ix, 0, 0);
			_variants.Add(stockPaintController);

			ix += 180;
		}

		transform.localPosition = new Vector3(-(ix - 180)/2, 160, 0);
	}

	/// <summary>
	/// Marks every variant with the pressed ID, then applies that paint through the controller.
	/// </summary>
	public void VariantPressed(ScreenStockPaintVariant pressedVariant)
	{
		foreach(ScreenStockPaintVariant variant in _variants)
		{
			variant.selectedMark.SetActive(variant.customizationColor.Id == pressedVariant.customizationColor.Id);
		}

		controller.SetStockPaint(pressedVariant.customizationColor.Id);
	}

	/// <summary>
	/// A null ID unmarks all variants.
	/// </summary>
	public void MarkByID(int? stockPaintID)
	{
		foreach (ScreenStockPaintVariant variant in _variants)
		{
			variant.selectedMark.SetActive(
				(variant.customizationColor.Id == stockPaintID) && stockPaintID.HasValue
				);
		}
	}
}
