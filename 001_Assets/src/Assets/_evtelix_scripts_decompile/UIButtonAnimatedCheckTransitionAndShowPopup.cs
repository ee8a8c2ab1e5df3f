/*
 * Animated popup button that opens its popup only when the current car's transition is available,
 * and shows an alert otherwise.
 */
using EVTELIX;
using UnityEngine;

public class UIButtonAnimatedCheckTransitionAndShowPopup : UIButtonAnimatedShowPopup
{
    [Inject]
    private Settings _settings;

	[Inject]
	private TransitionHelper transitionHelper;

    private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	private void OnPressAnimated()
	{
		if (!string.IsNullOrEmpty(this.popupName))
		{
			// Does nothing when the popup is already visible and checkIfAlreadyShown is set. The
			// transition check runs before the loading screen, so a refused press never shows it.
			if (this.checkIfAlreadyShown && UIScreenStaticManager.IsScreenVisible(this.popupName))
			{
				return;
			}
			if (!this.transitionHelper.IsTransitionAvailable(this._settings.Profile.PlayerCars.CurrentCar))
			{
				UIScreenStaticManager.Alert(Localization.instance.Get("errorLabelTransitionNotAvailable"));
				return;
			}
			if (this.showLoadingScreen)
			{
				UIScreenStaticManager.ShowLoadingScreen(null);
			}
			UIScreenStaticManager.InstantiateScreen(this.popupName);
		}
	}
}
