using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Race
{
    // The crew driver's race, the tutorial race and retrying a race, each from the scene the game loads.
    [TestFixture]
    public class RaceModeTests : RaceFixture
    {
        [Test]
        public void ExpertDriverShiftsAtTheOptimalPointsBesideThePlayer()
        {
            // This static distance is read by the scene, so it is set before loading.
            RaceDriver.RaceDistance = Distance.DISTANCE_1_8;
            LoadRace("RaceDriver");
            // The player shifts early here so that every driver shift lands at a higher rpm.
            Drive(0.8f);
            Run(() => Shown("Screen-RaceDriverStats"), "driver stats");
            var player = RaceDriver.RacerStatistics.SwitchDataList.Where(s => s.type == SwitchType.GEAR).ToList();
            var driver = RaceDriver.DriverStatistics.SwitchDataList.Where(s => s.type == SwitchType.GEAR).ToList();
            // There must be at least two gear shifts, or the pairwise check below proves little.
            Assert.Greater(player.Count, 1);
            // Shifts are compared pairwise only up to the shorter of the two lists.
            for (int i = 0; i < driver.Count && i < player.Count; i++)
                Assert.Greater(driver[i].rpm, player[i].rpm, "the player shifts early, the driver at the optimal rpm");
            // Both cars must have finished, not just the player.
            Assert.IsTrue(Kit.Field<FinishCheckerOnTick>(Race<RaceDriver>(), "FinishChecker").AllCarsFinished());
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // The tutorial's popups as the race bundle holds them: the tutorial message and the career message.
        static void TutorialPopups()
        {
            // The controller fields are wired by hand; the career popup's fields are set by name,
            // so those strings must match its field names.
            var tutorial = Prefabs.Screen("Popup-TutorialMessage");
            var t = tutorial.AddComponent<TutorialMesaageScreenController>();
            t.header = Prefabs.Child(tutorial, "Label-Header").AddComponent<UILabel>();
            t.message = Prefabs.Child(tutorial, "Label-Message").AddComponent<UILabel>();
            t.character = Prefabs.Child(tutorial, "Texture-Character").AddComponent<UITexture>();
            // Registered under the race bundle so the tutorial scene finds these popups there.
            Prefabs.Add("UIAssetBundleRace", tutorial);
            var career = Prefabs.Screen("Popup-CareerMessage");
            var c = career.AddComponent<CareerMessageScreenController>();
            var next = Prefabs.Child(career, "Buttons-Next");
            Prefabs.Button(next, "Button-Next", career, "Next");
            var message = Prefabs.Child(career, "Label-Message").AddComponent<UILabel>();
            message.font = Prefabs.Child(career, "Font").AddComponent<UIFont>();
            Kit.Set(c, "header", Prefabs.Child(career, "Label-Header").AddComponent<UILabel>());
            Kit.Set(c, "message", message);
            Kit.Set(c, "baloonBackground", Prefabs.Child(career, "Baloon").transform);
            Kit.Set(c, "buttons", new[] { next });
            Kit.Set(c, "character", Prefabs.Child(career, "Texture-Character").AddComponent<UITexture>());
            Prefabs.Add("UIAssetBundleRace", career);
            // The map screen has to exist for the map scene that follows the tutorial's end.
            Prefabs.Add("UIAssetBundleMap", Prefabs.Screen("Screen-MapMain"));
        }

        // The tutorial: its start message, the slow motion on the first perfect shift until the next press, its end message to the map.
        [Test]
        public void TutorialRaceSlowsOnTheFirstPerfectShiftAndEndsOnTheMap()
        {
            TutorialPopups();
            Localization.instance.Set("tutorial-raceEnd-next", "next");
            LoadRace("RaceTutorial");
            Run(() => Shown("Popup-TutorialMessage"), "start message");
            RevAndLaunch();
            // Below 0.01 means the game is nearly frozen, not merely slowed.
            Run(() => Time.timeScale < 0.01f, "slow motion on the perfect shift");
            Assert.AreEqual(Grade.PERFECT, Controller.ShiftGrade);
            Touch("_gearUp");
            // An exact 1 proves full speed is restored, not just raised.
            Run(() => Time.timeScale == 1f, "the press ends the slow motion");
            DriveToFinish();
            Run(() => Shown("Popup-CareerMessage"), "end message");
            // The path follows the Buttons-Next/Button-Next children built in TutorialPopups.
            Kit.Press(Screen("Popup-CareerMessage").transform.Find("Buttons-Next/Button-Next").gameObject);
            Run(() => Application.loadedLevelName == "Map", "map");
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Retry on the results screen: the loading screen comes up, the cars are rebuilt, the same driving gives the same time.
        [Test]
        public void RetryRunsTheSameRaceAgain()
        {
            Event();
            LoadRace("Race");
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results");
            float first = Stats.TimeEnd;
            AbstractResultScreenController.RestartRace();
            Run(() => Env.playerCar != null && Controller.FirstAccelCallback != null, "race ready again");
            // The loading screen shown for the retry must be gone once the race is ready.
            Assert.IsFalse(UIScreenStaticManager.GetLoadingScreen().activeSelf);
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results again");
            Assert.AreEqual(first, Stats.TimeEnd, 1e-3);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
