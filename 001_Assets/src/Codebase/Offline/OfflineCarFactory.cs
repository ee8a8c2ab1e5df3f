// Offline stock cars carry placeholder details (no wheel positions, no torque curve): the race car keeps its prefab's own physics
// but for the tuned gears, final drive and rev limiter.
public class OfflineCarFactory : CarFactory
{
	public override CarDragRace CreateCarDragRace(EVTELIX.PlayerCars.PlayerCar playerCar, CarDragRace prefab, bool validateCarDetails)
	{
		return base.CreateCarDragRace(playerCar, prefab, false);
	}

	protected override void ApplyCarParams(CarDragRace car, EVTELIX.PlayerCars.PlayerCar playerCar)
	{
		PelvaLix.CarDesc carDesc, details = playerCar.Details.ToCarDesc();
		car.pelvaLix.GetCarDesc(out carDesc);
		carDesc.gearBox.gears = details.gearBox.gears;
		carDesc.gearBox.finalDrive = details.gearBox.finalDrive;
		carDesc.engine.revLimiter = details.engine.revLimiter;
		car.pelvaLix.SetCarDesc(carDesc, true);
		car.pelvaLix.SetEngineTorqueCurveFinalize();

		if (playerCar.Details.NitroTorqueBonus > 0)
			car.SetNitroData(playerCar.Details.NitroTorqueBonus, playerCar.Details.NitroDurationInMillis / 1000f);
	}
}
