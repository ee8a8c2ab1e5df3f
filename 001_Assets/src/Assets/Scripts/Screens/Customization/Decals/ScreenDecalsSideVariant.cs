/*
 * Pressing an enabled side button marks it alone as selected among the controller's side buttons,
 * then asks the controller to show that side.
 */
using System;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

// A side (LEFT, RIGHT, TOP) button of the decals screen.
public class ScreenDecalsSideVariant : MonoBehaviour
{
	public DecalView side;

	public GameObject selectedMark;

	public ScreenCustomizeDecalsController controller;

	/// <summary>
	/// Checked on every press; SetEnable keeps it and the button's disabled look in step.
	/// </summary>
	private bool _enabled = true;

	public void SetEnable(bool value)
	{
		_enabled = value;
		UIButtonAnimatedDisabler disabler = GetComponent<UIButtonAnimatedDisabler>();
		if (disabler != null)
		{
			disabler.SetEnabled(value);
		}
	}

	public void SetSelection(bool value, Action callback)
	{
		if (selectedMark != null)
		{
			selectedMark.SetActive(value);
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void OnPress(bool isPressed)
	{
		if (!isPressed || !_enabled)
		{
			return;
		}
		// When not assigned in the inspector, the controller is found up the hierarchy on the
		// first press and kept.
		if (controller == null)
		{
			controller = gameObject.GetFirstParentByType<ScreenCustomizeDecalsController>();
		}
		foreach (ScreenDecalsSideVariant variant in controller.sideSelectionButtons)
		{
			variant.SetSelection(variant == this, null);
		}
		controller.SelectSide(side);
	}
}
