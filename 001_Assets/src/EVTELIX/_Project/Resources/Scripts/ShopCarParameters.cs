/*
 * Fills the shop's car detail panel for one car, or with placeholder dashes when given null. The
 * generic stats go to a child ElementUniversalCarParameters and the price to a
 * ShopCarPriceController on the same object, both found in Awake, so Sync must not run before
 * Awake.
 */
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ShopCarParameters : MonoBehaviour
{
	private ElementUniversalCarParameters carParametersController;

	private ShopCarPriceController carPriceController;

	[SerializeField]
	private UILabel labelDrivetrain;

	[SerializeField]
	private UILabel labelGearbox;

	[SerializeField]
	private UILabel labelTime100Name;

	[SerializeField]
	private UILabel labelTime100;

	[SerializeField]
	private UILabel labelTime14;

	private void Awake()
	{
		carParametersController = base.gameObject.GetFirstChildrenByType<ElementUniversalCarParameters>();
		carPriceController = GetComponent<ShopCarPriceController>();
	}

	public void Sync(Car car)
	{
		// Relabelled on every call so a change of unit option shows on the next Sync; the key
		// gains a "-metric" suffix when Options.IsMetric is set.
		labelTime100Name.text = Localization.instance.Get("carAccelerationTime" + (Options.IsMetric ? "-metric" : string.Empty)).ToLower();
		if (car == null)
		{
			carParametersController.SyncEmpty();
			carPriceController.UpdatePrice(null);
			labelDrivetrain.text = "-";
			labelGearbox.text = "-";
			labelTime100.text = "-.- sec";
			labelTime14.text = "-.- sec";
			return;
		}
		carParametersController.Sync(car);
		carPriceController.UpdatePrice(car);
		if (car.Details.GearType == GearType.GEAR_0WD)
		{
			labelDrivetrain.text = "0WD";
		}
		else if (car.Details.GearType == GearType.GEAR_4WD)
		{
			labelDrivetrain.text = "4WD";
		}
		else if (car.Details.GearType == GearType.GEAR_AWD)
		{
			labelDrivetrain.text = "AWD";
		}
		else if (car.Details.GearType == GearType.GEAR_FWD)
		{
			labelDrivetrain.text = "FWD";
		}
		else if (car.Details.GearType == GearType.GEAR_RWD)
		{
			labelDrivetrain.text = "RWD";
		}
		else
		{
			labelDrivetrain.text = "-";
		}
		// Counts the entries in Gears, so six entries show "6-speed"; times use two decimals, so
		// 3.456 becomes "3.46 sec".
		labelGearbox.text = car.Details.Gears.Count + "-speed";
		labelTime100.text = car.Time60mphInSeconds.ToString("0.00") + " sec";
		labelTime14.text = car.Time14mileInSeconds.ToString("0.00") + " sec";
	}
}
