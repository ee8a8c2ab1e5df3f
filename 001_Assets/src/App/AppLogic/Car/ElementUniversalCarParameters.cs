/*
 * Shows a row of attribute bars for a car, filled either from upgrade results or from a stock
 * car's base stats, and can optionally compare the current stats with a prospective set. Every
 * public Sync overload first runs Init, which injects dependencies once and loads per-attribute
 * minimum and maximum bounds from config. Each overload then sets the shared fields
 * attributesList, upgradeResult, upgradeResultAffected and stockCar, fills the values
 * dictionaries, and calls ShowAllParameters. That method pairs slider i with attributesList[i] and
 * converts values to imperial units when needed. ShowParameter and SetParameter then pick a
 * Normal, Good or Bad state, write the labels and tween the bar widths between minScaleX and
 * maxScaleX.
 */
using System.Collections.Generic;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UpgradeResult = EVTELIX.Upgrades.UpgradeResult;
using UnityEngine;
using CarAttributes = EVTELIX.CarAttributes;
using Debug = UnityEngine.Debug;

public class ElementUniversalCarParameters : MonoBehaviour
{
	/// <summary>
	/// Filled by DependencyInjector.Inject inside Init, so it is only usable after the first Init
	/// or Sync call.
	/// </summary>
	[Inject]
	protected Settings _settings;

	/// <summary>
	/// Bar x-scale range: a value at the configured minimum maps to minScaleX, and a value at the
	/// maximum maps to maxScaleX.
	/// </summary>
	[SerializeField]
	private float minScaleX = 75f;

	[SerializeField]
	private float maxScaleX = 300f;

	/// <summary>
	/// When set, Start calls the parameterless Sync, which shows the profile's current car.
	/// </summary>
	[SerializeField]
	private bool fillOnStart;

	/// <summary>
	/// Slider i displays attributesList[i]; sliders past the end of that list are hidden by
	/// ShowAllParameters.
	/// </summary>
	[SerializeField]
	private List<ScreenCarParametersController.SliderData> sliders;

	[SerializeField]
	private float sliderChangeDuration = 0.2f;

	/// <summary>
	/// Guards Init so that injection and loading the bounds happen once per component.
	/// </summary>
	private bool inited;

	/// <summary>
	/// Ordered attributes to show. The two list-taking overloads store the caller's list itself,
	/// and Sync(Upgrade) clears and refills whatever instance is held here.
	/// </summary>
	private List<UpgradeAttribute> attributesList;

	private UpgradeResult upgradeResult;

	/// <summary>
	/// Stats after a prospective upgrade, used for comparison; null when there is nothing to
	/// compare.
	/// </summary>
	private UpgradeResult upgradeResultAffected;

	/// <summary>
	/// Set only by the Car overloads; in that case both upgrade results are null.
	/// </summary>
	private Car stockCar;

	private Dictionary<UpgradeAttribute, float> values;

	/// <summary>
	/// Comparison values per attribute. It stays empty when there is no affected result, which
	/// makes every bar Normal.
	/// </summary>
	private Dictionary<UpgradeAttribute, float> valuesAffected;

	/// <summary>
	/// Bounds keyed by attribute, in metric units. If config lacks either bound set they stay
	/// empty, and the indexer lookups in ShowAllParameters and SetParameter throw
	/// KeyNotFoundException.
	/// </summary>
	protected readonly Dictionary<UpgradeAttribute, float> MinimumValues = new Dictionary<UpgradeAttribute, float>();

	protected readonly Dictionary<UpgradeAttribute, float> MaximumValues = new Dictionary<UpgradeAttribute, float>();

	private void Start()
	{
		if (fillOnStart)
		{
			Sync();
		}
	}

	private void Init()
	{
		if (inited)
		{
			return;
		}
		// The flag is set before the null check, so a missing config is not read again on later
		// calls.
		inited = true;
		DependencyInjector.Inject(this);
		CarAttributes carAttributesMin = _settings.Config.CarAttributesMin;
		CarAttributes carAttributesMax = _settings.Config.CarAttributesMax;
		MinimumValues.Clear();
		MaximumValues.Clear();
		// Both bound sets are required; if either is null the method logs a warning and returns
		// with both dictionaries empty.
		if (carAttributesMin == null || carAttributesMax == null)
		{
			Debug.LogWarning(string.Concat("NULL parameters: MIN [", carAttributesMin, "] MAX [", carAttributesMax, "]"));
			return;
		}
		MinimumValues.Add(UpgradeAttribute.POWER, carAttributesMin.Power);
		MinimumValues.Add(UpgradeAttribute.WEIGHT, carAttributesMin.Weight);
		MinimumValues.Add(UpgradeAttribute.GRIP, carAttributesMin.Grip);
		MinimumValues.Add(UpgradeAttribute.DURABILITY, carAttributesMin.Durability);
		MinimumValues.Add(UpgradeAttribute.TORQUE, carAttributesMin.Torque);
		MinimumValues.Add(UpgradeAttribute.NITRO_TORQUE, carAttributesMin.NitroTorqueBonus);
		MinimumValues.Add(UpgradeAttribute.NITRO_DURATION, carAttributesMin.NitroDurationInMillis);
		MinimumValues.Add(UpgradeAttribute.SHIFT_TIME, carAttributesMin.ShiftTimeInMillis);
		MaximumValues.Add(UpgradeAttribute.POWER, carAttributesMax.Power);
		MaximumValues.Add(UpgradeAttribute.WEIGHT, carAttributesMax.Weight);
		MaximumValues.Add(UpgradeAttribute.GRIP, carAttributesMax.Grip);
		MaximumValues.Add(UpgradeAttribute.DURABILITY, carAttributesMax.Durability);
		MaximumValues.Add(UpgradeAttribute.TORQUE, carAttributesMax.Torque);
		MaximumValues.Add(UpgradeAttribute.NITRO_TORQUE, carAttributesMax.NitroTorqueBonus);
		MaximumValues.Add(UpgradeAttribute.NITRO_DURATION, carAttributesMax.NitroDurationInMillis);
		MaximumValues.Add(UpgradeAttribute.SHIFT_TIME, carAttributesMax.ShiftTimeInMillis);
	}

	/// <summary>
	/// Hides every slider's parent object and leaves the stored values and attributes untouched.
	/// </summary>
	public void SyncEmpty()
	{
		Init();
		for (int i = 0; i < sliders.Count; i++)
		{
			SetSliderEnabled(i, value: false);
		}
	}

	/// <summary>
	/// Falls back to the profile's current car when no car is passed. The attributes come from each
	/// slider's serialized Attribute, so every slider keeps its configured attribute. The affected
	/// result is cleared, so there is no comparison.
	/// </summary>
	public void Sync(PlayerCar playerCar = null)
	{
		Init();
		if (playerCar == null)
		{
			playerCar = _settings.Profile.PlayerCars.CurrentCar;
		}
		attributesList = new List<UpgradeAttribute>();
		foreach (ScreenCarParametersController.SliderData slider in sliders)
		{
			attributesList.Add(slider.Attribute);
		}
		upgradeResult = playerCar.GetActiveUpgradesResult();
		upgradeResultAffected = null;
		stockCar = null;
		FillValuesFromUpgradeResults();
		ShowAllParameters();
	}

	/// <summary>
	/// Shows a stock car's base stats, using the same slider-order attribute list as the PlayerCar
	/// overload.
	/// </summary>
	public void Sync(Car car)
	{
		Init();
		attributesList = new List<UpgradeAttribute>();
		foreach (ScreenCarParametersController.SliderData slider in sliders)
		{
			attributesList.Add(slider.Attribute);
		}
		upgradeResult = null;
		upgradeResultAffected = null;
		stockCar = car;
		FillValuesFromStockCar();
		ShowAllParameters();
	}

	/// <summary>
	/// Caller supplies the attributes and results; a comparison appears only when
	/// upgradeResultAffected is given.
	/// </summary>
	public void Sync(List<UpgradeAttribute> attributesList, UpgradeResult upgradeResult, UpgradeResult upgradeResultAffected = null)
	{
		Init();
		this.attributesList = attributesList;
		this.upgradeResult = upgradeResult;
		this.upgradeResultAffected = upgradeResultAffected;
		stockCar = null;
		FillValuesFromUpgradeResults();
		ShowAllParameters();
	}

	public void Sync(List<UpgradeAttribute> attributesList, Car stockCar)
	{
		Init();
		this.attributesList = attributesList;
		upgradeResult = null;
		upgradeResultAffected = null;
		this.stockCar = stockCar;
		FillValuesFromStockCar();
		ShowAllParameters();
	}

	/// <summary>
	/// Starts with the attributes the upgrade affects. If there are none and the upgrade is a stock
	/// upgrade, it uses a per-category default set. If the list is still empty, it uses the
	/// attributes that differ between the two results.
	/// </summary>
	public void Sync(global::EVTELIX.Upgrade upgrade)
	{
		Init();
		List<global::EVTELIX.Upgrade.UpgradeParameter> cleanAffections = upgrade.GetCleanAffections();
		if (attributesList == null)
		{
			attributesList = new List<UpgradeAttribute>();
		}
		else
		{
			attributesList.Clear();
		}
		foreach (global::EVTELIX.Upgrade.UpgradeParameter item in cleanAffections)
		{
			attributesList.Add(item.Attribute);
		}
		// Example: a stock TIRES upgrade with no affections shows DURABILITY and GRIP, in that
		// order.
		if (attributesList.Count == 0 && upgrade.IsStockUpgrade())
		{
			switch (upgrade.Category)
			{
			case UpgradeCategory.ENGINE:
				attributesList.Add(UpgradeAttribute.POWER);
				attributesList.Add(UpgradeAttribute.TORQUE);
				attributesList.Add(UpgradeAttribute.DURABILITY);
				break;
			case UpgradeCategory.FORCED_INDUCTION:
				attributesList.Add(UpgradeAttribute.POWER);
				attributesList.Add(UpgradeAttribute.TORQUE);
				attributesList.Add(UpgradeAttribute.DURABILITY);
				break;
			case UpgradeCategory.DRIVETRAIN:
				attributesList.Add(UpgradeAttribute.DURABILITY);
				attributesList.Add(UpgradeAttribute.SHIFT_TIME);
				break;
			case UpgradeCategory.INTAKE:
				attributesList.Add(UpgradeAttribute.POWER);
				attributesList.Add(UpgradeAttribute.DURABILITY);
				break;
			case UpgradeCategory.TIRES:
				attributesList.Add(UpgradeAttribute.DURABILITY);
				attributesList.Add(UpgradeAttribute.GRIP);
				break;
			case UpgradeCategory.WEIGHT:
				attributesList.Add(UpgradeAttribute.WEIGHT);
				break;
			case UpgradeCategory.NITRO:
				attributesList.Add(UpgradeAttribute.NITRO_DURATION);
				attributesList.Add(UpgradeAttribute.NITRO_TORQUE);
				attributesList.Add(UpgradeAttribute.DURABILITY);
				break;
			}
		}
		upgradeResult = upgrade.PlayerCar.GetActiveUpgradesResult();
		// An installed upgrade is already included in the active result, so no comparison is made
		// and the bars stay Normal.
		upgradeResultAffected = (upgrade.IsInstalled() ? null : upgrade.GetUpgradedResult());
		if (attributesList.Count == 0)
		{
			// Replaces the list instance with the one returned by GetDiffAttributes;
			// upgradeResultAffected may be null here.
			attributesList = upgradeResult.GetDiffAttributes(upgradeResultAffected);
		}
		stockCar = null;
		FillValuesFromUpgradeResults();
		ShowAllParameters();
	}

	/// <summary>
	/// Reads each listed attribute from upgradeResult, and from upgradeResultAffected when one is
	/// present. A duplicate attribute in the list makes Dictionary.Add throw ArgumentException.
	/// </summary>
	private void FillValuesFromUpgradeResults()
	{
		values = new Dictionary<UpgradeAttribute, float>();
		valuesAffected = new Dictionary<UpgradeAttribute, float>();
		foreach (UpgradeAttribute attributes in attributesList)
		{
			switch (attributes)
			{
			case UpgradeAttribute.DURABILITY:
				values.Add(attributes, upgradeResult.Durability);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.Durability);
				}
				break;
			case UpgradeAttribute.GRIP:
				values.Add(attributes, upgradeResult.Grip);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.Grip);
				}
				break;
			case UpgradeAttribute.NITRO_DURATION:
				values.Add(attributes, upgradeResult.NitroDurationInMillis);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.NitroDurationInMillis);
				}
				break;
			case UpgradeAttribute.NITRO_TORQUE:
				values.Add(attributes, upgradeResult.NitroTorqueBonus);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.NitroTorqueBonus);
				}
				break;
			case UpgradeAttribute.POWER:
				values.Add(attributes, upgradeResult.Power);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.Power);
				}
				break;
			case UpgradeAttribute.SHIFT_TIME:
				values.Add(attributes, upgradeResult.ShiftTimeInMillis);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.ShiftTimeInMillis);
				}
				break;
			case UpgradeAttribute.TORQUE:
				values.Add(attributes, upgradeResult.Torque);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.Torque);
				}
				break;
			case UpgradeAttribute.WEIGHT:
				values.Add(attributes, upgradeResult.Weight);
				if (upgradeResultAffected != null)
				{
					valuesAffected.Add(attributes, upgradeResultAffected.Weight);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Reads base stats from stockCar only. valuesAffected stays empty, so a stock car never shows
	/// a comparison.
	/// </summary>
	private void FillValuesFromStockCar()
	{
		values = new Dictionary<UpgradeAttribute, float>();
		valuesAffected = new Dictionary<UpgradeAttribute, float>();
		foreach (UpgradeAttribute attributes in attributesList)
		{
			switch (attributes)
			{
			case UpgradeAttribute.DURABILITY:
				values.Add(attributes, stockCar.Durability);
				break;
			case UpgradeAttribute.GRIP:
				values.Add(attributes, stockCar.Grip);
				break;
			case UpgradeAttribute.NITRO_DURATION:
				values.Add(attributes, stockCar.NitroDurationInMillis);
				break;
			case UpgradeAttribute.NITRO_TORQUE:
				// NITRO_TORQUE is not read from the car; the configured minimum is used instead,
				// which puts that bar at minScaleX.
				values.Add(attributes, MinimumValues[attributes]);
				break;
			case UpgradeAttribute.POWER:
				values.Add(attributes, stockCar.Power);
				break;
			case UpgradeAttribute.SHIFT_TIME:
				values.Add(attributes, stockCar.ShiftTimeInMillis);
				break;
			case UpgradeAttribute.TORQUE:
				values.Add(attributes, stockCar.Torque);
				break;
			case UpgradeAttribute.WEIGHT:
				values.Add(attributes, stockCar.Weight);
				break;
			}
		}
	}

	private void ShowAllParameters()
	{
		// Sliders are walked by index. Attributes beyond the slider count are never shown, and
		// sliders beyond the attribute count are disabled.
		for (int i = 0; i < sliders.Count; i++)
		{
			if (i >= attributesList.Count)
			{
				SetSliderEnabled(i, value: false);
				continue;
			}
			SetSliderEnabled(i, value: true);
			UpgradeAttribute key = attributesList[i];
			// An attribute with no stored value falls back to its configured minimum before unit
			// conversion.
			float num = (values.ContainsKey(key) ? values[key] : MinimumValues[key]);
			float? num2 = ((!valuesAffected.ContainsKey(key)) ? ((float?)null) : new float?(valuesAffected[key]));
			// Same conversions as ToDisplayUnits. GRIP, DURABILITY, SHIFT_TIME and NITRO_DURATION
			// pass through unchanged.
			switch (key)
			{
			case UpgradeAttribute.POWER:
				num = (Options.IsMetric ? num : CarCalculator.KWtoHP(num));
				if (num2.HasValue)
				{
					num2 = (Options.IsMetric ? num2 : new float?(CarCalculator.KWtoHP(num2.Value)));
				}
				break;
			case UpgradeAttribute.WEIGHT:
				num = (Options.IsMetric ? num : CarCalculator.KGtoLBS(num));
				if (num2.HasValue)
				{
					num2 = (Options.IsMetric ? num2 : new float?(CarCalculator.KGtoLBS(num2.Value)));
				}
				break;
			case UpgradeAttribute.NITRO_TORQUE:
			case UpgradeAttribute.TORQUE:
				num = (Options.IsMetric ? num : CarCalculator.NMtoLBFT(num));
				if (num2.HasValue)
				{
					num2 = (Options.IsMetric ? num2 : new float?(CarCalculator.NMtoLBFT(num2.Value)));
				}
				break;
			}
			ShowParameter(i, key, num, num2);
		}
	}

	/// <summary>
	/// Returns quietly for an index with no slider. It overwrites the slider's Attribute so that
	/// SetParameter's labels and bound lookups follow the attribute being shown.
	/// </summary>
	private void ShowParameter(int index, UpgradeAttribute attribute, float value, float? valueMod)
	{
		ScreenCarParametersController.SliderData sliderData = ((index < sliders.Count) ? sliders[index] : null);
		if (sliderData == null)
		{
			return;
		}
		sliderData.Attribute = attribute;
		// For an inverted attribute a higher value counts as worse. Example: value 100 and
		// valueMod 120 gives Good for a normal attribute and Bad for an inverted one.
		bool flag = global::EVTELIX.Upgrade.IsAttributeInverted(sliderData.Attribute);
		ScreenCarParametersController.SliderData.ColorAffectionType affectionType = ScreenCarParametersController.SliderData.ColorAffectionType.Normal;
		if (valueMod.HasValue && valueMod.Value > value)
		{
			affectionType = (flag ? ScreenCarParametersController.SliderData.ColorAffectionType.Bad : ScreenCarParametersController.SliderData.ColorAffectionType.Good);
		}
		else if (valueMod.HasValue && valueMod.Value < value)
		{
			affectionType = (flag ? ScreenCarParametersController.SliderData.ColorAffectionType.Good : ScreenCarParametersController.SliderData.ColorAffectionType.Bad);
		}
		if (valueMod.HasValue)
		{
			// The value label shows the new value. The normal bar spans to the smaller value and
			// the colored bar to the larger one. In the example above this gives min 100, max 120
			// and affection +20.
			SetParameter(sliderData, affectionType, valueMod.Value, Mathf.Min(value, valueMod.Value), Mathf.Max(value, valueMod.Value), valueMod.Value - value);
		}
		else
		{
			SetParameter(sliderData, affectionType, value);
		}
	}

	/// <summary>
	/// valueMin, valueMax and affection default to 0 when there is no comparison; only the Good and
	/// Bad branches use the first two.
	/// </summary>
	private void SetParameter(ScreenCarParametersController.SliderData sliderData, ScreenCarParametersController.SliderData.ColorAffectionType affectionType, float value, float valueMin = 0f, float valueMax = 0f, float affection = 0f)
	{
		Color color = Color.white;
		if (affectionType == ScreenCarParametersController.SliderData.ColorAffectionType.Good)
		{
			color = Color.green;
		}
		else if (affectionType == ScreenCarParametersController.SliderData.ColorAffectionType.Bad)
		{
			color = Color.red;
		}
		if (sliderData.labelName != null)
		{
			// The localization key is "UpgradeParam_" followed by the enum name of the attribute.
			sliderData.labelName.text = Localization.instance.Get("UpgradeParam_" + sliderData.Attribute);
		}
		if (sliderData.labelValue != null)
		{
			sliderData.labelValue.text = value.ToString(global::EVTELIX.Upgrade.GetAttributeFormat(sliderData.Attribute)) + global::EVTELIX.Upgrade.GetAttributeSuffix(sliderData.Attribute);
			sliderData.labelValue.color = Color.black;
			sliderData.labelValue.effectColor = Color.white;
		}
		// The delta label and arrow appear only when both widgets exist and the affection is
		// nonzero; otherwise any existing widget is hidden.
		if (sliderData.affectionLabel != null && sliderData.arrowWidget != null && !MathfUtils.IsZero(affection))
		{
			sliderData.affectionLabel.gameObject.SetActive(true);
			sliderData.arrowWidget.gameObject.SetActive(true);
			string attributeFormat = global::EVTELIX.Upgrade.GetAttributeFormat(sliderData.Attribute);
			string attributeSuffix = global::EVTELIX.Upgrade.GetAttributeSuffix(sliderData.Attribute);
			sliderData.affectionLabel.text = ((affection > 0f) ? "+" : string.Empty) + affection.ToString(attributeFormat) + attributeSuffix;
			sliderData.affectionLabel.color = Color.white;
			sliderData.affectionLabel.effectColor = Color.black;
			Vector3 localScale = sliderData.arrowWidget.transform.localScale;
			// A positive affection forces y positive and anything else forces it negative, which
			// flips the arrow. Using Abs keeps repeated calls from toggling it back.
			localScale.y = ((!(affection > 0f)) ? (0f - Mathf.Abs(localScale.y)) : Mathf.Abs(localScale.y));
			sliderData.arrowWidget.transform.localScale = localScale;
			sliderData.arrowWidget.color = color;
		}
		else
		{
			if (sliderData.affectionLabel != null)
			{
				sliderData.affectionLabel.gameObject.SetActive(false);
			}
			if (sliderData.arrowWidget != null)
			{
				sliderData.arrowWidget.gameObject.SetActive(false);
			}
		}
		// The bounds are converted to the same units as the values, which ShowAllParameters
		// already converted. Without this, imperial values would be measured against metric
		// bounds.
		float displayMin = ToDisplayUnits(sliderData.Attribute, MinimumValues[sliderData.Attribute]);
		float displayMax = ToDisplayUnits(sliderData.Attribute, MaximumValues[sliderData.Attribute]);
		float valuePercentage = GetValuePercentage(value, displayMin, displayMax);
		// Example with the defaults 75 and 300: a value halfway between the bounds gives 0.5 * 225
		// + 75 = 187.5.
		float xScale = Mathf.Clamp((maxScaleX - minScaleX) * valuePercentage + minScaleX, minScaleX, maxScaleX);
		float valuePercentage2 = GetValuePercentage(valueMin, displayMin, displayMax);
		float xScale2 = Mathf.Clamp((maxScaleX - minScaleX) * valuePercentage2 + minScaleX, minScaleX, maxScaleX);
		float valuePercentage3 = GetValuePercentage(valueMax, displayMin, displayMax);
		float xScale3 = Mathf.Clamp((maxScaleX - minScaleX) * valuePercentage3 + minScaleX, minScaleX, maxScaleX);
		// sliderNormal is used without a null check, while the red and green bars are optional. In
		// Bad and Good the colored bar is drawn to the larger value behind the normal bar, so only
		// the difference shows in color.
		switch (affectionType)
		{
		case ScreenCarParametersController.SliderData.ColorAffectionType.Normal:
			sliderData.sliderNormal.gameObject.SetActive(true);
			if (sliderData.sliderRed != null)
			{
				sliderData.sliderRed.gameObject.SetActive(false);
			}
			if (sliderData.sliderGreen != null)
			{
				sliderData.sliderGreen.gameObject.SetActive(false);
			}
			ScaleSliderTo(sliderData.sliderNormal, xScale);
			break;
		case ScreenCarParametersController.SliderData.ColorAffectionType.Bad:
			sliderData.sliderNormal.gameObject.SetActive(true);
			if (sliderData.sliderRed != null)
			{
				sliderData.sliderRed.gameObject.SetActive(true);
			}
			if (sliderData.sliderGreen != null)
			{
				sliderData.sliderGreen.gameObject.SetActive(false);
			}
			ScaleSliderTo(sliderData.sliderNormal, xScale2);
			if (sliderData.sliderRed != null)
			{
				ScaleSliderTo(sliderData.sliderRed, xScale3);
			}
			break;
		case ScreenCarParametersController.SliderData.ColorAffectionType.Good:
			sliderData.sliderNormal.gameObject.SetActive(true);
			if (sliderData.sliderRed != null)
			{
				sliderData.sliderRed.gameObject.SetActive(false);
			}
			if (sliderData.sliderGreen != null)
			{
				sliderData.sliderGreen.gameObject.SetActive(true);
			}
			ScaleSliderTo(sliderData.sliderNormal, xScale2);
			if (sliderData.sliderGreen != null)
			{
				ScaleSliderTo(sliderData.sliderGreen, xScale3);
			}
			break;
		}
	}

	/// <summary>
	/// Tweens only the x scale and keeps the current y and z. The tween component is destroyed when
	/// it finishes, after any supplied callback runs; every caller here passes no callback.
	/// </summary>
	private void ScaleSliderTo(Transform slider, float xScale, UITweener.OnFinished onFinished = null)
	{
		Vector3 localScale = slider.localScale;
		localScale.x = xScale;
		if (onFinished == null)
		{
			TweenScale.Begin(slider.gameObject, sliderChangeDuration, localScale).onFinished = Object.Destroy;
			return;
		}
		TweenScale.Begin(slider.gameObject, sliderChangeDuration, localScale).onFinished = delegate(UITweener tweener)
		{
			onFinished(tweener);
			Object.Destroy(tweener);
		};
	}

	private float GetValuePercentage(float value, float min, float max)
	{
		// Gives where value sits between min and max as a fraction, via
		// MathfUtils.ToPercentClamp01.
		return MathfUtils.ToPercentClamp01(value, min, max);
	}

	/// <summary>
	/// Converts a metric value for display when the metric option is off, for power, weight and
	/// both torques; all other attributes are returned unchanged.
	/// </summary>
	private float ToDisplayUnits(UpgradeAttribute attribute, float value)
	{
		if (Options.IsMetric)
		{
			return value;
		}
		switch (attribute)
		{
		case UpgradeAttribute.POWER:
			return CarCalculator.KWtoHP(value);
		case UpgradeAttribute.WEIGHT:
			return CarCalculator.KGtoLBS(value);
		case UpgradeAttribute.NITRO_TORQUE:
		case UpgradeAttribute.TORQUE:
			return CarCalculator.NMtoLBFT(value);
		}
		return value;
	}

	/// <summary>
	/// Toggles the parent object of the slider's normal bar. Indexes outside the slider list are
	/// ignored.
	/// </summary>
	private void SetSliderEnabled(int index, bool value)
	{
		if (index >= 0 && index < sliders.Count)
		{
			sliders[index].sliderNormal.transform.parent.gameObject.SetActive(value);
		}
	}
}
