/*
 * Switches the car between stock paint choices while keeping the custom paint set on each paint
 * detail. ApplyStockPaint records one StockPaint purchase action while the choice differs from the
 * original and drops custom paint actions. Remember and Restore snapshot and put back the paint
 * info of enabled details, keyed by PaintDetail through the array index. Each change ends with
 * PurchaseManager.ApplyAll.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using System.Collections.Generic;

public class PurchaseManagerStockPaint
{

    private readonly PurchaseManager _purchaseManager;
    private readonly Settings _settings;

    public PurchaseManagerStockPaint(PurchaseManager manager, Settings settings)
    {
        _purchaseManager = manager;
        _settings = settings;
    }

    public int? GetOriginalStockPaintID()
    {
        return _purchaseManager.customizationOriginal.stockPaintId;
    }

    public int? GetCurrentStockPaintID()
    {
        return _purchaseManager.customization.stockPaintId;
    }

    public void ApplyStockPaint(int? stockPaintID, bool forced = false)
    {
        // Passing forced rebuilds the actions and reapplies everything even when the id has not
        // changed.
        if (_purchaseManager.customization.stockPaintId == stockPaintID && !forced)
        {
            return;
        }

        _purchaseManager.customization.stockPaintId = stockPaintID;
        _purchaseManager.purchaseActions.RemoveAllCustomPaintActions();

        if (GetCurrentStockPaintID() != GetOriginalStockPaintID())
        {
            var paintPriceId = _purchaseManager.customization.stockPaintPriceId;

            // The price comes from customization.stockPaintPriceId, not from the id passed in.
            // When that is null, an empty Price is recorded.
            Price paintPrice = paintPriceId != null ? _settings.GetPrice((int)paintPriceId) : new Price();
            _purchaseManager.purchaseActions.AddAction(PurchaseManagerActions.CustomizationActionType.StockPaint, paintPrice);
        }
        else
        {
            _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.StockPaint);
        }

        _purchaseManager.ApplyAll();
    }

    public void ResetStockPaintToOriginal()
    {
        // A snapshot is taken first so that custom details survive the copy of the original infos
        // below.
        var customPaintInfos = RememberCustomPaintInfos();

        _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.StockPaint);
        _purchaseManager.customization.stockPaintId = _purchaseManager.customizationOriginal.stockPaintId;
        // This loop indexes the original paint array with the current array's length, so the
        // original array must be at least as long.
        for (int i = 0; i < _purchaseManager.customization.paint.Length; i++)
        {
            _purchaseManager.customization.paint[i].info = _purchaseManager.customizationOriginal.paint[i].info;
        }

        // Example: detail 0 is enabled and detail 1 is disabled. Detail 0 keeps its current info
        // and detail 1 gets the original info.
        for (int i = 0; i < _purchaseManager.customization.paint.Length; i++)
        {
            if (customPaintInfos.ContainsKey((PaintDetail)i))
            {
                _purchaseManager.customization.paint[i].info = customPaintInfos[(PaintDetail)i];
            }

        }

        _purchaseManager.ApplyAll();
    }

    public Dictionary<PaintDetail, PaintInfo> RememberCustomPaintInfos()
    {
        return RememberCustomPaintInfosFromCustomization(_purchaseManager.customization);
    }

    private Dictionary<PaintDetail, PaintInfo> RememberCustomPaintInfosFromCustomization(CarCustomizationData customization)
    {
        var infos = new Dictionary<PaintDetail, PaintInfo>();
        for (int i = 0; i < customization.paint.Length; i++)
        {
            if (!customization.paint[i].IsDisabled())
            {
                infos.Add((PaintDetail)i, customization.paint[i].info);
            }
        }

        return infos;
    }

    /// <summary>
    /// Any detail that is missing from the dictionary is disabled, so an empty dictionary disables
    /// every detail.
    /// </summary>
    public void RestoreCustomPaintInfos(Dictionary<PaintDetail, PaintInfo> infos)
    {
        for (int i = 0; i < _purchaseManager.customization.paint.Length; i++)
        {
            if (infos.ContainsKey((PaintDetail)i))
            {
                _purchaseManager.customization.paint[i].info = infos[(PaintDetail)i];
            }
            else
            {
                _purchaseManager.customization.paint[i].Disable();
            }
        }

        _purchaseManager.ApplyAll();
    }

}
