/*
 * Fills the player's post-race statistics screen: the win or lose banner, car info, acceleration
 * times, top speed, a fixed set of distance rows and one spawned view per recorded switch. On
 * activation it reads Race.PlayerStatistics once and maps the distance rows onto split points that
 * depend on the race length. Each split goes to a ResultStatsDistanceController. Switch views are
 * instantiated from a named prefab under a container, and each gets its overall index, its gear
 * index and the total count. base.OnActivated runs last, after every label is filled.
 */
using UnityEngine;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class ResultStatsController : AbstractResultScreenController
{			
	[SerializeField] private GameObject winnerBanner;
	[SerializeField] private GameObject looserBanner;
	[SerializeField] private ScreenRaceResultsCarInfo playerCarInfo;		
	[SerializeField] private UILabel labelAcc60mphTitle;	
	[SerializeField] private UILabel labelAcc60mph;
	[SerializeField] private UILabel labelAcc100mphTitle;	
	[SerializeField] private UILabel labelAcc100mph;
	[SerializeField] private UILabel labelTopSpeed;
	[SerializeField] private ResultStatsDistanceController distance0;
	[SerializeField] private ResultStatsDistanceController distance18;
	[SerializeField] private ResultStatsDistanceController distance14;
	[SerializeField] private ResultStatsDistanceController distance12;
	[SerializeField] private ResultStatsDistanceController distance1;
	[SerializeField] private ResultStatsDistanceController distance1000FT;
	[SerializeField] private Transform PlayerSwitchesContainerTransform;
	[SerializeField] private string PrefabNamePlayerSwitches = "Element-RaceStats-SwitchView-Top";

	protected override void OnActivated()
	{
		FullPlayerStatistics playerStatistics = Race.PlayerStatistics;
					
		if(winnerBanner != null)
		{
			winnerBanner.SetActive(playerStatistics.Winner);
		}
		
		if(looserBanner != null)
		{
			looserBanner.SetActive(!playerStatistics.Winner);
		}	

		playerCarInfo.Init(settings.Profile.PlayerCars.CurrentCar);

		// The title key gets a "-metric" suffix in metric mode, so both forms of the localized key
		// must exist.
		labelAcc60mphTitle.text = Localization.instance.Get("carAccelerationTime"+(Options.IsMetric ? "-metric" : string.Empty)).ToLower();		
		
		// A time no greater than float.Epsilon is treated as not recorded, so a "-.--" placeholder
		// is shown instead of 0.00.
		if (playerStatistics.Time60 > float.Epsilon)
		{
			float value = Mathf.Round(playerStatistics.Time60*100)/100f;				
			labelAcc60mph.text = value.ToString("#0.00") + " " + Localization.instance.Get("labelSEC");
		}
		else
		{
			labelAcc60mph.text = "-.-- " + Localization.instance.Get("labelSEC");
		}

		labelAcc100mphTitle.text = Localization.instance.Get("carAccelerationTime100"+(Options.IsMetric ? "-metric" : string.Empty)).ToLower();		

		if (playerStatistics.Time100 > float.Epsilon)
		{
			float value = Mathf.Round(playerStatistics.Time100*100)/100f;				
			labelAcc100mph.text = value.ToString("#0.00") + " " + Localization.instance.Get("labelSEC");
		}
		else
		{
			labelAcc100mph.text = "-.-- " + Localization.instance.Get("labelSEC");
		}

		// The value is formatted as stored; only the unit suffix follows Options.IsMetric.
		float topSpeed = Mathf.Round(playerStatistics.TopSpeed*100)/100f;
		labelTopSpeed.text = topSpeed.ToString("#0.00") + " " + (Options.IsMetric ? Localization.instance.Get("labelKMH") : Localization.instance.Get("labelMPH"));

		// The start row is filled for every race length; the other rows get their splits from the
		// race distance below.
		CheckInitDistance(distance0, Distance.DISTANCE_0, playerStatistics);
		
		// The four shared rows keep their field names but show shorter splits in shorter races,
		// e.g. in a 1/8 race distance18 shows the 60 ft split and distance1 the finish. Only the
		// 1/4 race shows the 1000 ft row. A race distance not listed here leaves these rows as
		// they were.
		if (playerStatistics.RaceDistance == Distance.DISTANCE_1)
		{
			CheckInitDistance(distance18, Distance.DISTANCE_1_8, playerStatistics);
			CheckInitDistance(distance14, Distance.DISTANCE_1_4, playerStatistics);
			CheckInitDistance(distance12, Distance.DISTANCE_1_2, playerStatistics);
			CheckInitDistance(distance1, Distance.DISTANCE_1, playerStatistics);					
			distance1000FT.gameObject.SetActive(false);
		}
		else
		if (playerStatistics.RaceDistance == Distance.DISTANCE_1_2)
		{
			CheckInitDistance(distance18, Distance.DISTANCE_330FT, playerStatistics);
			CheckInitDistance(distance14, Distance.DISTANCE_1_8, playerStatistics);
			CheckInitDistance(distance12, Distance.DISTANCE_1_4, playerStatistics);
			CheckInitDistance(distance1, Distance.DISTANCE_1_2, playerStatistics);		
			distance1000FT.gameObject.SetActive(false);
		}
		else
		if (playerStatistics.RaceDistance == Distance.DISTANCE_1_4)
		{
			CheckInitDistance(distance18, Distance.DISTANCE_165FT, playerStatistics);
			CheckInitDistance(distance14, Distance.DISTANCE_330FT, playerStatistics);
			CheckInitDistance(distance12, Distance.DISTANCE_1_8, playerStatistics);
			CheckInitDistance(distance1, Distance.DISTANCE_1_4, playerStatistics);
			distance1000FT.gameObject.SetActive(true);
			CheckInitDistance(distance1000FT, Distance.DISTANCE_1000FT, playerStatistics);	
		}		
		else
		if (playerStatistics.RaceDistance == Distance.DISTANCE_1_8)
		{
			CheckInitDistance(distance18, Distance.DISTANCE_60FT, playerStatistics);
			CheckInitDistance(distance14, Distance.DISTANCE_165FT, playerStatistics);
			CheckInitDistance(distance12, Distance.DISTANCE_330FT, playerStatistics);
			CheckInitDistance(distance1, Distance.DISTANCE_1_8, playerStatistics);
			distance1000FT.gameObject.SetActive(false);
		}
		
		// i counts every switch and j counts only gear switches, incremented after spawning. For
		// GEAR, other, GEAR the gear indices passed are 0, 1, 1, so a non-gear switch receives the
		// number of gear switches before it.
		uint i = 0;
		// The count is never negative, so Abs here only feeds the cast to the uint the switch
		// views take.
		uint nSwitches = (uint) Mathf.Abs(playerStatistics.SwitchDataList.Count);
		uint j = 0;
		
		foreach (SwitchData data in playerStatistics.SwitchDataList)
		{
			SpawnSwitchView(PrefabNamePlayerSwitches,
				PlayerSwitchesContainerTransform, data, j, i, nSwitches);

			if (data.type == SwitchType.GEAR)
				j++;
			
			i++;
		}

		base.OnActivated();
	}
	
	/// <summary>
	/// Fills a row only when the statistics hold data for that split, keyed by the enum name; a
	/// missing split leaves the row as it was.
	/// </summary>
	private static void CheckInitDistance(ResultStatsDistanceController c, Distance d, FullPlayerStatistics s)
	{
		if (s.DistanceData.ContainsKey(d.ToString()))
		{
			c.Init(s.DistanceData[d.ToString()]);
		}
	}

	/// <summary>
	/// Instantiates the named prefab under parent and initializes its
	/// ResultStatsGearSwitchController, so the prefab must carry that component.
	/// </summary>
	private void SpawnSwitchView(string prefabName, Transform parent, SwitchData switchData, uint gearIndex, uint index, uint count)
	{
		GameObject statsViewPrefab = uiAssetManager.GetPrefab(prefabName);
		GameObject go = statsViewPrefab.Instantiate(parent);
		ResultStatsGearSwitchController statsGO =
			go.GetComponent<ResultStatsGearSwitchController>();
		statsGO.Init(switchData, gearIndex, index, count);
	}

	private void GoToResults()
	{
		// Picks the engine-blown results screen when the engine stalled or blew, and the normal
		// results screen otherwise.
		UIScreenStaticManager.ChangeScreen(gameObject,
			Race.PlayerStatistics.EngineStalled || Race.PlayerStatistics.EngineBlown ? 
				"Screen-RaceResults-EngineBlown" : "Screen-RaceResults");
	}
}
