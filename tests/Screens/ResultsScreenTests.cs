using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The race's result screens, offline: the statistics as the race hands them over (Race.PlayerStatistics filled at the
	// finish, TwoCarRace.OpponentStatistics, GameEventRace's maintenance costs), the screens as their prefabs hold them.
	[TestFixture]
	public class ResultsScreenTests : ScreensBFixture
	{
		public ResultsScreenTests() : base(false) { }

		// What the race's statistics hold at the finish: quarter mile, splits, shifts; FillFinishData decides the winner.
		static T Racer<T>(string name, EVTELIX.PlayerCars.PlayerCar car, float time, float t60) where T : FullStatistics
		{
			var s = new GameObject("Race-" + name).AddComponent<T>();
			Prop(s, "PlayerName", name); Prop(s, "PlayerCar", car); Prop(s, "SwitchDataList", new List<SwitchData>());
			Prop(s, "DistanceData", new Dictionary<string, SwitchData>());
			s.CarStart(402.336f);
			Prop(s, "TimeEnd", time); Prop(s, "Time60", t60); Prop(s, "Time100", -1f); Prop(s, "TopSpeed", 150f);
			s.DistanceData[Distance.DISTANCE_0.ToString()] = new SwitchData(Distance.DISTANCE_0.ToString(), 0f, 0f, 4200, Grade.PERFECT);
			s.DistanceData[Distance.DISTANCE_60FT.ToString()] = new SwitchData(Distance.DISTANCE_60FT.ToString(), 2.1f, 50f, 5000, Grade.NA);
			s.DistanceData[Distance.DISTANCE_330FT.ToString()] = new SwitchData(Distance.DISTANCE_330FT.ToString(), 6.17f, 110f, 6000, Grade.NA);
			s.SwitchDataList.Add(new SwitchData(0.2f, 3f, 60f, 6400, Grade.GOOD));
			s.SwitchDataList.Add(new SwitchData(0.3f, 0.4f, 4f, 70f, 5000));
			s.SwitchDataList.Add(new SwitchData(0.5f, 6f, 100f, 6500, Grade.BAD));
			return s;
		}

		FullPlayerStatistics Race(float time, RaceAwards awards, EventType type = EventType.RACE_SET)
		{
			Player();
			var opponent = Racer<FullStatistics>("Rival", Current, 13f, 5f);
			typeof(TwoCarRace).GetProperty("OpponentStatistics").SetValue(null, opponent);
			var me = Racer<FullPlayerStatistics>(Profile.Username, Current, time, 4.5f);
			me.FillFinishData(opponent.TimeEnd, awards, false);
			typeof(global::Race).GetProperty("PlayerStatistics").SetValue(null, me);
			Get<GameEventManager>().CurrentEvent = new GameEvent(new EVTELIX.Network.Thrift.Model.Event { Id = 1, Type = type, State = EventState.ASSIGNED, Distance = Distance.DISTANCE_1_4 });
			AbstractResultScreenController.AwardsButtonPressed = false;
			return me;
		}

		// ---- the prefabs' widgets ----

		static ScreenRaceResultsCarInfo CarInfo(GameObject parent, string n)
		{
			var c = Kit.Widget<ScreenRaceResultsCarInfo>(parent, n);
			var t = Kit.Widget<ScreenClassTierElement>(c.gameObject, n + "-ClassTier");
			Fields(t, "labelClass", Label(t.gameObject, n + "-Class"), "labelTier", Label(t.gameObject, n + "-Tier"), "coloredWidget", Kit.Widget<UISprite>(t.gameObject, n + "-Color"));
			return Fields(c, "textureBrandLogo", Kit.Widget<UITexture>(c.gameObject, n + "-Logo"), "labelCarName", Label(c.gameObject, n + "-Name"),
				"labelCarModelName", Label(c.gameObject, n + "-Model"), "carClassTierElement", t, "labelCarPower", Label(c.gameObject, n + "-Power"));
		}

		static ScreenRaceResultsPlayerData Data(GameObject parent, string n)
		{
			var d = Kit.Widget<ScreenRaceResultsPlayerData>(parent, n);
			return Fields(d, "labelName", Label(d.gameObject, n + "-Name"), "labelTime", Label(d.gameObject, n + "-Time"), "labelBestTime", Label(d.gameObject, n + "-Best"),
				"carInfo", CarInfo(d.gameObject, n + "-Car"), "clanLogo", Kit.Widget<UISprite>(d.gameObject, n + "-Clan"));
		}

		static ScreenRaceResultsPlayerStats Stats(GameObject parent, string n)
		{
			var s = Kit.Widget<ScreenRaceResultsPlayerStats>(parent, n);
			foreach (var f in new[] { "Time60", "Time60Name", "Time100", "Time100Name", "TopSpeed", "Time18Name", "Time18", "Time14Name", "Time14", "Time12Name", "Time12", "ReactionTime" })
				Kit.Set(s, "label" + f, Label(s.gameObject, n + "-" + f));
			return s;
		}

		static ScreenRaceResultsSubPanel Sub(GameObject screen, string n)
		{
			var g = Kit.Child(screen, n);
			g.AddComponent<UIPanel>();
			var awards = Button(g, n + "-Awards", screen, "OnAwardsPressed");
			awards.AddComponent<ButtonHighlighter>();
			Kit.Widget<UITexture>(awards, "FX");
			var maintenance = Kit.Child(g, n + "-Maintenance");
			Label(maintenance, n + "-MaintenanceCost");
			return Fields(g.AddComponent<ScreenRaceResultsSubPanel>(), "winMarkGO", Kit.Child(g, n + "-Win"), "labelPrizeRace", Label(Kit.Child(g, n + "-RaceRow"), n + "-Race"),
				"labelPrizeSkill", Label(Kit.Child(g, n + "-SkillRow"), n + "-Skill"), "labelPrizeTotal", Label(g, n + "-Total"), "buttonAwards", awards,
				"maintenanceButton", maintenance, "statsPlayer", Stats(g, n + "-You"), "statsOpponent", Stats(g, n + "-Rival"), "ObjectsToShift", new List<Transform>());
		}

		// The result buttons: map, next race, retry, proceed (each with its disabler), stats and share.
		static object[] Buttons(GameObject screen)
		{
			GameObject B(string name, string message) { return Disabled(screen, name, screen, message).gameObject; }
			return new object[] { "MapButtonGO", B("Button-Map", "OnMapPressed"), "NextRaceButtonGO", B("Button-Next", "OnNextRacePressed"), "RetryButtonGO", B("Button-Retry", "OnRetryPressed"),
				"ProceedButtonGO", B("Button-Proceed", "OnProceedPressed"), "StatsButtonDisabler", B("Button-Stats", "GoToResults").GetComponent<UIButtonAnimatedDisabler>(),
				"FacebookButtonDisabler", B("Button-Share", "OnSharePressed").GetComponent<UIButtonAnimatedDisabler>() };
		}

		void ResultsPrefabs()
		{
			var p = Prefab("Screen-RaceResults");
			var c = Fields(p.AddComponent<ScreenRaceResultsController>(), Buttons(p));
			Fields(c, "LabelRoadLength", Label(p, "Road"), "DataViewPlayer", Data(p, "You"), "DataViewOpponent", Data(p, "Rival"), "SubPanelFirst", Sub(p, "First"), "SubPanelSecond", Sub(p, "Second"));
			Kit.Set(c, "DisablingButtonsList", new List<UIButtonAnimatedDisabler> { p.GetFirstChildByName("Button-Map").GetComponent<UIButtonAnimatedDisabler>() });
			var e = Prefab("Screen-RaceResults-EngineBlown");
			Fields(e.AddComponent<ScreenEngineBlownController>(), Buttons(e));
			Fields(e.GetComponent<ScreenEngineBlownController>(), "LabelRoadLength", Label(e, "Road"), "DataViewPlayer", Data(e, "You"), "DataViewOpponent", Data(e, "Rival"),
				"SubPanelFirst", Sub(e, "First"), "SubPanelSecond", Sub(e, "Second"), "DisablingButtonsList", new List<UIButtonAnimatedDisabler>());
			Label(e, "Label-YouWin").gameObject.AddComponent<UILocalize>().key = "labelYouLose";
			var m = Prefab("Popup-Maintenance");
			Fields(m.AddComponent<ScreenMaintenanceController>(), "labelTotal", Label(m, "Total"), "labelPositionsNames", Label(m, "Names"), "labelPositionsValues", Label(m, "Values"));
			var a = Prefab("Screen-RaceResults-Awards");
			var list = Kit.Child(a, "Items");
			list.AddComponent<UIPanel>();
			list.AddComponent<UIDraggablePanel>();
			var info = Kit.Widget<ElementInventoryItemInfo>(a, "Info");
			Fields(info, "ConsumableInfoGO", Kit.Child(info.gameObject, "ConsumableInfo"), "BlueprintInfoGO", Kit.Child(info.gameObject, "BlueprintInfo"),
				"ConsumableNameLabel", Label(info.gameObject, "ItemName"), "ConsumableDescLabel", Label(info.gameObject, "ItemDesc"), "ConsumableIcon", Item(info.gameObject, "ItemIcon"),
				"ConsumableSellButtonDisabler", Disabler(info.gameObject, "Button-Sell"));
			Fields(a.AddComponent<ScreenAwardsPopupController>(), "ItemsList", Fields(list.AddComponent<ElementInventoryItemsList>(), "InventoryController", a.GetComponent<ScreenAwardsPopupController>()));
			Button(a, "Button-Accept", a, "OnAcceptPressed");
			Label(Prefab("Popup-Ticker"), "Label-Text");
			var tile = Engine.NewPrefab("Element-Inventory-Item");
			prefabs.Add(tile);
			Item(tile, null);
			Load();
		}

		// An inventory tile: background, border, one icon per item type, count, FX.
		static ElementInventoryItem Item(GameObject parent, string n)
		{
			var i = n == null ? parent.AddComponent<ElementInventoryItem>() : Kit.Widget<ElementInventoryItem>(parent, n);
			var icons = Kit.Child(i.gameObject, "Icons");
			foreach (var t in System.Enum.GetNames(typeof(ElementInventoryItem.ItemType))) Kit.Child(icons, t);
			return Fields(i, "BackgroundSprite", Kit.Widget<UISprite>(i.gameObject, "Bg"), "BorderSprite", Kit.Widget<UISprite>(i.gameObject, "Border"), "IconsContainerTransform", icons.transform,
				"ItemCountLabel", Label(i.gameObject, "Count"), "FXTexture", Kit.Widget<UITexture>(i.gameObject, "FX"));
		}

		static bool On(GameObject screen, string button) { var b = screen.GetFirstChildByName(button); return b.activeSelf && b.GetComponent<Collider>().enabled; }

		// A won quarter mile with prizes, a repair bill and won parts: the first panel, then the second with the buttons;
		// the repair bill's breakdown; the awards collected; the map then loads without a missed-awards warning.
		[Test]
		public void WonRaceShowsPrizesRepairsAndAwardsThenMap()
		{
			ResultsPrefabs();
			Race(12.345f, new RaceAwards { Funds = 500, SkillFunds = 100, Consumables = new Dictionary<Consumable, int> { { Consumable.TIRE_PREP, 2 } } });
			Get<MaintenanceCalculator>().FillMaintenanceCosts(100, 60);
			var screen = Show("Screen-RaceResults");
			Assert.AreEqual(L("Icon_DISTANCE_1_4"), Text(screen, "Road"));
			Assert.AreEqual(Profile.Username, Text(screen, "You-Name"));
			Assert.AreEqual("12.345", Text(screen, "You-Time"));
			Assert.AreEqual("13.000", Text(screen, "Rival-Time"));
			Assert.AreEqual(Current.ModelName, Text(screen, "You-Car-Name"));
			Assert.AreEqual(Options.IsMetric ? Current.Power.ToString("0") + " kw" : CarCalculator.KWtoHP(Current.Power).ToString("0") + " hp", Text(screen, "You-Car-Power"));
			Assert.IsTrue(screen.GetFirstChildByName("Second-Win").activeSelf);
			Assert.AreEqual("$ 540", Text(screen, "Second-Total"));
			Assert.AreEqual("-$ 60", Text(screen, "Second-MaintenanceCost"));
			Assert.IsTrue(screen.GetFirstChildByName("Second-Awards").activeSelf);
			Assert.AreEqual("4.50 " + L("labelSEC"), Text(screen, "Second-You-Time60"));
			Assert.AreEqual("N/A", Text(screen, "Second-You-Time100"));
			Assert.AreEqual(L("DISTANCE_330FT"), Text(screen, "Second-You-Time14Name"));
			Assert.AreEqual("6.17 " + L("labelSEC"), Text(screen, "Second-You-Time14"));
			Assert.IsFalse(On(screen, "Button-Map"), "buttons wait for the second panel");
			Engine.RunFrames(150);
			Assert.IsTrue(On(screen, "Button-Map") && On(screen, "Button-Next") && On(screen, "Button-Share"));
			Assert.IsFalse(screen.GetFirstChildByName("Button-Retry").activeSelf || screen.GetFirstChildByName("Button-Proceed").activeSelf);

			var m = Show("Popup-Maintenance");
			Assert.AreEqual(L("maintenance8") + " $ 60", Text(m, "Total"));
			StringAssert.EndsWith(L("maintenance8") + "\n", Text(m, "Names"));
			m.GetComponent<UIScreen>().Deactivate();
			Engine.RunFrames(40);

			Press(screen, "Second-Awards");
			var awards = Shown("Screen-RaceResults-Awards");
			var tiles = awards.GetComponentsInChildren<ElementInventoryItem>().Where(i => i.name != "ItemIcon").ToArray();
			Assert.AreEqual(ElementInventoryItem.ItemType.Consumable_TIRE_PREP, tiles.Single().Type);
			Assert.AreEqual("2", Text(tiles[0].gameObject, "Count"));
			Assert.AreEqual(L("Item-Consumable_TIRE_PREP-name"), Text(awards, "ItemName"));
			Press(awards, "Button-Accept");
			Frames(() => Screen("Screen-RaceResults-Awards") == null && screen.GetComponent<UIScreen>().visible, "back to results");
			Application.Scenes["Map"] = () => { };
			Press(screen, "Button-Map");
			Frames(() => Application.loadedLevelName == "Map", "map");
		}

		// A lost race whose parts did not fit: the results warn, Map warns of the lost awards and loads the map once.
		[Test]
		public void LostAwardsWarnOnMap()
		{
			ResultsPrefabs();
			var item = new InventoryItem { Id = 7, UpgradeBlueprint = new UpgradeBlueprint { CarId = Current.StockCar.Id } };
			Race(14f, new RaceAwards { Funds = 50, PendingInventoryItems = new List<InventoryItem> { item } }, EventType.RATING_LADDER);
			var screen = Show("Screen-RaceResults");
			Assert.AreEqual("$ 50", Text(screen, "Second-Total"));
			Assert.IsFalse(screen.GetFirstChildByName("Second-Win").activeSelf);
			Assert.IsFalse(screen.GetFirstChildByName("Second-Maintenance").activeSelf);
			Engine.RunFrames(150);
			Assert.IsFalse(On(screen, "Button-Share"), "no share for a lost race");
			int loads = 0;
			Application.Scenes["Map"] = () => loads++;
			Press(screen, "Button-Map");
			Assert.AreEqual(L("errorAwardsInventoryFull"), Text(Screen("Popup-Ticker").gameObject, "Label-Text"));
			Assert.AreEqual(L("errorAwardsLostAll"), Alert());
			Frames(() => Application.loadedLevelName == "Map", "map");
			Engine.RunFrames(60);
			Assert.AreEqual(1, loads);
		}

		// A stalled engine: its own screen says so, without prizes' share; Stats then goes back to it from the detailed stats.
		[Test]
		public void StalledEngineAndDetailedStats()
		{
			var s = Prefab("Screen-RaceStats");
			var rows = new[] { "0", "18", "14", "12", "1", "1000FT" }.Select(n =>
			{
				var r = Kit.Widget<ResultStatsDistanceController>(s, "Row" + n);
				r.labelName = Label(r.gameObject, "Row" + n + "-Name"); r.labelShiftGrade = Label(r.gameObject, "Row" + n + "-Grade");
				r.labelTime = Label(r.gameObject, "Row" + n + "-Time"); r.labelSpeed = Label(r.gameObject, "Row" + n + "-Speed"); r.labelRPM = Label(r.gameObject, "Row" + n + "-Rpm");
				return r;
			}).ToArray();
			var c = Fields(s.AddComponent<ResultStatsController>(), "winnerBanner", Kit.Child(s, "Winner"), "looserBanner", Kit.Child(s, "Looser"), "playerCarInfo", CarInfo(s, "Car"),
				"labelAcc60mphTitle", Label(s, "Acc60Title"), "labelAcc60mph", Label(s, "Acc60"), "labelAcc100mphTitle", Label(s, "Acc100Title"), "labelAcc100mph", Label(s, "Acc100"),
				"labelTopSpeed", Label(s, "Top"), "distance0", rows[0], "distance18", rows[1], "distance14", rows[2], "distance12", rows[3], "distance1", rows[4], "distance1000FT", rows[5],
				"PlayerSwitchesContainerTransform", Kit.Child(s, "Switches").transform);
			Fields(c, Buttons(s));
			prefabs.Add(SwitchView("Element-RaceStats-SwitchView-Top"));
			ResultsPrefabs();
			Race(-1f, null).EngineStalled = true;
			var stats = Show("Screen-RaceStats");
			Assert.IsTrue(stats.GetFirstChildByName("Looser").activeSelf);
			Assert.AreEqual("4.50 " + L("labelSEC"), Text(stats, "Acc60"));
			Assert.AreEqual("-.-- " + L("labelSEC"), Text(stats, "Acc100"));
			Assert.AreEqual("150.00 " + L(Options.IsMetric ? "labelKMH" : "labelMPH"), Text(stats, "Top"));
			Assert.AreEqual(L("PERFECT"), Text(stats, "Row0-Grade"));
			Assert.AreEqual("4200 " + L("labelRPM"), Text(stats, "Row0-Rpm"));
			Assert.AreEqual(L("DISTANCE_330FT"), Text(stats, "Row14-Name"));
			Assert.AreEqual("6.17 " + L("labelSEC"), Text(stats, "Row14-Time"));
			var marks = stats.GetComponentsInChildren<ResultStatsGearSwitchController>();
			CollectionAssert.AreEqual(new[] { "GOOD", "NITRO", "BAD" }, marks.Select(m => m.gameObject.GetFirstChildByName("Grade").GetComponent<UILabel>().text));
			CollectionAssert.AreEqual(new[] { "Object-Icon-2", "Object-Icon-Nitro", "Object-Icon-3" }, marks.Select(m => m.GetComponentsInChildren<Transform>().First(t => t.name.StartsWith("Object-Icon")).name));
			Assert.AreEqual(ResultStatsGearSwitchController.ColorGood, marks[0].gameObject.GetFirstChildByName("Grade").GetComponent<UILabel>().color);
			Assert.AreEqual(336f, marks[0].transform.localPosition.x, 0.01f);

			Send(stats, "GoToResults", 80);
			var blown = Shown("Screen-RaceResults-EngineBlown");
			Assert.AreEqual("labelEngineStalled", blown.GetFirstChildByName("Label-YouWin").GetComponent<UILocalize>().key);
			Assert.AreEqual("-.---", Text(blown, "You-Time"));
			Assert.AreEqual("$ -.-", Text(blown, "Second-Total"));
			Engine.RunFrames(150);
			Assert.IsTrue(On(blown, "Button-Map"));
			Assert.IsFalse(On(blown, "Button-Share"));
		}

		// One gear or nitro mark of the shift timeline: labels, icons per gear, the line to its stats.
		static GameObject SwitchView(string name)
		{
			var v = Engine.NewPrefab(name);
			var c = v.AddComponent<ResultStatsGearSwitchController>();
			var stats = Kit.Child(v, "Stats");
			var line = Kit.Child(v, "Line");
			Fields(c, "LabelTime", Label(stats, "Time"), "LabelSpeed", Label(stats, "Speed"), "LabelRPM", Label(stats, "Rpm"), "LabelGrade", Label(stats, "Grade"), "StatsGO", stats,
				"Icons", new[] { "Nitro", "2", "3", "4" }.Select(i => Kit.Child(v, "Object-Icon-" + i)).ToArray(), "LineGO", line, "LineLineTransform", Kit.Child(line, "LineLine").transform,
				"LineCircleTransform", Kit.Child(line, "Circle").transform, "NitroLengthLineGO", Kit.Child(v, "NitroLength"), "WidgetsForRepaint", new List<UIWidget> { stats.GetComponentsInChildren<UILabel>().Last() });
			return v;
		}

		// The expert driver's test race: the player's shifts above, the driver's below, the car below them.
		[Test]
		public void ExpertDriverComparison()
		{
			var d = Prefab("Screen-RaceDriverStats");
			Fields(d.AddComponent<ResultDriverStatsController>(), "you", Label(d, "You"), "driver", Label(d, "Driver"), "PlayerSwitchesContainerTransform", Kit.Child(d, "Player").transform,
				"DriverSwitchesContainerTransform", Kit.Child(d, "Expert").transform, "carInfo", CarInfo(d, "Car"));
			prefabs.Add(SwitchView("Element-RaceStats-SwitchView-Top"));
			prefabs.Add(SwitchView("Element-RaceStats-SwitchView-Bottom"));
			Load();
			Player();
			var racer = Racer<FullStatistics>("Racer", Current, 12f, 4f);
			var driver = Racer<FullStatistics>("Driver", Current, 11f, 4f);
			driver.SwitchDataList.RemoveAt(1);
			typeof(RaceDriver).GetProperty("RacerStatistics").SetValue(null, racer);
			typeof(RaceDriver).GetProperty("DriverStatistics").SetValue(null, driver);
			var screen = Show("Screen-RaceDriverStats");
			Assert.AreEqual(L("expertDriver"), Text(screen, "Driver"));
			Assert.AreEqual(3, screen.GetFirstChildByName("Player").transform.childCount);
			CollectionAssert.AreEqual(new[] { "GOOD", "BAD" }, screen.GetFirstChildByName("Expert").GetComponentsInChildren<ResultStatsGearSwitchController>().Select(m => m.gameObject.GetFirstChildByName("Grade").GetComponent<UILabel>().text));
			Assert.AreEqual(Current.ModelName, Text(screen, "Car-Name"));
		}

		// The race hands over its statistics (awards won) and the event raced; Retry after missed awards warns, then restarts once.
		[Test]
		public void RetryAfterMissedAwardsWarnsThenRestartsOnce()
		{
			Prefab("Screen-RaceResults").AddComponent<AbstractResultScreenController>();
			Load();
			var stats = new GameObject("Race").AddComponent<FullPlayerStatistics>();
			typeof(FullPlayerStatistics).GetProperty("Awards").SetValue(stats, new RaceAwards { ClanPoints = 5 });
			typeof(global::Race).GetProperty("PlayerStatistics").SetValue(null, stats);
			Get<GameEventManager>().CurrentEvent = new GameEvent(new EVTELIX.Network.Thrift.Model.Event { Id = 1, Type = EventType.BATTLE });
			int restarts = 0;
			AbstractResultScreenController.RestartRace = () => restarts++;
			AbstractResultScreenController.AwardsButtonPressed = false;
			var screen = Show("Screen-RaceResults");
			Send(screen, "OnRetryPressed");
			Assert.AreEqual(0, restarts);
			Assert.AreEqual(L("labelMissedRaceAwards"), Alert());
			Assert.AreEqual(1, restarts);
		}
	}
}
