/*
 * Lets the player pick one of eight preset slots and store the active tuning in it. ReInit
 * unchecks every box, labels each with its localized preset name plus " *" when IsPresetAvailable
 * reports that preset, redraws the chart and clears the selection. Pressing a slot selects it
 * radio-style and switches the back button to Confirm. Confirm saves into TuningAndPresetsData and
 * deactivates the screen, while back and cancel only deactivate it.
 */
using System.Collections.Generic;
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenTuningSaveController : UIScreenAbstractController
{
    /// <summary>
    /// The order must match presetsButtons, because button i stands for entry i; ReInit indexes
    /// this list by the button count.
    /// </summary>
    private static readonly List<GearboxTuningPreset> presetsList = new List<GearboxTuningPreset>() { GearboxTuningPreset.A_1_8, GearboxTuningPreset.B_1_8, GearboxTuningPreset.A_1_4, GearboxTuningPreset.B_1_4, GearboxTuningPreset.A_1_2, GearboxTuningPreset.B_1_2, GearboxTuningPreset.A_1, GearboxTuningPreset.B_1 };

    [SerializeField]
    private ScreenTuningChart chartController;

    [SerializeField]
    private List<UIAnimatedCheckbox> presetsButtons;

    /// <summary>
    /// Null until a slot is pressed, and reset to null on every ReInit.
    /// </summary>
    private GearboxTuningPreset? _selectedPreset;

    private BackOrConfirmPanelController _backOrConfirmPanel;
    private BackOrConfirmPanelController BackOrConfirmPanel
    {
        get
        {
            if (_backOrConfirmPanel == null)
            {
                _backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
                _backOrConfirmPanel.onBack = (BackOrConfirmPanelController.DelegateEmptyCallback)OnConfirmPanelBackPressed;
                _backOrConfirmPanel.onConfirm = (BackOrConfirmPanelController.DelegateEmptyCallback)OnConfirmPanelConfirmPressed;
                _backOrConfirmPanel.onCancel = (BackOrConfirmPanelController.DelegateEmptyCallback)OnConfirmPanelCancelPressed;
            }
            return _backOrConfirmPanel;
        }
    }

    void OnScreenActivated()
    {
        ReInit();
    }

    void ReInit()
    {
        uiScreen.backButton = BackOrConfirmPanel.ShowBack();

        for (var i = 0; i < presetsButtons.Count; i++)
        {
            var button = presetsButtons[i];
            var presetValue = presetsList[i];

            button.SetCheckedForce(false);
            // The label key is "Preset_" followed by the enum name.
            button.gameObject.GetFirstChildrenByType<UILabel>().text = Localization.instance.Get("Preset_" + presetValue) + (TuningAndPresetsData.Instance.IsPresetAvailable(presetValue) ? " *" : string.Empty);
        }

        chartController.Refresh(TuningAndPresetsData.Instance.GetChartData(null, false));
        _selectedPreset = null;
    }

    /// <summary>
    /// Finds the preset from the button's position in presetsButtons; a button that is not in the
    /// list is ignored.
    /// </summary>
    void OnPresetPressed(GameObject pressedPresetButtonGO)
    {
        var pressedPresetButton = pressedPresetButtonGO.GetComponent<UIAnimatedCheckbox>();
        var presetIndex = presetsButtons.IndexOf(pressedPresetButton);
        if (presetIndex < 0)
        {
            return;
        }

        _selectedPreset = presetsList[presetIndex];

        uiScreen.backButton = BackOrConfirmPanel.ShowConfirm(null);

        // Radio button
        foreach (var presetButton in presetsButtons)
        {
            // Every box is force-unchecked before the pressed one is checked, so only one stays
            // selected.
            presetButton.SetCheckedForce(false);
        }
        pressedPresetButton.isChecked = true;
    }

    // Back or Confirm panel
    void OnConfirmPanelBackPressed()
    {
        uiScreen.Deactivate(null);
    }

    void OnConfirmPanelConfirmPressed()
    {
        // The chosen slot, possibly null, is passed on together with the active tuning before the
        // screen closes.
        TuningAndPresetsData.Instance.SaveActiveTuningToPreset(_selectedPreset);
        uiScreen.Deactivate(null);
    }

    void OnConfirmPanelCancelPressed()
    {
        uiScreen.Deactivate(null);
    }
}
