using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Visuals
{
	// The shop's view: an off-centre projection puts the car (its point of interest) where the screen's layout leaves room.
	public class ShopViewTests : UiFixture
	{
		/// <summary>
		/// The camera is an off-centre projection, so the point of interest should land on the
		/// fovCenter fraction of the screen rather than its middle, even while the podium turns
		/// under it.
		/// </summary>
		[Test]
		public void ShopViewShowsTheCarAtTheFovCentreWhileThePodiumTurns()
		{
			ShopViewController view = null;
			Engine.BuildScene(() =>
			{
				var go = new GameObject("Shop");
				view = go.AddComponent<ShopViewController>();
				view.mainCamera = Kit.Child(go, "MainCamera").AddComponent<Camera>();
				view.cameraMover = Kit.Child(go, "Mover").AddComponent<GarageCameraMover>();
				view.cameraMover._camera = view.mainCamera;
				view.podium = Kit.Child(go, "Podium").transform;
				view.pointOfInterest = Kit.Child(go, "Poi").transform;
				view.pointOfInterest.position = new Vector3(0f, 1f, 0f);
				// These are fractions of the screen size. On a 1000x500 screen this is pixel (300,
				// 300).
				view.fovCenter = new Vector2(0.3f, 0.6f);
				view.initialAzimuth = 40f;
			});
			Engine.RunFrames(100);
			Vector3 poi = view.mainCamera.WorldToScreenPoint(view.pointOfInterest.position);
			Assert.AreEqual(0.3f * UnityEngine.Screen.width, poi.x, 0.5f);
			Assert.AreEqual(0.6f * UnityEngine.Screen.height, poi.y, 0.5f);
			// The screen point's z is the depth from the camera, so this checks the initial
			// distance of 8.
			Assert.AreEqual(8f, poi.z, 1e-3, "at the initial distance");
			Assert.AreEqual(5f * Time.time, view.podium.eulerAngles.y, 0.5f, "the podium turns at its speed");
		}
	}
}
