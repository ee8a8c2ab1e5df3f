/*
 * Extends the car parameter sliders to compare three values for each parameter: the actual value
 * from the base class, an after value and an optional possible value. SyncParameters stores the
 * two dictionaries before running the base sync, so the overrides can read them. Each slider's
 * label shows the after value. Its bar shows the change from actual to after in green or red,
 * depending on whether the change is an improvement, and an arrow marks the possible value.
 */
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;


public class ScreenTransitionCarParametersController : ScreenCarParametersController {
    protected System.Collections.Generic.Dictionary<CarParameter, float> AfterValues = new System.Collections.Generic.Dictionary<CarParameter, float>();
    protected System.Collections.Generic.Dictionary<CarParameter, float> PossibleValues = new System.Collections.Generic.Dictionary<CarParameter, float>();

    /// <summary>
    /// The dictionaries must contain every parameter shown by a slider, or the lookups below throw
    /// KeyNotFoundException.
    /// </summary>
    public void SyncParameters(PlayerCar playerCar, System.Collections.Generic.Dictionary<CarParameter, float> parametersAfter, System.Collections.Generic.Dictionary<CarParameter, float> parametersPossible) {
        AfterValues = parametersAfter;
        PossibleValues = parametersPossible;
        SyncParameters(playerCar);
    }

	protected override void ShowParameters() {
		foreach (SliderData slider in sliders) {
			// Setting up the text labels above the sliders
			if (slider.labelName != null) {
				slider.labelName.text = Localization.instance.Get("paramName" + slider.parameter.ToString ());
			}

			// Retrieve the parameter value and suffixes and build the value string above the slider
			string format = Upgrade.GetAttributeFormat(slider.Attribute);
			string suffix = Upgrade.GetAttributeSuffix(slider.Attribute);

            // The label text uses the after value, while the percentage passed on comes from the
            // actual value.
            string paramValue = AfterValues[slider.parameter].ToString(format) + suffix;

            SetParameter(slider, paramValue, GetValuePercentage(_actualValues[slider.parameter], _minimumValues[slider.parameter], _maximumValues[slider.parameter]));
		} 
	}

    protected override void SetParameter(SliderData sliderData, string value, float valuePercent) {
        // A null PossibleValues gives a null percentage, which leaves both arrows hidden.
        SetParameter(sliderData, value, valuePercent, GetValuePercentage(AfterValues[sliderData.parameter], _minimumValues[sliderData.parameter], _maximumValues[sliderData.parameter]), PossibleValues != null ? (float?) GetValuePercentage(PossibleValues[sliderData.parameter], _minimumValues[sliderData.parameter], _maximumValues[sliderData.parameter]) : null);
    }

    private void SetParameter(SliderData sliderData, string value, float valuePercent, float valueAfterPercent, float? valuePossiblePercent) {
        sliderData.markObject.gameObject.SetActive(false);
        sliderData.arrowDown.gameObject.SetActive(false);
        sliderData.arrowUp.gameObject.SetActive(false);

        if (sliderData.labelValue != null)
        {
            sliderData.labelValue.text = value;
        }

        // On a non-inverted slider a drop is red and a rise is green; inverted sliders swap the
        // colours. For example, actual 0.6 and after 0.4 on an inverted slider draw green between
        // 0.4 and 0.6.
        if (valueAfterPercent < valuePercent) {
            if (sliderData.inverted) {
                ScaleSlidersWhiteGreen(sliderData, valueAfterPercent, valuePercent, valueAfterPercent);
            } else {
                ScaleSlidersWhiteRed(sliderData, valueAfterPercent, valuePercent, valueAfterPercent);
            }
        }
        else if (valueAfterPercent > valuePercent) {
            if (sliderData.inverted) {
                ScaleSlidersWhiteRed(sliderData, valuePercent, valueAfterPercent, valueAfterPercent);
            } else {
                ScaleSlidersWhiteGreen(sliderData, valuePercent, valueAfterPercent, valueAfterPercent);
            }
        } else {
            // With no change, only the normal bar is shown, scaled to min + (max - min) * percent.
            // With minScaleX 0, maxScaleX 200 and a percent of 0.5, it becomes 100.
            sliderData.sliderRed.gameObject.SetActive(false);
            sliderData.sliderGreen.gameObject.SetActive(false);
            sliderData.markObject.gameObject.SetActive(false);

            ScaleSliderTo(sliderData.sliderNormal, Mathf.Clamp((maxScaleX - minScaleX) * valuePercent + minScaleX, minScaleX, maxScaleX));
        }

        // The up arrow shows when the possible value is above the after value and the down arrow
        // when it is below. Equal values keep both arrows hidden from the reset at the top.
        if (valuePossiblePercent.HasValue) {
            if (valuePossiblePercent.HasValue && valuePossiblePercent.Value > valueAfterPercent) {
                sliderData.arrowDown.gameObject.SetActive(false);
                sliderData.arrowUp.gameObject.SetActive(true);
                SetXPos(sliderData.arrowUp.gameObject, 0);
                MoveSliderTo(sliderData.arrowUp, Mathf.Clamp((maxScaleX - minScaleX) * valuePossiblePercent.Value + minScaleX, minScaleX, maxScaleX));
            }
            else if (valuePossiblePercent.HasValue && valuePossiblePercent.Value < valueAfterPercent) {
                sliderData.arrowDown.gameObject.SetActive(true);
                sliderData.arrowUp.gameObject.SetActive(false);
                SetXPos(sliderData.arrowDown.gameObject, 0);
                MoveSliderTo(sliderData.arrowDown, Mathf.Clamp((maxScaleX - minScaleX) * valuePossiblePercent.Value + minScaleX, minScaleX, maxScaleX));
            }
        }
    }
}
