/*
 * Drives the shop filter screen, where the player picks a brand or a car class and tier before the
 * main shop list opens. On activation it injects dependencies and recenters the shop camera. It
 * chooses which of the two lists starts visible from the filters ShopMainScreen already holds, and
 * shows the download-all button when any active car is not downloaded. A pick is written to
 * ShopMainScreen's static BrandFilter or ClassTierFilter, and the screen is swapped for the main
 * shop. Picks on content not yet downloaded open a confirm popup whose callback repeats the pick
 * with notDownloaded false.
 */
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenShopFilterController : ClassesListListener
{
	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private EnvironmentManager _garageManager;

	[Inject]
	private EVTELIX.Settings settings;

	[Inject]
	private BundleDownloadManager bundleDownloadManager;

	public ShopFilterBrandsList brandsList;

	public ScreenShopFilterClassesList classesList;

	private CarClassTierKey _carClassTierKey;

	public UIAnimatedCheckbox checkboxBrands;

	public UIAnimatedCheckbox checkboxClasses;

	public GameObject buttonDownloadAll;

	private void OnScreenActivated()
	{
		DependencyInjector.Inject(this);
		InitEnvironmentView();
		// Classes start visible only when no brand is chosen and a class-tier filter exists; in
		// every other case, including when neither filter is set, brands start visible.
		bool flag = !ShopMainScreen.BrandFilter.HasValue && ShopMainScreen.ClassTierFilter != null;
		brandsList.Init(!flag);
		classesList.Init(flag, true);
		checkboxBrands.isChecked = !flag;
		checkboxClasses.isChecked = flag;
		buttonDownloadAll.SetActive((from c in settings.Cars.Active
			where !bundleDownloadManager.IsDownloaded(c)
			select c).Any());
		UIScreenStaticManager.HideLoadingScreen();
	}

	private void InitEnvironmentView()
	{
		ShopEnvironment environment = _garageManager.GetEnvironment<ShopEnvironment>();
		StartCoroutine(ShopFreeViewCameraController.ChangeFovCenter(environment, Vector2.one * 0.5f));
	}

	private void SwitchToBrands()
	{
		classesList.Hide(delegate
		{
			brandsList.Show();
		});
		checkboxClasses.isChecked = false;
	}

	private void SwitchToClasses()
	{
		brandsList.Hide(delegate
		{
			classesList.Show();
		});
		checkboxBrands.isChecked = false;
	}

	/// <summary>
	/// A brandId of -1 (the all-brands tile) or null never offers a download, even when
	/// notDownloaded is true.
	/// </summary>
	public void SelectBrand(int? brandId, bool notDownloaded)
	{
		if (notDownloaded && brandId.HasValue && brandId.Value != -1)
		{
			OfferDownload(brandId.Value);
			return;
		}
		ShopMainScreen.BrandFilter = brandId;
		UIScreenStaticManager.ShowLoadingScreen();
		UIScreenStaticManager.ChangeScreen(base.gameObject, _uiAssetManager.GetPrefab("Screen-ShopMain"));
	}

	public override void SelectClass(CarClassTierKey carClassTierKey, bool notDownloaded)
	{
		if (notDownloaded)
		{
			OfferDownload(carClassTierKey);
			return;
		}
		_carClassTierKey = carClassTierKey;
		// Stored as a one-element array, or as null, which ShopCarsList treats as no class filter.
		ShopMainScreen.ClassTierFilter = ((_carClassTierKey != null) ? new CarClassTierKey[1] { _carClassTierKey } : null);
		UIScreenStaticManager.ShowLoadingScreen();
		UIScreenStaticManager.ChangeScreen(base.gameObject, _uiAssetManager.GetPrefab("Screen-ShopMain"));
	}

	private void DownloadAll()
	{
		InstantiateDownloadConfirm().Init(delegate
		{
			UIScreenStaticManager.ChangeScreen(base.gameObject, "Screen-ShopFilterScreen");
		});
	}

	private void OfferDownload(int brandId)
	{
		InstantiateDownloadConfirm().Init(brandId, delegate
		{
			SelectBrand(brandId, notDownloaded: false);
		});
	}

	private void OfferDownload(CarClassTierKey key)
	{
		InstantiateDownloadConfirm().Init(key, delegate
		{
			SelectClass(key, notDownloaded: false);
		});
	}

	private static DownloadCarsScreen InstantiateDownloadConfirm()
	{
		return UIScreenStaticManager.InstantiateScreen("Popup-ConfirmDownloadCars").GetComponent<DownloadCarsScreen>();
	}
}
