using System.Linq;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Visuals
{
	// The reflection cubemaps of the car shaders: made from the location's lights (LocationRenderSettings, CubemapFiller),
	// resolved by the native library, shared through the generators' caches.
	public class CubemapTests : VisualFixture
	{
		/// <summary>
		/// A 3 x 3 face has 9 texels of 4 bytes each; e.g. face 2, index 4 (the centre) starts at
		/// byte (18 + 4) × 4 = 88.
		/// </summary>
		static byte[] Texel(Texture cubemap, int face, int index) { return Texels(cubemap).Skip((face * 9 + index) * 4).Take(4).ToArray(); }

		[Test]
		public void CarsOfALocationShareCubemapsLitByItsLights()
		{
			var a = Get<CarFactory>().CreateStockCarGarage(CarModel("a").GetComponent<CarGarage>()).gameObject;
			var b = Get<CarFactory>().CreateStockCarGarage(CarModel("b").GetComponent<CarGarage>()).gameObject;
			Engine.RunFrames(1);
			var diffuse = Mat(a, "main").GetTexture("_DiffuseCubeMap");
			var specular = Mat(a, "main").GetTexture("_SpecularCubeMap");
			Assert.AreSame(diffuse, Mat(b, "doors").GetTexture("_DiffuseCubeMap"));
			Assert.AreSame(specular, Mat(b, "hood").GetTexture("_SpecularCubeMap"));
			Assert.AreEqual("DiffuseCubemap_3x3", diffuse.name);
			// Face +Y (2) looks at the light, -Y (3) away: ambient 0.1 plus the white light, times the paint's grey 0.5.
			CollectionAssert.AreEqual(new byte[] { 140, 140, 140, 255 }, Texel(diffuse, 2, 4));
			// Away from the light only the ambient remains: 0.1 × 0.5 × 255 ≈ 13. Toward it: (0.1
			// + 1) × 0.5 × 255 ≈ 140.
			CollectionAssert.AreEqual(new byte[] { 13, 13, 13, 128 }, Texel(diffuse, 3, 4));
			Assert.That(Texel(specular, 2, 4), Is.All.InRange(245, 255), "the white lobe at its peak, over the 512-step table");
			CollectionAssert.AreEqual(new byte[] { 0, 0, 0, 0 }, Texel(specular, 3, 4));

			// Painting a car again keeps the shared cubemaps; a new location's light makes new ones and drops the old.
			a.GetComponent<CarGarage>().Init("a");
			Engine.RunFrames(1);
			Assert.AreSame(diffuse, Mat(a, "main").GetTexture("_DiffuseCubeMap"));
			// Unity's bool conversion is false once the texture has been destroyed.
			Assert.IsTrue(diffuse);
			// The new location has a red light and black ambient, so the face toward the light
			// gets 1 × 0.5 × 255 ≈ 127 in red only.
			Object.Destroy(location.gameObject);
			Location(Color.red, Color.black);
			a.GetComponent<CarGarage>().Init("a");
			Engine.RunFrames(1);
			Assert.IsFalse(diffuse);
			var red = Texel(Mat(a, "main").GetTexture("_DiffuseCubeMap"), 2, 4);
			Assert.That(red[0], Is.InRange(126, 128), "half the red light");
			Assert.AreEqual(new byte[] { 0, 0, 255 }, red.Skip(1));
		}

		[Test]
		public void WithoutALocationNoCubemapIsMadeAndReleasesAreCounted()
		{
			// With a size of 0 no cubemap is made.
			DiffuseCubemapGenerator.setCubemapSize(0);
			Assert.IsNull(DiffuseCubemapGenerator.generateWithCache(Color.red));
			DiffuseCubemapGenerator.setCubemapSize(3);
			DiffuseCubemapGenerator.setRenderSettings(location);
			var c = DiffuseCubemapGenerator.generateWithCache(Color.red);
			Assert.AreSame(c, DiffuseCubemapGenerator.generateWithCache(Color.red));
			Assert.AreNotSame(c, DiffuseCubemapGenerator.generateWithCache(Color.blue));
			// Each generateWithCache call for red counts a user. Two calls mean the first removal
			// keeps the cubemap alive and the second destroys it.
			DiffuseCubemapGenerator.removeFromCache(c);
			Engine.RunFrames(1);
			Assert.IsTrue(c, "one user left");
			DiffuseCubemapGenerator.removeFromCache(c);
			Engine.RunFrames(1);
			Assert.IsFalse(c);
		}
	}
}
