/*
 * Loads and caches car-related assets from bundles supplied by BundleManager. These cover the
 * shared car assets with the paint material library, brand logos, car prefabs for garage and race,
 * thumbnails and rims. PreloadAssets must finish before LoadPrefab or PreloadRims, because both
 * throw while the shared bundle is missing. A car prefab needs two bundles, its tier-free shared
 * bundle and its garage or race bundle. The two load in parallel, and the asset is read once both
 * arrive. The last prefab is kept so that repeat requests skip loading.
 */
using EVTELIX.Network.Thrift.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarAssetManager : InjectTarget
{
    [Inject]
    public BundleManager bundleManager;
    [Inject]
    protected ApplicationEventDispatcher applicationEventDispatcher;
	protected CarPaintMaterialLibrary carPaintMaterialLibrary;
	private UnityEngine.Object lastCarPrefab;
	/// <summary>
	/// Set before the shared bundle finishes loading, so a second PreloadAssets call made meanwhile
	/// invokes its callback at once.
	/// </summary>
	protected bool preloaded;
	private readonly Dictionary<string, Texture2D> brandLogos = new Dictionary<string, Texture2D>();
	/// <summary>
	/// Tier suffixes stripped from car asset names so that tiers of one car share a bundle.
	/// </summary>
	private readonly static string[] TIERS = new string[]
	{
		"_rc",
		"_pro"
	};
	private AssetBundle sharedBundle;
	protected AssetBundle carRimsBundle;
	protected bool carRimsBundleIsRace;

	private static T LoadAndInstantiate<T>(AssetBundle bundle, string assetName) where T : class
	{
		return UnityEngine.Object.Instantiate(bundle.Load(assetName, typeof(T))) as T;
	}

	public virtual void PreloadAssets(Action callback)
	{
		if (!preloaded)
		{
			preloaded = true;
			bundleManager.LoadBundle("CarsSharedAssetBundle", bundle => LoadSharedAssets(bundle, callback));
		} 
		else
		{
			callback.Invoke();
		}
	}

	protected virtual void LoadSharedAssets(AssetBundle bundle, Action callback)
	{
		sharedBundle = bundle;
		carPaintMaterialLibrary = new CarPaintMaterialLibrary(bundle);
		// The PreloadAssets callback fires only after the brand logos have also been loaded.
		PreloadBrandLogos(callback);
	}

	public virtual void UnloadSharedAssets()
	{
		preloaded = false;
		carPaintMaterialLibrary = null;
		brandLogos.Clear();
		lastCarPrefab = null;
		UnloadCarRimsBundle();
		if (sharedBundle != null)
		{
			sharedBundle.Unload(true);
			sharedBundle = null;
		}
	}

	private void PreloadBrandLogos(Action callback)
	{
		bundleManager.LoadBundle("Brands", delegate(AssetBundle bundle)
        {
		    UnityEngine.Object[] assets = bundle.LoadAll(typeof(Texture2D));
            // Unload(false) frees the bundle while keeping the textures already loaded from it;
            // the logos are keyed by asset name.
            bundle.Unload(false);
            for (int i = 0; i < assets.Length; i++)
            {
                brandLogos[assets[i].name] = assets[i] as Texture2D;
            }
            callback();
        });
	}

	public virtual void LoadGarageCarPrefab(string name, Action<CarGarage> callback)
	{
		LoadPrefab(name, "-garage", callback);
	}

	public virtual void LoadRaceCarPrefab(string name, Action<CarDragRace> callback)
	{
		LoadPrefab(name, "-race", callback);
	}

	/// <summary>
	/// Strips only the first matching suffix, e.g. "abc_pro" becomes "abc"; a name with no tier is
	/// returned unchanged.
	/// </summary>
	public static string RemoveTier(string name)
	{
		for (int i = 0; i < TIERS.Length; i++)
		{
            string tier = TIERS[i];
            if (name.EndsWith(tier))
            {
                return name.Substring(0, name.Length - tier.Length);
            }
		}
		return name;
	}

	public static string SharedBundleName(string carAssetName)
	{
		return RemoveTier(carAssetName) + "-shared";
	}

	public static string BundleName(string carAssetName, string postfix)
	{
		return postfix.Equals("-shared") ? SharedBundleName(carAssetName) : carAssetName + postfix;
	}

	private void LoadPrefab<T>(string name, string bundleSuffix, Action<T> callback) where T : Component
	{
		// Cache hit only when type and name both match, so the same car asked for as garage and as
		// race loads again.
		if (lastCarPrefab != null && lastCarPrefab.GetType() == typeof(T) && lastCarPrefab.name == name)
		{
			callback.Invoke(lastCarPrefab as T);
			return;
		}
		CheckCarsSharedBundle(name);
		// These locals shadow the field sharedBundle. Each load callback stores its bundle and
		// calls onLoaded, and only the second arrival, seeing both non-null, starts the asset
		// load.
		AssetBundle sharedBundle = null, bundle = null;
		Action onLoaded = delegate
		{
			if (bundle != null && sharedBundle != null)
			{
				applicationEventDispatcher.StartCoroutine(LoadAssetFromBundle<T>(sharedBundle, bundle, name, delegate(T prefab)
				{
					lastCarPrefab = prefab;
					callback.Invoke(prefab);
				}));
			}
		};
		bundleManager.LoadBundle(SharedBundleName(name), delegate(AssetBundle b)
        {
            sharedBundle = b;
            onLoaded();
        });
		bundleManager.LoadBundle(name + bundleSuffix, delegate(AssetBundle b)
        {
            bundle = b;
            onLoaded();
        });
	}

	private void CheckCarsSharedBundle(string name)
	{
		if (sharedBundle == null)
		{
			throw new Exception("Can not load car " + name + " CarsSharedBundle is not preloaded");
		}
	}

	protected virtual IEnumerator LoadAssetFromBundle<T>(AssetBundle sharedBundle, AssetBundle bundle, string name, Action<T> callback) where T : Component
	{
		AssetBundleRequest request = bundle.LoadAsync(name, typeof(T));
		yield return request;
        UnityEngine.Object asset = request.asset;
		if (asset == null)
		{
			throw new Exception(string.Concat("Asset ", name, " (", typeof(T), ") not found in bundle ", bundle.name, ", probably component ", typeof(T), " reference is lost on car game object"));
		}
		// Both bundles are unloaded with false once the prefab is read, keeping the loaded prefab
		// and its dependencies alive.
		bundle.Unload(false);
		sharedBundle.Unload(false);
		callback((T) asset);
	}

	/// <summary>
	/// Only drops the reference, and memory is reclaimed by UnloadUnusedAssets unless the caller
	/// passes false.
	/// </summary>
	public virtual void UnloadLastCarPrefab(bool invokeUnloadUnused = true)
	{
		if (lastCarPrefab != null)
		{
			lastCarPrefab = null;
			if (invokeUnloadUnused)
			{
				Resources.UnloadUnusedAssets();
			}
		}
	}

	public virtual Texture2D GetBrandLogo(string brandName)
	{
		// Spaces are removed before lookup, e.g. "Some Brand" looks up "SomeBrand"; an unknown
		// brand returns null.
		brandName = brandName.Replace(" ", string.Empty);
		return brandLogos.ContainsKey(brandName) ? brandLogos[brandName] : null;
	}

    public virtual void LoadCarThumbnails(Action<Dictionary<string, Texture2D>> callback)
    {
        // The low or high resolution set is chosen by the quality setting, and the result maps
        // texture names to textures.
        bundleManager.LoadBundle("CarThumbnails" + (QualityManager.useHalfResolutionTextures ? "-lo" : "-hi"), delegate(AssetBundle bundle) {
            UnityEngine.Object[] assets = bundle.LoadAll(typeof(Texture2D));
            bundle.Unload(false);
            Dictionary<string, Texture2D> thumbnails = new Dictionary<string, Texture2D>();
            for (int i = 0; i < assets.Length; i++)
            {
                thumbnails[assets[i].name] = assets[i] as Texture2D;
            }
            callback(thumbnails);
        });
    }

	public Material CreateMaterial(string shaderName)
	{
		return bundleManager.CreateMaterial("ShaderLibrary/" + shaderName);
	}

	public Material CreateMaterial(PaintFinishType? materialType, Color color)
	{
		return carPaintMaterialLibrary.createMaterial(materialType, color);
	}

	public virtual void PreloadRims(bool race, Action callback)
	{
		if (sharedBundle == null)
		{
			throw new Exception("CarsSharedAssetBundle should be loaded before rims bundle");
		}
		// The loaded rims bundle is reused only when it was loaded for the same mode; otherwise it
		// is unloaded and the other mode's bundle is loaded.
		if (carRimsBundle != null && race == carRimsBundleIsRace)
		{
			callback.Invoke();
		} 
		else 
		{
			UnloadCarRimsBundle();
            bundleManager.LoadBundle("CarRims-" + (race ? "race" : "garage"), bundle => 
            {
                carRimsBundle = bundle;
                callback.Invoke();
            });
		}
		// Recorded right away, before an asynchronous load has delivered carRimsBundle.
		carRimsBundleIsRace = race;
	}

	public virtual void UnloadCarRimsBundle()
	{
		if (carRimsBundle != null)
		{
			carRimsBundle.Unload(false);
			carRimsBundle = null;
		}
	}

	/// <summary>
	/// Needs PreloadRims to have completed, because carRimsBundle is read directly.
	/// </summary>
	public virtual CarRim GetRim(string id)
	{
		return carRimsBundle.Load(id, typeof (CarRim)) as CarRim;
	}
}
