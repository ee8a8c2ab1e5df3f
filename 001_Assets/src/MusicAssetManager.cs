/*
 * Loads music clips on demand from files in the bundles folder. Each load runs as a coroutine on
 * the application event dispatcher, and the result is handed to a callback.
 */
using EVTELIX;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MusicAssetManager : InjectTarget {

	[Inject]
	public Settings settings;
	
	[Inject]
	private ApplicationEventDispatcher applicationEventDispatcher;

	public static string bundlePrefix = "Music_";

	public virtual void GetMusicFile(string name, Action<AudioClip> callback)
	{
		applicationEventDispatcher.StartCoroutine(LoadMusicFile(name, callback));
	}

	protected virtual IEnumerator LoadMusicFile(string name, Action<AudioClip> callback)
	{
		// The file name is the requested name with the Music_ prefix, e.g. Theme becomes
		// Music_Theme.
		string bundleName = bundlePrefix + name;

		EVTELIX.Debug.Assert(settings.Bundles.ContainsBundle(bundleName), "Bundle '{0}' not exists in Settings.Bundles", bundleName);

		WWW www = new WWW("file:///" + Bundles.Path + "/" + bundleName);

		yield return www;

		if (www.error != null)
		{
			// A load error throws inside the coroutine, so the callback is never called.
			throw new Exception(bundleName + " file load failed, try rebuilding the bundle from Editor menu > Tools > Bundles. " + www.error);
		}

		// On macOS and Windows players and editors, the callback gets null and no clip is built.
		if (Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor)
		{
			callback(null);
			yield break;
		}

		AudioClip clip = www.GetAudioClip(false, true, AudioType.MPEG);
		if (clip != null)
		{
			// The clip takes the requested name, without the prefix.
			clip.name = name;
		}
		www.Dispose();
		callback(clip);
	}
}
