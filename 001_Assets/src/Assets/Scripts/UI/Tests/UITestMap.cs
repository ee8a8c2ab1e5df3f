/*
 * Checks the Map scene's header, event icons, event detail popups, clan stats screen and player
 * stats popup in offline mode. Init is a coroutine setup that enables offline mode, resolves
 * Settings and loads Map, waiting for Screen-MapMain, so each test starts on that screen. Tests
 * change the current car's events or the profile's clan fields on the resolved Settings, then
 * press named elements and check labels or screens.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using EVTELIX;
using NUnit.Framework;
using EVTELIX.Network.Thrift.Model;
using Object = UnityEngine.Object;

public class UITestMap : UITest
{
    /// <summary>
    /// Kept from Init so tests can change the profile and build clan stats on the instances it
    /// resolved.
    /// </summary>
    OfflineModeManager offlineModeManager;
    Settings settings;

    [SetUp]
    public IEnumerable Init()
    {
        offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
        offlineModeManager.EnableOfflineMode();
        settings = DependencyInjector.Resolve<Settings>();
        yield return StartCoroutine(LoadScene("Map"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MapMain")));
    }

    [Test]
    public void CarNameIsDisplayedCorrectlyInTheMapHeader()
    {
        // Relies on Init alone: the offline profile's current car is expected to appear under this
        // name in the header.
        Assert.That(LabelText("Label-Car-Name"), Is.EqualTo("subaru_sti_2011"));
    }

    [Test]
    public IEnumerable ByClickingRaceEventIconRaceSceneIsOpened()
    {
        yield return StartCoroutine(WaitFor(new UIElementAppeared<Component>("TOURNAMENT")));

        // The button is fetched before the press so its event's Distance can build the
        // localization key the popup label is expected to show, Icon_ followed by that distance.
        var btnTournament = FindUIElement<UIButtonShowEventDetails>("TOURNAMENT");

        Press("TOURNAMENT");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-EventDetails-Tournament")));
        Assert.That(LabelText("Label-Distance"), Is.EqualTo(Localization.instance.Get("Icon_" + btnTournament.GameEvent.Distance)));
        Press("Button-Start");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Race")));
        yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("/subaru_sti_2011")));
    }

    [Test]
    public IEnumerable CompletedEventCanNotBeRaced()
    {
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MapPanel")));

        // The current car's first BATTLE event is marked completed once the map panel is up.
        // Pressing Start on its details is then expected to be refused with the
        // eventInvalidEventState message.
        var gameEvent = settings.Profile.PlayerCars.CurrentCar.Events.First(e => e.Type == EventType.BATTLE);
        gameEvent.State = EventState.COMPLETED;

        yield return StartCoroutine(WaitFor(new UIElementAppeared<Component>("BATTLE")));
        
        Press("BATTLE");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-EventDetails-Battle")));
        Press("Button-Start");

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractMessage")));
        var messageScreen = UIScreenStaticManager.GetUIScreen("Popup-AbstractMessage");
        var messageLabelGO = messageScreen.gameObject.GetFirstChildByName("Label-Text");
        var messageLabel = messageLabelGO.GetComponent<UILabel>();
        Assert.That(messageLabel.text, Is.EqualTo(Localization.instance.Get("eventInvalidEventState")));
    }

    [Test]
    public IEnumerable ByClickingGarageIconGarageSceneIsOpened()
    {
        yield return StartCoroutine(WaitFor(new UIElementAppeared<Component>("Button-Garage")));
        Press("Button-Garage");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Garage")));
    }

    [Test]
    public IEnumerable CompletedClanRaceDetailsClosedWhenEventIsAutorefreshed()
    {
        // Activation is set three seconds ahead and events are marked as just synced. The
        // assertion accepts 00:00:02 or 00:00:01 because some time passes before the timer label
        // is read.
        settings.Profile.PlayerCars.CurrentCar.NextEventActivationTime = DateTime.Now.AddSeconds(3);
        settings.Profile.PlayerCars.CurrentCar.Events.First(e => e.Type == EventType.CLAN_F2F).State = EventState.COMPLETED;
        settings.Profile.PlayerCars.CurrentCar.LastEventsSync = DateTime.Now;

        Press("CLAN_F2F");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-EventDetails-ClanRace")));

        var timeLeft = GameObject.Find("Time/Label-TimeValue").GetComponent<UILabel>().text;
        Assert.True(timeLeft == "00:00:02" || timeLeft == "00:00:01");

        // After two more seconds the activation time has passed. The event refresh is then
        // expected to close the popup and return to Screen-MapMain.
        yield return new WaitForSeconds(2);
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MapMain")));
    }

    [Test]
    public IEnumerable ClanEventFinalStatsAreShownIfReceivedFromServer()
    {
        // Final clan stats on the current car make a reload of Map open Screen-ClanRaceStanding.
        // Leaving it through its back button is expected to return to Screen-MapMain.
        settings.Profile.PlayerCars.CurrentCar.FinalClanRaceStats = offlineModeManager.CreateClanRaceStats();
        settings.Profile.PlayerCars.CurrentCar.FinalClanMemberStats = offlineModeManager.CreateClanMemberStats();

        yield return StartCoroutine(LoadScene("Map"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ClanRaceStanding")));

        GameObject.Find("FinalStats/Label-ClanPints").GetComponent<UILabel>().text = "500";
        GameObject.Find("FinalStats/Label-Award").GetComponent<UILabel>().text = "$ 19999";

        Press(UIScreenStaticManager.GetUIScreen("Screen-ClanRaceStanding").backButton);
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Screen-ClanRaceStanding")));

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-MapMain")));
    }

    [Test]
    public IEnumerable PlayerStatsDisplayedCorrectly()
    {
        // Clan 1 at rank 0 with 150 points is expected to show the Clan_1_Rank_0 title and a
        // progress of 150/200.
        settings.Profile.Clan = 1;
        settings.Profile.ClanPoints = 150;
        settings.Profile.ClanRank = 0;
        Press("Button-Stats");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-Stats")));
        AssertLabel("Label-Player-RCRank", Localization.instance.Get("Clan_1_Rank_0"));
        AssertLabel("Label-Player-RCProgress", "150/200");
    }

    [Test]
    public IEnumerable PlayerWithHighestRankDisplayedCorrectly()
    {
        // At rank 1 the progress label is expected to be absent, so GameObject.Find returns
        // nothing for it.
        settings.Profile.Clan = 1;
        settings.Profile.ClanPoints = 190;
        settings.Profile.ClanRank = 1;
        Press("Button-Stats");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-Stats")));
        AssertLabel("Label-Player-RCRank", Localization.instance.Get("Clan_1_Rank_1"));
        Assert.True(GameObject.Find("Label-Player-RCProgress").IsNull());
    }

    [Test]
    public IEnumerable PlayerWithPurchasedRankDisplayedCorrectly()
    {
        // Same rank 0 case as above with 50 points, giving 50/200. The target of 200 is the same
        // in both rank 0 cases.
        settings.Profile.Clan = 1;
        settings.Profile.ClanPoints = 50;
        settings.Profile.ClanRank = 0;
        Press("Button-Stats");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-Stats")));
        AssertLabel("Label-Player-RCRank", Localization.instance.Get("Clan_1_Rank_0"));
        AssertLabel("Label-Player-RCProgress", "50/200");
    }
}
