/*
 * UI tests for the shop scene, run as coroutines through the UITest base. Each test loads Shop,
 * presses named objects and waits for screens or objects to appear or disappear. SetUp switches to
 * offline mode before every test. MockBundleDownloadManager is placed in
 * DependencyInjector.components under BundleDownloadManager, so every car looks undownloaded and a
 * download only records that it was called. When the mock is registered matters: before LoadScene
 * it also shapes what appears on load, while after LoadScene it affects only later presses.
 */
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UITestShop : UITest
{
    /// <summary>
    /// Reports no car as downloaded and no bundle updates. DownloadBundles sets a flag and runs the
    /// callback at once, so the confirm popup closes without any real download.
    /// </summary>
    public class MockBundleDownloadManager : OfflineBundleDownloadManager
    {
        public bool DownloadBundlesCalled = false;
        public override bool IsDownloaded(EVTELIX.Cars.Car car)
        {
            return false;
        }
        public override IEnumerable<EVTELIX.Bundles.Bundle> GetCarBundleUpdates(EVTELIX.Cars.Car car)
        {
            return new List<EVTELIX.Bundles.Bundle>();
        }
        public override void DownloadBundles(IEnumerable<EVTELIX.Bundles.Bundle> bundles, Action onDownloadComplete)
        {
            DownloadBundlesCalled = true;
            onDownloadComplete();
        }
    }

    [SetUp]
    public void Init()
    {
        DependencyInjector.Resolve<OfflineModeManager>().EnableOfflineMode();
    }

    [Test]
    public IEnumerable ViewCarOpenedWhenCarIsPressed()
    {
        yield return StartCoroutine(LoadScene("Shop"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopMain")));
        Press("Button-Filters");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopFilterScreen")));
        Press("Element-AllBrands");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopMain")));
        // Waits for a car model to be spawned under the rotation pivot before the view button is
        // pressed.
        yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("CarRotationPivot/alfa_gt_v6")));
        Press("Button-ViewCar");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Shop-ViewCar")));
    }

    [Test]
    public IEnumerable WhenViewinUndownloadedCarDownloadOffered()
    {
        var downloadManager = new MockBundleDownloadManager();
        // Registered before the scene loads, so the shop sees undownloaded cars at start and shows
        // the confirm popup without any press.
        DependencyInjector.components[typeof(BundleDownloadManager)] = downloadManager;
        yield return StartCoroutine(LoadScene("Shop"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-ConfirmDownloadCars")));
        Press("Button-Download");
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-ConfirmDownloadCars")));
        Assert.True(downloadManager.DownloadBundlesCalled);
    }

    [Test]
    public IEnumerable WhenAnyCarsNotDownloadedDownloadAllButtonAppears()
    {
        yield return StartCoroutine(LoadScene("Shop"));

        var downloadManager = new MockBundleDownloadManager();
        DependencyInjector.components[typeof(BundleDownloadManager)] = downloadManager;

        Press("Button-Filters");

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopFilterScreen")));

        Press("Button-DownloadAll");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-ConfirmDownloadCars")));
        // Leaving the popup through Back must not start a download; the false assertion below
        // checks this.
        Press(GameObject.Find("Popup-ConfirmDownloadCars/Camera/Anchor-Top/Buttons-Top/Button-Back"));
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-ConfirmDownloadCars")));
        Assert.False(downloadManager.DownloadBundlesCalled);

        Press("Button-DownloadAll");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-ConfirmDownloadCars")));
        // Pressed by its full path to hit that particular object. This time the download runs and
        // the flag is set.
        Press(GameObject.Find("Panel-Parameters/Button-DownloadAll"));
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-ConfirmDownloadCars")));
        Assert.True(downloadManager.DownloadBundlesCalled);
    }

    [Test]
    public IEnumerable WhenFilteringCarBrandDownloadIsOffered()
    {
        yield return StartCoroutine(LoadScene("Shop"));
        var downloadManager = new MockBundleDownloadManager();
        DependencyInjector.components[typeof(BundleDownloadManager)] = downloadManager;
        Press("Button-Filters");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopFilterScreen")));
        Press("Element-Brand");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-ConfirmDownloadCars")));
        Press("Button-Download");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopMain")));
        Assert.True(downloadManager.DownloadBundlesCalled);
    }

    [Test]
    public IEnumerable WhenFilteringCarClassDownloadIsOffered()
    {
        yield return StartCoroutine(LoadScene("Shop"));
        var downloadManager = new MockBundleDownloadManager();
        DependencyInjector.components[typeof(BundleDownloadManager)] = downloadManager;
        Press("Button-Filters");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopFilterScreen")));
        Press("Button-Class");
        yield return StartCoroutine(WaitFor(new ObjectAppeared<ScreenShopFilterClassesListElement>()));
        // Takes the first class entry with a non-null CarClassTierKey, so entries without a key
        // are skipped.
        var button = FindObjectsOfType(typeof(ScreenShopFilterClassesListElement)).Select(e => e as ScreenShopFilterClassesListElement).First(e => e.CarClassTierKey != null);
        Press(button);
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-ConfirmDownloadCars")));
        Press("Button-Download");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopMain")));
        Assert.True(downloadManager.DownloadBundlesCalled);
    }

    [Test]
    public IEnumerable WhenFilteringBrandsAndClassesTheLastFilerIsApplied()
    {
        // Edits the first car in the shared Settings in place, so it matches the class and tier
        // filter set below.
        var car = DependencyInjector.Resolve<EVTELIX.Settings>().Cars.First();
        car.Class = CarClass.CLASSIC_MUSCLE;
        car.Tier = Tier.STREET;
        // The static filters are set before LoadScene so the shop applies them as it opens. With
        // both filters set, the test expects exactly one ShopCarsListElement under the root.
        ShopMainScreen.BrandFilter = 0;
        var key = new CarClassTierKey { CarClass = car.Class, Tier = car.Tier };
        ShopMainScreen.ClassTierFilter = new[] { key };
        yield return StartCoroutine(LoadScene("Shop"));
        Assert.That(UIScreenStaticManager.Root.GetComponentsInChildren<ShopCarsListElement>().Length, Is.EqualTo(1));
    }
}
