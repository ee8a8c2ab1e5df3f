/*
 * Keeps a static registry of enabled components keyed by texture name, so a texture can be loaded
 * by name alone from a bundle that has already been downloaded. The bundle is chosen to match the
 * current GPU family and resolution setting. A call runs through the static LoadAsync, the
 * registry lookup, the instance coroutine, the saved bundle list in settings, the bundle manager,
 * and then OnLoaded, which caches a weak reference and calls the callback. A name is found only
 * after an instance holding it has run OnEnable. ClearCache empties both static dictionaries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bundle = EVTELIX.Bundles.Bundle;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class TextureAssetBundle : MonoBehaviour {

	/// <summary>
	/// This counts every name in the enum, GENERIC included, but convertGpuFamilyToIndex only
	/// yields indices 0 to 3.
	/// </summary>
	public static readonly int GpuFamilyCount = Enum.GetNames(typeof(GpuFamily)).Length;

	/// <summary>
	/// The key is the base bundle name. Weak references let unused textures be collected, and
	/// LoadAsync drops entries whose target is gone.
	/// </summary>
	private static Dictionary<string, WeakReference> _textureCache = new Dictionary<string, WeakReference>();
	/// <summary>
	/// Several enabled instances can share one name, and lookups always use the first one in the
	/// list.
	/// </summary>
	private static Dictionary<string, List<TextureAssetBundle>> _bundleCache = new Dictionary<string, List<TextureAssetBundle>>();

	[SerializeField]
	private bool _loadOnDemand;
	[SerializeField]
	private Texture2D _texture;
	[SerializeField]
	private string _bundleName;

	public bool loadOnDemand {
		get { return _loadOnDemand; }
	}

	public Texture texture {
		get { return _texture; }
	}

	[Inject] private BundleManager bundleManager;
	[Inject] private ApplicationEventDispatcher applicationEventDispatcher;
	[Inject] private EVTELIX.Settings settings;

	public bool loadIfUnlocked;
	public UnlockableContent unlockable;

	[SerializeField]
	private TextureFormat[] _textureFormatOverrides = new TextureFormat[GpuFamilyCount];
	[SerializeField]
	private bool[] _textureFormatOverridesMask = new bool[GpuFamilyCount];
	[SerializeField]
	private int[] _textureSizeOverrides = new int[GpuFamilyCount];
	[SerializeField]
	private bool[] _textureSizeOverridesMask = new bool[GpuFamilyCount];

	/// <summary>
	/// This resets every GPU slot to no overrides. The texture name becomes the registry key once
	/// the component is enabled.
	/// </summary>
	public void Init(Texture2D texture) {
		this._texture = texture;
		this._bundleName = texture.name;

		for (int i = 0; i < GpuFamilyCount; i++) {
			this._textureFormatOverridesMask[i] = false;
			this._textureFormatOverrides[i] = TextureFormat.ARGB32;
			this._textureSizeOverridesMask[i] = false;
			this._textureSizeOverrides[i] = 4096;
		}
	}

	/////// FOR DOWNLOADING
	void OnEnable() {
		// Injection runs only when a dependency is missing, so enabling the component again does
		// not inject again.
		if (bundleManager == null || applicationEventDispatcher == null) {
			DependencyInjector.Inject(this);
		}

		List<TextureAssetBundle> bundles;
		if (!_bundleCache.TryGetValue(_bundleName, out bundles)) {
			bundles = new List<TextureAssetBundle>();
			_bundleCache.Add(_bundleName, bundles);
		}
		bundles.Add(this);
	}

	void OnDisable() {
		List<TextureAssetBundle> bundles;
		// An emptied list is removed, so a later lookup by this name returns null and not an empty
		// list.
		if (_bundleCache.TryGetValue(_bundleName, out bundles)) {
			bundles.Remove(this);
			if (bundles.Count == 0) {
				_bundleCache.Remove(_bundleName);
			}
		}
	}

	/// <summary>
	/// With no registered instance, the callback runs at once with null. Otherwise the coroutine
	/// runs on the dispatcher and the result arrives later.
	/// </summary>
	public static void LoadAsync(string textureName, Action<Texture2D> callback) {
		TextureAssetBundle bundle = GetTextureAssetBundle(textureName);
		if (bundle != null) {
			bundle.applicationEventDispatcher.StartCoroutine(bundle.LoadAsync(callback));
		} else {
			callback(null);
		}
	}

	/// <summary>Attempts to find a TextureAssetBundle by its texture name.</summary>
	private static TextureAssetBundle GetTextureAssetBundle(string textureName) {
		List<TextureAssetBundle> textureAssetBundles;
		return _bundleCache.TryGetValue(textureName, out textureAssetBundles) ? textureAssetBundles[0] : null;
	}

	public static bool IsBundleDownloaded(string textureName) {
		TextureAssetBundle instance = GetTextureAssetBundle(textureName);
		return instance != null && instance.IsBundleDownloaded();
	}

	public IEnumerator LoadAsync(Action<Texture2D> callback) {
		WeakReference cachedTexture;
		if (_textureCache.TryGetValue(_bundleName, out cachedTexture)) {
			// A dead entry is removed before the second lookup, so a texture that was collected or
			// destroyed gets loaded again.
			if (!cachedTexture.IsAlive || cachedTexture.Target.IsNull()) {
				_textureCache.Remove(_bundleName);
			}
		}

		if (_textureCache.TryGetValue(_bundleName, out cachedTexture)) {
			callback(cachedTexture.Target as Texture2D);
		} else {
			string fullBundleName = GetFullBundleName();

			// This is a prefix match, so "Tex-crate-hi-generic" matches any saved name that begins
			// with it. First throws if no saved bundle matches.
			Bundle savedBundle = settings.Bundles.First(b => b.Name.StartsWith(fullBundleName));
			if (savedBundle.IsDownloadedLatest) {
				// Essentially, it's already downloaded, so load it from cache
				yield return applicationEventDispatcher.StartCoroutine(bundleManager.LoadBundleAsync(savedBundle.Name, bundle => OnLoaded(bundle, callback)));
			} else {
				// A bundle that is not downloaded at its latest version gives null, and no
				// download is started here.
				callback(null);
			}
		}
	}

	/// <summary>Gets the full bundle name, which is the basic texture name plus variant suffixes (e.g. -hi-gpuFamily)</summary>
	private string GetFullBundleName() {
		int gpuFamilyIndex = convertGpuFamilyToIndex(GpuInfo.instance.family);
		// For example, on MALI (index 2) with neither mask set at index 2, the GENERIC variant is
		// used. GENERIC itself maps to -1, so it also falls back to GENERIC.
		GpuFamily gpuFamily = (gpuFamilyIndex >= 0 && (this._textureFormatOverridesMask[gpuFamilyIndex] || this._textureSizeOverridesMask[gpuFamilyIndex])) ? GpuInfo.instance.family : GpuFamily.GENERIC;
		string fullTextureName = GetBundleName(_bundleName, gpuFamily, QualityManager.useHalfResolutionTextures);
		return fullTextureName;
	}

	/// <summary>Checks if the current TextureAssetBundle is downloaded.</summary>
	public bool IsBundleDownloaded() {
		string fullBundleName = GetFullBundleName();
		Bundle savedBundle = settings.Bundles.First(b => b.Name.StartsWith(fullBundleName));
		return savedBundle.IsDownloadedLatest;
	}

	private void OnLoaded(AssetBundle bundle, Action<Texture2D> callback) {
		// GPU Texture is kept in cache after AssetBundle is unloaded (see the 'false' unloadAllLoadedObjects param below).
		Texture2D tex = bundle.Load(_bundleName, typeof(Texture2D)) as Texture2D;
		// The first load of a name wins, and a later load does not replace the cached reference.
		if(!_textureCache.ContainsKey(_bundleName))
		{
			_textureCache.Add(_bundleName, new WeakReference(tex));
		}
		bundle.Unload(false);
		callback(tex);
	}

	public static void ClearCache() {
		_textureCache.Clear();
		_bundleCache.Clear();
	}

	/// <summary>e.g. Tex-player-3x1-ply6-generic-hi-adreno</summary>
	public static string GetBundleName(String name, GpuFamily family, bool halfResolution) {
		// Example: name "crate", half resolution, GENERIC gives "Tex-crate-lo-generic".
		String res = "Tex-" + name;
		res += halfResolution ? "-lo" : "-hi";
		res = res + "-" + family.ToString().ToLower();
		return res;
	}

	public static Vector2 GetFullresTextureDimensions(Texture texture) {
		// Only textures tracked in the cache are treated as half-size, so a 512x256 texture
		// reports 1024x512.
		if (QualityManager.useHalfResolutionTextures && checkIfTextureIsInCache(texture as Texture2D)) {
			return new Vector2(texture.width, texture.height) * 2.0f;
		}
		else {
			return new Vector2(texture.width, texture.height);
		}
	}

	public static int convertGpuFamilyToIndex(GpuFamily family) {
		switch (family) {
		case GpuFamily.ADRENO:
			return 0;
		case GpuFamily.TEGRA:
			return 1;
		case GpuFamily.MALI:
			return 2;
		case GpuFamily.POWERVR:
			return 3;
		default:
			return -1;
		}
	}

	/// <summary>
	/// This is the inverse of convertGpuFamilyToIndex. Any index outside 0 to 3 gives GENERIC.
	/// </summary>
	public static GpuFamily convertIndexToGpuFamily(int index) {
		switch(index) {
		case 0:
			return GpuFamily.ADRENO;
		case 1:
			return GpuFamily.TEGRA;
		case 2:
			return GpuFamily.MALI;
		case 3:
			return GpuFamily.POWERVR;
		default:
			return GpuFamily.GENERIC;
		}
	}

	// We don't want to calculate full resolution textures dimensions, so we'll check if texture is in cache
	private static bool checkIfTextureIsInCache(Texture2D texture) {
		// This is a linear scan over all cached entries, using reference comparison against each
		// target.
		foreach (WeakReference textureReference in _textureCache.Values) {
			if (textureReference.Target == texture) {
				return true;
			}
		}

		return false;
	}
}
