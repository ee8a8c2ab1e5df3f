/*
 * Shows the pending customization purchases as a scrolling cart, one row per action held by the
 * purchase manager, and lets the player delete rows, cancel everything, or confirm and pay. Start
 * lays out the rows, fetches decal icons asynchronously and sets the total price display.
 * DeletePosition removes one action and its row, then lays out and prices the rest again, and
 * closes the popup when the cart is empty. Confirm gathers analytics strings into _flurryData
 * before buying and completes them in the success callback, so those two must run in that order.
 * Cancel and the last deletion both restore the car's original customization before closing.
 */
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenCartList : UIScreenAbstractController
{
    /// <summary>
    /// Vertical spacing between rows in list-panel local units; rows stack downward, so in Start
    /// row n sits at y = -190 * n.
    /// </summary>
    const float POSITION_HEIGHT = 190;

    [Inject]
    PurchaseManager _purchaseManager;
    [Inject]
    UIAssetManager _uiAssetManager;
    [Inject]
    EVTELIX.Settings _settings;
    [Inject]
    CarAssetManager _carAssetManager;
    [Inject]
    DecalLibrary _decalLibrary;
    [Inject]
    FlurryEvents flurryEvents;
    [Inject]
    FlurryAnalytics flurryAnalytics;

    [SerializeField]
    UIDraggablePanel listPanel;

    /// <summary>
    /// Rows currently shown, in display order; DeletePosition removes from it and lays out from it,
    /// and when its count reaches zero the cart closes.
    /// </summary>
    List<ScreenCartPosition> _positions;

    [SerializeField]
    UIButtonAnimatedDisabler buttonConfirmDisabler;

    [SerializeField]
    BackOrConfirmPriceElement priceNormalObject;
    [SerializeField]
    BackOrConfirmPriceElement pricePremiumObject;
    [SerializeField]
    BackOrConfirmPriceElement priceBothObject;

    [SerializeField]
    GameObject priceFree;

    /// <summary>
    /// Analytics key:value strings, built in OnConfirmPressed and completed in OnPurchaseSuccess,
    /// so they hold data only between a confirm and its success callback.
    /// </summary>
    List<string> _flurryData;

    /// <summary>
    /// Builds one row per purchase action, in the order the actions are stored, and alternates
    /// highlighted backgrounds starting with the first row (rows 0, 2, 4... highlighted). It then
    /// requests decal icons and enables confirm only if the profile can afford the total.
    /// </summary>
    void Start()
    {
        listPanel.ResetPosition();


        GameObject cartPositionPrefab = _uiAssetManager.GetPrefab("Element-Cart-Position");

        // Counts every action, not only decals, so a decal row's index is its position in the
        // whole action list.
        int initActionIndex = 0;
        bool highlighted = true;

        float iy = 0;
        _positions = new List<ScreenCartPosition>();
        // Groups decal rows by icon ID so each distinct icon is requested once, even when several
        // decal actions share it.
        Dictionary<string, List<ScreenCartPosition>> decalPositions =
                new Dictionary<string, List<ScreenCartPosition>>();
        foreach (PurchaseManagerActions.CustomizationAction action in _purchaseManager.purchaseActions.actions)
        {
            GameObject cartPositionObject = cartPositionPrefab.Instantiate(listPanel.transform);

            cartPositionObject.transform.localScale = Vector3.one;
            cartPositionObject.transform.localPosition = new Vector3(0, iy, 0);

            ScreenCartPosition cartPosition = cartPositionObject.GetComponent<ScreenCartPosition>();

            // Only rims rows get an icon here; other non-decal types pass null, and
            // ScreenCartPosition.Init draws them from paint or tint data instead.
            Texture2D icon = null;
            if (
                action.type == PurchaseManagerActions.CustomizationActionType.Rims
                )
            {
                icon = GetRimsIconTexture();
            }

            PurchaseManagerActions.CustomizationDecalsAction decalsAction = action as PurchaseManagerActions.CustomizationDecalsAction;
            if (decalsAction != null)
            {
                string iconID = _purchaseManager.decals.GetDecalIconIDForAction(decalsAction);
                // Decal rows whose action has no icon ID are left out of the request and keep the
                // prefab's texture.
                if (iconID != null)
                {
                    if (!decalPositions.ContainsKey(iconID))
                    {
                        decalPositions.Add(iconID, new List<ScreenCartPosition>());
                    }
                    decalPositions[iconID].Add(cartPosition);
                }

                cartPosition.InitForDecal(this, decalsAction, initActionIndex, highlighted);
            }
            else
            {
                cartPosition.Init(this, action.type, icon, action.price, highlighted);
            }

            _positions.Add(cartPosition);

            initActionIndex++;
            highlighted = !highlighted;

            // First row at y 0, second at -190, third at -380.
            iy -= POSITION_HEIGHT;
        }

        listPanel.ResetPosition();

        //scroll clip to top
        UIPanel panel = listPanel.GetComponent<UIPanel>();
        Vector4 range = panel.clipRange;
        range.x = 0;
        panel.clipRange = range;

        // The keys are copied to an array so the callback can pair iconIDs[i] with icons[i]; this
        // relies on the icons arriving in the same order as the requested IDs.
        string[] iconIDs = decalPositions.Keys.ToArray();
        _decalLibrary.requestIcons(iconIDs, (icons) =>
        {
            for (int i = 0; i < iconIDs.Length; i++)
            {
                string iconID = iconIDs[i];
                foreach (ScreenCartPosition pos in decalPositions[iconID])
                {
                    pos.SetIcon(icons[i]);
                }
            }
        });

        // RefreshPrice both updates the price widgets and returns the total for the affordability
        // check.
        Price totalPrice = RefreshPrice();

        buttonConfirmDisabler.SetEnabled(totalPrice.IsEnough(_settings.Profile));
    }

    /// <summary>
    /// Returns the icon of the currently selected rims asset, or null when no rims info is set, in
    /// which case the row shows no texture icon.
    /// </summary>
    Texture2D GetRimsIconTexture()
    {
        if (_purchaseManager.customization.GetRimsInfo() != null)
        {
            return _carAssetManager.GetRim(_purchaseManager.customization.GetRimsInfo().AssetName).icon;
        }
        return null;
    }

    /// <summary>
    /// Removes one cart row and its underlying action. Decal rows are recognised by a non-null
    /// decalAction, because their actionType stays null; other rows are deleted by action type.
    /// </summary>
    public void DeletePosition(ScreenCartPosition deletingCartPosition)
    {
        if (deletingCartPosition.decalAction != null)
        {
            // Decal deletions go through the decal store and are wrapped in begin/end edit calls
            // on the customization applier, which the other types skip.
            _purchaseManager.customizationApplier.beginDecalEdit();
            _purchaseManager.decals.DeleteDecalsAction(deletingCartPosition.decalAction);
            _purchaseManager.customizationApplier.endDecalEdit();
        }
        else
        {
            _purchaseManager.purchaseActions.DeleteAction(deletingCartPosition.actionType);
        }

        listPanel.ResetPosition();
        _positions.Remove(deletingCartPosition);
        // Deactivating first hides the row at once, because Destroy only removes the object at the
        // end of the frame.
        deletingCartPosition.gameObject.SetActive(false);
        Destroy(deletingCartPosition.gameObject);
        // Deleting the last row leaves nothing to buy, so the car is restored and the popup
        // closes, as with Cancel.
        if (_positions.Count == 0)
        {
            _purchaseManager.ResetToOriginal();
            ClosePopup();
        }
        else
        {
            // With four rows or fewer left, the stack restarts at y 230; with more, the first row
            // stays where it is and the rest close the gap below it. Example: three rows left get
            // y 230, 40 and -150.
            float iy = 230;
            if (_positions.Count > 4)
            {
                iy = _positions[0].cachedTransform.localPosition.y;
            }
            foreach (ScreenCartPosition position in _positions)
            {
                position.cachedTransform.localPosition = new Vector3(0, iy, 0);
                iy -= POSITION_HEIGHT;
            }

            listPanel.ResetPosition();

            //scroll clip to top
            UIPanel panel = listPanel.GetComponent<UIPanel>();
            Vector4 range = panel.clipRange;
            range.x = 0;
            panel.clipRange = range;

            // The deleted action no longer counts, so the total and the confirm state are computed
            // again.
            Price totalPrice = RefreshPrice();

            buttonConfirmDisabler.SetEnabled(totalPrice.IsEnough(_settings.Profile));
        }
    }

    /// <summary>
    /// Shows exactly one of four price displays: both currencies, normal only, premium only, or
    /// free when neither amount is present. Returns the total from the purchase actions so callers
    /// can test affordability.
    /// </summary>
    Price RefreshPrice()
    {
        Price totalPrice = _purchaseManager.purchaseActions.GetTotalPrice();

        if (totalPrice.HaveBothAmounts())
        {
            priceBothObject.gameObject.SetActive(true);
            priceNormalObject.gameObject.SetActive(false);
            pricePremiumObject.gameObject.SetActive(false);
            priceFree.SetActive(false);
            priceBothObject.Init(totalPrice);
        }
        else if (totalPrice.HaveAmountAndNoPremium())
        {
            priceBothObject.gameObject.SetActive(false);
            priceNormalObject.gameObject.SetActive(true);
            pricePremiumObject.gameObject.SetActive(false);
            priceFree.SetActive(false);
            priceNormalObject.Init(totalPrice);
        }
        else if (totalPrice.HavePremiumAndNoAmount())
        {
            priceBothObject.gameObject.SetActive(false);
            priceNormalObject.gameObject.SetActive(false);
            pricePremiumObject.gameObject.SetActive(true);
            priceFree.SetActive(false);
            pricePremiumObject.Init(totalPrice);
        }
        else
        {
            priceBothObject.gameObject.SetActive(false);
            priceNormalObject.gameObject.SetActive(false);
            pricePremiumObject.gameObject.SetActive(false);
            priceFree.SetActive(true);
        }

        return totalPrice;
    }

    /// <summary>
    /// Discards every pending change before closing, whereas a deletion drops only one.
    /// </summary>
    void OnCancelPressed()
    {
        _purchaseManager.ResetToOriginal();
        ClosePopup();
    }

    /// <summary>
    /// Closes the cart by deactivating the first UIScreen under the UI root, in the order
    /// GetComponentsInChildren returns them, whose transform is this object's own or an ancestor of
    /// it; nothing happens if none matches.
    /// </summary>
    void ClosePopup()
    {
        foreach(UIScreen screen in UIScreenStaticManager.Root.GetComponentsInChildren<UIScreen>())
        {
            if (gameObject.transform.IsChildOf(screen.transform))
            {
                screen.Deactivate(null);
                return;
            }
        }
    }

    /// <summary>
    /// Records the state before purchase (car, career stage, fund groups, price groups, which
    /// customizations changed) and then starts the purchase; the after-purchase fund groups are
    /// added in OnPurchaseSuccess.
    /// </summary>
    void OnConfirmPressed()
    {
        _flurryData = new List<string>();
        _flurryData.Add("carAssetName:" + _purchaseManager.playerCar.AssetName);
        _flurryData.Add("carModelName:" + _purchaseManager.playerCar.ModelName);
        _flurryData.Add("careerStage:" + _settings.Profile.CareerStage);
        _flurryData.Add("cashBeforeGroup:" + flurryEvents.GetCashGroup(_settings.Profile.Funds));
        _flurryData.Add("cashPremiumBeforeGroup:" + flurryEvents.GetCashGroup(_settings.Profile.PremiumFunds));
        // Prices are bucketed with the same GetCashGroup used for funds, so both fall in
        // comparable groups.
        Price tp = _purchaseManager.purchaseActions.GetTotalPrice();
        _flurryData.Add("totalPriceGroup:" + flurryEvents.GetCashGroup(tp.Amount));
        _flurryData.Add("totalPricePremiumGroup:" + flurryEvents.GetCashGroup(tp.PremiumAmount));
        // Each changed-item entry gets the current ID when an action of that type is pending, and
        // "-" otherwise.
        _flurryData.Add("changedTint:" +
            (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.Tint) ?
                _purchaseManager.tint.GetCurrentTintID() + string.Empty :
                "-"
            )
        );
        _flurryData.Add("changedRims:" + 
            (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.Rims) ?
                _purchaseManager.rims.GetCurrentRimsID() + string.Empty :
                "-"
            )
        );
        _flurryData.Add("changedStockPaint:" + 
            (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.StockPaint) ?
                _purchaseManager.stockPaint.GetCurrentStockPaintID() + string.Empty :
                "-"
            )
        );
        // Lists changed paint parts in a fixed order; for example, pending hood and trunk actions
        // give "changedCustomPaint:HOOD,TRUNK".
        if (_purchaseManager.purchaseActions.HaveCustomPaintActions())
        {
            List<string> changedCustomPaints = new List<string>();
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_ALL))
            {
                changedCustomPaints.Add("ALL");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_DOORS))
            {
                changedCustomPaints.Add("DOORS");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_FRONT_BUMPER))
            {
                changedCustomPaints.Add("FRONT_BUMPER");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_HOOD))
            {
                changedCustomPaints.Add("HOOD");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_MIRRORS))
            {
                changedCustomPaints.Add("MIRRORS");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_REAR_BUMPER))
            {
                changedCustomPaints.Add("REAR_BUMPER");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_SPOILER))
            {
                changedCustomPaints.Add("SPOILER");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_TOP))
            {
                changedCustomPaints.Add("TOP");
            }
            if (_purchaseManager.purchaseActions.HaveAction(PurchaseManagerActions.CustomizationActionType.CustomPaint_TRUNK))
            {
                changedCustomPaints.Add("TRUNK");
            }
            _flurryData.Add("changedCustomPaint:" + string.Join(",", changedCustomPaints.ToArray()));
        }
        else
        {
            _flurryData.Add("changedCustomPaint:-");
        }
        // For decals, only whether any decal action is pending is recorded, as "+" or "-", not
        // which ones.
        _flurryData.Add("changedDecals:" + 
            (_purchaseManager.purchaseActions.HaveDecalActions() ?
                "+" :
                "-"
            )
        );
        
        _purchaseManager.PurchaseCustomizationClone(
            new System.Action(OnPurchaseSuccess),
            new System.Action(OnPurchaseFailure)
        );
    }

    /// <summary>
    /// Funds are read again after the purchase, so the logged event carries both the before and
    /// after cash groups; then the popup closes.
    /// </summary>
    void OnPurchaseSuccess()
    {
        _flurryData.Add("cashAfterGroup:" + flurryEvents.GetCashGroup(_settings.Profile.Funds));
        _flurryData.Add("cashPremiumAfterGroup:" + flurryEvents.GetCashGroup(_settings.Profile.PremiumFunds));
        flurryAnalytics.LogEvent(FlurryEvents.Car_Customized, _flurryData.ToArray(), false);
        ClosePopup();
    }

    void OnPurchaseFailure()
    {

    }
}
