/*
 * Loads a RaceEnvironment prefab from the bundle of the same name. Once the bundle arrives, a
 * coroutine on the app dispatcher loads the asset asynchronously, unloads the bundle while keeping
 * the asset, and passes the asset to the callback. A missing asset throws inside the coroutine, so
 * the callback never runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TrackAssetManager : InjectTarget
{
    [Inject]
    private BundleManager bundleManager;

    [Inject]
    private ApplicationEventDispatcher appEventDispatcher;
        
    public virtual void LoadTrackPrefab(
        string name,
        Action<RaceEnvironment> callback)
    {
        bundleManager.LoadBundleWithExternalTextures(
            name,
            bundle => appEventDispatcher.StartCoroutine(LoadAssetFromBundle(bundle, name, callback)));
    }

    protected virtual IEnumerator LoadAssetFromBundle(
        AssetBundle bundle,
        string name,
        Action<RaceEnvironment> callback)
    {
        AssetBundleRequest request = bundle.LoadAsync(name, typeof(RaceEnvironment));
        yield return request;

        Object asset = request.asset;
        if (asset == null)
        {
            throw new Exception("Asset " + name + " not found in bundle " + bundle.name);
        }
        bundle.Unload(false);

        callback((RaceEnvironment)asset);
    }
}
