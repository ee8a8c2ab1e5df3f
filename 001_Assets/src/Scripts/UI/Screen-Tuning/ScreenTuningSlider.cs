/*
 * One tuning slider row. It reads the current, previous, minimum and maximum values for its type
 * from TuningAndPresetsData, clamps the value and shows it as a knob position, a fill bar and an
 * input label, and marks the previous value when the two differ. Changes come from dragging
 * (UpdateValueFromPos), typed input (OnSubmit) or SetNewValue, and each path reports through the
 * callback given to Init. Vertical drags past a threshold are passed to the parent
 * ScreenTuningSlidersList through Move.
 */
using UnityEngine;

public class ScreenTuningSlider : MonoBehaviour
{
    private ScreenTuningSlidersList _list;
    /// <summary>
    /// Found on the parent transform on first use.
    /// </summary>
    public ScreenTuningSlidersList list
    {
        get
        {
            if (_list == null)
            {
                _list = ((Transform)this.transform.parent).GetComponent<ScreenTuningSlidersList>();
            }
            return _list;
        }
    }

    public float Value { get; private set; }
    public float ValuePrevious { get; private set; }

    public float sliderMinX;
    public float sliderMaxX;

    public ScreenTuningSlidersList.TuningSliderType type = ScreenTuningSlidersList.TuningSliderType.FinalDrive;
    [SerializeField]
    private string format = "0.000";

    [SerializeField]
    private UIInput labelSliderInput;

    [SerializeField]
    private Transform sliderTransform;
    [SerializeField]
    private Transform sliderFillTransform;
    private Vector3 _sliderFillScale;
    [SerializeField]
    private Transform sliderOldValueTransform;
    [SerializeField]
    private UILabel labelSliderOldValue;

    private float _min;
    private float _max;

    private Transform _cachedTransform;
    public Transform cachedTransform
    {
        get
        {
            if (_cachedTransform == null)
            {
                _cachedTransform = base.transform;
            }
            return _cachedTransform;
        }
    }

    private System.Action<ScreenTuningSlider> _onSliderChangedCallback;

    /// <summary>
    /// Must run before the other methods: it sets _min and _max, which ValueToPosition divides by,
    /// and it caches the fill's original scale, whose y and z stay fixed.
    /// </summary>
    public void Init(ScreenTuningActiveController controller, System.Action<ScreenTuningSlider> onSliderChangedCallback)
    {
        _onSliderChangedCallback = onSliderChangedCallback;
        _sliderFillScale = sliderFillTransform.localScale;

        Value = TuningAndPresetsData.Instance.GetActiveTuningCurrentValue(type);
        ValuePrevious = TuningAndPresetsData.Instance.GetActiveTuningPreviousValue(type);
        _min = TuningAndPresetsData.Instance.GetMinimumValue(type);
        _max = TuningAndPresetsData.Instance.GetMaximumValue(type);

        UpdateSliderValue(Value);
    }

    /// <summary>
    /// Rereads the active value, for example after a preset has been loaded, and reports it as a
    /// change.
    /// </summary>
    public void Refresh()
    {
        SetNewValue(TuningAndPresetsData.Instance.GetActiveTuningCurrentValue(type));
    }

    public void SetNewValue(float value)
    {
        UpdateSliderValue(value);

        if (_onSliderChangedCallback != null)
        {
            _onSliderChangedCallback(this);
        }
    }

    void UpdateSliderValue(float value)
    {
        // For example, with a minimum of 2.5 and a maximum of 4.5, an input of 5 becomes 4.5.
        Value = Mathf.Clamp(value, _min, _max);

        sliderTransform.localPosition = ValueToPosition(Value);

        // The fill's x scale follows the knob's x plus 100.
        _sliderFillScale.x = sliderTransform.localPosition.x + 100f;
        sliderFillTransform.localScale = _sliderFillScale;

        labelSliderInput.text = Value.ToString(format);

        UpdateSliderValuePrevious();
    }

    void UpdateSliderValuePrevious()
    {
        // The old-value marker is shown only when MathfUtils.Equal finds Value and ValuePrevious
        // different.
        sliderOldValueTransform.gameObject.SetActive(!MathfUtils.Equal(Value, ValuePrevious));

        if (!sliderOldValueTransform.gameObject.activeSelf)
        {
            return;
        }

        sliderOldValueTransform.localPosition = ValueToPosition(ValuePrevious);
        labelSliderOldValue.text = ValuePrevious.ToString(format);
    }

    public void UpdateValueFromPos()
    {
        // This is the inverse of ValueToPosition. For example, with sliderMinX 0, sliderMaxX 200,
        // the knob at 50, a minimum of 2 and a maximum of 6, the factor is 0.25 and the value is
        // 3.
        float factor = (sliderTransform.localPosition.x - sliderMinX) / (sliderMaxX - sliderMinX);
        Value = _min + factor * (_max - _min);
        UpdateSliderValue(Value);

        // Gear sliders ask the list to check the shifts between gears after the move.
        if (ScreenTuningSlidersList.IsGear(type))
        {
            list.CheckGearsShifts(type);
        }

        if (_onSliderChangedCallback != null)
        {
            _onSliderChangedCallback(this);
        }
    }

    Vector3 ValueToPosition(float v)
    {
        Vector3 result = Vector3.zero;
        float k = (v - _min) / (_max - _min);
        result.x = sliderMinX + ((sliderMaxX - sliderMinX) * k);
        return result;
    }

    public void OnSubmit(string text)
    {
        float input;
        // Unparsable text keeps the current Value; TryParse follows the current culture's number
        // format.
        if (!float.TryParse(text, out input))
        {
            input = float.NaN;
        }
        UpdateSliderValue(float.IsNaN(input) ? Value : input);

        if (ScreenTuningSlidersList.IsGear(type))
        {
            // Gear sliders let the list check the shifts after typed input, passing this slider.
            list.CheckGearsShiftsAfterInput(this);
        }

        if (_onSliderChangedCallback != null)
        {
            _onSliderChangedCallback(this);
        }
    }

    bool _pressed = false;
    private float _treshold;
    /// <summary>
    /// A press starts a fresh drag threshold, and a release clears the list's moving flag.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _pressed = true;
            _treshold = 0f;
        }
        else
        {
            _pressed = false;
            list.moving = false;
        }
    }

    private const float MaxTreshold = 10f;

    void OnDrag(Vector2 delta)
    {
        if (!_pressed)
        {
            return;
        }

        // Vertical movement accumulates until it reaches 10, where it is capped, so every later
        // drag event during the same press goes straight to list.Move.
        _treshold += Mathf.Abs(delta.y);

        if (_treshold >= MaxTreshold)
        {
            _treshold = MaxTreshold;

            list.Move(delta.y);
        }
    }
}
