/*
 * Fills the car details part of the transition screen when the screen is activated. SyncParameters
 * shows the current car's gear count, acceleration and Time14mileInSeconds times and its drive
 * type icon. It then builds two parameter tables for the car the current car transitions to, one
 * from its base values and one from its BestAttributes. Both tables go, with the current car, to
 * the ScreenTransitionCarParametersController on the same object.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

public class ScreenTransitionFullParametersController : MonoBehaviour
{
    [Inject]
    private Settings _settings;

	[Inject]
	private TransitionHelper transitionHelper;

	public UILabel transmissionSpeeds;

	public UILabel labelAccelerationTime;

	public UILabel accelerationTime;

	public UILabel halfHalfMileSpeed;

	public GameObject carDriveIconFull;

	public GameObject carDriveIconFront;

	public GameObject carDriveIconRear;

	private ScreenTransitionCarParametersController _carParameters;

	private void Awake()
	{
		// Injection runs in Awake so _settings and transitionHelper are set before
		// OnScreenActivated uses them.
		DependencyInjector.Inject(this);
	}

	private void OnScreenActivated()
	{
		// The sibling component is looked up on each activation and must exist, since
		// SyncParameters calls it without a check.
		this._carParameters = base.GetComponent<ScreenTransitionCarParametersController>();
		this.SyncParameters(_settings.Profile.PlayerCars.CurrentCar);
	}

	private void SyncParameters(PlayerCar playerCar)
	{
		if (playerCar.Details.Gears != null)
		{
			this.transmissionSpeeds.text = playerCar.StockCar.Details.Gears.Count + string.Empty;
		}
		// The label key gets a -metric suffix when metric units are selected, and the text is
		// lower-cased.
		this.labelAccelerationTime.text = Localization.instance.Get("carAccelerationTime" + ((!Options.IsMetric) ? string.Empty : "-metric")).ToLower();
		// Times at or below the smallest positive float show a -.- placeholder; otherwise at most
		// two decimals are shown, so 4.5 gives 4.5 sec.
		this.accelerationTime.text = ((playerCar.Time60mphInSeconds <= 1E-45f) ? "-.- sec" : (playerCar.Time60mphInSeconds.ToString("0.##") + " sec"));
		this.halfHalfMileSpeed.text = ((playerCar.Time14mileInSeconds <= 1E-45f) ? "-.- sec" : (playerCar.Time14mileInSeconds.ToString("0.##") + " sec"));
		this.carDriveIconFull.SetActive(playerCar.Details.GearType == GearType.GEAR_4WD);
		this.carDriveIconFront.SetActive(playerCar.Details.GearType == GearType.GEAR_FWD);
		this.carDriveIconRear.SetActive(playerCar.Details.GearType == GearType.GEAR_RWD);
		// GetTransitiveTo throws when the current car's stock car has no transition target.
		Car transitiveTo = this.transitionHelper.GetTransitiveTo(this._settings.Profile.PlayerCars.CurrentCar);
		Dictionary<CarParameter, float> dictionary = new Dictionary<CarParameter, float>();
		dictionary.Add(CarParameter.Power, (float)transitiveTo.Power);
		dictionary.Add(CarParameter.Weight, (float)transitiveTo.Weight);
		dictionary.Add(CarParameter.Grip, (float)transitiveTo.Grip);
		dictionary.Add(CarParameter.Durability, transitiveTo.Durability);
		dictionary.Add(CarParameter.Torque, (float)transitiveTo.Torque);
		dictionary.Add(CarParameter.NitroTorque, (float)transitiveTo.Torque);
		// Nitro duration is converted from seconds to milliseconds, matching the unit of
		// BestAttributes.NitroDurationInMillis.
		dictionary.Add(CarParameter.NitroDuration, transitiveTo.NitroDurationInSeconds * 1000f);
		dictionary.Add(CarParameter.ShiftTime, (float)transitiveTo.ShiftTimeInMillis);
		Dictionary<CarParameter, float> dictionary2 = new Dictionary<CarParameter, float>();
		dictionary2.Add(CarParameter.Power, transitiveTo.BestAttributes.Power);
		dictionary2.Add(CarParameter.Weight, transitiveTo.BestAttributes.Weight);
		dictionary2.Add(CarParameter.Grip, transitiveTo.BestAttributes.Grip);
		dictionary2.Add(CarParameter.Durability, transitiveTo.BestAttributes.Durability);
		dictionary2.Add(CarParameter.Torque, transitiveTo.BestAttributes.Torque);
		dictionary2.Add(CarParameter.NitroTorque, transitiveTo.BestAttributes.NitroTorqueBonus);
		dictionary2.Add(CarParameter.NitroDuration, (float)transitiveTo.BestAttributes.NitroDurationInMillis);
		dictionary2.Add(CarParameter.ShiftTime, (float)transitiveTo.BestAttributes.ShiftTimeInMillis);
		this._carParameters.SyncParameters(this._settings.Profile.PlayerCars.CurrentCar, dictionary, dictionary2);
	}
}
