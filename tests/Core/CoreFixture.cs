using System;
using System.Linq;
using EVTELIX;
using NUnit.Framework;
using Tests.Network;
using UnityEngine;

namespace Tests.Core
{
    // The network fixture's fresh engine, injector, folder and server stand-in, plus the scenes of the player and the
    // offline mode as the game enables it.
    public abstract class CoreFixture : NetFixture
    {
        // Loads the Start scene from the player's scene table and runs it until the screen is shown.
        protected static UIScreen Boot(bool online, string screen)
        {
            Player.Install(online);
            Application.LoadLevel("Start");
            // Waits for visibility as well as existence, because Screen also finds screens that
            // are present but hidden.
            Run(() => Screen(screen) != null && Screen(screen).visible, "screen " + screen);
            return Screen(screen);
        }

        protected static UIScreen Screen(string name)
        {
            // Returns null when no UI root holds a screen of that name. If names repeat, the first
            // match wins.
            return UIRoot.list.SelectMany(r => r.GetComponentsInChildren<UIScreen>()).FirstOrDefault(s => s.name == name);
        }

        // Offline mode as the Initializer or the network error screen turn it on.
        protected static void Offline()
        {
            Get<OfflineModeManager>().EnableOfflineMode();
        }
    }
}
