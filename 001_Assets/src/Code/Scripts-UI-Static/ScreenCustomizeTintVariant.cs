/*
 * Represents one tint swatch: Init stores the color record and the owning list and paints the
 * widget from that color, and a press hands the swatch back to the list, which moves the mark and
 * applies the tint.
 */
using UnityEngine;

public class ScreenCustomizeTintVariant : MonoBehaviour
{
	public GameObject selectedMark;
	public UIWidget tintColorWidget;
	private ScreenCustomizeTintsList _list;
	private EVTELIX.Network.Thrift.Model.CustomizationColor _customizationColor;
	
	public EVTELIX.Network.Thrift.Model.CustomizationColor customizationColor
	{
	    get { return _customizationColor; }
	}
	
	public void Init(EVTELIX.Network.Thrift.Model.CustomizationColor initTintColor, ScreenCustomizeTintsList list)
	{
		_list = list;
		_customizationColor = initTintColor;
		tintColorWidget.color = CarCustomizationData.ToColor(customizationColor.Color);
	}
	
	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			_list.VariantPressed(this);
		}
	}
}
