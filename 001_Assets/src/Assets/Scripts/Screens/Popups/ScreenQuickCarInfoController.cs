/*
 * Popup with quick facts about the player's current car: its name, how many upgrades are
 * installed, and its record top speed and best time at four distances. Activation calls SyncInfo,
 * which does nothing until a profile exists. The rename button opens the rename popup with
 * SyncCarName as its callback, so the name label refreshes from there. The upgrade and tune
 * buttons take the player to the matching screen in the Garage scene, closing this popup and the
 * garage main screen first when they are already in that scene.
 */
using System;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using Upgrades = EVTELIX.Upgrades;

public class ScreenQuickCarInfoController : UIScreenAbstractController
{
    [Inject]
    private EVTELIX.Settings _settings;
    [Inject]
    private CarAssetManager _carAssetManager;
    [Inject]
    private UIAssetManager _uiAssetManager;

    [SerializeField]
    private UILabel labelCarName;
    [SerializeField]
    private UILabel labelRacesWon;
    [SerializeField]
    private UILabel labelUpgradesInstalled;
    /// <summary>
    /// Indexed by the distance order used in SyncParameters, so it needs at least four entries.
    /// </summary>
    [SerializeField]
    private UILabel[] carTopSpeeds;
    [SerializeField]
    private UILabel[] carBestTimes;

    protected override void OnActivated()
    {
        SyncInfo();
    }

    public void SyncInfo()
    {
        if (_settings.Profile != null)
        {
            SyncCarName();

            // The races-won value is a fixed placeholder string.
            labelRacesWon.text = "???/???";

            SyncParameters();
        }
    }

    /// <summary>
    /// The unused UIScreen parameter lets this method serve directly as the InstantiateScreen
    /// callback.
    /// </summary>
    private void SyncCarName(UIScreen screen = null)
    {
        var customName = _settings.Profile.PlayerCars.CurrentCar.Name;
        var name = _settings.Profile.PlayerCars.CurrentCar.ModelName;
        // An empty or null custom name falls back to the model name.
        labelCarName.text = !string.IsNullOrEmpty(customName) ? customName : name;

    }

    private void SyncParameters()
    {
        var currentCar = _settings.Profile.PlayerCars.CurrentCar;
        labelUpgradesInstalled.text = _settings.Profile.PlayerCars.CurrentCar.GetTotalInstalledUpgradesCount() + "/" + _settings.Profile.PlayerCars.CurrentCar.GetTotalUpgradesCount();

        // The order of this array sets which label index each distance fills: 1/8 goes to index 0
        // and the full distance to index 3.
        var distances = new [] {
            Distance.DISTANCE_1_8,
            Distance.DISTANCE_1_4,
            Distance.DISTANCE_1_2,
            Distance.DISTANCE_1
        };

        var distanceIndex = 0;

        var secondPostfix = " " + Localization.instance.Get("labelSEC");
        // Only the unit label is chosen from the metric option; the number is printed as
        // FromFixedFloat returns it.
        var kilometerPerHourPostfix = " " + Localization.instance.Get(Options.IsMetric ? "labelKMH" : "labelMPH");

        foreach (var distance in distances)
        {
            PlayerCarRecords records = currentCar.GetRecord(distance);

            if (records != null)
            {
                // Records are stored as fixed-point values; the speed is shown with 2 decimals and
                // the time with 3.
                carTopSpeeds[distanceIndex].text = Upgrades.FromFixedFloat(records.TopSpeed).ToString("0.00") + kilometerPerHourPostfix;
                carBestTimes[distanceIndex].text = Upgrades.FromFixedFloat(records.BestTime).ToString("0.000") + secondPostfix;
            }
            else
            {
                // A distance with no record shows "N/A" in both its labels.
                carTopSpeeds[distanceIndex].text = "N/A";
                carBestTimes[distanceIndex].text = "N/A";
            }

            distanceIndex++;
        }
    }

    private void OnRenameCarPressed()
    {
        // Prevents opening a second rename popup over a visible one.
        if (UIScreenStaticManager.IsScreenVisible("Popup-OwnedCarRename"))
            return;

        UIScreenStaticManager.InstantiateScreen(_uiAssetManager.GetPrefab("Popup-OwnedCarRename"), null, SyncCarName);
    }

    private void OnUpgradeCarPressed()
    {
        if (Application.loadedLevelName.Equals("Garage"))
        {
            // Inside Garage, this popup closes first and then the garage main screen, and only
            // then does the upgrades screen open. If the main screen isn't found, the scene is
            // loaded with the target screen instead.
            uiScreen.Deactivate(() =>
            {
                var garageScreen = UIScreenStaticManager.GetUIScreen("Screen-GarageMain");
                if (garageScreen != null)
                {
                    garageScreen.Deactivate(() => UIScreenStaticManager.InstantiateScreen("Screen-Upgrades-3D"));
                }
                else
                {
                    UIScreenStaticManager.LoadScene("Garage", "Screen-Upgrades-3D");
                }
            });
        }
        else
        {
            // From any other scene, Garage is loaded with the upgrades screen as its start screen.
            UIScreenStaticManager.LoadScene("Garage", "Screen-Upgrades-3D");
        }
    }

    private void OnTuneCarPressed()
    {
        if (Application.loadedLevelName.Equals("Garage"))
        {
            // Same sequence as the upgrade button, but ending on the tuning screen.
            uiScreen.Deactivate(() =>
            {
                var garageScreen = UIScreenStaticManager.GetUIScreen("Screen-GarageMain");
                if (garageScreen != null)
                {
                    garageScreen.Deactivate(() => UIScreenStaticManager.InstantiateScreen("Screen-Tuning"));
                }
                else
                {
                    UIScreenStaticManager.LoadScene("Garage", "Screen-Tuning");
                }
            });
        }
        else
        {
            UIScreenStaticManager.LoadScene("Garage", "Screen-Tuning");
        }

    }
}
