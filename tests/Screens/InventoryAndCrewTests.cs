using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;
using EventType = EVTELIX.Network.Thrift.Model.EventType;

namespace Tests.Screens
{
	// The inventory (categories, list, sell dialogue, slots), the race awards' slots for parts that did not fit, and the crew:
	// manager, mechanic (car transition), expert driver. Offline the server's pricelist is put in the offline settings.
	[TestFixture(false)]
	[TestFixture(true)]
	public class InventoryAndCrewTests : ScreensAFixture
	{
		public InventoryAndCrewTests(bool online) : base(online) { }

		// The player's premium, inventory and parts waiting for a slot, as the server holds them.
		void Player(int premium, List<InventoryItem> items, List<InventoryItem> pending = null)
		{
			Player(premium: premium);
			// A null pending list becomes empty, so neither the server nor the profile holds null.
			pending = pending ?? new List<InventoryItem>();
			// Online the state lives on the server and Sync carries it to the client.
			if (online) { var p = User(Profile).Profile; p.InventoryItems = items; p.PendingInventoryItems = pending; Sync(); return; }
			// Offline the server's pricelist is copied into the offline settings, so the sale
			// prices match online play.
			foreach (var kv in new GameServer.State().Pricelist.Items) ((OfflineSettings)Settings).AddPrice(kv.Key, kv.Value);
			Profile.InventoryItems = items;
			((EVTELIX.Network.Thrift.Model.Profile)typeof(EVTELIX.Profile).GetField("profile_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Profile)).PendingInventoryItems = pending;
		}

		/// <summary>
		/// This is an engine part for unit 1. Its car is car 1 online and the current car's stock
		/// car offline.
		/// </summary>
		UpgradeBlueprint Part() { return new UpgradeBlueprint { CarId = online ? 1 : Current.StockCar.Id, Category = UpgradeCategory.ENGINE, Unit = UpgradeUnit.UNIT_1, Schema = 4096, PlusPoints = 1 }; }

		/// <summary>
		/// Returns null once the item is gone from the inventory, which is how the tests prove a
		/// sale removed it.
		/// </summary>
		static InventoryItem Own(long id) { return Profile.InventoryItems.FirstOrDefault(i => i.Id == id); }

		// An inventory tile: background, border, icons, count, FX.
		static ElementInventoryItem Tile(GameObject go)
		{
			return Fields(go.AddComponent<ElementInventoryItem>(), "BackgroundSprite", Kit.Widget<UISprite>(go, "Bg"), "BorderSprite", Kit.Widget<UISprite>(go, "Border"),
				"IconsContainerTransform", Kit.Child(go, "Icons").transform, "ItemCountLabel", Label(go, "Count"), "FXTexture", Kit.Widget<UITexture>(go, "FX"));
		}

		// The list of tiles and the selected item's info (consumables, with its sell button) every inventory screen holds.
		static void Items(GameObject screen, ScreenInventoryListAbstractController c)
		{
			var l = Kit.Child(screen, "Items");
			l.AddComponent<UIPanel>();
			l.AddComponent<UIDraggablePanel>();
			Kit.Set(c, "ItemsList", Fields(l.AddComponent<ElementInventoryItemsList>(), "InventoryController", c));
			var info = Kit.Widget<ElementInventoryItemInfo>(screen, "Info");
			GameObject ci = Kit.Child(info.gameObject, "ConsumableInfo"), bi = Kit.Child(info.gameObject, "BlueprintInfo");
			Fields(info, "ConsumableInfoGO", ci, "BlueprintInfoGO", bi, "ConsumableNameLabel", Label(ci, "ItemName"), "ConsumableDescLabel", Label(ci, "ItemDesc"),
				"ConsumableIcon", Tile(Kit.Child(ci, "ItemIcon")), "ConsumableSellButtonDisabler", Disabled(ci, "Button-Sell", info.gameObject, "OnSellPressed"),
				"BlueprintSellButtonDisabler", Disabled(bi, "Button-SellPart", info.gameObject, "OnSellPressed"), "BlueprintNameLabel", Label(bi, "PartName"), "BlueprintDescLabel", Label(bi, "PartDesc"),
				"BlueprintIcon", Tile(Kit.Child(bi, "PartIcon")), "BlueprintCarRestrictionLabel", Label(bi, "PartCar"), "BlueprintUnitSprite", Kit.Widget<UISprite>(bi, "PartUnit"),
				"ParameterNameLabelsList", Enumerable.Range(0, 3).Select(i => Label(bi, "ParamName" + i)).ToList(), "ParameterValueLabelsList", Enumerable.Range(0, 3).Select(i => Label(bi, "ParamValue" + i)).ToList(),
				"ParameterArrowsList", Enumerable.Range(0, 3).Select(i => Kit.Widget<UISprite>(bi, "ParamArrow" + i)).ToList(), "BlueprintPrice", Fields(Kit.Widget<ElementUpgradePrice>(bi, "PartPrice"),
				"AmountLabel", Label(bi, "PartPriceAmount"), "ConsumableGO", Kit.Child(bi, "PartPriceConsumable"), "MechanicGO", Kit.Child(bi, "PartPriceMechanic")));
		}

		void Common()
		{
			var confirm = Prefab("Popup-AbstractConfirm-PremiumPrice");
			Fields(confirm.AddComponent<ScreenAbstractConfirmController>(), "labelMessage", Label(confirm, "Message"), "labelOk", Label(confirm, "Ok"), "labelCancel", Label(confirm, "Cancel"),
				"PremiumAmountLabel", Amount(confirm, "Price"));
			var tile = Engine.NewPrefab("Element-Inventory-Item");
			prefabs.Add(tile);
			Tile(tile);
			NotEnoughPopups();
		}

		// Popup-Inventory: the categories with their counts and the car header; Popup-Inventory-List with the sell dialogue.
		void BuildInventory()
		{
			var cat = Prefab("Popup-Inventory");
			cat.AddComponent<ScreenInventoryCategoriesController>();
			// The names come from the category: for All they are "Button-All", "OnAllSelected" and
			// "Count-All".
			foreach (var k in new[] { InventoryCategory.All, InventoryCategory.Consumables, InventoryCategory.Blueprints })
				Fields(Label(Disabled(cat, "Button-" + k, cat, "On" + k + "Selected").gameObject, "Count-" + k).gameObject.AddComponent<ElementInventoryItemsCountLabel>(), "Category", k);
			var p = Prefab("Popup-Inventory-List");
			var c = p.AddComponent<ScreenInventoryListController>();
			Items(p, c);
			Panel(p);
			var d = Kit.Widget<ElementItemSellDialogue>(p, "SellDialogue").gameObject;
			Fields(d.GetComponent<ElementItemSellDialogue>(), "buttonMinusDisabler", Disabled(d, "Button-Minus", d, "OnMinusPressed"), "buttonPlusDisabler", Disabled(d, "Button-Plus", d, "OnPlusPressed"),
				"itemIcon", Tile(Kit.Child(d, "SellIcon")), "itemCountLabel", Label(d, "SellCount"), "priceFundsLabel", Label(d, "SellFunds"), "pricePremiumLabel", Amount(d, "SellPremium"),
				"priceConsumableGO", Kit.Child(d, "SellConsumable"));
			Button(d, "Button-SellConfirm", d, "OnSellPressed");
			Fields(c, "GroupTitleLabel", Label(p, "Title"), "MechanicGO", Kit.Child(p, "Mechanic"), "ListGO", Kit.Child(p, "List"), "SellDialogue", d.GetComponent<ElementItemSellDialogue>());
			Common();
			Load();
		}

		/// <summary>
		/// Only the tiles under Items are counted. The info panel and the sell dialogue hold
		/// ElementInventoryItem icons too.
		/// </summary>
		static ElementInventoryItem[] Tiles(GameObject screen) { return screen.GetFirstChildByName("Items").GetComponentsInChildren<ElementInventoryItem>(); }

		// A tap on a tile (NGUI's release), then frames for its FX.
		static void Tap(Component c, int frames = 40)
		{
			// Only the release is sent. The FX need the frames that follow.
			c.SendMessage("OnPress", false);
			Engine.RunFrames(frames);
		}

		[Test]
		public void InventoryBrowseSellAndBuySlots()
		{
			Player(20, new List<InventoryItem> { new InventoryItem { Id = 501, Consumable = Consumable.TIRE_PREP, Amount = 3 }, new InventoryItem { Id = 502, Consumable = Consumable.NITROUS_KIT, Amount = 1 },
				new InventoryItem { Id = 503, UpgradeBlueprint = Part() } });
			BuildInventory();
			var cat = Show("Popup-Inventory");
			// The counts add up amounts: All is 3 + 1 + 1 = 5, Consumables is 3 + 1 = 4,
			// Blueprints is 1.
			Assert.AreEqual(new[] { "5", "4", "1" }, new[] { "All", "Consumables", "Blueprints" }.Select(k => Text(cat, "Count-" + k)).ToArray());

			// the consumables: one tile each, empty tiles up to the free slots (no slot to buy here)
			Press(cat, "Button-Consumables");
			var list = Shown("Popup-Inventory-List");
			Assert.AreEqual(L("labelConsumablesItemsGroupTitle"), Text(list, "Title"));
			var tiles = Tiles(list);
			Assert.AreEqual(8, tiles.Length);
			// The third tile is an empty slot, so it shows no count.
			Assert.AreEqual(new[] { "3", "1", "" }, tiles.Take(3).Select(t => Text(t.gameObject, "Count")).ToArray());
			Assert.IsFalse(tiles.Any(t => t.Type == ElementInventoryItem.ItemType.Purchase_Slot));

			// sell two of the three tire preps at $ 200 each
			Tap(tiles[0]);
			Assert.AreEqual(L("Item-Consumable_TIRE_PREP-name"), Text(list, "ItemName"));
			Press(list, "Button-Sell");
			Assert.IsTrue(list.GetFirstChildByName("SellDialogue").activeSelf);
			Assert.IsFalse(list.GetFirstChildByName("List").activeSelf);
			// The dialogue opens with one tire prep selected.
			Assert.AreEqual("$ 200", Text(list, "SellFunds"));
			// Three presses stop at 3, the amount held. The minus then brings the count to 2,
			// which is 2 × 200 = 400.
			for (int i = 0; i < 3; i++) Press(list, "Button-Plus");
			Assert.AreEqual("3", Text(list, "SellCount"));
			Press(list, "Button-Minus");
			Assert.AreEqual("$ 400", Text(list, "SellFunds"));
			Press(list, "Button-SellConfirm");
			Frames(() => !list.GetFirstChildByName("SellDialogue").activeSelf, "sold");
			// 100000 + 2 × 200 = 100400.
			Assert.AreEqual(100400, Profile.Funds);
			// 3 held − 2 sold = 1 left.
			Assert.AreEqual(1, Own(501).Amount);
			if (online) Assert.AreEqual(1, User(Profile).Profile.InventoryItems.Single(i => i.Id == 501).Amount);
			Assert.AreEqual("1", Text(Tiles(list)[0].gameObject, "Count"));

			// back to the categories, all items: the slot to buy (15 premium) after the free ones
			Press(list, "Button-Back");
			Frames(() => Screen("Popup-Inventory").visible, "categories");
			// All is now 1 + 1 + 1 = 3.
			Assert.AreEqual("3", Text(cat, "Count-All"));
			Press(cat, "Button-All");
			list = Shown("Popup-Inventory-List");
			tiles = Tiles(list);
			// There are the 3 item tiles, one empty tile per free slot, and the purchase tile
			// last.
			Assert.AreEqual(3 + Profile.InventorySlotsAvailable + 1, tiles.Length);
			Tap(tiles.Last());
			var confirm = Shown("Popup-AbstractConfirm-PremiumPrice");
			Assert.AreEqual(L("labelConfirmBuySlot"), Text(confirm, "Message"));
			Assert.AreEqual("15", Digits(confirm, "Price"));
			Send(confirm, "OnOkPressed");
			// 20 − 15 = 5 premium is left.
			Frames(() => Profile.PremiumFunds == 5, "slot bought");
			Assert.AreEqual(11, Profile.InventorySlotsTotal);
			if (online) Assert.AreEqual(1, User(Profile).Profile.InventoryPurchasedSlots);
			// The bought slot adds one empty tile, and the purchase tile stays last.
			Assert.AreEqual(tiles.Length + 1, Tiles(list).Length);

			// another slot: 5 premium is not enough
			Tap(Tiles(list).Last());
			Send(Shown("Popup-AbstractConfirm-PremiumPrice"), "OnOkPressed");
			// 5 premium is less than the 15 a slot costs, so the slot total stays at 11.
			Assert.IsTrue(Shown("Popup-NotEnoughPremium").activeSelf);
			Assert.AreEqual(11, Profile.InventorySlotsTotal);
		}

		// A part sold: its info (car, unit, install price), then the dialogue at the car's sale price for it, one only.
		[Test]
		public void SellAPart()
		{
			var part = Part();
			Player(20, new List<InventoryItem> { new InventoryItem { Id = 504, UpgradeBlueprint = part } });
			var unit = Settings.Cars[part.CarId].Upgrades.Engine.Unit_1; // the part's prices as the car data holds them
			// These prices are set after Player, so the item info reads 300 to install and the
			// dialogue 700 to sell.
			unit.BlueprintInstallPrice = new Dictionary<int, Price> { [1] = new Price { Amount = 300 } };
			unit.BlueprintSalePrice = new Dictionary<int, Price> { [1] = new Price { Amount = 700 } };
			BuildInventory();
			Press(Show("Popup-Inventory"), "Button-Blueprints");
			var list = Shown("Popup-Inventory-List");
			Tap(Tiles(list)[0]);
			Assert.AreEqual(L("Item-Blueprint-Car").Replace("{1}", Settings.Cars[part.CarId].ModelName), Text(list, "PartCar"));
			Assert.AreEqual("Node-ENGINE-UNIT_1", list.GetFirstChildByName("PartUnit").GetComponent<UISprite>().spriteName);
			Assert.AreEqual("$ 300", Text(list, "PartPriceAmount"));
			Press(list, "Button-SellPart");
			// Plus does not go past one for a single part, so the price stays at 700.
			Press(list, "Button-Plus");
			Assert.AreEqual("$ 700", Text(list, "SellFunds"));
			Press(list, "Button-SellConfirm");
			Frames(() => !list.GetFirstChildByName("SellDialogue").activeSelf, "sold");
			// 100000 + 700 = 100700.
			Assert.AreEqual(100700, Profile.Funds);
			Assert.IsNull(Own(504));
			if (online) Assert.IsEmpty(User(Profile).Profile.InventoryItems);
		}

		// A won part that did not fit: its slot is offered beside it; cancelled, then bought, the part reaches the inventory.
		[Test]
		public void AwardedPartThatDidNotFitGetsASlot()
		{
			var part = new InventoryItem { Id = 601, UpgradeBlueprint = Part() };
			Player(20, new List<InventoryItem>(), new List<InventoryItem> { part });
			var stats = new GameObject("Race").AddComponent<FullPlayerStatistics>();
			// The awards screen reads its awards from the static Race.PlayerStatistics, so both
			// are set by reflection.
			typeof(FullPlayerStatistics).GetProperty("Awards").SetValue(stats, new RaceAwards { Consumables = new Dictionary<Consumable, int> { [Consumable.TIRE_PREP] = 1 }, PendingInventoryItems = new List<InventoryItem> { part } });
			typeof(global::Race).GetProperty("PlayerStatistics").SetValue(null, stats);
			var a = Prefab("Screen-RaceResults-Awards");
			Items(a, a.AddComponent<ScreenAwardsPopupController>());
			Common();
			Load();
			var screen = Show("Screen-RaceResults-Awards");
			Assert.IsTrue(AbstractResultScreenController.AwardsButtonPressed);
			var tiles = Tiles(screen);
			// The awarded consumable comes first, then the part that did not fit, then the offer
			// of a slot for it.
			Assert.AreEqual(new[] { ElementInventoryItem.ItemType.Consumable_TIRE_PREP, ElementInventoryItem.ItemType.Blueprint, ElementInventoryItem.ItemType.Purchase_Slot }, tiles.Select(t => t.Type).ToArray());
			Assert.IsTrue(tiles[1].Overflow);
			// A part that did not fit shows "E" in place of a count.
			Assert.AreEqual("E", Text(tiles[1].gameObject, "Count"));
			Tap(tiles[2]);
			Send(Shown("Popup-AbstractConfirm-PremiumPrice"), "OnCancelPressed");
			// A cancel spends nothing.
			Assert.AreEqual(20, Profile.PremiumFunds);
			Tap(tiles[2]);
			Send(Shown("Popup-AbstractConfirm-PremiumPrice"), "OnOkPressed");
			Frames(() => Own(601) != null, "part collected");
			// 20 − 15 = 5 premium is left after the slot.
			Assert.AreEqual(5, Profile.PremiumFunds);
			Assert.IsEmpty(Profile.PendingInventoryItems);
			Assert.AreEqual(11, Profile.InventorySlotsTotal);
			Assert.AreEqual(new[] { part }, stats.CollectedBlueprintItems);
			// Once bought, the slot tile is destroyed. Unity's bool conversion of a destroyed
			// object is false.
			Assert.IsFalse(tiles[2]);
			if (online) Assert.AreEqual(601, User(Profile).Profile.InventoryItems.Single().Id);
		}

		// Checkboxes as the crew prefabs hold them: each tells the screen which one was picked.
		static UIAnimatedCheckbox[] Checks(GameObject screen, string name, string message, int count)
		{
			return Enumerable.Range(0, count).Select(i =>
			{
				var b = Kit.Child(screen, name + i);
				b.AddComponent<BoxCollider>();
				// The field is spelled "recieverGO". With sendParameter set, each checkbox reports
				// the picked one to "message" on the screen.
				return Fields(b.AddComponent<UIAnimatedCheckbox>(), "recieverGO", screen, "messageName", message, "sendParameter", true, "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(b, "Mark") });
			}).ToArray();
		}

		static ScreenCrewMemberIcon Crew(GameObject screen, CrewSpeciality s)
		{
			var c = Kit.Widget<ScreenCrewMemberIcon>(screen, "Crew");
			c.speciality = s; c.sleepObject = Kit.Child(c.gameObject, "Sleep"); c.labelSleepLeft = Label(c.gameObject, "SleepLeft");
			return c;
		}

		/// <summary>
		/// Unlike Tap, this sends the press down, which is what toggles a checkbox.
		/// </summary>
		static void Pick(GameObject screen, string check) { screen.GetFirstChildByName(check).SendMessage("OnPress", true); Engine.RunFrames(30); }

		// Offline the crew sleeps: the not-enough popup offers to wake it for premium, which the player accepts.
		void WakeIfAsleep() { if (!online) Send(Shown("Popup-NotEnoughFundsOrResources"), "OnConfirmPressed"); }

		[Test]
		public void CrewManagerBuysRaces()
		{
			Player(100, new List<InventoryItem>());
			var m = Prefab("Popup-CrewMember-Manager");
			Fields(m.AddComponent<ScreenCrewMemberManagerController>(), "variantSelectionButtons", Checks(m, "Variant", "SetVariant", 4), "variantNames", Enumerable.Range(0, 4).Select(i => Label(m, "Name" + i)).ToArray(),
				"variantPrices", Enumerable.Range(0, 4).Select(i => Amount(m, "Price" + i)).ToArray(), "labelRacesLeft", Label(m, "RacesLeft"), "memberIcon", Crew(m, CrewSpeciality.MANAGER),
				"_labelActionDescription", Label(m, "Action"));
			Common();
			Load();
			var screen = Show("Popup-CrewMember-Manager");
			Assert.AreEqual(L("labelManagerVariant").Replace("{1}", "50"), Text(screen, "Name2"));
			// These are the prices of variants 1 to 3. Variant 0 is not checked.
			Assert.AreEqual(new[] { "10", "40", "120" }, new[] { 1, 2, 3 }.Select(i => Digits(screen, "Price" + i)).ToArray());
			Assert.AreEqual(L("labelManagerRacesLeft").Replace("{1}", "0"), Text(screen, "RacesLeft"));
			Pick(screen, "Variant1");
			Assert.AreEqual(L("labelManagerActionDescription").Replace("{1}", "10"), Text(screen, "Action"));
			Send(screen, "OnAcceptPressed");
			WakeIfAsleep();
			Frames(() => Text(screen, "RacesLeft") == L("labelManagerRacesLeft").Replace("{1}", "10"), "races bought");
			Assert.AreEqual(10, Profile.ManagerRacesCount);
			// Variant 1 costs 10: online 100 − 10 = 90. Offline a further 3 is spent waking the
			// manager, so 87 is left.
			Assert.AreEqual(online ? 90 : 87, Profile.PremiumFunds);
			if (online) Assert.AreEqual(10, User(Profile).Profile.ManagerRacesCount);

			// 200 races cost more premium than is left
			Pick(screen, "Variant3");
			// Variant 3 costs 120, more than the 90 or 87 left.
			Send(screen, "OnAcceptPressed");
			Assert.IsTrue(Shown("Popup-NotEnoughPremium").activeSelf);
			Assert.AreEqual(10, Profile.ManagerRacesCount);
		}

		[Test]
		public void ExpertDriverTestRace()
		{
			Player(10, new List<InventoryItem>());
			var d = Prefab("Popup-CrewMember-Driver");
			var c = d.AddComponent<ScreenCrewMemberDriverController>();
			c.distanceSelectionButtons = Checks(d, "Distance", "SetTestRaceDistance", 4); c.memberIcon = Crew(d, CrewSpeciality.RACER); c.title = Label(d, "Title"); c.action = Label(d, "Action");
			Common();
			Load();
			// A no-op scene loader lets the test race load "RaceDriver" without a real scene.
			Application.Scenes["RaceDriver"] = () => { };
			var screen = Show("Popup-CrewMember-Driver");
			Assert.AreEqual(L("expertDriverDesc"), Text(screen, "Action"));
			// The default distance is DISTANCE_1. Checkbox 2 selects DISTANCE_1_4.
			Assert.AreEqual(Distance.DISTANCE_1, RaceDriver.RaceDistance);
			Pick(screen, "Distance2");
			Assert.AreEqual(Distance.DISTANCE_1_4, RaceDriver.RaceDistance);
			Send(screen, "StartTestRace");
			WakeIfAsleep();
			Frames(() => Application.loadedLevelName == "RaceDriver", "test race");
			// Online the race costs no premium. Offline 3 is spent waking the driver, so 10 − 3 =
			// 7 is left.
			Assert.AreEqual(online ? 10 : 7, Profile.PremiumFunds);
			Assert.IsTrue(Profile.GetCrewMember(CrewSpeciality.RACER).LastUseTime > 0);
		}

		// The promoter lists the special events; one the car lacks is created for the current car.
		[Test]
		public void PromoterCreatesASpecialEvent()
		{
			Player(10, new List<InventoryItem>());
			var p = Prefab("Popup-CrewMember-Promoter");
			var list = Kit.Child(p, "List");
			list.AddComponent<UIPanel>();
			Fields(p.AddComponent<ScreenCrewMemberPromoterController>(), "memberIcon", Crew(p, CrewSpeciality.PROMOTER), "listContainerTransform", list.transform, "draggablePanel", list.AddComponent<UIDraggablePanel>(),
				"labelActionDescription", Label(p, "Action"), "buttonActionDisabler", Disabled(p, "Button-Create", p, "OnCreateEventPressed"));
			var e = Engine.NewPrefab("Element-PromoterEvent");
			Fields(e.AddComponent<ScreenPromoterEvent>(), "backgroundSelected", Kit.Child(e, "Selected"), "iconCircle", Kit.Widget<UISprite>(e, "Circle"), "labelName", Label(e, "Name"), "iconsContainerTransform", Kit.Child(e, "Icons").transform);
			prefabs.Add(e);
			Common();
			Load();
			var screen = Show("Popup-CrewMember-Promoter");
			var events = screen.GetComponentsInChildren<ScreenPromoterEvent>();
			// All 9 special events are listed, including the ones that cannot be created.
			Assert.AreEqual(9, events.Length);
			Assert.IsFalse(events[0].AvailableForCreating, "no clan race completed");
			Assert.AreEqual(L("labelNoSpecialEventsAvailable"), Text(screen, "Action"));
			var nitro = events.Single(x => x.eventType == EventType.CONSUMABLE_NITROUS_KIT);
			Assert.IsTrue(nitro.AvailableForCreating);
			nitro.SendMessage("OnClick");
			Assert.AreEqual("Create " + L("CONSUMABLE_NITROUS_KIT"), Text(screen, "Action"));
			Press(screen, "Button-Create");
			WakeIfAsleep();
			// The popup closes once the event exists.
			Frames(() => Screen("Popup-CrewMember-Promoter") == null, "event created");
			Assert.AreEqual(1, Current.Events.Count(x => x.Type == EventType.CONSUMABLE_NITROUS_KIT));
			Assert.IsTrue(Profile.GetCrewMember(CrewSpeciality.PROMOTER).LastUseTime > 0);
			// Online the event costs no premium. Offline 10 − 3 = 7 is left after waking the
			// promoter.
			Assert.AreEqual(online ? 10 : 7, Profile.PremiumFunds);
		}

		// The car header offers the transition (online: the first car becomes its race version; offline cars have none).
		// Short of funds the not-enough popup tells what is missing; with funds the transition is paid less the refund.
		[Test]
		public void MechanicTransition()
		{
			Player(100, new List<InventoryItem>());
			// 30000 is less than the 37500 total, so the first upgrade attempt reaches the
			// not-enough popup.
			if (online) { User(Profile).Profile.Funds = 30000; Sync(); }
			var host = Prefab("Screen-Garage-Host");
			CarInfo(host);
			var m = Prefab("Popup-CrewMember-Mechanic");
			var p = Kit.Widget<ScreenTransitionCarParametersController>(m, "Parameters");
			p.sliders = new[] { (CarParameter.Power, UpgradeAttribute.POWER), (CarParameter.Weight, UpgradeAttribute.WEIGHT), (CarParameter.Grip, UpgradeAttribute.GRIP) }.Select(x =>
			{
				var a = x.Item2;
				GameObject S(string n) => Kit.Child(p.gameObject, n + "-" + a);
				// Only weight is inverted.
				return new ScreenCarParametersController.SliderData { parameter = x.Item1, Attribute = a, inverted = a == UpgradeAttribute.WEIGHT, labelName = Label(p.gameObject, "Name-" + a), labelValue = Label(p.gameObject, "Value-" + a), sliderNormal = S("Bar").transform,
					sliderRed = S("Red").transform, sliderGreen = S("Green").transform, markObject = S("Mark").transform, markWidget = Kit.Widget<UISprite>(p.gameObject, "MarkSprite-" + a),
					arrowDown = S("Down").transform, arrowUp = S("Up").transform };
			}).ToList();
			Fields(m.AddComponent<ScreenCrewMemberMechanicController>(), "parametersController", p, "labelConversionPrice", Label(m, "Price"), "labelTextUpgradesRefund", Label(m, "RefundText"),
				"labelUpgradesRefund", Label(m, "Refund"), "labelTotalCost", Label(m, "Total"), "memberIcon", Crew(m, CrewSpeciality.MECHANIC));
			// The eight consumable labels are found by name, Consumable1 to Consumable8.
			for (int i = 1; i <= 8; i++) Kit.Set(m.GetComponent<ScreenCrewMemberMechanicController>(), "labelConsumable" + i, Label(m, "Consumable" + i));
			Common();
			Load();
			var screen = Show("Screen-Garage-Host");
			Assert.AreEqual(online, screen.GetFirstChildByName("Button-Transition").activeSelf);
			// Offline cars have no transition, so nothing further applies.
			if (!online) return;

			Send(screen.GetFirstChildByName("CarInfo"), "OnTransitionPressed");
			var mech = Shown("Popup-CrewMember-Mechanic");
			Assert.AreEqual("$ 40000", Text(mech, "Price"));
			Assert.AreEqual("-$ 2500", Text(mech, "Refund"));
			// 40000 − 2500 = 37500.
			Assert.AreEqual("$ 37500", Text(mech, "Total"));
			Assert.AreEqual("0/0", Text(mech, "Consumable7"));
			Assert.AreEqual(L("paramNamePower"), Text(mech, "Name-POWER"));
			StringAssert.StartsWith("215", Text(mech, "Value-POWER"));
			Assert.IsTrue(mech.GetFirstChildByName("Green-POWER").activeSelf && !mech.GetFirstChildByName("Red-POWER").activeSelf, "more power after");

			Send(mech, "OnUpgradePressed");
			var popup = Shown("Popup-NotEnoughFundsOrResources");
			// 37500 − 30000 = 7500 is missing.
			Assert.AreEqual("$ 7500", Text(popup, "Label-Funds"));
			Send(popup, "OnBackPressed");
			// Backing out of the popup leaves car 1 unchanged.
			Assert.AreEqual(1, Current.StockCar.Id);

			User(Profile).Profile.Funds = 100000;
			Sync();
			Send(mech, "OnUpgradePressed");
			Frames(() => Screen("Popup-CrewMember-Mechanic") == null, "transition");
			Assert.AreEqual(3, Current.StockCar.Id);
			// 100000 − 37500 = 62500.
			Assert.AreEqual(62500, Profile.Funds);
			// The transition also takes 20 of the 100 premium.
			Assert.AreEqual(80, Profile.PremiumFunds);
			Assert.AreEqual(3, User(Profile).Cars.Items.Single().CarId);
			Assert.AreEqual("GT V6 R", Text(screen, "Label-Model"));
			Assert.IsFalse(screen.GetFirstChildByName("Button-Transition").activeSelf);
		}
	}
}
