using System;
using System.Collections.Generic;
using System.Linq;
using Bundle = EVTELIX.Bundles.Bundle;

// Offline there is no server to download from: the bundles the game ships are all there is.
public class OfflineBundleDownloadManager : BundleDownloadManager
{
	public override void DownloadUpdates(Action onSkip, Action onDownloadComplete)
	{
		onSkip();
	}

	public override void DownloadBundles(IEnumerable<Bundle> bundles, Action onDownloadComplete)
	{
		onDownloadComplete();
	}

	public override IEnumerable<Bundle> GetCarBundleUpdates(EVTELIX.Cars.Car car)
	{
		return Enumerable.Empty<Bundle>();
	}

	public override bool IsDownloaded(EVTELIX.Cars.Car car)
	{
		return true;
	}
}
