/*
 * Boots each scene. Start resolves the server host, injects dependencies, optionally switches to
 * offline mode and, once resource bundles are ready, runs optional preloads of car assets, then
 * rims, then UI assets. The chain ends in LoginAndInstantiatePrefabs, which logs in the selected
 * profile, falling back to other stored profiles on failure. It then syncs the profile and calls
 * InstantiatePrefabs to create the environment and screens. The static prefabsLoaded flag and
 * onPrefabsInstantiated event let other code defer work until that moment through
 * RunOnPrefabsLoaded. Update keeps the screen on whichever landscape side the device faces.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using EVTELIX;
using UnityEngine;

public class Initializer : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared by every Initializer; Awake resets it per scene and
	/// InstantiatePrefabs sets it.
	/// </summary>
	private static bool prefabsLoaded;

	public bool offlineMode;
	public string screenPrefab;
	public bool instantiateEnvironment;
	public string environmentPrefab;
	public bool loadGarageRims;
	public TextAsset hostsConf;
	public GameObject fpsMeterPrefab;
	public GameObject loadingRootPrefab;
	public bool loadUIAssets = true;
	public bool instantiateScreen = true;
	public string sceneBackgroundPrefab = string.Empty;
    public bool loadCarAssets = true;

    public MusicController musicController;
	
	[Inject]
	private Settings settings;
	[Inject]
	private UIAssetManager assetManager;
	[Inject]
	private BundleManager bundleManager;
    [Inject]
    private CarAssetManager carAssetManager;
	[Inject]
	private PlayerManager playerManager;
	[Inject]
	private OfflineModeManager offlineModeManager;
	[Inject]
	private DecalLibrary decalLibrary;
	[Inject]
	private GoogleAnalytics googleAnalytics;
	[Inject]
	private SocialAchievementsHelper socialAchievementsHelper;
	[Inject]
	private FlurryAnalytics flurryAnalytics;
	[Inject]
	private MailsController mailsController;
	[Inject]
	private InAppPurchaseManager inAppPurchageManager;

	private static event Action onPrefabsInstantiated;

	/// <summary>
	/// Runs the action at once if this scene's prefabs already exist; otherwise queues it until
	/// InstantiatePrefabs fires and clears the queue.
	/// </summary>
	public static void RunOnPrefabsLoaded(Action action)
	{
		if (prefabsLoaded)
			action();
		else
			onPrefabsInstantiated += action;
	}

	/// <summary>
	/// Stays true across scenes until the first login callback takes the sync path, so the user id
	/// is set and a skipped login is still synced only on that first pass.
	/// </summary>
	private static bool firstScene = true;

	/// <summary>
	/// Profiles whose login failed in this scene, so the fallback never picks the same one twice.
	/// </summary>
	private readonly List<Profile> failedProfiles = new List<Profile>();

	private void Awake()
	{
		prefabsLoaded = false;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		UIScreenStaticManager.InstantiateLoadingRoot(loadingRootPrefab);
	}

	private void Start ()
	{
		InitServerConf();
		QualityManager.Init();
		DependencyInjector.Inject(this);
		InitOfflineMode();
		googleAnalytics.Log();

		InstantiateFpsMeter();

		bundleManager.PrepareResourceBundles(() => {
			CheckClientVersion();
			InitLocalization();

			decalLibrary.Init();
			// Each stage either loads and continues through its callback or calls the next stage
			// directly. For example, with loadCarAssets false, loadGarageRims true and
			// loadUIAssets false, rims are preloaded and then login starts.
			Action preloadUI = () => {
				if (loadUIAssets)
					assetManager.PreloadAssets(Application.loadedLevelName, LoginAndInstantiatePrefabs);
				else
					LoginAndInstantiatePrefabs();
			};

			Action preloadRims = () => {
				if (loadGarageRims)
					carAssetManager.PreloadRims(false, preloadUI);
				else
					preloadUI();
			};

            if (loadCarAssets)
                carAssetManager.PreloadAssets(preloadRims);
            else
                preloadRims();
		});
	}

	private void InitLocalization()
	{
		if (!Localization.isActive)
		{
			assetManager.LoadLocalizationPrefab((prefab) => {
				Instantiate(prefab);
			});
		}
	}

	private void CheckClientVersion()
	{
		// Only on the "Start" scene: a bundle revision differing from the stored one is saved and
		// invalidates the active session.
		if (Application.loadedLevelName == "Start" && settings.ClientRevision != BundleManager.GetRevision())
		{
			EVTELIX.Debug.Log("New client revision {0} (latest) != {1} (last known). Forcing client session invalidation.", BundleManager.GetRevision(), settings.ClientRevision);
			settings.ClientRevision = BundleManager.GetRevision();
			settings.Persist();
			playerManager.InvalidateActiveSession();
		}
	}
	
	void Update()
	{
		// _orientationRight records the side last applied, so Screen.orientation is set only on a
		// change. Portrait, face-up and other orientations leave it as it is.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight && !_orientationRight)
		{
			_orientationRight = true;
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft && _orientationRight)
		{
			_orientationRight = false;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	private static bool _orientationRight;

	private void InitOfflineMode()
	{
		if (offlineMode)
		{
			offlineModeManager.EnableOfflineMode();
			// Injection runs a second time so the fields are filled again after offline mode has
			// been enabled.
			DependencyInjector.Inject(this);
		}
	}

	private void InstantiateFpsMeter()
	{
		if (UnityEngine.Debug.isDebugBuild)
			Instantiate(fpsMeterPrefab);
	}

	private void InitServerConf()
	{
		// A host that is already set is kept. Otherwise debug builds read the "DEV" entry of
		// hostsConf and other builds the "LIVE" entry.
		if (String.IsNullOrEmpty(Options.Host))
		{
			var reader = new ByteReader(hostsConf);
			var hostConf = reader.ReadDictionary();
			Options.Host = hostConf[UnityEngine.Debug.isDebugBuild ? "DEV" : "LIVE"];
		}
	}

	private void LoginAndInstantiatePrefabs()
	{
		if (!offlineMode && settings.Profile != default(Profile))
		{
			playerManager.LoginCurrentProfile((skipped) => {
                if (firstScene)
                    flurryAnalytics.SetUserId(settings.Profile.Id.ToString("0"));

				// After a successful sync, achievements are activated. If prefabs were already
				// created on an earlier pass, only the loading screen is hidden. A failed sync
				// goes straight to InstantiatePrefabs.
				if (!skipped || firstScene)
                {
                    firstScene = false;
                    playerManager.SyncProfile(settings.Profile, () => {
                        socialAchievementsHelper.Activate((success) => {
                            if (!prefabsLoaded)
                                InstantiatePrefabs();
                            else
                                UIScreenStaticManager.HideLoadingScreen(); //Hide loading screen if we sync profile after unsuccess
                        });
                    }, InstantiatePrefabs);
                }
                else
					InstantiatePrefabs();
			}, () => {
				// The next stored profile not yet failed is tried. Once all have failed,
				// FirstOrDefault yields null and the recursion ends in the branch that
				// instantiates prefabs without logging in.
				failedProfiles.Add(settings.Profile);
				settings.Profile = settings.Profiles.Values.FirstOrDefault(p => !failedProfiles.Contains(p));
				LoginAndInstantiatePrefabs();
			});
		}
		else
		{
			InstantiatePrefabs();
		}
	}

	private void InstantiatePrefabs()
	{
		// Several login callbacks can reach here, and the guard keeps prefabs from being created
		// twice in one scene.
		if (prefabsLoaded)
		{
			UnityEngine.Debug.LogWarning("Prefabs already loaded.");
			return;
		}

		CheckAndDisableKeyboardInput();

		if (loadUIAssets && instantiateEnvironment)
			Instantiate(assetManager.GetPrefab(environmentPrefab));

		if (loadUIAssets && instantiateScreen)
		{
			if (sceneBackgroundPrefab.Length > 0)
				UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab(sceneBackgroundPrefab));

			UIScreenStaticManager.InstantiateScreen(assetManager.GetPrefab(GetScreenPrefab()));
		}

		if (musicController != null)
			musicController.Init();

		CheckAchievementsMessages();

		// Queued actions fire once; the queue is then emptied so later scenes start with none.
		ObjectExtensions.FireEvent(onPrefabsInstantiated);
		onPrefabsInstantiated = null;
		prefabsLoaded = true;
	}

	private void CheckAchievementsMessages()
	{
		if (AchievementMessageController.AchievementsOrder != null)
		{
			var achievementMessageController = FindObjectOfType(typeof(AchievementMessageController)) as AchievementMessageController;

			// The achievement popup is created only when achievements are waiting and no
			// controller exists yet.
			if (achievementMessageController == default(AchievementMessageController))
				UIScreenStaticManager.InstantiateScreen<AchievementMessageController>("ScreenPopup-Achievement");
		}
	}

	private string GetScreenPrefab()
	{
		// A one-shot override: the stored first screen is used once, then reset, so later scenes
		// fall back to screenPrefab.
		if (!String.IsNullOrEmpty(UIScreenStaticManager.FirstSceneScreen))
		{
			var prefab = UIScreenStaticManager.FirstSceneScreen;
			UIScreenStaticManager.ResetFirstSceneScreen();
			return prefab;
		}

		return screenPrefab;
	}

	private void CheckAndDisableKeyboardInput()
	{
		var operatingSystem = SystemInfo.operatingSystem;
		var apiIndex = operatingSystem.IndexOf("API-", StringComparison.Ordinal);
		if (apiIndex < 0)
			return;
		// Takes at most six characters from "API-" on. For example, "... API-15 ..." gives
		// "API-15", then "15", which is below 16 and hides the keyboard's input field. A string
		// without "API-" leaves input unchanged.
		operatingSystem = operatingSystem.Substring(apiIndex, Math.Min(6, operatingSystem.Length - apiIndex));
		operatingSystem = operatingSystem.Replace("API-", String.Empty);

		int apiLevel;
		if (int.TryParse(operatingSystem, out apiLevel) && apiLevel < 16)
			TouchScreenKeyboard.hideInput = true;
	}
}
