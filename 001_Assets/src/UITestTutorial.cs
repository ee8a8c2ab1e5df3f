/*
 * UI tests for the career tutorial. SetUp enables offline mode, gives the current car a single
 * career event made by OfflineModeManager, stamps its events sync time with the current time and
 * loads the Map scene, so each test starts with the career popup. One test skips the tutorial and
 * checks that it stays gone after Map reloads. The other plays the race tutorial by pressing HUD
 * controls and checks each tutorial message against its localized text.
 */
using NUnit.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITestTutorial : UITest
{
    [SetUp]
    public IEnumerable Init()
    {
        var offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
        offlineModeManager.EnableOfflineMode();
        var settings = DependencyInjector.Resolve<EVTELIX.Settings>();
        var events = new List<GameEvent>();
        events.Add(offlineModeManager.CreateEvent(EVTELIX.Network.Thrift.Model.EventType.CAREER, false));
        settings.Profile.PlayerCars.CurrentCar.Events = events;
        settings.Profile.PlayerCars.CurrentCar.LastEventsSync = DateTime.Now;
        yield return StartCoroutine(LoadScene("Map"));
    }

	[Test]
	public IEnumerable TutorialCanBeSkipped()
    {
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        // Compares the balloon text with the localized welcome text rather than with a literal
        // string.
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("welcome-message")));
		Press("Button-Skip");
		yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-CareerMessage")));
		yield return StartCoroutine(LoadScene("Map"));
		// The one-second wait gives the reloaded Map time to open the popup if the skip had not
		// been kept.
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-CareerMessage")));
	}

	[Test]
	public IEnumerable TutorialCanBeCompleted()
	{
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
		Press(GameObject.Find("Buttons-RaceTutorial/Button-Race"));
		yield return StartCoroutine(WaitFor(new SceneLoaded("RaceTutorial")));
		yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-TutorialMessage")));
        yield return StartCoroutine(WaitFor(new ObjectAppeared<HudElement3D>()));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("tutorial-raceStart-message")));
        HudTouchDown("HUD_pedal");
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-TutorialMessage")));
        // RacePhysics.tick is polled once per fixed update, so each gear change happens at a set
        // physics tick rather than after a wall-clock delay.
        RacePhysics physics = GameObject.FindObjectOfType(typeof(RacePhysics)) as RacePhysics;
        while (physics.tick < 307)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-TutorialMessage")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("tutorial-shiftGears-message")));
        HudTouchDown("HUD_gear_up");
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-TutorialMessage")));
        while (physics.tick < 416)
        {
            yield return new WaitForFixedUpdate();
        }
        HudTouchDown("HUD_gear_up");      
        while (physics.tick < 587)
        {
            yield return new WaitForFixedUpdate();
        }
        HudTouchDown("HUD_gear_up");
        // Waits until tick 1000, then for the career popup that ends the race tutorial.
        while (physics.tick < 1000)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("tutorial-raceEnd-message")));
        // Next returns to Map, where the popup shows the career start message and Ok closes it.
        Press("Button-Next");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("startCareer-message")));
        Press("Button-Ok");
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-CareerMessage")));
	}
}
