using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.Race;
using Tests.Screens;
using Tests.UI;
using UnityEngine;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

namespace Tests.Visuals
{
	// The game offline with its bundles unpacked and the car assets preloaded as Initializer does, a location's render
	// settings (one light), and car models built as their prefabs hold them.
	public abstract class VisualFixture : ScreenFixture
	{
		protected LocationRenderSettings location;

		[SetUp]
		public void Prepare()
		{
			RaceFixture.CarShaders();
			bool done = false;
			// Car assets preload only after the bundles are prepared. done is set only once both
			// have finished.
			Get<BundleManager>().PrepareResourceBundles(() => Get<CarAssetManager>().PreloadAssets(() => done = true));
			Frames(() => done, "car assets");
			location = Location(Color.white, new Color(0.1f, 0.1f, 0.1f));
		}

		[TearDown]
		public void ClearLocation() { DiffuseCubemapGenerator.setCubemapSize(0); SpecularCubemapGenerator.setCubemapSize(0); }

		// A scene's LocationRenderSettings: one light shining down, the ambient, 3x3 cubemaps.
		protected static LocationRenderSettings Location(Color light, Color ambient)
		{
			LocationRenderSettings r = null;
			Engine.BuildScene(() =>
			{
				var l = new GameObject("Sun").AddComponent<Light>();
				l.color = light;
				// A rotation of 90 degrees about x turns the light's forward axis straight down.
				l.transform.rotation = Quaternion.Euler(90, 0, 0);
				r = new GameObject("RenderSettings").AddComponent<LocationRenderSettings>();
				r.LightSource1 = l; r.Ambient = ambient; r.cubemapSize = 3;
			});
			return r;
		}

		protected static Material Mat(GameObject car, string part) { return car.GetFirstChildByName(part).GetComponent<MeshRenderer>().sharedMaterial; }

		// A car prefab as the artists make them: body parts painted with CarPaintExtended (AO map, decal meshes over the
		// three UV bands), a window, four wheel locators with stock rims; the editor's Init steps already run on it.
		protected static GameObject CarModel(string name, bool race = false)
		{
			var car = Engine.NewPrefab(name);
			// One AO texture is shared by all three painted parts.
			var ao = new Texture2D(2, 2) { name = "AO_" + name };
			var body = Kit.Child(car, "carbody");
			foreach (var part in new[] { "main", "doors", "hood" })
			{
				var m = RaceFixture.Paint(name + "_" + part);
				m.SetTexture("_AoMap", ao);
				Part(body, part, m).AddComponent<DecalMeshContainer>().Init();
			}
			var window = new Material(Shader.Find("Mobile/Glass")) { name = "Window", color = new Color(0.2f, 0.2f, 0.2f, 0.5f) };
			Part(body, "glass", window);
			foreach (var w in new[] { "fl", "fr", "rl", "rr" }) Kit.Child(Kit.Child(car, "wheel_" + w), "rim" + w + "_stock");
			var applier = car.AddComponent<CarCustomizationApplier>();
			applier.Init();
			if (!race) car.AddComponent<CarGarage>();
			return car;
		}

		// A part: a strip of quads, one in each decal band of the UV map.
		static GameObject Part(GameObject parent, string name, Material material)
		{
			var go = Kit.Child(parent, name);
			var mesh = new Mesh { name = name };
			// Vertex i belongs to quad i/4. Its x is quad * 1.5 + (i & 1) and its y is bit 1 of i.
			// For i = 5 that gives (2.5, 0): unit quads with 0.5 gaps between them.
			mesh.vertices = Enumerable.Range(0, 12).Select(i => new Vector3(i / 4 * 1.5f + (i & 1), (i >> 1) & 1, 0)).ToArray();
			// u is 0.1 or 0.3. v starts at 0.05, 0.4 or 0.8 for the quad and adds 0 or 0.1. For i
			// = 9 that gives (0.3, 0.8).
			mesh.uv = Enumerable.Range(0, 12).Select(i => new Vector2(0.1f + 0.2f * (i & 1), new[] { 0.05f, 0.4f, 0.8f }[i / 4] + 0.1f * ((i >> 1) & 1))).ToArray();
			mesh.normals = Enumerable.Repeat(Vector3.back, 12).ToArray();
			// Each quad's triangles (0,2,1) and (1,2,3) are offset by 4 vertices per quad.
			mesh.triangles = Enumerable.Range(0, 3).SelectMany(q => new[] { 0, 2, 1, 1, 2, 3 }.Select(i => q * 4 + i)).ToArray();
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>().sharedMaterials = new[] { material };
			return go;
		}

		// A rim prefab in the rims bundle: its geometry with one material.
		protected CarRim Rim(string bundle, string asset)
		{
			var rim = Engine.NewPrefab(asset).AddComponent<CarRim>();
			var geometry = Engine.NewPrefab(asset + "_geometry");
			geometry.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Mobile/Rim")) { name = "Rim" } };
			Kit.Set(rim, "_geometry", geometry);
			Bundle(bundle, (asset, rim));
			return rim;
		}

		// A shape decal in its pack's bundles (description and content), loaded as the library loads them.
		protected Decal Decal(string pack, string name)
		{
			var desc = Engine.NewPrefab(pack).AddComponent<DecalPackDesc>();
			Kit.Set(desc, "_info", new[] { new DecalPackDesc.DecalInfo { name = name, sizeInMemory = 1 } });
			var decal = Engine.NewPrefab(name).AddComponent<Decal>();
			Kit.Set(decal, "_decalType", global::Decal.DecalType.Shape);
			Kit.Set(decal, "_bitmap", new Texture2D(2, 2) { name = name });
			Bundle("Decals_" + pack + "_desc", (pack, desc.gameObject));
			Bundle("Decals_" + pack + "_content", (name, decal.gameObject));
			var library = Get<DecalLibrary>();
			library.Init();
			Decal[] loaded = null;
			// Decals are requested by their "pack/name" id.
			library.requestDecals(new[] { pack + "/" + name }, d => loaded = d);
			Frames(() => loaded != null, "decal");
			return loaded[0];
		}

		protected static PlayerCar Car(int index = 0) { return Get<EVTELIX.Settings>().Profile.PlayerCars.ElementAt(index); }

		// The texels the native library holds for a texture (6 faces of size*size RGBA8), as glGetTexImage reads them back.
		[DllImport("native_optimizations")] static extern int _readTexture(int textureId, byte[] texels, int capacity);
		protected static byte[] Texels(Texture t)
		{
			// The buffer holds 6 faces of width² RGBA8 texels. A 3-wide cubemap takes 216 bytes.
			var b = new byte[6 * t.width * t.width * 4];
			Assert.AreEqual(t.width, _readTexture(t.GetNativeTextureID(), b, b.Length), "texture " + t.name + " resolved");
			return b;
		}
	}
}
