using System.IO;
using System.Linq;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Visuals
{
	// Car thumbnails (CarThumbnailsMaker, CarThumbnailRenderer) and downloadable texture bundles (TextureAssetBundle, TextureAssetResolver).
	public class AssetTests : VisualFixture
	{
		[Test]
		public void ThumbnailsAreRenderedSavedAndLoadedAgain()
		{
			var model = CarModel("model").GetComponent<CarGarage>();
			// Each whitelisted stock car gets a garage bundle holding the test model, plus its
			// shared bundle.
			foreach (var n in OfflineModeManager.STOCK_CARS_WHITELIST) { Bundle(n + "-garage", (n, model)); Bundle(CarAssetManager.SharedBundleName(n)); }
			var cwd = Directory.GetCurrentDirectory();
			// The maker runs with the working directory moved into folder, while its files are
			// read back by full path. The finally block restores the directory even when an
			// assertion fails.
			Directory.SetCurrentDirectory(folder);
			Camera camera = null;
			try
			{
				Engine.BuildScene(() =>
				{
					camera = new GameObject("SnapshotCamera").AddComponent<Camera>();
					Kit.Set(new GameObject("Maker").AddComponent<CarThumbnailsMaker>(), "snapshotCamera", camera);
				});
				string File(string n) { return Path.Combine(folder, CarThumbnailsMaker.THUMBNAILS_PATH, n + ".png"); }
				// The wait is on the last whitelisted car's file. Every car's file is read
				// afterwards.
				Frames(() => System.IO.File.Exists(File(OfflineModeManager.STOCK_CARS_WHITELIST.Last())), "thumbnails");
				foreach (var n in OfflineModeManager.STOCK_CARS_WHITELIST)
				{
					var t = new Texture2D(0, 0);
					Assert.IsTrue(t.LoadImage(System.IO.File.ReadAllBytes(File(n))), n);
					// Saved thumbnails are 512 x 392. The garage's own shot below is 256 x 196,
					// half of each side.
					Assert.AreEqual(new Vector2(512, 392), new Vector2(t.width, t.height), n);
				}
				Assert.IsEmpty(Object.FindObjectsOfType<CarGarage>(), "each car is gone after its shot");
			}
			finally { Directory.SetCurrentDirectory(cwd); }

			// The garage's own shot of the player's car: kept once read, read again for the car on show, gone when cleared.
			var renderer = Get<CarThumbnailRenderer>();
			var car = Car();
			renderer.Render(car.Id.ToString(), camera);
			var shot = renderer.GetThumbnail(car);
			Assert.AreEqual(new Vector2(256, 196), new Vector2(shot.width, shot.height));
			// Reading again returns the cached texture. Passing the car's Id renders a new one.
			Assert.AreSame(shot, renderer.GetThumbnail(car));
			Assert.AreNotSame(shot, renderer.GetThumbnail(car, car.Id));
			renderer.Clear();
			Assert.IsNull(renderer.GetThumbnail(car));
		}

		// Offline each car of the offline profile is on the device: the shipped bundles hold it (blank) for the garage.
		[Test]
		public void OfflineGarageLoadsEachCarOfTheOfflineProfile()
		{
			foreach (var car in Get<EVTELIX.Settings>().Profile.PlayerCars)
			{
				CarGarage prefab = null;
				Get<CarAssetManager>().LoadGarageCarPrefab(car.AssetName, p => prefab = p);
				// Each car's prefab arrives through a callback, so this waits for it before going
				// on to the next car.
				Run(() => prefab != null, car.AssetName);
			}
		}

		[Test]
		public void TextureBundleIsLoadedByNameAndPatchesTheTrackMaterials()
		{
			var texture = new Texture2D(4, 4) { name = "Hint1" };
			// The bundle name is built from the texture name, the GPU family and the
			// half-resolution setting, so this must match what the track asks for.
			Bundle(TextureAssetBundle.GetBundleName("Hint1", EVTELIX.Network.Thrift.Model.GpuFamily.GENERIC, QualityManager.useHalfResolutionTextures), ("Hint1", texture));
			var material = new Material(Shader.Find("Diffuse"));
			var track = Engine.NewPrefab("TrackTest");
			var reference = Kit.Child(track, "Hint1").AddComponent<TextureAssetBundle>();
			// The 1 x 1 placeholder shares the name "Hint1". Loading the track replaces the
			// material's _MainTex with the bundle's texture.
			reference.Init(new Texture2D(1, 1) { name = "Hint1" });
			var resolver = track.AddComponent<TextureAssetResolver>();
			resolver.Init(new[] { new TextureAssetResolver.ResolveEntry { material = material, propertyName = "_MainTex", textureAssetBundle = reference } }, new[] { reference });
			Bundle("TrackTest", ("TrackTest", resolver));

			bool loaded = false;
			Get<BundleManager>().LoadBundleWithExternalTextures("TrackTest", b => loaded = true);
			Frames(() => loaded, "track");
			Assert.AreSame(texture, material.mainTexture);

			// unknown starts non-null, so a null result proves the callback ran for the missing
			// "Hint2".
			Texture2D byName = null, unknown = texture;
			TextureAssetBundle.LoadAsync("Hint1", t => byName = t);
			TextureAssetBundle.LoadAsync("Hint2", t => unknown = t);
			Frames(() => byName != null, "by name");
			Assert.AreSame(texture, byName);
			Assert.IsNull(unknown);
			Assert.IsTrue(TextureAssetBundle.IsBundleDownloaded("Hint1"));
			// Clears the static cache so later tests do not find this bundle already loaded.
			TextureAssetBundle.ClearCache();
		}
	}
}
