using System.Net;
using System.Net.Sockets;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Core
{
    [TestFixture]
    public class ErrorTests : CoreFixture
    {
        // The client is pointed at a port nobody listens on; a new player's registration fails there with the popup.
        int NetworkErrorPopup()
        {
            server.Stop();
            // Port 0 lets the OS pick a free port. Stopping the listener at once leaves a port
            // that is known to have nobody listening.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // Set before Boot so the very first call of the new player already goes to the dead
            // port.
            Options.Host = "127.0.0.1:" + port;

            var start = Boot(true, "Screen-Start");
            Kit.Press(start.transform.Find("Button-NewPlayer").gameObject);
            Run(() => Screen("Popup-NetworkError") != null && Screen("Popup-NetworkError").visible, "network error popup");
            // Returned so a test can later start the test server on this same port.
            return port;
        }

        [Test]
        public void NetworkFailureShowsThePopupAndTryAgainRunsTheCallAgain()
        {
            // the server stand-in comes up before "try again"
            int port = NetworkErrorPopup();
            // Serving on the same port lets the retry reach a live server without changing
            // Options.Host.
            Serve(port);
            Kit.Press(Screen("Popup-NetworkError").transform.Find("Button-TryAgain").gameObject);
            Run(() => Application.loadedLevelName == "Map", "registered after trying again");
            Assert.AreEqual(Settings.Profile.Username, User(Settings.Profile).Profile.Username);
        }

        [Test]
        public void NetworkErrorPopupsOfflineButtonOpensTheMainMenuOffline()
        {
            NetworkErrorPopup();
            Kit.Press(Screen("Popup-NetworkError").transform.Find("Button-Offline").gameObject);
            Run(() => Screen("Screen-MainMenu") != null && Screen("Screen-MainMenu").visible, "main menu");
            Assert.AreEqual("OfflinePlayer", Settings.Profile.Username);
            // Switching to offline from the popup must not leave any exception recorded by the
            // engine.
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
