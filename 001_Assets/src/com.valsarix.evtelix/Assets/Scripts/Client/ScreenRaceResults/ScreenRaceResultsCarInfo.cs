/*
 * Displays a car's brand logo, name, model, class and tier, and power on the results screens.
 * Dependencies are injected in Awake, so Init must run after that. For an opponent, the power
 * shown may be replaced by a rounded-down value from the car's details.
 */
using UnityEngine;

public class ScreenRaceResultsCarInfo : MonoBehaviour
{		
	[Inject] private CarAssetManager _carAssetManager;

	[SerializeField] private UITexture textureBrandLogo;
	[SerializeField] private UILabel labelCarName;
	[SerializeField] private UILabel labelCarModelName;
	[SerializeField] private ScreenClassTierElement carClassTierElement;
	[SerializeField] private UILabel labelCarPower;

	void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void Init(EVTELIX.PlayerCars.PlayerCar playerCar, bool isOpponent = false)
	{		
		Texture2D imageCarBrandLogo = _carAssetManager.GetBrandLogo(playerCar.BrandName);

		if (imageCarBrandLogo != null)
		{
			textureBrandLogo.gameObject.SetActive(true);
			textureBrandLogo.mainTexture = imageCarBrandLogo;
		}
		else
		{
			textureBrandLogo.gameObject.SetActive(false);
		}

		// Without a custom name the model name takes the centered slot; otherwise name and model
		// sit 20 units above and below center.
		if (string.IsNullOrEmpty(playerCar.Name))
		{
			labelCarName.text = playerCar.ModelName;
			labelCarModelName.text = string.Empty;
			SetLabelYPos(labelCarName, 0);
		}
		else
		{
			labelCarName.text = playerCar.Name;
			labelCarModelName.text = playerCar.ModelName;
			SetLabelYPos(labelCarName, 20);
			SetLabelYPos(labelCarModelName, -20);
		}

		carClassTierElement.Init(playerCar.Class, playerCar.Tier);

		float power = playerCar.Power;

		if (isOpponent && playerCar.Details.__isset.power)
		{
			float powerMax = EVTELIX.Upgrades.FromFixedFloat(playerCar.Details.Power);

			// A detail power replaces the car's own value only when it is positive and differs
			// from it.
			if (powerMax > 0 && !Mathf.Approximately(powerMax, power))
			{
				// Rounds down to steps of 10 below 200, 20 below 400 and 50 otherwise, e.g. 437
				// becomes 400 and 187 becomes 180.
				float step = powerMax < 200 ? 10 : (powerMax < 400 ? 20 : 50);
				power = (Mathf.Floor(powerMax / step)) * step;	
			}
		}
		
		// check for null is for backwards compability, becuase we dont need to remove this element from screen
		if (labelCarPower != null)
		{
			// Power is in kilowatts; imperial mode converts it to horsepower, and both are shown
			// without decimals.
			labelCarPower.text = Options.IsMetric ? 
				power.ToString("0") + " kw" :
				CarCalculator.KWtoHP(power).ToString("0") + " hp";
		}
	}

	private void SetLabelYPos(UILabel label, float yPos)
	{
		Vector3 position = label.transform.localPosition;
		position.y = yPos;
		label.transform.localPosition = position;
	}
}
