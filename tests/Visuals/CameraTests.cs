using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Visuals
{
	// The garage's free view: a finger dragged across the screen turns the camera around the car.
	public class CameraTests : VisualFixture
	{
		[Test]
		public void GarageCameraTurnsAroundTheCarAsTheFingerDrags()
		{
			GarageEnvironment env = null;
			Engine.BuildScene(() =>
			{
				var go = new GameObject("Garage");
				env = go.AddComponent<GarageEnvironment>();
				env.screenFade = Kit.Child(go, "Fade").AddComponent<ScreenFade>();
				env.mainCamera = Kit.Child(go, "MainCamera").AddComponent<Camera>();
				env.cameraMover = Kit.Child(go, "Mover").AddComponent<GarageCameraMover>();
				env.cameraMover._camera = env.mainCamera;
				env.pointOfInterest = Kit.Child(go, "Poi").transform;
				env.pointOfInterest.position = new Vector3(0, 1, 0);
				env.viewCarController = go.AddComponent<ViewCarController>();
				env.viewCarController.podium = env.podiumTransform = Kit.Child(go, "Podium").transform;
				env.viewCarController.pointOfInterest = env.pointOfInterest;
				env.viewCarController.cameraMover = env.cameraMover;
				var free = Kit.Child(go, "FreeView").AddComponent<GarageFreeViewCameraController>();
				// The polar angle is pinned at 30 (min = max), so a drag can only change the
				// azimuth.
				free.polarInitial = free.polarMin = free.polarMax = 30;
				free.azimuthMin = -180; free.azimuthMax = 180; free.azimuthSpeed = 900;
			});
			Engine.RunFrames(300);
			Assert.IsFalse(env.viewCarController.enabled, "the free view takes over from the slow show");
			Transform camera = env.mainCamera.transform, poi = env.pointOfInterest;
			Vector3 before = camera.position - poi.position;
			// The camera is 5 from the point of interest, 5 × sin 30° = 2.5 above it.
			Assert.AreEqual(5, before.magnitude, 1e-3);
			Assert.AreEqual(2.5f, before.y, 1e-3, "30 degrees above the car");

			// A drag of a tenth of the screen's width, to the right.
			float x = UnityEngine.Screen.width / 2f, y = UnityEngine.Screen.height / 2f, drag = UnityEngine.Screen.width / 10f;
			Input.SimulateTouches(new Touch { fingerId = 1, position = new Vector2(x, y), phase = TouchPhase.Began });
			Engine.RunFrames(1);
			Input.SimulateTouches(new Touch { fingerId = 1, position = new Vector2(x + drag, y), phase = TouchPhase.Moved });
			Engine.RunFrames(1);
			Input.SimulateTouches(new Touch { fingerId = 1, position = new Vector2(x + drag, y), phase = TouchPhase.Ended });
			Engine.RunFrames(1);
			// No touches are left down, and 400 frames let the camera settle before it is
			// measured.
			Input.SimulateTouches();
			Engine.RunFrames(400);

			Vector3 after = camera.position - poi.position;
			Assert.AreEqual(5, after.magnitude, 1e-2);
			Assert.AreEqual(2.5f, after.y, 1e-2);
			Assert.AreEqual(90, Vector3.Angle(new Vector3(before.x, 0, before.z), new Vector3(after.x, 0, after.z)), 0.5f, "turned a quarter around");
			Assert.AreEqual(0, Vector3.Angle(camera.forward, -after), 0.5f, "still looking at the car");
		}
	}
}
