/*
 * Manages decal changes on a car being customized for purchase. It edits the per-side layer lists
 * of the PurchaseManager's current customization and prices each decal from settings. It records
 * Add, Edit or Delete actions in the purchase action list. The original customization is the
 * reference for undoing: DeleteDecalsAction reverses one recorded action by reinserting, removing
 * or restoring a layer, then reapplies every decal through the customization applier. Actions are
 * found by matching side, layer and action type.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using System.Linq;

public class PurchaseManagerDecals
{
    private PurchaseManager _purchaseManager;
    private global::EVTELIX.Settings _settings;

    public PurchaseManagerDecals(PurchaseManager manager, global::EVTELIX.Settings settings)
    {
        _purchaseManager = manager;
        _settings = settings;
    }

    public CarCustomizationData.DecalViewInfo GetDecalsForSide(DecalView side)
    {
        return _purchaseManager.customization.GetDecalsForSide(side);
    }

    public CarCustomizationData.DecalViewInfo GetDecalsForSideOriginal(DecalView side)
    {
        return _purchaseManager.customizationOriginal.GetDecalsForSide(side);
    }

    public CustomizationAsset GetDecalInfo(string assetName)
    {
        return _purchaseManager.playerCar.StockCar.Customizations.Decals.FirstOrDefault(decalInfo => decalInfo.AssetName == assetName);
    }

    public CustomizationAsset GetDecalInfo(int id)
    {
        return _purchaseManager.playerCar.StockCar.Customizations.Decals.FirstOrDefault(decalInfo => decalInfo.Id == id);
    }

    /// <summary>
    /// Adds the paint price to the base decal price only when colored is true. Only fields marked
    /// as set are copied or summed, so a field set in neither price stays unset rather than
    /// becoming zero. Example: base Amount 100 plus paint Amount 20 gives Amount 120; base with
    /// only PremiumAmount 5 plus paint Amount 20 gives Amount 20 and PremiumAmount 5. Returns null
    /// for an unknown decal id or a missing base price. If the paint price is missing, the base
    /// price alone is returned.
    /// </summary>
    public Price GetDecalPrice(int decalId, bool colored)
    {
        CustomizationAsset decalInfo = GetDecalInfo(decalId);

        if (decalInfo != null)
        {
            Price price = new Price();
            Price decalPrice = _settings.GetPrice(decalInfo.PriceId);

            if (decalPrice != null)
            {
                if (decalPrice.__isset.amount)
                {
                    price.Amount = decalPrice.Amount;
                }
                if (decalPrice.__isset.premiumAmount)
                {
                    price.PremiumAmount = decalPrice.PremiumAmount;
                }

                if (colored)
                {
                    Price paintPrice = _settings.GetPrice(decalInfo.PaintPriceId);

                    if (paintPrice != null)
                    {
                        if (paintPrice.__isset.amount)
                        {
                            if (!price.__isset.amount)
                            {
                                price.Amount = paintPrice.Amount;
                            }
                            else
                            {
                                price.Amount += paintPrice.Amount;
                            }
                        }
                        if (paintPrice.__isset.premiumAmount)
                        {
                            if (!price.__isset.premiumAmount)
                            {
                                price.PremiumAmount = paintPrice.PremiumAmount;
                            }
                            else
                            {
                                price.PremiumAmount += paintPrice.PremiumAmount;
                            }
                        }
                        return price;
                    }
                }

                return price;
            }
        }

        return null;
    }

    /// <summary>
    /// Passes the layer's index in the current side list to the applier, so the layer must already
    /// be in that list.
    /// </summary>
    public void CacheDecalLayers(DecalView side, DecalLayer decalLayer)
    {
        _purchaseManager.customizationApplier.cacheDecalLayers(_purchaseManager.customization, side, GetDecalsForSide(side).layers.IndexOf(decalLayer));
    }

    public ProjectionPlane GetProjectionPlane(DecalView side)
    {
        return _purchaseManager.customizationApplier.getProjectionPlane(side);
    }

    public void ApplyDecalLayer(DecalView side, DecalLayer decalLayer)
    {
        _purchaseManager.customizationApplier.applyDecalLayer(_purchaseManager.customization, side, GetDecalsForSide(side).layers.IndexOf(decalLayer));
    }

    public void ApplyAllDecals()
    {
        _purchaseManager.customizationApplier.applyAllDecals(_purchaseManager.customization);
    }

    /// <summary>
    /// Copies the old values onto the existing layer object instead of replacing it, so the current
    /// list and any action holding this layer see the restored values. The layer's Id is not
    /// copied, so it keeps its own Id.
    /// </summary>
    public void RestoreDecalLayer(DecalView side, DecalLayer decalLayer, DecalLayer oldDecalLayer)
    {
        decalLayer.DecalId = oldDecalLayer.DecalId;
        decalLayer.Angle = oldDecalLayer.Angle;
        decalLayer.Flipped = oldDecalLayer.Flipped;
        decalLayer.DecalId = oldDecalLayer.DecalId;
        decalLayer.Scale = oldDecalLayer.Scale;
        decalLayer.X = oldDecalLayer.X;
        decalLayer.Y = oldDecalLayer.Y;
        if (oldDecalLayer.__isset.color)
        {
            decalLayer.Color = oldDecalLayer.Color;
        }
        else
        {
            // Clearing the flag marks the layer as uncolored, which also makes GetDecalPrice skip
            // the paint price for it.
            decalLayer.__isset.color = false;
        }
    }

    /// <summary>
    /// Returns the first Add action recorded for this side and layer, or null if there is none.
    /// </summary>
    private PurchaseManagerActions.CustomizationDecalsAction GetDecalAddActionIfWas(DecalView side, DecalLayer decalLayer)
    {
        var actions = _purchaseManager.purchaseActions.GetDecalActions();

        foreach (var action in actions)
        {
            if (action.side == side && action.decalLayer == decalLayer && action.type == PurchaseManagerActions.CustomizationActionType.Decal_Add)
            {
                return action;
            }
        }

        return null;
    }

    private PurchaseManagerActions.CustomizationDecalsAction GetDecalEditActionIfWas(DecalView side, DecalLayer decalLayer)
    {
        var actions = _purchaseManager.purchaseActions.GetDecalActions();

        foreach (var action in actions)
        {
            if (action.side == side && action.decalLayer == decalLayer && action.type == PurchaseManagerActions.CustomizationActionType.Decal_Edit)
            {
                return action;
            }
        }

        return null;
    }

    /// <summary>
    /// Reprices only a pending Add action; layers without one are left alone. Whether the color
    /// flag is set decides if paint is charged.
    /// </summary>
    public void UpdateDecalActionPrice(DecalView side, DecalLayer decalLayer)
    {
        var action = GetDecalAddActionIfWas(side, decalLayer);
        if (action != null)
        {
            var price = GetDecalPrice(decalLayer.DecalId, decalLayer.__isset.color);
            action.price = price;
        }
    }

    /// <summary>
    /// Clears the id flag on the new layer, appends it to the end of the side's list and records an
    /// Add action at its current price.
    /// </summary>
    public void AddDecal(DecalView side, DecalLayer decalLayer)
    {
        decalLayer.__isset.id = false;
        GetDecalsForSide(side).layers.Add(decalLayer);
        var price = GetDecalPrice(decalLayer.DecalId, decalLayer.__isset.color);
        _purchaseManager.purchaseActions.AddDecalsAction(PurchaseManagerActions.CustomizationActionType.Decal_Add, price, side, decalLayer);
    }

    /// <summary>
    /// A layer added in this session is simply dropped together with its Add action, so nothing is
    /// charged. For a layer that was already there, any pending Edit is undone first. That step
    /// restores original values and reapplies decals, and it needs the layer's Id to exist in the
    /// original list. The layer is then removed and a zero-price Delete action is recorded.
    /// </summary>
    public void RemoveDecal(DecalView side, DecalLayer decalLayer)
    {
        if (GetDecalsForSide(side).layers.Contains(decalLayer))
        {
            var action = GetDecalAddActionIfWas(side, decalLayer);
            if (action == null)
            {
                action = GetDecalEditActionIfWas(side, decalLayer);

                if (action != null)
                {
                    DeleteDecalsAction(action);
                }

                GetDecalsForSide(side).layers.Remove(decalLayer);
                _purchaseManager.purchaseActions.AddDecalsAction(PurchaseManagerActions.CustomizationActionType.Decal_Delete, new Price(), side, decalLayer);
            }
            else
            {
                GetDecalsForSide(side).layers.Remove(decalLayer);
                _purchaseManager.purchaseActions.RemoveAction(action);
            }
        }
    }

    /// <summary>
    /// Discards all decal actions and empties the left, right and top lists. It then records a
    /// zero-price Delete for each layer of the original customization, so layers added in this
    /// session disappear without a trace and only the original ones count as deletions.
    /// </summary>
    public void RemoveAllDecals()
    {
        _purchaseManager.purchaseActions.RemoveAllDecalActions();

        DecalView[] sides = { DecalView.LEFT, DecalView.RIGHT, DecalView.TOP };

        foreach (DecalView side in sides)
        {
            GetDecalsForSide(side).layers.Clear();

            var originalDecalsForSide = GetDecalsForSideOriginal(side);

            foreach (var decalLayer in originalDecalsForSide.layers)
            {
                _purchaseManager.purchaseActions.AddDecalsAction(PurchaseManagerActions.CustomizationActionType.Decal_Delete, new Price(), side, decalLayer);
            }
        }
    }

    /// <summary>
    /// The price is computed up front from the layer's current decal and color. An Add action keeps
    /// its type and only gets the new price. An existing Edit action is repriced; otherwise a new
    /// Edit action is recorded. Through this path each layer ends up with a single Add or Edit
    /// action.
    /// </summary>
    public void DecalWasEdited(DecalView side, DecalLayer decalLayer)
    {
        var action = GetDecalAddActionIfWas(side, decalLayer);
        var price = GetDecalPrice(decalLayer.DecalId, decalLayer.__isset.color);

        if (action == null)
        {
            action = GetDecalEditActionIfWas(side, decalLayer);
            if (action == null)
            {
                _purchaseManager.purchaseActions.AddDecalsAction(PurchaseManagerActions.CustomizationActionType.Decal_Edit, price, side, decalLayer);
            }
            else
            {
                action.price = price;
            }
        }
        else
        {
            action.price = price;
        }
    }

    /// <summary>
    /// Uses the decal's asset name as the icon id; returns null when the decal id matches no asset.
    /// </summary>
    public string GetDecalIconIDForAction(PurchaseManagerActions.CustomizationDecalsAction action)
    {
        var asset = GetDecalInfo(action.decalLayer.DecalId);
        if (asset != null)
        {
            return asset.AssetName;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Reverses one action. A Delete reinserts the layer at its original index, capped at the
    /// current count; for example, original index 3 with one current layer inserts at index 1. An
    /// Add removes the layer. An Edit restores the layer from the original layer with the same Id;
    /// First throws if there is none. The action is then removed and all decals are reapplied so
    /// the car shows the reverted state.
    /// </summary>
    public void DeleteDecalsAction(PurchaseManagerActions.CustomizationDecalsAction action)
    {
        if (action.type == PurchaseManagerActions.CustomizationActionType.Decal_Delete)
        {
            int index = GetDecalsForSideOriginal(action.side).layers.IndexOf(action.decalLayer);
            var currentLayers = GetDecalsForSide(action.side).layers;
            currentLayers.Insert(System.Math.Min(index, currentLayers.Count), action.decalLayer);
        }
        else
        if (action.type == PurchaseManagerActions.CustomizationActionType.Decal_Add)
        {
            GetDecalsForSide(action.side).layers.Remove(action.decalLayer);
        }
        else
        if (action.type == PurchaseManagerActions.CustomizationActionType.Decal_Edit)
        {
            // Restoring in place leaves the layer at the same position in the current list, so
            // this branch needs no list change.
            var originalDecalLayer = GetDecalsForSideOriginal(action.side).layers.First(dl => dl.Id == action.decalLayer.Id);

            RestoreDecalLayer(action.side, action.decalLayer, originalDecalLayer);
        }

        _purchaseManager.purchaseActions.RemoveAction(action);

        ApplyAllDecals();
    }

}
