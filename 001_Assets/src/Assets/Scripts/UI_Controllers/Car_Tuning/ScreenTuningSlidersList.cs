/*
 * Lays out and scrolls a vertical column of car tuning sliders and separators, and keeps the gear
 * sliders' values in order. Init decides which serialized elements are shown, using the current
 * tuning's gear count, the rev limiter flag and the controller's advanced mode. ArrangeElements
 * then stacks the shown elements from a top Y that depends on the aspect ratio, and records the
 * bounds that Move tests. Two lists are shared: _activeChilds holds every shown transform in
 * serialized order for positioning, and _activeSliders holds only the shown sliders for Init,
 * Refresh and lookups. CheckGearsShifts walks outward through neighbouring gear sliders so that
 * each gear's value stays at or below the value of the gear before it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;

public class ScreenTuningSlidersList : MonoBehaviour
{
	// Dirty: listing tuning slider elements names
	public enum TuningSliderType
	{
		OverRev,
		FinalDrive,
		Gear1,
		Gear2,
		Gear3,
		Gear4,
		Gear5,
		Gear6,
		Gear7,
		Gear8,
		Gear9,
		Gear10
	}

	/// <summary>
	/// Filled by DependencyInjector.Inject in Awake and read by ArrangeElements, so Init must not
	/// run before Awake.
	/// </summary>
	[Inject]
	private AspectRatioManager _aspectRatioManager;

	/// <summary>
	/// Candidate elements in display order. An entry without a ScreenTuningSlider component counts
	/// as a separator and is always shown.
	/// </summary>
	[SerializeField]
	private Transform[] _elementsTranforms;

	private Transform _cachedTransform;

	/// <summary>
	/// Local Y of the first shown element right after arranging. Move will not shift the column
	/// down while the first element is at or below it.
	/// </summary>
	private float _minYPositionFirst;

	/// <summary>
	/// Move will not shift the column up once the last shown element has reached this Y.
	/// </summary>
	private float _maxYPositionLast;

	private bool _moving;

	private readonly List<Transform> _activeChilds = new List<Transform>();

	private readonly List<ScreenTuningSlider> _activeSliders = new List<ScreenTuningSlider>();

	/// <summary>
	/// A gear's position in this list is the gear index that is compared against the current
	/// tuning's Gears.Count, so Gear1 is 0 and Gear10 is 9.
	/// </summary>
	private static readonly List<TuningSliderType> GearsOrder = new List<TuningSliderType>
	{
		TuningSliderType.Gear1, 
		TuningSliderType.Gear2, 
		TuningSliderType.Gear3, 
		TuningSliderType.Gear4, 
		TuningSliderType.Gear5, 
		TuningSliderType.Gear6, 
		TuningSliderType.Gear7, 
		TuningSliderType.Gear8,
		TuningSliderType.Gear9,
		TuningSliderType.Gear10
	};

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	private Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
			{
				_cachedTransform = transform;
			}

			return _cachedTransform;
		}
	}

	private ScreenTuningActiveController Controller { get; set; }

	/// <summary>
	/// Hides every direct child of this transform and empties _activeChilds. _activeSliders is left
	/// as it was, so Refresh and GetActiveSlider still see the previous slider set until the next
	/// Init.
	/// </summary>
	public void Blank()
	{
		foreach (Transform child in cachedTransform)
		{
			child.gameObject.SetActive(false);
		}

		_activeChilds.Clear();

	}

	/// <summary>
	/// Move sets this to true, but nothing in this class sets it back to false; only the setter
	/// resets it.
	/// </summary>
	public bool moving
	{
		get { return _moving; }
		set { _moving = value; }
	}



	/// <summary>
	/// Sliders are activated and laid out before each one gets the controller and callback, so only
	/// the sliders that end up shown are initialised.
	/// </summary>
	public void Init(ScreenTuningActiveController controller, bool revLimiterUnlocked, Action<ScreenTuningSlider> onSliderChangedCallback)
	{
		Controller = controller;
		ReActivateSliders(TuningAndPresetsData.Instance.CurrentTuning.Gears.Count, revLimiterUnlocked, Controller.AdvancedMode);

		foreach(ScreenTuningSlider slider in _activeSliders)
		{
			slider.Init(Controller, onSliderChangedCallback);
		}
	}

	public void Refresh()
	{
		foreach (ScreenTuningSlider slider in _activeSliders)
		{
			slider.Refresh();
		}
	}

	/// <summary>
	/// Rebuilds both lists from scratch. Separators and FinalDrive are always shown, OverRev only
	/// when overRevEnabled is true, and gears only when showGears is true and their index is below
	/// gearsCount.
	/// </summary>
	private void ReActivateSliders(int gearsCount, bool overRevEnabled, bool showGears)
	{
		_activeChilds.Clear();
		_activeSliders.Clear();

		foreach (Transform childTransform in _elementsTranforms)
		{
			ScreenTuningSlider slider = childTransform.GetComponent<ScreenTuningSlider>();

			// it's a separator
			if (slider == null)
			{
				childTransform.gameObject.SetActive(true);
				_activeChilds.Add(childTransform);
			}
			else
			{
				// it's a tuning slider
				if (slider.type == TuningSliderType.OverRev)
				{
					if (overRevEnabled)
					{
						slider.gameObject.SetActive(true);
						_activeSliders.Add(slider);
						_activeChilds.Add(childTransform);
					}
					else
					{
						slider.gameObject.SetActive(false);
					}
				}
				else if (slider.type == TuningSliderType.FinalDrive)
				{
					slider.gameObject.SetActive(true);
					_activeSliders.Add(slider);
					_activeChilds.Add(childTransform);
				}
				else
				{
					if (showGears)
					{
						var gearIndex = GetGearIndex(slider.type);
						// With gearsCount 6, Gear1 to Gear6 (indices 0 to 5) are shown and Gear7
						// to Gear10 are hidden.
						if (gearIndex.HasValue && gearIndex.Value < gearsCount)
						{
							slider.gameObject.SetActive(true);
							_activeSliders.Add(slider);
							_activeChilds.Add(childTransform);
						}
						else
						{
							slider.gameObject.SetActive(false);
						}
					}
					else
					{
						slider.gameObject.SetActive(false);
					}
				}
			}
		}

		// Positions are reset after each rebuild, which also recomputes the scroll bounds for the
		// new number of sliders.
		ArrangeElements();
	}

	/// <summary>
	/// Shifts every shown element by delta along Y. Nothing moves unless more than two sliders are
	/// active.
	/// </summary>
	public void Move(float delta)
	{
		//	Хотя бы два слайдера должны быть доступны
		if (_activeSliders.Count <= 2)
		{
			return;
		}

		// The bound is tested before the shift is applied, so a single call can carry the column
		// past the bound by up to delta.
		bool canMove = (delta > 0 && _activeChilds[_activeChilds.Count - 1].localPosition.y < _maxYPositionLast) || 
						(delta < 0 && _activeChilds[0].localPosition.y > _minYPositionFirst);
		
		if (!canMove)
		{
			return;
		}

		_moving = true;
		
		Vector3 lp;
		foreach (Transform childTransform in _activeChilds)
		{
			lp = childTransform.localPosition;
			lp.y += delta;

			childTransform.localPosition = lp;
		}
	}

	/// <summary>
	/// Stacks the shown elements downward from a per-aspect-ratio top Y and keeps each element's
	/// own X. A separator does not advance Y, so the element after it gets the same Y.
	/// </summary>
	private void ArrangeElements()
	{
		Vector3 lp = Vector3.zero;
		switch (_aspectRatioManager.aspectRatio)
		{
			case AspectRatioManager.AspectRatio.Ar_16_10:
				lp.y = 320;
				break;
				
			case AspectRatioManager.AspectRatio.Ar_3_2:
				lp.y = 350;
				break;
				
			case AspectRatioManager.AspectRatio.Ar_4_3:
				lp.y = 445;
				break;
				
			case AspectRatioManager.AspectRatio.Ar_WVGA_800_480:
				lp.y = 325;
				break;
				
			case AspectRatioManager.AspectRatio.Ar_FWVGA_854_480:
				lp.y = 325;
				break;
				
			case AspectRatioManager.AspectRatio.Ar_WSVGA_1024_600:
				lp.y = 325;
				break;
				
			case AspectRatioManager.AspectRatio.Ar_WXGA_1280_800:
				lp.y = 350;
				break;

			default:
				lp.y = 280;
				break;
		}

		_minYPositionFirst = lp.y;
		
		foreach (Transform childTransform in _activeChilds)
		{
			lp.x = childTransform.localPosition.x;
			childTransform.localPosition = lp;

			// optimization to show as much sliders as possible
			// if we switch to 6dp, 100dp change to 160dp

			if (childTransform.GetComponent<ScreenTuningSlider>() != null)
			{
				// For example, with the default top of 280, three sliders sit at 280, 120 and -40.
				lp.y -= 160;
			}
		}

		// With the default top of 280 this bound is -120. With six sliders the last one sits at
		// -520, so the column can scroll up by about 400 before stopping.
		_maxYPositionLast = -_minYPositionFirst + 160;
	}

	/// <summary>
	/// Keeps gear values ordered after sliderType changes: a previous gear lower than the current
	/// one is raised to match it, and a next gear higher than the current one is lowered to match
	/// it. Each adjusted neighbour is checked again recursively, so the change spreads until a
	/// neighbour is already in order or is not active. Example: if Gear3 is set to 2.5 while Gear2
	/// is 2.0, Gear2 becomes 2.5; then Gear3 is no longer above Gear2, so the chain stops.
	/// </summary>
	public void CheckGearsShifts(TuningSliderType sliderType)
	{
	    if (!IsGear(sliderType))
	    {
	        return;
	    }

        if (Controller == null)
        {
            return;
        }

	    var tuningGearIndex = GetGearIndex(sliderType);
        if (tuningGearIndex.HasValue && 
           tuningGearIndex.Value >= 0 && 
           tuningGearIndex.Value < TuningAndPresetsData.Instance.CurrentTuning.Gears.Count)
	    {
	        var reduceGearType = GetPreviousGearType(sliderType);
	        var extendGearType = GetNextGearType(sliderType);
	        var currentSlider = GetActiveSlider(sliderType);
	        if (currentSlider)
	        {
                //  reduce
                if (reduceGearType.HasValue)
                {
                    var reduceSlider = GetActiveSlider(reduceGearType.Value);
                    // GetActiveSlider returns null for a hidden gear, so the chain stops at the
                    // first gear that is not shown.
                    if (reduceSlider != null && 
                        reduceSlider.Value < currentSlider.Value)
                    {
                        reduceSlider.SetNewValue(currentSlider.Value);

                        CheckGearsShifts(reduceGearType.Value);
                    }
                }

                //  extend
                if (extendGearType.HasValue)
                {
                    var extendSlider = GetActiveSlider(extendGearType.Value);
                    if (extendSlider != null && 
                        extendSlider.Value > currentSlider.Value)
                    {
                        extendSlider.SetNewValue(currentSlider.Value);

                        CheckGearsShifts(extendGearType.Value);
                    }
                }
	        }
        }   
	}

    public void CheckGearsShiftsAfterInput(ScreenTuningSlider slider)
    {
        CheckGearsShifts(slider.type);
    }

	/// <summary>
	/// Searches only the shown sliders, so a hidden slider type gives null.
	/// </summary>
	public ScreenTuningSlider GetActiveSlider(TuningSliderType sliderType)
	{
		foreach (var activeSlider in _activeSliders)
		{
			if (activeSlider.type == sliderType)
			{
				return activeSlider;
			}
		}

		return null;
	}

	/// <summary>
	/// OverRev and FinalDrive have no gear index. Every other slider type is in GearsOrder, so it
	/// gets its position in that list.
	/// </summary>
	public static int? GetGearIndex(TuningSliderType sliderType)
	{
		if (sliderType == TuningSliderType.FinalDrive)
		{
			return null;
		}

		if (sliderType == TuningSliderType.OverRev)
		{
			return null;
		}

		return GearsOrder.IndexOf(sliderType);
	}

	public static TuningSliderType? GetPreviousGearType(TuningSliderType sliderType)
	{
		var gearIndex = GetGearIndex(sliderType);
		if (!gearIndex.HasValue)
		{
			return null;
		}

	    // For Gear1 the index becomes -1, so the result is null. For Gear10 the next gear type is
	    // null for the same reason.
	    return TryGetGearByIndex(gearIndex.Value - 1);
	}

	public static TuningSliderType? GetNextGearType(TuningSliderType sliderType)
	{
		var gearIndex = GetGearIndex(sliderType);
		if (!gearIndex.HasValue)
		{
			return null;
		}

        return TryGetGearByIndex(gearIndex.Value + 1);
	}

    private static TuningSliderType? TryGetGearByIndex(int index)
    {
        if (index >= 0 && index < GearsOrder.Count)
        {
            return GearsOrder[index];            
        }
        else
        {
            return null;
        }
    }

    public static bool IsGear(TuningSliderType sliderType)
	{
		if (sliderType == TuningSliderType.FinalDrive)
		{
			return false;
		}

		if (sliderType == TuningSliderType.OverRev)
		{
			return false;
		}
        
	    return GearsOrder.IndexOf(sliderType) >= 0;
	}

}
