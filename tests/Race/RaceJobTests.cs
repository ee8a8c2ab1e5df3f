using System.Linq;
using EVTELIX;
using NUnit.Framework;
using UnityEngine;

namespace Tests.Race
{
    [TestFixture]
    public class RaceJobTests : RaceFixture
    {
        [Test]
        public void CareerEventRaceAgainstRecordedOpponentEndsInAwardsAndResults()
        {
            Event();
            LoadRace("Race");
            RevAndLaunch();
            System.Console.WriteLine("DBG launch opt " + Controller.OptimalLaunchRpm + " rpm " + PlayerCar.pelvaLix.rpm + " grade " + Stats.RaceStartGrade);
            int t = 0;
            DriveToFinish(1f, () => { if (++t % 25 == 0) System.Console.WriteLine("DBG t=" + PhysicsTick + " v=" + PlayerCar.pelvaLix.speedKMH + " g=" + PlayerCar.pelvaLix.gear + " rpm=" + PlayerCar.pelvaLix.rpm + " x=" + (PlayerCar.frontPoint.position.x - Env.startPoint.position.x) + " opp=" + (global::TwoCarRace.OpponentStatistics != null ? 0 : 0)); return false; });
            System.Console.WriteLine("DBG time " + Stats.TimeEnd + " opp " + TwoCarRace.OpponentStatistics.TimeEnd + " launch " + Stats.RaceStartGrade + " tick " + PhysicsTick + " works " + PlayerCar.pelvaLix.isEngineWorks);
            Run(() => Screen("Screen-RaceResults") != null && Screen("Screen-RaceResults").gameObject.activeSelf, "results");
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
