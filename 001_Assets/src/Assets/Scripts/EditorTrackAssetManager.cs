/*
 * Loads a track prefab by name from Assets/prefabs/Tracks and hands the result straight to the
 * callback.
 */
using System;
using UnityEngine;

public class EditorTrackAssetManager : TrackAssetManager
{
	public EditorTrackAssetManager()
	{
	}

	public override void LoadTrackPrefab(string name, Action<RaceEnvironment> callback)
	{		
        callback(Resources.LoadAssetAtPath("Assets/prefabs/Tracks/" + name + ".prefab", typeof(RaceEnvironment)) as RaceEnvironment);
	}
}
