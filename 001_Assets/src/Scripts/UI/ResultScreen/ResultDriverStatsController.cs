/*
 * Fills a driver-comparison result screen with the localized headers and one switch view per entry
 * of the player's and the expert driver's switch lists. Each list goes under its own container,
 * followed by car info for the profile's current car. It overrides OnActivated without calling the
 * base version, so the base button setup does not run here.
 */
using UnityEngine;

public class ResultDriverStatsController : AbstractResultScreenController
{
    [SerializeField]
    private UILabel you;

    [SerializeField]
    private UILabel driver;

    [SerializeField]
    private Transform PlayerSwitchesContainerTransform;

    [SerializeField]
    private Transform DriverSwitchesContainerTransform;

    [SerializeField]
    private ScreenRaceResultsCarInfo carInfo;

    [SerializeField]
    private string PrefabNamePlayerSwitches = "Element-RaceStats-SwitchView-Top";

    [SerializeField]
    private string PrefabNameDriverSwitches = "Element-RaceStats-SwitchView-Bottom";

    protected override void OnActivated()
    {
        you.text = Localization.instance.Get("you");
        driver.text = Localization.instance.Get("expertDriver");
        uint num = 0u;
        uint num2 = (uint)Mathf.Abs(RaceDriver.RacerStatistics.SwitchDataList.Count);
        uint num3 = 0u;
        foreach (SwitchData switchData in RaceDriver.RacerStatistics.SwitchDataList)
        {
            // Each view gets its list position, the list size and the count of gear switches
            // before it. For types GEAR, other, GEAR, the gear indices are 0, 1, 1.
            SpawnSwitchView(PrefabNamePlayerSwitches, PlayerSwitchesContainerTransform, switchData, num3, num, num2);
            if (switchData.type == SwitchType.GEAR)
            {
                num3++;
            }
            num++;
        }
        num = 0u;
        num2 = (uint)Mathf.Abs(RaceDriver.DriverStatistics.SwitchDataList.Count);
        num3 = 0u;
        foreach (SwitchData switchData2 in RaceDriver.DriverStatistics.SwitchDataList)
        {
            SpawnSwitchView(PrefabNameDriverSwitches, DriverSwitchesContainerTransform, switchData2, num3, num, num2);
            if (switchData2.type == SwitchType.GEAR)
            {
                num3++;
            }
            num++;
        }
        carInfo.Init(settings.Profile.PlayerCars.CurrentCar, false);
    }

    private void SpawnSwitchView(string prefabName, Transform parent, SwitchData switchData, uint gearIndex, uint index, uint count)
    {
        // The prefab name passed per list decides which layout is spawned under the given
        // container.
        GameObject prefab = uiAssetManager.GetPrefab(prefabName);
        GameObject gameObject = ObjectExtensions.Instantiate(prefab, parent);
        ResultStatsGearSwitchController component = gameObject.GetComponent<ResultStatsGearSwitchController>();
        component.Init(switchData, gearIndex, index, count);
    }
}
