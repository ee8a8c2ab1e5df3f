/*
 * Controls the main map screen. On activation every listed button's animation start is hooked to
 * record that button's name, and any pending clan race result is shown once. Each press handler
 * compares the recorded name with its own button name, so it navigates only when its own button
 * started the animation.
 */
using UnityEngine;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.Settings;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

public class MapMainScreen : UIScreenAbstractController 
{
	#region Injects
	[Inject] private Settings _settings;
	#endregion

	#region Editor
	[SerializeField]
	private UIButtonAnimationColorScaleList[] buttons;
	#endregion Editor

	/// <summary>
	/// Name of the GameObject whose press animation started last; set by OnButtonPressed.
	/// </summary>
	private string _pressedButtonName;

    protected override void OnActivated()
	{
		foreach(var button in buttons)
			button.OnAnimationStarted = OnButtonPressed;

		ShowClanRaceFinalStats();
	}

	private void OnButtonPressed(GameObject buttonGO)
	{
		_pressedButtonName = buttonGO.name;
	}

	/// <summary>
	/// Runs when the current car holds final clan race stats. It opens the standing screen with
	/// them, then clears both fields so the result is not shown again on the next activation.
	/// </summary>
	private void ShowClanRaceFinalStats()
	{
		PlayerCar _car = _settings.Profile.PlayerCars.CurrentCar;
		if(_car.FinalClanRaceStats != null)
		{
			var _screen = UIScreenStaticManager.InstantiateScreen<ClanRaceStandingScreen>("Screen-ClanRaceStanding");
			_screen.SetFinalStats(_car.FinalClanRaceStats, _car.FinalClanMemberStats);
			_car.FinalClanRaceStats = null;
			_car.FinalClanMemberStats = null;
		}
	}

	private void OnBackPressed()
	{
		if(!_pressedButtonName.Equals("Button-Back")) return;

		UIScreenStaticManager.LoadScene("Start");
	}

	private void OnGaragePressed()
	{
		if(!_pressedButtonName.Equals("Button-Garage")) return;

		UIScreenStaticManager.LoadScene("Garage");
	}

	private void OnStatsPressed()
	{
		if(!_pressedButtonName.Equals("Button-Stats")) return;

		// Unlike the mail handler, this passes true to ChangeScreen when opening the stats popup.
		UIScreenStaticManager.ChangeScreen(gameObject, "Popup-Stats", true);
	}

	private void OnMailPressed()
	{
		if(!_pressedButtonName.Equals("Button-Mail")) return;

		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-Mail-Inbox");
	}
}
