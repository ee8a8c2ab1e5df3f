/*
 * Starts a test race driven by the crew driver. The four distance checkboxes act as a radio group
 * whose checked index sets the static RaceDriver.RaceDistance, and activation selects the first
 * one. Starting checks that the member is available and routes a sleeping driver through the
 * not-enough popup. Using the driver clears the current game event, records the current scene and
 * loads the RaceDriver scene.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class ScreenCrewMemberDriverController : UIScreenAbstractController {
    [Inject]
    private GameEventManager gameEventManager;
    [Inject]
    private CrewManager crewManager;
    [Inject]
    private EVTELIX.Settings _settings;

    public UIAnimatedCheckbox[] distanceSelectionButtons;

    public ScreenCrewMemberIcon memberIcon;
    public UILabel title;
    public UILabel action;

    private void OnScreenActivated() {
        DependencyInjector.Inject(this);
        title.text = Localization.instance.Get("expertDriver");
        action.text = Localization.instance.Get("expertDriverDesc");

        SetTestRaceDistance(distanceSelectionButtons[0].gameObject); //Select 1 mile by default
        RaceDriver.RaceDistance = Distance.DISTANCE_1; // For test events we need to setup race distance
    }

    private void SetTestRaceDistance(GameObject buttonGO) {
        // The loop is fixed at four, so distanceSelectionButtons needs at least four entries.
        // Indexes 0 to 3 map to DISTANCE_1, DISTANCE_1_2, DISTANCE_1_4 and DISTANCE_1_8 in that
        // order.
        for(int i=0; i<4; i++) {
            distanceSelectionButtons[i].isChecked = distanceSelectionButtons[i].gameObject == buttonGO;

            if(distanceSelectionButtons[i].isChecked) {
                switch(i) {
                    case 0:
                        RaceDriver.RaceDistance = Distance.DISTANCE_1;
                        break;
                    case 1:
                        RaceDriver.RaceDistance = Distance.DISTANCE_1_2;
                        break;
                    case 2:
                        RaceDriver.RaceDistance = Distance.DISTANCE_1_4;
                        break;
                    case 3:
                        RaceDriver.RaceDistance = Distance.DISTANCE_1_8;
                        break;
                }
            }
        }
    }
	
	private void StartTestRace() {
        if (memberIcon.IsMemberAvailable())
        {
            if (memberIcon.IsMemberSleeps())
            {
                // Both paths pass a default-constructed Price.
                UIScreenStaticManager.ShowNotEnoughPopup(
                    new Price(), 
                    _settings.Profile.PlayerCars.CurrentCar.StockCar, 
                    CrewSpeciality.RACER, 
                    UseDriver
                    );
            }
            else
            {
                UseDriver(new Price());
            }
        }
        else
        {
            UIScreenStaticManager.Alert("Crew member not available");
        }
	}

    private void UseDriver(Price price)
    {
        // The scene change happens only in the completion callback of UseCrewDriver.
        crewManager.UseCrewDriver(_settings.Profile, price, () =>
        {
            gameEventManager.CurrentEvent = null;
            // The scene being left is recorded before RaceDriver is loaded.
            RaceDriver.PreviousScene = Application.loadedLevelName;
            UIScreenStaticManager.LoadScene("RaceDriver");
        });
    }
}
