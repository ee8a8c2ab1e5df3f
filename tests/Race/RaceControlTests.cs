using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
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
            Event();
            LoadRace("Race");
            Touch("_accel", true);
            Run(() => PlayerCar.CarStarted(), "launch");
            Assert.AreEqual(Grade.BAD, Stats.RaceStartGrade);
            Assert.IsTrue(Field<Animation>(Hud, "hudMessage").IsPlaying("Over_rev"));
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        [Test]
        public void LaunchBeforeTheGreenLightDisqualifies()
        {
            Event(reaction: true);
            LoadRace("RaceReaction");
            Touch("_accel");
            Run(() => PhysicsTick >= 180, "countdown");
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
                if (i == 2) Resources.Assets[CarName + "-race/" + CarName] = Car(CarName, 1.3f);
                RaceTuning.testDistance = Distance.DISTANCE_1_8;
                LoadRace("RaceTuningAlone");
                Drive(i == 1 ? 0.75f : 1f);
                Run(() => Shown("Screen-RaceResults"), "results");
                times[i] = Stats.TimeEnd;
            }
            Assert.Less(times[0], times[1], "optimal shifts beat early shifts");
            Assert.Less(times[2], times[0], "more torque is faster");
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
