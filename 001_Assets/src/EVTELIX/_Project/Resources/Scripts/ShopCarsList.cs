/*
 * Builds the horizontal strip of car tiles on the main shop screen. Populate waits for the
 * thumbnail load, then orders the shop cars by the static filters on ShopMainScreen, creates one
 * tile per car and highlights the car currently in the garage. Tile clicks come back through
 * SelectCar, which either asks ShopMainScreen to offer a download or marks the tile and refreshes
 * the screen. OnCarDownloaded clears a tile's grey state once its download finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ShopCarsList : MonoBehaviour
{
	[Inject]
	private Settings _settings;

	[Inject]
	private CarAssetManager _carAssetManager;

	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private EnvironmentManager _garageManager;

	[Inject]
	private BundleDownloadManager bundleDownloadManager;

	[Inject]
	private PurchaseManager purchaseManager;

	public ShopMainScreen shopMainScreen;

	public List<ShopCarsListElement> elements;

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void Populate()
	{
		_carAssetManager.LoadCarThumbnails(delegate(Dictionary<string, Texture2D> snapshots)
		{
			// The callback can arrive after this component is destroyed; Unity's null comparison
			// catches that case and skips the build.
			if (!(this == null))
			{
				List<Car> cars = SortCars();
				ShowCarsThumbnails(cars, snapshots);
				SelectCurrentCar();
			}
		});
	}

	private List<Car> SortCars()
	{
		// Reset here, so each call starts an empty tile list for ShowCarsThumbnails to fill.
		elements = new List<ShopCarsListElement>();
		List<Car> list = purchaseManager.ShopCars.ToList();
		// A specific brand wins over any class filter; -1 means all brands and falls through to
		// the grouped ordering below.
		if (ShopMainScreen.BrandFilter.HasValue && ShopMainScreen.BrandFilter.Value != -1)
		{
			list = (from c in list
				where c.BrandId == ShopMainScreen.BrandFilter
				select c).ToList();
			list.Sort((Car car1, Car car2) => _settings.GetPurchasePrice(car1).Amount.CompareTo(_settings.GetPurchasePrice(car2).Amount));
		}
		else if (ShopMainScreen.ClassTierFilter != null)
		{
			list = (from c in list
				where ShopMainScreen.ClassTierFilter.Any((CarClassTierKey f) => c.Class == f.CarClass && c.Tier == f.Tier)
				select c).ToList();
			list.Sort((Car car1, Car car2) => _settings.GetPurchasePrice(car1).Amount.CompareTo(_settings.GetPurchasePrice(car2).Amount));
		}
		else
		{
			Car[] array = new Car[list.Count];
			list.CopyTo(array);
			list.Clear();
			if (ShopMainScreen.BrandFilter.HasValue && ShopMainScreen.BrandFilter.Value == -1)
			{
				// Groups cars by brand id 1 through 39, each group cheapest first, and leaves out
				// cars with other ids. The class branch works the same way over classes 1 through
				// 8.
				for (int i = 1; i < 40; i++)
				{
					List<Car> list2 = (from c in array
						where c.BrandId == i
						select c).ToList();
					list2.Sort((Car car1, Car car2) => _settings.GetPurchasePrice(car1).Amount.CompareTo(_settings.GetPurchasePrice(car2).Amount));
					list.AddRange(list2);
				}
			}
			else
			{
				for (int j = 1; j < 9; j++)
				{
					List<Car> list3 = (from c in array
						where (int)c.Class == j
						select c).ToList();
					list3.Sort((Car car1, Car car2) => _settings.GetPurchasePrice(car1).Amount.CompareTo(_settings.GetPurchasePrice(car2).Amount));
					list.AddRange(list3);
				}
			}
		}
		// If filtering leaves nothing, the full unsorted shop list is shown instead of an empty
		// strip.
		if (list.Count == 0)
		{
			list = purchaseManager.ShopCars.ToList();
		}
		return list;
	}

	private void ShowCarsThumbnails(List<Car> cars, Dictionary<string, Texture2D> snapshots)
	{
		Vector3 zero = Vector3.zero;
		GameObject prefab = _uiAssetManager.GetPrefab("Element-CarInfo");
		foreach (Car car in cars)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			gameObject.transform.localPosition = zero;
			// Tiles sit 280 units apart at 0.7 scale, so the third tile lands at x = 560.
			zero += Vector3.right * 280f;
			ShopCarsListElement component = gameObject.GetComponent<ShopCarsListElement>();
			Texture2D thumbnail = (snapshots.ContainsKey(car.AssetName) ? snapshots[car.AssetName] : null);
			component.Init(car, thumbnail, !purchaseManager.IsPurchasable(car));
			component.NotDownloaded = !bundleDownloadManager.IsDownloaded(car);
			elements.Add(component);
		}
	}

	private void SelectCurrentCar()
	{
		ShopCarsListElement shopCarsListElement;
		if (_garageManager.GetGarageEnvironment().CurrentCar == null)
		{
			shopCarsListElement = elements[0];
		}
		else
		{
			// The garage car object's name is matched against each car's AssetName; if that car
			// has no tile under the current filter, the first tile is used.
			Car car = _settings.Cars.First((Car c) => c.AssetName == _garageManager.GetGarageEnvironment().CurrentCar.name);
			shopCarsListElement = elements.FirstOrDefault((ShopCarsListElement e) => e.carId == car.Id) ?? elements.First();
		}
		SelectCar(shopCarsListElement);
	}

	public void SelectCar(ShopCarsListElement carInfo)
	{
		if (!shopMainScreen.CarCanBeSwitched)
		{
			return;
		}
		if (carInfo.NotDownloaded)
		{
			// A tile that is not downloaded is never selected; carId is used here as an index into
			// Settings.Cars.
			shopMainScreen.OfferDownloadCar(_settings.Cars[carInfo.carId]);
			return;
		}
		UpdateSelection(carInfo.carId);
		shopMainScreen.Refresh(carInfo.carId);
	}

	private void UpdateSelection(int carId)
	{
		foreach (ShopCarsListElement element in elements)
		{
			element.SetSelection(element.carId == carId);
		}
	}

	public void OnCarDownloaded(int carId)
	{
		UpdateSelection(carId);
		elements.First((ShopCarsListElement e) => e.carId == carId).NotDownloaded = false;
		shopMainScreen.Refresh(carId);
	}
}
