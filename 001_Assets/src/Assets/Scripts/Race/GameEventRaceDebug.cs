/*
 * Debug variant of the event race that lets inspector toggles bypass parts of the normal flow. The
 * toggles can fix the distance, reuse the scene's environment instead of loading a track, and swap
 * in offline test cars by asset name. Others skip the cut scene, start without waiting for the
 * player, let an AI drive the player car, force nitro or a crash trigger, and save the player's
 * race details to disk. Each override either calls the base step or replaces it, so the base order
 * of track, init, cars, cut scene, countdown and physics is unchanged.
 */
using EVTELIX.Network.Thrift.Model;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;

public class GameEventRaceDebug : GameEventRace
{
    [Inject] private OfflineModeManager offlineModeManager;
    [Inject] private EnvironmentManager environmentManager;

    [SerializeField] private bool _saveRaceDetails;
    [SerializeField] private bool _createCutScene = true;

    [SerializeField] private bool _setManualDistance;
    [SerializeField] private Distance _raceDistance;
    [SerializeField] private bool _useFakeCrash;
    [SerializeField] private bool _useFakeNitro;
    [SerializeField] private bool createTrack;

    [SerializeField] protected bool _autoStart;
    [SerializeField] private bool _useAiControllerForPlayer;

    private AiController aiControllerPlayer;

    public string offlineTestCarAssetName;
    public string offlineTestOpponentCarAssetName;

    protected override void Init()
    {
        Application.runInBackground = true;

        if (_setManualDistance)
        {
            // The manual distance is stored on the current event before base.Init runs, so it is
            // already in place for the base initialization.
            gameEventManager.CurrentEvent.Distance = _raceDistance;
        }

        base.Init();
        offlineModeManager.CarDetailsName = offlineTestCarAssetName;
    }

    protected override void CreateTrack(System.Action callback)
    {
        if (createTrack)
        {
            base.CreateTrack(callback);
        }
        else
        {
            // Without track loading, the environment already present in the scene is taken and
            // shared with the physics. The callback still runs at once so the setup chain
            // continues.
            Env = environmentManager.GetRaceEnvironment();
            RacePhysics.Env = Env;

            callback();
        }
    }

    protected override void CreateCars(GameEventManager.RaceStartContext response, System.Action callback)
    {
        // The opponent is passed by ref, so the response's OpponentCar field itself is replaced
        // before the base creates the cars.
        InitOfflineTestCars(ref response.OpponentCar);
        base.CreateCars(response, callback);
    }

    private void InitOfflineTestCars(ref EVTELIX.PlayerCars.PlayerCar opponentCar)
    {
        // An empty name leaves the profile's current car in use. Otherwise a stock car with that
        // asset name is added to the car list and the profile, and becomes PlayerCar.
        if (!string.IsNullOrEmpty(offlineTestCarAssetName))
        {
            var testCar = offlineModeManager.CreateStockCar(offlineTestCarAssetName, offlineTestCarAssetName, 0);
            settings.Cars.AddCar(testCar);
            EVTELIX.PlayerCars.PlayerCar myPlayerCar = offlineModeManager.CreatePlayerCar(testCar);
            settings.Profile.PlayerCars.Add(myPlayerCar);
            PlayerCar = myPlayerCar;
        }

        if (!string.IsNullOrEmpty(offlineTestOpponentCarAssetName))
        {
            var testCarOpponent = offlineModeManager.CreateStockCar(offlineTestOpponentCarAssetName, offlineTestOpponentCarAssetName, 0);
            settings.Cars.AddCar(testCarOpponent);
            opponentCar = offlineModeManager.CreatePlayerCar(testCarOpponent);
            settings.Profile.PlayerCars.Add(opponentCar);
        }
    }

    protected override void PrePhysicsUpdate()
    {
        base.PrePhysicsUpdate();

        if (_useAiControllerForPlayer)
        {
            // aiControllerPlayer is assigned only when InitAiController ran with this toggle on.
            // It steps the player's car each physics tick, after the normal player logic.
            aiControllerPlayer.FixedTick(RacePhysics.tick);
        }
    }

    protected override void InitAiController()
    {
        AiController = RaceCarOpponent.gameObject.AddComponent<AiEventController>();
        AiController.SetRaceData(OpponentGame.RaceDetails);

        if (_useAiControllerForPlayer)
        {
            aiControllerPlayer = RaceCar.gameObject.AddComponent<AiEventController>();
            aiControllerPlayer.SetRaceData(OpponentGame.RaceDetails);
        }
    }

    protected override void InitCountdown()
    {
        // Auto start begins the countdown at once; otherwise the countdown waits for the player's
        // first acceleration.
        if (_autoStart)
        {
            Countdown();
        }
        else
        {
            Env.playerController.FirstAccelCallback = () => { Countdown(); };
        }
    }

    /// <summary>
    /// Left empty, so no engine-blow check runs in debug event races.
    /// </summary>
    protected override void CheckOverRev()
    {
    }

    protected override void ReportFinish(CarDragRace finishCar, float time)
    {
        base.ReportFinish(finishCar, time);

        // Only the player's finish is saved, and only when the toggle is set.
        if (finishCar.isPlayerCar && _saveRaceDetails)
        {
            SaveRaceDetails(Env.playerController.GetRaceDetails());
        }
    }

    private void SaveRaceDetails(RaceDetails raceDetails)
    {
        if (!Directory.Exists(@"Assets/PelvaLixData/"))
        {
            Directory.CreateDirectory(@"Assets/PelvaLixData/");
        }

        // The details are serialized with Thrift's compact protocol into memory first. They are
        // then written to a file named after the player's race car object, and File.Create
        // replaces any existing file of that name.
        var memoryStream = new MemoryStream();
        TProtocol oprot = new TCompactProtocol(new TStreamTransport(null, memoryStream));
        raceDetails.Write(oprot);
        byte[] buffer = memoryStream.ToArray();

        var file = File.Create(@"Assets/PelvaLixData/" + RaceCar.name + ".rd", buffer.Length);
        file.Write(buffer, 0, buffer.Length);
        file.Close();
    }

    protected override void CreateFinishPoint(Distance distance)
    {
        base.CreateFinishPoint(distance);

        // The crash checker is attached to the finish object, so it can only be added after
        // base.CreateFinishPoint has created that object.
        if (_useFakeCrash)
        {
            ActivateCrashChecker();
        }
    }

    protected override void StartCutScene()
    {
        if (_createCutScene)
        {
            base.StartCutScene();
        }
        else
        {
            // Skipping the cut scene still leaves the state it would produce. The cars are placed
            // at their start points, the loading screen is hidden and the fade plays. Input is
            // enabled and physics starts with this class's pre- and post-tick callbacks.
            SetDefaultStateCutScene(RaceCar, Env.startPoint);
            SetDefaultStateCutScene(RaceCarOpponent, Env.startPointOpponent);

            UIScreenStaticManager.HideLoadingScreen();
            Env.mainCamera.GetComponent<ScreenFade>().StartEffect();

            StartUserInteraction();
            CanStartRace = true;

            RacePhysics.Init(PrePhysicsUpdate, PostPhysicsUpdate, RaceCar, RaceCarOpponent);
            CarsReady = true;
        }
    }

    protected override void SetDefaultStateCutScene(CarDragRace car, Transform trans)
    {
        // Fake nitro is set on the car before the base places it at its start point.
        if (_useFakeNitro)
        {
            float nitroBonus = car.CalcNitroBonus(30);
            car.SetNitroData(nitroBonus, 3.0f);
        }


        base.SetDefaultStateCutScene(car, trans);
    }
}
