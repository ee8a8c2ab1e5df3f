/*
 * Runs the custom paint screen, where the player picks a car part, a finish type and a color; each
 * finish or color choice is applied at once through the purchase manager's custom paint state. On
 * setup it snapshots each available part's original paint and changed flag. Every later paint
 * change recomputes that part's flag against the snapshot, and CheckAndUpdateConfirm sums the
 * prices of flagged parts to show a confirm button or a back button. StartPaint on setup is paired
 * with EndPaint when the screen deactivates. Part buttons and finish options call into
 * SelectDetail and SelectPaintType, and picker colors arrive in OnColorPickerSetColor.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenPaintCustomController: AbstractCustomizationScreen {
    public Transform cameraPlacersContainer;
    /// <summary>
    /// Paint each part had when the screen opened; a null entry means the part had no original
    /// paint.
    /// </summary>
    private Dictionary<PaintDetail, PaintInfo> _startPaintInfos;
    /// <summary>
    /// Per-part flag of unconfirmed paint changes; only flagged parts are charged.
    /// </summary>
    private Dictionary<PaintDetail, bool> _detailsChanged;

    public ScreenPaintElementsList paintElementsList;
    private PaintDetail _selectedPaintDetail;

    public ScreenPaintMaterialsList paintMaterialsList;
    private PaintFinishType _selectedPaintType;

    public ColorPicker colorPicker;
    private Color _selectedColor;

    public ScreenCurrentPaint currentPaint;

    private BackOrConfirmPanelController _backOrConfirmPanel;
    private readonly Dictionary<PaintDetail, CustomizationCameraPlacer> _cameraPlacers = new Dictionary<PaintDetail, CustomizationCameraPlacer>();


    // getters, setters
    public PaintDetail selectedPaintDetail {
        get { return _selectedPaintDetail; }
    }
    public PaintFinishType selectedPaintType {
        get { return _selectedPaintType; }
    }
    public Color selectedColor {
        get { return _selectedColor; }
    }

    // on screen custom enabled
    protected override void OnEnvironmentReady () {
        if (environment.CurrentPlayerCar == null) {
            // Without a player car the screen reports itself activated and skips all setup.
            gameObject.SendMessage(UIScreenStaticManager.MESSAGE_NAME_ACTIVATED, SendMessageOptions.DontRequireReceiver);
            return;
        }
        
        flurryAnalytics.LogEvent(FlurryEvents.Shown_Customization_CustomPaint);
        _backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
        _backOrConfirmPanel.onBack = OnConfirmPressed;
        _backOrConfirmPanel.onConfirm = OnConfirmPressed;
        _backOrConfirmPanel.onCancel = OnCancelPressed;
        
        var carData = environment.CurrentPlayerCar.CustomizationData;
        var carCustomizationApplier = environment.CurrentCar.CustomizationApplier;
        _purchaseManager.CheckClone(environment.CurrentPlayerCar, carData, carCustomizationApplier);
        
        _purchaseManager.StartPaint();
        // Must run before the snapshot loop, since it fills availableDetails with the parts that
        // pass CheckParts.
        paintElementsList.InitList();
        _startPaintInfos = new Dictionary<PaintDetail, PaintInfo>();
        _detailsChanged = new Dictionary<PaintDetail, bool>();
        foreach (var detail in paintElementsList.availableDetails) {
            _startPaintInfos.Add(detail, _purchaseManager.customPaint.GetOriginalPaintInfoForDetail(detail));
            _detailsChanged.Add(detail, _purchaseManager.customPaint.IsPaintForDetailChanged(detail));
        }
        SelectDetail(PaintDetail.ALL);
    }

    private void OnScreenDeactivated() {
        _purchaseManager.EndPaint();
    }

    public void SelectDetail(PaintDetail paintDetail) {
        _selectedPaintDetail = paintDetail;
        RefillCurrentDetailData();
        Refresh();
    }

    /// <summary>
    /// Loads the finish and color for the selected part through a fallback chain: current paint for
    /// the part, then for ALL, then stock; next original paint for the part, then for ALL, then
    /// original stock; and last a normal finish with the garage car's paint color.
    /// </summary>
    private void RefillCurrentDetailData() {
        var paintInfo = _purchaseManager.customPaint.GetCurrentPaintInfoForDetail(selectedPaintDetail);
        if (paintInfo == null) {
            paintInfo = _purchaseManager.customPaint.GetCurrentPaintInfoForDetail(PaintDetail.ALL);
            if (paintInfo == null) {
                paintInfo = _purchaseManager.customPaint.GetStockPaintInfo();
            }
        }
        if (paintInfo == null) {
            paintInfo = _purchaseManager.customPaint.GetOriginalPaintInfoForDetail(selectedPaintDetail);
            if (paintInfo == null) {
                paintInfo = _purchaseManager.customPaint.GetOriginalPaintInfoForDetail(PaintDetail.ALL);
                if (paintInfo == null) {
                    paintInfo = _purchaseManager.customPaint.GetOriginalStockPaintInfo();
                }
            }
        }

        if (paintInfo != null) {
            _selectedPaintType = paintInfo.FinishType;
            _selectedColor = CarCustomizationData.ToColor(paintInfo.Color);
        } else {
            _selectedPaintType = PaintFinishType.NORMAL;
            _selectedColor = _garageManager.GetGarageEnvironment().CurrentCar.GetPaintColor();
        }
    }

    private void MoveCameraToCurrentDetail() {
        // Looks up the container child named after the part, such as DOORS, and caches its placer;
        // a part with no such child leaves the camera where it is.
        if (!_cameraPlacers.ContainsKey(selectedPaintDetail)) {
            Transform cameraPlacerTransform = cameraPlacersContainer.FindChild(selectedPaintDetail.ToString());
            if (cameraPlacerTransform == null) {
                return;
            }
            _cameraPlacers.Add(selectedPaintDetail, cameraPlacerTransform.GetComponent<CustomizationCameraPlacer>());
        }
        _cameraPlacers[selectedPaintDetail].PlaceCamera();
    }

    // actions
    public void SelectPaintType(PaintFinishType paintType) {
        // The effect plays only when the finish actually changes while confirm is already showing.
        if (selectedPaintType != paintType && _backOrConfirmPanel.confirmShown) {
            _backOrConfirmPanel.PlayFX();
        }
        _selectedPaintType = paintType;
        _purchaseManager.customPaint.ApplyCustomPaint(selectedPaintDetail, selectedPaintType, selectedColor);
        paintMaterialsList.MarkByType(selectedPaintType);
        currentPaint.SetCurrentPaint(selectedColor, selectedPaintType);
        // Painting ALL clears every part's flag before ALL's own flag is recomputed below, so only
        // ALL can count as changed and be priced.
        if (selectedPaintDetail == PaintDetail.ALL) {
            foreach (var detail in paintElementsList.availableDetails) {
                _detailsChanged[detail] = false;
            }
        }
        _detailsChanged[selectedPaintDetail] = CheckDetailPaintChange();
        CheckAndUpdateConfirm();
    }

    private void OnColorPickerSetColor() {
        // Picker events are ignored until the screen is activated.
        if (!activated) {
            return;
        }
        _selectedColor = colorPicker.brightnessIndicator.color;
        // Reapplies with an unchanged finish, so the finish-change effect does not play.
        SelectPaintType(selectedPaintType);
    }

    private void Refresh() {
        MoveCameraToCurrentDetail();
        paintElementsList.MarkByDetail(selectedPaintDetail);
        paintMaterialsList.MarkByType(selectedPaintType);
        colorPicker.UpdateSliders(selectedColor);
        currentPaint.SetCurrentPaint(selectedColor, selectedPaintType);
        // Checked before the confirm state is recomputed, so the effect follows the state from
        // before this refresh.
        if (_backOrConfirmPanel.confirmShown) {
            _backOrConfirmPanel.PlayFX();
        }
        CheckAndUpdateConfirm();
    }

    private void RandomPaint() {
        _selectedColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1f);
        colorPicker.UpdateSliders(selectedColor);
        // Unity's integer Random.Range excludes its upper bound, so the value cast to a finish
        // runs from 0 to 5.
        SelectPaintType((PaintFinishType) Random.Range(0, 6));
        if (_backOrConfirmPanel.confirmShown) {
            _backOrConfirmPanel.PlayFX();
        }
    }

    private void ResetPaint() {
        // Resets every part, clears all flags and reloads the UI from the reset state, leaving the
        // selected part and the camera unchanged.
        _purchaseManager.customPaint.ResetAllCustomPaintToOriginal();
        foreach (var detail in paintElementsList.availableDetails) {
            _detailsChanged[detail] = false;
        }
        RefillCurrentDetailData();
        paintMaterialsList.MarkByType(selectedPaintType);
        colorPicker.UpdateSliders(selectedColor);
        currentPaint.SetCurrentPaint(selectedColor, selectedPaintType);
        CheckAndUpdateConfirm();
    }

    private bool CheckDetailPaintChange() {
        // Any paint on a part that had none at the start counts as a change.
        if (_startPaintInfos[selectedPaintDetail] == null) {
            return true;
        }

        if (_startPaintInfos[selectedPaintDetail].FinishType != selectedPaintType) {
            return true;
        }

        // Colors are compared in the stored encoding from FromColor, not as Unity colors.
        if (_startPaintInfos[selectedPaintDetail].Color != CarCustomizationData.FromColor(selectedColor)) {
            return true;
        }
        
        return false;
    }
    
    private void CheckAndUpdateConfirm() {
        // Sums the prices of flagged parts into a fresh Price; with DOORS and HOOD flagged,
        // confirm shows their two prices added together.
        var changeExists = false;
        var paintPrice = new Price();
        foreach (var detail in paintElementsList.availableDetails) {
            if (_detailsChanged[detail]) {
                changeExists = true;
                var price = _purchaseManager.customPaint.GetPaintPrice(detail);
                paintPrice.Add(price);
            }
        }
        if (changeExists) {
            _backOrConfirmPanel.ShowConfirm(paintPrice);
            uiScreen.backButton = _backOrConfirmPanel.buttonConfirm;
        } else {
            _backOrConfirmPanel.ShowBack();
            uiScreen.backButton = _backOrConfirmPanel.buttonBack;
        }
    }

    private void OnCancelPressed() {
        // Asks first: only a yes resets all paint and leaves, while a no keeps the screen and its
        // changes.
        UIScreenStaticManager.Confirm(
            Localization.instance.Get("labelCustomPaintReset"),
            Localization.instance.Get("labelYes"),
            Localization.instance.Get("labelNo"),
            () => {
                ResetPaint();
                UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-Customization"));
            });
    }
    private void OnConfirmPressed() {
        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-Customization"));
    }
}
