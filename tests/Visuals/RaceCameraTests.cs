using System.Linq;
using NUnit.Framework;
using Tests.Race;
using Tests.UI;
using UnityEngine;

namespace Tests.Visuals
{
	// The race's cameras: the start cut scene's clip, then the spline-driven camera along its path with a speed shake, and
	// the slow-motion close-up its trigger asks for when the cars near the finish side by side.
	public class RaceCameraTests : RaceFixture
	{
		static readonly string[] Points = { "Front1", "Front2", "Camera", "Poi" };
		static readonly Vector3 CloseUp = new Vector3(4f, 1.5f, -6f);
		static readonly Quaternion Flyover = Quaternion.Euler(20f, 90f, 0f);

		/// <summary>
		/// Both keys share the slope v1 - v0, so the curve is a straight line from v0 at 0 to v1 at
		/// 1.
		/// </summary>
		static AnimationCurve Line(float v0, float v1) { return new AnimationCurve(new Keyframe(0f, v0, v1 - v0, v1 - v0), new Keyframe(1f, v1, v1 - v0, v1 - v0)); }

		// A one-second clip moving each animated child (or the object itself, path "") in a line from one position to another.
		static AnimationClip Clip(string[] paths, Vector3[] from, Vector3[] to)
		{
			var clip = new AnimationClip();
			for (int i = 0; i < paths.Length; i++)
				for (int a = 0; a < 3; a++) clip.SetCurve(paths[i], typeof(Transform), "localPosition." + "xyz"[a], Line(from[i][a], to[i][a]));
			return clip;
		}

		// The tracks as the artists made them: a start cut scene moving along x at 5 m up, two one-second flyover clips along x
		// at 10 m up; the race camera's path, 500 m of the player's front point (from the start at x=10) with the camera 8 m
		// behind, 2 m up, 6 m aside, looking at the middle of the road, a relative-position clip over 10 m of lead, blank nitro
		// and finish clips; the close-up 1.5 s to 0.2 s before the finish when the cars are within 100 m, slowing time from 0.5 s
		// before it.
		[SetUp]
		public void CameraAssets()
		{
			foreach (var track in new[] { "RaceTown", "RaceDragstrip" })
			{
				var env = (RaceEnvironment)Resources.Assets[track + "/" + track];
				env.startCutSceneController.animation.AddClip(Clip(new[] { "" }, new[] { new Vector3(0f, 5f, -20f) }, new[] { new Vector3(10f, 5f, -20f) }), "start_1");
				env.flyoverSceneController.transform.rotation = Flyover;
				env.flyoverSceneController.animation.AddClip(Clip(new[] { "" }, new[] { new Vector3(0f, 10f, -30f) }, new[] { new Vector3(30f, 10f, -30f) }), "flyover_1");
				env.flyoverSceneController.animation.AddClip(Clip(new[] { "" }, new[] { new Vector3(100f, 10f, -30f) }, new[] { new Vector3(130f, 10f, -30f) }), "flyover_2");
				var go = new GameObject("SplineCamera");
				go.transform.parent = env.transform;
				var camera = go.AddComponent<SplineDrivenCameraController>();
				var animation = go.AddComponent<Animation>();
				// Front1 and Front2 fill the two front-point fields, Camera the position and Poi
				// the point of interest.
				foreach (var p in Points) { var c = Prefabs.Child(go, p); Kit.Set(camera, p == "Camera" ? "_cameraPositionGO" : p == "Poi" ? "_cameraPointOfInterestGO" : p == "Front1" ? "_carFrontPointGO" : "_carFrontPointGO2", c); }
				Vector3[] zero = new Vector3[4];
				// Over the clip all four points move 500 along x. The camera stays 8 behind
				// Front1, 2 up and 6 further out in z, and the Poi is at height 1 in the road's
				// middle.
				animation.AddClip(Clip(Points, new[] { new Vector3(10f, 0f, -2f), new Vector3(10f, 0f, 2f), new Vector3(2f, 2f, -8f), new Vector3(10f, 1f, 0f) },
					new[] { new Vector3(510f, 0f, -2f), new Vector3(510f, 0f, 2f), new Vector3(502f, 2f, -8f), new Vector3(510f, 1f, 0f) }), "Base");
				// Only Front1 moves, by up to 10 in x.
				animation.AddClip(Clip(Points, zero, new[] { new Vector3(10f, 0f, 0f), Vector3.zero, Vector3.zero, Vector3.zero }), "RelativePosition");
				animation.AddClip(Clip(Points, zero, zero), "Nitro");
				animation.AddClip(Clip(Points, zero, zero), "Finish");
				camera._camera = env.mainCamera;
				// The shake is checked between 0.05 and 1 degree off the path's view.
				Kit.Set(camera, "_cameraShakeFactor", 0.05f);
				Kit.Set(camera, "_closeUpCameraRelativePosition", CloseUp);
				Kit.Set(camera, "_closeUpCameraRotation", Quaternion.LookRotation(-CloseUp));
				Kit.Set(camera, "_closeUpCameraSlowMotionFadeInVirtualTime", 0.5f);
				// The time scale falls from 1 to 0.2 over the fade-in, stops for 0.3 real seconds,
				// then rises back to 1 over 0.3 real seconds.
				Kit.Set(camera, "_closeUpCameraSlowMotionFadeInTimeScale", Line(1f, 0.2f));
				Kit.Set(camera, "_closeUpCameraSlowMotionPauseRealTime", 0.3f);
				Kit.Set(camera, "_closeUpCameraSlowMotionFadeOutTimeScale", Line(0.2f, 1f));
				Kit.Set(camera, "_closeUpCameraSlowMotionFadeOutRealTime", 0.3f);
				env.cameraController = camera;
				Kit.Set(env.closeupCameraTrigger, "_timeBeforeFinishBegin", 1.5f);
				Kit.Set(env.closeupCameraTrigger, "_timeBeforeFinishEnd", 0.2f);
				Kit.Set(env.closeupCameraTrigger, "_distanceThreshold", 100f);
			}
		}

		[Test]
		public void FlyoverCameraRidesItsQueuedClipsAfterTheStartCutScene()
		{
			Event();
			Application.LoadLevel("Race");
			Run(() => Env != null && Env.flyoverSceneController.enabled, "flyover");
			Transform camera = Env.mainCamera.transform;
			// The first frame after the flyover starts is not sampled.
			Engine.RunFrames(1);
			var xs = new System.Collections.Generic.List<float>();
			Run(() =>
			{
				if (!Env.flyoverSceneController.enabled) return true;
				xs.Add(camera.position.x);
				Assert.AreEqual(10f, camera.position.y, 1e-4, "the camera rides the flyover's clips");
				Assert.AreEqual(-30f, camera.position.z, 1e-4);
				Assert.AreEqual(0f, Quaternion.Angle(Flyover, camera.rotation), 1e-2);
				return false;
			}, "flyover ends");
			Assert.AreEqual(100, xs.Count, 3, "both clips, one after the other");
			// The clips run along x from 0 to 30 and from 100 to 130, so a sample near each end
			// value shows that clip played out.
			Assert.IsTrue(xs.Any(x => x > 25f && x <= 30f) && xs.Any(x => x > 125f && x <= 130f), "each clip played to its end");
			Run(() => Controller.FirstAccelCallback != null, "race ready");
			CollectionAssert.IsEmpty(Engine.Exceptions);
		}

		[Test]
		public void RaceCameraFollowsItsPathShakesWithSpeedAndClosesUpInSlowMotionAtTheFinish()
		{
			Event();
			Application.LoadLevel("Race");
			Run(() => Env != null && Env.startCutSceneController.enabled, "start cut scene");
			Transform camera = Env.mainCamera.transform;
			// Five frames in, the camera is already on the cut scene's clip, which moves along x
			// at y 5 and z -20.
			Engine.RunFrames(5);
			Vector3 first = camera.position;
			Engine.RunFrames(5);
			Assert.AreEqual(5f, first.y, 1e-4, "the camera rides the cut scene's clip");
			Assert.AreEqual(-20f, camera.position.z, 1e-4);
			Assert.Greater(camera.position.x, first.x);
			Run(() => Controller.FirstAccelCallback != null, "race ready");
			Engine.RunFrames(1);

			Vector3 front = PlayerCar.frontPoint.position, poi = new Vector3(front.x, 1f, 0f);
			// The camera starts at its path offset from the front point, (-8, 2, -8), and faces
			// (front.x, 1, 0) exactly while the car is standing.
			Assert.AreEqual(new Vector3(front.x - 8f, 2f, -8f), camera.position, "at the path's start");
			Assert.AreEqual(0f, Quaternion.Angle(Quaternion.LookRotation(poi - camera.position), camera.rotation), 1e-2, "no shake standing");
			float shake = 0f, slowest = 1f;
			bool closeUp = false;
			var cam = (SplineDrivenCameraController)Env.cameraController;
			Drive(1f, () =>
			{
				front = PlayerCar.frontPoint.position;
				// Only samples past x = 100 are checked, to leave out the path's first stretch.
				if (Kit.Field<object>(cam, "_state").ToString() == "RaceCamera" && front.x > 100f)
				{
					Vector3 path = new Vector3(front.x - 8f, 2f, -8f);
					Assert.AreEqual(0f, (camera.position - path).magnitude, 0.5f, "on the path behind the car");
					float angle = Quaternion.Angle(Quaternion.LookRotation(new Vector3(front.x, 1f, 0f) - path), camera.rotation);
					Assert.Less(angle, 1f);
					shake = Mathf.Max(shake, angle);
				}
				else if (front.x > 100f && Kit.Field<float>(cam, "_closeUpCameraTime") >= 0.65f)
				{
					closeUp = true;
					Assert.AreEqual(0f, (camera.position - (front + CloseUp)).magnitude, 0.05f, "the close-up beside the car");
					Assert.AreEqual(0f, Quaternion.Angle(camera.rotation, Quaternion.LookRotation(-CloseUp)), 1e-2);
				}
				slowest = Mathf.Min(slowest, Time.timeScale);
				return false;
			});
			Assert.Greater(shake, 0.05f, "the camera shakes at speed");
			Assert.IsTrue(closeUp, "the close-up was shown");
			// Time stops for the pause and then runs again before the results screen.
			Run(() => Time.timeScale == 0f, "time stops at the finish");
			Run(() => Time.timeScale == 1f, "time runs again");
			// A minimum time scale below 0.5 shows the slow-motion fade-in took effect.
			Assert.Less(slowest, 0.5f, "slow motion before the finish");
			Run(() => Shown("Screen-RaceResults"), "results");
			CollectionAssert.IsEmpty(Engine.Exceptions);
		}
	}
}
