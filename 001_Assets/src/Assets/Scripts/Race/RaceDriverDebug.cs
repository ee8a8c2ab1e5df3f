/*
 * Debug variant of the driver race. Inspector toggles set the distance, skip the cut scene, start
 * automatically, force nitro and let an AI drive the player's car using the opponent's shift
 * points.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class RaceDriverDebug : RaceDriver
{
    [SerializeField] private Distance ManualDistance;
    [SerializeField] private bool _createCutScene;
    [SerializeField] private bool _aiController;
    [SerializeField] private bool _autoStart;
    [SerializeField] private bool _fakeNitro;

    private AiController aiControllerPlayer;


    /// <summary>
    /// The inspector distance replaces the static RaceDistance for GetDistance and for both AI
    /// controllers.
    /// </summary>
    public override Distance GetDistance()
    {
        return ManualDistance;
    }

    protected override void StartCutScene()
    {
        if (_createCutScene)
        {
            base.StartCutScene();
        }
        else
        {
            // Without the cut scene, the cars are placed at their start points and the loading
            // screen is hidden. Physics then starts directly with this class's tick callbacks.
            SetDefaultStateCutScene(RaceCar, Env.startPoint);
            SetDefaultStateCutScene(RaceCarOpponent, Env.startPointOpponent);

            UIScreenStaticManager.HideLoadingScreen();
            Env.mainCamera.GetComponent<ScreenFade>().StartEffect();

            StartUserInteraction();
            RacePhysics.Init(PrePhysicsUpdate, PostPhysicsUpdate, RaceCar, RaceCarOpponent);
            CanStartRace = true;
            CarsReady = true;
        }
    }

    protected override void InitAiController()
    {
        AiController = RaceCarOpponent.gameObject.AddComponent<AiDriverController>();
        AiController.SetRaceData(LaunchAndShiftPoints, ManualDistance);

        if (_aiController)
        {
            aiControllerPlayer = RaceCar.gameObject.AddComponent<AiDriverController>();
            aiControllerPlayer.SetRaceData(LaunchAndShiftPoints, ManualDistance);
        }
    }

    protected override void InitCountdown()
    {
        if (_autoStart)
        {
            // The countdown starts immediately with auto start, otherwise on the player's first
            // acceleration.
            Countdown();
        }
        else
        {
            Env.playerController.FirstAccelCallback = () => { Countdown(); };
        }
    }

    protected override void SetDefaultStateCutScene(CarDragRace car, Transform trans)
    {
        if (_fakeNitro)
        {
            float nitroBonus = car.CalcNitroBonus(30);
            car.SetNitroData(nitroBonus, 3.0f);
        }

        base.SetDefaultStateCutScene(car, trans);
    }

    protected override void PrePhysicsUpdate()
    {
        base.PrePhysicsUpdate();

        // Steps the player's AI after the normal player logic. The controller is assigned only
        // when InitAiController ran with this toggle on.
        if (_aiController)
        {
            aiControllerPlayer.FixedTick(RacePhysics.tick);
        }
    }
}
