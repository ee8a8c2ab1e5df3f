// Offline stock cars carry placeholder details (no wheel positions, no torque curve): the race car keeps its prefab's own physics.
public class OfflineCarFactory : CarFactory
{
	public override CarDragRace CreateCarDragRace(EVTELIX.PlayerCars.PlayerCar playerCar, CarDragRace prefab, bool validateCarDetails)
	{
		return base.CreateCarDragRace(playerCar, prefab, false);
	}

	protected override void ApplyCarParams(CarDragRace car, EVTELIX.PlayerCars.PlayerCar playerCar)
	{
		if (playerCar.Details.NitroTorqueBonus > 0)
			car.SetNitroData(playerCar.Details.NitroTorqueBonus, playerCar.Details.NitroDurationInMillis / 1000f);
	}
}
