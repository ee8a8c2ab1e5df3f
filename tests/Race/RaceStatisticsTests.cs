using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Race
{
    // The race's numbers: the finish time between physics ticks, the distance marks, and the results panel that shows them.
    [TestFixture]
    public class RaceStatisticsTests : RaceFixture
    {
        // The finish falls between two ticks: its time is interpolated there, and the 1/8 mark of a quarter mile driven
        // the same way is timed as the 1/8 race's finish.
        [Test]
        public void FinishTimeIsInterpolatedBetweenTicksAndMarksAgreeWithIt()
        {
            RaceTuning.testDistance = Distance.DISTANCE_1_8;
            LoadRace("RaceTuningAlone");
            // The finish distance is the x offset of the finish checker from the start point.
            float finish = Kit.Field<FinishCheckerOnTick>(Race<global::Race>(), "FinishChecker").transform.position.x - Env.startPoint.position.x;
            var samples = new List<KeyValuePair<int, float>>();
            // Each sample pairs the tick, counted from DEFAULT_START_TICK, with the front point's
            // distance past the start.
            Drive(1f, () => { samples.Add(new KeyValuePair<int, float>(PhysicsTick - global::Race.DEFAULT_START_TICK, PlayerCar.frontPoint.position.x - Env.startPoint.position.x)); return false; });
            Run(() => Shown("Screen-RaceResults"), "results");
            // This is the first sample at or past the finish. The car starts behind it, so i is at
            // least 1.
            int i = samples.FindIndex(s => s.Value >= finish);
            var a = samples[i - 1]; var b = samples[i];
            // The two samples must be consecutive ticks, so the crossing lies within one tick.
            Assert.AreEqual(a.Key + 1, b.Key);
            // For example, at tick 100 and 200.0, tick 101 and 202.0, with the finish at 201.5:
            // 100.75 ticks, or 2.015 s at a 0.02 s step.
            float linear = (a.Key + (finish - a.Value) / (b.Value - a.Value)) * Time.fixedDeltaTime;
            Assert.AreEqual(linear, Stats.TimeEnd, 0.002f);
            float eighth = Stats.TimeEnd;

            RaceTuning.testDistance = Distance.DISTANCE_1_4;
            LoadRace("RaceTuningAlone");
            Drive();
            Run(() => Shown("Screen-RaceResults"), "results");
            var marks = Stats.DistanceData;
            // Marks are keyed by the Distance name. The 1/8 mark on a 1/4 drive must equal the 1/8
            // race's finish.
            Assert.AreEqual(eighth, marks[Distance.DISTANCE_1_8.ToString()].time, 0.002f);
            var order = new[] { Distance.DISTANCE_60FT, Distance.DISTANCE_330FT, Distance.DISTANCE_1_8, Distance.DISTANCE_1000FT, Distance.DISTANCE_1_4 };
            // Marks taken in increasing distance must have non-decreasing times.
            CollectionAssert.IsOrdered(order.Select(d => marks[d.ToString()].time));
            // No tolerance here: the 1/4 mark is the finish time itself.
            Assert.AreEqual(Stats.TimeEnd, marks[Distance.DISTANCE_1_4.ToString()].time);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }

        /// <summary>
        /// Labels are assigned by field name, so each string must match a field of
        /// ScreenRaceResultsPlayerStats.
        /// </summary>
        static ScreenRaceResultsPlayerStats StatsView(GameObject panel, string name)
        {
            var view = Prefabs.Child(panel, name).AddComponent<ScreenRaceResultsPlayerStats>();
            foreach (var f in new[] { "labelTime60", "labelTime60Name", "labelTime100", "labelTime100Name", "labelTopSpeed", "labelTime18Name", "labelTime18", "labelTime14Name", "labelTime14", "labelTime12Name", "labelTime12", "labelReactionTime" })
                Kit.Set(view, f, Prefabs.Child(view.gameObject, f).AddComponent<UILabel>());
            return view;
        }

        static string Label(ScreenRaceResultsPlayerStats view, string field) { return Kit.Field<UILabel>(view, field).text; }

        /// <summary>
        /// Two decimals plus the localized unit, so 6.789 becomes "6.79" followed by the labelSEC
        /// text.
        /// </summary>
        static string Sec(float t) { return t.ToString("0.00") + " " + Localization.instance.Get("labelSEC"); }

        // After a career race the results panel shows both racers' 0-60 mph (0-100 km/h) time, top speed, mark times and reaction
        // time, and no maintenance when the race start charged none.
        [Test]
        public void ResultsPanelShowsBothRacersNumbers()
        {
            Event();
            LoadRace("Race");
            float top = 0f;
            // The top speed is tracked every step, in whichever unit Options selects, to compare
            // with the reported one.
            Drive(1f, () => { top = Mathf.Max(top, Options.IsMetric ? PlayerCar.pelvaLix.speedKMH : PlayerCar.pelvaLix.speedMPH); return false; });
            Run(() => Shown("Screen-RaceResults"), "results");
            var panel = Prefabs.Screen("Panel-Results");
            panel.SetActive(true);
            var sub = panel.AddComponent<ScreenRaceResultsSubPanel>();
            var player = StatsView(panel, "Stats-Player");
            var opponent = StatsView(panel, "Stats-Opponent");
            var maintenance = Prefabs.Child(panel, "Button-Maintenance");
            Prefabs.Child(maintenance, "Label").AddComponent<UILabel>();
            Kit.Set(sub, "statsPlayer", player);
            Kit.Set(sub, "statsOpponent", opponent);
            Kit.Set(sub, "maintenanceButton", maintenance);
            Kit.Set(sub, "ObjectsToShift", new List<Transform>());
            // Init fills the panel from the statistics of the race just run.
            sub.Init();

            Assert.AreEqual(top, Stats.TopSpeed, 0.5f);
            Assert.AreEqual(Sec(Stats.Time60), Label(player, "labelTime60"));
            Assert.AreEqual(Stats.TopSpeed.ToString("0.00") + " " + Localization.instance.Get(Options.IsMetric ? "labelKMH" : "labelMPH"), Label(player, "labelTopSpeed"));
            // Despite their names, labelTime18, labelTime14 and labelTime12 carry the 60 ft, 330
            // ft and 1/8 mark times.
            Assert.AreEqual(Sec(Stats.DistanceData[Distance.DISTANCE_60FT.ToString()].time), Label(player, "labelTime18"));
            Assert.AreEqual(Sec(Stats.DistanceData[Distance.DISTANCE_330FT.ToString()].time), Label(player, "labelTime14"));
            Assert.AreEqual(Sec(Stats.DistanceData[Distance.DISTANCE_1_8.ToString()].time), Label(player, "labelTime12"));
            // This career race has no reaction phase, so no reaction time is shown.
            Assert.AreEqual("N/A", Label(player, "labelReactionTime"));
            var opp = global::TwoCarRace.OpponentStatistics;
            Assert.AreEqual(Sec(opp.Time60), Label(opponent, "labelTime60"));
            Assert.AreEqual(Sec(opp.DistanceData[Distance.DISTANCE_1_8.ToString()].time), Label(opponent, "labelTime12"));
            Assert.Less(Stats.DistanceData[Distance.DISTANCE_1_8.ToString()].time, opp.DistanceData[Distance.DISTANCE_1_8.ToString()].time, "the winner is ahead at the 1/8 mark");
            Assert.IsFalse(maintenance.activeSelf);
            // The charge under the maintenance8 text is zero, which matches the hidden button.
            Assert.AreEqual(0, Get<MaintenanceCalculator>().Maintenances[Localization.instance.Get("maintenance8")]);
            CollectionAssert.IsEmpty(Engine.Exceptions);
        }
    }
}
