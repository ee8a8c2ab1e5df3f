using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The settings and server config screens, the world map with its pins and event details, the clan race standings.
	[TestFixture(false)]
	[TestFixture(true)]
	public class SettingsAndMapTests : ScreensBFixture
	{
		public SettingsAndMapTests(bool online) : base(online) { }

		/// <summary>
		/// The collider lets the presses reach the checkbox. Its changes are sent to the screen
		/// under the given message name.
		/// </summary>
		static UIAnimatedCheckbox Check(GameObject screen, string name, string message)
		{
			var c = Kit.Child(screen, name);
			c.AddComponent<BoxCollider>();
			return Fields(c.AddComponent<UIAnimatedCheckbox>(), "recieverGO", screen, "messageName", message, "alphaWidgets", new UIWidget[] { Kit.Widget<UISprite>(c, "Mark") });
		}

		static void Tap(GameObject root, string name, int frames = 40)
		{
			// A tap here is only the press-down. The frames that follow let the checkbox animate
			// and send its message.
			root.GetFirstChildByName(name).SendMessage("OnPress", true);
			Engine.RunFrames(frames);
		}

		[Test]
		public void SettingsTogglesReachOptionsAndTheSubscription()
		{
			var p = Prefab("Screen-Settings");
			var c = p.AddComponent<SettingsScreenController>();
			Fields(c, "soundCheckbox", Check(p, "Sound", "SetSoundEnabled"), "musicCheckbox", Check(p, "Music", "SetMusicEnabled"), "metricButton", Check(p, "Metric", "SetMetric"),
				"imperialButton", Check(p, "Imperial", "SetImperial"), "vibrationCheckbox", Check(p, "Haptics", "SetVibration"), "stereoscopicCheckbox", Check(p, "Stereo", "SetStereoscopic"),
				"gyroscopeCheckbox", Check(p, "Gyro", "SetGyroscope"), "SubscribeCheckbox", Check(p, "Subscribe", "OnSubscribeChanged"), "version", Label(p, "Version"),
				"ButtonResetGameCenterAchievements", Kit.Child(p, "ResetAchievements"));
			// The disabler on Subscribe is what switches its collider. The test expects the
			// collider on only with a confirmed e-mail.
			Fields(p.GetFirstChildByName("Subscribe").AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]);
			Load();
			var player = Player();
			// Only the online profile gets a confirmed e-mail, and the subscription can be tapped
			// only then.
			if (online)
			{
				User(player).Profile.Email = "racer@example.com";
				User(player).Profile.EmailConfirmed = true;
				Sync();
			}
			// Metric is set before showing, so the screen opens with Imperial unchecked.
			Options.IsMetric = true;
			var screen = Show("Screen-Settings");
			// With no bundle version, the label is expected to be empty.
			Assert.AreEqual(BundleManager.GetVersion() ?? "", Text(screen, "Version"));
			Assert.IsFalse(screen.GetFirstChildByName("ResetAchievements").activeSelf);
			Assert.IsFalse(screen.GetFirstChildByName("Imperial").GetComponent<UIAnimatedCheckbox>().isChecked);
			var toggles = new Dictionary<string, System.Func<bool>> { { "Sound", () => Options.IsSoundEnabled }, { "Music", () => Options.IsMusicEnabled },
				{ "Haptics", () => Options.IsHapticsEnabled }, { "Stereo", () => Options.IsStereoscopic }, { "Gyro", () => Options.IsGyroscopeEnabled } };
			// For each toggle, the checkbox first mirrors its option, and then one tap flips that
			// option.
			foreach (var t in toggles)
			{
				bool before = t.Value();
				Assert.AreEqual(before, screen.GetFirstChildByName(t.Key).GetComponent<UIAnimatedCheckbox>().isChecked, t.Key);
				Tap(screen, t.Key);
				Assert.AreEqual(!before, t.Value(), t.Key);
			}
			// Metric and imperial behave as a pair: choosing one unchecks the other.
			Tap(screen, "Imperial");
			Assert.IsFalse(Options.IsMetric);
			Assert.IsFalse(screen.GetFirstChildByName("Metric").GetComponent<UIAnimatedCheckbox>().isChecked);
			Tap(screen, "Metric");
			Assert.IsTrue(Options.IsMetric);
			Assert.IsFalse(screen.GetFirstChildByName("Imperial").GetComponent<UIAnimatedCheckbox>().isChecked);

			var subscribe = screen.GetFirstChildByName("Subscribe");
			Assert.AreEqual(online, subscribe.GetComponent<BoxCollider>().enabled, "subscription only with a confirmed e-mail");
			Assert.IsFalse(subscribe.GetComponent<UIAnimatedCheckbox>().isChecked);
			// Offline the subscription checkbox cannot be tapped, so the test ends here.
			if (!online) return;
			Tap(screen, "Subscribe");
			// Subscribing goes through the server, so the test waits frames for it.
			Frames(() => player.Subscribed, "subscribed");
			Assert.IsTrue(User(player).Profile.SubscribedToMarketingBullshit);
		}

		[Test]
		public void ServerConfigPicksAHostAndRestarts()
		{
			if (online) Assert.Ignore("the debug screen talks to no server");
			// The restart loads Start, so that scene is stubbed.
			Application.Scenes["Start"] = () => { };
			var p = Prefab("Screen-ServerConfig");
			var button = Kit.Child(p, "Button-Host");
			Label(button, "Label");
			// The button template stays inactive, while the clones made from it are expected to be
			// active.
			button.SetActive(false);
			var c = p.AddComponent<ServerConfigScreen>();
			c.host = Kit.Widget<UIInput>(p, "Host");
			// The config has one "Name = host:port" line per host, and the buttons follow its
			// order. Picking "Live" fills in live.example:9090. SetHost then stores it under
			// "host", gives the client host live.example and port 9090, and loads Start.
			c.hostsConf = new TextAsset("Local = 127.0.0.1:9191\nLive = live.example:9090\n");
			c.buttonsParent = Kit.Child(p, "Buttons").transform;
			c.buttonPrefab = button;
			Load();
			Options.Host = "old.example:1";
			var screen = Show("Screen-ServerConfig");
			// The shown screen's own controller is read, not the one set up on the prefab.
			c = screen.GetComponent<ServerConfigScreen>();
			Assert.AreEqual("old.example:1", c.host.text);
			var buttons = c.buttonsParent.Cast<Transform>().Select(t => t.gameObject).ToList();
			CollectionAssert.AreEqual(new[] { "Local", "Live" }, buttons.Select(b => b.GetComponentInChildren<UILabel>().text));
			Assert.IsTrue(buttons.All(b => b.activeSelf));
			screen.SendMessage("SetField", buttons[1]);
			Assert.AreEqual("live.example:9090", c.host.text);
			Send(screen, "SetHost");
			Assert.AreEqual("Start", Application.loadedLevelName);
			Assert.AreEqual("live.example:9090", PlayerPrefs.GetString("host"));
			var client = Get<EVTELIX.Network.Client>();
			Assert.AreEqual("live.example", client.Host);
			Assert.AreEqual(9090, client.Port);
		}

		// The map scene's panel with its pin prefabs, the HUD screen, and the F2F event popup.
		GameObject Map()
		{
			// StartRace loads the Race scene, so it is stubbed.
			Application.Scenes["Race"] = () => { };
			var map = Prefab("Screen-MapPanel");
			var pins = Kit.Child(map, "Pins");
			foreach (var name in new[] { "Default", "F2F" })
			{
				var pin = Kit.Child(pins, name);
				pin.AddComponent<UIButtonShowEventDetails>();
				Label(pin, "Label");
				// The F2F pin sits 300 units to the right of the default pin.
				pin.transform.localPosition = name == "F2F" ? new Vector3(300, 0, 0) : Vector3.zero;
			}
			map.AddComponent<MapPanel>().prefabsParent = pins;
			Fields(Prefab("Screen-MapMain").AddComponent<MapMainScreen>(), "buttons", new UIButtonAnimationColorScaleList[0]);
			var popup = Prefab("Popup-EventDetails-F2F");
			var award = Kit.Child(popup, "Award").AddComponent<GameEventDetailsAward>();
			award.labelRaceMoneyWin = Label(award.gameObject, "Money");
			award.consumablesList = Kit.Child(award.gameObject, "Consumables").AddComponent<ScreenConsumablesList>();
			Fields(popup.AddComponent<GameEventDetailsScreen>(), "labelDefaultEventName", Label(popup, "EventName"), "labelDistance", Label(popup, "Distance"),
				"labelAttempts", Label(popup, "Attempts"), "labelOpponentName", Label(popup, "Opponent"), "labelOpponentCar", Label(popup, "OpponentCar"), "labelBet", Label(popup, "Bet"),
				"buttonStart", Disabler(popup, "Button-Start"));
			AddStandings();
			return map;
		}

		[Test]
		public void MapPinsOpenEventDetailsThatStartTheRace()
		{
			Map();
			Load();
			Player();
			// The starter sound needs a CarGarage named after the current car's asset.
			StarterSound.setupStarterSound(new GameObject(Current.AssetName).AddComponent<CarGarage>()); // the starter sound is loaded already
			Show("Screen-MapPanel");
			Show("Screen-MapMain");
			// Waits until the events have arrived and the loading screen is gone.
			Frames(() => Current.Events != null && Current.Events.Count > 0 && !UIScreenStaticManager.IsLoadingScreenVisible(), "events");
			var pins = Screen("Screen-MapPanel").GetComponentsInChildren<UIButtonShowEventDetails>().Where(b => b.GameEvent != null).ToList();
			// Every event has exactly one pin.
			CollectionAssert.AreEquivalent(Current.Events, pins.Select(b => b.GameEvent));
			var f2f = pins.First(b => b.GameEvent.Type == EventType.F2F);
			Assert.AreEqual(L("F2F"), f2f.GetComponentInChildren<UILabel>().text);
			f2f.SendMessage("OnPressAnimated");
			var popup = Shown("Popup-EventDetails-F2F");
			// The start button's collider turns on only once the race is prepared.
			Frames(() => popup.GetFirstChildByName("Button-Start").GetComponent<BoxCollider>().enabled, "prepared");
			Assert.IsNull(Screen("Screen-MapMain"));
			var ev = f2f.GameEvent;
			Assert.AreEqual(L("Icon_" + ev.Distance), Text(popup, "Distance"));
			Assert.AreEqual("$ " + ev.RacePrepareResponse.RaceCache.FundsAward, Text(popup, "Money"));
			Assert.AreEqual(ev.RacePrepareResponse.RaceCache.OpponentGame.Opponent.Name, Text(popup, "Opponent"));
			// Attempts are shown only online, starting at 3.
			if (online) Assert.AreEqual("3 " + L("attemptsLeft"), Text(popup, "Attempts"));
			// A blown engine blocks the start with an alert. Once it is cleared, the race scene
			// loads and the pinned event becomes current.
			Current.EngineBlown = true;
			Send(popup, "StartRace");
			Assert.AreEqual(L("CAR_ENGINE_BLOWN"), Alert());
			Current.EngineBlown = false;
			Send(popup, "StartRace");
			Assert.AreEqual("Race", Application.loadedLevelName);
			Assert.AreSame(ev, Get<GameEventManager>().CurrentEvent);
		}

		[Test]
		public void ForcedClanJoinMessageOnTheMap()
		{
			Map();
			var p = Prefab("Popup-CareerMessage");
			var font = Kit.Child(p, "Font").AddComponent<UIFont>();
			var message = Label(p, "Message");
			Kit.Set(message, "mFont", font);
			Fields(p.AddComponent<CareerMessageScreenController>(), "header", Label(p, "Header"), "message", message, "baloonBackground", Kit.Child(p, "Baloon").transform,
				"buttons", new[] { Kit.Child(p, "Buttons-Next") }, "character", Kit.Widget<UITexture>(p, "Character"), "clanLogo", Kit.Widget<UISprite>(p, "Logo"), "clanJoinButton", Kit.Child(p, "Join").transform);
			Load();
			var player = Player();
			// The static prefabsLoaded flag of Initializer is set through reflection.
			typeof(Initializer).GetField("prefabsLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
			StarterSound.setupStarterSound(new GameObject(Current.AssetName).AddComponent<CarGarage>());
			// Career stage 2 with no clan brings up the forced clan-join message on the map.
			player.CareerStage = 2;
			if (online) { User(player).Profile.CareerStage = 2; Sync(); }
			Assert.IsFalse(player.IsClanMember);
			Show("Screen-MapPanel");
			var popup = Shown("Popup-CareerMessage");
			Assert.AreEqual(L("2-10-forcedClanJoin-header"), Text(popup, "Header"));
			Assert.AreEqual(L("2-10-forcedClanJoin-message"), Text(popup, "Message"));
		}

		void AddStandings()
		{
			var p = Prefab("Screen-ClanRaceStanding");
			// There are four panels, one per clan index 0 to 3, and their labels carry that index.
			var panels = Enumerable.Range(0, 4).Select(i =>
			{
				var c = Kit.Child(p, "Clan" + i).AddComponent<ClanStatistics>();
				c.column = Kit.Child(c.gameObject, "Column").transform;
				c.labelPercent = Label(c.gameObject, "Percent" + i);
				c.labelClanPointsCoefficient = Label(c.gameObject, "Coefficient" + i);
				c.selectionFX = Kit.Child(c.gameObject, "Selected" + i);
				return c;
			}).ToList();
			var final = Kit.Child(p, "Final");
			// The final stats panel starts hidden.
			final.SetActive(false);
			Fields(p.AddComponent<ClanRaceStandingScreen>(), "clanStatPanels", panels, "currentClanPoints", Label(p, "Points"), "timeLeftPanel", Kit.Child(p, "TimePanel"),
				"timeLeft", Label(p, "TimeLeft"), "finalStatsPanel", final, "finalStatsClanPoints", Label(final, "FinalPoints"), "finalStatsAward", Label(final, "FinalAward"));
		}

		[Test]
		public void ClanRaceStandingsLiveAndFinal()
		{
			Map();
			Load();
			var player = Player();
			bool set = false;
			Get<PlayerManager>().SetClan(3, () => set = true);
			Frames(() => set, "clan");
			if (online)
			{
				User(player).Profile.ClanPoints = 300;
				var other = Register();
				User(other).Profile.Clan = 1;
				User(other).Profile.ClanPoints = 100;
				// Settings.Profile is set back to the player after the second registration.
				Settings.Profile = player;
			}
			Current.EarnedClanPoints = 42;
			Get<GameEventManager>().CurrentEvent = new GameEvent(new EVTELIX.Network.Thrift.Model.Event { Id = 7, Type = EventType.CLAN_F2F, State = EventState.ASSIGNED });
			var screen = Show("Screen-ClanRaceStanding");
			Frames(() => Text(screen, "Percent3") != "", "stats");
			// offline: 0, 100, 300, 666 points; online: clan 1 100 points, clan 3 (the player's) 300
			Assert.AreEqual(online ? new[] { "0%", "25%", "0%", "75%" } : new[] { "0%", "9.4%", "28.1%", "62.5%" }, Enumerable.Range(0, 4).Select(i => Text(screen, "Percent" + i)).ToArray());
			// Only clan 3, the player's clan, is marked.
			Assert.AreEqual(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => screen.GetFirstChildByName("Selected" + i).activeSelf).ToArray());
			// Clan 3's column is expected at 440 in both modes, though its share differs.
			Assert.AreEqual(440f, screen.GetFirstChildByName("Clan3").GetComponent<ClanStatistics>().column.localScale.y);
			Assert.AreEqual("42", Text(screen, "Points"));
			StringAssert.StartsWith(L("clanEventTileLeft") + " ", Text(screen, "TimeLeft"));
			// The exact time left is checked only offline.
			if (!online) Assert.AreEqual(L("clanEventTileLeft") + " 3d:11:20", Text(screen, "TimeLeft"));
			// The live standings are closed before the final ones are shown.
			Screen("Screen-ClanRaceStanding").Deactivate();
			Frames(() => Screen("Screen-ClanRaceStanding") == null, "closed");

			// the race's final stats, shown once by the map's HUD
			Current.FinalClanRaceStats = new ClanRaceStats { ClanStats = new List<ClanStats> { new ClanStats { ClanId = 3, ClanPoints = 50 } }, TimeLeftMinutes = 0 };
			Current.FinalClanMemberStats = new ClanMemberStats { ClanPoints = 500, FundsAward = 19999 };
			Show("Screen-MapMain");
			var final = Shown("Screen-ClanRaceStanding");
			// Showing the HUD clears the final stats, so they are shown only once.
			Assert.IsNull(Current.FinalClanRaceStats);
			Assert.IsTrue(final.GetFirstChildByName("Final").activeSelf);
			Assert.IsFalse(final.GetFirstChildByName("TimePanel").activeSelf);
			Assert.AreEqual("$ 19999", Text(final, "FinalAward"));
			Assert.AreEqual("500", Text(final, "FinalPoints"));
			Assert.AreEqual("100%", Text(final, "Percent3"));
			Send(final, "Back");
			// After Back the screen is either gone or hidden.
			Assert.IsTrue(Screen("Screen-ClanRaceStanding") == null || !Screen("Screen-ClanRaceStanding").visible);
		}
	}
}
