/*
 * Base of every race scene: it loads a track, builds the finish line, HUD and statistics, then
 * runs the race through RacePhysics, which calls PrePhysicsUpdate and PostPhysicsUpdate around
 * each fixed tick. Start waits for prefabs and loads the track before calling Init, because nearly
 * every later step reads Env. Countdown and start are driven by tick numbers, and finish and crash
 * events come back from the finish checker. A blown engine ends the race early and returns to the
 * map. ReStart goes through the loading screen and detaches the cars from every component so a new
 * race can be set up.
 */
using System;
using System.Collections;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;
using Random = UnityEngine.Random;


using EVTELIX.Network.Thrift.Model;
using System.Collections.Generic;

public abstract class Race : MonoBehaviour
{
    /// <summary>
    /// The countdown starts at tick 75 and the race at tick 225. The per-race fields below start
    /// from these values, so subclasses can change them.
    /// </summary>
    public const int DEFAULT_NUM_PRECOUNTDOWN_FRAMES = 75;
    public const int DEFAULT_NUM_PREPARATION_FRAMES = 150;
    public const int DEFAULT_START_TICK = 225;

    [Inject] protected Settings settings;
    [Inject] protected UIAssetManager uiAssetManager;
    [Inject] protected CarAssetManager carAssetManager;
    [Inject] protected TrackAssetManager trackAssetManager;
    [Inject] protected StereoscopicCameraManager stereoscopicCameraManager;

    public RacePhysics RacePhysics;
    public CarShaker CarShaker;
    public FinishSound FinishSound;
    protected PlayerCar PlayerCar;
    protected RaceEnvironment Env;
    protected RaceDetails RaceDetails;
    /// <summary>
    /// Static, so other classes can read the last race's statistics; it is replaced each time
    /// InitStatistics runs.
    /// </summary>
    public static FullPlayerStatistics PlayerStatistics{get; protected set;}
    protected FinishCheckerOnTick FinishChecker;
    protected EngineBlowRandomizer BlowRandomizer;
    protected bool IsManagerUsed = false;

    protected int PreCountdownTick = DEFAULT_NUM_PRECOUNTDOWN_FRAMES;
    protected int MainCountdownTick = DEFAULT_NUM_PREPARATION_FRAMES;
    protected int RaceStartTick = DEFAULT_START_TICK;

    public abstract Distance GetDistance();

    protected void Start()
    {
        DependencyInjector.Inject(this);
        carAssetManager.UnloadLastCarPrefab();
        // Init is passed as the track callback because it reads Env, which exists only after the
        // track is instantiated.
        Initializer.RunOnPrefabsLoaded(() =>
        {
            CreateTrack(Init);
        });
    }

    protected void ReStart()
    {
        UIScreenStaticManager.ShowLoadingScreen(ShowLoadingCallback);
    }

    protected virtual void ShowLoadingCallback()
    {
        // Clears per-race state and detaches cars from every holder, so the next setup starts
        // empty; subclasses extend this.
        RaceDetails = null;
        IsManagerUsed = false;

        Env.playerCar = null;
        Env.playerController.ClearCars();
        Env.cameraController.FullClear();
        Env.closeupCameraTrigger.ClearCars();
        FinishSound.OpponentFinished = false;
        RacePhysics.ClearCars();
        FinishChecker.ClearCars();
        CarShaker.DestroyShakers();
    }

    protected virtual void Init()
    {
        AbstractResultScreenController.RestartRace = ReStart;

        PlayerCar = settings.Profile.PlayerCars.CurrentCar;
        stereoscopicCameraManager.InitStereoscopicCamera(Env.mainCamera);

        // The finish point needs Env.startPoint, so it is created only after the track exists. The
        // player controller is added afterwards and gets the same distance.
        CreateFinishPoint(GetDistance());

        Env.playerController = gameObject.AddComponent<PlayerController>();
        InitHud();

        Env.playerController.SetDistance(GetDistance());
        BlowRandomizer = new EngineBlowRandomizer(0u);
        InitStatistics();
    }

    protected virtual RaceTrack GetRaceTrack()
    {
        // Unity's integer Random.Range excludes the upper bound, so an index from 0 to Count - 1
        // is picked.
        return settings.Config.RaceTracks[Random.Range(0, settings.Config.RaceTracks.Count)];
    }

    protected virtual void CreateTrack(System.Action callback)
    {
        trackAssetManager.LoadTrackPrefab(GetRaceTrack().AssetName, prefab =>
        {
            Env = Instantiate(prefab) as RaceEnvironment;
            RacePhysics.Env = Env;

            callback();
        });
    }

    private void InitHud()
    {
        // A HUD already present in the environment is reused; only when there is none is one
        // instantiated from the prefab.
        if (Env.hud == null)
        {
            GameObject go = Instantiate<GameObject>(uiAssetManager.GetPrefab("HUD"));
            Env.hud = go.GetComponentInChildren<DragRaceHud>();
        }

        Env.playerController.Hud = Env.hud;
    }

    protected virtual void InitStatistics()
    {
        PlayerStatistics = gameObject.AddComponent<FullPlayerStatistics>();
    }

    protected virtual void CreateFinishPoint(Distance distance)
    {
        GameObject finishTemp = uiAssetManager.GetPrefab("FinishPoint");
        var finishGo = Instantiate(finishTemp) as GameObject;
        FinishChecker = finishGo.GetComponent<FinishCheckerOnTick>();

        // The offset is added to the prefab's own position. With the start point at x 10 and a
        // distance value of 400, the finish moves 410 units along x.
        FinishChecker.transform.localPosition += Vector3.right * (Env.startPoint.position.x + distance.ToValue());
    }

    protected void InitFinish(CarDragRace carPlayer, CarDragRace carOpponent = null)
    {
        // ReportFinish is registered as the finish callback. The closeup trigger asks the camera
        // controller for the closeup view when it fires.
        FinishChecker.Init(carPlayer, carOpponent, finishCallback : ReportFinish);

        Env.closeupCameraTrigger.Init(delegate {
            Env.cameraController.NotifyCloseUpCameraRequested(FinishChecker);
        }, carPlayer, carOpponent, FinishChecker);
    }

    protected void ActivateCrashChecker()
    {
        var crashChecker = FinishChecker.gameObject.AddComponent<CrashChecker>();
        crashChecker.onCrash = ReportCrash;
        // The collider on the finish object is enabled so the crash checker can detect the car and
        // call ReportCrash.
        FinishChecker.GetComponent<BoxCollider>().enabled = true;
    }

    protected virtual void PrePhysicsUpdate()
    {
        // Once the player controller reports the race ended, neither the start logic nor the
        // controller tick runs.
        if (Env.playerController.IsEnded())
            return;

        PlayerStartLogic();
        Env.playerController.FixedTick(RacePhysics.tick);
    }

    protected virtual void PlayerStartLogic()
    {
        // These are exact tick matches, so each step fires once: with the defaults, tick 75 starts
        // the countdown and tick 225 starts the race.
        if (RacePhysics.tick == PreCountdownTick)
        {
            Env.playerController.StartCountdown();
            return;
        }

        if (RacePhysics.tick == RaceStartTick)
        {
            Env.playerController.StartRace(0);
            Env.playerCar.StartAcceleration();
        }
    }

    protected virtual void PostPhysicsUpdate()
    {
        // The finish checker counts ticks from the race start, which is negative during the
        // countdown. The timer updates only after the start: 60 ticks past the start at a fixed
        // step of 0.02 s shows 1.2 s.
        FinishChecker.FixedTick(RacePhysics.tick - RaceStartTick);

        if (!Env.playerController.IsEnded() && RacePhysics.tick > RaceStartTick)
            Env.playerController.UpdateRaceTimer((RacePhysics.tick - RaceStartTick) * Time.fixedDeltaTime);

        CheckEngineShutdown();
        CheckOverRev();
    }

    protected virtual void CheckEngineShutdown()
    {
    }

    protected virtual void CheckOverRev()
    {
        if (Env.playerController.IsEnded())
            return;

        // Cars with no durability left are never checked for a blown engine.
        if (PlayerCar.Details.Durability <= 0)
            return;

        // RPM, rev limiter and durability are passed as integers, dropping any fraction.
        bool isBlown = BlowRandomizer.IsEngineBlown((int)Env.playerCar.pelvaLix.rpm, (int)PlayerCar.StockCar.Details.RevLimiter, PlayerCar.Details.Durability);

        if (isBlown)
        {            
            // A blown engine marks the statistics so no awards are given, then ends the race
            // through ReportEngineBlown.
            PlayerStatistics.EngineBlown = true;
            PlayerStatistics.NoAwards = true;
            ReportEngineBlown();
        }
    }

    protected virtual void ReportCrash()
    {
        Env.playerCar.Crash();
        Env.playerController.ShowCrashEffect();
        Env.cameraController.ShowCrash();
    }

    protected virtual void ReportEngineBlown()
    {
        Env.playerController.BlowEngine();
        Env.playerCar.Crash();
        Env.cameraController.ShowCrash();
        // The coroutine stops acceleration after 1 s and brakes after another 1 s. It calls
        // PrematurelyOpenMap 3 s later, 5 s after the blow in total.
        StartCoroutine(PrematurelyStopCar(PrematurelyOpenMap));
    }

    protected virtual void ReportFinish(CarDragRace finishCar, float time)
    {
        // Every finishing car brakes and fades its sound. Only the player's first finish stops the
        // timer and switches the camera.
        finishCar.Brake();
        finishCar.FadeSound();

        if (finishCar.isPlayerCar && !Env.playerController.IsEnded())
        {
            Env.playerController.Finished = true;
            // The time is rounded to hundredths: 12.3456 s gives RoundToInt(1234.56) = 1235, shown
            // as 12.35.
            Env.playerController.UpdateRaceTimer(Mathf.RoundToInt(time * 100.0f) / 100.0f);
            Env.cameraController.onPlayerFinish();
        }
            
            
        FinishSound.OnCarFinish(finishCar);

        // The HUD is hidden only once every car in the finish checker has finished.
        if (FinishChecker.AllCarsFinished())
        {
            Env.playerController.HideHud();
        }
    }

    protected IEnumerator PrematurelyStopCar(System.Action callback)
    {
        yield return new WaitForSeconds(1f);
        Env.playerCar.StopAcceleration();
        yield return new WaitForSeconds(1f);
        Env.playerCar.Brake();
        yield return new WaitForSeconds(3f);
        callback();
    }

    protected virtual void PrematurelyOpenMap()
    {
        UIScreenStaticManager.LoadScene("Map");
    }

    protected virtual RaceDetails FillRaceDetails(float time)
    {
        var raceDetails = Env.playerController.GetRaceDetails();
        // Times are stored as whole milliseconds, floored, so 12.3456 s becomes 12345; top speed
        // is scaled by the same factor of 1000.
        raceDetails.RaceTime = Mathf.FloorToInt(time * 1000.0f);
        raceDetails.TopSpeed = Mathf.FloorToInt(PlayerStatistics.TopSpeed * 1000.0f);
        raceDetails.Time60InMillis = Mathf.FloorToInt(PlayerStatistics.Time60 * 1000.0f);

        raceDetails.Time100InMillis = Mathf.FloorToInt(PlayerStatistics.Time100 * 1000.0f);

        // Grades are shifted down by one and clamped at 0 before the cast to Quality. Grade values
        // 0 and 1 both map to 0, and 3 maps to 2.
        int quality = Mathf.Max((int)PlayerStatistics.RaceStartGrade - 1, 0);
        raceDetails.StartQuality = (Quality)quality;

        raceDetails.GearQuality = new List<Quality>();
        // Only gear switches add an entry, in the order they were recorded.
        foreach (var switchData in PlayerStatistics.SwitchDataList)
        {
            if (switchData.type == SwitchType.GEAR)
            {
                int shiftGradeValue = Mathf.Max((int)switchData.grade - 1, 0);
                raceDetails.GearQuality.Add((Quality)shiftGradeValue);
            }
        }

        return raceDetails;
    }

    protected virtual void OnApplicationPause(bool pause)
    {
        // Nothing happens on pause. On resume, time is frozen if physics has started ticking, and
        // the back-in-race popup is shown either way.
        if (pause)
        {
            return;
        }
        if (RacePhysics.tick > 0)
        {
            Time.timeScale = 0;
        }

        UIScreenStaticManager.InstantiateScreen(uiAssetManager.GetPrefab("Popup-BackInRace"));
    }
}
