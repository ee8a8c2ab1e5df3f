/*
 * Drives a two-car event race from the start request to the results. Init asks gameEventManager to
 * start the race, stores the repair and maintenance costs, creates the cars and plays the start
 * cut scene, and ShowLoadingCallback restarts through ReStartResponse. Update lets input skip the
 * cut scenes once the race may start. ReportFinish sends the end-of-race request after every car
 * finishes, while an engine blow or stall ends on the engine-blown screen. Resuming the app
 * mid-race sets raceInterrupted and shows a back-in-race popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class GameEventRace : TwoCarRace
{
    [Inject]
    protected CareerManager careerManager;

    [Inject]
    private MaintenanceCalculator maintenance;

    [Inject]
    private FlurryEvents flurryEvents;

    /// <summary>
    /// Created hidden in CreateCars and reused by both engine endings; ShowLoadingCallback
    /// dereferences it, so it must exist by then.
    /// </summary>
    private UIScreen engineBlownScreen;

    private int crashCost;
    private int maintenanceCost;

    /// <summary>
    /// Set on resume after a pause mid-race, so a start reply arriving afterwards is ignored.
    /// </summary>
    private bool raceInterrupted;

    public override Distance GetDistance()
    {
        return gameEventManager.CurrentEvent.Distance;
    }

	protected override void ShowLoadingCallback()
    {
		base.ShowLoadingCallback();

        engineBlownScreen.gameObject.SetActive(false);

        // Without a valid event id the restart request is skipped and the cars are built at once;
        // a failed request returns to the Map scene.
        if (gameEventManager.CurrentEvent == null || gameEventManager.CurrentEvent.Id < 0)
        {
            ReStartResponse();
            return;
        }

        gameEventManager.ReStartRace(PlayerCar, responce => ReStartResponse(), () => UIScreenStaticManager.LoadScene("Map"));
	}

    private void ReStartResponse()
    {
        raceCarsCreator.CreateCars(PlayerCar, OpponentCar, (player, opponent) =>
                {
                    RaceCar = player;
                    RaceCarOpponent = opponent;
                    Env.playerCar = this.RaceCar;
					string username = settings.Profile != null ? settings.Profile.Username : string.Empty;
					Race.PlayerStatistics.Init(RaceCar, PlayerCar, username);
					string opponentName = OpponentGame.Opponent.Name;
					OpponentStatistics.Init(RaceCarOpponent, OpponentCar, opponentName);
					
					Env.startCutSceneController.gameObject.SetActive(true);
					Env.flyoverSceneController.gameObject.SetActive(true);
					Env.playerController.Hud.gameObject.SetActive(true);
					Env.playerController.Hud.Hide();
                    Env.playerController.SetDistance(this.GetDistance());

                    // A restart may start as soon as the cars exist, whereas Init waits for
                    // careerManager.
                    CanStartRace = true;
                    this.StartCutScene();
                });
    }

    protected override RaceTrack GetRaceTrack()
    {
        RaceTrack ret = settings.Config.RaceTracks.FirstOrDefault(t => t.Id == gameEventManager.CurrentEvent.RaceTrackId);
        // Falls back to the base track when no configured track has the event's RaceTrackId.
        return ret ?? base.GetRaceTrack();
    }

	protected override void Init()
    {
        base.Init();
        gameEventManager.StartRace(PlayerCar, response =>
        {
            if (raceInterrupted)
            {
                return;
            }
            var raceStartResponse = response.Response;
            // Costs missing from the reply, with their __isset flag unset, count as 0.
            crashCost = raceStartResponse.__isset.repairCost ? raceStartResponse.RepairCost : 0;
            maintenanceCost = raceStartResponse.__isset.maintenanceCost ? raceStartResponse.MaintenanceCost : 0;
            // Integer division: crash 100 with maintenance 150 gives 1 and no checker, while 200
            // gives 2 and enables it, so maintenance must be at least twice the crash cost.
            if (crashCost> 0 && maintenanceCost > 0 && maintenanceCost / crashCost > 1)
            {
                ActivateCrashChecker();
            }

            if (UseOpponentCar())
			{
				PlayerCar = response.OpponentCar;
			}

            // The race may start only after careerManager has processed the start.
            careerManager.ProcessRaceStart(gameEventManager.CurrentEvent, () => CanStartRace = true);

			CreateCars(response, StartCutScene);
		}, () => UIScreenStaticManager.LoadScene("Map"));
	}

    protected override void CreateCars(GameEventManager.RaceStartContext response, Action callback)
    {
        base.CreateCars(response, callback);
        var efsPrefab = uiAssetManager.GetPrefab("Screen-RaceResults-EngineBlown");
        engineBlownScreen = UIScreenStaticManager.InstantiateScreenWithoutActivation(efsPrefab).GetComponent<UIScreen>();
        engineBlownScreen.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!CarsReady)
        {
            return;
        }
        // During either cut scene any input skips ahead, unless an event window is pending and the
        // race may not start yet; clearing the input keeps it from reaching the race.
        if (Env.startCutSceneController.gameObject.activeSelf || Env.flyoverSceneController.gameObject.activeSelf)
        {
            if (Env.playerController.GetInput().inputOccured)
            {
                if (!careerManager.HasEventWindow || CanStartRace)
                {
                    Env.playerController.GetInput().ClearInput();
                    StartUserInteraction();
                }
            }
        }
        else if (careerManager.HasEventWindow && CanStartRace)
        {
            StartUserInteraction();
        }
    }

    protected override void ReportFinish(CarDragRace finishCar, float time)
    {
		base.ReportFinish(finishCar, time);
        // Only the player's finish fills RaceDetails, and nothing is sent until every car has
        // finished.
        if (finishCar == RaceCar)
        {
            RaceDetails = FillRaceDetails(time);
        }
        if (!FinishChecker.AllCarsFinished())
        {
            return;
        }

        maintenance.FillMaintenanceCosts(crashCost, maintenanceCost);

        PlayerCar car = settings.Profile.PlayerCars.CurrentCar;
        car.Time60mphInSeconds = Race.PlayerStatistics.Time60;
        // The 0-60 time is always stored, the quarter-mile time only on 1/4-mile races.
        if (OpponentGame.RaceDetails.Distance == Distance.DISTANCE_1_4)
        {
            car.Time14mileInSeconds = Race.PlayerStatistics.TimeEnd;
        }


        SendEndRace();
    }

    private void SendEndRace()
    {
        // The opponent's time is sent in milliseconds, e.g. 11.2346 s becomes 11235, and the cheat
        // flag can be true only in debug builds with CheatWin set.
        gameEventManager.EndRace(settings.Profile.PlayerCars.CurrentCar, RaceDetails,
            (awards, isManagerUsed) =>
            {
                GameAwards = awards;
                IsManagerUsed = isManagerUsed;
                ShowResultsScreen();
                flurryEvents.SendFlurryEventFinishedRace(gameEventManager.CurrentEvent, Race.PlayerStatistics.ReactionTime, Race.PlayerStatistics.Winner, PlayerCar, settings.Profile.CareerStage);
            }, () => UIScreenStaticManager.LoadScene("Map"), Mathf.RoundToInt(OpponentStatistics.TimeEnd * 1000), UnityEngine.Debug.isDebugBuild && Env.playerController.CheatWin != null, false);
    }

    protected override void ReportEngineBlown()
    {
        Env.playerController.BlowEngine();
        Env.playerCar.Crash();
        Env.cameraController.ShowCrash();
        StartCoroutine(PrematurelyStopCar(OnCarsStoppedAfterEngineBlown));
    }

    private void OnCarsStoppedAfterEngineBlown()
    {
        // Sent with no race details and a zero opponent time; success and failure both show the
        // engine-blown screen.
        gameEventManager.EndRace(settings.Profile.PlayerCars.CurrentCar, null, (awards, isManagerUsed) => ShowEngineBlownScreen(), ShowEngineBlownScreen, 0, false, true);
    }

    protected override void PrematurelyOpenMap()
    {
        // Do not show results screen when leaving prematurely
        Env.playerController.Hud.PlayerFinish();
        // The HUD is moved far off-screen to hide it.
        Env.playerController.Hud.gameObject.transform.position = new Vector3(-10000.0F, -10000.0F, -10000.0F);
        // With a repair cost at stake, the back-in-race popup replaces the trip to the map.
        if (crashCost > 0)
        {
            ShowRaceInterruptedPopup();
            return;
        }
        UIScreenStaticManager.LoadScene("Map");
    }

    protected override void OnApplicationPause(bool pause)
    {
        // Acts only on resume and not once all cars have finished; && binds before ||, so a null
        // FinishChecker counts as unfinished.
        if (pause || FinishChecker != null && FinishChecker.AllCarsFinished())
        {
            return;
        }
        raceInterrupted = true;
        Initializer.RunOnPrefabsLoaded(ShowRaceInterruptedPopup);
    }

    private void ShowRaceInterruptedPopup()
    {
        UIScreenStaticManager.HideLoadingScreen();
        //Hide career message popup if it is shown
        var careerNotification = GameObject.Find("Popup-CareerMessage");
        if (careerNotification != null)
        {
            careerNotification.SetActive(false);
        }
        var backToRacePopupPrefab = uiAssetManager.GetPrefab("Popup-BackInRace");
        var backToRacePopup = UIScreenStaticManager.InstantiateScreen(backToRacePopupPrefab);
        // Time is frozen only once physics has ticked.
        if( RacePhysics.tick > 0 ) Time.timeScale = 0;

        if (maintenanceCost > 0)
        {
            // Appends a localized line with the maintenance cost to the popup message.
            var continueRepairCost = "\n" + Localization.instance.Get("backInRaceWithRepair") + maintenanceCost;
            backToRacePopup.GetComponent<BackInRacePopUp>().LabelMessage.text += continueRepairCost;
        }
    }

    private void ShowEngineBlownScreen()
    {
			Race.PlayerStatistics.FillFinishData(OpponentStatistics.TimeEnd, null, false);
			engineBlownScreen.gameObject.SetActive(true);
			engineBlownScreen.Activate();
	}

	protected override void CheckEngineShutdown()
	{
		// Checked only while the player's run is still going; a stall removes awards and shows the
		// shutdown screen after 3 seconds.
		if (! Env.playerController.IsEnded())
		{
			if (! Env.playerCar.pelvaLix.isEngineWorks)
			{
				Race.PlayerStatistics.EngineStalled = true;
				Race.PlayerStatistics.NoAwards = true;
				Env.playerController.OnEngineShutdown();
				Env.playerCar.KillLights();
				StartCoroutine(EndRaceEngineShutdown());
			}
		}
	}

	private IEnumerator EndRaceEngineShutdown()
	{
		yield return new WaitForSeconds(3f);
		ShowEngineShutdownScreen();
	}

	private void ShowEngineShutdownScreen()
	{
			// Ends the same way as the engine-blown screen, filling the finish data with the
			// opponent's time.
			Race.PlayerStatistics.FillFinishData(OpponentStatistics.TimeEnd, null, false);
			engineBlownScreen.gameObject.SetActive(true);
			engineBlownScreen.Activate();
	}
}
