/*
 * Sets the window tint either to a colour from the stock car's tint list or back to stock, and
 * keeps a Tint purchase action only while the choice differs from the original. The ids read as
 * null whenever the tint is marked Stock. Every change ends by pushing the tint to
 * customizationApplier.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PurchaseManagerTint
{
    private readonly PurchaseManager _purchaseManager;
    private readonly Settings _settings;

    public PurchaseManagerTint(PurchaseManager manager, Settings settings)
    {
        _purchaseManager = manager;
        _settings = settings;
    }
    
    public int? GetOriginalTintID()
    {
        if (!_purchaseManager.customizationOriginal.tint.Stock)
        {
            return _purchaseManager.customizationOriginal.tint.id;
        }
        else
        {
            return null;
        }
    }

    public int? GetCurrentTintID()
    {
        if (!_purchaseManager.customization.tint.Stock)
        {
            return _purchaseManager.customization.tint.id;
        }
        else
        {
            return null;
        }
    }

    public void ApplyTint(int? tintID)
    {        
        if (tintID.HasValue)
        {
            bool found = false;
            // The loop does not stop at the first match, so duplicate ids in the stock list are
            // each applied in turn and each adds an action.
            foreach (CustomizationColor tint in _purchaseManager.playerCar.StockCar.Customizations.StockTints)
            {
                if (tint.Id == tintID.Value)
                {
                    found = true;

                    _purchaseManager.customization.tint.Stock = false;
                    _purchaseManager.customization.tint.id = tint.Id;
                    _purchaseManager.customization.tint.Color = CarCustomizationData.ToColor(tint.Color);
                    Price price = _settings.GetPrice(tint.PriceId);
                
                    _purchaseManager.purchaseActions.AddAction(PurchaseManagerActions.CustomizationActionType.Tint, price);
                    // Choosing the original tint again clears the action that was just added. When
                    // the original was stock, the original id is null, so the action stays.
                    if (tint.Id == GetOriginalTintID())
                    {
                        _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.Tint);
                    }
                }
            }
            
            // An unknown id leaves the tint unchanged but still reapplies it below.
            if (!found)
            {
                Debug.LogWarning("Tint color with ID [" + tintID + "] not found");
            }
        }
        else
        {
            _purchaseManager.customization.tint.Stock = true;
            _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.Tint);
        }

        _purchaseManager.customizationApplier.applyTint(_purchaseManager.customization.tint);
    }

    public void ResetTintToOriginal()
    {
        _purchaseManager.purchaseActions.RemoveAllActionsOfType(PurchaseManagerActions.CustomizationActionType.Tint);

        // The fields are copied one by one, so the current and original tint stay separate objects
        // and later edits through ApplyTint leave the original untouched.
        _purchaseManager.customization.tint.Stock = _purchaseManager.customizationOriginal.tint.Stock;
        _purchaseManager.customization.tint.id = _purchaseManager.customizationOriginal.tint.id;
        _purchaseManager.customization.tint.Color = _purchaseManager.customizationOriginal.tint.Color;
    
        _purchaseManager.customizationApplier.applyTint(_purchaseManager.customization.tint);
    }
    
}
