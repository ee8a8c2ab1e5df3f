/*
 * Answers transition questions for a player car: which catalogue car its stock car transitions to,
 * whether that target is active and purchasable, and how much money is returned on transition.
 */
using System;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

public class TransitionHelper : InjectTarget
{
	[Inject]
	private Settings settings;

	[Inject]
	private PurchaseManager purchaseManager;

	public Car GetTransitiveTo(PlayerCar car)
	{
		if (!car.StockCar.HasTransitiveTo)
		{
			throw new Exception(car.AssetName + " is not transitable");
		}
		return this.settings.Cars[car.StockCar.TransitiveTo];
	}

	public bool IsTransitionAvailable(PlayerCar car)
	{
		if (!car.StockCar.HasTransitiveTo)
		{
			return false;
		}
		Car transitiveTo = this.GetTransitiveTo(car);
		return transitiveTo != null && transitiveTo.Active && this.purchaseManager.IsPurchasable(transitiveTo);
	}

	public int GetReturnedAmountOnTransition(PlayerCar car)
	{
		int amount = this.settings.GetTransitionPrice(car.StockCar).Amount;
		int amount2 = car.CalculatePurchasedUpgradesPrice().Amount;
		decimal d = (decimal)car.StockCar.ReturnedAmountCoefficientOnTransition;
		// The returned amount is the transition price plus purchased upgrades, multiplied by the
		// coefficient and floored. For example, 1000 + 500 at 0.5 gives 750; decimal is used so no
		// float rounding happens before flooring.
		decimal num = (amount + amount2) * d;
		int num2 = (int)Math.Floor(num);
		Debug.Log("CalculateReturnedAmountOnTransition({0}): amount = {1}, calculatedPurchasedUpgradesPrice = {2}, returnedAmountCoefficientOnTransition = {3}, result = INT({4})->{5}", new object[]
		{
			car.AssetName,
			amount,
			amount2,
			d,
			num,
			num2
		});
		return num2;
	}
}
