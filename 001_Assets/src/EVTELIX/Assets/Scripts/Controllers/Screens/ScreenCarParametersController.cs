/*
 * Shows a car's eight parameters as labelled bars whose x scale sits between configured minimum
 * and maximum values. Init runs once and loads the minimum and maximum tables from the injected
 * settings. Each public Sync method first calls Init, then refills the current values from the
 * configured minimums, an upgraded player car or a stock car. It then calls ShowParameters, which
 * writes the labels and tweens each bar to its share of the min-to-max range. Protected helpers
 * let subclasses add red or green overlay bars and a mark, and move or scale objects with or
 * without tweening.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using static EVTELIX.Upgrades;
using Debug = UnityEngine.Debug;
using CarAttributes = EVTELIX.CarAttributes;

public class ScreenCarParametersController : MonoBehaviour
{
    [Inject]
    protected Settings _settings;

    /// <summary>
    /// Inspector-set binding of one parameter to its labels and bar transforms; the parameter must
    /// be one of the eight keys the Sync methods fill, or ShowParameters fails its dictionary
    /// lookup.
    /// </summary>
    [Serializable]
    public class SliderData
    {
        public CarParameter parameter;
        public UpgradeAttribute Attribute;
        /// <summary>
        /// Appended after the formatted value, e.g. 123.5 with postfix " hp" shows "123.5 hp".
        /// </summary>
        public string namePostfix = string.Empty;
        public UILabel labelName;
        public UILabel labelValue;
        public UILabel affectionLabel;

        public Transform sliderNormal;
        public Transform sliderRed;
        public Transform sliderGreen;
        public Transform markObject;
        public UIWidget markWidget;
        public Transform arrowDown;
        public Transform arrowUp;
        public UIWidget arrowWidget;

        public bool inverted;
		public enum ColorAffectionType
		{
			Normal,
			Bad,
			Good
		}
    }

    public List<SliderData> sliders;

    /// <summary>
    /// Awake and every public Sync method call Init, so this flag makes the later calls return at
    /// once.
    /// </summary>
    private bool _inited;

    /// <summary>
    /// Filled once in Init from the config; both stay empty when either config object is null, and
    /// GetValuePercentage then returns 0 for every parameter.
    /// </summary>
    protected readonly Dictionary<CarParameter, float> _minimumValues = new Dictionary<CarParameter, float>();
    protected readonly Dictionary<CarParameter, float> _maximumValues = new Dictionary<CarParameter, float>();
    /// <summary>
    /// Replaced completely by each Sync method before ShowParameters reads it.
    /// </summary>
    protected readonly Dictionary<CarParameter, float> _actualValues = new Dictionary<CarParameter, float>();

    /// <summary>
    /// Bar width range: 0% maps to 75 and 100% to 300, so 40% gives (300 - 75) * 0.4 + 75 = 165.
    /// </summary>
    public float minScaleX = 75;
    public float maxScaleX = 300;

    /// <summary>
    /// Seconds each scale or position tween takes.
    /// </summary>
    public float sliderChangeDuration = 0.2f;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        if (_inited)
        {
            return;
        }
        _inited = true;

        // Must run before the config is read below, since _settings is filled by injection.
        DependencyInjector.Inject(this);

		CarAttributes minValues = _settings.Config.CarAttributesMin;
		CarAttributes maxValues = _settings.Config.CarAttributesMax;

        _minimumValues.Clear();
        _maximumValues.Clear();
	    // With either bound missing only a warning is logged, leaving the tables empty.
	    if (minValues == null || maxValues == null)
	    {
		    Debug.LogWarning("NULL parameters: MIN ["+minValues+"] MAX ["+maxValues+"]");
	    }
	    else
	    {


		    _minimumValues.Add(CarParameter.Power, minValues.Power);
		    _minimumValues.Add(CarParameter.Weight, minValues.Weight);
		    _minimumValues.Add(CarParameter.Grip, minValues.Grip);
		    _minimumValues.Add(CarParameter.Durability, minValues.Durability);
		    _minimumValues.Add(CarParameter.Torque, minValues.Torque);
		    // Nitro torque is read from the bonus field, and the two time parameters are kept in
		    // milliseconds, matching the upgrade result and the Car conversion below.
		    _minimumValues.Add(CarParameter.NitroTorque, minValues.NitroTorqueBonus);
		    _minimumValues.Add(CarParameter.NitroDuration, minValues.NitroDurationInMillis);
		    _minimumValues.Add(CarParameter.ShiftTime, minValues.ShiftTimeInMillis);

		    _maximumValues.Add(CarParameter.Power, maxValues.Power);
		    _maximumValues.Add(CarParameter.Weight, maxValues.Weight);
		    _maximumValues.Add(CarParameter.Grip, maxValues.Grip);
		    _maximumValues.Add(CarParameter.Durability, maxValues.Durability);
		    _maximumValues.Add(CarParameter.Torque, maxValues.Torque);
		    _maximumValues.Add(CarParameter.NitroTorque, maxValues.NitroTorqueBonus);
		    _maximumValues.Add(CarParameter.NitroDuration, maxValues.NitroDurationInMillis);
		    _maximumValues.Add(CarParameter.ShiftTime, maxValues.ShiftTimeInMillis);
	    }
    }

    /// <summary>
    /// Shows every parameter at its configured minimum, so each bar's percentage is 0 and its width
    /// is minScaleX.
    /// </summary>
    public virtual void SyncEmpty()
    {
        Init();
        _actualValues.Clear();
        _actualValues.Add(CarParameter.Power, _minimumValues[CarParameter.Power]);
        _actualValues.Add(CarParameter.Weight, _minimumValues[CarParameter.Weight]);
        _actualValues.Add(CarParameter.Grip, _minimumValues[CarParameter.Grip]);
        _actualValues.Add(CarParameter.Durability, _minimumValues[CarParameter.Durability]);
        _actualValues.Add(CarParameter.Torque, _minimumValues[CarParameter.Torque]);
        _actualValues.Add(CarParameter.NitroTorque, _minimumValues[CarParameter.NitroTorque]);
        _actualValues.Add(CarParameter.NitroDuration, _minimumValues[CarParameter.NitroDuration]);
        _actualValues.Add(CarParameter.ShiftTime, _minimumValues[CarParameter.ShiftTime]);

        ShowParameters();
    }

    public virtual void SyncParameters(PlayerCar playerCar)
    {
        Init();

        // Uses upgraded values when the car has an active upgrade influence.
        UpgradeInfluence influence = playerCar.CalculateActiveUpgradesInfluence();
        if (influence != null)
        {
            UpgradeResult upgradeResult = influence.Apply(playerCar);

            _actualValues.Clear();
            _actualValues.Add(CarParameter.Power, upgradeResult.Power);
            _actualValues.Add(CarParameter.Weight, upgradeResult.Weight);
            _actualValues.Add(CarParameter.Grip, upgradeResult.Grip);
            _actualValues.Add(CarParameter.Durability, upgradeResult.Durability);
            _actualValues.Add(CarParameter.Torque, upgradeResult.Torque);
            _actualValues.Add(CarParameter.NitroTorque, upgradeResult.NitroTorqueBonus);
            _actualValues.Add(CarParameter.NitroDuration, upgradeResult.NitroDurationInMillis);
            _actualValues.Add(CarParameter.ShiftTime, upgradeResult.ShiftTimeInMillis);

            ShowParameters();
        }
        else
        {
            // With no influence the stock car's base values are shown through the Car overload.
            SyncParameters(playerCar.StockCar);
        }
    }

    /// <summary>
    /// Shows a car's base values; nitro torque is always 0 here and nitro duration is turned from
    /// seconds into whole milliseconds, e.g. 2.3456 s becomes 2346.
    /// </summary>
    public virtual void SyncParameters(Car car)
    {
        Init();

        _actualValues.Clear();
        _actualValues.Add(CarParameter.Power, car.Power);
        _actualValues.Add(CarParameter.Weight, car.Weight);
        _actualValues.Add(CarParameter.Grip, car.Grip);
        _actualValues.Add(CarParameter.Durability, car.Durability);
        _actualValues.Add(CarParameter.Torque, car.Torque);
        _actualValues.Add(CarParameter.NitroTorque, 0);
        _actualValues.Add(CarParameter.NitroDuration, Mathf.RoundToInt(car.NitroDurationInSeconds * 1000));
        _actualValues.Add(CarParameter.ShiftTime, car.ShiftTimeInMillis);

        ShowParameters();
    }

    /// <summary>
    /// First pass sets localized names from the key "paramName" plus the enum name; second pass
    /// writes values and bar widths.
    /// </summary>
    protected virtual void ShowParameters()
    {
        foreach (SliderData sliderData in sliders)
        {
            if(sliderData.labelName != null)
                sliderData.labelName.text = Localization.instance.Get("paramName" + sliderData.parameter);
        }

        foreach (SliderData sliderData in sliders)
        {
            // One decimal by default, e.g. 123.456 shows "123.5"; the two millisecond parameters
            // below are shown as whole numbers instead.
            string value = _actualValues[sliderData.parameter].ToString("0.0")+sliderData.namePostfix;
			if (sliderData.parameter == CarParameter.NitroDuration || sliderData.parameter == CarParameter.ShiftTime) 
                value = _actualValues[sliderData.parameter].ToString("0") + sliderData.namePostfix;
            
	        SetParameter(sliderData, value, GetValuePercentage(sliderData.parameter));
        }
    }

    /// <summary>
    /// Only the normal bar is resized here; the red and green overlays and the mark are left as
    /// they are.
    /// </summary>
    protected virtual void SetParameter(SliderData sliderData, string value, float valuePercent)
    {
        if (sliderData.labelValue != null)
        {
            sliderData.labelValue.text = value;
        }

        float scaleX = Mathf.Clamp((maxScaleX - minScaleX) * valuePercent + minScaleX, minScaleX, maxScaleX);
        ScaleSliderTo(sliderData.sliderNormal, scaleX);
    }

    /// <summary>
    /// Tweens only the x scale and keeps y and z; by default the finished tweener component is
    /// destroyed, and a custom callback takes over that duty.
    /// </summary>
    protected void ScaleSliderTo(Transform slider, float xScale, UITweener.OnFinished onFinished = null)
    {
        Vector3 sliderScale = slider.localScale;
        sliderScale.x = xScale;

		if (onFinished == null) onFinished = Destroy;
        TweenScale.Begin(slider.gameObject, sliderChangeDuration, sliderScale).onFinished = onFinished;
    }

    /// <summary>
    /// Shows the white and red bars and hides green; both tween to their widths, and once the red
    /// one finishes the mark appears, tinted red. Its x position is computed on the same 75-to-300
    /// scale as the bar widths.
    /// </summary>
    protected void ScaleSlidersWhiteRed(SliderData sliderData, float percentWhite, float percentRed, float percentMark)
    {
        sliderData.sliderNormal.gameObject.SetActive(true);
        sliderData.sliderRed.gameObject.SetActive(true);
        sliderData.sliderGreen.gameObject.SetActive(false);

        float scaleXNormal = Mathf.Clamp((maxScaleX - minScaleX) * percentWhite + minScaleX, minScaleX, maxScaleX);
        float scaleXRed = Mathf.Clamp((maxScaleX - minScaleX) * percentRed + minScaleX, minScaleX, maxScaleX);
    	float sliderMarkPosX = Mathf.Clamp((maxScaleX - minScaleX) * percentMark + minScaleX, minScaleX, maxScaleX);

        ScaleSliderTo(sliderData.sliderNormal, scaleXNormal);
        ScaleSliderTo(sliderData.sliderRed, scaleXRed, delegate(UITweener tweener)
        {
            sliderData.markObject.gameObject.SetActive(true);
            SetXPos(sliderData.markObject.gameObject, sliderMarkPosX);
            sliderData.markWidget.color = new Color(247f / 255f, 116f / 255f, 116f / 255f, 1);
            // A custom callback replaces the default Destroy, so it removes the tweener itself.
            Destroy(tweener);
        });
    }

    /// <summary>
    /// Same as the red variant, but the green overlay is shown, red is hidden and the mark is
    /// tinted green.
    /// </summary>
    protected void ScaleSlidersWhiteGreen(SliderData sliderData, float percentWhite, float percentGreen, float percentMark)
    {
        sliderData.sliderNormal.gameObject.SetActive(true);
        sliderData.sliderRed.gameObject.SetActive(false);
        sliderData.sliderGreen.gameObject.SetActive(true);

        float scaleXNormal = Mathf.Clamp((maxScaleX - minScaleX) * percentWhite + minScaleX, minScaleX, maxScaleX);
        float scaleXGreen = Mathf.Clamp((maxScaleX - minScaleX) * percentGreen + minScaleX, minScaleX, maxScaleX);
        float sliderMarkPosX = Mathf.Clamp((maxScaleX - minScaleX) * percentMark + minScaleX, minScaleX, maxScaleX);
        
        ScaleSliderTo(sliderData.sliderNormal, scaleXNormal);
        ScaleSliderTo(sliderData.sliderGreen, scaleXGreen, delegate(UITweener tweener)
        {
            sliderData.markObject.gameObject.SetActive(true);
            SetXPos(sliderData.markObject.gameObject, sliderMarkPosX);
            sliderData.markWidget.color = new Color(10f / 255f, 243f / 255f, 10f / 255f, 1);
            Destroy(tweener);
        });
    }

    /// <summary>
    /// Position counterpart of ScaleSliderTo: tweens local x only, and by default the tweener is
    /// destroyed when it finishes.
    /// </summary>
    protected void MoveSliderTo(Transform slider, float xPos, UITweener.OnFinished onFinished = null)
    {
        Vector3 sliderPosition = slider.localPosition;
        sliderPosition.x = xPos;

		if (onFinished == null) onFinished = Destroy;
        TweenPosition.Begin(slider.gameObject, sliderChangeDuration, sliderPosition).onFinished = onFinished;
    }

    /// <summary>
    /// Sets local x scale at once, without tweening.
    /// </summary>
    protected void SetXScale(GameObject o, float v)
    {
        var scale = o.transform.localScale;
        scale.x = v;
        o.transform.localScale = scale;
    }

    protected void SetXPos(GameObject o, float v)
    {
        var pos = o.transform.localPosition;
        pos.x = v;
        o.transform.localPosition = pos;
    }

    /// <summary>
    /// Returns 0 unless all three tables hold the parameter, and clamps the result to 0..1.
    /// </summary>
    protected float GetValuePercentage(CarParameter parameter)
    {
        if (_actualValues.ContainsKey(parameter)
            && _minimumValues.ContainsKey(parameter)
            && _maximumValues.ContainsKey(parameter))
        {
            return Mathf.Clamp01(GetValuePercentage(_actualValues[parameter], _minimumValues[parameter], _maximumValues[parameter]));
        }
        return 0;
    }

    /// <summary>
    /// Thin wrapper over the ToPercentClamp01 extension, with value, min and max passed in that
    /// order.
    /// </summary>
    protected float GetValuePercentage(float value, float min, float max)
    {
        return value.ToPercentClamp01(min, max);
    }
}
