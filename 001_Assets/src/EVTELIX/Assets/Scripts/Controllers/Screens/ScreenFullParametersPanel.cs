/*
 * Fills a detail panel with drive type, gear count, 0-60 and quarter-mile times for either the car
 * shown in the shop or the player's current car. Which one is decided by IsShop each time the
 * screen is activated. Both sources go through FillParamsData for the shared labels.
 */
using UnityEngine;
using EVTELIX;
using Car = EVTELIX.Cars.Car; 
using EVTELIX.Network.Thrift.Model; 
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

public class ScreenFullParametersPanel : MonoBehaviour
{
    [Inject]
    private Settings settings;

    [SerializeField]
    private UILabel transmissionSpeeds;

    [SerializeField]
    private UILabel labelAccelerationTime;
    [SerializeField]
    private UILabel accelerationTime;

    [SerializeField]
    private UILabel halfHalfMileSpeed;

    [SerializeField]
    private GameObject carDriveIconFull, carDriveIconFront, carDriveIconRear;
    
    /// <summary>
    /// Chooses the data source: a shop car from settings, or the profile's current car.
    /// </summary>
    public bool IsShop { get; set; }

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	private void OnScreenActivated()
    {
		if (IsShop)
		{
			// Searches the scene for the shop screen; if none is found the panel keeps its earlier
			// values.
			var shopMainScreen = FindObjectOfType(typeof(ShopMainScreen)) as ShopMainScreen;
			if (shopMainScreen != null)
				SyncParameters(settings.Cars[shopMainScreen.CurrentShownCarId]);
		}
        else
        {
			SyncParameters(settings.Profile.PlayerCars.CurrentCar);
        }
    }

    private void SyncParameters(PlayerCar playerCar)
    {
        // Times for which IsZero holds show the "-.- sec" placeholder; others use up to two
        // decimals, e.g. 4.5 shows "4.5 sec".
        string accelTime = !playerCar.Time60mphInSeconds.IsZero() ? playerCar.Time60mphInSeconds.ToString("0.##") + " sec" : "-.- sec";
        string halfMileSpeed = !playerCar.Time14mileInSeconds.IsZero() ? playerCar.Time14mileInSeconds.ToString("0.##") + " sec" : "-.- sec";
        FillParamsData(playerCar.Details.GearType, accelTime, halfMileSpeed);

        // The gear count label is only updated when a gear list exists, otherwise it keeps its
        // previous text.
        if(playerCar.Details.Gears != null)
        {
			transmissionSpeeds.text = playerCar.Details.Gears.Count + string.Empty;
        }
    }

	private void SyncParameters(Car car)
	{
        // Shop cars get no zero check, so a zero time shows "0 sec".
        string accelTime = car.Time60mphInSeconds.ToString("0.##") + " sec";
        string halfMileSpeed = car.Time14mileInSeconds.ToString("0.##") + " sec";

        FillParamsData(car.Details.GearType, accelTime, halfMileSpeed);

        if (car.Details.Gears != null)
        {
            transmissionSpeeds.text = car.Details.Gears.Count + string.Empty;
        }
	}

    private void FillParamsData(GearType gearType, string accelTime, string speed)
    {
        // At most one drive icon is active; a gear type other than these three hides all of them.
        carDriveIconFull.SetActive(gearType == GearType.GEAR_4WD);
        carDriveIconFront.SetActive(gearType == GearType.GEAR_FWD);
        carDriveIconRear.SetActive(gearType == GearType.GEAR_RWD);

        // A "-metric" suffix on the key picks the metric caption; the result is lower-cased.
        string labelAccelerationTimeString = Localization.instance.Get("carAccelerationTime" + (Options.IsMetric ? "-metric" : string.Empty)).ToLower();
        labelAccelerationTime.text = labelAccelerationTimeString;

        accelerationTime.text = accelTime;
        halfHalfMileSpeed.text = speed;
    }
}
