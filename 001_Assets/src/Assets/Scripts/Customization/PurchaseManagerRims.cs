/*
 * Reads and edits the rims part of the car customization held by PurchaseManager, comparing the
 * current choice with the original to decide what to charge. The getters return null when there
 * are no rims or when the field is unset. GetRimsPrice looks up prices in the stock car's rims
 * list. ApplyRims writes the new choice, rebuilds the single Rims purchase action and pushes the
 * rims to customizationApplier, and ResetRimsToOriginal undoes all of this.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class PurchaseManagerRims
{
    private readonly PurchaseManager _purchaseManager;
    private readonly Settings _settings;

    public PurchaseManagerRims(PurchaseManager manager, Settings settings)
    {
        _purchaseManager = manager;
        _settings = settings;
    }

    public int? GetOriginalRimsID()
    {
        if (_purchaseManager.customizationOriginal.rims != null && _purchaseManager.customizationOriginal.rims.__isset.rimsId)
        {
            return _purchaseManager.customizationOriginal.rims.RimsId;
        }
        else
        {
            return null;
        }
    }

    public Color? GetOriginalRimsColor()
    {
        if (_purchaseManager.customizationOriginal.rims != null && _purchaseManager.customizationOriginal.rims.__isset.color)
        {
            return CarCustomizationData.ToColor(_purchaseManager.customizationOriginal.rims.Color);
        }
        else
        {
            return null;
        }
    }

    public int? GetCurrentRimsID()
    {
        if (_purchaseManager.customization.rims != null && _purchaseManager.customization.rims.__isset.rimsId)
        {
            return _purchaseManager.customization.rims.RimsId;
        }
        else
        {
            return null;
        }
    }

    public Color? GetCurrentRimsColor()
    {
        if (_purchaseManager.customization.rims != null && _purchaseManager.customization.rims.__isset.color)
        {
            return CarCustomizationData.ToColor(_purchaseManager.customization.rims.Color);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// With no rims fitted this returns an empty Price. Otherwise it prices the current rims with
    /// their paint and, when the model matches the original, passes the paint-free price of the
    /// same rims to price.Take.
    /// </summary>
    public Price GetCurrentRimsPrice()
    {
        if (_purchaseManager.customization.rims == null)
        {
            return new Price();
        }

        int? currentRimsID = null;
        if (GetCurrentRimsID() != null)
        {
            currentRimsID = GetCurrentRimsID();
        }

        Color? currentRimsColor = null;
        if (GetCurrentRimsColor() != null)
        {
            currentRimsColor = (Color)GetCurrentRimsColor();
        }

        Price price = GetRimsPrice(currentRimsID, currentRimsColor);

        if (!currentRimsID.HasValue)
        {
            return price;
        }

        if (GetCurrentRimsID() == GetOriginalRimsID())
        {
            var withoutPaintPrice = GetRimsPrice(currentRimsID, null);
            price.Take(withoutPaintPrice);
        }

        return price;
    }

    /// <summary>
    /// Both arguments null gives an empty Price. A null id with a colour matches no entry, because
    /// an int compared with a null int? is never equal, so it returns null, as an id missing from
    /// the stock list does. When the rims entry has no price, an empty Price comes back and paint
    /// is not added either.
    /// </summary>
    public Price GetRimsPrice(int? rimsID, Color? rimsColor)
    {
        Price price = new Price();

        if (!rimsID.HasValue && !rimsColor.HasValue)
        {
            return price;
        }

        foreach (var rims in _purchaseManager.playerCar.StockCar.Customizations.Rims)
        {
            if (rims.Id != rimsID)
            {
                continue;
            }

            Price rimsPrice = _settings.GetPrice(rims.PriceId);

            if (rimsPrice != null)
            {
                price.Add(rimsPrice);

                if (rimsColor.HasValue)
                {
                    Price paintPrice = _settings.GetPrice(rims.PaintPriceId);
                    if (paintPrice != null)
                    {
                        price.Add(paintPrice);
                    }
                }
            }

            return price;
        }
        return null;
    }

    public void ApplyRims(int? rimsID, Color? rimsColor)
    {
        // Selecting the same rims id and colour again leaves the purchase actions and the applied
        // rims untouched.
        if (GetCurrentRimsID() == rimsID && GetCurrentRimsColor() == rimsColor)
        {
            return;
        }

        // At most one Rims action exists at a time, because any earlier one is cleared before a
        // new one is added.
        _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.Rims);

        if (!rimsID.HasValue)
        {
            _purchaseManager.customization.rims = null;

            // Removing rims that the car had originally still records a change, as a Rims action
            // with an empty Price.
            if (GetOriginalRimsID().HasValue)
            {
                _purchaseManager.purchaseActions.AddAction(PurchaseManagerActions.CustomizationActionType.Rims, new Price());
            }
        }
        else
        {
            // A new Rims object is built instead of editing the current one, because the current
            // one may be the same object as the original after ResetRimsToOriginal. Without a
            // colour the Color field stays unset, so GetCurrentRimsColor returns null.
            _purchaseManager.customization.rims = new Rims();
            _purchaseManager.customization.rims.RimsId = (int)rimsID;
            if (rimsColor.HasValue)
            {
                _purchaseManager.customization.rims.Color = CarCustomizationData.FromColor((Color)rimsColor);
            }

            // A charge is recorded only when the id or colour differs from the original. An id
            // that is missing from the stock list prices to null, and then no action is added.
            if (GetCurrentRimsID() != GetOriginalRimsID() || GetCurrentRimsColor() != GetOriginalRimsColor())
            {
                Price price = GetCurrentRimsPrice();

                if (price != null)
                {
                    _purchaseManager.purchaseActions.AddAction(PurchaseManagerActions.CustomizationActionType.Rims, price);
                }
            }
        }

        _purchaseManager.customizationApplier.applyRims(_purchaseManager.customization);
    }

    public void ResetRimsToOriginal()
    {
        // Current and original now refer to the same Rims object.
        _purchaseManager.customization.rims = _purchaseManager.customizationOriginal.rims;
        _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.Rims);
        _purchaseManager.customizationApplier.applyRims(_purchaseManager.customization);
    }
    
}
