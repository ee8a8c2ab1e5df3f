using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// Customization: the hub and its total, stock paint and tint picked and picked back, custom paint per part, buying the changes.
	[TestFixture(false)]
	[TestFixture(true)]
	public class CustomizationScreenTests : ScreensAFixture
	{
		public CustomizationScreenTests(bool online) : base(online) { }

		CustomizationEnvironment env;

		/// <summary>
		/// more adds screens before Load, so their prefabs are loaded with the rest.
		/// </summary>
		void Build(System.Action more = null)
		{
			env = Scene<CustomizationEnvironment>("CustomizationEnvironment");
			env.viewController = env.gameObject.AddComponent<CustomizationViewController>();
			Fields(env.viewController, "cameraMover", env.cameraMover, "pointOfInterest", env.pointOfInterest);
			var hub = Prefab("Screen-Customization");
			var c = hub.AddComponent<CustomizationMainScreen>();
			Panel(hub);
			// The hub buttons send "None"; the tests reach the sub-screens with Go.
			c.buttons = new[] { "Button-1-StockPaint", "Button-2-CustomPaint", "Button-3-Decals", "Button-4-Rims", "Button-5-Tint" }.Select(n => Button(hub, n, hub, "None").GetComponent<UIButtonAnimationColorScaleList>()).ToArray();
			c.buttonsLock = c.buttons.Select(b => { var l = b.gameObject.AddComponent<UnlockableButton>(); l.content = UnlockableContent.CUSTOMIZATION_RIMS; l.widgets = new System.Collections.Generic.List<UIWidget>(); return l; }).ToArray();
			c.buttonViewCart = Button(hub, "Button-Cart", hub, "OnViewCartPressed");
			var paint = Prefab("Screen-PaintStock");
			var pc = paint.AddComponent<ScreenStockPaintController>();
			Panel(paint);
			pc.paintsList = Kit.Widget<ScreenStockPaintsList>(paint, "Paints");
			pc.paintsList.controller = pc;
			var variant = Engine.NewPrefab("Element-StockPaint-Variant");
			var v = variant.AddComponent<ScreenStockPaintVariant>();
			v.selectedMark = Kit.Child(variant, "Selected");
			v.stockPaintColorWidget = Kit.Widget<UISprite>(variant, "Color");
			v.materialIcons = Kit.Child(variant, "Icons").transform;
			foreach (var f in new[] { "icon-glow", "GLOSS", "METALLIC", "NORMAL" }) Kit.Child(v.materialIcons.gameObject, f);
			prefabs.Add(variant);
			var tint = Prefab("Screen-Tint");
			var tc = tint.AddComponent<ScreenCustomizeTintController>();
			Panel(tint);
			tc.tintsList = Kit.Widget<ScreenCustomizeTintsList>(tint, "Tints");
			tc.tintsList.controller = tc;
			tc.cameraPlacer = Kit.Widget<CustomizationCameraPlacer>(tint, "Placer");
			var tv = Engine.NewPrefab("Element-Tint-Variant");
			var t = tv.AddComponent<ScreenCustomizeTintVariant>();
			t.selectedMark = Kit.Child(tv, "Selected");
			t.tintColorWidget = Kit.Widget<UISprite>(tv, "Color");
			prefabs.Add(tv);
			more?.Invoke();
			NotEnoughPopups();
			Load();
		}

		[Test]
		public void StockPaintAndTintPickedAndPickedBackThenBought()
		{
			Player(funds: 1000);
			// Offline, paints cost 500 (price id 100) and tints cost 300 (id 101). Every total
			// below comes from these: 500, then 500 + 300 = 800, leaving 1000 − 800 = 200.
			if (!online)
			{
				Profile.PlayerCars.CurrentCar = Profile.PlayerCars.First();
				var s = (OfflineSettings)Settings;
				var cs = Current.StockCar.Customizations;
				cs.StockPaints.ForEach(p => p.PriceId = 100); cs.StockTints.ForEach(p => p.PriceId = 101);
				s.AddPrice(100, 500); s.AddPrice(101, 300);
			}
			Build();
			var hub = Show("Screen-Customization");
			Frames(() => env.CurrentCar != null && Get<PurchaseManager>().IsCloned(), "car shown");
			// Nothing is picked yet, so no cart button.
			Assert.IsFalse(hub.GetFirstChildByName("Button-Cart").activeSelf);
			Assert.IsTrue(hub.GetFirstChildByName("Button-Back").activeSelf);

			var paint = Go(hub, "Screen-PaintStock");
			var variants = paint.GetComponentsInChildren<ScreenStockPaintVariant>();
			Assert.AreEqual(Current.StockCar.Customizations.StockPaints.Count, variants.Length);
			var original = Current.CustomizationData.stockPaintId;
			// Any paint except the car's own, so picking it is a priced change.
			var other = variants.First(x => x.customizationColor.Id != original);
			other.SendMessage("OnPress", true);
			Engine.RunFrames(5);
			Assert.IsTrue(other.selectedMark.activeSelf);
			// Commas are stripped so the check holds whatever the thousands separator.
			Assert.AreEqual("$ 500", Text(paint, "priceNormalObject-Amount").Replace(",", ""));
			Assert.AreEqual(500, Get<PurchaseManager>().purchaseActions.GetTotalPrice().Amount);
			// A car with no stock paint of its own skips the pick-back step.
			if (original != null)
			{
				// picking the car's own paint back costs nothing
				variants.First(x => x.customizationColor.Id == original).SendMessage("OnPress", true);
				Engine.RunFrames(5);
				// Picking back clears the action, and the screen offers Back again.
				Assert.AreEqual(0, Get<PurchaseManager>().purchaseActions.Count);
				Assert.IsTrue(paint.GetFirstChildByName("Button-Back").activeSelf);
				// Picked again, so the confirm carries a paid paint.
				other.SendMessage("OnPress", true);
			}
			Press(paint, "Button-Confirm");
			hub = Shown("Screen-Customization");
			Assert.IsTrue(hub.GetFirstChildByName("Button-Cart").activeSelf);
			var tint = Go(hub, "Screen-Tint");
			var tints = tint.GetComponentsInChildren<ScreenCustomizeTintVariant>();
			tints[0].SendMessage("OnPress", true);
			Engine.RunFrames(5);
			Assert.AreEqual(800, Get<PurchaseManager>().purchaseActions.GetTotalPrice().Amount);
			// StockTint drops the tint change, taking the total from 800 back to 500.
			tint.SendMessage("StockTint");
			Assert.AreEqual(500, Get<PurchaseManager>().purchaseActions.GetTotalPrice().Amount);
			// Picked again, so the confirmed cart holds both changes at 800.
			tints[0].SendMessage("OnPress", true);
			Press(tint, "Button-Confirm");

			hub = Shown("Screen-Customization");
			Assert.AreEqual("$ 800", Text(hub, "priceNormalObject-Amount").Replace(",", ""));
			Press(hub, "Button-Confirm");
			Frames(() => Get<PurchaseManager>().purchaseActions.Count == 0, "bought");
			// 1000 − 500 − 300.
			Assert.AreEqual(200, Profile.Funds);
			Assert.AreEqual(other.customizationColor.Id, Current.CustomizationData.stockPaintId);
			Assert.AreEqual(tints[0].customizationColor.Id, Current.CustomizationData.tint.id);
			if (online)
			{
				var car = User(Profile).Cars.Items.First(x => x.Id == Current.Id);
				Assert.AreEqual(other.customizationColor.Id, car.Customization.StockPaintId);
				Assert.AreEqual(200, User(Profile).Profile.Funds);
			}

			// the car's own tint picked back after another choice costs nothing
			tint = Go(hub, "Screen-Tint");
			tint.SendMessage("StockTint");
			tint.GetComponentsInChildren<ScreenCustomizeTintVariant>()[0].SendMessage("OnPress", true);
			Engine.RunFrames(5);
			Assert.AreEqual(0, Get<PurchaseManager>().purchaseActions.Count);
			Assert.IsTrue(tint.GetFirstChildByName("Button-Back").activeSelf);
		}

		// The colour picker (hue, saturation, brightness sliders) telling the screen of each change.
		static ColorPicker Picker(GameObject parent, GameObject screen)
		{
			var picker = Kit.Widget<ColorPicker>(parent, "ColorPicker");
			// The screen receives the picker's change messages.
			picker.eventsReciever = screen;
			picker.background = Kit.Widget<UITexture>(picker.gameObject, "Wheel");
			picker.background.material = new Material(Shader.Find("Unlit/Texture"));
			foreach (var n in new[] { "hue", "saturation", "brightness" })
			{
				var sl = Kit.Widget<UISlider>(picker.gameObject, n);
				// Each slider reports to the picker, which passes the change on to the screen.
				sl.eventReceiver = picker.gameObject;
				sl.thumb = Kit.Child(sl.gameObject, "Thumb").transform;
				sl.thumb.gameObject.AddComponent<ColorPickerThumb>();
				Kit.Set(picker, n + "Slider", sl);
				Kit.Set(picker, n + "Indicator", Kit.Widget<UISprite>(picker.gameObject, n + "Indicator"));
			}
			return picker;
		}

		/// <summary>
		/// Only the finger id, position and phase are set on the Touch.
		/// </summary>
		static Touch Finger(int id, float x, float y, TouchPhase phase) { return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase }; }

		// Touches as the engine reports them for one frame.
		static void Touches(params Touch[] t) { Input.SimulateTouches(t); Engine.RunFrames(1); }

		[Test]
		public void DecalAddedPlacedColouredMirroredDeletedThenBought()
		{
			// Online, the server cars get decals 900 and 901 before the player is made, so the
			// player's car carries them. Offline, the stock car gets them instead, with decal
			// price id 100 at 500 and colour price id 103 at 200.
			if (online) server.State.Cars.Items.ForEach(car => car.Customizations.Decals = CarDecals());
			Player(funds: 5000);
			if (!online) { Current.StockCar.Customizations.Decals = CarDecals(); ((OfflineSettings)Settings).AddPrice(100, 500); ((OfflineSettings)Settings).AddPrice(103, 200); }
			DecalPack();
			// DecalId 999 is not among the car's decals (900, 901); the top-side step below
			// depends on that.
			Current.CustomizationData.GetDecalsForSide(DecalView.TOP).layers.Add(new DecalLayer { Id = 7, DecalId = 999, Scale = 500, X = 500, Y = 500 });
			Build(DecalEditor);
			env.mainCamera.tag = "MainCamera";
			var hub = Show("Screen-Customization");
			Frames(() => env.CurrentCar != null && Get<PurchaseManager>().IsCloned(), "car shown");
			var screen = Go(hub, "Screen-CustomizationDecals");
			var decals = Get<PurchaseManager>().decals;
			// The right side is selected on opening, so the new decal lands there.
			Assert.IsTrue(screen.GetFirstChildByName("Side-RIGHT").GetFirstChildByName("Selected").activeSelf);

			// a decal picked in the popup is placed on the right side
			Press(screen, "Button-Add");
			var popup = Shown("Popup-SelectNewDecal");
			var items = popup.GetFirstChildByName("List").transform.Cast<Transform>().ToList();
			// The popup lists the pack's icons in pack order.
			CollectionAssert.AreEqual(new[] { "flame_icon", "star_icon" }, items.Select(t => t.GetComponentInChildren<UITexture>().mainTexture.name));
			items[0].SendMessage("OnPress", true);
			// The decal is added some frames after the press.
			Frames(() => decals.GetDecalsForSide(DecalView.RIGHT).layers.Count == 1, "decal added");
			var layer = decals.GetDecalsForSide(DecalView.RIGHT).layers[0];
			Assert.AreEqual("$ 500", Text(screen, "priceNormalObject-Amount").Replace(",", ""));

			// one finger moves it; two fingers spread and turn it: twice the size, a quarter turn
			int x = layer.X;
			// A 60-pixel drag. The empty Touches() frame after each gesture leaves no finger down
			// before the next gesture.
			Touches(Finger(1, 640, 360, TouchPhase.Began)); Touches(Finger(1, 700, 360, TouchPhase.Moved)); Touches(Finger(1, 700, 360, TouchPhase.Ended)); Touches();
			Assert.AreNotEqual(x, layer.X);
			// The fingers start at x 600 and x 700 on one row, 100 apart. Finger 2 then moves to
			// (600, 560), 200 away and straight above finger 1. The span doubles, so the scale
			// doubles to 1000. The direction turns from +x to +y, 90 degrees, which is stored as
			// 90000.
			Touches(Finger(1, 600, 360, TouchPhase.Began)); Touches(Finger(1, 600, 360, TouchPhase.Stationary), Finger(2, 700, 360, TouchPhase.Began));
			Touches(Finger(1, 600, 360, TouchPhase.Stationary), Finger(2, 600, 560, TouchPhase.Moved)); Touches(Finger(1, 600, 360, TouchPhase.Ended), Finger(2, 600, 560, TouchPhase.Ended)); Touches();
			Assert.AreEqual(1000, layer.Scale);
			Assert.AreEqual(90000, layer.Angle);

			// flipped, coloured (the colour is priced), mirrored onto the left side (priced as another decal), then placed
			Press(screen, "Button-Flip");
			Assert.IsTrue(layer.Flipped);
			Press(screen, "Button-Color");
			var picker = screen.GetComponentInChildren<ColorPicker>();
			// Mid hue at full saturation and brightness; the layer is expected to take the
			// brightness indicator's colour.
			picker.hueSlider.sliderValue = 0.5f; picker.saturationSlider.sliderValue = 1f; picker.brightnessSlider.sliderValue = 1f;
			Engine.RunFrames(5);
			Assert.AreEqual(CarCustomizationData.FromColor(picker.brightnessIndicator.color), layer.Color);
			// 500 for the decal plus 200 for its colour.
			Assert.AreEqual("$ 700", Text(screen, "priceNormalObject-Amount").Replace(",", ""));
			Press(screen, "Button-ColorDone");
			Press(screen, "Button-Mirror", 100);
			var mirrored = decals.GetDecalsForSide(DecalView.LEFT).layers.Single();
			// The mirror negates the angle and is not flipped, even though its source is.
			Assert.AreEqual(-layer.Angle, mirrored.Angle);
			Assert.IsFalse(mirrored.Flipped);
			// The mirrored copy costs the same again: 2 × 700.
			Assert.AreEqual("$ 1400", Text(screen, "priceNormalObject-Amount").Replace(",", ""));
			Press(screen, "Button-Confirm");
			Assert.AreEqual(1400, Get<PurchaseManager>().purchaseActions.GetTotalPriceForDecals().Amount);

			// the left one picked in the list of that side and deleted
			screen.GetFirstChildByName("Side-LEFT").SendMessage("OnPress", true);
			// Thirty frames for the side switch to settle.
			Engine.RunFrames(30);
			// The add button sits among the installed rows, so it is left out.
			var installed = screen.GetFirstChildByName("Installed").transform.Cast<Transform>().Where(t => t.name != "Button-Add").ToList();
			Assert.AreEqual(1, installed.Count);
			installed[0].SendMessage("OnPress", true);
			Engine.RunFrames(10);
			Press(screen, "Button-Delete");
			// Deleting the mirrored copy brings the total back to 700, as checked below.
			Assert.IsEmpty(decals.GetDecalsForSide(DecalView.LEFT).layers);

			// on the top a decal the car no longer lists: pressing it edits nothing
			screen.GetFirstChildByName("Side-TOP").SendMessage("OnPress", true);
			Engine.RunFrames(30);
			screen.GetFirstChildByName("Installed").transform.Cast<Transform>().First(t => t.name != "Button-Add").SendMessage("OnPress", true);
			Engine.RunFrames(10);
			// No Confirm shows, so the 999 decal was not taken up for editing.
			Assert.IsFalse(screen.GetFirstChildByName("Confirm").activeSelf);

			// back in the hub the cart holds the coloured decal
			Assert.AreEqual("$ 700", Text(screen, "priceNormalObject-Amount").Replace(",", ""));
			Press(screen, "Button-Back");
			hub = Shown("Screen-Customization");
			Assert.AreEqual("$ 700", Text(hub, "priceNormalObject-Amount").Replace(",", ""));
			Press(hub, "Button-Confirm");
			Frames(() => Get<PurchaseManager>().purchaseActions.Count == 0, "bought");
			// 5000 − 700.
			Assert.AreEqual(4300, Profile.Funds);
			var bought = Current.CustomizationData.GetDecalsForSide(DecalView.RIGHT).layers.Single();
			// 900 is the first of the car's decals, flame.
			Assert.AreEqual(900, bought.DecalId);
			// Both the flip and the colour survive the purchase; __isset.color is the Thrift flag
			// saying the colour field was written.
			Assert.IsTrue(bought.Flipped && bought.__isset.color);
			if (online) Assert.AreEqual(900, User(Profile).Cars.Items.Single(c => c.Id == Current.Id).Customization.Decals[DecalView.RIGHT].Single().DecalId);
		}

		// Screen-PaintCustom: the parts, the finishes, the colour picker and the current paint.
		void CustomPaint()
		{
			var paint = Prefab("Screen-PaintCustom");
			var c = paint.AddComponent<ScreenPaintCustomController>();
			Panel(paint);
			c.cameraPlacersContainer = Kit.Child(paint, "Placers").transform;
			c.paintElementsList = Kit.Widget<ScreenPaintElementsList>(paint, "Parts");
			c.paintElementsList.controller = c;
			c.paintMaterialsList = Kit.Widget<ScreenPaintMaterialsList>(paint, "Finishes");
			c.paintMaterialsList.controller = c;
			// One finish button per PaintFinishType, named Finish-<name>, which is the name the
			// presses below use.
			c.paintMaterialsList.variants = System.Enum.GetValues(typeof(PaintFinishType)).Cast<PaintFinishType>().Select(f =>
			{
				var v = Button(c.paintMaterialsList.gameObject, "Finish-" + f, paint, "None").AddComponent<ScreenPaintMaterialVariant>();
				v.paintType = f; v.backgroundsNormal = new UIWidget[0]; v.backgroundsSelected = new UIWidget[0]; v.textureFX = Kit.Widget<UITexture>(v.gameObject, "FX");
				return v;
			}).ToArray();
			c.colorPicker = Picker(paint, paint);
			c.currentPaint = Kit.Widget<ScreenCurrentPaint>(paint, "CurrentPaint");
			c.currentPaint.colorWidget = Kit.Widget<UISprite>(c.currentPaint.gameObject, "Color");
			// The icons follow enum order and are named Icon-<name>, so Icon-METALLIC can be
			// looked up.
			c.currentPaint.finishIcons = System.Enum.GetNames(typeof(PaintFinishType)).Select(f => Kit.Child(c.currentPaint.gameObject, "Icon-" + f)).ToArray();
			var part = Engine.NewPrefab("Element-PaintDetailButton");
			var anim = part.AddComponent<UIButtonAnimationColorScaleList>();
			anim.alternateScaleTargets = new System.Collections.Generic.List<UIButtonAnimationColorScaleList.AnimationScaleElement>();
			anim.labelTargets = new System.Collections.Generic.List<UIButtonAnimationColorScaleList.AnimationLabelElement>();
			Fields(part.AddComponent<ScreenPaintElementButton>(), "backgroundSelectedContainer", Kit.Child(part, "Selected").transform, "detailsIconsAndLabels", new GameObject[0], "textureFX", Kit.Widget<UITexture>(part, "FX"));
			prefabs.Add(part);
		}

		// The decal pack "street" downloaded (a shape that takes a colour, an image); the car's decals priced 500 and 200 for the colour.
		void DecalPack()
		{
			var pack = Engine.NewPrefab("street").AddComponent<DecalPackDesc>();
			Kit.Set(pack, "_info", new[] { "flame", "star" }.Select(n => new DecalPackDesc.DecalInfo { name = n, sizeInMemory = 1000 }).ToArray());
			Bundle("Decals_street_desc", ("street", pack.gameObject));
			Bundle("Decals_street_icons", ("flame_icon", new Texture2D(2, 2) { name = "flame_icon" }), ("star_icon", new Texture2D(2, 2) { name = "star_icon" }));
			Bundle("Decals_street_content", new[] { ("flame", Decal.DecalType.Shape), ("star", Decal.DecalType.Image) }.Select(d => (d.Item1, (Object)Fields(Engine.NewPrefab(d.Item1).AddComponent<Decal>(),
				"_decalType", d.Item2, "_bitmap", new Texture2D(8, 8), "_alpha", new Texture2D(8, 8)).gameObject)).ToArray());
		}

		static System.Collections.Generic.List<CustomizationAsset> CarDecals() { return new[] { "flame", "star" }.Select((n, i) => new CustomizationAsset { Id = 900 + i, AssetName = "street/" + n, PriceId = 100, PaintPriceId = 103 }).ToList(); }

		// Screen-CustomizationDecals: the side buttons, the placed decals with the add button, the edit buttons, the colour mode with its picker; Popup-SelectNewDecal.
		void DecalEditor()
		{
			var screen = Prefab("Screen-CustomizationDecals");
			var c = screen.AddComponent<ScreenCustomizeDecalsController>();
			Panel(screen);
			c.cameraPlacers = Kit.Widget<CustomizationCameraPlacers>(screen, "Placers");
			foreach (var side in new[] { "LEFT", "RIGHT", "TOP" }) Kit.Widget<CustomizationCameraPlacer>(c.cameraPlacers.gameObject, side);
			c.modeDecalsElements = Kit.Child(screen, "ModeDecals");
			c.modeColorElements = Kit.Child(screen, "ModeColor");
			c.modeDecalsElements.AddComponent<UIPanel>(); c.modeColorElements.AddComponent<UIPanel>();
			c.installedDecalsList = Kit.Widget<ScreenInstalledDecalsList>(c.modeDecalsElements, "Installed");
			c.installedDecalsList.controller = c;
			c.installedDecalsList.addButton = Kit.Child(c.installedDecalsList.gameObject, "Button-Add");
			UIButtonAnimatedDisabler B(GameObject parent, string name, string message) { return Disabled(parent, name, screen, message); }
			c.buttonDeleteAll = B(c.modeDecalsElements, "Button-DeleteAll", "OnDeleteAllPressed"); c.buttonDeleteOne = B(c.modeDecalsElements, "Button-Delete", "OnDeleteOnePressed");
			c.buttonFlip = B(c.modeDecalsElements, "Button-Flip", "OnFlipPressed"); c.buttonMirror = B(c.modeDecalsElements, "Button-Mirror", "OnMirrorPressed");
			c.buttonPreview = B(c.modeDecalsElements, "Button-Preview", "OnPreviewPressed"); c.buttonColor = B(c.modeDecalsElements, "Button-Color", "OnChangeColorPressed");
			Button(c.modeColorElements, "Button-ColorDone", screen, "OnChangeColorEndPressed");
			c.sideSelectionButtons = new[] { DecalView.LEFT, DecalView.RIGHT, DecalView.TOP }.Select(sd =>
			{
				var v = Fields(Kit.Widget<UIButtonAnimatedDisabler>(c.modeDecalsElements, "Side-" + sd), "widgets", new UIWidget[0]).gameObject.AddComponent<ScreenDecalsSideVariant>();
				v.side = sd; v.controller = c; v.selectedMark = Kit.Child(v.gameObject, "Selected");
				return v;
			}).ToArray();
			c.modeColorPulseFX = Kit.Child(c.modeColorElements, "Pulse");
			Fields(c.modeColorPulseFX.AddComponent<UIAlphaChangeTwoAnimation>(), "widget1", Kit.Widget<UISprite>(c.modeColorPulseFX, "W1"), "widget2", Kit.Widget<UISprite>(c.modeColorPulseFX, "W2"));
			c.currentDecalPaint = Kit.Widget<ScreenCurrentPaint>(c.modeColorElements, "CurrentPaint");
			c.currentDecalPaint.colorWidget = Kit.Widget<UISprite>(c.currentDecalPaint.gameObject, "Color");
			c.currentDecalPaint.finishIcons = new GameObject[0];
			c.currentDecalPaintOnButton = Kit.Widget<UISprite>(c.buttonColor.gameObject, "Color");
			c.colorPicker = Picker(c.modeColorElements, screen);
			var item = Engine.NewPrefab("Element-InstalledDecal");
			Kit.Widget<UITexture>(item, "Icon"); Kit.Child(item, "SelectedMark");
			var popup = Prefab("Popup-SelectNewDecal");
			popup.AddComponent<ScreenSelectNewDecalController>().listTransform = Kit.Child(popup, "List").transform;
			var variant = Engine.NewPrefab("Element-NewDecal-Variant");
			Kit.Widget<UITexture>(variant, "Icon");
			prefabs.AddRange(new[] { item, variant });
		}

		[Test]
		public void CustomPaintPerPartWithFinishAndColour()
		{
			Player(funds: 5000);
			if (!online)
			{
				// Offline, every finish of every part uses price id 104, at 1000 each.
				foreach (var d in Current.StockCar.Customizations.CustomPaints.Values) foreach (var f in d.Keys.ToList()) d[f] = 104;
				((OfflineSettings)Settings).AddPrice(104, 1000);
			}
			Build(CustomPaint);
			var hub = Show("Screen-Customization");
			Frames(() => env.CurrentCar != null && Get<PurchaseManager>().IsCloned(), "car shown");
			var paint = Go(hub, "Screen-PaintCustom");
			var parts = paint.GetComponentsInChildren<ScreenPaintElementButton>();
			// ALL must be among the parts. It is the part selected on opening, as the bought
			// METALLIC finish on ALL shows below.
			CollectionAssert.Contains(parts.Select(x => x.paintDetail), PaintDetail.ALL);
			Assert.IsTrue(paint.GetFirstChildByName("Button-Back").activeSelf);

			// the whole car metallic, its colour moved on the picker
			Press(paint, "Finish-METALLIC", 5);
			Assert.IsTrue(paint.GetFirstChildByName("Icon-METALLIC").activeSelf);
			Assert.AreEqual("$ 1000", Text(paint, "priceNormalObject-Amount").Replace(",", ""));
			Engine.RunFrames(60);
			var picker = paint.GetComponentInChildren<ColorPicker>();
			picker.hueSlider.sliderValue = 0.5f;
			picker.saturationSlider.sliderValue = 1f;
			picker.brightnessSlider.sliderValue = 1f;
			Engine.RunFrames(5);
			// The swatch and the stored paint both take the brightness indicator's colour.
			Assert.AreEqual(picker.brightnessIndicator.color, paint.GetFirstChildByName("CurrentPaint").GetFirstChildByName("Color").GetComponent<UIWidget>().color);
			Assert.AreEqual(CarCustomizationData.FromColor(picker.brightnessIndicator.color), Get<PurchaseManager>().customPaint.GetCurrentPaintInfoForDetail(PaintDetail.ALL).Color);

			// one more part, another finish: priced on its own
			var other = parts.First(x => x.paintDetail != PaintDetail.ALL);
			// Press and release selects this part, so the finish below applies to it alone.
			other.SendMessage("OnPress", true);
			other.SendMessage("OnPress", false);
			Engine.RunFrames(5);
			Press(paint, "Finish-GLOSS", 5);
			// Two parts with a finish each: 2 × 1000.
			Assert.AreEqual("$ 2000", Text(paint, "priceNormalObject-Amount").Replace(",", ""));
			Press(paint, "Button-Confirm");
			hub = Shown("Screen-Customization");
			Assert.AreEqual("$ 2000", Text(hub, "priceNormalObject-Amount").Replace(",", ""));
			Press(hub, "Button-Confirm");
			Frames(() => Get<PurchaseManager>().purchaseActions.Count == 0, "bought");
			// 5000 − 2000. Online, the server keeps each part's own finish.
			Assert.AreEqual(3000, Profile.Funds);
			if (online)
			{
				Assert.AreEqual(3000, User(Profile).Profile.Funds);
				var bought = User(Profile).Cars.Items.Single(x => x.Id == Current.Id).Customization.Paint;
				Assert.AreEqual(PaintFinishType.METALLIC, bought[PaintDetail.ALL].FinishType);
				Assert.AreEqual(PaintFinishType.GLOSS, bought[other.paintDetail].FinishType);
			}
		}

		// Screen-Rims: a tile per rim of the car (the rims bundle preloaded as Initializer does); Popup-Cart: a row per change with its delete button.
		void RimsAndCart()
		{
			// One bundle entry per rim, with its icon named icon-<asset>; the cart row shows that
			// icon.
			foreach (var r in Current.StockCar.Customizations.Rims)
			{
				var geometry = Engine.NewPrefab(r.AssetName + "-geometry");
				Kit.Child(geometry, "mesh").AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Mobile/Diffuse")) };
				Bundle("CarRims-garage", (r.AssetName, Fields(Engine.NewPrefab(r.AssetName).AddComponent<CarRim>(), "_geometry", geometry, "_icon", new Texture2D(2, 2) { name = "icon-" + r.AssetName })));
			}
			bool rims = false;
			// PreloadRims finishes through the callback, and the rims screen needs the rims loaded
			// first.
			Get<CarAssetManager>().PreloadRims(false, () => rims = true);
			Run(() => rims, "rims");
			var screen = Prefab("Screen-Rims");
			var c = screen.AddComponent<ScreenCustomizeRimsController>();
			Panel(screen);
			c.rimsList = Kit.Widget<ScreenCustomizeRimsList>(screen, "Rims");
			c.rimsList.controller = c;
			c.cameraPlacer = Kit.Widget<CustomizationCameraPlacer>(screen, "Placer");
			c.currentPaintWidgetOnButton = Kit.Widget<UISprite>(screen, "RimColor");
			c.modeElementsChangeRims = Kit.Child(screen, "ModeRims"); c.modeElementsChangeColor = Kit.Child(screen, "ModeColor"); c.buttonChangeColor = Kit.Child(screen, "Button-Color");
			var rv = Engine.NewPrefab("Element-Rim-Variant");
			var v = rv.AddComponent<ScreenCustomizeRimVariant>();
			v.selectedMark = Kit.Child(rv, "Selected");
			v.rimTexture = Kit.Widget<UITexture>(rv, "Icon");
			prefabs.Add(rv);

			var cart = Prefab("Popup-Cart");
			var list = Kit.Widget<UIDraggablePanel>(cart, "List");
			list.gameObject.AddComponent<UIPanel>();
			var cc = cart.AddComponent<ScreenCartList>();
			Fields(cc, "listPanel", list, "buttonConfirmDisabler", Fields(Kit.Widget<UIButtonAnimatedDisabler>(cart, "Button-Confirm"), "widgets", new UIWidget[0]), "priceFree", Kit.Child(cart, "Free"));
			// Named Cart-<field>, so the totals are read from Cart-priceNormalObject-Amount.
			foreach (var n in new[] { "priceNormalObject", "pricePremiumObject", "priceBothObject" }) Kit.Set(cc, n, Price(cart, "Cart-" + n));
			var row = Engine.NewPrefab("Element-Cart-Position");
			var pos = row.AddComponent<ScreenCartPosition>();
			pos.background = Kit.Child(row, "Bg"); pos.textureIcon = Kit.Widget<UITexture>(row, "Icon"); pos.blinkTexture = Kit.Widget<UITexture>(row, "Blink"); pos.labelName = Label(row, "Name");
			pos.prices = Fields(Kit.Widget<BackOrConfirmPrices>(row, "Prices"), "priceBoth", Price(row, "Both"), "priceNormal", Price(row, "Normal"), "pricePremium", Price(row, "Premium"));
			pos.materialIcons = Kit.Child(row, "Finishes").transform; pos.customPaintIcons = Kit.Child(row, "Parts").transform;
			pos.colorIconContainer = Kit.Child(row, "ColorIcon"); pos.colorIcon = Kit.Widget<UISprite>(pos.colorIconContainer, "Color");
			Button(row, "Button-Delete", row, "OnDeletePressed");
			prefabs.Add(row);
		}

		/// <summary>
		/// The amount label is named &lt;name&gt;-Amount, which is the label the price checks read.
		/// </summary>
		static BackOrConfirmPriceElement Price(GameObject parent, string name)
		{
			var e = Kit.Widget<BackOrConfirmPriceElement>(parent, name);
			e.labelPriceNormal = Label(e.gameObject, name + "-Amount");
			e.labelPricePremium = Amount(e.gameObject, name + "-Premium");
			return e;
		}

		[Test]
		public void RimsPickedThenDroppedFromTheCart()
		{
			Player(funds: 5000);
			if (!online)
			{
				// Offline, rims cost 800 (id 102) and tints cost 300 (id 101): 1100 together.
				Current.StockCar.Customizations.Rims.ForEach(r => r.PriceId = 102); Current.StockCar.Customizations.StockTints.ForEach(t => t.PriceId = 101);
				((OfflineSettings)Settings).AddPrice(102, 800); ((OfflineSettings)Settings).AddPrice(101, 300);
			}
			Build(RimsAndCart);
			var hub = Show("Screen-Customization");
			Frames(() => env.CurrentCar != null && Get<PurchaseManager>().IsCloned(), "car shown");
			var rims = Go(hub, "Screen-Rims");
			var tiles = rims.GetComponentsInChildren<ScreenCustomizeRimVariant>();
			Assert.AreEqual(Current.StockCar.Customizations.Rims.Count, tiles.Length);
			// The rim colour button stays hidden until a rim is picked.
			Assert.IsFalse(rims.GetFirstChildByName("Button-Color").activeSelf);
			tiles[0].SendMessage("OnPress", true);
			Engine.RunFrames(5);
			Assert.IsTrue(tiles[0].selectedMark.activeSelf);
			Assert.IsTrue(rims.GetFirstChildByName("Button-Color").activeSelf);
			Assert.AreEqual("$ 800", Text(rims, "priceNormalObject-Amount").Replace(",", ""));
			// The picked rim is put on the car: rimfl gets a MeshRenderer.
			Assert.IsNotNull(env.CurrentCar.gameObject.GetFirstChildByName("rimfl").GetComponentInChildren<MeshRenderer>());
			Press(rims, "Button-Confirm");
			hub = Shown("Screen-Customization");
			var tint = Go(hub, "Screen-Tint");
			tint.GetComponentsInChildren<ScreenCustomizeTintVariant>()[0].SendMessage("OnPress", true);
			Press(tint, "Button-Confirm");
			hub = Shown("Screen-Customization");

			// the cart: a row per change; the rims dropped, the total and the car follow; the last row dropped closes it
			hub.GetComponent<CustomizationMainScreen>().cartPopupName = "Popup-Cart";
			Press(hub, "Button-Cart");
			var cart = Shown("Popup-Cart");
			var rows = cart.GetComponentsInChildren<ScreenCartPosition>();
			Assert.AreEqual(2, rows.Length);
			Assert.AreEqual("$ 1100", Text(cart, "Cart-priceNormalObject-Amount").Replace(",", ""));
			var rimRow = rows.Single(r => r.actionType == PurchaseManagerActions.CustomizationActionType.Rims);
			Assert.AreEqual("icon-" + Current.StockCar.Customizations.Rims[0].AssetName, rimRow.textureIcon.mainTexture.name);
			// Dropping the rims leaves the tint: 1100 − 800 = 300.
			Press(rimRow.gameObject, "Button-Delete");
			Assert.AreEqual(1, cart.GetComponentsInChildren<ScreenCartPosition>().Length);
			Assert.AreEqual("$ 300", Text(cart, "Cart-priceNormalObject-Amount").Replace(",", ""));
			Assert.AreEqual(300, Get<PurchaseManager>().purchaseActions.GetTotalPrice().Amount);
			Press(cart.GetComponentInChildren<ScreenCartPosition>().gameObject, "Button-Delete");
			// The popup may be either destroyed or just hidden.
			Frames(() => !Screen("Popup-Cart") || !Screen("Popup-Cart").visible, "cart closed");
			Assert.AreEqual(0, Get<PurchaseManager>().purchaseActions.Count);
			Assert.IsFalse(hub.GetFirstChildByName("Button-Cart").activeSelf);
			// The car's rims are back to none, and nothing was charged.
			Assert.IsNull(Get<PurchaseManager>().customization.rims);
			Assert.AreEqual(5000, Profile.Funds);
		}
	}
}
