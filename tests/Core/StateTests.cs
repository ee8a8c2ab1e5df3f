using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;

namespace Tests.Core
{
    [TestFixture]
    public class StateTests : CoreFixture
    {
        [Test]
        public void SettingsPersistEncryptedAndLoadBackFromTheFileOrItsBackup()
        {
            var profile = Register();
            // Persisted twice so that the second write leaves a backup of the first.
            Settings.Persist();
            Settings.Persist();
            string file = Path.Combine(folder, "settings");
            Assert.IsTrue(File.Exists(file + ".backup"));
            // The username must not appear as plain UTF-8 anywhere in the file.
            StringAssert.DoesNotContain(profile.Username, Encoding.UTF8.GetString(File.ReadAllBytes(file)));

            var loaded = Settings.Load();
            Assert.AreEqual(profile.Id, loaded.Profile.Id);
            Assert.AreEqual(profile.Username, loaded.Profile.Username);
            CollectionAssert.AreEqual(profile.PasswordHash, loaded.Profile.PasswordHash);
            Assert.AreEqual(profile.PlayerCars.CurrentCar.Name, loaded.Profile.PlayerCars.CurrentCar.Name);
            Assert.AreEqual(Settings.ClientState.SessionId, loaded.ClientState.SessionId);
            Assert.AreEqual(Settings.Config.InventorySlots, loaded.Config.InventorySlots);
            // Compared as sets: the order of the cars may differ after loading.
            CollectionAssert.AreEquivalent(Settings.Cars.Select(c => c.Id), loaded.Cars.Select(c => c.Id));

            // The file is overwritten with bytes that do not read as settings, so Load has to fall
            // back to the backup.
            File.WriteAllBytes(file, new byte[40]);
            Assert.AreEqual(profile.Id, Settings.Load().Profile.Id, "the backup answers for a broken file");
        }

        [Test]
        public void OfflineModeGivesTheOfflineProfileWithEverythingUnlocked()
        {
            Offline();
            var profile = Settings.Profile;
            Assert.IsInstanceOf<OfflineSettings>(Settings);
            Assert.IsInstanceOf<OfflineClient>(Client);
            Assert.AreEqual("OfflinePlayer", profile.Username);
            // One owned car for each stock car with an asset name.
            Assert.AreEqual(Settings.Cars.Count(c => c.AssetName != null), profile.PlayerCars.Count());
            Assert.IsNotEmpty(profile.InventoryItems);
            // The loop has no assert of its own: CalculateInfluence must simply not throw for any
            // blueprint.
            foreach (var b in profile.InventoryItems.Where(i => i.UpgradeBlueprint != null).Select(i => i.UpgradeBlueprint)) // each blueprint fits its car's upgrade, as the upgrades screen shows it
                EVTELIX.Upgrades.CalculateInfluence(new EVTELIX.Upgrades.UpgradeInfluence(), Settings.Cars[b.CarId].Upgrades, b.Category, UpgradeUnit.UNIT_1, b.Schema);
            Assert.AreEqual(4, profile.Achievements.Count);
            Assert.AreEqual(4, profile.Crew.Count);
            Assert.IsTrue(profile.Crew.Values.All(profile.Locks.IsCrewMemberUnlocked));
            Assert.IsTrue(System.Enum.GetValues(typeof(UnlockableContent)).Cast<UnlockableContent>().All(profile.Locks.IsUnlocked));
            Assert.IsTrue(Settings.Cars.All(profile.Locks.IsUnlocked));
            // Persist writes nothing offline, so no settings file appears in the folder.
            Settings.Persist();
            Assert.IsFalse(File.Exists(Path.Combine(folder, "settings")), "offline settings are not saved");
        }

        [Test]
        public void LicencesGateCarsCrewAndTheBundlesToDownload()
        {
            Boot(false, "Screen-MainMenu");
            // Each UnlockableContent value is a bit index. CopyTo packs 64 bits into 8 bytes,
            // least significant bit first; index 10, for example, lands in byte 1 at bit 2.
            var bits = new BitArray(64);
            bits[(int)UnlockableContent.CAR_CLASS_S_COMPACT_SPORTS] = true;
            bits[(int)UnlockableContent.CREW_MECHANIC] = true;
            var bytes = new byte[8];
            bits.CopyTo(bytes, 0);
            var locks = new Locks(bytes, Settings);
            var car = Settings.Cars.First(c => c.AssetName == "alfa_gt_v6");

            Assert.IsTrue(locks.IsUnlocked(car));
            // Only the S class compact sports licence is set, so a street supercar stays locked.
            Assert.IsFalse(locks.IsUnlocked(Tier.STREET, CarClass.SUPERCAR));
            Assert.IsTrue(locks.IsCrewMemberUnlocked(Settings.Profile.GetCrewMember(CrewSpeciality.MECHANIC)));
            // Only the mechanic licence is set, so the racer stays locked.
            Assert.IsFalse(locks.IsCrewMemberUnlocked(Settings.Profile.GetCrewMember(CrewSpeciality.RACER)));
            CollectionAssert.Contains(locks.UnlockedBundles.Select(b => b.Name).ToList(), "alfa_gt_v6-race");

            // With no licence bit set, the car and its race bundle are locked, but the shared UI
            // bundle is still listed.
            var none = new Locks(new byte[8], Settings);
            Assert.IsFalse(none.IsUnlocked(car));
            CollectionAssert.DoesNotContain(none.UnlockedBundles.Select(b => b.Name).ToList(), "alfa_gt_v6-race");
            CollectionAssert.Contains(none.UnlockedBundles.Select(b => b.Name).ToList(), "UIAssetBundleShared");
        }
    }
}
