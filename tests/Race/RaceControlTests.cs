using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Race
{
    // The HUD's controls and their grades, and what the physics gives for them.
    [TestFixture]
    public class RaceControlTests : RaceFixture
    {
        [Test]
        public void AcceleratorHeldThroughTheStartIsAnOverRevLaunch()
        {
            // Makes this event the GameEventManager's current one before the scene loads.
            Event();
            LoadRace("Race");
            // Held from before the start and never lifted, unlike RevAndLaunch.
            Touch("_accel", true);
            Run(() => PlayerCar.CarStarted(), "launch");
            Assert.AreEqual(Grade.BAD, Stats.RaceStartGrade);
            Assert.IsTrue(Kit.Field<Animation>(Hud, "hudMessage").IsPlaying("Over_rev"));
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void LaunchBeforeTheGreenLightDisqualifies()
        {
            Event(reaction: true);
            LoadRace("RaceReaction");
            Touch("_accel");
            Run(() => PhysicsTick >= 180, "countdown");
            // Pressed while the countdown is still running.
            Touch("_launch");
            Run(() => Controller.IsEnded(), "disqualified");
            Assert.IsTrue(Hud.IsPlayingDisqualified());
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Solo tuning races: the same car shifting late gains over shifting early; a stronger engine beats both.
        [Test]
        public void BetterShiftsAndAStrongerCarGiveShorterTimes()
        {
            float[] times = new float[3];
            for (int i = 0; i < 3; i++)
            {
                // Only the third run swaps in the stronger car: 320 × 1.3 = 416 N·m peak.
                if (i == 2) Resources.Assets[CarName + "-race/" + CarName] = Car(CarName, 1.3f);
                RaceTuning.testDistance = Distance.DISTANCE_1_8;
                LoadRace("RaceTuningAlone");
                // The second run shifts at 0.75 of each optimal point. The first and third runs
                // shift at the point itself.
                Drive(i == 1 ? 0.75f : 1f);
                Run(() => Shown("Screen-RaceResults"), "results");
                times[i] = Stats.TimeEnd;
            }
            Assert.Less(times[0], times[1], "optimal shifts beat early shifts");
            Assert.Less(times[2], times[0], "more torque is faster");
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Nitro from the tuned details the tuning screen passes: its torque bonus shortens the time; fired late it runs to the
        // finish, and its switch entry gets the length from its start to the finish.
        [Test]
        public void NitroToTheFinishIsFasterAndLoggedToTheFinish()
        {
            float[] times = new float[2];
            for (int i = 0; i < 2; i++)
            {
                // Cloned each run, so the changes never reach the profile's stock details.
                RaceTuning.testCarDetails = Settings.Profile.PlayerCars.CurrentCar.StockCar.Details.Clone();
                RaceTuning.testCarDetails.NitroTorqueBonus = 80;
                RaceTuning.testCarDetails.NitroDurationInMillis = 5000;
                RaceTuning.testDistance = Distance.DISTANCE_1_8;
                LoadRace("RaceTuningAlone");
                // i is read each time Drive polls, so only the second run fires the nitro.
                Drive(1f, () => i == 1 && PhysicsTick > 525);
                Run(() => Shown("Screen-RaceResults"), "results");
                times[i] = Stats.TimeEnd;
            }
            Assert.Less(times[1], times[0], "the nitro's torque bonus");
            Assert.IsTrue(PlayerCar.IsTurboChargeActive());
            var nitro = Stats.SwitchDataList.Single(d => d.type == SwitchType.NITRO);
            // Fired late, it lasts to the finish: at relativePosition 0.7, lengthPercents is 0.3.
            Assert.AreEqual(1f - nitro.relativePosition, nitro.lengthPercents, 0.01f);
            Assert.IsTrue(Stats.SwitchDataList.Where(d => d.type == SwitchType.GEAR).All(d => d.lengthPercents == 0f));
            var details = Kit.Field<RaceDetails>(Race<RaceTuningAlone>(), "RaceDetails");
            // The finish time in physics ticks after the start tick. For example, 8 s at
            // fixedDeltaTime 0.02 is 400 ticks. A tolerance of 1 covers rounding.
            Assert.AreEqual(global::Race.DEFAULT_START_TICK + Mathf.RoundToInt(times[1] / Time.fixedDeltaTime), details.NitroEnd, 1, "nitro on to the finish");
            Assert.Greater(details.NitroStart, 300);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // The final drive typed on the tuning screen (x1000) is the race car's, and changes the time.
        [Test]
        public void TuningTestRacesWithTheFinalDriveTypedIn()
        {
            float[] times = new float[2];
            for (int i = 0; i < 2; i++)
            {
                RaceTuning.testCarDetails = Settings.Profile.PlayerCars.CurrentCar.StockCar.Details.Clone();
                // Typed ×1000: 3500 is 3.5 and 4250 is 4.25.
                RaceTuning.testCarDetails.FinalDrive = i == 0 ? 3500 : 4250;
                RaceTuning.testDistance = Distance.DISTANCE_1_8;
                LoadRace("RaceTuningAlone");
                // Read after the load, so the check reaches the physics the race actually uses.
                PlayerCar.pelvaLix.GetCarDesc(out var desc);
                Assert.AreEqual(i == 0 ? 3.5f : 4.25f, desc.gearBox.finalDrive, 0.001f);
                Drive();
                Run(() => Shown("Screen-RaceResults"), "results");
                times[i] = Stats.TimeEnd;
            }
            Assert.AreNotEqual(times[0], times[1]);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Each shift graded from the rpm against the optimal shift point: early, good, perfect, late; with the car's own shift
        // delay the engine does not flare while a shift is under way, so each gear is graded on its own.
        [Test]
        public void ShiftsAreGradedEarlyGoodPerfectLate()
        {
            RaceTuning.testDistance = Distance.DISTANCE_1_2;
            LoadRace("RaceTuningAlone");
            RevAndLaunch();
            // Gear g shifts at gearCoefs[g - 1] of its point: first gear at 0.85, fourth at 1.
            DriveToFinish(gearCoefs: new[] { 0.85f, 0.92f, 0.97f, 1f });
            Run(() => Shown("Screen-RaceResults"), "results");
            CollectionAssert.AreEqual(new[] { Grade.NA, Grade.GOOD, Grade.PERFECT, Grade.BAD }, Stats.SwitchDataList.Select(d => d.grade).ToArray());
            var details = Kit.Field<RaceDetails>(Race<RaceTuningAlone>(), "RaceDetails");
            CollectionAssert.AreEqual(new[] { Quality.POOR, Quality.GOOD, Quality.PERFECT, Quality.POOR }, details.GearQuality);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Held on the limiter of the event's car (the opponent's) tuned past its stock limit, with the durability the server sends: the engine blows,
        // the race ends without awards on the engine-blown screen.
        [Test]
        public void OverRevvingPastTheStockLimitBlowsTheEngine()
        {
            var car = Car(CarName);
            var physics = car.GetComponent<PELVALIXCar>();
            // The car's own limit is raised to 7900 from the 6800 in Desc, and the modified car
            // replaces the fixture's under both asset keys.
            var desc = Kit.Field<PelvaLix.CarDesc>(physics, "m_desc");
            desc.engine.cutRPM = 7900f;
            Kit.Set(physics, "m_desc", desc);
            Resources.Assets[CarName + "-race/" + CarName] = car;
            Resources.Assets["Generated/CarDragRace/" + CarName] = car.gameObject;
            Settings.Profile.PlayerCars.CurrentCar.StockCar.Details.Durability = 50;
            var tuned = Get<GameEventManager>().offlineOpponentCar;
            tuned.Details = tuned.StockCar.Details.Clone();
            // 8000 is above the 7000 stock limiter in Desc. Event(opponentCar: true) puts the
            // player in this car.
            tuned.Details.RevLimiter = 8000;
            Event(opponentCar: true);
            LoadRace("Race");
            // Shift points at 1.5× the optimal ones keep the engine on the limiter.
            Drive(1.5f);
            Assert.IsTrue(Stats.EngineBlown);
            Assert.IsTrue(Kit.Field<Animation>(Hud, "hudMessage").IsPlaying("EngineBlown"));
            Assert.Greater(PlayerCar.pelvaLix.rpm, 7070f);
            Run(() => Shown("Screen-RaceResults-EngineBlown"), "engine blown screen");
            Assert.IsFalse(Stats.WonSomething);
            Assert.IsFalse(Stats.Winner);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Up to third gear straight after the launch: the clutch slips at a crawl, the engine stalls, the race ends without awards.
        [Test]
        public void ThirdGearAtACrawlStallsTheEngine()
        {
            Event();
            LoadRace("Race");
            RevAndLaunch();
            // Touched every frame until third gear, since one press may not land while a shift is
            // under way.
            Run(() => { Touch("_gearUp"); return PlayerCar.pelvaLix.gear == 3; }, "third gear");
            // Lifted at once, so no fourth gear follows.
            Button("_gearUp").fakeTouch = false;
            Run(() => Controller.IsEnded(), "stall");
            Assert.IsTrue(Stats.EngineStalled);
            Assert.IsFalse(PlayerCar.pelvaLix.isEngineWorks);
            Run(() => Shown("Screen-RaceResults-EngineBlown"), "race end screen");
            Assert.IsFalse(Stats.WonSomething);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
