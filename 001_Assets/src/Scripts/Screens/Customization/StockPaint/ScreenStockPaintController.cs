/*
 * Runs the stock paint screen. When the environment is ready, it prepares the purchase manager's
 * clone for painting, fills the variant list and marks the current paint. Picking a variant
 * applies it through SetStockPaint, and CheckConfirm then shows either a back button or a priced
 * confirm, depending on whether the paint differs from the original. StartPaint here is paired
 * with EndPaint when the screen deactivates.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenStockPaintController : AbstractCustomizationScreen
{
    public ScreenStockPaintsList paintsList;

    BackOrConfirmPanelController _backOrConfirmPanel;

    protected override void OnEnvironmentReady()
    {
        flurryAnalytics.LogEvent(FlurryEvents.Shown_Customization_StockPaint);

        _backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
        // Back and confirm both return to the customization screen and keep the choice; only
        // cancel reverts it.
        _backOrConfirmPanel.onBack = OnConfirmPressed;
        _backOrConfirmPanel.onConfirm = OnConfirmPressed;
        _backOrConfirmPanel.onCancel = OnCancelPressed;

        CarCustomizationData customizationData = environment.CurrentPlayerCar.CustomizationData;
        CarCustomizationApplier customizationApplier = environment.CurrentCar.CustomizationApplier;
        // CheckClone must run before StartPaint and before the list reads the player car's stock
        // paints.
        _purchaseManager.CheckClone(environment.CurrentPlayerCar, customizationData, customizationApplier);
        _purchaseManager.StartPaint();
        paintsList.InitList();
        paintsList.MarkByID(_purchaseManager.stockPaint.GetCurrentStockPaintID());
        CheckConfirm();
    }

    void OnScreenDeactivated()
    {
        _purchaseManager.EndPaint();
    }

    public void SetStockPaint(int stockPaintID)
    {
        // The variant list has already marked the pressed entry, so only the confirm state needs
        // refreshing here.
        _purchaseManager.stockPaint.ApplyStockPaint(stockPaintID, false);
        _backOrConfirmPanel.PlayFX();
        CheckConfirm();
    }

    public void ResetStockPaint()
    {
        _purchaseManager.stockPaint.ResetStockPaintToOriginal();
        paintsList.MarkByID(_purchaseManager.stockPaint.GetCurrentStockPaintID());
        CheckConfirm();
    }

    void CheckConfirm()
    {
        // A changed paint shows confirm: with its price when a price ID exists and resolves,
        // otherwise without a price. The screen's back button is pointed at whichever panel button
        // is shown.
        if (_purchaseManager.stockPaint.GetCurrentStockPaintID() != _purchaseManager.stockPaint.GetOriginalStockPaintID())
        {
            if (_purchaseManager.customization.stockPaintPriceId.HasValue)
            {
                Price price = _settings.GetPrice(_purchaseManager.customization.stockPaintPriceId.Value);
                if (price != null)
                {
                    _backOrConfirmPanel.ShowConfirm(price);
                }
                else
                {
                    Debug.Log("Price with ID [" + _purchaseManager.customization.stockPaintPriceId + "] not found");
                    _backOrConfirmPanel.ShowConfirm();
                }
            }
		else
		{
			_backOrConfirmPanel.ShowConfirm();
		}

            uiScreen.backButton = _backOrConfirmPanel.buttonConfirm;
        }
        else
        {
            _backOrConfirmPanel.ShowBack();
            uiScreen.backButton = _backOrConfirmPanel.buttonBack;
        }
    }

    void OnCancelPressed()
    {
        ResetStockPaint();
    }

    void OnConfirmPressed()
    {
        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-Customization"));
    }
}
