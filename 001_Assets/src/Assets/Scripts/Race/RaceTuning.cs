/*
 * Test race for tuning, set up from static fields that default to an offline opponent, the current
 * car's details and DISTANCE_1_2. After both cars finish, the player's run is packaged as an
 * OpponentGame with the filled race details. That game is stored on the profile as a tuning test
 * race, and the opponent and distance are cleared for the next run. No awards are given, and a
 * blown engine returns to the tuning screen in the garage.
 */
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

using EVTELIX;
using EVTELIX.Network.Thrift.Model;

public class RaceTuning : TwoCarRace
{
    [Inject] private OfflineModeManager offlineModeManager;

    public static OpponentGame testOpponentGame;
    public static CarDetails testCarDetails;
    public static Distance? testDistance;
    public static int? testOverRev;

    public override Distance GetDistance()
    {
        // DISTANCE_1 is only the fallback before InitOfflineParams has filled testDistance.
        return testDistance.HasValue ? testDistance.Value : Distance.DISTANCE_1;
    }

    protected override bool UseOpponentCar()
    {
        return false;
    }

    protected override void Init()
    {
        // Cleared before base.Init, so no game event is current during this race.
        gameEventManager.CurrentEvent = null;

        InitOfflineParams();
        base.Init();

        // PlayerCar is rebuilt as a new object from a Clone() of the current car's data. The
        // over-rev value is therefore set on this object, not on the profile's current car object.
        PlayerCar = new PlayerCar(settings.Cars, settings.Profile.PlayerCars.CurrentCar.ThriftPlayerCar.Clone());
        if (testOverRev.HasValue)
        {
            PlayerCar.OverRevLimiter = testOverRev.Value;
        }

        CanStartRace = true;

        // A start context is assembled locally from the test fields, then the cars are created and
        // the cut scene started.
        PlayerCar opponentCar = new PlayerCar(settings.Cars, testOpponentGame.OpponentCar);

        GameEventManager.RaceStartContext response = new GameEventManager.RaceStartContext();
        response.Response = new RaceStartResponse();
        response.Response.PlayerCarDetails = testCarDetails;

        response.Game = testOpponentGame;

        response.OpponentCar = opponentCar;
        CreateCars(response, StartCutScene);
    }

    private void InitOfflineParams()
    {
        if (testOpponentGame == null)
        {
            testOpponentGame = offlineModeManager.CreateOpponentGame();
        }

        if (testCarDetails == null)
        {
            testCarDetails = settings.Profile.PlayerCars.CurrentCar.Details;
        }

        if (testDistance == null)
        {
            testDistance = Distance.DISTANCE_1_2;
        }
    }

    protected override void ReportFinish(CarDragRace finishCar, float time)
    {
        base.ReportFinish(finishCar, time);

        // Race details are filled only from the player's finish time.
        if (finishCar == RaceCar)
        {
            RaceDetails = FillRaceDetails(time);
        }

        if (FinishChecker.AllCarsFinished())
        {
            ShowResultsScreen();
        }
    }

    protected override void ShowResultsScreen()
    {
        Env.mainCamera.nearClipPlane = 0.01f;
        
        base.ShowResultsScreen();

        TuningTestRaceData testData = new TuningTestRaceData(CreateOpponentGame(), Race.PlayerStatistics);
        // Stored under DISTANCE_0 if no distance is set.
        settings.Profile.SetTuningTestRace(testDistance.HasValue ? testDistance.Value : Distance.DISTANCE_0, testData);

        // Only the opponent and the distance are reset, so the next test race builds fresh
        // defaults for them; testCarDetails and testOverRev keep their values.
        testOpponentGame = null;
        testDistance = null;
    }

    private OpponentGame CreateOpponentGame()
    {
        var opponentGame = new OpponentGame();

        opponentGame.Opponent = new Opponent();
        opponentGame.Opponent.Id = settings.Profile.Id;
        opponentGame.Opponent.Name = settings.Profile.Username;
        opponentGame.Opponent.Clan = settings.Profile.Clan;

        opponentGame.OpponentCar = new OpponentCar();
        opponentGame.OpponentCar.Id = PlayerCar.StockCar.Id;
        opponentGame.OpponentCar.Name = PlayerCar.Name;
        opponentGame.OpponentCar.Details = PlayerCar.Details.Clone();
        // A missing customization becomes an empty one.
        opponentGame.OpponentCar.Customization = PlayerCar.Customization != null ? PlayerCar.Customization.Clone() : new Customization();

        opponentGame.RaceDetails = RaceDetails;

        return opponentGame;
    }

    protected override void PrematurelyOpenMap()
    {
        UIScreenStaticManager.LoadScene("Garage", "Screen-Tuning");
    }

    protected override void InitStatistics()
    {
        base.InitStatistics();
        Race.PlayerStatistics.NoAwards = true;
    }
}
