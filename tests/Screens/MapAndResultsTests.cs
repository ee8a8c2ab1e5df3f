using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The map's clan screens and the race results' shared buttons, offline.
	[TestFixture]
	public class MapAndResultsTests : ScreenFixture
	{
		static string L(string key) { return Localization.instance.Get(key); }

		// The race hands over its statistics (awards won) and the event raced; Retry after missed awards warns, then restarts once.
		[Test]
		public void RetryAfterMissedAwardsWarnsThenRestartsOnce()
		{
			Prefab("Screen-RaceResults").AddComponent<AbstractResultScreenController>();
			Load();
			var stats = new GameObject("Race").AddComponent<FullPlayerStatistics>();
			typeof(FullPlayerStatistics).GetProperty("Awards").SetValue(stats, new RaceAwards { ClanPoints = 5 });
			typeof(global::Race).GetProperty("PlayerStatistics").SetValue(null, stats);
			Get<GameEventManager>().CurrentEvent = new GameEvent(new EVTELIX.Network.Thrift.Model.Event { Id = 1, Type = EventType.BATTLE });
			int restarts = 0;
			AbstractResultScreenController.RestartRace = () => restarts++;
			AbstractResultScreenController.AwardsButtonPressed = false;
			var screen = Show("Screen-RaceResults");
			Send(screen, "OnRetryPressed");
			Assert.AreEqual(0, restarts);
			Assert.AreEqual(L("labelMissedRaceAwards"), Alert());
			Assert.AreEqual(1, restarts);
		}
	}
}
