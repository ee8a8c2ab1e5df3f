using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

public class TuningAndPresetsData
{
    private static TuningAndPresetsData _instance;

    public static TuningAndPresetsData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TuningAndPresetsData();
            }
            return _instance;
        }
    }

    public static void Clear()
    {
        _instance = null;
    }

    public readonly Dictionary<GearboxTuningPreset, GearboxTuning> StartPresets =
        new Dictionary<GearboxTuningPreset, GearboxTuning>();

    public readonly Dictionary<GearboxTuningPreset, GearboxTuning> CurrentPresets =
        new Dictionary<GearboxTuningPreset, GearboxTuning>();

    public int StockRevLimiter { get; private set; }
    public int StartRevLimiter { get; private set; }
    public int CurrentRevLimiter { get; private set; }
    public GearboxTuning StockTuning { get; private set; }
    public GearboxTuning StartTuning { get; private set; }
    public GearboxTuning CurrentTuning { get; private set; }
    private CarDetails CarDetails { get; set; }
    private PelvaLix.CarDesc CarDesc { get; set; }

    public bool Init(PlayerCar playerCar)
    {
        var isLoadedFromPreset = false;

        CarDetails = playerCar.Details.Clone();

        CarDesc = CarDetails.ToCarDesc();
        StockTuning = playerCar.StockTuning;
        StartTuning = new GearboxTuning();
        CurrentTuning = new GearboxTuning();
        StartTuning.FinalDrive = CurrentTuning.FinalDrive = CarDetails.FinalDrive;
        StartTuning.Gears = new List<int>(CarDetails.Gears);
        CurrentTuning.Gears = new List<int>(CarDetails.Gears);

        // Loaded from preset
        if (RaceTuning.testCarDetails != null)
        {
            CurrentTuning = new GearboxTuning();
            CurrentTuning.FinalDrive = RaceTuning.testCarDetails.FinalDrive;
            CurrentTuning.Gears = new List<int>(RaceTuning.testCarDetails.Gears);
            RaceTuning.testCarDetails = null;
            isLoadedFromPreset = true;
        }

        StockRevLimiter = playerCar.StockCar.Details.RevLimiter;
        // Warning! OverRevLimiter
        CurrentRevLimiter = StartRevLimiter = playerCar.OverRevLimiter;
        // Backward compatibility
        if (StartRevLimiter == 0 && CurrentRevLimiter == 0)
        {
            CurrentRevLimiter = StartRevLimiter = StockRevLimiter;
        }

        if (RaceTuning.testOverRev != null)
        {
            CurrentRevLimiter = RaceTuning.testOverRev.Value;
            RaceTuning.testOverRev = null;
        }

        UpdatePresets(playerCar);
        _launchAndShiftPoints = new float[CarDesc.gearBox.gears.Length + 1];

        return isLoadedFromPreset;
    }

    public void UpdatePresets(PlayerCar playerCar)
    {
        StartPresets.Clear();
        CurrentPresets.Clear();

        if (playerCar.TuningPresets != null)
        {
            foreach (var pair in playerCar.TuningPresets)
            {
                StartPresets.Add(pair.Key, pair.Value.Clone());
                CurrentPresets.Add(pair.Key, pair.Value.Clone());
            }
        }
    }

    /// <summary>
    /// Returns car details with new tuning
    /// </summary>
    private CarDetails GetTuningCarDetails(GearboxTuning tuning)
    {
        CarDetails details = CarDetails.Clone();
        details.FinalDrive = tuning.FinalDrive;
        details.Gears = new List<int>(tuning.Gears);

        return details;
    }

    /// <summary>
    /// Returns generated car details for current tuning (0 preset) 
    /// </summary>
    public CarDetails GetCurrentTuningCarDetails()
    {
        return GetTuningCarDetails(CurrentTuning);
    }

    /// <summary>
    /// Returns generated car details for stock tuning
    /// </summary>
    public CarDetails GetStockTuningCarDetails()
    {
        return GetTuningCarDetails(StockTuning);
    }

    /// <summary>
    /// Returns generated car details for the specified preset or current tuning (0 preset) if preset is null
    /// </summary>
    /// <param name="preset">Null to use current tuning (0 preset)</param>
    public CarDetails GetPresetCarDetails(GearboxTuningPreset? preset = null)
    {
        if (false == preset.HasValue)
        {
            return GetCurrentTuningCarDetails();
        }

        var tuning = GetCurrentPresetTuning(preset);
        return GetTuningCarDetails(tuning);
    }

    private float[] _launchAndShiftPoints;

    /// <summary>
    /// Returns chart data with the specified preset or current tuning (0 preset) if preset is null
    /// </summary>
    /// <param name="preset">Null to use current tuning (0 preset)</param>
    public CarCalculator.RpmSpeed[] GetChartData(GearboxTuningPreset? preset = null, bool stock = false)
    {
        CarDetails carDetails;
        PelvaLix.CarDesc desc;

        // Current
        if (false == preset.HasValue)
        {
            if (stock)
            {
                carDetails = GetStockTuningCarDetails();
                desc = carDetails.ToCarDesc();

                _launchAndShiftPoints[0] = desc.engine.idleRPM;
                for (int i = 1; i < _launchAndShiftPoints.Length; i++)
                {
                    _launchAndShiftPoints[i] = StockRevLimiter;
                }
            }
            else
            {
                carDetails = GetCurrentTuningCarDetails();
                desc = carDetails.ToCarDesc();

                _launchAndShiftPoints[0] = desc.engine.idleRPM;
                for (int i = 1; i < _launchAndShiftPoints.Length; i++)
                {
                    _launchAndShiftPoints[i] = CurrentRevLimiter;
                }
            }


            return CarCalculator.GearRatioVsRpmAndSpeed(desc, stock ? StockRevLimiter : CurrentRevLimiter, _launchAndShiftPoints);
        }

        // Preset
        carDetails = GetPresetCarDetails(preset);
        desc = carDetails.ToCarDesc();

        _launchAndShiftPoints[0] = desc.engine.idleRPM;
        for (int i = 1; i < _launchAndShiftPoints.Length; i++)
        {
            _launchAndShiftPoints[i] = StartRevLimiter;
        }

        return CarCalculator.GearRatioVsRpmAndSpeed(desc, StartRevLimiter, _launchAndShiftPoints);
    }

    #region Is changed

    /// <summary>
    /// Checks if tuning or presets changed
    /// </summary>
    public bool IsSomethingChanged()
    {
        if (IsPresetsChanged())
        {
            return true;
        }
        if (IsTuningChanged())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks if any current tuning changed from original tuning
    /// </summary>
    public bool IsTuningChanged()
    {
        if (IsRevLimiterChanged())
        {
            return true;
        }
        if (IsFinalDriveChanged())
        {
            return true;
        }
        if (IsGearsChanged())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks if revlimiter changed from original tuning
    /// </summary>
    public bool IsRevLimiterChanged()
    {
        return CurrentRevLimiter != StartRevLimiter;
    }

    /// <summary>
    /// Checks if final drive ratio changed from original tuning
    /// </summary>
    public bool IsFinalDriveChanged()
    {
        return CurrentTuning.FinalDrive != StartTuning.FinalDrive;
    }

    /// <summary>
    /// Checks if any gear changed from original tuning
    /// </summary>
    public bool IsGearsChanged()
    {
        for (int i = 0; i < CurrentTuning.Gears.Count; i++)
        {
            if (CurrentTuning.Gears[i] != StartTuning.Gears[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks if current presets changed from original presets
    /// </summary>
    public bool IsPresetsChanged()
    {
        foreach (GearboxTuningPreset item in Enum.GetValues(typeof(GearboxTuningPreset)))
        {
            if (IsPresetChanged(item))
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Checks if the specified preset changed from original preset or null to use current tuning
    /// </summary>
    /// <param name="preset">Null to check current tuning (current preset "0")</param>
    private bool IsPresetChanged(GearboxTuningPreset? preset)
    {
        if (false == preset.HasValue)
        {
            return false;
        }

        // The preset was created
        if (CurrentPresets.ContainsKey(preset.Value) && false == StartPresets.ContainsKey(preset.Value))
        {
            return true;
        }

        // The preset was removed
        if (false == CurrentPresets.ContainsKey(preset.Value) && StartPresets.ContainsKey(preset.Value))
        {
            return true;
        }

        // The preset exists and maybe changed
        if (CurrentPresets.ContainsKey(preset.Value) && StartPresets.ContainsKey(preset.Value))
        {
            var start = GetStartPresetTuning(preset);
            var current = GetCurrentPresetTuning(preset);

            if (current.FinalDrive != start.FinalDrive)
            {
                return true;
            }

            for (int i = 0; i < current.Gears.Count; i++)
            {
                if (current.Gears[i] != start.Gears[i])
                {
                    return true;
                }
            }
        }

        return false;
    }

    #endregion

    #region Current Active Tuning Access

    /// <summary>
    /// Returns original value for the support/save gearbox slider controlled by ScreenTuningSettings
    /// </summary>
    public float GetActiveTuningPreviousValue(ScreenTuningSlidersList.TuningSliderType sliderType)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return StartRevLimiter;
        }
        return GetTuningValue(StartTuning, sliderType);
    }

    /// <summary>
    /// Returns current saved value for the support/save gearbox slider controlled by ScreenTuningSettings
    /// </summary>
    public float GetActiveTuningCurrentValue(ScreenTuningSlidersList.TuningSliderType sliderType)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return CurrentRevLimiter;
        }
        return GetTuningValue(CurrentTuning, sliderType);
    }

    /// <summary>
    /// Returns value of the stock car only in the support/save gearbox controlled by ScreenTuningSettings 
    /// </summary>
    public float GetActiveTuningStockValue(ScreenTuningSlidersList.TuningSliderType sliderType)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return CurrentRevLimiter;
        }
        return GetTuningValue(StockTuning, sliderType);
    }

    /// <summary>
    /// Sets value of gearbox slider in the support/save gearbox
    /// </summary>
    public void SetActiveTuningValue(ScreenTuningSlidersList.TuningSliderType sliderType, float value)
    {
        SetTuningValue(CurrentTuning, sliderType, value);
    }

    #endregion

    #region Presets slider access

    /// <summary>
    /// Returns original tuning of the specified preset loaded from server, or stock tuning if it's not exist
    /// </summary>
    /// <param name="preset">Null to get stock tuning</param>
    private GearboxTuning GetStartPresetTuning(GearboxTuningPreset? preset)
    {
        if (preset.HasValue && StartPresets.ContainsKey(preset.Value))
        {
            return StartPresets[preset.Value];
        }

        return StockTuning;
    }

    /// <summary>
    /// Returns current tuning of the specified tuning preset, creates a copy of initial tuning if it's not exist
    /// </summary>
    /// <param name="preset">To get current (0 preset) pass in null</param>
    private GearboxTuning GetCurrentPresetTuning(GearboxTuningPreset? preset)
    {
        if (!preset.HasValue)
        {
            return StockTuning;
        }

        if (false == CurrentPresets.ContainsKey(preset.Value))
        {
            if (StartPresets.ContainsKey(preset.Value))
            {
                CurrentPresets.Add(preset.Value, StartPresets[preset.Value].Clone());
            }
            else
            {
                CurrentPresets.Add(preset.Value, StockTuning.Clone());
            }
        }

        return CurrentPresets[preset.Value];
    }

    /// <summary>
    /// *** Only for display comparison of route prices and do not change any presets ***
    /// Returns current tuning if it's exist or original or stock tuning
    /// </summary>
    /// <param name="preset">To get current (0 preset) pass in null</param>
    private GearboxTuning GetSmartPreviousPresetTuning(GearboxTuningPreset? preset)
    {
        if (!preset.HasValue)
        {
            return StockTuning;
        }

        if (CurrentPresets.ContainsKey(preset.Value))
        {
            return CurrentPresets[preset.Value];
        }

        if (StartPresets.ContainsKey(preset.Value))
        {
            return StartPresets[preset.Value];
        }

        return StockTuning;
    }

    /// <summary>
    /// Checks if current tuning of the specified preset is exist, both current and loaded from server
    /// </summary>
    /// <param name="preset">Null to check current tuning</param>
    public bool IsPresetAvailable(GearboxTuningPreset? preset)
    {
        if (!preset.HasValue)
        {
            return true;
        }
        return CurrentPresets.ContainsKey(preset.Value);
    }

    /// <summary>
    /// Returns original value for the support gearbox slider controlled by ScrollViewTunningPreset
    /// </summary>
    /// <param name="preset">Null to use current tuning (0 preset)</param>
    public float GetPresetPreviousValue(
        ScreenTuningSlidersList.TuningSliderType sliderType,
        GearboxTuningPreset? preset)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return StartRevLimiter;
        }
        var tuning = GetStartPresetTuning(preset);
        return GetTuningValue(tuning, sliderType);
    }

    /// <summary>
    /// Returns current saved value for the support gearbox slider controlled by ScrollViewTunningPreset
    /// </summary>
    /// <param name="preset">Null to use current tuning (0 preset)</param>
    public float GetPresetCurrentValue(
        ScreenTuningSlidersList.TuningSliderType sliderType,
        GearboxTuningPreset? preset)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return CurrentRevLimiter;
        }
        var tuning = GetCurrentPresetTuning(preset);
        return GetTuningValue(tuning, sliderType);
    }

    /// <summary>
    /// *** Only for display comparison of route prices and pays no attention to save back original or current values ***
    /// Returns current saved value for the support gearbox slider controlled
    /// by ScrollViewTunningPreset if any or original or stock value
    /// </summary>
    /// <param name="preset">Null to use current tuning (0 preset)</param>
    public float GetPresetSmartPreviousValue(
        ScreenTuningSlidersList.TuningSliderType sliderType,
        GearboxTuningPreset? preset)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return StartRevLimiter;
        }

        var tuning = GetSmartPreviousPresetTuning(preset);
        return GetTuningValue(tuning, sliderType);
    }

    private float GetTuningValue(GearboxTuning tuning, ScreenTuningSlidersList.TuningSliderType sliderType)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return StockRevLimiter;
        }
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.FinalDrive)
        {
            return tuning.FinalDrive / 1000.0f;
        }
        var gearIndex = ScreenTuningSlidersList.GetGearIndex(sliderType);
        if (gearIndex != null)
        {
            if (gearIndex >= 0)
            {
                if (gearIndex.Value < tuning.Gears.Count)
                {
                    return tuning.Gears[gearIndex.Value] / 1000.0f;
                }
            }
        }
        return 0;
    }

    private void SetTuningValue(GearboxTuning tuning, ScreenTuningSlidersList.TuningSliderType sliderType, float value)
    {
        var finalValue = Mathf.RoundToInt(value * 1000);

        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            CurrentRevLimiter = Mathf.RoundToInt(value);
            return;
        }
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.FinalDrive)
        {
            tuning.FinalDrive = finalValue;
        }
        else
        {
            var gearIndex = ScreenTuningSlidersList.GetGearIndex(sliderType);
            if (gearIndex != null)
            {
                if (gearIndex >= 0)
                {
                    if (gearIndex.Value < tuning.Gears.Count)
                    {
                        tuning.Gears[gearIndex.Value] = finalValue;
                    }
                }
            }
        }
    }

    #endregion

    #region Sliders Limits

    public float GetMinimumValue(ScreenTuningSlidersList.TuningSliderType sliderType)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return Mathf.Round(StockRevLimiter
                               * (1f + MathfUtils.FromPercent100(networkConstants.OVER_REV_LIMITER_MIN_VALUE)));
        }
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.FinalDrive)
        {
            return networkConstants.GEARBOX_TUNING_FINAL_DRIVE_MIN_VALUE / 1000f;
        }

        return networkConstants.GEARBOX_TUNING_GEAR_MIN_VALUE / 1000f;
    }

    public float GetMaximumValue(ScreenTuningSlidersList.TuningSliderType sliderType)
    {
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.OverRev)
        {
            return Mathf.Round(StockRevLimiter
                               * (1f + MathfUtils.FromPercent100(networkConstants.OVER_REV_LIMITER_MAX_VALUE)));
        }
        if (sliderType == ScreenTuningSlidersList.TuningSliderType.FinalDrive)
        {
            return networkConstants.GEARBOX_TUNING_FINAL_DRIVE_MAX_VALUE / 1000f;
        }

        return networkConstants.GEARBOX_TUNING_GEAR_MAX_VALUE / 1000f;
    }

    #endregion

    #region Restore / Load Tuning / Preset

    /// <summary>
    /// Restores tuning of the specified preset from original preset from server,
    /// reverts current preset changes
    /// </summary>
    /// <param name="preset">To reset current (0 preset) pass in null</param>
    public void RestoreStartTuningPreset(GearboxTuningPreset? preset)
    {
        if (!preset.HasValue)
        {
            return;
        }

        if (StartPresets.ContainsKey(preset.Value))
        {
            if (CurrentPresets.ContainsKey(preset.Value))
            {
                CurrentPresets[preset.Value] = StartPresets[preset.Value];
            }
            else
            {
                CurrentPresets.Add(preset.Value, StartPresets[preset.Value]);
            }
        }
        else
        {
            if (CurrentPresets.ContainsKey(preset.Value))
            {
                CurrentPresets.Remove(preset.Value);
            }
        }
    }

    /// <summary>
    /// Restores to stock, revert all tuning changes
    /// </summary>
    public void RestoreStockTuning()
    {
        CurrentRevLimiter = StockRevLimiter;
        CurrentTuning.FinalDrive = StockTuning.FinalDrive;
        for (int i = 0; i < StockTuning.Gears.Count; i++)
        {
            CurrentTuning.Gears[i] = StockTuning.Gears[i];
        }
    }

    /// <summary>
    /// Saves current active tuning to specified tuning preset
    /// </summary>
    /// <param name="preset">To save to the current tuning (0 preset) pass in null</param>
    public void SaveActiveTuningToPreset(GearboxTuningPreset? preset)
    {
        // Cancel saving if it's current tuning
        if (!preset.HasValue)
        {
            return;
        }

        if (CurrentPresets.ContainsKey(preset.Value))
        {
            CurrentPresets[preset.Value] = CurrentTuning.Clone();
        }
        else
        {
            CurrentPresets.Add(preset.Value, CurrentTuning.Clone());
        }
    }

    /// <summary>
    /// Load current tuning from the specified tuning preset, creates a copy of initial tuning if it's not exist
    /// </summary>
    /// <param name="preset">To get current (0 preset) pass in null</param>
    public void LoadActiveTuningFromPreset(GearboxTuningPreset? preset)
    {
        var tuning = GetCurrentPresetTuning(preset);
        if (tuning != null)
        {
            CurrentTuning.FinalDrive = tuning.FinalDrive;
            CurrentTuning.Gears = new List<int>(tuning.Gears);
        }
    }

    #endregion
}
