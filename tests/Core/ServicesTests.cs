using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Core
{
    [TestFixture]
    public class ServicesTests : CoreFixture
    {
        [Test]
        public void OfflineCrewPromotesRepairsAndDrives()
        {
            Offline();
            var profile = Settings.Profile;
            var car = profile.PlayerCars.CurrentCar;
            var crew = Get<CrewManager>();
            int events = car.Events.Count;
            bool done = false;
            // Offline, the promoter completes at once and adds exactly one event of the requested
            // type.
            crew.UseCrewPromoter(profile, car, new Price(), EventType.BATTLE, () => done = true, () => Assert.Fail("promoter failed"));
            Assert.IsTrue(done);
            Assert.AreEqual(events + 1, car.Events.Count);
            Assert.AreEqual(EventType.BATTLE, car.Events.Last().Type);

            // Set by hand so the repair has a blown engine to clear.
            car.EngineBlown = true;
            crew.RepairEngine(profile, car, new Price(), () => { });
            Assert.IsFalse(car.EngineBlown);

            var racer = profile.GetCrewMember(CrewSpeciality.RACER);
            // Zeroed so any use must write a positive time.
            racer.LastUseTime = 0;
            crew.UseCrewDriver(profile, new Price(), () => { });
            Assert.Greater(racer.LastUseTime, 0);
        }

        // Crew times in the player's time zone (Tokyo here): a crew member just used sleeps for its cooldown, online and offline.
        [Test]
        public void CrewJustUsedSleepsOutsideUtc()
        {
            // The old value is kept for the finally block. ClearCachedData makes .NET read the
            // local zone again; without it the cached zone would stay in force.
            string tz = System.Environment.GetEnvironmentVariable("TZ");
            System.Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            System.TimeZoneInfo.ClearCachedData();
            try
            {
                bool used = false;
                Get<CrewManager>().UseCrewDriver(Register(), new Price(), () => used = true);
                Run(() => used, "driver");
                // A zone ahead of UTC makes any mismatch between the stored use time and server
                // time show up here as not sleeping.
                Assert.IsTrue(Settings.Profile.GetCrewMember(CrewSpeciality.RACER).IsSleeping(Settings.CurrentServerTime), "online");
                Offline();
                Get<CrewManager>().UseCrewDriver(Settings.Profile, new Price(), () => { });
                Assert.IsTrue(Settings.Profile.GetCrewMember(CrewSpeciality.RACER).IsSleeping(Settings.CurrentServerTime), "offline");
            }
            finally
            {
                // Restored even when an assert fails, so later tests see the process's own zone. A
                // null value removes the variable again.
                System.Environment.SetEnvironmentVariable("TZ", tz);
                System.TimeZoneInfo.ClearCachedData();
            }
        }

        [Test]
        public void EventsLoadOfflineAndSyncWithTheServer()
        {
            Offline();
            var offlineCar = Settings.Profile.PlayerCars.CurrentCar;
            bool loaded = false;
            Get<GameEventManager>().LoadEvents(offlineCar, () => loaded = true);
            Assert.IsTrue(loaded);
            // Offline cars hold exactly one event of every EventType.
            CollectionAssert.AreEquivalent(System.Enum.GetValues(typeof(EventType)), offlineCar.Events.Select(e => e.Type).ToList());

            // Engine and injector are reset so the next Get builds the online managers rather than
            // the offline ones.
            Engine.Reset();
            DependencyInjector.components.Clear();
            var car = Register().PlayerCars.CurrentCar;
            // Emptied so a non-empty list afterwards can only come from the sync.
            car.Events = new System.Collections.Generic.List<GameEvent>();
            loaded = false;
            Get<GameEventManager>().LoadEvents(car, () => loaded = true);
            Run(() => loaded, "events sync");
            CollectionAssert.IsNotEmpty(car.Events);
            Assert.IsNotNull(car.LastEventsSync);
        }

        [Test]
        public void MailIsSentSyncedIntoTheLocalInboxAndDeleted()
        {
            var profile = Register();
            var mails = Get<MailsController>();
            bool sent = false, synced = false, deleted = false;
            mails.SendMail(profile.Id, "Hello", "Race me", true, () => sent = true);
            Run(() => sent, "send");
            mails.SyncInbox(() => synced = true);
            Run(() => synced, "sync");
            // Single: the mail sent to the player themself is the only inbox mail.
            var mail = profile.Mail.GetInboxMails().Single();
            Assert.AreEqual("Hello", mail.Header);
            mails.DeleteInboxMail(mail, () => deleted = true);
            Run(() => deleted, "delete");
            Assert.IsEmpty(profile.Mail.GetInboxMails());
        }
    }
}
