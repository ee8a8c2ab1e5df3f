/*
 * One selectable stock paint swatch: Init colors it and shows the finish icon named after its
 * FinishType, and a press reports the swatch to the owning list, which handles selection.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenStockPaintVariant : MonoBehaviour
{
	public GameObject selectedMark;

	public UIWidget stockPaintColorWidget;

	ScreenStockPaintsList _list;

	public Transform materialIcons;

	CustomizationColor _customizationColor;
	public CustomizationColor customizationColor
	{
		get
		{
			return _customizationColor;
		}
	}

	public void Init(CustomizationColor initStockPaintVariant, ScreenStockPaintsList list)
	{
		_list = list;

		_customizationColor = initStockPaintVariant;

		stockPaintColorWidget.color = CarCustomizationData.ToColor(customizationColor.Color);

		foreach (Transform t in materialIcons)
		{
			if (!t.name.Equals("icon-glow"))
			{
				t.gameObject.SetActive(t.name.Equals(customizationColor.FinishType.ToString()));
			}
		}
	}

	/// <summary>
	/// Reacts on press down only, not on release.
	/// </summary>
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			_list.VariantPressed(this);
		}
	}
}
