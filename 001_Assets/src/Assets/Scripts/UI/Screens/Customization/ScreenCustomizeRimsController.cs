/*
 * Drives the rims screen in two modes: picking a rim, and tinting the chosen rim. Every change
 * goes through the purchase manager's rims state and is then read back from it. Rim presses arrive
 * from the rims list in SetRims, and color changes come from the picker, reset and random buttons.
 * After each change CheckConfirm compares the current rims and color with the originals and shows
 * either a back button or a priced confirm button. Switching modes hides the screen, flips the
 * mode flag and shows the screen again.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenCustomizeRimsController : AbstractCustomizationScreen {
    public ScreenCustomizeRimsList rimsList;
    /// <summary>
    /// Color chosen on this screen; null means the fallback in currentAppliedColor is used.
    /// </summary>
    private Color? _currentAppliedColor;
    
    public CustomizationCameraPlacer cameraPlacer;

    public ColorPicker colorPicker;
    public ScreenCurrentPaint currentPaint;

    public UIWidget currentPaintWidgetOnButton;
    public GameObject modeElementsChangeRims;
    public GameObject buttonChangeColor;
    public GameObject modeElementsChangeColor;
    private BackOrConfirmPanelController _backOrConfirmPanel;
    private bool _modeChangeRims = true;
   
    // getters, setters
    private Color currentAppliedColor {
        // Falls back from the screen's own color to the stock rims color and then to white, so
        // callers always get a color.
        get {
            if (_currentAppliedColor != null) {
                return _currentAppliedColor.Value;
            }

            if (_purchaseManager.customizationApplier.GetStockRimsColor() != null) {
                return _purchaseManager.customizationApplier.GetStockRimsColor().Value;
            }

            return Color.white;
        }
    }

    protected override void OnEnvironmentReady () {
        flurryAnalytics.LogEvent(FlurryEvents.Shown_Customization_Rims);
        _backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
        // Back and confirm both leave for the main customization screen; only cancel undoes the
        // rims changes.
        _backOrConfirmPanel.onBack = OnConfirmPressed;
        _backOrConfirmPanel.onConfirm = OnConfirmPressed;
        _backOrConfirmPanel.onCancel = OnCancelPressed;

        var carData = environment.CurrentPlayerCar.CustomizationData;
        var carCustomizationApplier = environment.CurrentCar.CustomizationApplier;
        // Passes the current car and its customization data to the purchase manager before any
        // rims state is read from it.
        _purchaseManager.CheckClone(environment.CurrentPlayerCar, carData, carCustomizationApplier);
        
        rimsList.InitList();
        rimsList.MarkByID(_purchaseManager.rims.GetCurrentRimsID());
        // Color editing is offered only when some rims are applied; a null ID hides the button.
        buttonChangeColor.SetActive(_purchaseManager.rims.GetCurrentRimsID() != null);

        if (buttonChangeColor.activeSelf) {
            currentPaintWidgetOnButton.color = currentAppliedColor;
        }
        
        CheckConfirm();
        cameraPlacer.PlaceCamera();
    }
    
    // on custom screen started showing
     private void OnScreenStartShowing () {
         // Re-reads the applied color each time showing starts, shows only the panels for the
         // current mode, and seeds either the picker and preview or the swatch on the mode button.
         _currentAppliedColor = _purchaseManager.rims.GetCurrentRimsColor();
        modeElementsChangeRims.SetActive(_modeChangeRims);
        modeElementsChangeColor.SetActive(!_modeChangeRims);
        if (!_modeChangeRims) {
            colorPicker.UpdateSliders(currentAppliedColor);
            currentPaint.SetCurrentPaint(currentAppliedColor, null);
        } else {
            currentPaintWidgetOnButton.color = currentAppliedColor;
        }
    }

    public void SetRims(int? rimsID) {
        // Clearing the color first makes ApplyRims take the new rims with no tint; the color they
        // end up with is read back afterwards for the swatch.
        _currentAppliedColor = null;
        _purchaseManager.rims.ApplyRims(rimsID, _currentAppliedColor);
        buttonChangeColor.SetActive(rimsID != null);

        _currentAppliedColor = _purchaseManager.rims.GetCurrentRimsColor();
        if (buttonChangeColor.activeSelf) {
            currentPaintWidgetOnButton.color = currentAppliedColor;
        }
        rimsList.MarkByID(_purchaseManager.rims.GetCurrentRimsID());
        
        _backOrConfirmPanel.PlayFX();
        
        CheckConfirm();
    }

    public void ResetRims() {
        _purchaseManager.rims.ResetRimsToOriginal();
        
        rimsList.MarkByID(_purchaseManager.rims.GetCurrentRimsID());
        
        buttonChangeColor.SetActive(_purchaseManager.rims.GetCurrentRimsID() != null);

        _currentAppliedColor = _purchaseManager.rims.GetCurrentRimsColor();
        if (buttonChangeColor.activeSelf) {
            currentPaintWidgetOnButton.color = currentAppliedColor;
        }

        CheckConfirm();
    }

    private void CheckConfirm() {
        // Back is shown when the rims ID matches the original and, if rims are set, the color
        // matches as well; with no rims the color is ignored. Otherwise confirm shows the price,
        // or no price when it is null or zero.
        if (_purchaseManager.rims.GetCurrentRimsID() == _purchaseManager.rims.GetOriginalRimsID() && 
            (_purchaseManager.rims.GetCurrentRimsID() == null || _purchaseManager.rims.GetCurrentRimsColor() == _purchaseManager.rims.GetOriginalRimsColor())) {
            _backOrConfirmPanel.ShowBack();
            // Points the screen's back action at whichever panel button is visible.
            uiScreen.backButton = _backOrConfirmPanel.buttonBack;
            return;
        }
        
        var currentPrice = _purchaseManager.rims.GetCurrentRimsPrice();
        if (currentPrice != null && !currentPrice.IsZero()) {
            _backOrConfirmPanel.ShowConfirm(currentPrice);
        } else {
            _backOrConfirmPanel.ShowConfirm(null);
        }
        
        uiScreen.backButton = _backOrConfirmPanel.buttonConfirm;
    }

    // rims
    private void OnResetToStockPressed() {
        SetRims(null);
    }

    // colors
    private void OnChangeColorPressed() {
        if (_purchaseManager.rims.GetCurrentRimsID() != null) {
            // Color mode is reachable only with rims applied; the mode flag flips only after the
            // hide animation completes.
            uiScreen.AnimateHide(OnHiddenToColor);
        }
    }
    private void OnHiddenToColor() {
        _modeChangeRims = false;
        uiScreen.AnimateShow(null);
    }

    private void OnResetColorPressed() {
        _currentAppliedColor = _purchaseManager.rims.GetOriginalRimsColor();
        _purchaseManager.rims.ApplyRims(_purchaseManager.rims.GetCurrentRimsID(), _currentAppliedColor);
        colorPicker.UpdateSliders(currentAppliedColor);
        currentPaint.SetCurrentPaint(currentAppliedColor, null);
        CheckConfirm();
    }

    private void OnRandomColorPressed() {
        // Random opaque color, with each channel drawn from 0 to 1.
        _currentAppliedColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
        colorPicker.UpdateSliders(currentAppliedColor);
        currentPaint.SetCurrentPaint(currentAppliedColor, null);
        _purchaseManager.rims.ApplyRims(_purchaseManager.rims.GetCurrentRimsID(), _currentAppliedColor);
        CheckConfirm();
    }

    private void OnColorPickerSetColor() {
        _currentAppliedColor = colorPicker.brightnessIndicator.color;
        currentPaint.SetCurrentPaint(currentAppliedColor, null);
        _purchaseManager.rims.ApplyRims(_purchaseManager.rims.GetCurrentRimsID(), _currentAppliedColor);
        CheckConfirm();
    }

    // confirm
    private void OnCancelPressed() {
        // Drops the screen color, restores the original rims, then returns to rims mode if color
        // mode is open.
        _currentAppliedColor = null;
        ResetRims();
        OnChangeRimsPressed();
    }
    private void OnChangeRimsPressed() {
        if (!_modeChangeRims) {
            uiScreen.AnimateHide(OnHiddenToRims);
        }
    }

    private void OnHiddenToRims() {
        _modeChangeRims = true;
        uiScreen.AnimateShow(null);
    }
    
    // go back
    private void OnConfirmPressed() {
        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-Customization"));
    }
}
