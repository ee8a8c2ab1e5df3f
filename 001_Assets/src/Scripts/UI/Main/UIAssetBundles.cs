/*
 * Loads UI prefabs from asset bundles and serves them by name. A shared bundle is loaded once and
 * cached in sharedAssets. Each PreloadAssets call then loads the scene's own bundle and merges
 * both into the assets dictionary that GetPrefab reads, so GetPrefab works only after a preload
 * callback has fired. The localization prefab is loaded from its own bundle on first request and
 * cached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using UnityEngine;
using AssetBundle = UnityEngine.AssetBundle;
using Object = UnityEngine.Object;

public class UIAssetManager : InjectTarget
{
    public const string UI_BUNDLE_NAME_PREFIX = "UIAssetBundle";

    [Inject]
    public BundleManager bundleManager;

    [Inject]
    private ApplicationEventDispatcher appEventDispatcher;

    [Inject]
    private Settings settings;

    private Dictionary<string, Object> assets;

    private Object[] sharedAssets;

    private Localization localizationPrefab;
    
    public virtual GameObject GetPrefab(string name)
    {
        Object o;
        if (!assets.TryGetValue(name, out o))
        {
            // Throws rather than returning null. The cast below also throws if the named object is
            // not a GameObject.
            throw new Exception("Asset not found " + name);
        }
        return (GameObject) o;
    }

    public virtual void LoadLocalizationPrefab(
        Action<Localization> callback )
    {
        if (localizationPrefab != null)
        {
            callback(localizationPrefab);
        } else {
			bundleManager.LoadBundle("Localization", bundle  => {
                localizationPrefab = bundle.Load("Localization", typeof(Localization)) as Localization;
                bundle.Unload( false );
                callback(localizationPrefab);
			});
        }
    }

    private static bool IsRaceScene(string sceneName)
    {
        // Any scene named like "Race01" maps to the single "Race" UI bundle.
        return sceneName.StartsWith("Race");
    }

    public virtual bool IsPreloaded()
    {
        return !(assets == null);
    }

    public virtual void PreloadAssets(string sceneName, Action callback)
    {
        if (IsRaceScene(sceneName))
        {
            sceneName = "Race";
        }
        // Shared assets must be loaded first, because the level step concatenates sharedAssets
        // into its dictionary.
        PreloadSharedAssets(
            () => PreloadLevelAssets(sceneName, callback) );
    }

    private void PreloadSharedAssets(Action callback)
    {
        if (sharedAssets == null)
        {
            bundleManager.LoadBundleWithExternalTextures(UI_BUNDLE_NAME_PREFIX + "Shared", bundle =>
            {
                sharedAssets = LoadBundleAssets(bundle);
                callback();
            });
        }
        else
        {
            callback();
        }
    }

    private void PreloadLevelAssets(string levelName, Action callback)
    {
        if (assets != null)
        {
            // Dropping the old dictionary first lets UnloadUnusedAssets free the previous level's
            // objects before the next bundle loads.
            assets = null;
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }

        var bundleName = UI_BUNDLE_NAME_PREFIX + levelName;
        bundleManager.LoadBundleWithExternalTextures(bundleName, bundle =>
        {
            // Level objects come before shared ones, and First keeps the earliest object for each
            // name. A level object named "Back" therefore hides a shared one with the same name,
            // and duplicate names never throw.
            assets = LoadBundleAssets(bundle)
                .Concat(sharedAssets)
                .ToLookup(o => o.name, o => o)
                .ToDictionary(g => g.Key, g => g.First());
            callback();
        });
    }

    public virtual void UnloadSharedAssets()
    {
        sharedAssets = null;
        assets = null;
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    protected virtual Object[] LoadBundleAssets(AssetBundle bundle)
    {
        Object[] results = bundle.LoadAll();
        bundle.Unload(false);
        return results;
    }
}
