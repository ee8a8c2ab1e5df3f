/*
 * Spawns car prefabs for the garage and for drag races, names them after the prefab and applies
 * customization and the location's car lights. The race path may also check wheel positions
 * against the player's car details. It then loads the car description into the physics, finalizes
 * the torque curve and sets nitro, in that order.
 */
using System;
using UnityEngine;

public class CarFactory : InjectTarget
{
    public CarGarage CreateCarGarage(EVTELIX.PlayerCars.PlayerCar playerCar, CarGarage prefab)
    {
        CarGarage carGarageGO = UnityEngine.Object.Instantiate(prefab) as CarGarage;
		carGarageGO.Init(prefab.name, playerCar.CustomizationData);		
		LocationRenderSettings.instance.SetCarLights(carGarageGO.gameObject);
		return carGarageGO;
    }
	
	public CarGarage CreateStockCarGarage(CarGarage prefab)
	{
		CarGarage carGarageGO = UnityEngine.Object.Instantiate(prefab) as CarGarage;
		carGarageGO.Init(prefab.name);
		LocationRenderSettings.instance.SetCarLights(carGarageGO.gameObject);
		return carGarageGO;
    }

	public virtual CarDragRace CreateCarDragRace(EVTELIX.PlayerCars.PlayerCar playerCar, CarDragRace prefab, bool validateCarDetails)
	{
		CarDragRace carDragRaceGO = UnityEngine.Object.Instantiate(prefab) as CarDragRace;
		carDragRaceGO.Init(prefab.name, playerCar.CustomizationData);
		LocationRenderSettings.instance.SetCarLights(carDragRaceGO.gameObject);

		// A mismatch throws only when validation is requested, and only after the instance has
		// already been created.
		if (validateCarDetails && !carDragRaceGO.pelvaLix.WheelsPositionsEquals(playerCar.Details))
		{
			throw new ApplicationException("Wheels positions are not equal.");
		}

		ApplyCarParams(carDragRaceGO, playerCar);
		
		return carDragRaceGO;
    }

	protected virtual void ApplyCarParams(CarDragRace car, EVTELIX.PlayerCars.PlayerCar playerCar)
	{
		// SetCarDesc must come before SetEngineTorqueCurveFinalize, and both before SetNitroData,
		// because SetNitroData builds its boosted curve from the description's current torque
		// samples.
		var carDesc = playerCar.Details.ToCarDesc();

		car.pelvaLix.SetCarDesc(carDesc, true);
		car.pelvaLix.SetEngineTorqueCurveFinalize();

		// Nitro is set only for a positive bonus, and the duration is converted to seconds, e.g.
		// 2500 ms becomes 2.5 s; otherwise ApplyNitro finds no curves and only toggles its flag.
		if (playerCar.Details.NitroTorqueBonus > 0)
			car.SetNitroData(playerCar.Details.NitroTorqueBonus, playerCar.Details.NitroDurationInMillis / 1000f);
	}
}
