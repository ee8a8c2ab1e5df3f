using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Visuals
{
	// A car's customization applied to its model's materials (CarCustomizationApplier with DecalMapBuilder,
	// DecalMeshContainer, StaticPaintMapBuilder), as CarFactory and the customization screens' PurchaseManager drive it.
	public class CustomizationTests : VisualFixture
	{
		[Test]
		public void PaintDecalsTintAndRimsReachTheModel()
		{
			var playerCar = Car();
			var data = playerCar.CustomizationData;
			var decal = Decal("Pack10", "Shape_Decal_149");
			// ALL paints every part first, then DOORS overrides just the doors.
			data.Paint(PaintDetail.ALL, PaintFinishType.GLOSS, Color.red);
			data.Paint(PaintDetail.DOORS, PaintFinishType.MATTE, Color.blue);
			data.tint = new CarCustomizationData.Tint { Color = Color.green, Stock = false };
			var rim = data.carCustomizations.Rims[1];
			data.rims = new Rims { RimsId = rim.Id, Color = CarCustomizationData.FromColor(Color.yellow) };
			var asset = data.carCustomizations.Decals.First(d => d.AssetName == "Pack10/Shape_Decal_149");
			// The layer goes on the RIGHT view, in cyan, so the decal's projection shows up in
			// that band.
			data.decals[(int)DecalView.RIGHT].layers.Add(new DecalLayer { DecalId = asset.Id, X = 500, Y = 200, Scale = 1000, Color = CarCustomizationData.FromColor(new Color(0, 1, 1)) });
			Rim("CarRims-garage", rim.AssetName);
			bool rims = false;
			// The rims must be preloaded before the car is built, or the custom rims would not be
			// found.
			Get<CarAssetManager>().PreloadRims(false, () => rims = true);
			Frames(() => rims, "rims");

			var prefab = CarModel("alfa_gt_v6");
			var car = Get<CarFactory>().CreateCarGarage(playerCar, prefab.GetComponent<CarGarage>()).gameObject;
			Engine.RunFrames(2);

			Material main = Mat(car, "main"), doors = Mat(car, "doors"), window = Mat(car, "glass");
			Assert.AreNotSame(Mat(prefab, "main"), main, "the car paints copies of its prefab's materials");
			Assert.AreEqual(Color.red, main.GetColor("_Color"));
			Assert.AreEqual(Color.red, main.GetColor("_SpecularColor2"));
			Assert.AreEqual(Color.blue, doors.GetColor("_Color"));
			Assert.AreEqual(2 * 0.5f * 0.75f, main.GetFloat("_FresnelFactorAdd"), 1e-6);
			Assert.AreEqual("DynamicPaintMap_alfa_gt_v6", main.GetTexture("_PaintMap").name);
			Assert.AreSame(main.GetTexture("_DiffuseCubeMap"), doors.GetTexture("_DiffuseCubeMap"), "one cached cubemap for both");
			Assert.IsInstanceOf<Cubemap>(main.GetTexture("_SpecularCubeMap"));
			// The tint sets the window's RGB but keeps the prefab glass's 0.5 alpha. The prefab's
			// own material is left unchanged.
			Assert.AreEqual(new Color(0, 1, 0, 0.5f), window.color);
			Assert.AreEqual(new Color(0.2f, 0.2f, 0.2f, 0.5f), Mat(prefab, "glass").color);

			// The shape decal was projected with its colour, onto the three parts' decal meshes of the right band.
			var shape = Kit.Field<Material>(Kit.Field<object>(car.GetComponent<CarCustomizationApplier>(), "_decalMapBuilder"), "_prevLayersCacheMaterialShape");
			Assert.AreEqual(new Color(0, 1, 1, 1), shape.color);
			Assert.AreSame(decal.bitmap, shape.GetTexture("_curLayerTexture"));
			Assert.IsTrue(shape.HasProperty("_ObjectToProjector"));
			// The right view's decal mesh uses only the middle band of the map, with v between
			// 0.25 and 0.75.
			Assert.IsTrue(car.GetFirstChildByName("main").GetComponent<DecalMeshContainer>().getMesh(DecalView.RIGHT).uv.All(uv => uv.y > 0.25f && uv.y < 0.75f));

			foreach (var w in new[] { "fl", "fr", "rl", "rr" })
			{
				var locator = car.GetFirstChildByName("wheel_" + w).transform;
				// On each wheel, the stock rim is hidden and the custom rim carries the chosen
				// colour.
				Assert.IsFalse(locator.Find("rim" + w + "_stock").gameObject.activeSelf, w);
				var r = locator.Find("rim" + w).GetChild(0).GetComponent<MeshRenderer>().sharedMaterial;
				Assert.AreEqual(Color.yellow, r.color, w);
			}
			Assert.AreEqual(Color.yellow, car.GetComponent<CarCustomizationApplier>().GetStockRimsColor());
		}

		[Test]
		public void CustomizationScreensRepaintAPartAndPlaceDecalsOnTheBody()
		{
			var playerCar = Car();
			var car = Get<CarFactory>().CreateCarGarage(playerCar, CarModel("alfa_gt_v6").GetComponent<CarGarage>()).gameObject;
			// The car is moved off the origin, so the plane below must follow its position.
			car.transform.position = new Vector3(10, 0, 0);
			var pm = Get<PurchaseManager>();
			pm.CloneCustomization(playerCar, playerCar.CustomizationData, car.GetComponent<CarCustomizationApplier>());
			Engine.RunFrames(2);

			pm.StartPaint();
			pm.customPaint.ApplyCustomPaint(PaintDetail.HOOD, PaintFinishType.PEARL, Color.white);
			pm.EndPaint();
			Assert.AreEqual(new Color(0.1f, 0.1f, 0.1f, 0.1f), Mat(car, "hood").GetColor("_Color"));
			Assert.AreEqual(Color.white, Mat(car, "hood").GetColor("_SpecularColor2"));
			Assert.AreEqual(new Color(0, 0, 0, 0), Mat(car, "doors").GetColor("_SpecularColor2"), "other parts keep their paint");
			// One repaint counts as one purchase action.
			Assert.AreEqual(1, pm.purchaseActions.Count);

			// A tap on the car's side, seen from the right, lands on the right view's plane in decal coordinates.
			pm.BeginDecalEdit();
			var plane = pm.decals.GetProjectionPlane(DecalView.RIGHT);
			var hit = plane.intersectRay(new Ray(new Vector3(15, 0.5f, 0.5f), Vector3.left));
			Assert.AreEqual(0.625f, hit.x, 1e-5);
			Assert.AreEqual(0.25f, hit.y, 1e-5);
			pm.EndDecalEdit();
		}
	}
}
