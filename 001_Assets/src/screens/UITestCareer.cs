/*
 * UI tests for career-mode messages. Each test runs as a coroutine that presses named UI elements,
 * waits for scenes, screens or objects, and then checks label text. Init turns on offline mode
 * before loading the Map scene. It then keeps the settings profile and the current car's first
 * CAREER event in fields that the tests change. Message checks compare the Panel/Label header and
 * the Baloon/Label body with Localization lookups, so several tests first call
 * Localization.instance.Set to fix the expected text and the next-step values. Tests change
 * CareerStage, Race or event restrictions before pressing CAREER or reloading Map, since the popup
 * expected differs with that state.
 */
using System.Collections;
using System.Linq;


using EVTELIX;
using static EVTELIX.Cars;
using Profile = EVTELIX.Profile;
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.PlayerCars;

using NUnit.Framework;

using UnityEngine;

public class UITestCareer : UITest {
    /// <summary>
    /// The career event of the current car, found in Init; tests set its Race, Distance and
    /// restrictions before entering the event.
    /// </summary>
    GameEvent gameEvent;
    /// <summary>
    /// The profile read from settings in Init. ForcedCarPurchase replaces settings.Profile, after
    /// which this field still points at the earlier profile.
    /// </summary>
    Profile profile;
    Settings settings;
    OfflineModeManager offlineModeManager;

    /// <summary>
    /// Offline mode is enabled before the Map scene loads, and settings are resolved only after the
    /// load. First throws if the current car has no CAREER event, which fails the setup.
    /// </summary>
    [SetUp]
    public IEnumerable Init() {
        offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
        offlineModeManager.EnableOfflineMode();

        yield return StartCoroutine(LoadScene("Map"));

        settings = DependencyInjector.Resolve<Settings>();
        profile = settings.Profile;
        gameEvent = profile.PlayerCars.CurrentCar.Events.First(e => e.Type == EVTELIX.Network.Thrift.Model.EventType.CAREER);
    }

    [Test]
    public IEnumerable BeforeRaceMessageDisplayed() {
        // Stage 1 is expected to show keys prefixed 2-1, and stage 0 in EndRaceMessageDisplayed
        // shows keys prefixed 1-1, so the key prefix is one above CareerStage.
        profile.CareerStage = 1;
        Press("CAREER");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-1-before-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-1-before-message")));

        // Button-Next swaps the text inside the same popup, so the test waits a fixed second
        // instead of waiting for a screen.
        Press("Button-Next");
        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-1-before2-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-1-before2-message")));

        // The second message offers custom paint; pressing it is expected to load the
        // Customization scene and open Screen-PaintCustom.
        Press("Button-CustomPaint");

        yield return StartCoroutine(WaitFor(new SceneLoaded("Customization")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-PaintCustom")));
    }

    [Test]
    public IEnumerable StartRaceMessageDisplayed() {
        profile.CareerStage = 1;
        // Race 1 at stage 1 selects the 2-2-start keys. The Set calls override those keys so the
        // expected text does not depend on the shipped localization data.
        gameEvent.Race = 1;
        Localization.instance.Set("2-2-start-header", "Wellcome to Ukraine");
        Localization.instance.Set("2-2-start-message", "You have joined the Maidan protesters");
        Localization.instance.Set("2-2-start-character", "character4");
        // The next value matches the Button-Race pressed after the message, so the popup's button
        // is expected to follow this key.
        Localization.instance.Set("2-2-start-next", "Race");
        Press("CAREER");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-EventDetails-Career")));
        Press("Button-Start");

        // The start message is expected only after the Race scene has loaded, not on the Map.
        yield return StartCoroutine(WaitFor(new SceneLoaded("Race")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-2-start-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-2-start-message")));
        Press("Button-Race");
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-CareerMessage")));
    }

    [Test]
    public IEnumerable EndRaceMessageDisplayed() {
        profile.CareerStage = 0;
        // Race 1 at stage 0 selects the 1-1-end keys. The distance is fixed so that the scripted
        // inputs below run against a known race setup.
        gameEvent.Race = 1;
        gameEvent.Distance = Distance.DISTANCE_1_8;
        Localization.instance.Set("1-1-end-header", "You have met the Shimon Peres");
        Localization.instance.Set("1-1-end-message", "It is time to ship CycloneB Gas to Syria");
        Localization.instance.Set("1-1-end-character", "character4");
        // Here next names another key prefix, which chains to the 1-1-end2 message. That message's
        // own next value, Upgrade, ends the chain at the Button-Upgrade pressed below.
        Localization.instance.Set("1-1-end-next", "1-1-end2");

        Localization.instance.Set("1-1-end2-header", "Shimon Peres winks");
        Localization.instance.Set("1-1-end2-message", "Almost forgot to mention our Nuclear toys");
        Localization.instance.Set("1-1-end2-character", "character4");
        Localization.instance.Set("1-1-end2-next", "Upgrade");

        Press("CAREER");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-EventDetails-Career")));
        Press("Button-Start");

        yield return StartCoroutine(WaitFor(new SceneLoaded("Race")));
        // Once HUD objects appear, the test polls each fixed update until the cut scene
        // controller's object goes inactive, and only then sends input. A missing controller would
        // make the loop check throw.
        yield return StartCoroutine(WaitFor(new ObjectAppeared<HudElement3D>()));

        var cutSceneController = FindObjectOfType(typeof(CutSceneController)) as CutSceneController;
        while (cutSceneController.gameObject.activeSelf) {
            yield return new WaitForFixedUpdate();
        }

        var playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;

        // Input is scripted by playerController.fixedTick: the pedal is held until the tick passes
        // 8, released until it passes 168, held again until it passes 198, then released.
        HudTouchDown("HUD_pedal");
        while (playerController.fixedTick <= 8) {
            yield return new WaitForEndOfFrame();
        }
        HudTouchUp("HUD_pedal");

        while (playerController.fixedTick <= 168) {
            yield return new WaitForEndOfFrame();
        }
        HudTouchDown("HUD_pedal");
        while (playerController.fixedTick <= 198) {
            yield return new WaitForEndOfFrame();
        }
        HudTouchUp("HUD_pedal");

        // This loop yields once per fixed update and presses gear-up when the tick equals 304, 395
        // or 530. Because 530 is also the loop bound, that last press happens on the pass just
        // before the loop exits.
        while (playerController.fixedTick <= 530) {
            yield return new WaitForFixedUpdate();
            if(new[]{304, 395, 530}.Contains(playerController.fixedTick)) {
                HudTouchDown("HUD_gear_up");
            }
        }

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-RaceResults")));

        // If the results controller is not found, the condition counts as met at once instead of
        // waiting on ButtonsCanInteract.
        var raceResults = FindObjectOfType(typeof(ScreenRaceResultsController)) as ScreenRaceResultsController;

        yield return StartCoroutine(WaitFor(new BoolCondition(() => {
            if(raceResults != null) {
                return raceResults.ButtonsCanInteract;
            }
            return true;
        })));

        // Button-Map is tried first and Button-Proceed is used when it is not found. If neither
        // exists, Press receives null.
        var button = FindUIElementOrNull<Component>("Button-Map");

        if(button == null) {
            button = FindUIElementOrNull<Component>("Button-Proceed");
        }
        Press(button);

        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
        // The end messages are expected back on the Map scene after the race, not on the results
        // screen.
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-1-end-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-1-end-message")));
        Press("Button-Next");
        // Buttons-Upgrade appearing marks the switch to the second, 1-1-end2 message.
        yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Buttons-Upgrade")));
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-1-end2-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-1-end2-message")));
        Press("Button-Upgrade");

        yield return StartCoroutine(WaitFor(new SceneLoaded("Garage")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Upgrades-3D")));
    }


    [Test]
    public IEnumerable ClanCanBeChosen() {
        // The message is opened directly through CareerManager by key, with no profile or event
        // setup.
        DependencyInjector.Resolve<CareerManager>().CareerMessage("2-10-forcedClanJoin");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-10-forcedClanJoin-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-10-forcedClanJoin-message")));
        // Clan message labels carry this newline-and-indent prefix before the localized text, so
        // the equality checks must include it exactly.
        string msgPrefix = "\n                    ";

        // Each clan press replaces the header and message in the same popup; the test waits a
        // second after each one.
        Press("Clan-0-DeadAcesGang");
        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("clan0-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(msgPrefix + Localization.instance.Get("clan0-message")));

        Press("Clan-1-RoadCruisers");
        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("clan1-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(msgPrefix + Localization.instance.Get("clan1-message")));

        Press("Clan-2-TheWinds");
        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("clan2-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(msgPrefix + Localization.instance.Get("clan2-message")));

        Press("Clan-3-ToughGuys");
        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("clan3-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(msgPrefix + Localization.instance.Get("clan3-message")));

        // Joining keeps the last clan previewed: after Clan-3 the profile's Clan is expected to be
        // 3, and the popup moves on to the 2-forcedCarPurchase message.
        Press("Button-Join");
        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-forcedCarPurchase-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("2-forcedCarPurchase-message")));
        Assert.That(profile.Clan, Is.EqualTo(3));
    }

    [Test]
    public IEnumerable ForcedCarPurchase() {
        // Replaces the profile with an empty one that holds a single car built from the first
        // catalogue entry. The new car takes its Events from the Init profile's current car, where
        // gameEvent was found.
        settings.Profile = offlineModeManager.CreateEmptyProfile();
        settings.Profile.CareerStage = 1;

        settings.Profile.PlayerCars.Add(offlineModeManager.CreatePlayerCar(settings.Cars.First()));
        settings.Profile.PlayerCars.CurrentCar.Events = profile.PlayerCars.CurrentCar.Events;
        settings.Profile.PlayerCars.CurrentCar.LastEventsSync = System.DateTime.Now;

        // The last catalogue car becomes MODERN_MUSCLE, and the career event is limited to that
        // class at STREET tier. The new profile's only car is therefore expected not to qualify,
        // so Map shows the forced-purchase messages.
        settings.Cars.Last().Class = CarClass.MODERN_MUSCLE;
        gameEvent.CarClassTierRestrictions = new Thrift.Collections.THashSet<CarClassTierKey> {
            new CarClassTierKey {
                CarClass = CarClass.MODERN_MUSCLE,
                Tier = Tier.STREET
            }
        };

        // Map is loaded again so that it reads the replaced profile and the changed event.
        yield return StartCoroutine(LoadScene("Map"));

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-forcedCarPurchase-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-forcedCarPurchase-message")));
        Press("Button-Next");

        yield return new WaitForSeconds(1);
        Assert.That(GameObject.Find("Panel/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-forcedCarPurchase2-header")));
        Assert.That(GameObject.Find("Baloon/Label").GetComponent<UILabel>().text, Is.EqualTo(Localization.instance.Get("1-forcedCarPurchase2-message")));
        Press("Button-Shop");

        yield return StartCoroutine(WaitFor(new SceneLoaded("Shop")));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ShopMain")));
        // The shop's back button collider must be disabled, keeping the player in the shop until a
        // car is bought.
        Assert.False(UIScreenStaticManager.GetScreen("Screen-ShopMain").GetComponent<UIScreen>().backButton.collider.enabled);
        // The shop is expected to show alfa_gt_v6 before Button-Buy is pressed. Buying opens the
        // rename popup, and confirming moves to the Garage.
        yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("CarRotationPivot/alfa_gt_v6")));

        Press("Button-Buy");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CarRename")));

        Press("Button-Confirm");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Garage")));
    }
    
    [Test]
    public IEnumerable PasswordAndUsernameChangeForced() {
        // A second profile is stored in settings.Profiles under its username and the current
        // profile is renamed, so two profiles exist when Map loads.
        var secondProfile = offlineModeManager.CreateEmptyProfile();
        secondProfile.Username = "Putin";
        secondProfile.Id = 666;
        settings.Profiles[secondProfile.Username] = secondProfile;
        settings.Profile.Username = "Player1";
        
        // Race 9 with this profile setup is expected to open a career message whose Button-Next
        // leads to Button-Profile.
        gameEvent.Race = 9;
        
        yield return StartCoroutine(LoadScene("Map"));
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-CareerMessage")));

        Press("Button-Next");
        yield return StartCoroutine(WaitFor(new UIElementAppeared<Component>("Button-Profile")));

        // Check profile managing
        Press("Button-Profile");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));
        // Until the password is changed, every navigation control on the profile screen is
        // disabled, including each collider under List.
        Assert.False(GameObject.Find("Button-Back").collider.enabled);
        Assert.False(GameObject.Find("Button-Map").collider.enabled);
        Assert.False(GameObject.Find("Button-AddProfile").collider.enabled);
        Assert.False(GameObject.Find("Button-Remove").collider.enabled);

        Assert.True(GameObject.Find("List").GetComponentsInChildren(typeof(Collider)).All(c => !(c as Collider).enabled));

        Press("Button-RenameProfile");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfileNameEditing")));
        // Cancel returns to Screen-Profile. The same holds for password editing below.
        Press("Button-Cancel");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

        Press("Button-RenameProfile");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfileNameEditing")));
        // Text is written straight into the input label instead of being typed. Applying it still
        // leaves Button-Back disabled, so renaming alone does not lift the lock.
        GameObject.Find("Input-Username/Label").GetComponent<UILabel>().text = "Vvvdddaaa";
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));
        Assert.False(GameObject.Find("Button-Back").collider.enabled);

        Press("Button-ChangePassword");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));
        Press("Button-Cancel");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Profile")));

        Press("Button-ChangePassword");
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-ProfilePasswordEditing")));
        // Matching new and confirm passwords; applying them is expected to leave the profile
        // screen and load Map.
        GameObject.Find("Input-NewPassword/Label").GetComponent<UILabel>().text = "sss";
        GameObject.Find("Input-ConfirmPassword/Label").GetComponent<UILabel>().text = "sss";
        Press("Button-Apply");
        yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
    }
}
