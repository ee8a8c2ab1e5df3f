using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

namespace Tests.Core
{
    [TestFixture]
    public class PurchaseTests : CoreFixture
    {
        [Test]
        public void OfflineBuyRenameSellAndARefusedPurchase()
        {
            Boot(false, "Screen-MainMenu");
            var profile = Settings.Profile;
            // A car with an asset name, the only kind the offline profile holds.
            var car = Settings.Cars.First(c => c.AssetName != null);
            ((OfflineSettings)Settings).AddPrice(car.Id, 4000);
            // Set after the price is added, so the purchase below leaves 10000 - 4000 = 6000.
            profile.Funds = 10000;
            var shop = Get<PurchaseManager>();

            PlayerCar bought = null;
            // Offline calls complete before returning, so the asserts follow directly without Run.
            shop.PurchaseCar(car, "Mine", Settings.GetPurchasePrice(car), c => bought = c, () => Assert.Fail("purchase failed"));
            Assert.AreEqual(6000, profile.Funds);
            Assert.AreEqual("Mine", bought.Name);
            CollectionAssert.Contains(profile.PlayerCars.ToList(), bought);

            // RenameCar takes no car and acts on the profile's current car.
            shop.RenameCar("Renamed", () => { }, () => Assert.Fail("rename failed"));
            Assert.AreEqual("Renamed", profile.PlayerCars.CurrentCar.Name);

            var item = profile.InventoryItems.First();
            int items = profile.InventoryItems.Count;
            // Selling for 200 raises funds from 6000 to 6200 and removes exactly one item.
            Client.SellItems(new List<InventoryItem> { item }, new Price { Amount = 200 }, () => { }, e => Assert.Fail(e.ToString()));
            Assert.AreEqual(items - 1, profile.InventoryItems.Count);
            Assert.AreEqual(6200, profile.Funds);

            bool refused = false;
            // A price above the funds must go to the failure callback and leave funds untouched.
            shop.PurchaseCar(car, "Dear", new Price { Amount = 1000000 }, c => Assert.Fail("bought without funds"), () => refused = true);
            Assert.IsTrue(refused);
            Assert.AreEqual(6200, profile.Funds);
            // The refusal alert may appear a frame later, so it is waited for with Run.
            Run(() => Screen("Popup-AbstractMessage") != null, "refusal alert");
        }

        [Test]
        public void OnlineBuyACarAndInstallAnUpgrade()
        {
            var profile = Register();
            var shop = Get<PurchaseManager>();
            var car = Settings.Cars.First(c => c.Id == 1);
            int funds = profile.Funds;

            PlayerCar bought = null;
            shop.PurchaseCar(car, "Mine", Settings.GetPurchasePrice(car), c => bought = c, () => Assert.Fail("purchase failed"));
            Run(() => bought != null, "purchase");
            // Car 1 costs 5000 on the test server, as the sync test also asserts.
            Assert.AreEqual(funds - 5000, Settings.Profile.Funds);
            // Client and server copies of the funds must agree after the call.
            Assert.AreEqual(Settings.Profile.Funds, User(profile).Profile.Funds);
            Assert.AreEqual("Mine", bought.Name);

            var current = Settings.Profile.PlayerCars.CurrentCar;
            bool installed = false;
            shop.InstallUpgrade(new Upgrade(current, UpgradeCategory.ENGINE, UpgradeUnit.UNIT_1, (short)4096), () => installed = true, () => Assert.Fail("upgrade failed"), () => Assert.Fail("cancelled"));
            Run(() => installed, "upgrade");
            // The upgrade costs another 1000 on top of the car: funds - 5000 - 1000.
            Assert.AreEqual(funds - 6000, Settings.Profile.Funds);
            Assert.IsTrue(current.ActiveUpgrades[UpgradeCategory.ENGINE].ContainsKey(UpgradeUnit.UNIT_1));
        }

        [Test]
        public void OfflineUpgradeInstallsFree()
        {
            // Offline prices are empty (free), the upgrade units too (they had no price at all, so the price maths threw).
            Offline();
            var profile = Settings.Profile;
            int funds = profile.Funds;
            var current = profile.PlayerCars.CurrentCar;
            bool installed = false;
            Get<PurchaseManager>().InstallUpgrade(new Upgrade(current, UpgradeCategory.ENGINE, UpgradeUnit.UNIT_1, (short)4096), () => installed = true, () => Assert.Fail("upgrade failed"), () => Assert.Fail("cancelled"));
            Assert.IsTrue(installed);
            Assert.IsTrue(current.ActiveUpgrades[UpgradeCategory.ENGINE].ContainsKey(UpgradeUnit.UNIT_1));
            // A new Upgrade with the same values also reports installed, so IsInstalled reads the
            // car's state rather than the object it is called on.
            Assert.IsTrue(new Upgrade(current, UpgradeCategory.ENGINE, UpgradeUnit.UNIT_1, (short)4096).IsInstalled());
            // Free offline: funds stay exactly as before.
            Assert.AreEqual(funds, profile.Funds);
        }

        [Test]
        public void BillingAnswersUnpaidAndOnlyASucceededPurchaseReachesTheServer()
        {
            var profile = Register();
            int premium = profile.PremiumFunds;
            var store = Get<InAppPurchaseManager>();
            var product = Settings.PurchaseProducts.Products.First();
            string failure = null;
            // Billing answers unpaid through the failure callback, so nothing is credited on
            // either side.
            store.Purchase(new InAppPurchaseManager.InAppProductInfo { Product = product, ProductId = product.ProductId }, () => Assert.Fail("paid"), e => failure = e);
            Run(() => failure != null, "refusal");
            Assert.AreEqual(premium, Settings.Profile.PremiumFunds);
            Assert.AreEqual(premium, User(profile).Profile.PremiumFunds);

            // Only this simulated success from the store credits premium funds.
            GoogleIABManager.SimulatePurchaseSucceededForTest(new GooglePurchase { orderId = "order-1", productId = product.ProductId });
            Run(() => Settings.Profile.PremiumFunds == premium + product.PremiumAmount, "credit");
            Assert.AreEqual(premium + product.PremiumAmount, User(profile).Profile.PremiumFunds);
            // Once the server has credited the order, no Google purchase stays pending.
            Assert.IsEmpty(Settings.Profile.PendingGooglePurchases);
        }
    }
}
