/*
 * Popup for renaming the player's current car. On activation it pre-fills the input with the car's
 * custom name, or the model name if there is none. Confirm closes without a request when the text
 * is unchanged, checks the length and the allowed-character pattern, and otherwise sends the
 * rename, closing the popup when the request returns.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenOwnedCarRenameController : MonoBehaviour
{
	[Inject]
	private EVTELIX.Settings _settings;
	[Inject]
	private PurchaseManager _purchaseManager;

	private UIScreen _uiScreen;
	public UILabel inputLabel;

	string _startName;

	/// <summary>
	/// Set once a rename request is sent, so further presses return early instead of sending
	/// duplicates.
	/// </summary>
	bool _blocked = false;

	void OnScreenActivated()
	{
		DependencyInjector.Inject(this);

		_uiScreen = GetComponent<UIScreen>();
		_startName = string.IsNullOrEmpty(_settings.Profile.PlayerCars.CurrentCar.Name) ? _settings.Profile.PlayerCars.CurrentCar.ModelName : _settings.Profile.PlayerCars.CurrentCar.Name;
		inputLabel.text = _startName;
	}

	private void OnCancelPressed()
	{
		_uiScreen.Deactivate();
	}

	private void OnConfirmPressed()
	{
		if (_blocked)
			return;

		if (inputLabel.text.Equals(_startName))
		{
			_uiScreen.Deactivate();
			return;
		}

		// The length is checked before the pattern: "AB" gets the length alert, while 3 to 30
		// characters inclusive pass on to the regex.
		if (inputLabel.text.Length >= 3 && inputLabel.text.Length <= 30)
		{
			if (Regex.IsMatch(inputLabel.text, networkConstants.PATTERN_PLAYER_CAR_NAME, RegexOptions.Singleline))
			{
				// The same close handler is used for success and failure, so the popup closes
				// whichever way the request ends.
				_blocked = true;
				// Meant to be ok because server should not fail to return current player car on click_car_name
				_purchaseManager.RenameCar(inputLabel.text, OnCancelPressed, OnCancelPressed);
			}
			else
				UIScreenStaticManager.Alert(Localization.instance.Get("labelCarNameInvalidCharacters"));
		}
		else
			UIScreenStaticManager.Alert(Localization.instance.Get("labelCarNameInvalidLength"));
	}
}
