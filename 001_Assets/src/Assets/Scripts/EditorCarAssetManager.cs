/*
 * Supplies car prefabs, rims, brand logos and thumbnails by reading them straight from project
 * asset paths, overriding the base manager's bundle-based loading. Prefab loads run as coroutines
 * on the application event dispatcher and pass the result to a callback after a one-second wait.
 * Other lookups return at once. PreloadRims only records whether race or garage rims are wanted,
 * and GetRim reads that flag to pick the folder, so PreloadRims must be called first.
 */
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class EditorCarAssetManager : CarAssetManager
{
	public const string RIMS_PATH = "Assets/Generated/RimStaticData/";
    public const string RIMS_PATH_GARAGE = "Assets/Generated/RimGarage/";
	public const string RIMS_PATH_RACE = "Assets/Generated/RimDrugRace/";
	public const string BRAND_LOGOS_PATH = "Assets/textures/Brands/";
	
	public EditorCarAssetManager()
	{
	}

	public override void PreloadAssets(Action callback)
	{
		// The material library is created only on the first call, but the callback runs on every
		// call.
		if (!preloaded) 
		{
			preloaded = true;
			carPaintMaterialLibrary = new CarPaintMaterialLibrary ();
		}
		callback ();
	}

	public override void LoadGarageCarPrefab(string name, Action<CarGarage> callback) 
	{
		applicationEventDispatcher.StartCoroutine(LoadPrefab ("Assets/Generated/CarGarage/" + name + ".prefab", go => {
			callback (go.GetComponent<CarGarage>());
		}));
	}

	private IEnumerator LoadPrefab(string path, Action<GameObject> callback)
	{
		// The wait uses scaled game time, so callers get the prefab a frame or more later, never
		// synchronously.
		yield return new WaitForSeconds (1);
		callback (Resources.LoadAssetAtPath (path, typeof(GameObject)) as GameObject);
	}

	public override void LoadRaceCarPrefab(string name, Action<CarDragRace> callback) 
	{
		applicationEventDispatcher.StartCoroutine(LoadPrefab ("Assets/Generated/CarDragRace/" + name + ".prefab", go => {
			callback (go.GetComponent<CarDragRace>());
		}));
	}

	public override Texture2D GetBrandLogo(string brandName) 
	{
		// Spaces are stripped from the brand name, so "Aston Martin" loads
		// "Assets/textures/Brands/AstonMartin.png".
		return Resources.LoadAssetAtPath (BRAND_LOGOS_PATH + brandName.Replace(" ", string.Empty) + ".png", typeof(Texture2D)) as Texture2D;
	}

	public override void LoadCarThumbnails(Action<Dictionary<string, Texture2D>> callback) 
	{
		var files = Directory.GetFiles (CarThumbnailsMaker.THUMBNAILS_PATH, "*.png", SearchOption.TopDirectoryOnly);
		var dictionary = new Dictionary<string, Texture2D> ();
		foreach (var file in files) 
		{
			var texture = Resources.LoadAssetAtPath (file, typeof(Texture2D)) as Texture2D;
			// Entries are keyed by texture name, so a later file with the same name replaces an
			// earlier one.
			dictionary[texture.name] = texture;
		}
		callback.Invoke (dictionary);
	}


    public override void PreloadRims(bool race, Action callback)
	{
        carRimsBundleIsRace = race;
		callback();
	}

    public override void UnloadCarRimsBundle()
    {
    }

	public override CarRim GetRim(string id)
	{
        // With the race flag set and id "r1", the path becomes
        // "Assets/Generated/RimDrugRace/r1.prefab".
        var path = (carRimsBundleIsRace ? RIMS_PATH_RACE : RIMS_PATH_GARAGE) + id + ".prefab";
        GameObject rim = Resources.LoadAssetAtPath(path, typeof(GameObject)) as GameObject;
		return rim.GetComponent<CarRim>();
	}

	public override void UnloadSharedAssets()
	{
    }

	public override void UnloadLastCarPrefab(bool invokeUnloadUnused = true)
	{
    }

    protected override IEnumerator LoadAssetFromBundle<T>(AssetBundle sharedBundle, AssetBundle bundle, string name, Action<T> callback)
    {
		RefreshShaders (sharedBundle);
		RefreshShaders (bundle);
		
		return base.LoadAssetFromBundle(sharedBundle, bundle, name, callback);
	}
	
	protected override void LoadSharedAssets (AssetBundle bundle, Action callback)
	{
		RefreshShaders(bundle);
		base.LoadSharedAssets(bundle, callback);
	}
	
	private void RefreshShaders(AssetBundle bundle) 
	{
		UnityEngine.Object[] assets = bundle.LoadAll(typeof(Material));
		foreach (var asset in assets) 
		{
			var material = asset as Material;
			// Each material's shader is replaced with the shader found under the same name among
			// those currently loaded.
			material.shader = Shader.Find(material.shader.name);
		}
	}
}
