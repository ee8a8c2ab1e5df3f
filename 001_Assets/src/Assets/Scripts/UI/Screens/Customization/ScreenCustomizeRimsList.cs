/*
 * Builds the row of rim options from the stock car's rim assets, one instantiated variant per rim,
 * and keeps the selection marks in step with the controller's current rims.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenCustomizeRimsList : MonoBehaviour {
    [Inject] private EVTELIX.Settings _settings;
    [Inject] private UIAssetManager _uiAssetManager;
    [Inject] private CarAssetManager _carAssetManager;
    [Inject] private PurchaseManager _purchaseManager;
    public ScreenCustomizeRimsController controller;
    private List<ScreenCustomizeRimVariant> _variants;

    public void InitList() {
        DependencyInjector.Inject(this);
        if (_variants != null) {
            _variants.Clear();
        } else {
            _variants = new List<ScreenCustomizeRimVariant>();
        }

        var rimPrefab = _uiAssetManager.GetPrefab("Element-Rim-Variant");
        float posX = 0f;
        List<CustomizationAsset> rims = _purchaseManager.playerCar.StockCar.Customizations.Rims;

        foreach (var rim in rims) {

            var go = rimPrefab.Instantiate(transform);
            var script = go.GetComponent<ScreenCustomizeRimVariant>();
            Texture2D rimTexture = _carAssetManager.GetRim(rim.AssetName).icon;
            script.Init(rim.Id, rimTexture, this);
            script.selectedMark.SetActive(false);
            // Variants sit 180 units apart, so after the loop posX is 180 times the rim count.
            script.transform.localPosition = new Vector3(posX, 0f, 0f);
            _variants.Add(script);
            posX += 180f;
        }

        // Centers the row. Three rims sit at 0, 180 and 360, and posX ends at 540, so the
        // container moves to -180 and the row spans -180 to 180, 160 units up.
        transform.localPosition = new Vector3(-(posX - 180f) / 2f, 160f, 0f);
    }

    public void VariantPressed(ScreenCustomizeRimVariant pressedVariant) {
        // Variants with no ID are ignored; the controller's SetRims then marks the list again from
        // the applied rims.
        if (pressedVariant.rimsID != null) {
            foreach (var variant in _variants) {
                variant.selectedMark.SetActive(variant.rimsID == pressedVariant.rimsID);
            }
            controller.SetRims(pressedVariant.rimsID);
        }
    }

    public void MarkByID(int? rimsID) {
        // Variant IDs come from Init and are never null, so passing null clears every mark.
        foreach (var variant in _variants) {
            variant.selectedMark.SetActive(variant.rimsID == rimsID);
        }
    }
}
