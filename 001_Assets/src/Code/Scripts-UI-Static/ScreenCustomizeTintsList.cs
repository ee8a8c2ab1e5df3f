/*
 * Builds a centered row of tint swatches from the player car's stock tints and moves the selection
 * mark to the swatch whose ID matches. Swatches report presses here, and the list forwards the
 * chosen ID to the controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenCustomizeTintsList : MonoBehaviour
{
	[Inject]
	private UIAssetManager _uiAssetManager;
	[Inject]
	private PurchaseManager _purchaseManager;
	public ScreenCustomizeTintController controller;
	private List<ScreenCustomizeTintVariant> _variants;
	
	private void Awake()
	{
		DependencyInjector.Inject(this);
	}
	
	public void InitList()
	{
		if (_variants != null)
		{
			_variants.Clear();
		}
		else
		{
			_variants = new List<ScreenCustomizeTintVariant>();
		}
		var colors = _purchaseManager.playerCar.StockCar.Customizations.StockTints;
		GameObject prefab = _uiAssetManager.GetPrefab("Element-Tint-Variant");
		float x = 0f;
		foreach (var stockPaint in colors)
		{
			var go = prefab.Instantiate(transform);
			var variant = go.GetComponent<ScreenCustomizeTintVariant>();
			variant.Init(stockPaint, this);
			variant.selectedMark.SetActive(false);
			variant.transform.localPosition = new Vector3(x, 0f, 0f);
			_variants.Add(variant);
			x += 180f;
		}
		// Swatches sit 180 apart starting at 0, so shifting the row back by half its span centers
		// it: three swatches at 0, 180 and 360 leave x at 540 and give an offset of -180.
		transform.localPosition = new Vector3(-(x - 180f) / 2f, 160f, 0f);
	}
	
	public void VariantPressed(ScreenCustomizeTintVariant pressedVariant)
	{
		foreach (var variant in _variants)
		{
			variant.selectedMark.SetActive(variant.customizationColor.Id == pressedVariant.customizationColor.Id);
		}
		controller.SetTint(pressedVariant.customizationColor.Id);
	}
	
	public void MarkByID(int? tintID)
	{
		foreach (var variant in _variants)
		{
			// A null ID leaves every mark off.
			variant.selectedMark.SetActive(variant.customizationColor.Id == tintID && tintID != null);
		}
	}
}
