/*
 * Writes car and track sound assets into the loaded prefabs before each test, then loads a race
 * and checks the resulting AudioSources frame by frame. The tests read back the same numbers SetUp
 * wrote, through AssertLoop and the check delegate. The last test drives MusicController directly,
 * from Init through a scene load to FadeOut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Tests.Race;
using Tests.UI;
using UnityEngine;

namespace Tests.Visuals
{
	// The race's sound: the car's engine loops blended by rpm, a gear sound on each shift, the track's sounds by the car's speed.
	public class SoundTests : RaceFixture
	{
		/// <summary>
		/// Static, so SetUp and the shift assertions compare the very same two instances by
		/// reference.
		/// </summary>
		static readonly AudioClip[] Gears = { new AudioClip { name = "gear_a" }, new AudioClip { name = "gear_b" } };

		// The car prefab's sound as the artists set it: two engine loops (below 4000 and from 3000 to 8000 rpm), the engine's
		// AudioSource settings at volume 0.8, two gear sounds; the track has a crowd sound at 70 m in a group.
		[SetUp]
		public void SoundAssets()
		{
			var sound = ((CarDragRace)Resources.Assets[CarName + "-race/" + CarName]).GetComponent<CarSound>();
			var ranges = (IList)Kit.Field<object>(sound, "_ranges");
			// Each triple is rpm, pitch, volume. engine_low fades out from 0 to 4000 rpm while
			// engine_high fades in from 3000 to 8000, so both play between 3000 and 4000.
			ranges.Add(Range("engine_low", 0, 0.5f, 1, 4000, 1.3f, 0));
			ranges.Add(Range("engine_high", 3000, 0.7f, 0, 8000, 1.5f, 1));
			Kit.Set(sound, "_gearSounds", new List<AudioClip>(Gears));
			var settings = new GameObject("EngineSettings").AddComponent<AudioSource>();
			settings.transform.parent = sound.transform;
			settings.volume = 0.8f;
			sound.engineSettings = settings.transform;
			foreach (var track in new[] { "RaceTown", "RaceDragstrip" })
			{
				var env = (RaceEnvironment)Resources.Assets[track + "/" + track];
				var group = new GameObject("Sounds").AddComponent<EnvironmentSoundGroup>();
				group.transform.parent = env.transform;
				var crowd = new GameObject("Crowd").AddComponent<EnvironmentSound>();
				crowd.transform.parent = group.transform;
				crowd.transform.position = new Vector3(70f, 0f, -2f);
				crowd.distance = 5f; crowd.raceEnv = env; crowd.sounds.Add(new AudioClip { name = "crowd" });
				// Volume is speed/200 and pitch is 0.5 + speed/200, as the first test checks. At
				// 100 km/h that gives volume 0.5 and pitch 1.
				crowd.volumeBySpeed = Line(0f, 0f, 200f, 1f);
				crowd.pitchBySpeed = Line(0f, 0.5f, 200f, 1.5f);
			}
		}

		/// <summary>
		/// Both keyframes use the line's slope as their tangents, so the curve stays straight
		/// between them. Line(0, 0.5, 200, 1.5) has slope 0.005.
		/// </summary>
		static AnimationCurve Line(float t0, float v0, float t1, float v1) { float s = (v1 - v0) / (t1 - t0); return new AnimationCurve(new Keyframe(t0, v0, s, s), new Keyframe(t1, v1, s, s)); }

		static object Range(string clip, params float[] points)
		{
			// RangeRPM and CurveValue are private nested types of CarSound, so they are built
			// through their non-public constructors and filled by member name.
			var type = typeof(CarSound).GetNestedType("RangeRPM", BindingFlags.NonPublic);
			var range = Activator.CreateInstance(type, true);
			var curve = (IList)Activator.CreateInstance(type.GetField("CurvePoints").FieldType);
			// points is read in groups of three, so its length must be a multiple of three.
			for (int i = 0; i < points.Length; i += 3)
			{
				var p = Activator.CreateInstance(typeof(CarSound).GetNestedType("CurveValue", BindingFlags.NonPublic), true);
				Kit.Set(p, "Rpm", points[i]); Kit.Set(p, "Pitch", points[i + 1]); Kit.Set(p, "Volume", points[i + 2]);
				curve.Add(p);
			}
			Kit.Set(range, "CurvePoints", curve);
			Kit.Set(range, "SoundClip", new AudioClip { name = clip });
			return range;
		}

		static AudioSource Source(CarDragRace car, string name) { return car.transform.Find(name).GetComponent<AudioSource>(); }

		// A loop's source: muted outside its range, else pitch and volume interpolated over it (volume times the engine's
		// settings and the car's master volume).
		static void AssertLoop(CarDragRace car, int index, float from, float to, float p0, float p1, float v0, float v1)
		{
			AudioSource s = Source(car, "EngineSound_" + index);
			// k is the rpm's fraction of the range. For loop 0 at 3000 rpm, k is 0.75, which gives
			// pitch 1.1 and volume 0.25 × 0.8 × masterVolume: 0.2 for the player, 0.09 for the
			// opponent.
			float rpm = ((PelvaLix.Car)car.pelvaLix).rpm, k = (rpm - from) / (to - from);
			// The upper bound is exclusive, so at exactly 4000 rpm loop 0 is muted.
			Assert.AreEqual(rpm < from || rpm >= to, s.mute, "loop " + index + " muted at " + rpm + " rpm");
			if (s.mute) return;
			Assert.AreEqual(p0 + (p1 - p0) * k, s.pitch, 1e-4, "pitch at " + rpm + " rpm");
			Assert.AreEqual((v0 + (v1 - v0) * k) * 0.8f * car.Sound.masterVolume, s.volume, 1e-4, "volume at " + rpm + " rpm");
		}

		[Test]
		public void EngineSoundFollowsRpmAGearSoundPlaysOnEachShiftAndTheCrowdFollowsTheSpeed()
		{
			Event();
			LoadRace("Race");
			var opponent = Kit.Field<CarDragRace>(Race<global::TwoCarRace>(), "RaceCarOpponent");
			Assert.AreEqual(1f, PlayerCar.Sound.masterVolume);
			Assert.AreEqual(0.45f, opponent.Sound.masterVolume, "the opponent is quieter");
			AudioSource crowd = Env.GetComponentInChildren<EnvironmentSound>().audio, gear = Source(PlayerCar, "GearSound");
			// Loop sources are named by their index in _ranges, so EngineSound_1 holds the second
			// range added in SetUp.
			Assert.AreEqual(Source(PlayerCar, "EngineSound_1").clip.name, "engine_high");
			bool low = false, high = false;
			var shifts = new List<AudioClip>();
			int lastGear = 1;
			Func<bool> check = () =>
			{
				var car = (PelvaLix.Car)PlayerCar.pelvaLix;
				foreach (var c in new[] { PlayerCar, opponent })
				{
					AssertLoop(c, 0, 0, 4000, 0.5f, 1.3f, 1, 0);
					AssertLoop(c, 1, 3000, 8000, 0.7f, 1.5f, 0, 1);
				}
				// Below 3000 rpm only loop 0 is audible, and from 4000 only loop 1, so these flags
				// show each loop was heard alone.
				low |= car.rpm < 3000; high |= car.rpm >= 4000;
				// Only upshifts are recorded, and the gear source must already be playing in that
				// frame.
				if (car.gear > lastGear) { Assert.IsTrue(gear.isPlaying); shifts.Add(gear.clip); }
				lastGear = car.gear;
				float x = PlayerCar.transform.position.x;
				// The crowd sits at x = 70 with distance 5, so it starts near x = 65, and frames
				// between 64 and 66 go unchecked.
				if (x < 64f || x > 66f) Assert.AreEqual(x > 66f, crowd.isPlaying, "the crowd starts as the car comes near");
				if (crowd.isPlaying)
				{
					Assert.AreEqual(car.speedKMH / 200f, crowd.volume, 1e-4);
					Assert.AreEqual(0.5f + car.speedKMH / 200f, crowd.pitch, 1e-4);
				}
				// Always false; the delegate matters only for its assertions and the flags and
				// list it updates.
				return false;
			};
			Engine.RunFrames(60); // the engine idles a second: its sound has faded in
			check();
			Drive(1f, check);
			Assert.IsTrue(low && high, "both loops were heard alone");
			Assert.GreaterOrEqual(shifts.Count, 3);
			// With two gear clips, no repeats in a row means the shifts alternate.
			for (int i = 1; i < shifts.Count; i++) Assert.AreNotSame(shifts[i - 1], shifts[i], "a gear sound is not played twice in a row");
			CollectionAssert.AreEquivalent(Gears, shifts.Distinct());
			Assert.IsFalse(Source(opponent, "GearSound").isPlaying, "only the player's shifts are heard");
			Run(() => PlayerCar.Sound.masterVolume == 0f, "the engine fades out after the finish");
			Assert.AreEqual(0f, Source(PlayerCar, "EngineSound_1").volume);
			Assert.IsFalse(crowd.enabled, "the track's sounds stop when the race ends");
			CollectionAssert.IsEmpty(Engine.Exceptions);
		}

		[Test]
		public void EngineSoundGoesOnAfterTheGameResumes()
		{
			Event();
			LoadRace("Race");
			// A pause and a resume are sent before driving, so the checks below run on sound that
			// went through both.
			Engine.SendToAll("OnApplicationPause", true);
			Engine.SendToAll("OnApplicationPause", false);
			Drive();
			Assert.IsTrue(Source(PlayerCar, "GearSound").isPlaying, "the last shift was heard");
			Assert.IsFalse(Source(PlayerCar, "EngineSound_1").mute, "the engine is heard at high rpm");
			CollectionAssert.IsEmpty(Engine.Exceptions);
		}

		[Test]
		public void MusicPlaysAndPlaysOnAcrossASceneLoad()
		{
			// The bundle name is MusicAssetManager.bundlePrefix plus the clip name that Init asks
			// the manager for.
			Bundle(MusicAssetManager.bundlePrefix + "menu");
			var music = new GameObject("Music").AddComponent<MusicController>();
			music.musicClipName = "menu";
			music.Init(); // as the scene's Initializer does
			Engine.RunFrames(60);
			Assert.IsTrue(music && music.music.isPlaying && music.music.clip.name == "menu", "the music plays");
			Event();
			LoadRace("Race");
			// The object survives LoadRace because StartMusic marked it DontDestroyOnLoad.
			Assert.IsTrue(music && music.music.isPlaying, "the music plays on in the next scene");
			// FadeOut sets only the fade flag, so Update lowers the volume but keeps the object,
			// and music stays non-null.
			music.FadeOut();
			Engine.RunFrames(30);
			Assert.Less(music.music.volume, music.volume, "the music fades out");
			CollectionAssert.IsEmpty(Engine.Exceptions);
		}
	}
}
