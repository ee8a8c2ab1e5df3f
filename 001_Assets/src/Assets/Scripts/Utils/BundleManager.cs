/*
 * Prepares, loads and unloads the asset bundles that live under EVTELIX.Bundles.Path, and reads
 * build version data from a "version" text resource. PrepareResourceBundles parses the version,
 * clears the bundle records if the bundle hash changed, and runs two unpackers. One reads an
 * Android expansion file and the other reads the FileTable resource list. Each unpacker writes
 * bundles that are newer than the recorded timestamp to disk. The core resources bundle is then
 * loaded, and every other bundle load throws until it is present. LoadBundleWithExternalTextures
 * also instantiates a cached TextureAssetResolver and waits for its PatchAsync.
 */
#define EVTELIX_DEBUG

using EVTELIX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = EVTELIX.Debug;
using Bundle = EVTELIX.Bundles.Bundle;

public class BundleManager : InjectTarget
{
	[Inject]
	private ApplicationEventDispatcher appEventDispatcher;
	[Inject]
	public Settings settings;

	/// <summary>
	/// The version fields are static and filled by InitVersion, so their getters return null or
	/// defaults until PrepareResourceBundles has run.
	/// </summary>
	private static string version_;
	private static string bundle_hash_;
	private static string market_version_ = "0.0.0";
	private static int revision_;
	/// <summary>
	/// coreResourcesBundle is the gate checked by CheckCoreResources, and coreResourcesShaders is
	/// the lookup list for CreateMaterial; both are cleared together in UnloadCoreResources.
	/// </summary>
	private AssetBundle coreResourcesBundle;
	private UnityEngine.Object[] coreResourcesShaders;
	/// <summary>
	/// Keyed by bundle name and holding at most one live resolver per name; an older instance is
	/// destroyed when the same bundle is loaded again.
	/// </summary>
	private readonly Dictionary<string, TextureAssetResolver> textureAssetResolverCache = new Dictionary<string, TextureAssetResolver>();

	public static string FileTableResourceName
	{
		get
		{
			return "FileTable" + GetPlatformSuffix();
		}
	}

    public virtual void LoadBundle(string name, Action<AssetBundle> callback)
    {
        appEventDispatcher.StartCoroutine(LoadBundleAsync(name, callback));
    }

    /// <summary>
    /// Returns null unless some file in the bundles folder starts with the name; the file it then
    /// opens is the exact name.
    /// </summary>
    public static AssetBundle LoadUncompressedBundle(string name)
	{
		return Directory.GetFiles(EVTELIX.Bundles.Path, name + "*").Length > 0 ? UnityEngine.AssetBundle.CreateFromFile(EVTELIX.Bundles.Path + "/" + name) : null;
	}

	public virtual void LoadBundleWithExternalTextures(string name, Action<AssetBundle> callback)
	{
		LoadBundle(name, bundle => appEventDispatcher.StartCoroutine(LoadExternalTextures(name, bundle, () => callback(bundle))));
	}

	protected IEnumerator LoadExternalTextures(string name, AssetBundle bundle, Action callback)
	{
		// The resolver is looked up under the bundle's own name, so every bundle loaded this way
		// must contain an asset of that name with a TextureAssetResolver component.
		TextureAssetResolver resolverPrefab = bundle.Load(name, typeof(TextureAssetResolver)) as TextureAssetResolver;
		if (resolverPrefab == null)
		{
			throw new Exception(string.Concat("Asset ", name, " not found in bundle ", bundle.name, ", probably component ", typeof(TextureAssetResolver), " is lost"));
		}
		TextureAssetResolver resolverInstance;
		if (textureAssetResolverCache.TryGetValue(name, out resolverInstance))
		{
			textureAssetResolverCache.Remove(name);
			UnityEngine.Object.Destroy(resolverInstance.gameObject);
		}
		resolverInstance = (UnityEngine.Object.Instantiate(resolverPrefab.gameObject) as GameObject).GetComponent<TextureAssetResolver>();
		// Hidden and kept across scene loads so that the patched textures outlive the scene that
		// requested them.
		resolverInstance.gameObject.hideFlags = HideFlags.HideInHierarchy;
		UnityEngine.Object.DontDestroyOnLoad(resolverInstance.gameObject);
		textureAssetResolverCache.Add(name, resolverInstance);
		// The callback runs only after the resolver's PatchAsync coroutine has finished.
		yield return appEventDispatcher.StartCoroutine(resolverInstance.PatchAsync());
		callback.Invoke();
	}

    public virtual void PrepareResourceBundles(Action callback)
    {
        // InitVersion must run first, because CheckBundlesHashChanged compares against the
        // bundle_hash_ it sets.
        InitVersion();
        CheckBundlesHashChanged();
        appEventDispatcher.StartCoroutine(PrepareResourceBundlesAsync(callback));
    }

    private void CheckBundlesHashChanged()
    {
        // On the first run the current hash is stored, so nothing is cleared.
        if (settings.BundlesHash == null)
        {
            settings.BundlesHash = GetBundlesHash();
        }
        if (GetBundlesHash() != settings.BundlesHash)
        {
            // When the build's bundle hash differs from the stored one, all recorded bundles are
            // forgotten, so the unpackers compare against an empty record.
            settings.Bundles.Clear();
            settings.BundlesHash = GetBundlesHash();
        }
    }

    private static void InitVersion()
	{
		TextAsset textAsset = Resources.Load("version", typeof(TextAsset)) as TextAsset;
		// Expects space-separated fields, e.g. "v1.4.0 321 a1b2c3" gives market version "1.4.0",
		// revision 321 and hash "a1b2c3". A missing or empty resource leaves market version
		// "0.0.0", and revision_ and bundle_hash_ keep their previous values.
		version_ = (textAsset == null) ? null : textAsset.text.Trim();
		market_version_ = "0.0.0";
		if (!String.IsNullOrEmpty(version_))
		{
			string[] splitedVersions = version_.Split(' ');
			if (splitedVersions.Length >= 1)
			{
				market_version_ = splitedVersions[0];
				if (market_version_.StartsWith("v"))
				{
					market_version_ = market_version_.Substring(1);
				}
			}

			int outRevision;
			// A revision field that is not an integer is ignored.
			if (splitedVersions.Length >= 2 && int.TryParse(splitedVersions[1], out outRevision))
			{
				revision_ = outRevision;
			}

			if (splitedVersions.Length >= 3)
			{
				bundle_hash_ = splitedVersions[2];
			}
		}
	}

    public IEnumerator PrepareResourceBundlesAsync(Action onComplete)
    {
        LoadingScreen loadingScreen = UIScreenStaticManager.ShowLoadingScreen(null);
        using (BundlesUnpacker appResourcesUnpacker = new AppResourcesUnpacker())
        {
            using (BundlesUnpacker expansionFileUnpacker = new AndroidExpansionFileUnpacker())
            {
                // Progress is the unpacked index divided by the combined entry count of both
                // sources, e.g. index 30 of 120 entries shows 0.25. The bar is switched on lazily
                // at the first unpacked bundle, so a run where everything is up to date never
                // shows it.
                Action<int> onProgress = delegate(int progress)
                {
                    if (!loadingScreen.HasProgressBar())
                    {
                        loadingScreen.SwitchProgressBar(true);
                    }
                    loadingScreen.SetProgress((float)progress / (float)(expansionFileUnpacker.GetSize() + appResourcesUnpacker.GetSize()));
                };
                // The expansion file is unpacked first, then the app resources, each waiting for
                // the other to finish.
                yield return appEventDispatcher.StartCoroutine(expansionFileUnpacker.UnpackBundles(settings.Bundles, onProgress));
                yield return appEventDispatcher.StartCoroutine(appResourcesUnpacker.UnpackBundles(settings.Bundles, onProgress));
                System.GC.Collect();
                Debug.Log("BundleManager::PrepareResourceBundles: " + (expansionFileUnpacker.GetSize() + appResourcesUnpacker.GetSize()) + " downloaded bundles");
            }
        }
        // Runs after both unpackers are disposed, so the core bundle is loaded from the freshly
        // written files.
        LoadCoreResources(onComplete);
    }

    private static string[] LoadAllResourceBundles()
	{
		TextAsset textAsset = Resources.Load(FileTableResourceName, typeof(TextAsset)) as TextAsset;
		if (textAsset == null)
		{
			return new string[0];
		}
		// A trailing newline leaves an empty last row, which is dropped: "a\nb\n" becomes ["a",
		// "b"]. A missing FileTable yields an empty list, so nothing is unpacked from resources.
		string[] rows = textAsset.text.Split('\n');
		if (string.IsNullOrEmpty(rows.Last()))
		{
			rows = rows.Take(rows.Length - 1).ToArray();
		}
		Resources.UnloadAsset(textAsset);
		return rows;
	}

	private void LoadCoreResources(Action onComplete)
	{
		// If the bundle is already loaded, onComplete is invoked synchronously without reloading.
		if (coreResourcesBundle == null)
		{
			LoadBundle("coreResources", delegate(AssetBundle bundle)
			{
				coreResourcesBundle = bundle;
				// All shaders are kept so that CreateMaterial can search them by name.
				coreResourcesShaders = bundle.LoadAll(typeof(Shader));
				onComplete.Invoke();
			});
		}
		else
		{
			onComplete.Invoke();
		}
	}

	public void UnloadCoreResources()
	{
		if (coreResourcesBundle != null)
		{
			// Unload(true) also destroys objects loaded from the bundle, so materials made from
			// its shaders lose them.
			coreResourcesBundle.Unload(true);
			coreResourcesBundle = null;
			coreResourcesShaders = null;
		}
	}

	/// <summary>
	/// Linear search by full shader name; returns null when core resources are not loaded or no
	/// shader matches.
	/// </summary>
	public virtual Material CreateMaterial(string shaderName)
	{
		if (coreResourcesShaders != null)
		{
            foreach (UnityEngine.Object o in coreResourcesShaders)
            {
                Shader shader = o as Shader;
                if (shader != null && shader.name == shaderName)
                {
                    return new Material(shader);
                }
            }
		}
		return null;
	}

    public IEnumerator LoadBundleAsync(string name, Action<AssetBundle> callback)
    {
        Debug.Assert(settings.Bundles.ContainsBundle(name), "Bundle '{0}' not exists in Settings.Bundles", name);
        // Throws for any bundle other than coreResources until coreResources has been loaded.
        CheckCoreResources(name);
        // Loads the bundle from the local bundles folder through a file URL; a load error becomes
        // an exception thrown inside the coroutine, and the callback is then never invoked.
        WWW www = new WWW("file:///" + EVTELIX.Bundles.Path + "/" + name);
        yield return www;
        if (www.error != null)
        {
            throw new Exception(name + " bundle load failed, try rebuilding the bundle from Editor menu > Tools > Bundles. " + www.error);
        }
        AssetBundle bundle = www.assetBundle;
        // The AssetBundle is taken before the WWW is disposed.
        www.Dispose();
        callback.Invoke(bundle);
        yield break;
    }

    private void CheckCoreResources(string name)
    {
        if (name != "coreResources" && coreResourcesBundle == null)
        {
            throw new Exception("Can not load bundle " + name + " coreResources is not preloaded");
        }
    }

    public static string GetPlatformSuffix()
	{
		return "-" + EVTELIX.Network.Util.Platform.ToString().ToLower();
	}

	public static string GetVersion()
	{
		return version_;
	}

	public static string GetBundlesHash()
	{
		return bundle_hash_;
	}

	public static int GetRevision()
	{
		return revision_;
	}

	public static string GetMarketVersion()
	{
		return market_version_;
	}

    /// <summary>
    /// The unpacking loop is shared, while subclasses supply the index-based iteration, the size
    /// and the per-entry unpacking. SkipCurrent lets sources that advance a cursor move past an
    /// entry that was not unpacked.
    /// </summary>
    private abstract class BundlesUnpacker : IDisposable
    {
        public abstract bool HasNext(int i);
        public abstract string GetCurrentName(int i);
        public abstract void UnpackCurrent(int i, string bundleName, int timestamp, Bundles bundles, Action<int> onProgress);
        public abstract int GetSize();

        public virtual void SkipCurrent()
        {
        }

        public virtual void Dispose()
        {
        }

        public IEnumerator UnpackBundles(Bundles bundles, Action<int> onProgress)
        {
            // Names end in -timestamp-six-char-suffix, e.g. "Cars-shared-1400000000-a1b2c3" gives
            // name "Cars-shared" and timestamp 1400000000. A non-matching name leaves group 2
            // empty, and int.Parse throws.
            Regex bundleNameRegex = new Regex("^(.*)-([0-9]+)-[a-z0-9]{6}$");

            for (int i = 0; HasNext(i); ++i)
            {
                Match match = bundleNameRegex.Match(GetCurrentName(i));
                string bundleName = match.Groups[1].Value;
                int timestamp = int.Parse(match.Groups[2].Value);

                // Only entries newer than the recorded timestamp are written, and each one written
                // waits for the end of the frame before the next.
                if (timestamp > bundles.GetBundleTimestamp(bundleName))
                {
                    UnpackCurrent(i, bundleName, timestamp, bundles, onProgress);
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    SkipCurrent();
                }
            }
        }

        protected Bundle AddBundle(Bundles bundles, string name, int timestamp, int length)
        {
            Bundle bundle = new Bundle(name, timestamp, length);
            Debug.Log("BundleManager::AddBundle: {0}", bundle);
            bundles.AddBundle(bundle);
            return bundle;
        }
    }

    private class AppResourcesUnpacker : BundlesUnpacker
    {
        /// <summary>
        /// The resource list is read when the unpacker is constructed.
        /// </summary>
        private string[] resourceBundles = LoadAllResourceBundles();

        public override int GetSize()
        {
            return resourceBundles.Length;
        }

        public override bool HasNext(int i)
        {
            return i < resourceBundles.Length;
        }

        public override string GetCurrentName(int i)
        {
            return resourceBundles[i];
        }

        public override void UnpackCurrent(int i, string bundleName, int timestamp, Bundles bundles, Action<int> onProgress)
        {
            GC.Collect();
            // The list entry plus the platform suffix names the TextAsset whose bytes are the
            // bundle file.
            TextAsset asset = Resources.Load(resourceBundles[i] + GetPlatformSuffix(), typeof(TextAsset)) as TextAsset;
            AddBundle(bundles, bundleName, timestamp, asset);
            Resources.UnloadAsset(asset);
            onProgress(i);
        }

        private void AddBundle(Bundles bundles, string name, int timestamp, TextAsset asset)
        {
            EVTELIX.Bundles.PrepareBundlesPathIfNotExists();
            Bundle bundle = base.AddBundle(bundles, name, timestamp, asset.bytes.Length);
            // The bundle is written to its final path, and any leftover file at its download path
            // is removed.
            File.WriteAllBytes(bundle.Path, asset.bytes);
            if (File.Exists(bundle.DownloadPath))
            {
                File.Delete(bundle.DownloadPath);
            }
        }
    }

	private class AndroidExpansionFileUnpacker : BundlesUnpacker
	{
		private AndroidExpansionFilePacker packer = new AndroidExpansionFilePacker();

		public override void Dispose()
		{
			packer.Close();
		}

		public override int GetSize()
		{
			return packer.GetSize();
		}

		/// <summary>
		/// Ignores the index and iterates on the packer's cursor until CurrentName returns null.
		/// </summary>
		public override bool HasNext(int i)
		{
			return packer.CurrentName() != null;
		}

		public override string GetCurrentName(int i)
		{
			return packer.CurrentName();
		}

		public override void UnpackCurrent(int i, string bundleName, int timestamp, Bundles bundles, Action<int> onProgress)
		{
			AddBundle(bundles, bundleName, timestamp, packer);
			onProgress.Invoke(i);
		}

		public override void SkipCurrent()
		{
			packer.SkipCurrent();
		}

		private void AddBundle(Bundles bundles, string name, int timestamp, AndroidExpansionFilePacker packer)
		{
			// The stored length is the packer's current entry length cast to int.
			Bundle bundle = AddBundle(bundles, name, timestamp, (int) packer.CurrentLength());
			packer.SaveCurrent(bundle.Path);
		}
	}

}
