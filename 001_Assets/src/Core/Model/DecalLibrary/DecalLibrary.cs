/*
 * Loads decal prefabs and their icon textures on demand from asset bundles, grouped into packs
 * that descriptor bundles describe, and keeps them in two size-bounded least-recently-used caches.
 * Init must run first: it clones one pack descriptor per downloaded descriptor bundle under a
 * persistent root object and creates both caches. Each request first evicts old entries to make
 * room for the ids not yet cached, then queues one load job per missing id. It loads the needed
 * bundles one after another, stores each loaded object under its "pack/decal" id, and finally
 * reads every requested id back from the cache into the array passed to the callback. ClearCache
 * empties both caches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EVTELIX;
using System.Linq;
using Bundle = EVTELIX.Bundles.Bundle;
using Debug = UnityEngine.Debug;

public class DecalLibrary : InjectTarget
{
	[Inject]
	protected BundleManager _bundleManager;
	/// <summary>
	/// Supplies the bundle list that Init filters for descriptor bundles.
	/// </summary>
	[Inject]
	protected Settings settings;
	[Inject]
	protected ApplicationEventDispatcher _applicationEventDispatcher;
	/// <summary>
	/// Stops Init from rebuilding packs and caches; ClearCache(true) clears it so the next Init
	/// rebuilds everything.
	/// </summary>
	protected bool _isInited = false;
	/// <summary>
	/// Entries are weighted by each decal's sizeInMemory from its pack descriptor and bounded by
	/// the threshold set in Init.
	/// </summary>
	protected DecalLibrary.Cache<DecalLibrary.CacheableDecal> _decalsCache = null;
	/// <summary>
	/// Every icon weighs 1, so this cache's threshold is an icon count.
	/// </summary>
	protected DecalLibrary.Cache<DecalLibrary.CacheableIcon> _iconsCache = null;
	/// <summary>
	/// Parent of every cloned pack descriptor and decal instance, kept across scene loads.
	/// </summary>
	protected GameObject _decalLibraryGO = null;
	protected DecalPackDesc[] _decalPacks = null;

	public DecalPackDesc[] decalPacks
	{
		get
		{
			return this._decalPacks;
		}
	}

	/// <summary>
	/// Linear search by object name that returns null when no pack matches; before Init the array
	/// is null and the loop throws.
	/// </summary>
	public DecalPackDesc getDecalPack(string packName)
	{
		foreach (DecalPackDesc decalPackDesc in this._decalPacks)
		{
			if (((UnityEngine.Object)decalPackDesc).name == packName)
				return decalPackDesc;
		}
		return (DecalPackDesc)null;
	}

	/// <summary>
	/// Builds the id format the split helpers below expect: pack "Flames" and decal "Skull" give
	/// "Flames/Skull". An id with no slash makes the [1] lookups throw.
	/// </summary>
	public static string getDecalId(string packName, string decalName)
	{
		return packName + "/" + decalName;
	}

	public static string getPackName(string decalId)
	{
		return decalId.Split('/')[0];
	}

	public static string getDecalName(string decalId)
	{
		return decalId.Split('/')[1];
	}

	public static void parseDecalId(string decalId, out string packName, out string decalName)
	{
		string[] strArray = decalId.Split('/');
		packName = strArray[0];
		decalName = strArray[1];
	}

	private void onSingleIconLoaded(string bundleId, string iconName, UnityEngine.Object obj)
	{
		// Recovers the id from the bundle and asset names: "Decals_Flames_icons" and "Skull_icon"
		// give "Flames/Skull".
		string key1 = bundleId.Replace("_icons", string.Empty).Replace("Decals_", string.Empty);
		string key2 = DecalLibrary.getDecalId(key1, iconName.Replace("_icon", string.Empty));
		// A loaded object that is not a Texture2D is cached as an entry holding a null icon.
		this._iconsCache.putItem(key2, new DecalLibrary.CacheableIcon((object)obj as Texture2D));
	}

	private void onAllIconsLoaded(string[] decalIdArray, Action<Texture2D[]> callback)
	{
		Texture2D[] array = new Texture2D[decalIdArray.Length];
		for (int index = 0; index < array.Length; ++index)
		{
			// Reads without touching so the readback leaves the LRU order unchanged; an id that is
			// missing stays null in the array and is logged.
			DecalLibrary.CacheableIcon cacheableIcon = this._iconsCache.getItem(decalIdArray[index], false);
			if (cacheableIcon == null)
				Debug.LogError((object)("Icon accidently not loaded or unloaded before use: " + decalIdArray[index]));
			else
				array[index] = cacheableIcon.icon;
		}
		callback(array);
	}

	private void onSingleDecalLoaded(string bundleId, string decalName, UnityEngine.Object obj)
	{
		string key1 = bundleId.Replace("_content", string.Empty).Replace("Decals_", string.Empty);
		string key2 = DecalLibrary.getDecalId(key1, decalName);
		// The prefab is cloned so the cache owns a live instance, and "(Clone)" is stripped so the
		// object name matches the decal name.
		GameObject gameObject = UnityEngine.Object.Instantiate(obj as GameObject) as GameObject;
		UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)gameObject);
		gameObject.transform.parent = this._decalLibraryGO.transform;
		((UnityEngine.Object)gameObject).name = ((UnityEngine.Object)gameObject).name.Replace("(Clone)", string.Empty);
		// The cache weight comes from the pack descriptor; a pack that getDecalPack cannot find
		// makes this line throw.
		int sizeInMemory = this.getDecalPack(key1).getDecalInfo(decalName).sizeInMemory;
		this._decalsCache.putItem(key2, new DecalLibrary.CacheableDecal(gameObject.GetComponent<Decal>(), sizeInMemory));
	}

	private void onAllDecalsLoaded(string[] decalIdArray, Action<Decal[]> callback)
	{
		Decal[] decalArray = new Decal[decalIdArray.Length];
		for (int index = 0; index < decalArray.Length; ++index)
		{
			// Ids whose bundle was skipped or failed stay null here, with no log.
			DecalLibrary.CacheableDecal cacheableDecal = this._decalsCache.getItem(decalIdArray[index], false);
			if (cacheableDecal != null)
				decalArray[index] = cacheableDecal.decal;
		}
		callback(decalArray);
	}

	/// <summary>
	/// Counts the distinct ids not yet cached, touching the cached ones so they move to the young
	/// end and survive, then has purge evict enough old entries to leave room for that count. For
	/// the decal cache the room is reserved as a count of ids, not as their sizes.
	/// </summary>
	private static void prepareCacheForRequest<CacheItem>(string[] decalIdArray, DecalLibrary.Cache<CacheItem> cache) where CacheItem : class, DecalLibrary.ICacheable
	{
		HashSet<string> hashSet = new HashSet<string>();
		int count = 0;
		foreach (string key in decalIdArray)
		{
			if (!hashSet.Contains(key))
			{
				hashSet.Add(key);
				if ((object)cache.getItem(key, true) == null)
					++count;
			}
		}
		cache.purge(count);
	}

	/// <summary>
	/// Queues one job per uncached id, duplicates included, because startLoading removes them
	/// later. The suffix picks the asset inside the bundle: "Skull_icon" in "Decals_Flames_icons",
	/// or "Skull" in "Decals_Flames_content".
	/// </summary>
	private static DecalLibrary.ChainedBundleLoader createLoaderAndPushJobs<CacheItem>(string[] decalIdArray, DecalLibrary.Cache<CacheItem> cache, string resourceSuffix, Func<string, string> packToResourceFileName) where CacheItem : class, DecalLibrary.ICacheable
	{
		DecalLibrary.ChainedBundleLoader bundleLoader = new DecalLibrary.ChainedBundleLoader();
		foreach (string decalId in decalIdArray)
		{
			if ((object)cache.getItem(decalId, false) == null)
			{
				string packName;
				string decalName;
				DecalLibrary.parseDecalId(decalId, out packName, out decalName);
				bundleLoader.pushJob(packToResourceFileName(packName), decalName + resourceSuffix);
			}
		}
		return bundleLoader;
	}

	public virtual void Init()
	{
		if (this._isInited)
			return;
		List<DecalPackDesc> decalPacksList = new List<DecalPackDesc>();
		// Destroying a leftover root also destroys the descriptors and decals that a previous Init
		// parented to it.
		GameObject gameObject = GameObject.Find("DecalLibrary");
		if ((UnityEngine.Object)gameObject != (UnityEngine.Object)null)
			UnityEngine.Object.DestroyImmediate((UnityEngine.Object)gameObject);
		this._decalLibraryGO = new GameObject("DecalLibrary");
		UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)this._decalLibraryGO);
		// Only descriptor bundles named "Decals_*_desc" that are downloaded at their latest
		// version become packs.
		this.settings.Bundles.Where<Bundle>((Func<Bundle, bool>) (b => b.Name.StartsWith("Decals_") && b.Name.EndsWith("_desc") && b.IsDownloadedLatest)).ToList<Bundle>().ForEach((Action<Bundle>) (bundle =>
		{
			AssetBundle assetBundle = BundleManager.LoadUncompressedBundle(bundle.Name);
			DecalPackDesc decalPackDesc = (DecalPackDesc) null;
			// The first GameObject carrying a DecalPackDesc is cloned and kept; any later ones in
			// the same bundle are ignored.
			UnityEngine.Object[] objArray = assetBundle.LoadAll();
			for (int index = 0; index < objArray.Length; ++index)
			{
				GameObject original = objArray[index] as GameObject;
				if ((UnityEngine.Object)original != (UnityEngine.Object)null && (UnityEngine.Object)original.GetComponent<DecalPackDesc>() != (UnityEngine.Object)null)
				{
					GameObject gameObject1 = UnityEngine.Object.Instantiate((UnityEngine.Object)original) as GameObject;
					UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)gameObject1);
					((UnityEngine.Object)gameObject1).name = ((UnityEngine.Object)gameObject1).name.Replace("(Clone)", string.Empty);
					decalPackDesc = gameObject1.GetComponent<DecalPackDesc>();
					gameObject1.transform.parent = this._decalLibraryGO.transform;
					break;
				}
			}
			if ((UnityEngine.Object)decalPackDesc != (UnityEngine.Object)null)
				decalPacksList.Add(decalPackDesc);
			else
				Debug.LogError((object)("Invalid decal pack description file: " + bundle.Name));
			// Unload(false) frees the bundle but keeps the objects loaded from it, so the clone
			// stays valid.
			assetBundle.Unload(false);
		}));
		this._decalPacks = decalPacksList.ToArray();
		this._iconsCache = new DecalLibrary.Cache<DecalLibrary.CacheableIcon>(64);
		this._decalsCache = new DecalLibrary.Cache<DecalLibrary.CacheableDecal>(8388608);
		this._isInited = true;
	}

	/// <summary>
	/// Only reads the cache, refreshing the entry's LRU position, and returns null when the icon
	/// has not been loaded; it never starts a load.
	/// </summary>
	public Texture2D getIcon(string decalId)
	{
		DecalLibrary.CacheableIcon cacheableIcon = this._iconsCache.getItem(decalId, true);
		return cacheableIcon != null ? cacheableIcon.icon : (Texture2D) null;
	}

	/// <summary>
	/// An empty array or fully cached ids produce no jobs, so the loader completes at once and the
	/// callback runs before this method returns.
	/// </summary>
	public virtual void requestIcons(string[] decalIdArray, Action<Texture2D[]> callback)
	{
		DecalLibrary.prepareCacheForRequest<DecalLibrary.CacheableIcon>(decalIdArray, this._iconsCache);
		DecalLibrary.ChainedBundleLoader bundleLoader = DecalLibrary.createLoaderAndPushJobs<DecalLibrary.CacheableIcon>(decalIdArray, this._iconsCache, "_icon", new Func<string, string>(DecalLibrary.getPackIconsFileName));
		bundleLoader.startLoading(new Action<string, string, UnityEngine.Object>(this.onSingleIconLoaded), (Action) (() => this.onAllIconsLoaded(decalIdArray, callback)));
	}

	public Decal getDecal(string decalId)
	{
		DecalLibrary.CacheableDecal cacheableDecal = this._decalsCache.getItem(decalId, true);
		return cacheableDecal != null ? cacheableDecal.decal : (Decal) null;
	}

	public virtual void requestDecals(string[] decalIdArray, Action<Decal[]> callback)
	{
		if (decalIdArray.Length == 0)
		{
			callback(new Decal[0]);
		}
		else
		{
			DecalLibrary.prepareCacheForRequest<DecalLibrary.CacheableDecal>(decalIdArray, this._decalsCache);
			DecalLibrary.ChainedBundleLoader bundleLoader = DecalLibrary.createLoaderAndPushJobs<DecalLibrary.CacheableDecal>(decalIdArray, this._decalsCache, string.Empty, new Func<string, string>(DecalLibrary.getPackContentFileName));
			bundleLoader.startLoading(new Action<string, string, UnityEngine.Object>(this.onSingleDecalLoaded), (Action) (() => this.onAllDecalsLoaded(decalIdArray, callback)));
		}
	}

	/// <summary>
	/// purge(-1) evicts and unloads every entry; with reset false the library stays initialised
	/// with empty caches.
	/// </summary>
	public virtual void ClearCache(bool reset = true)
	{
		if (reset)
			_isInited = false;
		this._iconsCache.purge(-1);
		this._decalsCache.purge(-1);
	}

	public static string getPackDescriptionFileName(string packDescName)
	{
		return "Decals_" + packDescName + "_desc";
	}

	public static string getPackIconsFileName(string packDescName)
	{
		return "Decals_" + packDescName + "_icons";
	}

	public static string getPackContentFileName(string packDescName)
	{
		return "Decals_" + packDescName + "_content";
	}

	private class ChainedBundleLoader : InjectTarget
	{
		private List<DecalLibrary.ChainedBundleLoader.Job> _jobs = new List<DecalLibrary.ChainedBundleLoader.Job>();
		[Inject]
		private BundleManager _bundleManager;
		[Inject]
		private ApplicationEventDispatcher _applicationEventDispatcher;
		[Inject]
		private Settings settings;

		public void pushJob(string bundleId, string objectName)
		{
			DecalLibrary.ChainedBundleLoader.Job job;
			job.bundleId = bundleId;
			job.objectName = objectName;
			this._jobs.Add(job);
		}

		public void startLoading(Action<string, string, UnityEngine.Object> resourceLoadedCallback, Action loadingCompletedCallback)
		{
			// Sorting groups jobs by bundle so each bundle is loaded once; exact duplicates then
			// sit next to each other and are dropped.
			this._jobs.Sort(new Comparison<DecalLibrary.ChainedBundleLoader.Job>(DecalLibrary.ChainedBundleLoader.Job.compare));
			int index = 1;
			while (index < this._jobs.Count)
			{
				if (DecalLibrary.ChainedBundleLoader.Job.compare(this._jobs[index], this._jobs[index - 1]) == 0)
					this._jobs.RemoveAt(index);
				else
					++index;
            }
			// Starts the chain with no bundle and the empty range 0..0, so this first call only
			// selects the first bundle group.
			this.notifyLoader((AssetBundle)null, 0, 0, this._jobs.ToArray(), resourceLoadedCallback, loadingCompletedCallback);
		}

		/// <summary>
		/// Each call handles the range [first, last) of the bundle just loaded, then finds the next
		/// run of jobs with the same bundleId and asks for that bundle, re-entering here from the
		/// load callback. Sorted jobs [A/x, A/y, B/z] give the ranges 0..2 for A, then 2..3 for B,
		/// then completion.
		/// </summary>
		private void notifyLoader(AssetBundle assetBundle, int firstJobIndex, int lastJobIndex, DecalLibrary.ChainedBundleLoader.Job[] jobs, Action<string, string, UnityEngine.Object> resourceLoadedCallback, Action loadingCompletedCallback)
		{

			if ((UnityEngine.Object)assetBundle != (UnityEngine.Object)null)
			{
				for (int index = firstJobIndex; index < lastJobIndex; ++index)
				{
					DecalLibrary.ChainedBundleLoader.Job job = jobs[index];
					UnityEngine.Object @object = assetBundle.Load(job.objectName);
					if (resourceLoadedCallback != null)
						resourceLoadedCallback(job.bundleId, job.objectName, @object);
				}
				// Unloaded with false so the objects just passed to the callback stay usable.
				assetBundle.Unload(false);
			}
			if (lastJobIndex < jobs.Length)
			{
				firstJobIndex = lastJobIndex;
				while (lastJobIndex < jobs.Length && string.Compare(jobs[firstJobIndex].bundleId, jobs[lastJobIndex].bundleId) == 0)
					++lastJobIndex;
				// A bundle that is not downloaded at its latest version is skipped by recursing
				// with no bundle, so its jobs produce no per-item callback and their ids come back
				// null.
				if(settings.Bundles[jobs[firstJobIndex].bundleId].IsDownloadedLatest)
				this._bundleManager.LoadBundle(jobs[firstJobIndex].bundleId, (Action<AssetBundle>)(bundle => this.notifyLoader(bundle, firstJobIndex, lastJobIndex, jobs, resourceLoadedCallback, loadingCompletedCallback)));
				else
					this.notifyLoader((AssetBundle)null, firstJobIndex, lastJobIndex, jobs, resourceLoadedCallback, loadingCompletedCallback);
			}
			else
			{
				// Runs once, after the last group has been handled.
				if (loadingCompletedCallback == null)
					return;
				loadingCompletedCallback();
			}
		}

		private struct Job
		{
			public string bundleId;
			public string objectName;

            /// <summary>
            /// Orders by bundleId, then by objectName; startLoading uses the same comparison for
            /// both sorting and deduplication.
            /// </summary>
            public static int compare(DecalLibrary.ChainedBundleLoader.Job job1, DecalLibrary.ChainedBundleLoader.Job job2)
			{
				int num = string.Compare(job1.bundleId, job2.bundleId);
				if (num == 0)
					return string.Compare(job1.objectName, job2.objectName);
				return num;
			}
		}
	}

	protected class CacheableIcon : DecalLibrary.ICacheable
	{
		private Texture2D _icon;

		public Texture2D icon
		{
			get
			{
				return this._icon;
			}
		}

		public CacheableIcon(Texture2D icon)
		{
			this._icon = icon;
		}

		/// <summary>
		/// Frees the texture's memory once the cache evicts the entry.
		/// </summary>
		public void unload()
		{
			if ((UnityEngine.Object)this._icon == (UnityEngine.Object)null)
				return;
			Resources.UnloadAsset((UnityEngine.Object)this._icon);
		}

		public int size()
		{
			return 1;
		}
	}

	protected class CacheableDecal : DecalLibrary.ICacheable
	{
		private Decal _decal;
		private int _size;

		public Decal decal
		{
			get
			{
				return this._decal;
			}
		}

		public CacheableDecal(Decal decal, int size)
		{
			this._decal = decal;
			this._size = size;
		}

		/// <summary>
		/// Frees the decal's bitmap and alpha textures, then destroys the Decal component.
		/// </summary>
		public void unload()
		{
			if (!((UnityEngine.Object)this.decal != (UnityEngine.Object)null))
				return;
			if ((UnityEngine.Object)this.decal.bitmap != (UnityEngine.Object)null)
				Resources.UnloadAsset((UnityEngine.Object)this.decal.bitmap);
			if ((UnityEngine.Object)this.decal.alpha != (UnityEngine.Object)null)
				Resources.UnloadAsset((UnityEngine.Object)this.decal.alpha);
			UnityEngine.Object.DestroyImmediate((UnityEngine.Object)this.decal);
		}

		public int size()
		{
			return this._size;
		}
	}

	/// <summary>
	/// An LRU cache: _lruQueue runs from oldest to newest, _size is the sum of every entry's
	/// size(), and _itemToKey lets purge find each evicted item's key. Adding the same item object
	/// under two keys throws on _itemToKey.Add.
	/// </summary>
	protected class Cache<CacheItemType> where CacheItemType : class, DecalLibrary.ICacheable
	{
		private int _size;
		private int _sizeThreshold;
		private Dictionary<string, CacheItemType> _keyToItem;
		private Dictionary<CacheItemType, string> _itemToKey;
		private List<CacheItemType> _lruQueue;

		public Cache(int sizeThreshold)
		{
			this._sizeThreshold = sizeThreshold;
			this._keyToItem = new Dictionary<string, CacheItemType>();
			this._itemToKey = new Dictionary<CacheItemType, string>();
			this._lruQueue = new List<CacheItemType>();
		}

		/// <summary>
		/// Only a touching read moves the item to the young end.
		/// </summary>
		public CacheItemType getItem(string key, bool touchItem = false)
		{
			CacheItemType key1;
			if (this._keyToItem.TryGetValue(key, out key1))
			{
				if (touchItem)
					this.touch(key1);
				return key1;
			}
			else
				return (CacheItemType)null;
		}

		/// <summary>
		/// A duplicate key is logged and the new item is neither stored nor unloaded.
		/// </summary>
		public void putItem(string key, CacheItemType item)
		{
			if ((object)this.getItem(key, false) != null)
			{
				Debug.LogError((object)("You are trying to add multiple items with the same key: " + key));
			}
			else
			{
				this._itemToKey.Add(item, key);
				this._keyToItem.Add(key, item);
				this._lruQueue.Add(item);
				this._size += ((CacheItemType)item).size();
			}
		}

		/// <summary>
		/// A size of -1 evicts everything. Otherwise it evicts from the oldest end while the
		/// current size plus the reserved size, minus what it has already removed, is still at
		/// least the threshold. With 60 icons, a threshold of 64 and a reserve of 7, it removes 4
		/// and leaves 56.
		/// </summary>
		public void purge(int size = -1)
		{
			int index1 = this._lruQueue.Count;
			int num = this._size;
			if (size >= 0)
			{
				index1 = 0;
				num = 0;
				foreach (CacheItemType lruQueue in this._lruQueue)
				{
					if (this._size + size - num >= this._sizeThreshold)
					{
						++index1;
						num += lruQueue.size();
					}
					else
						break;
				}
			}
			if (index1 > 0)
			{
				for (int index2 = 0; index2 < index1; ++index2)
				{
					string key;
					// The reverse map supplies the key, because the queue holds only items.
					this._itemToKey.TryGetValue(this._lruQueue[index2], out key);
					this._keyToItem.Remove(key);
					this._itemToKey.Remove(this._lruQueue[index2]);
					((CacheItemType)this._lruQueue[index2]).unload();
				}
				this._lruQueue.RemoveRange(0, index1);
			}
			// Subtracts only the weight of the evicted items, which purge(-1) sets to the whole
			// size.
			this._size -= num;
		}

		/// <summary>
		/// A list removal costs linear time, but the queue stays in true recency order.
		/// </summary>
		private void touch(CacheItemType item)
		{
			this._lruQueue.Remove(item);
			this._lruQueue.Add(item);
		}
	}

	protected interface ICacheable
	{
		void unload();

		int size();
	}
}
