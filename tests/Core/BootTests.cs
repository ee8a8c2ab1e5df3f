using EVTELIX;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Core
{
    [TestFixture]
    public class BootTests : CoreFixture
    {
        /// <summary>
        /// Offline boot: the main menu opens with the offline profile, and the shipped start bundle
        /// is both registered in the settings and present as a file.
        /// </summary>
        [Test]
        public void OfflineReachesTheMainMenuWithTheOfflineProfile()
        {
            Boot(false, "Screen-MainMenu");
            Assert.AreEqual("OfflinePlayer", Settings.Profile.Username);
            Assert.IsTrue(Settings.Bundles.ContainsBundle("UIAssetBundleStart"), "the shipped bundles are unpacked");
            Assert.IsTrue(System.IO.File.Exists(EVTELIX.Bundles.Path + "/UIAssetBundleStart"));
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void OnlineNewPlayerRegistersAndStoredProfileLogsInAndSyncs()
        {
            var start = Boot(true, "Screen-Start");
            Kit.Press(start.transform.Find("Button-NewPlayer").gameObject);
            // Registering a new player ends on the map scene.
            Run(() => Application.loadedLevelName == "Map", "map");
            var profile = Settings.Profile;
            Assert.AreEqual(User(profile).Profile.Username, profile.Username);
            CollectionAssert.IsEmpty(Engine.Exceptions);

            // Quitting saves the settings; the next run loads the profile, logs in with it, syncs and opens the main menu.
            Application.Quit();
            // One frame lets the quit take effect. Then the engine and the injected components are
            // cleared, so the second Boot starts with none left from the first run.
            Engine.Frame();
            Engine.Reset();
            DependencyInjector.components.Clear();
            Boot(true, "Screen-MainMenu");
            Assert.AreEqual(profile.Id, Settings.Profile.Id);
            CollectionAssert.IsEmpty(Engine.Exceptions);

            // Two stored profiles whose logins both fail: each is tried once, then the start screen asks for a player.
            Settings.Profile.PasswordHash = new byte[20];
            // Its Id differs from the registered profile's, so the two stored profiles count as
            // distinct.
            Settings.Profile = new Profile(Settings) { Id = profile.Id + 1, Username = "Other", PasswordHash = new byte[20] };
            Application.Quit();
            Engine.Frame();
            Engine.Reset();
            DependencyInjector.components.Clear();
            Boot(true, "Screen-Start");
            // Once both logins fail, no profile stays selected.
            Assert.IsNull(Settings.Profile);
        }
    }
}
