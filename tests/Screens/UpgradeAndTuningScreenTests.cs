using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// Upgrades 3D (categories, an upgrade installed through PurchaseManager and the client) and the gearbox tuning screen.
	[TestFixture(false)]
	[TestFixture(true)]
	public class UpgradeAndTuningScreenTests : ScreensAFixture
	{
		public UpgradeAndTuningScreenTests(bool online) : base(online) { }

		void BuildUpgrades(System.Action<GameObject> more = null)
		{
			var screen = Prefab("Screen-Upgrades-3D");
			var c = screen.AddComponent<ScreenUpgrades3DController>();
			Panel(screen);
			var nodes = Kit.Widget<ElementUpgrades3DNodesList>(screen, "Nodes");
			Fields(nodes, "controller", c, "NodePrefabName", "Element-Upgrade3D-Node", "NodesContainerTransform", nodes.transform);
			var list = Kit.Child(screen, "Upgrades");
			// The NGUI clip range is centre then size: 1200 by 300 around the panel, room for six
			// 200-wide upgrade buttons across.
			list.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 1200, 300);
			Fields(list.AddComponent<ElementDraggablePanel>(), "panelScrollType", ElementDraggablePanel.DraggablePanelScrollType.Horizontal);
			// These prefab names must match the ones registered below.
			Fields(list.AddComponent<ElementUpgrades3DUpgradesList>(), "controller", c, "UpgradePrefabName", "Element-Upgrade3D", "UpgradeBlueprintPrefabName", "Element-Upgrade3D-Blueprint", "UpgradesContainerTransform", Kit.Child(list, "Container").transform, "MarketPrefabName", "Element-Upgrade3D-Market");
			var price = Kit.Widget<ElementUpgradePrice>(screen, "UpgradePrice");
			Fields(price, "AmountLabel", Label(price.gameObject, "Label-Upgrade-Price"), "ConsumableGO", Kit.Child(price.gameObject, "Consumable"), "ConsumableIconsContainerTransform", Kit.Child(price.gameObject, "Icons").transform,
				"ConsumableCountLabel", Label(price.gameObject, "Count"), "MechanicGO", Kit.Child(price.gameObject, "Mechanic"));
			Fields(c, "nodesList", nodes, "upgradesList", list.GetComponent<ElementUpgrades3DUpgradesList>(), "carParameters", Params(screen, UpgradeAttribute.POWER), "upgradePrice", price);

			var node = Engine.NewPrefab("Element-Upgrade3D-Node");
			node.AddComponent<BoxCollider>();
			Fields(node.AddComponent<ElementUpgrades3DNodeButton>(), "BackgroundWidget", node.AddComponent<UISprite>(), "IconSprite", Kit.Widget<UISprite>(node, "Icon"), "FxGO", Kit.Widget<UISprite>(node, "FX").gameObject);
			prefabs.Add(node);
			foreach (var name in new[] { "Element-Upgrade3D", "Element-Upgrade3D-Blueprint", "Element-Upgrade3D-Market" })
			{
				var b = Engine.NewPrefab(name);
				b.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
				b.AddComponent<ElementdraggablePanelMember>();
				var icons = Kit.Child(b, "Icons");
				foreach (var a in new[] { "POWER", "WEIGHT", "GRIP" }) Kit.Child(icons, "Icon-" + a);
				Fields(b.AddComponent<ElementUpgrades3DUpgradeButton>(), "BackgroundWidget", b.AddComponent<UISprite>(), "IconsContainerTransform", icons.transform, "InstallMarkGO", Kit.Child(b, "Installed"),
					"labelsGOTransform", Kit.Child(b, "Labels").transform, "ParameterNameLabelsList", Enumerable.Range(0, 3).Select(i => Label(b, "Name" + i)).ToList(),
					"ParameterValueLabelsList", Enumerable.Range(0, 3).Select(i => Label(b, "Value" + i)).ToList(), "ParameterArrowsList", Enumerable.Range(0, 3).Select(i => Kit.Widget<UISprite>(b, "Arrow" + i)).ToList(),
					"StockLabel", Label(b, "Stock"), "FxGO", Kit.Widget<UISprite>(b, "FX").gameObject, "reactOnClick", !name.EndsWith("Market"));
				prefabs.Add(b);
			}
			// The caller's extras go in after the stock widgets and before Load, so they are
			// loaded with the screen.
			more?.Invoke(screen);
			NotEnoughPopups();
			Load();
		}

		/// <summary>
		/// Inactive buttons and ones with no upgrade are left out, so indexes count only the shown
		/// upgrades.
		/// </summary>
		static ElementUpgrades3DUpgradeButton[] Upgrades(GameObject screen) { return screen.GetComponentsInChildren<ElementUpgrades3DUpgradeButton>().Where(b => b.gameObject.activeSelf && b.Upgrade != null).ToArray(); }

		[Test]
		public void BrowseCategoriesAndInstallAnUpgrade()
		{
			Player(funds: 1500);
			// Offline the engine and nitro first units cost 1000 each. 1500 − 1000 leaves 500
			// after the nitro, too little for the engine one later.
			if (!online)
				foreach (var a in new[] { Current.StockCar.Upgrades.Engine, Current.StockCar.Upgrades.Nitro })
				{
					a.Unit_1.DefaultSchema = 4096;
					a.Unit_1.Price = new Price { Amount = 1000 };
				}
			BuildUpgrades();
			var screen = Show("Screen-Upgrades-3D");
			var nodes = screen.GetComponentsInChildren<ElementUpgrades3DNodeButton>();
			// There is one node for each category and unit pair.
			Assert.AreEqual(System.Enum.GetValues(typeof(UpgradeCategory)).Length * System.Enum.GetValues(typeof(UpgradeUnit)).Length, nodes.Length);
			// Only nodes whose part the stock car has can be pressed.
			Assert.AreEqual(nodes.Count(n => Current.StockCar.HasUpgrade(n.Category, n.Unit) && n.collider.enabled), nodes.Count(n => n.collider.enabled));
			// the first node: the stock part installed, and the default upgrade offered
			var ups = Upgrades(screen);
			// The first node shows two upgrades: index 0 the installed stock part, index 1 the
			// default one on offer.
			Assert.AreEqual(2, ups.Length);
			Assert.IsTrue(ups[0].Upgrade.IsStockUpgrade() && ups[0].gameObject.GetFirstChildByName("Installed").activeSelf);
			Assert.IsTrue(screen.GetFirstChildByName("Button-Back").activeSelf);
			Assert.IsFalse(screen.GetFirstChildByName("UpgradePrice").activeSelf);

			// another category's node
			var nitro = nodes.First(n => n.Category == UpgradeCategory.NITRO && n.collider.enabled);
			// Press then release, as NGUI sends a tap.
			nitro.SendMessage("OnPress", true);
			nitro.SendMessage("OnPress", false);
			Engine.RunFrames(10);
			ups = Upgrades(screen);
			Assert.AreEqual(UpgradeCategory.NITRO, ups[1].Upgrade.Category);
			ups[1].SendMessage("OnPress", true);
			ups[1].SendMessage("OnPress", false);
			Engine.RunFrames(10);
			Assert.AreEqual("$ 1000", Text(screen, "Label-Upgrade-Price"));
			Assert.IsTrue(screen.GetFirstChildByName("Button-Confirm").activeSelf);
			Press(screen, "Button-Confirm");
			// The install is done once the nitro's active schema is the 4096 offered.
			Frames(() => Current.GetActiveUpgrade(UpgradeCategory.NITRO, UpgradeUnit.UNIT_1) == 4096, "installed");
			Assert.AreEqual(500, Profile.Funds);
			ups = Upgrades(screen);
			Assert.IsTrue(ups[1].gameObject.GetFirstChildByName("Installed").activeSelf);
			// The installed mark moves from the stock part to the bought one.
			Assert.IsFalse(ups[0].gameObject.GetFirstChildByName("Installed").activeSelf);
			Assert.IsTrue(screen.GetFirstChildByName("Button-Back").activeSelf);
			if (online)
			{
				var car = User(Profile).Cars.Items.Single(x => x.Id == Current.Id);
				// On the server, the active index picks an entry in the purchased list of that
				// category and unit.
				Assert.AreEqual(4096, car.PurchasedUpgrades[UpgradeCategory.NITRO][UpgradeUnit.UNIT_1][car.ActiveUpgrades[UpgradeCategory.NITRO][UpgradeUnit.UNIT_1]].Schema);
				Assert.AreEqual(500, User(Profile).Profile.Funds);
			}

			// a second one costs more than the player has: the not-enough popup, declined
			screen.GetComponentsInChildren<ElementUpgrades3DNodeButton>().First(n => n.Category == UpgradeCategory.ENGINE).SendMessage("OnPress", false);
			Engine.RunFrames(10);
			Upgrades(screen)[1].SendMessage("OnPress", false);
			Engine.RunFrames(10);
			Press(screen, "Button-Confirm");
			var popup = Shown("Popup-NotEnoughFundsOrResources");
			// The popup shows the 500 left, short of the 1000 asked.
			Assert.AreEqual("$ 500", Text(popup, "Label-Funds"));
			Send(popup, "OnBackPressed");
			// Declining installs nothing and charges nothing.
			Assert.IsNull(Current.GetActiveUpgrade(UpgradeCategory.ENGINE, UpgradeUnit.UNIT_1));
			Assert.AreEqual(500, Profile.Funds);
		}

		// The category panels around the car's points (the screen camera's anchors, a panel per category with its border,
		// label and tweens, the leader-line prefabs); the screen opens before the car is on the podium, which comes a moment later.
		// Smaller panels fit four on the right side.
		[TestCase(200f)]
		[TestCase(150f)]
		public void CategoryPanelsPlacedOnceTheCarArrives(float size)
		{
			Player();
			var env = Scene<GarageEnvironment>("GarageEnvironment");
			BuildUpgrades(screen =>
			{
				var cam = screen.GetFirstChildByName("Camera");
				// The anchors sit at the edges of a 1280 by 720 frame: ±640 across, ±360 up and
				// down.
				foreach (var (side, at) in new[] { (UIAnchor.Side.Left, new Vector3(-640, 0)), (UIAnchor.Side.Top, new Vector3(0, 360)), (UIAnchor.Side.Bottom, new Vector3(0, -360)) })
				{
					var a = Kit.Widget<UIAnchor>(cam, "Anchor-" + side);
					a.side = side; a.transform.localPosition = at;
				}
				var cp = screen.GetComponent<ScreenUpgrades3DController>().categoryPanels = Kit.Widget<CategoryPanels>(cam, "Categories");
				cp.linePrefab = Engine.NewPrefab("Line"); cp.linePrefab.AddComponent<UISprite>();
				cp.circlePrefab = Engine.NewPrefab("Circle"); cp.circlePrefab.AddComponent<UISprite>();
				foreach (UpgradeCategory c in System.Enum.GetValues(typeof(UpgradeCategory)))
				{
					var e = Kit.Widget<ElementUpgrades3DCategory>(cp.gameObject, "Category-" + c);
					e.categoryPanels = cp; e.category = c; e.markWidgets = new UIWidget[0];
					Kit.Widget<UISprite>(e.gameObject, "Border-Normal"); Label(e.gameObject, "Label", c.ToString()).gameObject.AddComponent<UIAnchor>();
					// The Bg scale sets each panel's size, the test's parameter.
					Kit.Widget<UISprite>(Kit.Child(e.gameObject, "TweenPanel"), "Bg").transform.localScale = new Vector3(size, size, 1); Kit.Child(e.gameObject, "TweenScale");
				}
			});
			var screen = Show("Screen-Upgrades-3D");
			// The screen is already open with no car; the panels must be placed once it arrives,
			// within 300 frames.
			Assert.IsNull(env.CurrentCar);
			env.ShowPlayerCar(Current, () => { });
			Engine.RunFrames(300);
			Assert.IsNotNull(env.CurrentCar);
			var panels = screen.GetComponentsInChildren<ElementUpgrades3DCategory>();
			// Every panel got its leader-line circle and left the origin.
			Assert.IsTrue(panels.All(e => e.gameObject.GetFirstChildByName("Circle") != null && e.transform.localPosition != Vector3.zero));
			var nitro = panels.Single(e => e.category == UpgradeCategory.NITRO);
			nitro.SendMessage("OnPress", true);
			Engine.RunFrames(20);
			Assert.IsTrue(nitro.Selected);
		}

		// Screen-Tuning: the chart, the sliders (over-rev, final drive, six gears), the flipped arrows of the advanced mode.
		void BuildTuning()
		{
			var screen = Prefab("Screen-Tuning");
			var c = screen.AddComponent<ScreenTuningActiveController>();
			Panel(screen);
			var chart = Chart(screen);
			var list = Kit.Widget<ScreenTuningSlidersList>(screen, "Sliders");
			var sliders = new[] { "OverRev", "FinalDrive", "Gear1", "Gear2", "Gear3", "Gear4", "Gear5", "Gear6" }.Select(n =>
			{
				var sl = Kit.Widget<ScreenTuningSlider>(list.gameObject, n);
				// The slider type is parsed from the object name, so each name must be a
				// TuningSliderType member or Enum.Parse throws.
				sl.type = (ScreenTuningSlidersList.TuningSliderType)System.Enum.Parse(typeof(ScreenTuningSlidersList.TuningSliderType), n);
				// The thumb travels from −100 to 100.
				sl.sliderMinX = -100; sl.sliderMaxX = 100;
				var input = Kit.Widget<UIInput>(sl.gameObject, "Input-" + n);
				input.label = Label(input.gameObject, "Label-" + n);
				var old = Kit.Child(sl.gameObject, "Old-" + n);
				return Fields(sl, "labelSliderInput", input, "sliderTransform", Kit.Child(sl.gameObject, "Thumb").transform, "sliderFillTransform", Kit.Child(sl.gameObject, "Fill").transform,
					"sliderOldValueTransform", old.transform, "labelSliderOldValue", Label(old, "OldValue-" + n));
			}).ToArray();
			// Transforms come in slider order: over-rev, final drive, then gears 1 to 6.
			Fields(list, "_elementsTranforms", sliders.Select(x => x.transform).ToArray());
			var flipper = Kit.Child(screen, "Flipper");
			// Unequal x and y show which axis each mode flips: (−30, 20) entering advanced mode,
			// (30, −20) leaving it.
			flipper.transform.localScale = new Vector3(30, 20, 1);
			Fields(c, "chartController", chart, "slidersList", list, "advancedModeFlippers", new[] { flipper.transform }, "resetButtonDisabler", Fields(Kit.Widget<UIButtonAnimatedDisabler>(screen, "Button-Reset"), "widgets", new UIWidget[0]));
			// the save and load preset screens: the chart and a checkbox per preset (load: and the stock one, disabled while empty)
			foreach (var (name, count) in new[] { ("Screen-Tuning-SavePreset", 8), ("Screen-Tuning-LoadPreset", 9) })
			{
				var p = Prefab(name);
				// A count of eight makes the save screen. The load screen's ninth checkbox, index
				// 8, is the stock preset.
				var pc = count == 8 ? (MonoBehaviour)p.AddComponent<ScreenTuningSaveController>() : p.AddComponent<ScreenTuningLoadController>();
				Panel(p);
				Fields(pc, "chartController", Chart(p), "presetsButtons", Enumerable.Range(0, count).Select(i =>
				{
					var b = Kit.Child(p, "Preset" + i);
					b.AddComponent<BoxCollider>();
					Label(b, "Label-Preset" + i);
					Fields(b.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]);
					// A tap animates the checkbox, which then sends OnPresetPressed with true to
					// its screen.
					return Fields(b.AddComponent<UIAnimatedCheckbox>(), "recieverGO", p, "messageName", "OnPresetPressed", "sendParameter", true, "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(b, "Mark" + i) });
				}).ToList());
			}
			Load();
		}

		static ScreenTuningChart Chart(GameObject screen)
		{
			var chart = Kit.Widget<ScreenTuningChart>(screen, "Chart");
			Kit.Child(chart.gameObject, "Scaler");
			return Fields(chart, "lines", Enumerable.Range(0, 12).Select(i => Kit.Child(chart.gameObject, "Line" + i).transform).ToArray(), "lineRed", Kit.Child(chart.gameObject, "Red").transform,
				"labelMaxRPM", Label(screen, "MaxRPM"), "labelHalfRPM", Label(screen, "HalfRPM"), "labelMaxSpeed", Label(screen, "MaxSpeed"), "labelHalfSpeed", Label(screen, "HalfSpeed"), "labelSpeed", Label(screen, "Speed"));
		}

		static string Input(GameObject screen, string slider) { return screen.GetFirstChildByName("Input-" + slider).GetComponent<UIInput>().text; }

		[Test]
		public void TuneTheGearboxSaveItAndTestIt()
		{
			Player();
			// Offline the car gets five gears and a 3500 final drive.
			if (!online) { Current.StockCar.Details.Gears = new System.Collections.Generic.List<int> { 3300, 2100, 1500, 1150, 920 }; Current.StockCar.Details.FinalDrive = 3500; }
			Application.Scenes["RaceTuningAlone"] = () => { };
			BuildTuning();
			var screen = Show("Screen-Tuning");
			// The sliders fill some frames after the screen shows.
			Frames(() => Input(screen, "FinalDrive") != "", "sliders");
			var c = screen.GetComponent<ScreenTuningActiveController>();
			// Final drive is held in thousandths: 3500 reads "3.500", and "4.100" typed is stored
			// as 4100.
			Assert.AreEqual((Current.Details.FinalDrive / 1000f).ToString("0.000"), Input(screen, "FinalDrive"));
			// Gear sliders show only in advanced mode.
			Assert.AreEqual(c.AdvancedMode, screen.GetFirstChildByName("Gear1").activeSelf);
			// Max RPM rounds the rev limiter up to a hundred: 6850 shows "6900".
			Assert.AreEqual((Mathf.Ceil(Current.StockCar.Details.RevLimiter / 100f) * 100f).ToString(), Text(screen, "MaxRPM"));
			Assert.IsTrue(screen.GetFirstChildByName("Button-Back").activeSelf);

			// the advanced mode: a slider per gear, the arrows flipped
			Send(screen, "OnAdvancedPressed");
			Assert.IsTrue(c.AdvancedMode);
			// GetComponentsInChildren skips inactive objects, so with five gears Gear6 must be
			// hidden.
			Assert.AreEqual(Current.Details.Gears.Count, screen.GetComponentsInChildren<ScreenTuningSlider>().Count(x => x.name.StartsWith("Gear")));
			Assert.AreEqual(new Vector3(-30, 20, 1), screen.GetFirstChildByName("Flipper").transform.localScale);
			Send(screen, "OnAdvancedPressed");
			Assert.AreEqual(new Vector3(30, -20, 1), screen.GetFirstChildByName("Flipper").transform.localScale);

			// a final drive typed in: the old value marked, the chart redrawn, confirm offered
			var fd = screen.GetFirstChildByName("FinalDrive");
			string before = Input(screen, "FinalDrive");
			fd.SendMessage("OnSubmit", "4.100");
			Engine.RunFrames(5);
			Assert.AreEqual("4.100", Input(screen, "FinalDrive"));
			// The value from before the edit stays marked beside the slider.
			Assert.AreEqual(before, Text(screen, "OldValue-FinalDrive"));
			Assert.IsTrue(screen.GetFirstChildByName("Button-Confirm").activeSelf);
			Press(screen, "Button-Confirm");
			Frames(() => Current.ActiveTuning != null && Current.ActiveTuning.FinalDrive == 4100, "tuned");
			Assert.IsTrue(screen.GetFirstChildByName("Button-Back").activeSelf);
			if (online) Assert.AreEqual(4100, User(Profile).Cars.Items.Single(x => x.Id == Current.Id).ActiveTuning.FinalDrive);

			// a test race over a quarter mile with the tuning on the sliders, alone (no opponent yet)
			screen.GetFirstChildByName("FinalDrive").SendMessage("OnSubmit", "3.900");
			Send(screen, "OnTest14Pressed");
			Frames(() => Application.loadedLevelName == "RaceTuningAlone", "test race");
			Assert.AreEqual(Distance.DISTANCE_1_4, RaceTuning.testDistance);
			Assert.AreEqual(3900, RaceTuning.testCarDetails.FinalDrive);
			Assert.IsNull(RaceTuning.testOpponentGame);
			// testCarDetails is static and outlives this test, so it is cleared.
			RaceTuning.testCarDetails = null;
		}

		// A preset tapped as NGUI sends it (the checkbox animates, then tells its screen).
		static void Preset(GameObject screen, int i) { screen.GetFirstChildByName("Preset" + i).SendMessage("OnPress", true); Engine.RunFrames(20); }

		[Test]
		public void PresetsSavedAndLoadedWithTheirChartsAndTheOverRevKept()
		{
			Player();
			var d = Current.StockCar.Details;
			if (!online) { d.Gears = new System.Collections.Generic.List<int> { 3300, 2100, 1500, 1150, 920 }; d.FinalDrive = 3500; d.TyresFrontDiam = d.TyresRearDiam = 18; d.TyresFrontProfile = d.TyresRearProfile = 40; d.TyresFrontWidth = d.TyresRearWidth = 245; }
			BuildTuning();
			var screen = Show("Screen-Tuning");
			Frames(() => Input(screen, "FinalDrive") != "", "sliders");
			string stockFd = Input(screen, "FinalDrive"), stockRpm = Text(screen, "MaxRPM");
			var line = screen.GetFirstChildByName("Line0").transform;
			var stockLine = line.localScale.x;

			// a shorter final drive: the chart's first gear line stretched less far; saved to preset B 1/4 (index 3)
			screen.GetFirstChildByName("FinalDrive").SendMessage("OnSubmit", "4.500");
			Engine.RunFrames(5);
			// Raising the final drive to 4.500 shortens the first gear line.
			Assert.Less(line.localScale.x, stockLine);
			Send(screen, "OnSavePressed");
			var save = Shown("Screen-Tuning-SavePreset");
			// The save screen redraws the same chart, within 0.01.
			Assert.AreEqual(line.localScale.x, save.GetFirstChildByName("Line0").transform.localScale.x, 0.01f);
			Assert.AreEqual(L("Preset_B_1_4"), Text(save, "Label-Preset3"));
			Preset(save, 3);
			Assert.IsTrue(save.GetFirstChildByName("Button-Confirm").activeSelf);
			Press(save, "Button-Confirm");
			Frames(() => Current.TuningPresets != null && Current.TuningPresets.ContainsKey(GearboxTuningPreset.B_1_4), "preset sent");
			Assert.AreEqual(4500, Current.TuningPresets[GearboxTuningPreset.B_1_4].FinalDrive);
			if (online) Assert.AreEqual(4500, User(Profile).Cars.Items.Single(x => x.Id == Current.Id).TuningPresets[GearboxTuningPreset.B_1_4].FinalDrive);

			// the tuning and a raised rev limit confirmed: kept on the sliders once the server answered
			var rev = (Current.StockCar.Details.RevLimiter * 1.1f).ToString("0");
			screen.GetFirstChildByName("OverRev").SendMessage("OnSubmit", rev);
			Press(screen, "Button-Confirm");
			// A raised rev limit asks for confirmation first.
			Send(Shown("Popup-AbstractConfirm"), "OnOkPressed");
			Frames(() => !screen.GetComponent<ScreenTuningActiveController>().ConfirmingInProgress && screen.GetFirstChildByName("Button-Back").activeSelf, "tuned");
			Assert.AreEqual("4.500", Input(screen, "FinalDrive"));
			Assert.AreEqual(rev + ".000", Input(screen, "OverRev"));

			// the load screen: the stock chart, then the preset loaded back onto the sliders
			screen.GetFirstChildByName("FinalDrive").SendMessage("OnSubmit", "3.000");
			Send(screen, "OnLoadPressed");
			var load = Shown("Screen-Tuning-LoadPreset");
			// Only saved presets can be tapped: index 3 has one, index 0 does not.
			Assert.IsTrue(load.GetFirstChildByName("Preset3").collider.enabled);
			Assert.IsFalse(load.GetFirstChildByName("Preset0").collider.enabled);
			Preset(load, 8);
			// The stock preset shows the stock chart before preset 3 is loaded.
			Assert.AreEqual(stockRpm, Text(load, "MaxRPM"));
			Assert.AreEqual(stockLine, load.GetFirstChildByName("Line0").transform.localScale.x, 0.01f);
			Preset(load, 3);
			Press(load, "Button-Confirm");
			Frames(() => screen.GetComponent<UIScreen>().visible, "back");
			Assert.AreEqual("4.500", Input(screen, "FinalDrive"));
			// The loaded value differs from stock, so a reset to stock cannot pass this check.
			Assert.AreNotEqual(stockFd, Input(screen, "FinalDrive"));
		}
	}
}
