/*
 * Serves UI prefabs and localization directly from project asset paths. Preloading does nothing
 * and reports ready. Assets read from bundles get their material and UITexture shaders looked up
 * again by name.
 */
using System;
using static EVTELIX.BundleDownloader;
using UnityEngine;

public class EditorUIAssetManager : UIAssetManager
{
	public const string UI_PATH = "Assets/prefabs/GUI/";
	public const string LOCALIZATION_PATH = "Assets/prefabs/Localization.prefab";

	public EditorUIAssetManager()
	{
	}

	public override GameObject GetPrefab(string name)
	{
        // Every level whose name starts with "Race" shares one folder, so "Race2" looks in
        // Assets/prefabs/GUI/Race/ and then falls back to Shared.
        var levelName = Application.loadedLevelName.StartsWith("Race") ? "Race" : Application.loadedLevelName;
        var go = Resources.LoadAssetAtPath(UI_PATH + levelName + "/" + name + ".prefab", typeof(GameObject)) as GameObject;
		if (go == null) 
		{
            go = Resources.LoadAssetAtPath("Assets/prefabs/GUI/Shared/" + name + ".prefab", typeof(GameObject)) as GameObject;
		}
		return go;
	}

	public override void PreloadAssets(string levelName, Action callback)
	{
		callback();
	}

	public override void LoadLocalizationPrefab(Action<Localization> callback)
	{
		var go = Resources.LoadAssetAtPath(LOCALIZATION_PATH, typeof(GameObject)) as GameObject;
		callback(go.GetComponent<Localization>());
	}

	public override void UnloadSharedAssets()
	{
	}

	public override bool IsPreloaded()
	{
		return true;
	}

	protected override UnityEngine.Object[] LoadBundleAssets(AssetBundle bundle)
	{
		var assets = base.LoadBundleAssets(bundle);
		RefreshShaders(assets);
		return assets;
	}

	private void RefreshShaders(UnityEngine.Object[] assets)
	{
		foreach (var asset in assets) 
		{
			// These are exact type checks, so subclasses of Material or GameObject are left
			// unchanged.
			if (asset.GetType() == typeof(Material))
		    {
				(asset as Material).shader = Shader.Find((asset as Material).shader.name);
			}
			else if (asset.GetType() == typeof(GameObject))
			{
				// Every child of a GameObject asset that has a UITexture gets its shader looked up
				// again by name.
				foreach (var go in ((GameObject)asset).GetAllChildren())
				{
					var uiTexture = go.GetComponent<UITexture>();
					if (uiTexture != null) 
					{
						uiTexture.shader = Shader.Find(uiTexture.shader.name);
					}
				}
			}
		}
	}
}
