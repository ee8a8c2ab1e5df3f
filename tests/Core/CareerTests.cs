using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Core
{
    // Career messages: the forced ones on the map and the race's before/start/end ones, in the career message popup.
    [TestFixture]
    public class CareerTests : CoreFixture
    {
        // The popup as the shared UI bundle holds it: texts, balloon, character, clan logo and join button, the button sets.
        static void CareerPopup()
        {
            // Builds the popup from child objects and registers it, plus the two map screens that
            // OnTheMap and the panel test wait for.
            var popup = Prefabs.Screen("Popup-CareerMessage");
            var c = popup.AddComponent<CareerMessageScreenController>();
            var font = Prefabs.Child(popup, "Font").AddComponent<UIFont>();
            var next = Prefabs.Child(popup, "Buttons-Next");
            Prefabs.Button(next, "Button-Next", popup, "Next");
            var clans = Prefabs.Child(popup, "Buttons-Clan");
            Prefabs.Button(clans, "Clan-3", popup, "ChooseClan");
            foreach (var f in new Dictionary<string, object>
            {
                ["header"] = Prefabs.Child(popup, "Label-Header").AddComponent<UILabel>(),
                ["message"] = Label(popup, font),
                ["baloonBackground"] = Prefabs.Child(popup, "Baloon").transform,
                ["buttons"] = new[] { next, clans },
                ["character"] = Prefabs.Child(popup, "Texture-Character").AddComponent<UITexture>(),
                ["clanLogo"] = Prefabs.Child(popup, "Sprite-ClanLogo").AddComponent<UISprite>(),
                ["clanJoinButton"] = Prefabs.Button(popup, "Button-JoinClan", popup, "JoinClan").transform,
            })
                typeof(CareerMessageScreenController).GetField(f.Key, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, f.Value);
            Prefabs.Add("UIAssetBundleShared", popup);
            Prefabs.Add("UIAssetBundleMap", Prefabs.Screen("Screen-MapMain"));
            Prefabs.Add("UIAssetBundleMap", Prefabs.Screen("Screen-MapPanel"));
        }

        static UILabel Label(GameObject popup, UIFont font)
        {
            var label = Prefabs.Child(popup, "Label-Message").AddComponent<UILabel>();
            label.font = font;
            return label;
        }

        static void Texts(params string[] keyValues)
        {
            // The arguments come in key, value pairs. An odd count throws IndexOutOfRangeException
            // on the last key.
            for (int i = 0; i < keyValues.Length; i += 2)
                Localization.instance.Set(keyValues[i], keyValues[i + 1]);
        }

        static UIScreen Popup => Screen("Popup-CareerMessage");
        static bool PopupShown => Popup != null && Popup.visible;
        /// <summary>
        /// This throws when the popup does not exist, so wait conditions test PopupShown first.
        /// </summary>
        static string Header => Popup.transform.Find("Label-Header").GetComponent<UILabel>().text;

        static void PressNext(GameObject popup)
        {
            Kit.Press(popup.transform.Find("Buttons-Next/Button-Next").gameObject);
        }

        // Offline, on the map, the current car with the given career events loaded.
        static EVTELIX.Profile OnTheMap(int careerEvents)
        {
            // The prefabs go in before the player is installed and the map loads, so the bundles
            // already hold them when the scene asks.
            CareerPopup();
            Player.Install(false);
            Application.LoadLevel("Map");
            Run(() => Screen("Screen-MapMain") != null && Screen("Screen-MapMain").visible, "map");
            var profile = Settings.Profile;
            var car = profile.PlayerCars.CurrentCar;
            Get<GameEventManager>().LoadEvents(car, () => { });
            // Career events are put first, then the rest, and n are kept. With n = 2 and a single
            // career event, the second one kept is non-career. The race test needs that, or its
            // First throws InvalidOperationException.
            car.Events = car.Events.Where(e => e.Type == EventType.CAREER).Concat(car.Events.Where(e => e.Type != EventType.CAREER)).Take(careerEvents).ToList();
            return profile;
        }

        [Test]
        public void TheMapSceneShowsItsPanelBesideTheMainScreen()
        {
            OnTheMap(1);
            Assert.IsTrue(Screen("Screen-MapPanel").visible);
        }

        [Test]
        public void OfflineModeTurnedOnInTheFirstSceneKeepsItsProfileAndServicesInTheNext()
        {
            var profile = OnTheMap(1);
            var events = Get<GameEventManager>();
            Application.LoadLevel("Map");
            Engine.Frame();
            Run(() => Screen("Screen-MapMain") != null && Screen("Screen-MapMain").visible, "map again");
            // Both the profile and the event manager must be the very same instances after the
            // reload, not new ones.
            Assert.AreSame(profile, Settings.Profile);
            Assert.AreSame(events, Get<GameEventManager>());
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void TheFirstDueForcedMessageShowsOnTheMapAndChainsItsTexts()
        {
            var profile = OnTheMap(1); // one assigned career event: the tutorial is due
            // Each message has a header, a message and a next text. welcome's next names
            // startCareer, which chains the two. clan3 is the text that the Clan-3 button opens.
            Texts("welcome-header", "Welcome", "welcome-message", "Hi", "welcome-next", "startCareer",
                "startCareer-header", "Your career", "startCareer-message", "Win", "startCareer-next", "Next",
                "2-10-forcedClanJoin-header", "Join a clan", "2-10-forcedClanJoin-message", "Pick one", "2-10-forcedClanJoin-next", "Clan",
                "clan3-header", "Clan 3", "clan3-message", "The third", "clan3-next", "Next");
            var career = Get<CareerManager>();
            career.ForceMessages();
            Run(() => PopupShown, "welcome");
            Assert.AreEqual("Welcome", Header);
            // A second call while the popup is open must not add a second popup.
            career.ForceMessages();
            Assert.AreEqual(1, UIRoot.list.SelectMany(r => r.GetComponentsInChildren<CareerMessageScreenController>()).Count(), "one popup at a time");

            // "next" names another message: the same popup shows it; "Next" closes it.
            PressNext(Popup.gameObject);
            Run(() => Header == "Your career", "next message");
            PressNext(Popup.gameObject);
            Run(() => !PopupShown, "closed");

            // From stage 2 a player without a clan must join one: its popup shows the clan buttons.
            profile.CareerStage = 2;
            career.ForceMessages();
            Run(() => PopupShown && Header == "Join a clan", "clan join");
            var popup = Popup.gameObject;
            // The clan popup swaps the Next button set for the clan buttons.
            Assert.IsTrue(popup.transform.Find("Buttons-Clan").gameObject.activeSelf);
            Assert.IsFalse(popup.transform.Find("Buttons-Next").gameObject.activeSelf);
            Kit.Press(popup.transform.Find("Buttons-Clan/Clan-3").gameObject);
            Run(() => Header == "Clan 3", "clan chosen");
            Kit.Press(popup.transform.Find("Button-JoinClan").gameObject);
            Run(() => profile.IsClanMember, "clan joined");
            // Joining takes the clan from the chosen button, Clan-3.
            Assert.AreEqual(3, profile.Clan);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void RaceMessagesShowWhenTheirTextExistsAndCallBackWhenClosed()
        {
            var profile = OnTheMap(2);
            var gameEvent = profile.PlayerCars.CurrentCar.Events.First(e => e.Type == EventType.CAREER);
            Texts("1-1-before-header", "Before", "1-1-before-message", "Ready?", "1-1-before-next", "Next",
                "1-0-end-header", "Done", "1-0-end-message", "Well raced", "1-0-end-next", "Next");
            var career = Get<CareerManager>();
            int calls = 0;

            // Before the race: the popup, then the callback once it is closed; the second time straight to the callback.
            career.ProcessBeforeRace(gameEvent, () => calls++);
            Run(() => PopupShown && Header == "Before", "before");
            // The callback waits until the popup is closed.
            Assert.AreEqual(0, calls);
            PressNext(Popup.gameObject);
            Run(() => calls == 1, "closed");
            // No frames run here, so the callback has to come at once when the message was already
            // shown.
            career.ProcessBeforeRace(gameEvent, () => calls++);
            Assert.AreEqual(2, calls);

            // No text for the start: no popup; a non-career event never has one.
            career.ProcessRaceStart(gameEvent, () => calls++);
            Assert.AreEqual(3, calls);
            career.ProcessBeforeRace(profile.PlayerCars.CurrentCar.Events.First(e => e.Type != EventType.CAREER), () => calls++);
            Assert.AreEqual(4, calls);
            Assert.IsFalse(PopupShown);

            // The end (the event's race index, which the server has moved on): left to the map while a forced message is due.
            var events = profile.PlayerCars.CurrentCar.Events;
            profile.PlayerCars.CurrentCar.Events = new List<GameEvent> { gameEvent }; // the tutorial is due
            career.ProcessRaceEnd(gameEvent, () => calls++);
            // Five frames give any popup time to show. Neither the popup nor the callback may
            // appear.
            Engine.RunFrames(5);
            Assert.AreEqual(4, calls);
            Assert.IsFalse(PopupShown);
            // With the full event list back, no forced message is due, so the end popup shows.
            profile.PlayerCars.CurrentCar.Events = events;
            career.ProcessRaceEnd(gameEvent, () => calls++);
            Run(() => PopupShown && Header == "Done", "end");
            PressNext(Popup.gameObject);
            Run(() => calls == 5, "end closed");
            Assert.IsTrue(career.HasEventWindow);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
