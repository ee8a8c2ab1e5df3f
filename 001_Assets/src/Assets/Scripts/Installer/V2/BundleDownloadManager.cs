/*
 * Lets the player download unlocked bundle updates after confirming in a popup. DownloadUpdates
 * reads the unlocked updates from the profile and either skips or opens the popup through
 * ConfirmDownload. Pressing download in the popup runs DownloadBundles, which shows progress and
 * persists settings. It then closes the popup and hooks ClearAssetCaches to the next level load,
 * which drops cached shared assets so that the new bundle contents are loaded fresh.
 */
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Bundle = EVTELIX.Bundles.Bundle;

public class BundleDownloadManager : InjectTarget
{
    [Inject]
    private Settings settings;
    [Inject]
    private BundleDownloader bundleDownloader;
    [Inject]
    private ErrorHandler errorHandler;
    [Inject]
    private UIAssetManager assetManager;
    [Inject]
    private CarAssetManager carAssetManager;
    [Inject]
    private DecalLibrary decalLibrary;
    [Inject]
    private MusicAssetManager musicAssetManager;
    [Inject]
    private BundleManager bundleManager;
    [Inject]
    private ApplicationEventDispatcher appEventDispatcher;

    /// <summary>
    /// Calls onSkip at once when the profile has no unlocked updates; otherwise onDownloadComplete
    /// runs only after the user accepts the popup and the download finishes.
    /// </summary>
    public virtual void DownloadUpdates(Action onSkip, Action onDownloadComplete)
    {
        IEnumerable<Bundle> unlockedBundles = settings.Profile.Locks.UnlockedBundleUpdates;
        if (unlockedBundles.Any())
        {
            ConfirmDownload(unlockedBundles, onDownloadComplete);
        }
        else
        {
            onSkip();
        }
    }

    public virtual void DownloadBundles(IEnumerable<Bundle> bundles, Action onDownloadComplete)
    {
        // The body runs inside errorHandler.Execute, and download failures are passed to the
        // onFailure callback that Execute supplies.
        errorHandler.Execute((Action<Exception> onFailure) =>
        {
            LoadingScreen loadingScreen = UIScreenStaticManager.ShowLoadingScreen(null);
            loadingScreen.SwitchProgressBar(true);
            bundleDownloader.Download(bundles, loadingScreen.SetProgress, () =>
            {
                loadingScreen.SwitchProgressBar(false);
                // Settings are persisted only after every bundle has been downloaded.
                settings.Persist();
                onDownloadComplete();
            }, onFailure);
        });
    }

    /// <summary>
    /// Runs once on the next level load after a download, because it removes its own subscription
    /// first.
    /// </summary>
    private void ClearAssetCaches()
    {
        GameObject loadingScreen = UIScreenStaticManager.GetLoadingScreen();
        loadingScreen.GetComponent<LoadingScreen>().DestroyHints();
        appEventDispatcher.OnLevelLoaded -= ClearAssetCaches;
        assetManager.UnloadSharedAssets();
        carAssetManager.UnloadSharedAssets();
        TextureAssetBundle.ClearCache();
        decalLibrary.ClearCache(true);
        bundleManager.UnloadCoreResources();
        DependencyInjector.components.Remove(typeof(StaticPaintMapBuilder));
        Localization.instance.Destroy();
    }

    private void ConfirmDownload(IEnumerable<Bundle> bundles, Action onDownloadComplete)
    {
        UIScreenStaticManager.HideLoadingScreen();
        GameObject popup = UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab("Popup-DownloadUpdates"));
        DownloadBundlesPopup downloadBundlesPopup = popup.GetComponent<DownloadBundlesPopup>();
        downloadBundlesPopup.SetDownloadSize(BundleDownloader.GetDownloadSize(bundles));
        // The popup only stores this delegate, and nothing happens until the user triggers
        // download.
        downloadBundlesPopup.download = delegate
        {
            DownloadBundles(bundles, delegate
            {
                popup.GetComponent<UIScreen>().Deactivate(null);
                // Deferred to the next level load rather than run now, so assets still in use by
                // the current scene are not unloaded under it.
                appEventDispatcher.OnLevelLoaded += ClearAssetCaches;
                onDownloadComplete();
            });
        };
    }

    /// <summary>
    /// Lazy query that checks each bundle's IsDownloadedLatest when it is enumerated. For asset
    /// "abc_pro" it looks up "abc_pro-race", "abc_pro-garage" and "abc-shared", because the shared
    /// name drops the tier.
    /// </summary>
    public virtual IEnumerable<Bundle> GetCarBundleUpdates(Car car)
    {
        return new string[]{ "-race", "-garage", "-shared" }
            .Select(suf => settings.Bundles[CarAssetManager.BundleName(car.AssetName, suf)])
            .Where(b => !b.IsDownloadedLatest);
    }

    public virtual bool IsDownloaded(Car car)
    {
        // Only the shared bundle decides the result, and a null car, null Bundles or an unknown
        // name all yield false.
        string name = car != null ? CarAssetManager.SharedBundleName(car.AssetName) : null;
        return car != null && settings.Bundles != null && settings.Bundles[name] != null && settings.Bundles[name].IsDownloadedLatest;
    }
}
