/*
 * Two-button popup that closes its UIScreen and only then runs the confirm or cancel callback, if
 * one is set.
 */
using System;
using UnityEngine;

public class ScreenConfirmPopupController : MonoBehaviour
{
	private UIScreen _uiScreen;

	public Action onConfirmAction;
	public Action onCancelAction;

	/// <summary>
	/// _uiScreen is only assigned here, so the press handlers need this to have run first.
	/// </summary>
	private void OnScreenActivated()
	{
		_uiScreen = GetComponent<UIScreen>();
	}

	private void OnConfirmPressed()
	{
		_uiScreen.Deactivate(delegate
		{
			if (onConfirmAction != null) onConfirmAction();
		});
	}

	private void OnCancelPressed()
	{
		_uiScreen.Deactivate(delegate
		{
			if (onCancelAction != null) onCancelAction();
		});
	}

	
}
