/*
 * Drives a hue, saturation and brightness picker built from three sliders. UpdateSliders converts
 * a color to HSB and springs each slider thumb to its new place. OnSliderChange, reached when a
 * slider value changes, recolors the indicators and the background material. It then notifies the
 * events receiver, except while a thumb is being moved by that spring animation.
 */
using UnityEngine;

public class ColorPicker : MonoBehaviour
{
	public GameObject eventsReciever;

	public UITexture background;

	public UISlider hueSlider;

	public UISlider saturationSlider;

	public UISlider brightnessSlider;

	public UISprite hueIndicator;

	public UISprite saturationIndicator;

	public UISprite brightnessIndicator;

	private HSBColor _updateColor = new HSBColor(1f, 1f, 1f);

	/// <summary>
	/// Cleared by SpringToValue so OnSliderChange does not report programmatic slider changes as
	/// user color choices; the spring's finish callback sets it back to true.
	/// </summary>
	private bool settingCarColor = true;

	public void UpdateSliders(Color color)
	{
		HSBColor hsbcolor = new HSBColor(color);
		this.SpringToValue(this.hueSlider, hsbcolor.h);
		this.SpringToValue(this.saturationSlider, hsbcolor.s);
		this.SpringToValue(this.brightnessSlider, hsbcolor.b);
	}

	private void SpringToValue(UISlider slider, float value)
	{
		this.settingCarColor = false;
		// Saves the old thumb place, lets the slider value and the arc adjustment compute the
		// target place, then restores the thumb so SpringPosition animates from old to new.
		Vector3 localPosition = slider.thumb.localPosition;
		slider.sliderValue = value;
		slider.thumb.GetComponent<ColorPickerThumb>().AdjustHorizontally();
		Vector3 localPosition2 = slider.thumb.localPosition;
		slider.thumb.localPosition = localPosition;
		SpringPosition.Begin(slider.thumb.gameObject, localPosition2, 13f).onFinished = delegate(SpringPosition spring)
		{
			this.settingCarColor = true;
		};
	}

	private void OnSliderChange()
	{
		// The hue indicator and _HueColor use full saturation and brightness. Saturation is added
		// next and brightness last, so each indicator shows the color built up to its own slider.
		this._updateColor.h = this.hueSlider.sliderValue;
		this._updateColor.s = 1f;
		this._updateColor.b = 1f;
		this.hueIndicator.color = this._updateColor.ToColor();
		this.background.material.SetColor("_HueColor", this.hueIndicator.color);
		this._updateColor.s = this.saturationSlider.sliderValue;
		this.saturationIndicator.color = this._updateColor.ToColor();
		this.background.material.SetColor("_SaturationColor", this.saturationIndicator.color);
		this._updateColor.b = this.brightnessSlider.sliderValue;
		this.brightnessIndicator.color = this._updateColor.ToColor();
		if (this.settingCarColor && this.eventsReciever != null)
		{
			this.eventsReciever.SendMessage("OnColorPickerSetColor");
		}
	}
}
