using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using EVTELIX;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using NUnit.Framework;
using Thrift.Transport;
using UnityEngine;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

namespace Tests.Network
{
    using GooglePurchase = EVTELIX.Network.Thrift.Model.GooglePurchase;
    using StoreKitTransaction = EVTELIX.Network.Thrift.Model.StoreKitTransaction;

    // The game's Client, as DependencyInjector builds it and the game's managers call it, against the server stand-in.
    [TestFixture]
    public class ClientTests : NetFixture
    {
        /// <summary>
        /// Throws InvalidCastException when the failure was not a server error, which fails the
        /// test at that point.
        /// </summary>
        static ResponseError Code(Exception e) { return ((Client.ClientServerException)e).Error; }

        /// <summary>
        /// SyncProfile's failure callback carries no exception, so null is passed on.
        /// </summary>
        Exception Sync() { return Call((ok, fail) => Get<PlayerManager>().SyncProfile(Settings.Profile, ok, () => fail(null))); }

        // The app quits (settings persisted, connection closed) and starts again.
        static void Restart()
        {
            // Quit persists settings and closes the connection. Frame lets that run, and the
            // resets make the next Get build a new client from the saved settings.
            Application.Quit();
            Engine.Frame();
            Engine.Reset();
            DependencyInjector.components.Clear();
            bool? skipped = null;
            Get<PlayerManager>().LoginCurrentProfile(s => skipped = s, () => Assert.Fail("login"));
            // True means the saved session was reused instead of logging in again.
            Assert.AreEqual(true, skipped); // the saved session is still good for the client
        }

        [Test]
        public void SecureSessionResumesAndLogsInAgainWhenLost()
        {
            var profile = Register(); // RSA hello, then signed, encrypted frames
            // Registering leaves exactly one session on the server.
            var session = server.State.Sessions.Values.Single();
            Assert.AreEqual(profile.Id, session.User.Id);

            // the saved session is resumed on a new connection
            Restart();
            int sequence = session.Sequence;
            Assert.IsNull(Sync());
            // Resuming keeps the same server session: its sequence grows by one for the single
            // call, and no second session is opened.
            Assert.AreEqual(sequence + 1, session.Sequence);
            Assert.AreEqual(1, server.State.Sessions.Count);

            // expired on the client: logs in again with the saved credentials before the call
            typeof(Client.State).GetProperty("TimeSessionLastUsed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Settings.ClientState, (DateTime?)DateTime.Now.AddHours(-1));
            Assert.IsNull(Sync());
            // The fresh login opens a second session, and the old one stays on the server.
            Assert.AreEqual(2, server.State.Sessions.Count);

            // forgotten by the server, time after time: session not found on resume, the client logs in again and repeats the call
            for (int i = 0; i < 40; i++)
            {
                server.State.Sessions.Clear();
                Restart();
                Assert.IsNull(Sync(), "login " + i);
                // Sessions are cleared each round, so exactly one session means one login per
                // round.
                Assert.AreEqual(1, server.State.Sessions.Count);
            }
            Assert.IsTrue(Client.SessionActive);
        }

        [Test]
        public void RegisterLogInAndRecoverPassword()
        {
            var profile = Register();
            var players = Get<PlayerManager>();
            // A null old password sets the first password.
            Assert.IsNull(Call((ok, fail) => players.ChangePassword("secret1", null, ok, () => fail(null))));
            Client.Logout();
            bool? skipped = null;
            players.LoginCurrentProfile(s => skipped = s, () => Assert.Fail("login by id"));
            Run(() => skipped != null, "login by id");
            // False: after Logout there is no session to reuse, so the client logs in by id.
            Assert.AreEqual(false, skipped);
            Assert.IsNull(Call((ok, fail) => players.Login(profile.Username, "secret1", ok, () => fail(null))));
            // Set directly on the server's copy so the login by e-mail has an address to match.
            User(profile).Profile.Email = "me@example.com";
            Assert.IsNull(Call((ok, fail) => players.Login("me@example.com", "secret1", ok, () => fail(null))));
            Assert.AreEqual(profile.Id, Settings.Profile.Id);

            // refused: wrong password, unknown name, a Facebook token; the sign-in stand-in has nobody signed in
            Assert.AreEqual(ResponseError.AUTHENTICATION_ERROR, Code(Call((ok, fail) => Client.Login(profile.Username, Password.HashPassword("wrong"), (id, hash) => ok(), fail))));
            Assert.AreEqual(ResponseError.USERNAME_UNKNOWN, Code(Call((ok, fail) => Client.Login("nobody", Password.HashPassword("secret1"), (id, hash) => ok(), fail))));
            Assert.AreEqual(ResponseError.AUTHENTICATION_ERROR, Code(Call((ok, fail) => Client.FacebookLogin("token", (id, hash) => ok(), fail))));
            // The Facebook client fails with its own exception type, not a server error code.
            Assert.IsInstanceOf<FacebookException>(Call((ok, fail) => Get<FacebookClient>().Login((token, id) => ok(), fail)));

            bool? sent = null;
            players.PassRecovery("me@example.com", s => sent = s);
            Run(() => sent != null, "recovery");
            // PassRecovery reports true for a known e-mail and false for an unknown name.
            Assert.IsTrue(sent.Value);
            sent = null;
            players.PassRecovery("nobody", s => sent = s);
            Run(() => sent != null, "recovery");
            Assert.IsFalse(sent.Value);
        }

        [Test]
        public void SyncFillsSettingsProfileAndEvents()
        {
            var profile = Register();
            var state = server.State;
            Assert.AreEqual(state.Config.SessionExpirationTimeInSeconds, Settings.Config.SessionExpirationTimeInSeconds);
            // Compared in order: the client keeps the server's car order.
            CollectionAssert.AreEqual(state.Cars.Items.Select(c => c.Model), Settings.Cars.Select(c => c.ModelName));
            Assert.AreEqual(1, Settings.Bundles.Version);
            Assert.AreEqual(5000, Settings.GetPrice(1).Amount);
            Assert.AreEqual(state.Pricelist.Version, Settings.PricelistVersion);
            Assert.AreEqual("premium_550", Settings.PurchaseProducts.Products[1].ProductId);
            Assert.AreEqual(10000, profile.Funds);
            Assert.AreEqual(64, profile.MailHeaderLimit);
            var car = profile.PlayerCars.CurrentCar;
            Assert.AreEqual(User(profile).Profile.LastUsedPlayerCarId, car.Id);

            Assert.IsNull(Call((ok, fail) => Get<GameEventManager>().LoadEvents(car, ok)));
            // A new player's car gets three events from the test server, at sync version 1.
            Assert.AreEqual(3, car.Events.Count);
            Assert.AreEqual(1, car.ChallengeEventSyncVersion);
        }

        [Test]
        public void SyncedConfigsAchievementLevelUnlockForbidsTheCar()
        {
            Register();
            var car = Settings.Cars.First(c => c.Id == 3);
            var shop = Get<PurchaseManager>();
            Assert.IsFalse(shop.IsPurchaseForbiddenByAchievementLevel(car));
            // Index 1 is level 2. The change takes effect on the client only after a sync.
            server.State.Config.AchievementLevels[1].UnlockCars = new Thrift.Collections.THashSet<int> { car.Id }; // level 2 unlocks car 3
            Assert.IsNull(Sync());
            Assert.IsTrue(shop.IsPurchaseForbiddenByAchievementLevel(car));
        }

        [Test]
        public void ProfileEditsReachTheServer()
        {
            // The mail servers must be up before ChangeEmail checks the address.
            StartMailServers("me@example.com");
            var profile = Register();
            var user = User(profile).Profile;
            var players = Get<PlayerManager>();
            Assert.IsNull(Call((ok, fail) => players.ChangeUsername("Speedy", ok, () => fail(null))));
            Assert.AreEqual("Speedy", user.Username);
            // The local profile table is keyed by username, so a rename moves the entry to the new
            // name.
            Assert.AreEqual(profile, Settings.Profiles["Speedy"]);

            // the e-mail is checked first: MX from the DNS server, then RCPT TO on the SMTP server
            Assert.IsNull(Call((ok, fail) => players.ChangeEmail("me@example.com", true, ok, () => fail(null))));
            Assert.AreEqual("me@example.com", user.Email);
            Assert.IsTrue(user.SubscribedToMarketingBullshit);
            // An address the SMTP server does not accept is refused, and the stored e-mail is
            // kept.
            Assert.AreEqual(ResponseError.UPDATE_PROFILE_EMAIL_INVALID,
                Code(Call((ok, fail) => Client.UpdateProfile(new UpdateProfileRequest { Email = "ghost@example.com" }, r => ok(), fail))));
            Assert.AreEqual("me@example.com", user.Email);

            Assert.IsNull(Call((ok, fail) => players.ChangePassword("secret1", null, ok, () => fail(null))));
            Assert.IsTrue(user.PasswordSet);
            // Once a password is set, changing it needs the right old hash.
            Assert.AreEqual(ResponseError.AUTHENTICATION_ERROR, Code(Call((ok, fail) => Client.UpdateProfile(
                new UpdateProfileRequest { NewPasswordHash = Password.HashPassword("secret2"), OldPasswordHash = Password.HashPassword("wrong") }, r => ok(), fail))));
            Assert.IsNull(Call((ok, fail) => players.ChangePassword("secret2", "secret1", ok, () => fail(null))));
            CollectionAssert.AreEqual(server.State.Users[profile.Id].PasswordHash, profile.PasswordHash);

            Assert.IsNull(Call((ok, fail) => players.SetClan(7, ok)));
            Assert.AreEqual(7, user.Clan);
            Assert.IsNull(Call((ok, fail) => players.ChangeSubscription(false, ok, () => fail(null))));
            Assert.IsFalse(user.SubscribedToMarketingBullshit);
            // The client ends at the same profile version as the server after all the edits.
            Assert.AreEqual(user.Version, profile.Version);
        }

        [Test]
        public void CarCrewAndStoreCallsChangeTheServerState()
        {
            var profile = Register();
            var user = User(profile);
            Assert.IsNull(Call((ok, fail) => Client.Purchase(new List<GooglePurchase> { new GooglePurchase { OrderId = "g1", ProductIdentifier = "premium_100" } }, ids => { CollectionAssert.AreEqual(new[] { "g1" }, ids); ok(); }, fail)));
            Assert.IsNull(Call((ok, fail) => Client.Purchase(new List<StoreKitTransaction> { new StoreKitTransaction { TransactionIdentifier = "t1", ProductIdentifier = "premium_550", Quantity = 1 } }, ids => { CollectionAssert.AreEqual(new[] { "t1" }, ids); ok(); }, fail)));
            // The two store purchases credit 700 premium in total on the test server.
            Assert.AreEqual(700, profile.PremiumFunds);

            // the shop buys a car; it is renamed, painted, upgraded and tuned
            PlayerCar car = null;
            var stock = Settings.Cars[1];
            Assert.IsNull(Call((ok, fail) => Get<PurchaseManager>().PurchaseCar(stock, "Second", Settings.GetPurchasePrice(stock), c => { car = c; ok(); }, () => fail(null))));
            Assert.AreEqual("Second", car.Name);
            // Made current because RenameCar acts on the current car.
            profile.PlayerCars.CurrentCar = car;
            Assert.IsNull(Call((ok, fail) => Get<PurchaseManager>().RenameCar("Renamed", ok, () => fail(null))));
            Assert.IsNull(Call((ok, fail) => Client.Customize(car, new Customization { StockPaintId = 2 }, Settings.GetPrice(100), ok, fail)));
            Assert.IsNull(Call((ok, fail) => Client.Upgrade(new Upgrade(car, UpgradeCategory.ENGINE, UpgradeUnit.UNIT_1, (short)4096), new Price { Amount = 1000 }, ok, fail)));
            Assert.IsNull(Call((ok, fail) => Client.GearboxTune(car, null, new GearboxTuning { FinalDrive = 3700, Gears = new List<int> { 3000, 2000, 1400, 1100, 900 } }, 7100, ok, fail)));
            var serverCar = user.Cars.Items.Single(c => c.Id == car.Id);
            Assert.AreEqual("Renamed", serverCar.Name);
            Assert.AreEqual("Renamed", car.Name);
            Assert.AreEqual(2, serverCar.Customization.StockPaintId);
            Assert.IsTrue(serverCar.ActiveUpgrades[UpgradeCategory.ENGINE].ContainsKey(UpgradeUnit.UNIT_1));
            Assert.AreEqual(3700, serverCar.ActiveTuning.FinalDrive);

            // crew members, a video offer, engine repair, class transition
            var crew = Get<CrewManager>();
            Assert.IsNull(Call((ok, fail) => crew.UseCrewDriver(profile, new Price { PremiumAmount = 3 }, ok)));
            Assert.IsNull(Call((ok, fail) => crew.UseCrewManager(profile, Settings.GetPrice(network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID), network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID, ok)));
            // The ten-races price id gives the manager exactly ten races.
            Assert.AreEqual(10, profile.ManagerRacesCount);
            Assert.IsNull(Call((ok, fail) => crew.UseCrewPromoter(profile, car, new Price { PremiumAmount = 3 }, EventType.TRAINING, ok, () => fail(null))));
            Assert.AreEqual(4, car.Events.Count);
            Assert.AreNotEqual(0, user.Profile.Crew[CrewSpeciality.RACER].LastUseTime);
            Assert.IsNull(Call((ok, fail) => Client.VideoOffer(CrewSpeciality.RACER, ok, fail)));
            // VideoOffer resets the racer's last use time to zero on the server.
            Assert.AreEqual(0, user.Profile.Crew[CrewSpeciality.RACER].LastUseTime);
            serverCar.EngineBlown = true;
            Assert.IsNull(Call((ok, fail) => crew.RepairEngine(profile, car, new Price { Amount = 100 }, ok)));
            Assert.IsFalse(serverCar.EngineBlown);
            Assert.IsNull(Call((ok, fail) => crew.Transition(car, new Price { Amount = 100 }, ok, () => fail(null))));
            // Transition moves the car to stock car 3 on both sides.
            Assert.AreEqual(3, serverCar.CarId);
            Assert.AreEqual(3, car.StockCar.Id);

            // inventory: slots bought (a pending item moves in), an item sold
            user.Profile.InventoryItems.Add(new InventoryItem { Id = 77, Consumable = Consumable.NITROUS_KIT, Amount = 2 });
            user.Profile.PendingInventoryItems.Add(new InventoryItem { Id = 78, Consumable = Consumable.TIRE_PREP, Amount = 1 });
            // Buying a slot moves pending item 78 into the inventory.
            Assert.IsNull(Call((ok, fail) => Client.PurchaseSlots(1, Settings.GetPrice(network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID), new List<int> { 78 }, ok, fail)));
            Assert.IsNull(Call((ok, fail) => Client.SellItems(new List<InventoryItem> { new InventoryItem { Id = 77, Amount = 2 } }, new Price { Amount = 200 }, ok, fail)));
            // Item 77 is sold and 78 moved in, which leaves only 78.
            CollectionAssert.AreEqual(new[] { 78 }, profile.InventoryItems.Select(i => i.Id));
            Assert.AreEqual(1, user.Profile.InventoryPurchasedSlots);

            // Funds: 10000 - 5000 - 500 - 1000 - 100 - 100 + 200 = 3500.
            Assert.AreEqual(10000 - 5000 - 500 - 1000 - 100 - 100 + 200, profile.Funds);
            // Premium: 700 - 3 - 10 - 3 - 15 = 669.
            Assert.AreEqual(700 - 3 - 10 - 3 - 15, profile.PremiumFunds);
            Assert.AreEqual(user.Profile.Funds, profile.Funds);
        }

        [Test]
        public void RaceStandingsAndMail()
        {
            var profile = Register();
            var car = profile.PlayerCars.CurrentCar;
            var events = Get<GameEventManager>();
            Assert.IsNull(Call((ok, fail) => events.LoadEvents(car, ok)));
            events.CurrentEvent = car.Events.First(e => e.Type == EventType.TRAINING);
            RacePrepareResponse prepared = null;
            events.PrepareRace(car, r => prepared = r);
            Run(() => prepared != null, "prepare");
            GameEventManager.RaceStartContext started = null;
            events.StartRace(car, c => started = c, () => Assert.Fail("start"));
            Run(() => started != null, "start");
            Assert.AreEqual("Rival", started.Game.Opponent.Name);
            RaceAwards awards = null;
            events.EndRace(car, new RaceDetails { Distance = Distance.DISTANCE_1_4, RaceTime = 12000, TopSpeed = 200000 }, (a, manager) => awards = a, () => Assert.Fail("end"));
            Run(() => awards != null, "end");
            Assert.AreEqual(prepared.FinalFundsAwardOnWin, awards.Funds);
            // The win award is added to the starting 10000.
            Assert.AreEqual(10000 + awards.Funds, profile.Funds);
            Assert.AreEqual(1, User(profile).Cars.Items.Single(c => c.Id == car.Id).TotalRaces);

            LeaderboardResponse board = null;
            Assert.IsNull(Call((ok, fail) => Client.GetLeaderboard(null, Distance.DISTANCE_1_4, new CarClassTierKey { CarClass = CarClass.COMPACT_SPORTS, Tier = Tier.STREET }, null, r => { board = r; ok(); }, fail)));
            // The race time of 12000 ms becomes the player's leaderboard entry.
            Assert.AreEqual(12000, board.PlayerEntry.TimeInMillis);
            Assert.AreEqual(profile.Username, board.Leaderboard.Single().Name);

            Assert.IsNull(Call((ok, fail) => Get<PlayerManager>().SetClan(5, ok)));
            ClanRaceStats stats = null;
            Assert.IsNull(Call((ok, fail) => Client.GetClanStats(events.CurrentEvent.Id, s => { stats = s; ok(); }, fail)));
            Assert.AreEqual(5, stats.ClanStats.Single().ClanId);

            var mails = Get<MailsController>();
            Assert.IsNull(Call((ok, fail) => mails.SendMail(profile.Id, "Hi", "See you at the strip", true, ok)));
            // CheckInbox takes no callback, so Run polls the inbox count instead.
            mails.CheckInbox();
            Run(() => profile.Mail.CountInbox() == 1, "inbox");
            Assert.IsNull(Call((ok, fail) => mails.SyncOutbox(ok)));
            Assert.AreEqual(1, profile.Mail.CountOutbox());
        }

        [Test]
        public void ServerErrorsAndNoServer()
        {
            Register();
            var stock = Settings.Cars[2];
            var error = Call((ok, fail) => Client.PurchaseCar(Settings.GetPurchasePrice(stock), stock.Id, null, c => ok(), fail));
            // This stock car costs more than a new player's funds.
            Assert.AreEqual(ResponseError.PURCHASE_NOT_ENOUGH_FUNDS, Code(error));

            server.Stop(); // nothing listens on the port any more
            var refused = Call((ok, fail) => Client.Sync(new SyncRequest(), r => ok(), fail));
            // Which of these types is thrown depends on where the broken connection is noticed.
            Assert.That(refused, Is.InstanceOf<SocketException>().Or.InstanceOf<IOException>().Or.InstanceOf<TTransportException>());
            Assert.IsNotNull(Sync()); // the game's caller: ErrorHandler puts up the network error popup once the prefabs are loaded
            // A non-null field means the error popup is waiting for the prefabs.
            Assert.IsNotNull(typeof(Initializer).GetField("onPrefabsInstantiated", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }
}
