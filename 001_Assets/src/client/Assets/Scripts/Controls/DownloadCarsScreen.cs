/*
 * Confirms a download of car asset bundles and shows how large it is. Each Init overload sets the
 * message and chooses the bundle set for the main download button: one car, all active cars of a
 * class and tier, or all active cars of a brand. Every overload also computes the set for all
 * active cars. Download and DownloadAll pass the matching set and callback to
 * BundleDownloadManager and close the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using Bundle = EVTELIX.Bundles.Bundle;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class DownloadCarsScreen : MonoBehaviour
{
	[Inject] private BundleDownloadManager bundleDownloadManager;
	
	[Inject] private Settings settings;
	
	[SerializeField]
	private UILabel message;

	[SerializeField]
	private UILabel sizeLabel;
	
	[SerializeField]
	private UILabel sizeAllLabel;

	[SerializeField]
	private GameObject downloadButton;

	[SerializeField]
	private GameObject downloadAllButton;

	private Action onDownloaded;
	
	private Action onAllDownloaded;
	
	private IEnumerable<Bundle> bundles;
	
	private IEnumerable<Bundle> allBundles;

	private void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void Init(Car car, Action onDownloaded, Action onAllDownloaded)
	{
		Localization instance = Localization.instance;
		message.text = instance.Get("carDownloadConfirm").Replace("%n", car.ModelName);

		bundles = bundleDownloadManager.GetCarBundleUpdates(car);
		SetSize();
		InitAll();
		this.onDownloaded = onDownloaded;
		this.onAllDownloaded = onAllDownloaded;
	}
	
	public void Init(Action onDownloaded)
	{
		Localization instance = Localization.instance;
		// With no subject, the placeholder and the space after it are removed. This overload
		// chooses no single-download set, so the lone download button is hidden and the
		// download-all button is centred.
		message.text = instance.Get("carsDownloadConfirm").Replace("%n ", string.Empty);
		
		downloadButton.SetActive(false);
		UnityEngine.Vector3 pos = downloadAllButton.transform.localPosition;
		pos.x = 0;
		downloadAllButton.transform.localPosition = pos;
		
		InitAll();
		this.onDownloaded = onDownloaded;
		this.onAllDownloaded = onDownloaded;
	}
	
	private void InitAll()
	{
		// Select and SelectMany build a deferred query, so the bundle lists are fetched again each
		// time it is enumerated: here for the size, and later in DownloadAll.
		allBundles = settings.Cars.Active
            .Select(c => bundleDownloadManager.GetCarBundleUpdates(c))
            .SelectMany(b => b);
		
		// Divides by 2^20 and keeps one decimal, so a total of 5,242,880 shows as "5.0 Mb".
		string size = (BundleDownloader.GetDownloadSize(allBundles)/Mathf.Pow(2, 20)).ToString("0.0");
		sizeAllLabel.text = size + " Mb";
	}

	public void Init(CarClassTierKey key, Action onDownloaded)
	{
		Localization instance = Localization.instance;
		// The placeholder becomes the localized class and tier names joined by a slash. They are
		// looked up as "CarClass_" plus the class's integer value and "CarTier_" plus the tier.
		message.text = instance.Get("carsDownloadConfirm").Replace("%n", instance.Get("CarClass_" + (int) key.CarClass) + "/" + instance.Get("CarTier_" + key.Tier));

		IEnumerable<Car> cars = settings.Cars.Active.Where(c => c.Tier == key.Tier && c.Class == key.CarClass);

		bundles = cars.Select(c => bundleDownloadManager.GetCarBundleUpdates(c))
            .SelectMany(b => b);
		SetSize();
        InitAll();
        this.onDownloaded = onDownloaded;
        onAllDownloaded = onDownloaded;
	}

	public void Init(int brandId, Action onDownloaded)
	{
		Localization instance = Localization.instance;
		message.text = instance.Get("carsDownloadConfirm").Replace("%n", instance.Get("brand_" + brandId));

		IEnumerable<Car> cars = settings.Cars.Active.Where(c => c.BrandId == brandId);

		bundles = cars.Select(c => bundleDownloadManager.GetCarBundleUpdates(c))
			.SelectMany(b => b);
		SetSize();
		InitAll();
		this.onDownloaded = onDownloaded;
		onAllDownloaded = onDownloaded;
	}

	private void SetSize()
	{
		string size = (BundleDownloader.GetDownloadSize(bundles)/Mathf.Pow(2, 20)).ToString("0.0");
		sizeLabel.text = size + " Mb";
	}

	private void Download()
	{
		bundleDownloadManager.DownloadBundles(bundles, onDownloaded);
		GetComponent<UIScreen>().Deactivate();
	}
	
    private void DownloadAll()
	{
        bundleDownloadManager.DownloadBundles(allBundles, onAllDownloaded);
		GetComponent<UIScreen>().Deactivate();
	}
}
