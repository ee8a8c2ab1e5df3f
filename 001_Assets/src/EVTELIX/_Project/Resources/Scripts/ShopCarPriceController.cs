/*
 * Shows a car's purchase price, red when the profile cannot afford it and white otherwise.
 */
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ShopCarPriceController : MonoBehaviour
{
	[Inject]
	private Settings _settings;

	public UILabel priceLabel;

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void UpdatePrice(Car car)
	{
		// Reset first so a null car, or a car without a price, keeps the placeholder; in those
		// cases the colour is left as it was.
		priceLabel.text = "$ -.-";
		if (car != null)
		{
			Price purchasePrice = _settings.GetPurchasePrice(car);
			if (purchasePrice != null)
			{
				priceLabel.text = "$ " + purchasePrice.Amount;
				if (!purchasePrice.IsEnough(_settings.Profile))
				{
					priceLabel.color = Color.red;
				}
				else
				{
					priceLabel.color = Color.white;
				}
			}
		}
	}
}
