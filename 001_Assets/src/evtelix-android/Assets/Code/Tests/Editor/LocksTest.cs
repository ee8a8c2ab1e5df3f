/*
 * Tests how Locks chooses which bundles may be downloaded, by giving a TestableLocks fixed
 * bundles, cars and unlocked content and reading UnlockedBundles. The cases cover car bundles
 * gated by class unlocks, car tier and whether the car is active, decal bundles withheld when
 * nothing is unlocked, texture bundles picked by GPU family and resolution, texture bundles gated
 * by a lock suffix, and thumbnail bundles picked by resolution. The Mocks namespace holds
 * subclasses of the offline client, the Facebook client, the offline settings and the bundle
 * downloader whose overrides finish at once through their callbacks and set public flags recording
 * the call.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Object = UnityEngine.Object;

using UnityEngine;
using NUnit.Framework;
using static EVTELIX.Network.Client;
using EVTELIX.Network.Thrift.Model;

[TestFixture]
public class LocksTest
{
	/// <summary>
	/// CreateCar post-increments this, so a fresh fixture's first car gets Id 0; nothing resets it
	/// between tests.
	/// </summary>
	private int carId;

	/// <summary>
	/// Returns the pair each car gets: the named bundle plus a shared one whose name swaps
	/// everything from the last '-' for "-shared", e.g. "streetCompactSports-race" gives
	/// "streetCompactSports-shared". A name with no '-' makes LastIndexOf return -1 and Substring
	/// throw.
	/// </summary>
	private EVTELIX.Bundles.Bundle[] MakeBundles(string name)
	{
		// The unqualified Bundle is the raw model; it is wrapped in EVTELIX.Bundles.Bundle on
		// return.
		var planetBundle = new Bundle()
		{
			Name = name,
		};
		
		var metadataBundle = new Bundle()
		{
			Name = name.Substring(0, name.LastIndexOf('-')) + "-shared"
		};
		
		return new EVTELIX.Bundles.Bundle[] { new EVTELIX.Bundles.Bundle(planetBundle), new EVTELIX.Bundles.Bundle(metadataBundle) };
	}

	/// <summary>
	/// Replaces the bundle source of Locks with a fixed list and fills the settings field it
	/// inherits with a new Settings holding the given cars and a profile, so the checks read only
	/// the test data.
	/// </summary>
	private class TestableLocks : Locks
	{
		private ICollection<EVTELIX.Bundles.Bundle> bundles;
		
		public TestableLocks(HashSet<UnlockableContent> unlockedContent, ICollection<EVTELIX.Bundles.Bundle> bundles, IEnumerable<EVTELIX.Cars.Car> cars) : base(unlockedContent)
		{
			this.bundles = bundles;
			this.settings = new EVTELIX.Settings();
			// Adds every given car to the new settings before anything else reads the car list.
			cars.ToList().ForEach(settings.Cars.AddCar);

			// The profile needs the settings object, and its PlayerCars is built over
			// settings.Cars only after the cars are in it.
			settings.Profile = new EVTELIX.Profile(settings){ Username = "locker" };
			settings.Profile.PlayerCars = new EVTELIX.PlayerCars(settings.Cars);
		}
		
		/// <summary>
		/// UnlockedBundles filters exactly this list.
		/// </summary>
		protected override IEnumerable<EVTELIX.Bundles.Bundle> GetBundles()
		{
			return bundles;
		}
	}
	
	[Test]
	public void LockedCarBundlesAreNotDownloaded()
	{
		var carActive = CreateCar("streetCompactSports", Tier.STREET, CarClass.COMPACT_SPORTS);
		// Same tier and class as carActive but inactive, so its bundles must be withheld even
		// though its class is unlocked.
		var carInactive = CreateCar("streetCompactSportsInactive", Tier.STREET, CarClass.COMPACT_SPORTS, false);
		var carRace = CreateCar("raceCompactSports", Tier.RACE, CarClass.COMPACT_SPORTS);
		var otherCar = CreateCar("streetClassicMuscle", Tier.STREET, CarClass.CLASSIC_MUSCLE);
		var cars = new [] { carActive, carInactive, carRace, otherCar }.ToList();
		
		// With only CAR_CLASS_S_COMPACT_SPORTS unlocked, only the active street compact sports
		// pair may pass; the inactive car, the race-tier car of that class, the classic muscle car
		// and the two names with no car must all be dropped, leaving 2 bundles.
		var unlockedContent = new HashSet<UnlockableContent>(new [] { UnlockableContent.CAR_CLASS_S_COMPACT_SPORTS });
		
		var bundles = new List<EVTELIX.Bundles.Bundle>();
		var unlockedBundles = MakeBundles("streetCompactSports-race");
		bundles.AddRange(unlockedBundles);
		bundles.AddRange(MakeBundles("streetCompactSportsInactive-race"));
		bundles.AddRange(MakeBundles("streetCompactSportsTransited-race"));
		bundles.AddRange(MakeBundles("raceCompactSports-race"));
		bundles.AddRange(MakeBundles("streetClassicMuscle-race"));
		bundles.AddRange(MakeBundles("otherCar-race"));
		
		var locks = new TestableLocks(unlockedContent, bundles, cars);
		
		var bundlesToDownload = locks.UnlockedBundles;
		
		Assert.That(bundlesToDownload.Count(), Is.EqualTo(2));
		Assert.True(bundlesToDownload.Contains(unlockedBundles[0]));
		Assert.True(bundlesToDownload.Contains(unlockedBundles[1]));
	}
	
	[Test]
	public void DecalsAreNotDownloadedWhenLocked()
	{
		// With nothing unlocked Decals_bundle must be dropped while NotDecals_bundle passes, so
		// the decal check cannot match any name that merely contains "Decals".
		var decalsBundle = new Bundle
		{
			Name = "Decals_bundle",
		};
		var nonDecalsBundle = new EVTELIX.Bundles.Bundle(new Bundle()
		{
			Name = "NotDecals_bundle",
		});
		
		var bundles = new [] { nonDecalsBundle, new EVTELIX.Bundles.Bundle(decalsBundle) }.ToList();
		
		var locks = new TestableLocks(new HashSet<UnlockableContent>(), bundles, new List<EVTELIX.Cars.Car>());
		
		var bundlesToDownload = locks.UnlockedBundles;
		
		Assert.That(bundlesToDownload.Count(), Is.EqualTo(1));
		Assert.True(bundlesToDownload.Contains(nonDecalsBundle));
	}
	
	[Test]
	public void TextureBundleIsDownloadedOnlyIfFitsHardwareConfiguration()
	{
		// Both are static app-wide settings that the texture choice reads, so they are set before
		// building Locks and stay changed for later tests.
		QualityManager.useHalfResolutionTextures = false;
		GpuInfo.instance.family = GpuFamily.ADRENO;
		
		var textureBundleHiAdreno = new Bundle
		{
			Name = "Tex-bundle-hi-adreno",
		};
		var textureBundleLoAdreno = new Bundle
		{
			Name = "Tex-bundle-lo-adreno",
		};
		var textureBundleHiTegra = new Bundle
		{
			Name = "Tex-bundle-hi-tegra",
		};
		var textureBundleHiUnknown = new Bundle
		{
			Name = "Tex-bundle-hi-generic",
		};
		var textureBundle2HiUnknown = new Bundle
		{
			Name = "Tex-bundle-2-hi-generic",
		};
		var textureBundle2LoUnknown = new Bundle
		{
			Name = "Tex-bundle-2-lo-generic",
		};
		var textureBundle2HiTegra = new Bundle
		{
			Name = "Tex-bundle-2-hi-tegra",
		};
		var textureBundle3HiUnknown = new Bundle
		{
			Name = "Tex-bundle-3-hi-generic",
		};
		
		// Expected survivors: the hi Adreno variant of Tex-bundle, and for Tex-bundle-2, which has
		// no Adreno variant, the hi generic one. Lo variants drop with half resolution off, Tegra
		// variants drop for the GPU family, and Tex-bundle-hi-generic drops because an Adreno
		// variant of the same bundle exists.
		var unlockedTextureBundle = new EVTELIX.Bundles.Bundle(textureBundleHiAdreno);
		var unlockedTextureBundle2 = new EVTELIX.Bundles.Bundle(textureBundle2HiUnknown);
		
		var bundles = new [] { unlockedTextureBundle, new EVTELIX.Bundles.Bundle(textureBundleLoAdreno), new EVTELIX.Bundles.Bundle(textureBundleHiTegra), new EVTELIX.Bundles.Bundle(textureBundleHiUnknown), unlockedTextureBundle2, new EVTELIX.Bundles.Bundle(textureBundle2LoUnknown), new EVTELIX.Bundles.Bundle(textureBundle2HiTegra)}.ToList();
		
		var locks = new TestableLocks(new HashSet<UnlockableContent>(), bundles, new List<EVTELIX.Cars.Car>());
		
		var bundlesToDownload = locks.UnlockedBundles;
		
		Assert.That(bundlesToDownload.Count(), Is.EqualTo(2));
		Assert.True(bundlesToDownload.Contains(unlockedTextureBundle));
		Assert.True(bundlesToDownload.Contains(unlockedTextureBundle2));
	}
	
	[Test]
	public void OnlyUnlockedTextureBundlesDownloaded()
	{
		QualityManager.useHalfResolutionTextures = false;
		GpuInfo.instance.family = GpuFamily.ADRENO;

		// Both fit the hardware, so only the -lockN suffix decides: with only POST_FIRST_STAGE
		// unlocked, the lock42 bundle passes and the lock1 bundle is withheld.
		var unlockedTextureBundle = new EVTELIX.Bundles.Bundle(new Bundle { Name = "Tex-bundle-1-hi-adreno-lock42" });
		var unlockedTextureBundle2 = new EVTELIX.Bundles.Bundle(new Bundle { Name = "Tex-bundle-2-hi-adreno-lock1" });
		var bundles = new [] { unlockedTextureBundle, unlockedTextureBundle2 }.ToList();
		
		var unlockedContent = new HashSet<EVTELIX.Network.Thrift.Model.UnlockableContent>();
		unlockedContent.Add(EVTELIX.Network.Thrift.Model.UnlockableContent.POST_FIRST_STAGE);
		var locks = new TestableLocks(unlockedContent, bundles, new List<EVTELIX.Cars.Car>());
		
		var bundlesToDownload = locks.UnlockedBundles;
		
		Assert.That(bundlesToDownload.Count(), Is.EqualTo(1));
		Assert.True(bundlesToDownload.Contains(unlockedTextureBundle));
	}
	
	[Test]
	public void CarThumbnailBundleIsChosenAccordingToScreenResolution()
	{
		// With half resolution on, CarThumbnails-lo must pass and CarThumbnails-hi be dropped.
		QualityManager.useHalfResolutionTextures = true;

		var carThumbnailsLo = new Bundle { Name = "CarThumbnails-lo" };
		var carThumbnailsHi = new Bundle { Name = "CarThumbnails-hi" };
		
		var unlockedLo = new EVTELIX.Bundles.Bundle(carThumbnailsLo);
		var bundles = new [] { unlockedLo, new EVTELIX.Bundles.Bundle(carThumbnailsHi) }.ToList();
		
		var locks = new TestableLocks(new HashSet<EVTELIX.Network.Thrift.Model.UnlockableContent>(), bundles, new List<EVTELIX.Cars.Car>());
		
		var bundlesToDownload = locks.UnlockedBundles;
		
		Assert.That(bundlesToDownload.Count(), Is.EqualTo(1));
		Assert.True(bundlesToDownload.Contains(unlockedLo));
	}

	/// <summary>
	/// Wraps a Thrift Car in EVTELIX.Cars.Car, taking its Id from carId; cars are active unless
	/// false is passed.
	/// </summary>
	private EVTELIX.Cars.Car CreateCar(string assetName, Tier tier, CarClass carClass, bool active = true)
	{
		return new EVTELIX.Cars.Car(new Car()
		{
			Id = carId++,
			AssetName = assetName,
			Tier = tier,
			Cls = carClass,
			Active = active,
		});
	}
}

namespace Mocks
{
    /// <summary>
    /// Every override answers at once through its callback, never asynchronously, and sets a public
    /// flag so a test can see which calls were made; the failure flags turn the matching calls into
    /// errors.
    /// </summary>
    public class MockClient : OfflineClient
    {
		public bool loginCalled = false;
		/// <summary>
		/// When set, the user-id Login reports an AUTHENTICATION_ERROR ClientServerException
		/// instead of success.
		/// </summary>
		public bool loginAuthenticationError = false;
		public bool loginUsernameCalled = false;
		public bool getUpdatesCalled = false;
		public bool registerUserAndLoginCalled = false;
		public bool registerUserAndLoginFailure = false;
		public bool facebookLoginCalled = false;
		
		/// <summary>
		/// Filled by the dependency injector; Sync calls it, so the client must be injected before
		/// Sync is used.
		/// </summary>
		[Inject]
		private OfflineModeManager _offlineModeManager;
		
		public override void Login (long userId, byte[] passwordHash, Action<bool> onSuccess, Action<Exception> onFailure)
		{
			loginCalled = true;
			if(loginAuthenticationError)
			{
				onFailure(new ClientServerException(ResponseError.AUTHENTICATION_ERROR));
			}
			else
			{
				onSuccess(false);
			}
		}
		
		public override void Login (string username, byte[] passwordHash, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
		{
			loginUsernameCalled = true;
			// Reports success with 1 and a null array whatever username and hash are given.
			onSuccess(1, null);
		}
		
		public override void Sync (SyncRequest request, Action<SyncResponse> onSuccess, Action<Exception> onFailure)
		{
			getUpdatesCalled = true;
			// The response is at version 0 with one player car made by the offline mode manager
			// and a profile named MockProfile.
			var syncResponse = new SyncResponse();
			syncResponse.PlayerCars = new PlayerCars();
			syncResponse.PlayerCars.Version = 0;
			syncResponse.PlayerCars.Items = new List<PlayerCar>();
			syncResponse.PlayerCars.Items.Add(_offlineModeManager.CreateThriftPlayerCar(null));
			syncResponse.Profile = new Profile();
			syncResponse.Profile.Username = "MockProfile";
			syncResponse.Profile.Version = 0;
			
			onSuccess( syncResponse );
		}
		
		public override void RegisterUserAndLogin (Action<long, byte[]> onSuccess, Action<Exception> onFailure)
		{
			registerUserAndLoginCalled = true;
			if(registerUserAndLoginFailure)
			{
				// Failure is reported as a SocketException, the same type a network error would
				// raise.
				onFailure( new System.Net.Sockets.SocketException() );
			}
			else
			{
				onSuccess(1, null);
			}
		}
		
		public override void FacebookLogin (string accessToken, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
		{
			facebookLoginCalled = true;
			onSuccess(1, null);
		}
		public override void SyncEvents (EVTELIX.PlayerCars.PlayerCar playerCar, System.Action onSuccess, System.Action<System.Exception> onFailure)
		{
			onSuccess();
		}
		
		public override void Customize (EVTELIX.PlayerCars.PlayerCar playerCar, Customization customization, Price prise, System.Action onSuccess, System.Action<System.Exception> onFailure)
		{
			// Writes the customization straight onto the car and ignores the price.
			playerCar.Customization = customization;
			onSuccess();
		}
		
		public override void ChangePlayerCarName (EVTELIX.PlayerCars.PlayerCar playerCar, string name, System.Action onSuccess, System.Action<System.Exception> onFailure)
		{
			// Renames the car locally before reporting success.
			playerCar.Name = name;
			onSuccess();
		}

    }

	/// <summary>
	/// Login always succeeds, passing the strings "0" and "1" to the callback.
	/// </summary>
	public class MockFacebookClient : FacebookClient
	{
		public bool loginCalled = false;
		
		public override void Login (System.Action<string, string> onSuccess, System.Action<System.Exception> onFailure)
		{
			loginCalled = true;
			onSuccess("0", 1.ToString());
		}
	}
	
	/// <summary>
	/// Persist only records that it was called and writes nothing; GetPrice falls back to a new
	/// empty Price when the base lookup finds none, so it never returns null.
	/// </summary>
	public class MockSettings : OfflineSettings
	{
		public bool persistCalled = false;
		
		public MockSettings(EVTELIX.Settings settings) : base(settings)
		{

		}
		
		internal override void Persist ()
		{
			persistCalled = true;
		}
		
		public override EVTELIX.Network.Thrift.Model.Price GetPrice (int id)
		{
			var price = base.GetPrice(id);
			if(price != null)
			{
				return price;
			}
			return new Price();
		}
	}
	
	/// <summary>
	/// Download ignores the given bundles and progress callback, records the call and completes at
	/// once.
	/// </summary>
	public class MockBundleDownloader : EVTELIX.BundleDownloader
	{
		public bool downloadUpdatesCalled = false;
		
		public override void Download (System.Collections.Generic.IEnumerable<EVTELIX.Bundles.Bundle> updates, System.Action<float> onProgress, System.Action onCompletion, System.Action<System.Exception> onFailure)
		{
			downloadUpdatesCalled = true;
			onCompletion();
		}
	}
}
