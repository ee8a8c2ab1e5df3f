// The start: what the Unity player does for this game, and no more. It registers the scenes the code loads by
// name (each is its root objects: the UI root, the Initializer with the settings the scene holds, and for races the
// race) and the UI bundles' prefabs (Prefabs.cs), loads the first scene, "Start", then runs frames until
// Application.Quit or the frame count (then quits, as the player does when closed), printing the log.
// Usage: Player [--online HOST:PORT] [--frames N] [--data DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVTELIX;
using UnityEngine;
using static Prefabs;

public static class Player
{
	static bool offline; // offline mode is turned on once, by the first scene loaded

	// The scene table: name, first screen, and the race component for race scenes.
	static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action> {
		{ "Start", () => Scene("Screen-Start") },
		{ "Map", () => Scene("Screen-MapMain", sceneBackgroundPrefab: "Screen-MapPanel") },
		{ "Garage", () => Scene("Screen-GarageMain", loadGarageRims: true) },
		{ "Shop", () => Scene("Screen-ShopMain") },
		{ "Customization", () => Scene("Screen-Customization", loadGarageRims: true) },
		{ "Race", () => RaceScene<GameEventRace>() },
		{ "RaceReaction", () => RaceScene<ReactionRace>() },
		{ "RaceTuning", () => RaceScene<RaceTuning>() },
		{ "RaceTuningAlone", () => RaceScene<RaceTuningAlone>() },
		{ "RaceDriver", () => RaceScene<RaceDriver>() },
		{ "RaceTutorial", () => RaceScene<RaceTutorial>() },
	};

	// A race scene: the race with the physics loop, the car shaker and the finish sounds it holds.
	static void RaceScene<T>() where T : Race
	{
		var race = Scene(null).AddComponent<T>();
		race.RacePhysics = race.gameObject.AddComponent<RacePhysics>();
		race.CarShaker = race.gameObject.AddComponent<CarShaker>();
		race.FinishSound = race.gameObject.AddComponent<FinishSound>();
		Set(race.FinishSound, "closeUpSounds", new List<AudioClip>());
	}

	static GameObject Scene(string screenPrefab, bool loadGarageRims = false, string sceneBackgroundPrefab = "")
	{
		new GameObject("UI").AddComponent<UIRoot>();
		var root = new GameObject("Initializer");
		var initializer = root.AddComponent<Initializer>();
		initializer.offlineMode = offline;
		offline = false;
		initializer.screenPrefab = screenPrefab;
		initializer.instantiateScreen = screenPrefab != null;
		initializer.loadGarageRims = loadGarageRims;
		initializer.sceneBackgroundPrefab = sceneBackgroundPrefab;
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

	// Fills the engine's scene table and registers the UI bundles' prefabs; online scenes boot against Options.Host.
	public static void Install(bool online)
	{
		offline = !online;
		foreach (var scene in Scenes)
			Application.Scenes[scene.Key] = scene.Value;
		Prefabs.Register();
	}

	public static int Main(string[] args)
	{
		int frames = 3000;
		string host = null;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "program-player");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--online") host = args[i + 1];
			else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
			else if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		if (host != null) Options.Host = host;
		Install(host != null);
		Application.LoadLevel("Start");
		int ran = Engine.RunFrames(frames);
		var screens = UIRoot.list.SelectMany(r => r.GetComponentsInChildren<UIScreen>()).Select(s => s.name);
		Console.WriteLine("Player: {0} frames, scene {1}, screens [{2}]{3}", ran, Application.loadedLevelName, string.Join(", ", screens), Engine.QuitRequested ? ", quit" : "");
		if (!Engine.QuitRequested) { Application.Quit(); Engine.Frame(); }
		return Engine.Exceptions.Count == 0 ? 0 : 1;
	}
}
