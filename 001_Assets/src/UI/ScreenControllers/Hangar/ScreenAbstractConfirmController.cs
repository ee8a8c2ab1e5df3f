/*
 * Drives a confirm dialog: an Init overload sets the message and button texts and stores the OK
 * and Cancel actions. Each button handler runs its stored action, if any, then closes the screen.
 */
using System;
using EVTELIX;
using UnityEngine;

public class ScreenAbstractConfirmController : UIScreenAbstractController
{
	[SerializeField]
	private UILabel labelMessage;

	[SerializeField]
	private UILabel labelOk;

	[SerializeField]
	private UILabel labelCancel;

	[SerializeField]
	private ScreenPremiumAmountLabel PremiumAmountLabel;

	private Action _onOk;

	private Action _onCancel;

	public void Init(string message, string okText, string cancelText, System.Action onOk, System.Action onCancel)
	{
		labelMessage.text = message;
		labelOk.text = okText;
		labelCancel.text = cancelText;
		_onOk = onOk;
		_onCancel = onCancel;
	}

	public void Init(string message, string okText, string cancelText, int premiumFunds, System.Action onOk, System.Action onCancel)
	{
		labelMessage.text = message;
		labelOk.text = okText;
		labelCancel.text = cancelText;
		// The premium label is optional, so screens without one still accept a funds amount.
		if (PremiumAmountLabel != null)
		{
			PremiumAmountLabel.Init(premiumFunds);
		}
		_onOk = onOk;
		_onCancel = onCancel;
	}

	private void OnOkPressed()
	{
		if (_onOk != null)
		{
			_onOk();
		}
		// The screen closes even when no action was stored, and only after the action returns.
		uiScreen.Deactivate(null);
	}

	private void OnCancelPressed()
	{
		if (_onCancel != null)
		{
			_onCancel();
		}
		uiScreen.Deactivate(null);
	}
}
