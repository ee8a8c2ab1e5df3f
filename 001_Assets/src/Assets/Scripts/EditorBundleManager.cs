/*
 * Skips bundle preparation: it persists settings and calls back at once. It builds materials from
 * shaders found by name, or returns null when none is found.
 */
using System;
using EVTELIX;
using static EVTELIX.BundleDownloader;
using UnityEngine;

public class EditorBundleManager : BundleManager
{
	public EditorBundleManager()
	{
	}

	public override void PrepareResourceBundles(Action callback)
	{
		settings.Persist();
		callback();
	}

	public override Material CreateMaterial(string shaderName)
	{
		Shader shader = Shader.Find(shaderName);
		return (shader != null ? new Material(shader) : null);
	}
}
