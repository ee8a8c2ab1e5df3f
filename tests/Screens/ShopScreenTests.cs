using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.Network;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The shop: stock cars and their stats, the brand and class filters, buying a car (locks, price, name, purchase).
	[TestFixture(false)]
	[TestFixture(true)]
	public class ShopScreenTests : ScreensAFixture
	{
		public ShopScreenTests(bool online) : base(online) { }

		ShopEnvironment env;

		static GameObject Tile(GameObject parent, string name) { var t = Kit.Widget<UITexture>(parent, name); return t.gameObject; }

		void Build()
		{
			// The Shop scene only creates a UI root, and Garage is stubbed for after the purchase.
			// The one frame lets the level load before anything is built.
			Application.Scenes["Shop"] = () => new GameObject("UI", typeof(UIRoot));
			Application.Scenes["Garage"] = () => { };
			Application.LoadLevel("Shop");
			Engine.RunFrames(1);
			// BrandFilter is static, so it is reset here to keep a filter from an earlier test out
			// of this one.
			ShopMainScreen.BrandFilter = null;
			env = Scene<ShopEnvironment>("ShopEnvironment");
			var shot = Kit.Child(env.gameObject, "PanelShot");
			var reflection = Kit.Child(env.gameObject, "Reflection");
			Fields(env, "panelShotCamera", shot.AddComponent<Camera>(), "panelReflectionGO", reflection, "panelReflection", reflection.AddComponent<GaragePanelReflection>());
			env.viewController = env.gameObject.AddComponent<ShopViewController>();
			env.viewController.podium = env.podiumTransform; env.viewController.pointOfInterest = env.pointOfInterest;
			env.viewController.cameraMover = env.cameraMover; env.viewController.mainCamera = env.mainCamera;

			var main = Prefab("Screen-ShopMain");
			var c = main.AddComponent<ShopMainScreen>();
			var decor = Kit.Child(main, "Decor");
			var list = Kit.Widget<ShopCarsList>(main, "Cars");
			list.shopMainScreen = c;
			var stats = Kit.Widget<ShopCarParameters>(main, "Stats");
			Params(stats.gameObject, UpgradeAttribute.POWER, UpgradeAttribute.WEIGHT);
			stats.gameObject.AddComponent<ShopCarPriceController>().priceLabel = Label(stats.gameObject, "Price");
			foreach (var n in new[] { "labelDrivetrain", "labelGearbox", "labelTime100Name", "labelTime100", "labelTime14" }) Kit.Set(stats, n, Label(stats.gameObject, n));
			CarInfo(main);
			var filters = Button(main, "Button-Filters", main, "GoToFilter");
			var buy = Button(main, "Button-Buy", main, "None");
			var b = buy.AddComponent<UIShopAnimatedButtonBuyCar>();
			b.shopMainScreen = c; b.elements = new UIWidget[0];
			Fields(c, "screenCamera", main.GetFirstChildByName("Camera").GetComponent<Camera>(), "carsList", list, "leftDecor", Kit.Child(decor, "L").transform, "rightDecor", Kit.Child(decor, "R").transform,
				"loadingIndicator", Kit.Child(main, "Loading").transform, "carParameters", stats, "filtersButton", Fields(filters.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]),
				"ScreenAnimatedButtons", new[] { filters, buy, Button(main, "Button-Back", main, "OnBackPressed") }.Select(x => x.GetComponent<UIButtonAnimationColorScaleList>()).ToArray());

			var card = Engine.NewPrefab("Element-CarInfo");
			var p = Kit.Widget<ScreenCarParametersController>(card, "Params");
			p.sliders = new System.Collections.Generic.List<ScreenCarParametersController.SliderData>();
			var tier = Kit.Widget<ScreenClassTierElement>(card, "ClassTier");
			Fields(tier, "labelClass", Label(card, "Class"), "labelTier", Label(card, "Tier"), "coloredWidget", Kit.Widget<UISprite>(card, "Color"));
			Fields(card.AddComponent<ShopCarsListElement>(), "selectionMark", Kit.Child(card, "Selected"), "flash", Tile(card, "Flash"), "logoTexture", Kit.Widget<UITexture>(card, "Logo"),
				"thumbTexture", Kit.Widget<UITexture>(card, "Thumb"), "parametersPanel", p, "classTierElement", tier, "iconLockedGO", Kit.Child(card, "Locked"), "grayedWidgets", new UIWidget[0]);
			// This card prefab is what the shop's car list instantiates.
			prefabs.Add(card);

			var filter = Prefab("Screen-ShopFilterScreen");
			var fc = filter.AddComponent<ScreenShopFilterController>();
			fc.brandsList = Kit.Widget<ShopFilterBrandsList>(filter, "Brands");
			fc.brandsList.gameObject.AddComponent<UIPanel>();
			fc.brandsList.controller = fc;
			fc.classesList = Kit.Widget<ScreenShopFilterClassesList>(filter, "Classes");
			fc.classesList.gameObject.AddComponent<UIPanel>();
			fc.classesList.listListener = fc;
			fc.checkboxBrands = Fields(Kit.Widget<UIAnimatedCheckbox>(filter, "Check-Brands"), "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(filter, "Mark-Brands") });
			fc.checkboxClasses = Fields(Kit.Widget<UIAnimatedCheckbox>(filter, "Check-Classes"), "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(filter, "Mark-Classes") });
			fc.buttonDownloadAll = Kit.Child(filter, "Button-DownloadAll");
			var brand = Engine.NewPrefab("Element-Brand");
			Fields(brand.AddComponent<ShopFilterBrandsListElement>(), "textureFX", Kit.Widget<UITexture>(brand, "FX"), "background", Kit.Widget<UISprite>(brand, "Bg"), "nameLabel", Label(brand, "Name"),
				"brandLogo", Kit.Widget<UITexture>(brand, "Logo"), "grayedWidgets", new UIWidget[0]);
			var cls = Engine.NewPrefab("Element-ShopFilter-Class");
			Fields(cls.AddComponent<ScreenShopFilterClassesListElement>(), "textureFX", Kit.Widget<UITexture>(cls, "FX"), "background", Kit.Widget<UISprite>(cls, "Bg"), "labelName", Label(cls, "Name"),
				"labelTier", Label(cls, "Tier"), "grayedWidgets", new UIWidget[0]);
			prefabs.AddRange(new[] { brand, cls, Engine.NewPrefab("Element-Brand-Empty") });

			var dl = Prefab("Popup-ConfirmDownloadCars");
			Fields(dl.AddComponent<DownloadCarsScreen>(), "message", Label(dl, "Message"), "sizeLabel", Label(dl, "Size"), "sizeAllLabel", Label(dl, "SizeAll"),
				"downloadButton", Button(dl, "Button-Download", dl, "Download"), "downloadAllButton", Button(dl, "Button-DownloadAll", dl, "DownloadAll"));

			var rename = Prefab("Popup-CarRename");
			var rc = rename.AddComponent<ScreenCarRenameController>();
			rc.inputLabel = Label(rename, "Input");
			// Each entry is "object name:message name".
			rc.buttons = new[] { "Button-Confirm:OnConfirmPressed", "Button-Cancel:OnCancelPressed" }.Select(x => Button(rename, x.Split(':')[0], rename, x.Split(':')[1]).GetComponent<UIButtonAnimationColorScaleList>()).ToArray();
			CarInfo(rename);
			NotEnoughPopups();
			Load();
		}

		ShopCarsListElement[] Cards(GameObject main) { return main.GetComponentsInChildren<ShopCarsListElement>(); }

		ShopCarsListElement Selected(GameObject main) { return Cards(main).Single(x => x.gameObject.GetFirstChildByName("Selected").activeSelf); }

		// A tile tapped as NGUI sends it: press and release, then the flash and what follows.
		static void Tap(Component tile, string message = "OnPress")
		{
			// NGUI sends a press as down then up.
			if (message == "OnPress") { tile.SendMessage("OnPress", true); tile.SendMessage("OnPress", false); }
			else tile.SendMessage(message);
			Engine.RunFrames(40);
		}

		void Prices()
		{
			if (online) return;
			var s = (OfflineSettings)Settings;
			// The offline price is 1000 plus 1000 times |id mod 7|. For example, id 10 gives 4000,
			// so prices range from 1000 to 7000. Abs keeps negative ids from going below 1000.
			// Online the server's prices stand.
			foreach (var car in Settings.Cars) s.AddPrice(car.Id, 1000 + System.Math.Abs(car.Id % 7) * 1000);
		}

		[Test]
		public void BrowseFilterAndBuyACar()
		{
			// 30000 covers any offline price, which is at most 7000.
			Player(funds: 30000);
			Prices();
			Build();
			var main = Show("Screen-ShopMain");
			var pm = Get<PurchaseManager>();
			Frames(() => env.CurrentCar != null && main.GetComponent<ShopMainScreen>().CanPreview, "a car on the podium");
			Assert.AreEqual(pm.ShopCars.Count(), Cards(main).Length);
			var shown = Settings.Cars[Selected(main).carId];
			Assert.AreEqual(shown.AssetName, env.CurrentCar.name);
			Assert.AreEqual(shown.ModelName, Text(main, "Label-CarName"));
			Assert.AreEqual("$ " + Settings.GetPurchasePrice(shown).Amount, Text(main, "Price"));
			Assert.AreEqual("RWD", Text(main, "labelDrivetrain"));
			Assert.AreEqual(shown.Details.Gears.Count + "-speed", Text(main, "labelGearbox"));
			StringAssert.StartsWith(shown.Power + " ", Value(main, UpgradeAttribute.POWER));

			// another car: its stats and model on the podium
			var other = Cards(main).First(x => Settings.Cars[x.carId].AssetName != shown.AssetName);
			Tap(other, "OnClick");
			Frames(() => env.CurrentCar != null && env.CurrentCar.name == Settings.Cars[other.carId].AssetName && main.GetComponent<ShopMainScreen>().CanPreview, "other car");
			Assert.AreSame(other, Selected(main));

			// filter by class and tier: the cars of that key, cheapest first
			Press(main, "Button-Filters");
			var filter = Shown("Screen-ShopFilterScreen");
			var classes = filter.GetComponentsInChildren<ScreenShopFilterClassesListElement>(true);
			// The filter holds one element more than there are keys, once the two excluded keys
			// are left out.
			var keys = pm.ShopCars.Select(x => x.Class + "/" + x.Tier).Distinct().Where(k => k != "SUPERCAR/STREET" && k != "EXOTIC/STREET").ToList();
			Assert.AreEqual(keys.Count + 1, classes.Length);
			filter.SendMessage("SwitchToClasses");
			Engine.RunFrames(30);
			var key = classes[1].CarClassTierKey;
			Tap(classes[1]);
			main = Shown("Screen-ShopMain");
			var expected = pm.ShopCars.Where(x => x.Class == key.CarClass && x.Tier == key.Tier).OrderBy(x => Settings.GetPurchasePrice(x).Amount).Select(x => Settings.GetPurchasePrice(x).Amount);
			// The cards, ordered by their x position, must run from cheapest to dearest.
			CollectionAssert.AreEqual(expected, Cards(main).OrderBy(x => x.transform.localPosition.x).Select(x => Settings.GetPurchasePrice(Settings.Cars[x.carId]).Amount));

			// filter by brand
			Frames(() => main.GetComponent<ShopMainScreen>().CanPreview, "shown");
			Press(main, "Button-Filters");
			filter = Shown("Screen-ShopFilterScreen");
			var brands = filter.GetComponentsInChildren<ShopFilterBrandsListElement>(true);
			Assert.AreEqual(pm.ShopCars.Select(x => x.BrandId).Distinct().Count() + 1, brands.Length);
			var brandId = pm.ShopCars.Last().BrandId;
			filter.SendMessage("SwitchToBrands");
			Engine.RunFrames(30);
			// The first brand element is skipped. A brand is matched by its name label or by its
			// logo texture's name.
			Tap(brands.Skip(1).First(x => x.nameLabel.text == L("brand_" + brandId) || x.brandLogo.gameObject.activeSelf && x.brandLogo.mainTexture.name == L("brand_" + brandId)));
			main = Shown("Screen-ShopMain");
			Assert.AreEqual(brandId, ShopMainScreen.BrandFilter);
			Assert.IsTrue(Cards(main).All(x => Settings.Cars[x.carId].BrandId == brandId));
			Assert.AreEqual(pm.ShopCars.Count(x => x.BrandId == brandId), Cards(main).Length);

			// buy the shown car under a new name
			Frames(() => main.GetComponent<ShopMainScreen>().CanPreview, "shown");
			var car = Settings.Cars[Selected(main).carId];
			int funds = Profile.Funds, count = Profile.PlayerCars.Count;
			Press(main, "Button-Buy");
			var rename = Shown("Popup-CarRename");
			Assert.AreEqual(car.ModelName, Text(rename, "Input"));
			// "ab" is too short: it is rejected with an alert and the popup stays open.
			rename.GetComponent<ScreenCarRenameController>().inputLabel.text = "ab";
			Press(rename, "Button-Confirm");
			Assert.AreEqual(L("labelCarNameInvalidLength"), Alert());
			rename.GetComponent<ScreenCarRenameController>().inputLabel.text = "My Car";
			Press(rename, "Button-Confirm");
			Frames(() => Application.loadedLevelName == "Garage", "garage");
			Assert.AreEqual(count + 1, Profile.PlayerCars.Count);
			Assert.AreEqual("My Car", Current.Name);
			Assert.AreEqual(car.Id, Current.StockCar.Id);
			// Funds drop by exactly the purchase price.
			Assert.AreEqual(funds - Settings.GetPurchasePrice(car).Amount, Profile.Funds);
			if (online) Assert.AreEqual("My Car", User(Profile).Cars.Items.Single(x => x.Id == Current.Id).Name);
		}

		[Test]
		public void LockedOrUnaffordableCar()
		{
			Player(funds: 0, premium: 0);
			Prices();
			var locks = Profile.Locks;
			// Removing every CAR_CLASS_ unlock leaves every car locked.
			Profile.Locks = new Locks(new System.Collections.Generic.HashSet<UnlockableContent>(locks.UnlockedContent.Where(c => !c.ToString().StartsWith("CAR_CLASS_"))));
			Build();
			var main = Show("Screen-ShopMain");
			Frames(() => main.GetComponent<ShopMainScreen>().CanPreview, "shown");
			Assert.IsTrue(Cards(main).All(x => x.gameObject.GetFirstChildByName("Locked").activeSelf));
			var car = Settings.Cars[Selected(main).carId];
			Press(main, "Button-Buy");
			// In the error text, {1} is replaced by the class and {2} by the tier.
			Assert.AreEqual(L("errorLabelItemLockedByLicense").Replace("{1}", L("CarClass_" + car.ClassId)).Replace("{2}", L("CarTier_" + car.Tier)), Alert());
			Assert.IsNull(Screen("Popup-CarRename"));

			// licensed but short of funds: the missing funds, their premium alternative, no ad to watch (no campaign)
			Profile.Locks = locks;
			Press(main, "Button-Buy");
			var popup = Shown("Popup-NotEnoughFundsOrResources");
			// The premium alternative is price divided by divisor, but at least 1. For example,
			// 5000 with divisor 100 gives 50, and 80 with divisor 100 gives 1.
			int price = Settings.GetPurchasePrice(car).Amount, premium = price <= car.PriceToPremiumDivisor ? 1 : price / car.PriceToPremiumDivisor;
			Assert.AreEqual("$ " + price, Text(popup, "Label-Funds"));
			Assert.AreEqual(premium.ToString(), Digits(popup, "Premium"));
			// With no ad campaign, the watch-ad button is hidden.
			Assert.IsFalse(popup.GetFirstChildByName("Button-WatchAd").activeSelf);
			// Confirming with no premium opens the not-enough-premium popup instead of the rename.
			Send(popup, "OnConfirmPressed");
			Assert.IsTrue(Screen("Popup-NotEnoughPremium").visible);
			Assert.IsNull(Screen("Popup-CarRename"));
			Send(popup, "OnBackPressed");

			// with the premium: the car bought for it
			if (online) { User(Profile).Profile.PremiumFunds = premium + 5; Sync(); }
			else Profile.PremiumFunds = premium + 5;
			Press(main, "Button-Buy");
			Send(Shown("Popup-NotEnoughFundsOrResources"), "OnConfirmPressed");
			// Confirming without editing keeps the model name.
			Press(Shown("Popup-CarRename"), "Button-Confirm");
			Frames(() => Application.loadedLevelName == "Garage", "garage");
			Assert.AreEqual(car.Id, Current.StockCar.Id);
			Assert.AreEqual(car.ModelName, Current.Name);
			Assert.AreEqual(5, Profile.PremiumFunds);
			if (online) Assert.AreEqual(5, User(Profile).Profile.PremiumFunds);
		}

		// A car whose bundles the server lists, not downloaded here since the start: its tile offers the download (offline all cars are shipped);
		// the files come over HTTP from the stand-in's endpoint in the config, then the car is shown.
		[Test]
		public void CarBundlesDownloadedFromTheShop()
		{
			var names = new[] { "-garage", "-shared", "-race" }.Select(x => "mustang_gt" + x).ToArray();
			Player(funds: 30000);
			Build();
			// The bundle files are deleted after Build. Offline every car is shipped, so no tile
			// is marked as not downloaded.
			foreach (var n in names) System.IO.File.Delete(EVTELIX.Bundles.Path + "/" + n);
			var main = Show("Screen-ShopMain");
			Frames(() => main.GetComponent<ShopMainScreen>().CanPreview, "shown");
			Assert.AreEqual(online, Cards(main).Any(x => x.NotDownloaded));
			if (!online) return;
			var card = Cards(main).Single(x => x.NotDownloaded);
			Assert.AreEqual("mustang_gt", Settings.Cars[card.carId].AssetName);
			Tap(card, "OnClick");
			var popup = Shown("Popup-ConfirmDownloadCars");
			Assert.AreEqual(L("carDownloadConfirm").Replace("%n", "Mustang GT"), Text(popup, "Message"));
			// The size shown for the single car's download.
			Assert.AreEqual("0.3 Mb", Text(popup, "Size"));
			Press(popup, "Button-Download");
			Frames(() => !card.NotDownloaded && env.CurrentCar != null && env.CurrentCar.name == "mustang_gt", "downloaded and shown");
			Assert.IsTrue(names.All(n => Settings.Bundles[n].IsDownloadedLatest));
			Assert.AreSame(card, Selected(main));
		}
	}
}
