using System;
using System.IO;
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
            Engine.Reset();
            DependencyInjector.components.Clear();
            folder = Path.Combine(Path.GetTempPath(), "nettest-" + Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = folder;
            SetSettingsFile("");
            server = new GameServer.Server(0);
            server.Start();
            Options.Host = server.Host + ":" + server.Port;
        }

        [TearDown]
        public void StopServer()
        {
            server.Stop();
            Engine.Reset();
            DependencyInjector.components.Clear();
            SetSettingsFile("");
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

        // Runs frames until the condition holds; the network answers on worker threads, so a frame waits a millisecond.
        protected static void Run(Func<bool> done, string what)
        {
            Assert.IsTrue(Engine.RunUntil(() => { if (done()) return true; Thread.Sleep(1); return false; }, 10000), "timed out: " + what);
        }

        // Runs a client call to its end and returns the error it failed with (null when it succeeded).
        protected static Exception Call(Action<Action, Action<Exception>> call)
        {
            bool ended = false;
            Exception error = null;
            call(() => ended = true, e => { error = e; ended = true; });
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
    }
}
