using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Race
{
    // The race jobs, each from the scene the game loads, run by the frame loop.
    [TestFixture]
    public class RaceJobTests : RaceFixture
    {
        /// <summary>
        /// The opponent's statistics sit in a static field on TwoCarRace, so they are read only
        /// after the results screen shows.
        /// </summary>
        static FullStatistics Opponent => global::TwoCarRace.OpponentStatistics;

        [Test]
        public void CareerRaceAgainstRecordedOpponentEndsInAwardsAndResults()
        {
            Event();
            // Consumables are counted before the race so the award can be checked as growth of
            // this sum rather than as an absolute amount.
            int consumables = Settings.Profile.InventoryItems.Where(i => i.__isset.consumable).Sum(i => i.Amount);
            LoadRace("Race");
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results");
            // The player has to finish first for the Winner and award checks below to hold.
            Assert.Greater(Opponent.TimeEnd, Stats.TimeEnd, "the recorded opponent shifts early");
            Assert.IsTrue(Stats.Winner);
            Assert.IsNotNull(Stats.Awards);
            // The result is discarded, so the loop fails the test only through an exception thrown
            // for a blueprint's car, category or schema.
            foreach (var b in Stats.Awards.CollectedInventoryItems.Select(i => i.UpgradeBlueprint)) // the awarded blueprints fit the car's upgrades
                EVTELIX.Upgrades.CalculateInfluence(new EVTELIX.Upgrades.UpgradeInfluence(), Settings.Cars[b.CarId].Upgrades, b.Category, UpgradeUnit.UNIT_1, b.Schema);
            Assert.Greater(Settings.Profile.InventoryItems.Where(i => i.__isset.consumable).Sum(i => i.Amount), consumables, "awards reach the profile");
            var car = Settings.Profile.PlayerCars.CurrentCar;
            // The car's stored 0-60 time must match the race's own figure to within a millisecond.
            Assert.AreEqual(Stats.Time60, car.Time60mphInSeconds, 1e-3);
            var details = Kit.Field<RaceDetails>(Race<GameEventRace>(), "RaceDetails");
            // RaceTime is whole milliseconds, floored. For example, 10.2346 s gives 10234.
            Assert.AreEqual(Mathf.FloorToInt(Stats.TimeEnd * 1000f), details.RaceTime);
            // One entry per gear change, and the same count of shift grades, for the three changes
            // this drive makes.
            Assert.AreEqual(3, details.GearFrames.Count);
            Assert.AreEqual(3, details.GearQuality.Count);
            Assert.AreEqual(Quality.PERFECT, details.StartQuality);
            // An exception logged by the engine fails the test even when every assertion held.
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        // Online, a new player's career event from the server stand-in: the race runs against its recorded rival to the results, and Retry runs it again.
        [Test]
        public void OnlineCareerRaceAgainstTheServersRivalThenRetry()
        {
            DependencyInjector.components.Clear(); // the services online, as the Initializer leaves them
            var car = Register().PlayerCars.CurrentCar;
            var events = Get<GameEventManager>();
            Assert.IsNull(Call((ok, fail) => events.LoadEvents(car, ok)));
            // First throws if the server gave the car no career event.
            events.CurrentEvent = car.Events.First(e => e.Type == EventType.CAREER);
            // The callback is empty because readiness is polled on the event below.
            events.PrepareRace(car, r => { });
            // The race scene loads only after the event holds a valid prepare response.
            Run(() => events.CurrentEvent.IsRacePrepareResponseValid(), "prepare");
            LoadRace("Race");
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results");
            Assert.Greater(Opponent.TimeEnd, 0f, "the rival replays its run to the finish");
            AbstractResultScreenController.RestartRace();
            // The retry counts as ready only once the player car exists and the controller has its
            // first-accel callback again.
            Run(() => Env.playerCar != null && Controller.FirstAccelCallback != null, "race ready again");
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results again");
            // The server's race count for this car includes both runs.
            Assert.AreEqual(2, User(Settings.Profile).Cars.Items.Single(c => c.Id == car.Id).TotalRaces);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void ReactionRaceTimesTheLaunchAfterTheGreenLight()
        {
            Event(reaction: true);
            LoadRace("RaceReaction");
            Touch("_accel");
            // The light is timed in physics ticks, not frames, so the launch waits on the tick
            // count.
            Run(() => PhysicsTick >= 240, "green light");
            Touch("_launch");
            Run(() => PlayerCar.CarStarted(), "launch");
            // A 0.05 s tolerance either side of the expected reaction.
            Assert.AreEqual(0.32f, Stats.ReactionTime, 0.05f);
            DriveToFinish();
            Run(() => Shown("Screen-RaceResults"), "results");
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void TuningRaceAloneThenAgainstItsGhostSavedInTheProfile()
        {
            // This static is read when the scene loads, so it must be set before LoadRace.
            RaceTuning.testDistance = Distance.DISTANCE_1_8;
            LoadRace("RaceTuningAlone");
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results");
            var best = Settings.Profile.GetTuningTestRaces().GetBest(Distance.DISTANCE_1_8);
            Assert.AreEqual(Stats.TimeEnd, best.GetTime(Distance.DISTANCE_1_8), 1e-3);

            // the tuning screen starts the race against the best ghost: a replay of the inputs just recorded
            RaceTuning.testDistance = Distance.DISTANCE_1_8;
            // The ghost is the opponent game recorded in the best 1/8 entry of the first race.
            RaceTuning.testOpponentGame = best.opponentGame;
            LoadRace("RaceTuning");
            // This drive differs from the recorded one, so the two times can differ.
            Drive(0.9f);
            Run(() => Shown("Screen-RaceResults"), "results");
            // Replaying the same inputs must give the same time to within 1 ms.
            Assert.AreEqual(best.GetTime(Distance.DISTANCE_1_8), Opponent.TimeEnd, 1e-3, "same inputs, same time");
            Assert.Greater(Stats.TimeEnd, Opponent.TimeEnd, "earlier shifts lose to the ghost");
            // Both the alone run and the ghost run are kept in the 1/8 list.
            Assert.AreEqual(2, Settings.Profile.GetTuningTestRaces().racesDistance18.Count);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
