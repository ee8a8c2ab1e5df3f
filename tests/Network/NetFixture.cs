using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using EVTELIX;
using EVTELIX.Network;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Network
{
    // Each test: a fresh engine, injector, persistent folder (Settings, PlayerPrefs) and a server stand-in on loopback,
    // the game's Client pointed at it through Options.Host as DependencyInjector builds it.
    public abstract class NetFixture
    {
        protected GameServer.Server server;
        protected string folder;

        [SetUp]
        public void StartServer()
        {
            // Reset before anything else, so statics left by an earlier test cannot reach this
            // one.
            Engine.Reset();
            DependencyInjector.components.Clear();
            folder = Path.Combine(Path.GetTempPath(), "nettest-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = folder;
            // Drops the name Settings cached from the previous test's folder.
            SetSettingsFile("");
            typeof(Initializer).GetField("prefabsLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false); // none in a fresh engine
            Serve(0);
            // Read after Serve, so the client reaches the server this test started.
            Options.Host = server.Host + ":" + server.Port;
            EVTELIX.Bundles.PrepareBundlesPathIfNotExists(); // the tests' players, behind the licences, have the cars' bundles downloaded
            // A zero-filled file of each listed bundle's size stands for a finished download.
            foreach (var b in server.State.Bundles) File.WriteAllBytes(EVTELIX.Bundles.Path + "/" + b.Name, new byte[b.Size]);
        }

        /// <summary>
        /// Replaces server only. Options.Host is not changed here, so after a restart the client
        /// follows only if the port is the same.
        /// </summary>
        protected void Serve(int port)
        {
            server = new GameServer.Server(port);
            server.State.NewPlayerUnlocks = System.Enum.GetValues<EVTELIX.Network.Thrift.Model.UnlockableContent>(); // the tests' players start behind the licences
            server.Start();
        }

        [TearDown]
        public void StopServer()
        {
            server.Stop();
            // The mail servers' closers run after the game server stops. They are then dropped, so
            // the next test does not run them again.
            stops();
            stops = () => { };
            // what the game keeps in statics for its one ErrorHandler and the start scene's prefabs
            typeof(ApplicationEventDispatcher).GetField("OnLogError", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(Initializer).GetField("onPrefabsInstantiated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Engine.Reset();
            DependencyInjector.components.Clear();
            SetSettingsFile("");
            Application.persistentDataPath = null;
            // A file still held open leaves the folder behind instead of failing the teardown.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        // Settings keeps its file name once read from persistentDataPath (fixed for a Unity run); each test has its own folder.
        static void SetSettingsFile(string name)
        {
            typeof(Settings).GetField("SettingsFile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, name);
        }

        protected static T Get<T>() { return DependencyInjector.Resolve<T>(); }

        protected static Client Client => Get<Client>();
        protected static Settings Settings => Get<Settings>();

        // A bundle downloaded (its file in the bundles folder, of the size it is listed with) holding the given assets.
        protected static void Bundle(string name, params (string name, UnityEngine.Object asset)[] assets)
        {
            Bundles.PrepareBundlesPathIfNotExists();
            // The file gets the size the bundle is listed with, or 0 bytes when it is not listed
            // yet.
            File.WriteAllBytes(Bundles.Path + "/" + name, new byte[Settings.Bundles[name]?.TotalSize ?? 0]);
            if (!Settings.Bundles.ContainsBundle(name)) Settings.Bundles.AddBundle(new Bundles.Bundle(name, 1, 0));
            // Assets are keyed "bundle/asset", as the game loads them.
            foreach (var a in assets) Resources.Assets[name + "/" + a.name] = a.asset;
        }

        // Runs frames until the condition holds; the network answers on worker threads, so a frame waits a millisecond.
        protected static void Run(Func<bool> done, string what)
        {
            // The sleep gives the worker threads time to deliver their answers between frames.
            Assert.IsTrue(Engine.RunUntil(() => { if (done()) return true; Thread.Sleep(1); return false; }, 10000), "timed out: " + what);
        }

        // Runs a client call to its end and returns the error it failed with (null when it succeeded).
        protected static Exception Call(Action<Action, Action<Exception>> call)
        {
            bool ended = false;
            Exception error = null;
            // A failure reported with null still counts as a failure, so a null result always
            // means success.
            call(() => ended = true, e => { error = e ?? new Exception("failed"); ended = true; });
            Run(() => ended, "call");
            return error;
        }

        // A new player, registered and synced by PlayerManager as the start screen does.
        protected EVTELIX.Profile Register()
        {
            bool ok = false;
            Get<PlayerManager>().RegisterPlayerAndLogin(() => ok = true, () => Assert.Fail("registration failed"));
            Run(() => ok, "register");
            return Settings.Profile;
        }

        protected GameServer.User User(EVTELIX.Profile profile) { return server.State.Users[profile.Id]; }

        // The e-mail check's servers on this machine: a DNS server answering every MX question with 127.0.0.1, and an SMTP
        // server there accepting RCPT TO for the given mailboxes only (550 for others). Util is pointed at both.
        protected void StartMailServers(params string[] mailboxes)
        {
            var dns = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            var smtp = new TcpListener(IPAddress.Loopback, 0);
            smtp.Start();
            // Registered before Util and the resolver are pointed here, so teardown puts them back
            // however the test ends.
            stops += () =>
            {
                dns.Close();
                smtp.Stop();
                Util.DnsServer = "8.8.8.8";
                Bdev.Net.Dns.Resolver.Port = 53;
                Util.SmtpPort = 25;
            };
            Util.DnsServer = "127.0.0.1";
            Bdev.Net.Dns.Resolver.Port = ((IPEndPoint)dns.Client.LocalEndPoint).Port;
            Util.SmtpPort = ((IPEndPoint)smtp.LocalEndpoint).Port;
            Background(() =>
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                var q = dns.Receive(ref from);
                // The reply keeps the query's first two bytes (its id) and its question past the
                // 12-byte header, so the resolver pairs it with its query.
                var answer = q.Take(2).Concat(new byte[] { 0x81, 0x80, 0, 1, 0, 1, 0, 0, 0, 0 }).Concat(q.Skip(12))
                    .Concat(new byte[] { 0xC0, 12, 0, 15, 0, 1, 0, 0, 0, 60, 0, 13, 0, 10, 3, (byte)'1', (byte)'2', (byte)'7', 1, (byte)'0', 1, (byte)'0', 1, (byte)'1', 0 }).ToArray();
                dns.Send(answer, answer.Length, from);
            });
            Background(() =>
            {
                using (var c = smtp.AcceptTcpClient())
                using (var stream = c.GetStream())
                {
                    var reader = new StreamReader(stream);
                    var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
                    writer.WriteLine("220 localhost");
                    // Serves one connection until QUIT or until the client closes it. Every
                    // command other than RCPT gets 250.
                    for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT");)
                        writer.WriteLine(!line.StartsWith("RCPT") || mailboxes.Any(m => line.Contains("<" + m + ">")) ? "250 ok" : "550 no such user");
                    writer.WriteLine("221 bye");
                }
            });
        }

        /// <summary>
        /// Each StartMailServers call chains its closers with +=.
        /// </summary>
        Action stops = () => { };

        static void Background(Action serve)
        {
            // Serves again and again. Closing its socket makes the next call throw, and one of the
            // caught exceptions ends the thread.
            new Thread(() => { try { while (true) serve(); } catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is IOException) { } })
            { IsBackground = true }.Start();
        }
    }
}
