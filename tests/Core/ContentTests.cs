using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.Network;
using Tests.UI;
using UnityEngine;

namespace Tests.Core
{
    // Content the server lists beside the shipped bundles: downloaded over HTTP from the config's endpoints, then loaded.
    [TestFixture]
    public class ContentTests : CoreFixture
    {
        [Test]
        public void UpdatesDownloadAfterConfirmingRetryFailOverAndLoad()
        {
            // The server lists a newer Brands bundle than the one shipped; its file is on the low-priority mirror only.
            var bytes = Enumerable.Range(0, 100000).Select(i => (byte)i).ToArray();
            var files = new Dictionary<string, byte[]> { ["Brands-2-00000001-standalone.bytes"] = bytes };
            // Both endpoints start down; only the mirror is brought back later.
            var primary = new Endpoint(files, true);
            var mirror = new Endpoint(files, true);
            // The finally stops both endpoints even when an assertion fails.
            try
            {
                var config = server.State.Config.ResourceDownload;
                config.Endpoints.Clear(); // not the stand-in's own, which is up
                // Two tries per endpoint and no wait before failover. The first attempt makes 2
                // primary plus 2 mirror requests. The retry makes 2 more to the primary and 1
                // successful one to the mirror, giving 4 and 3.
                config.RetriesPerEndpoint = 2;
                config.RetriesBeforeFailoverToLowPriorityEndpoints = 0;
                // The higher Priority is tried first, so this endpoint gets the first tries in
                // each round.
                config.Endpoints.Add(new ResourceDownloadEndpoint { Url = primary.Url, Priority = 2 });
                config.Endpoints.Add(new ResourceDownloadEndpoint { Url = mirror.Url, Priority = 1 });
                // Timestamp 2 is newer than the shipped Brands bundle, and Size is the served
                // file's length.
                server.State.Bundles.Add(new Bundle { Name = "Brands", Timestamp = 2, Size = bytes.Length });
                var logo = Engine.NewPrefab("logo_new");
                // Keys have the form bundle/asset. The loaded Brands bundle must return this
                // object for "logo_new".
                Resources.Assets["Brands/logo_new"] = logo;

                // Registering syncs the list; the popup asks before downloading.
                var start = Boot(true, "Screen-Start");
                Kit.Press(start.transform.Find("Button-NewPlayer").gameObject);
                Run(() => Screen("Popup-DownloadUpdates") != null && Screen("Popup-DownloadUpdates").visible, "download popup");
                var brands = Settings.Bundles["Brands"];
                Assert.AreEqual(2, brands.Timestamp);
                Assert.IsFalse(brands.IsDownloadedLatest);
                StringAssert.Contains("New content is available", Screen("Popup-DownloadUpdates").GetComponent<DownloadBundlesPopup>().label.text);

                // Both endpoints down: each is tried twice, then the download fails with the network error popup.
                Kit.Press(Screen("Popup-DownloadUpdates").transform.Find("Button-Download").gameObject);
                Run(() => Screen("Popup-NetworkError") != null && Screen("Popup-NetworkError").visible, "network error");
                Assert.AreEqual(2, primary.Requests);
                Assert.AreEqual(2, mirror.Requests);

                // The mirror is back: "try again" downloads from it after the primary's two tries, then the scene reloads.
                mirror.Down = false;
                Kit.Press(Screen("Popup-NetworkError").transform.Find("Button-TryAgain").gameObject);
                Run(() => Settings.Bundles["Brands"].IsDownloadedLatest, "downloaded");
                Assert.AreEqual(4, primary.Requests);
                Assert.AreEqual(3, mirror.Requests);
                // brands was read before the download, and its Path still names the downloaded
                // file.
                CollectionAssert.AreEqual(bytes, File.ReadAllBytes(brands.Path));
                Run(() => Screen("Popup-DownloadUpdates") == null && UIScreenStaticManager.GetLoadingScreen() != null && Get<UIAssetManager>().IsPreloaded(), "reloaded");

                AssetBundle loaded = null;
                Get<BundleManager>().LoadBundle("Brands", b => loaded = b);
                Run(() => loaded != null, "bundle load");
                Assert.AreSame(logo, loaded.Load("logo_new"));
                CollectionAssert.IsEmpty(Engine.Exceptions);
            }
            finally
            {
                primary.Stop();
                mirror.Stop();
            }
        }

        // The server unlocks a car class whose car's bundles this device lacks: the next sync offers them, Download fetches
        // them from the stand-in's endpoint listed in the config, then the scene is loaded again.
        [Test]
        public void UnlockedCarsBundlesDownloadFromTheServersEndpoint()
        {
            server.State.NewPlayerUnlocks = new GameServer.State().NewPlayerUnlocks;
            var names = new[] { "-garage", "-race", "-shared" }.Select(x => "mustang_gt" + x).ToArray();
            // The device now lacks all three bundles of that car.
            foreach (var n in names) File.Delete(EVTELIX.Bundles.Path + "/" + n);
            Boot(true, "Screen-Start");
            var user = User(Register());
            Assert.IsNull(Screen("Popup-DownloadUpdates"), "the muscle cars are locked");

            // Sets the content's bit in the unlock byte array. The byte is value / 8 and the bit
            // is value % 8; for a value of 13 that is byte 1, mask 0x20. % binds tighter than <<.
            user.Profile.UnlockedContent[(int)UnlockableContent.CAR_CLASS_S_MODERN_MUSCLE / 8] |= (byte)(1 << (int)UnlockableContent.CAR_CLASS_S_MODERN_MUSCLE % 8);
            GameServer.State.Touch(user);
            // The done callback must not run, because the sync has to stop at the download offer.
            Get<PlayerManager>().SyncProfile(Settings.Profile, () => Assert.Fail("no download offered"));
            Run(() => Screen("Popup-DownloadUpdates") != null && Screen("Popup-DownloadUpdates").visible, "download popup");
            Kit.Press(Screen("Popup-DownloadUpdates").transform.Find("Button-Download").gameObject);
            Run(() => names.All(n => Settings.Bundles[n].IsDownloadedLatest), "downloaded");
            Assert.AreEqual(100000, new FileInfo(Settings.Bundles["mustang_gt-race"].Path).Length);
            Run(() => Screen("Popup-DownloadUpdates") == null && UIScreenStaticManager.GetLoadingScreen() != null && Get<UIAssetManager>().IsPreloaded(), "reloaded");
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void DecalPacksLoadIconsAndDecalsIntoTheLibrarysCaches()
        {
            // A downloaded pack "street": its description, icons and decals bundles, listed by the server, files in place.
            foreach (var name in new[] { "Decals_street_desc", "Decals_street_icons", "Decals_street_content" })
            {
                server.State.Bundles.Add(new Bundle { Name = name, Timestamp = 1, Size = 10 });
                // The folder is made first, because File.WriteAllBytes throws
                // DirectoryNotFoundException when it is missing.
                EVTELIX.Bundles.PrepareBundlesPathIfNotExists();
                File.WriteAllBytes(EVTELIX.Bundles.Path + "/" + name, new byte[10]);
                File.Delete(EVTELIX.Bundles.Path + "/" + name + ".download");
            }
            var pack = Engine.NewPrefab("street").AddComponent<DecalPackDesc>();
            // Three decals of 5000000 bytes each, so the 8 MB cache cannot keep all three.
            Kit.Set(pack, "_info", new[] { "flame", "star", "wave" }.Select(n => new DecalPackDesc.DecalInfo { name = n, sizeInMemory = 5000000 }).ToArray());
            Resources.Assets["Decals_street_desc/street"] = pack.gameObject;
            var icons = new Dictionary<string, Texture2D>();
            foreach (var n in pack.info.Select(i => i.name))
            {
                Resources.Assets["Decals_street_icons/" + n + "_icon"] = icons[n] = new Texture2D(2, 2) { name = n + "_icon" };
                Resources.Assets["Decals_street_content/" + n] = Engine.NewPrefab(n).AddComponent<Decal>().gameObject;
            }

            Boot(true, "Screen-Start");
            Register();
            Assert.IsTrue(Settings.Bundles["Decals_street_content"].IsDownloadedLatest);
            var library = Get<DecalLibrary>();
            library.ClearCache(true); // as after a download; the next scene's Initializer inits it again
            library.Init();
            // Ids have the form pack/decal, in the order of the pack's info.
            CollectionAssert.AreEqual(new[] { "street/flame", "street/star", "street/wave" }, library.getDecalPack("street").getDecalIdArray());

            Texture2D[] gotIcons = null;
            // Icons come back in the order requested, not the pack's order.
            library.requestIcons(new[] { "street/star", "street/flame" }, t => gotIcons = t);
            Run(() => gotIcons != null, "icons");
            CollectionAssert.AreEqual(new[] { icons["star"], icons["flame"] }, gotIcons);
            Assert.AreSame(icons["flame"], library.getIcon("street/flame"));

            // Decals are instances under the library's object; the cache keeps 8 MB, dropping the least recently used.
            Decal Request(string id)
            {
                Decal[] got = null;
                library.requestDecals(new[] { id }, d => got = d);
                Run(() => got != null, "decal " + id);
                return got[0];
            }
            var flame = Request("street/flame");
            Assert.AreEqual("DecalLibrary", flame.transform.parent.name);
            Assert.AreEqual("flame", flame.name);
            var star = Request("street/star");
            // Flame is looked up between the two requests, and the wave request then drops star
            // rather than flame.
            Assert.AreSame(flame, library.getDecal("street/flame"));
            Request("street/wave");
            Assert.IsNull(library.getDecal("street/star"));
            // Assert.IsNull only sees the reference, which stays non-null after destruction, so ==
            // is used instead.
            Assert.IsTrue(star == null, "the evicted decal is destroyed");
            // A cached decal is handed back as the same instance, not a new one.
            Assert.AreSame(flame, Request("street/flame"));

            // Clearing drops both the decals and the icons.
            library.ClearCache(false);
            Assert.IsNull(library.getDecal("street/flame"));
            Assert.IsNull(library.getIcon("street/flame"));
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
