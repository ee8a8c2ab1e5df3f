// The start: what the Unity player does for this game, and no more. It registers the scenes the code loads by
// name (each is its root objects: the Initializer with the settings the scene holds, and for races the race),
// loads the first scene, "Start", then runs frames until Application.Quit or the frame count, printing the log.
// Usage: Player [--online HOST:PORT] [--frames N] [--data DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EVTELIX;
using UnityEngine;

public static class Player
{
	static bool online;

	// The scene table: name, first screen, and the race component for race scenes.
	static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> {
		{ "Start", () => Scene("Screen-Start") },
		{ "Map", () => Scene("Screen-MapMain") },
		{ "Garage", () => Scene("Screen-GarageMain", loadGarageRims: true) },
		{ "Shop", () => Scene("Screen-ShopMain") },
		{ "Customization", () => Scene("Screen-Customization", loadGarageRims: true) },
		{ "Race", () => Scene(null).AddComponent<GameEventRace>() },
		{ "RaceReaction", () => Scene(null).AddComponent<ReactionRace>() },
		{ "RaceTuning", () => Scene(null).AddComponent<RaceTuning>() },
		{ "RaceTuningAlone", () => Scene(null).AddComponent<RaceTuningAlone>() },
		{ "RaceDriver", () => Scene(null).AddComponent<RaceDriver>() },
		{ "RaceTutorial", () => Scene(null).AddComponent<RaceTutorial>() },
	};

	static GameObject Scene(string screenPrefab, bool loadGarageRims = false)
	{
		var root = new GameObject("Initializer");
		var initializer = root.AddComponent<Initializer>();
		initializer.offlineMode = !online;
		initializer.screenPrefab = screenPrefab;
		initializer.instantiateScreen = screenPrefab != null;
		initializer.loadGarageRims = loadGarageRims;
		initializer.hostsConf = Resources.Load("hosts", typeof(TextAsset)) as TextAsset;
		initializer.loadingRootPrefab = LoadingRoot();
		initializer.fpsMeterPrefab = Resources.Load("FpsMeter", typeof(GameObject)) as GameObject;
		return root;
	}

	// The loading root prefab as the scenes hold it: its first child is the loading screen, with the parts it switches.
	static GameObject LoadingRoot()
	{
		var root = Engine.NewPrefab("LoadingRoot");
		var loading = Child(root, "Screen-Loading").AddComponent<LoadingScreen>();
		var bar = Child(loading.gameObject, "ProgressBar");
		Set(loading, "noHintProgress", Child(loading.gameObject, "NoHintProgress"));
		Set(loading, "hintsParent", Child(loading.gameObject, "Hints").transform);
		Set(loading, "progressBar", bar);
		Set(loading, "progressBars", new[] { Child(bar, "Bar-1"), Child(bar, "Bar-2"), Child(bar, "Bar-3") });
		Set(loading, "textureFX", Child(bar, "TextureFX").transform);
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	public static int Main(string[] args)
	{
		int frames = 3000;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "program-player");
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--online") { online = true; Options.Host = args[i + 1]; }
			else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
			else if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		foreach (var scene in Scenes)
			Application.Scenes[scene.Key] = scene.Value;
		Application.LoadLevel("Start");
		int ran = Engine.RunFrames(frames);
		Console.WriteLine("Player: {0} frames, scene {1}{2}", ran, Application.loadedLevelName, Engine.QuitRequested ? ", quit" : "");
		return Engine.Exceptions.Count == 0 ? 0 : 1;
	}
}
