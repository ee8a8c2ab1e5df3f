using System;
using System.IO;
using NUnit.Framework;
using UnityEngine;

namespace Tests.UI
{
	// UITestsRunner, the in-game UI test suite: the game's own fixtures need the game's scenes and prefabs (engine assets).
	[TestFixture]
	public class RunnerTests : UiFixture
	{
		[Test]
		public void RunnerReportsAFailingFixtureAndQuits()
		{
			// A small "Start" scene for the first fixture, UITestLogin: its screen shows, but it has no Button-NewPlayer;
			// its UI assets hold the alert ErrorHandler shows for an error.
			var alert = Kit.Prefab("Popup-AbstractMessage");
			Kit.Widget<UILabel>(alert, "Label-Text");
			Kit.Widget<UILabel>(alert, "Label-Text-Left");
			Application.Scenes["Start"] = () => {
				Kit.Bundle(alert);
				Kit.Child(new GameObject("UI", typeof(UIRoot)), "Screen-Start").AddComponent<UIScreen>().Activate();
			};
			var console = Console.Out;
			var output = new StringWriter();
			Console.SetOut(output);
			Engine.LogToConsole = true;
			try {
				Engine.BuildScene(() => Kit.Set(new GameObject("UITestsRunner").AddComponent<UITestsRunner>(), "loadingRootPrefab", Kit.LoadingRoot()));
				// The fixture's failing assert is the game's, not this test's.
				using (new NUnit.Framework.Internal.TestExecutionContext.IsolatedContext())
					Engine.RunUntil(() => Engine.QuitRequested, 5000);
			} finally {
				Console.SetOut(console);
			}
			StringAssert.Contains("Not found: Button-NewPlayer", output.ToString());
			StringAssert.Contains("UI TESTS FAILED", output.ToString());
			Assert.IsTrue(Engine.QuitRequested);
		}
	}
}
