// The UI prefabs the boot path instantiates, as the UI bundles would hold them: each is the GameObjects of the prefab with
// just the widgets its controller uses, registered as the bundle's asset "<bundle>/<name>" (AssetBundle.LoadAll gives them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Prefabs
{
	/// <summary>
	/// Builds each prefab and registers it with Add; the new-player button sends Register to the
	/// Start screen object itself, where the StartScreenController receives it, and the two
	/// top-element children fill its non-public fields.
	/// </summary>
	public static void Register()
	{
		var start = Screen("Screen-Start");
		var controller = start.AddComponent<StartScreenController>();
		Set(controller, "serverTopElements", Child(start, "ServerTopElements"));
		Set(controller, "noServerTopElements", Child(start, "NoServerTopElements"));
		Button(start, "Button-NewPlayer", start, "Register");
		Add("UIAssetBundleStart", start);

		Add("UIAssetBundleShared", Screen("Screen-MainMenu").AddComponent<ScreenMainMenuController>().gameObject);

		var hints = Engine.NewPrefab("Element-LoadingHints").AddComponent<LoadingScreenHints>();
		hints.progressBar = Child(hints.gameObject, "ProgressBar");
		hints.progressBars = new[] { Child(hints.progressBar, "Bar-1"), Child(hints.progressBar, "Bar-2"), Child(hints.progressBar, "Bar-3") };
		hints.textureFX = Child(hints.progressBar, "TextureFX").transform;
		Set(hints, "carInfo", Child(hints.gameObject, "Label-CarInfo").AddComponent<UILabel>());
		Set(hints, "carTextureGO", Child(hints.gameObject, "Texture-Car").AddComponent<UITexture>().gameObject);
		// CarsInfo is a non-public nested type, so reflection builds a List<CarsInfo> holding one
		// entry made by its parameterless constructor, and Set stores that list in the non-public
		// carsInfo field.
		var carsInfo = typeof(LoadingScreenHints).GetNestedType("CarsInfo", BindingFlags.NonPublic);
		var cars = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(carsInfo));
		cars.Add(Activator.CreateInstance(carsInfo, true));
		Set(hints, "carsInfo", cars);
		Add("UIAssetBundleShared", hints.gameObject);

		var message = Screen("Popup-AbstractMessage");
		Child(message, "Label-Text").AddComponent<UILabel>();
		Child(message, "Label-Text-Left").AddComponent<UILabel>();
		Button(message, "Button-Ok").AddComponent<UIButtonAnimatedClosePopup>();
		Add("UIAssetBundleShared", message);

		var network = Screen("Popup-NetworkError");
		network.AddComponent<NetworkErrorScreen>();
		Button(network, "Button-TryAgain").AddComponent<UIButtonAnimatedClosePopup>();
		// Offline calls the popup object's own OfflineMode method, while Try again only closes the
		// popup.
		Button(network, "Button-Offline", network, "OfflineMode");
		Add("UIAssetBundleShared", network);

		var download = Screen("Popup-DownloadUpdates");
		download.AddComponent<DownloadBundlesPopup>().label = Child(download, "Label-Text").AddComponent<UILabel>();
		Button(download, "Button-Download", download, "Download");
		Add("UIAssetBundleShared", download);

		var session = Screen("Popup-SessionInvalidatedError");
		// Its OK button reloads the Start scene.
		Button(session, "Button-Ok").AddComponent<UIButtonAnimatedLoadScene>().levelName = "Start";
		Add("UIAssetBundleShared", session);

		var version = Screen("Popup-ClientVersionError");
		Button(version, "Button-Update").AddComponent<UIButtonAnimatedUpdateApp>();
		Add("UIAssetBundleShared", version);
	}

	public static void Add(string bundle, GameObject prefab)
	{
		// Example: bundle UIAssetBundleShared and prefab Popup-NetworkError give the key
		// UIAssetBundleShared/Popup-NetworkError; because the key uses the object's name, a
		// same-named prefab added to that bundle replaces the earlier one.
		Resources.Assets[bundle + "/" + prefab.name] = prefab;
	}

	// A screen: the panel, the UIScreen that shows and hides it.
	public static GameObject Screen(string name)
	{
		var screen = Engine.NewPrefab(name);
		screen.AddComponent<UIPanel>();
		screen.AddComponent<UIScreen>();
		return screen;
	}

	// An animated button: pressing it scales it, then sends OnPressAnimated (to a target's method when one is given).
	public static GameObject Button(GameObject parent, string name, GameObject target = null, string message = null)
	{
		var button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		var animation = button.AddComponent<UIButtonAnimationColorScaleList>();
		// The button's own transform is its only scale target, at 0.8, and the label list is set
		// empty rather than left null.
		animation.alternateScaleTargets = new List<UIButtonAnimationColorScaleList.AnimationScaleElement> { new UIButtonAnimationColorScaleList.AnimationScaleElement(button.transform, 0.8f) };
		animation.labelTargets = new List<UIButtonAnimationColorScaleList.AnimationLabelElement>();
		// With no target, no sender is added, and each caller here then attaches its own press
		// handler instead.
		if (target != null)
		{
			var send = button.AddComponent<UIButtonAnimatedSendMessage>();
			send.target = target;
			send.messageName = message;
		}
		return button;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	public static void Set(object target, string field, object value)
	{
		// Finds only non-public instance fields visible on the target's runtime type; a misspelled
		// name makes GetField return null, so the call throws NullReferenceException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}
}
