/*
 * Race of the player's current car against an AI-driven car built from the same PlayerCar. The AI
 * shifts at the optimal points computed for that car. Cars are created right after base
 * initialization, then the cut scene starts. Each post-physics tick feeds distances and shift
 * grades into two SimpleStatistics components. The results screen is built hidden during car
 * creation and activated when both cars have finished. Engine blow checks are disabled.
 */
using EVTELIX.Network.Thrift.Model;
using System;
using UnityEngine;

public class RaceDriver : TwoCarRace
{
    protected float[] LaunchAndShiftPoints;

    public override Distance GetDistance()
    {
        return RaceDistance;
    }

    protected override bool UseOpponentCar()
    {
        return false;
    }

    /// <summary>
    /// Static, so the results screen can read both sets of statistics; InitStatistics replaces them
    /// each race.
    /// </summary>
    public static SimpleStatistics RacerStatistics { get; private set; }
    public static SimpleStatistics DriverStatistics { get; private set; }

    /// <summary>
    /// Set from outside this class; GetDistance and the AI both read it.
    /// </summary>
    public static Distance RaceDistance { get; set; }
    public static string PreviousScene { get; set; }

    protected override void Init()
    {
        base.Init();
        // No start context is needed: CreateCars ignores it and starts the cut scene once the cars
        // exist.
        CreateCars(null, StartCutScene);
    }

    protected override void InitStatistics()
    {
        RacerStatistics = gameObject.AddComponent<SimpleStatistics>();
        DriverStatistics = gameObject.AddComponent<SimpleStatistics>();
    }

    protected override void CreateCars(GameEventManager.RaceStartContext response, System.Action callback)
    {
        // Both cars are built from the same PlayerCar, so the opponent has the player's
        // specification.
        raceCarsCreator.CreateCars(PlayerCar, PlayerCar, (raceCar, raceCarOpponent) =>
        {
            RaceCar = raceCar;
            RaceCarOpponent = raceCarOpponent;
            Env.playerCar = raceCar;

            PelvaLix.CarDesc _carDesc;
            raceCar.pelvaLix.GetCarDesc(out _carDesc);

            float revLimiter = PlayerCar.StockCar.Details.RevLimiter;

            // Launch and shift RPMs are computed once from the car description and the rev
            // limiter. The same array guides the player controller and, through InitAiController,
            // the AI.
            LaunchAndShiftPoints = CarCalculator.OptimalLaunchAndShiftPointsRpm(_carDesc, revLimiter);
            Env.playerController.SetOptimalLaunchAndShiftPoints(LaunchAndShiftPoints);

            GameObject screenPrefab = uiAssetManager.GetPrefab("Screen-RaceDriverStats");

            // The results screen is created now but kept inactive until ShowResultsScreen.
            ResultScreen = UIScreenStaticManager.InstantiateScreenWithoutActivation(screenPrefab).GetComponent<UIScreen>();
            ResultScreen.gameObject.SetActive(false);

            // Without a profile, the player's name is empty.
            string racerName = settings.Profile != null ? settings.Profile.Username : string.Empty;
            RacerStatistics.Init(raceCar, racerName);

            string driverName = Localization.instance.Get("expertDriver");
            DriverStatistics.Init(raceCarOpponent, driverName);

            CanStartRace = true;

            callback.Invoke();

        });
    }

    protected override void InitAiController()
    {
        AiController = RaceCarOpponent.gameObject.AddComponent<AiDriverController>();
        AiController.SetRaceData(LaunchAndShiftPoints, RaceDistance);
    }

    protected override void PlayerStartLogic()
    {
        if (RacePhysics.tick == PreCountdownTick)
        {
            Env.playerController.StartCountdown();
            return;
        }

        if (RacePhysics.tick == RaceStartTick)
        {
            Env.playerController.StartRace(0);
            Env.playerCar.StartAcceleration();

            // Both statistics receive the full course length, from the start point to the finish
            // checker.
            RacerStatistics.CarStart(FinishChecker.transform.position.x - Env.startPoint.position.x);
            DriverStatistics.CarStart(FinishChecker.transform.position.x - Env.startPoint.position.x);
        }
    }

    protected override void PostPhysicsUpdate()
    {
        FinishChecker.FixedTick(RacePhysics.tick - RaceStartTick);

        // After the player has finished, the timer and statistics stop updating. The finish
        // checker keeps ticking so the opponent can still finish.
        if (Env.playerController.IsEnded())
            return;

        if (RacePhysics.tick > RaceStartTick)
        {
            Env.playerController.UpdateRaceTimer((RacePhysics.tick - RaceStartTick) * Time.fixedDeltaTime);
        }

        Grade grade = Env.playerController.LastShiftGrade;

        // Distances run from the start point to each car's front point. The AI is recorded with a
        // PERFECT grade on every tick.
        float playerCarDistance = RaceCar.frontPoint.position.x - Env.startPoint.position.x;
        float opponentCarDistance = RaceCarOpponent.frontPoint.position.x - Env.startPoint.position.x;

        RacerStatistics.UpdateStatistics(playerCarDistance, grade, FinishChecker.PlayerCarFinished);
        DriverStatistics.UpdateStatistics(opponentCarDistance, Grade.PERFECT, FinishChecker.OpponentCarFinished);
    }

    protected override void ReportFinish(CarDragRace finishCar, float time)
    {
        finishCar.Brake();
        finishCar.FadeSound();

        // Statistics and the finish sound are updated only when the player's car finishes; an
        // opponent finishing first only brakes and fades.
        if (finishCar.isPlayerCar && !Env.playerController.IsEnded())
        {
            Env.playerController.Finished = true;
            Env.playerController.UpdateRaceTimer(Mathf.RoundToInt(time * 100f) / 100f);
            Env.cameraController.onPlayerFinish();

            RacerStatistics.CarFinish();
            DriverStatistics.CarFinish();
            FinishSound.OnCarFinish(finishCar);
        }

        // Results appear once both cars are through the finish.
        if (FinishChecker.AllCarsFinished())
        {
            Env.playerController.HideHud();
            ShowResultsScreen();
        }
    }

    protected override void ShowResultsScreen()
    {
        ResultScreen.gameObject.SetActive(true);
        ResultScreen.Activate();
    }

    /// <summary>
    /// Empty, so engines never blow in this mode.
    /// </summary>
    protected override void CheckOverRev() { }
}
