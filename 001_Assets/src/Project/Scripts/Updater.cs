/*
 * Builds one sync request from the current settings and profile through chained Request calls,
 * then sends it with Update. The response is handed to whichever of the two objects was
 * registered. Request calls must come before Update, because the shared request object is filled
 * in only by them.
 */
using System;

using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using Profile = EVTELIX.Profile;


public class Updater {
	
	private readonly SyncRequest request_ = new SyncRequest();
	
	private Profile profile_ = null;
	
	private Settings settings_ = null;
	
	public Updater() {	
	}
	
	public void Update(EVTELIX.Network.Client client, Action onSuccess, Action<Exception> onFailure) {
		client.Sync(request_, response => {
			ProcessSettingsUpdateResponse(response);
			ProcessProfileUpdateResponse(response);
			// Settings and profile are updated before this check, so their Update runs even when
			// the response carries an error.
			if (response.__isset.error) {
				onFailure(client.ToException(response.Error));
			} else {
				onSuccess();
			}
		}, onFailure);
	}
	
	public Updater Request(Settings settings) {
		settings_ = settings;
		request_.CarVersion = settings.Cars.Version;
		request_.ConfigVersion = settings.Config.Version;
		request_.BundleQuery = new BundleQuery();
		request_.BundleQuery.Version = settings.Bundles.Version;
		request_.BundleQuery.Hash = BundleManager.GetBundlesHash();
		request_.BundleQuery.GpuFamily = GpuInfo.instance.family;
		// Half-resolution textures request LOW quality; otherwise AUTO is sent.
		request_.BundleQuery.TextureQuality = QualityManager.useHalfResolutionTextures ? TextureQuality.LOW : TextureQuality.AUTO;
		request_.PricelistVersion = settings.PricelistVersion;
		request_.PurchaseProductVersion = settings.PurchaseProducts.Version;

		return this;
	}
	
	public Updater Request(Profile profile) {
		profile_ = profile;
		request_.ProfileVersion = profile.Version;
		request_.PlayerCarVersion = profile.PlayerCars.Version;
		request_.MailProfileId = profile.MailProfileId;
		// With no mail profile loaded, the version sent is 0.
		request_.MailProfileVersion = profile.MailProfile != null ? profile.MailProfile.Version : 0;
		return this;
	}
	
	private void ProcessProfileUpdateResponse(SyncResponse response) {
		if (profile_ != null) {
			profile_.Update(response);
		}
	}
	
	private void ProcessSettingsUpdateResponse(SyncResponse response) {
		if (settings_ != null) {
			settings_.Update(response);
		}
	}
}
