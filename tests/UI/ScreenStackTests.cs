using System;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

namespace Tests.UI
{
	// UIScreenStaticManager's screen stack and scene loading, run by the frame loop.
	[TestFixture]
	public class ScreenStackTests : UiFixture
	{

		[Test]
		public void ScreenFadesInUnderTheRootAndOutWhenDeactivated()
		{
			var ui = Kit.Scene();
			var prefab = Kit.Prefab("Screen-A");
			prefab.AddComponent<Kit.Recorder>();
			Kit.Bundle(prefab);
			UIScreen closed = null;
			var go = UIScreenStaticManager.InstantiateScreen("Screen-A", null, s => closed = s);
			var screen = go.GetComponent<UIScreen>();
			Assert.AreEqual("Screen-A", go.name);
			Assert.AreSame(ui.transform, go.transform.parent);
			Engine.RunFrames(2);
			Assert.That(go.GetComponent<UIPanel>().alpha, Is.GreaterThan(0f).And.LessThan(0.5f));
			Assert.IsTrue(Engine.RunUntil(() => screen.visible, 30));
			Assert.AreEqual(1f, go.GetComponent<UIPanel>().alpha);
			screen.Deactivate();
			Assert.IsTrue(Engine.RunUntil(() => !go, 30));
			Assert.AreSame(screen, closed);
			CollectionAssert.AreEqual(new[] { "activated", "showing", "shown", "hiding", "deactivated", "hidden" }, Kit.Log.Select(l => l.Substring(9)));
		}

		[Test]
		public void ChangeScreenReplacesTheScreenOfTheWidgetAndHidesLoading()
		{
			Kit.Scene();
			var a = Kit.Prefab("Screen-A");
			Kit.Child(a, "Button");
			var first = UIScreenStaticManager.InstantiateScreen(a);
			Assert.IsTrue(Engine.RunUntil(() => UIScreenStaticManager.IsScreenVisible("Screen-A"), 30));
			UIScreenStaticManager.ShowLoadingScreen();
			UIScreenStaticManager.ChangeScreen(first.GetFirstChildByName("Button"), Kit.Prefab("Screen-B"));
			Assert.IsTrue(Engine.RunUntil(() => UIScreenStaticManager.IsScreenVisible("Screen-B") && !UIScreenStaticManager.IsLoadingScreenVisible(), 60));
			Assert.IsFalse(first);
			Assert.IsNull(UIScreenStaticManager.GetScreen("Screen-A"));
		}

		[Test]
		public void BackKeyPressesTheBackButtonOfTheTopScreenOnly()
		{
			Kit.Scene();
			var screen = Kit.Prefab("Screen-A", 1);
			var popup = Kit.Prefab("Popup-P", 2);
			foreach (var prefab in new[] { screen, popup }) {
				prefab.AddComponent<Kit.Recorder>();
				prefab.GetComponent<UIScreen>().backButton = Kit.Child(prefab, "Back-" + prefab.name);
				prefab.GetComponent<UIScreen>().backButton.AddComponent<Kit.Recorder>();
			}
			Kit.Bundle(screen, popup);
			UIScreenStaticManager.InstantiateScreen("Screen-A");
			UIScreenStaticManager.InstantiateScreen("Popup-P");
			Kit.Log.Clear();
			Input.SimulateKeyDown(KeyCode.Escape);
			Engine.RunFrames(2);
			Assert.IsFalse(Kit.Log.Any(l => l.Contains("Back")), "ignored while fading in");
			Assert.IsTrue(Engine.RunUntil(() => UIScreenStaticManager.IsScreenVisible("Popup-P"), 30));
			Kit.Log.Clear();
			Input.SimulateKeyDown(KeyCode.Escape);
			Engine.RunFrames(1);
			CollectionAssert.AreEqual(new[] { "Back-Popup-P down", "Back-Popup-P up", "Popup-P back" }, Kit.Log);
		}

		[Test]
		public void InstantiationRules()
		{
			Kit.Scene();
			var prefab = Kit.Prefab("Screen-A");
			prefab.GetComponent<UIScreen>().activateOnInstantiation = false;
			Kit.Bundle(prefab);
			Assert.That(() => UIScreenStaticManager.InstantiateScreen("Screen-Missing"), Throws.Exception.With.Message.EqualTo("Asset not found Screen-Missing"));
			// A screen made without activation is kept inactive until it is activated; the camera is found in its children.
			var late = UIScreenStaticManager.InstantiateScreen<UICamera>(prefab).GetComponentInParent<UIScreen>();
			late.gameObject.SetActive(false);
			Engine.RunFrames(20);
			Assert.IsFalse(late.visible || late.activated);
			late.gameObject.SetActive(true);
			late.Activate();
			Assert.IsTrue(Engine.RunUntil(() => late.visible && late.activated, 30));
			// The root holds at most eight screens.
			for (int i = 0; i < 7; i++) UIScreenStaticManager.InstantiateScreen(prefab);
			Assert.Throws<UIScreenStaticManager.TooManyScreensException>(() => UIScreenStaticManager.InstantiateScreen(prefab));
		}

		[Test]
		public void LoadSceneLoadsBehindTheLoadingScreen()
		{
			var ui = Kit.Scene();
			var screenCamera = UIScreenStaticManager.InstantiateScreen(Kit.Prefab("Screen-A")).GetComponentInChildren<UICamera>();
			Application.Scenes["Next"] = () => new GameObject("UI", typeof(UIRoot));
			var loading = UIScreenStaticManager.GetLoadingScreen();
			UIScreenStaticManager.LoadScene("Next", "Screen-B");
			Assert.AreEqual("Screen-B", UIScreenStaticManager.FirstSceneScreen);
			Assert.IsTrue(UIScreenStaticManager.IsLoadingScreenVisible());
			Assert.IsFalse(screenCamera.enabled);
			Assert.IsTrue(loading.GetComponentInChildren<UICamera>().enabled);
			Assert.IsTrue(Engine.RunUntil(() => Application.loadedLevelName == "Next", 10));
			Assert.IsFalse(ui);
			Assert.IsTrue(Engine.RunUntil(() => loading.GetComponent<UIPanel>().alpha == 1f, 30));
			UIScreenStaticManager.HideLoadingScreen();
			Assert.IsTrue(Engine.RunUntil(() => !loading.activeSelf, 30));
			Assert.IsFalse(UIScreenStaticManager.IsLoadingScreenVisible());
		}

		[Test]
		public void LoadingScreenShowsAHintAndItsProgress()
		{
			Kit.Scene();
			var prefab = Engine.NewPrefab("Element-LoadingHints");
			var hints = prefab.AddComponent<LoadingScreenHints>();
			Kit.Bars(hints, prefab);
			Kit.Set(hints, "carInfo", Kit.Widget<UILabel>(prefab, "Label-CarInfo"));
			Kit.Set(hints, "carTextureGO", Kit.Widget<UITexture>(prefab, "Texture-Car").gameObject);
			var info = typeof(LoadingScreenHints).GetNestedType("CarsInfo", System.Reflection.BindingFlags.NonPublic);
			var cars = (System.Collections.IList)Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(info));
			cars.Add(Activator.CreateInstance(info, true));
			Kit.Set(hints, "carsInfo", cars);
			Kit.Bundle(prefab);
			var loading = UIScreenStaticManager.ShowLoadingScreen();
			var shown = loading.GetComponentsInChildren<LoadingScreenHints>(true).Single();
			Assert.AreEqual("Hints", shown.transform.parent.name);
			Assert.AreEqual(Localization.instance.Get("mx5"), shown.GetComponentsInChildren<UILabel>(true).Single().text);
			Assert.IsFalse(loading.transform.Find("NoHintProgress").gameObject.activeSelf);
			loading.SwitchProgressBar(true);
			Assert.IsTrue(loading.HasProgressBar());
			loading.SetProgress(0.5f);
			CollectionAssert.AreEqual(new[] { true, true, false, false }, shown.progressBars.Select(b => b.activeSelf));
			Assert.AreEqual(10f, shown.textureFX.localPosition.x);
			// Without the hint the loading screen's own bar shows the progress.
			loading.DestroyHints();
			loading.SetProgress(1f);
			Assert.IsTrue(loading.transform.Find("NoHintProgress").gameObject.activeSelf);
			Assert.IsTrue(Enumerable.Range(0, 4).All(i => loading.transform.Find("Bar" + i).gameObject.activeSelf));
		}
	}
}
