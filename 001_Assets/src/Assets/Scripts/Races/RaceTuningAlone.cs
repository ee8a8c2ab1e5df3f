/*
 * Runs two single-car drag races: a tuning test that drives a copy of the current car with the
 * tuning screen's test details, and a tutorial run with guided messages. Both follow the same
 * chain. Init asks the car creator for a car, and its callback places the car, starts the engine,
 * fades in and registers the physics hooks. StartUserInteraction then arms the finish and the
 * controller, so the first accelerator press calls Countdown, which enables physics. On finish,
 * the tuning test saves the run on the profile and shows results, while the tutorial shows an end
 * message and loads the map.
 */
using System.Collections;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class RaceTuningAlone : Race
{
	[Inject]
	RaceCarCreator raceCarsCreator;
	[Inject]
	GameEventManager gameEventManager;

	/// <summary>
	/// Assigned in the car-creation callback of Init, before RacePhysics.Init registers the update
	/// hooks that read it.
	/// </summary>
	protected CarDragRace _raceCar;

	/// <summary>
	/// Instantiated and hidden in the car-creation callback; it is only shown in ShowResultsScreen.
	/// </summary>
	UIScreen rasultScreen;

	public override Distance GetDistance()
	{
		// Falls back to DISTANCE_1 when no test distance is set, while ShowResultsScreen stores
		// the run under DISTANCE_0 in that case.
		return RaceTuning.testDistance.HasValue ? RaceTuning.testDistance.Value : Distance.DISTANCE_1;
	}

	protected override void Init()
	{
		// Cleared before base.Init, so the test race runs without a selected game event.
		gameEventManager.CurrentEvent = null;
		base.Init();

		// Built from the Clone() of the current car's thrift data, then given the tuning screen's
		// test details and, if set, its test over-rev limit.
		PlayerCar = new EVTELIX.PlayerCars.PlayerCar(settings.Cars, settings.Profile.PlayerCars.CurrentCar.ThriftPlayerCar.Clone());
		PlayerCar.Details = RaceTuning.testCarDetails;

		if (RaceTuning.testOverRev.HasValue) PlayerCar.OverRevLimiter = RaceTuning.testOverRev.Value;

		raceCarsCreator.CreateCar(PlayerCar, (car) =>
		{
			GameObject resultScreenPrefab = uiAssetManager.GetPrefab("Screen-RaceResults");
			rasultScreen = UIScreenStaticManager.InstantiateScreenWithoutActivation(resultScreenPrefab).GetComponent<UIScreen>();
			rasultScreen.gameObject.SetActive(false);

			_raceCar = car as CarDragRace;
			Env.playerCar = _raceCar;

			PelvaLix.CarDesc desc;
			_raceCar.pelvaLix.GetCarDesc(out desc);
			// Launch and shift rpm points come from the created car's description, limited by the
			// stock car's rev limiter rather than the tuned one.
			float[] points = CarCalculator.OptimalLaunchAndShiftPointsRpm(desc, PlayerCar.StockCar.Details.RevLimiter);
			Env.playerController.SetOptimalLaunchAndShiftPoints(points);

			string playerName = settings.Profile != null ? settings.Profile.Username : string.Empty;
			PlayerStatistics.Init(_raceCar, PlayerCar, playerName);
			// Order inside the callback: place the car, start the engine, reveal the scene, then
			// register the physics hooks and the shaker before handing control to the player.
			_raceCar.SetStartPosition(Env.startPoint);
			_raceCar.StartEngine();
			UIScreenStaticManager.HideLoadingScreen();
			Env.mainCamera.GetComponent<ScreenFade>().StartEffect(false);
			RacePhysics.Init(PrePhysicsUpdate, PostPhysicsUpdate, _raceCar);
			CarShaker.Init(_raceCar);

			StartUserInteraction(_raceCar);
		});
	}

	protected void StartUserInteraction(CarDragRace car)
	{
		InitFinish(car);
		Env.cameraController.SetTrackPoints(car, car);
		Env.playerController.InitController(car);
		// Physics is switched on only through Countdown, which the player controller calls on the
		// first accelerator press.
		Env.playerController.FirstAccelCallback = Countdown;
	}

	void Countdown()
	{

		Env.playerController.PrepareCountdown();
		RacePhysics.EnablePhysics();
	}

	protected void PostPhysicsUpdate()
	{
		base.PostPhysicsUpdate();

		// Statistics stop updating once the controller reports the race has ended.
		if (Env.playerController.IsEnded())
			return;

		Grade grade = Env.playerController.LastShiftGrade;
		// Progress is the x distance from the start point to the car's front point; the elapsed
		// time passed below is in physics ticks since RaceStartTick.
		float carPositionX = _raceCar.frontPoint.position.x - Env.startPoint.position.x;
		PlayerStatistics.UpdateStatistics(carPositionX,
										  grade,
										  RacePhysics.tick - RaceStartTick,
										  FinishChecker.PlayerCarFinished);

	}

	protected override void PlayerStartLogic()
	{
		base.PlayerStartLogic();
		// Start statistics are recorded only on the exact start tick; with RaceStartTick 120,
		// ticks 119 and 121 return here.
		if (RacePhysics.tick != RaceStartTick) return;

		// The value is the finish checker's x distance from the start point, which is the track
		// length to cover, not the car's position.
		float carPositionX = FinishChecker.transform.position.x - Env.startPoint.position.x;
		PlayerStatistics.CarStart(carPositionX, _raceCar.pelvaLix.rpm, Env.playerController.OptimalLaunchRpm);
	}

	protected override void ReportFinish(CarDragRace finishCar, float time)
	{
		base.ReportFinish(finishCar, time);

		PlayerStatistics.CarFinish(time);

		// Only the player's own finish fills RaceDetails, but the results screen is shown for any
		// reported finish.
		if (finishCar == _raceCar)
		{
			RaceDetails = FillRaceDetails(time);
		}
		ShowResultsScreen();
	}

	protected override void PrematurelyOpenMap()
	{
		UIScreenStaticManager.LoadScene("Garage", "Screen-Tuning");
	}

	protected void ShowResultsScreen()
	{
		Env.mainCamera.nearClipPlane = 0.01f;
		// A zero opponent time, empty awards and false are passed, since this run has no opponent
		// and no awards.
		PlayerStatistics.FillFinishData(0f, new RaceAwards(), false);

		// The player's run is wrapped as an OpponentGame built from the player's own profile and
		// car, and stored on the profile with the statistics.
		TuningTestRaceData testRace = new TuningTestRaceData(CreateOpponentGame(), PlayerStatistics);
		settings.Profile.SetTuningTestRace(RaceTuning.testDistance.HasValue ? RaceTuning.testDistance.Value : Distance.DISTANCE_0, testRace);

		rasultScreen.gameObject.SetActive(true);
		rasultScreen.Activate();
		// Clearing the static test state means a later GetDistance falls back to DISTANCE_1 unless
		// the tuning screen sets a new value.
		RaceTuning.testDistance = null;
		RaceTuning.testOpponentGame = null;
	}

	OpponentGame CreateOpponentGame()
	{
		OpponentGame game = new OpponentGame();
		game.Opponent = new Opponent();
		game.Opponent.Id = settings.Profile.Id;
		game.Opponent.Name = settings.Profile.Username;
		game.Opponent.Clan = settings.Profile.Clan;
		game.OpponentCar = new OpponentCar();
		game.OpponentCar.Id = PlayerCar.StockCar.Id;
		game.OpponentCar.Name = PlayerCar.Name;
		game.OpponentCar.Details = PlayerCar.Details.Clone();
		// A missing customization is replaced by a new empty one.
		game.OpponentCar.Customization = PlayerCar.Customization != null ? PlayerCar.Customization.Clone() : new Customization();
		game.RaceDetails = RaceDetails;
		return game;
	}

	protected override void InitStatistics()
	{
		base.InitStatistics();
		// Set after base.InitStatistics has set up PlayerStatistics.
		PlayerStatistics.NoAwards = true;
	}
}


public class RaceTutorial : Race
{
	[Inject]
	protected RaceCarCreator raceCarsCreator;
	[Inject]
	CareerManager careerManager;

	bool shiftGearsMessageShown;

	public override Distance GetDistance()
	{
		return Distance.DISTANCE_1_4;
	}

	protected override void Init()
	{
		base.Init();

		// Uses the profile's current car directly, with no cloned car and no statistics setup.
		raceCarsCreator.CreateCar(settings.Profile.PlayerCars.CurrentCar, (car) =>
		{
			PelvaLix.CarDesc desc;
			car.pelvaLix.GetCarDesc(out desc);
			short revLimit = settings.Profile.PlayerCars.CurrentCar.StockCar.Details.RevLimiter;
			float[] points = CarCalculator.OptimalLaunchAndShiftPointsRpm(desc, revLimit);
			Env.playerController.SetOptimalLaunchAndShiftPoints(points);
			Env.playerCar = car;

			car.SetStartPosition(Env.startPoint);
			car.StartEngine();
			UIScreenStaticManager.HideLoadingScreen();

			Env.mainCamera.GetComponent<ScreenFade>().StartEffect(false);
			RacePhysics.Init(PrePhysicsUpdate, PostPhysicsUpdate, car);
			CarShaker.Init(car);

			StartUserInteraction(car);
		});
		// Requested right after CreateCar is called, outside its callback.
		careerManager.TutorialMessage("tutorial-raceStart");
	}

	protected void StartUserInteraction(CarDragRace car)
	{
		InitFinish(car);
		Env.cameraController.SetTrackPoints(car, car);
		Env.playerController.InitController(car);
		Env.playerController.FirstAccelCallback = Countdown;
	}

	void Countdown()
	{
		Env.playerController.PrepareCountdown();
		RacePhysics.EnablePhysics();
	}

	void ShowShiftGearMessage()
	{
		// Fires once, when throttle is above 0.9, the race has passed its start tick and the
		// current shift grade is PERFECT.
		if (!shiftGearsMessageShown && Env.playerCar.pelvaLix.accelerate > 0.9f && RacePhysics.tick > RaceStartTick && Env.playerController.ShiftGrade == Grade.PERFECT)
		{
			shiftGearsMessageShown = true;
			// Sets game time to 0.005 of normal speed and listener volume to 0.2 while the
			// shift-gears message is up.
			Time.timeScale = 0.005f;
			AudioListener.volume = 0.2f;
			careerManager.TutorialMessage("tutorial-shiftGears");
		}
	}

	protected override void PrePhysicsUpdate()
	{
		base.PrePhysicsUpdate();
		ShowShiftGearMessage();
	}

	protected override void ReportFinish(CarDragRace finishCar, float time)
	{
		base.ReportFinish(finishCar, time);
		StartCoroutine(ShowRaceEndMessage());
	}

	private IEnumerator ShowRaceEndMessage()
	{
		// WaitForSeconds counts scaled game time, so this wait follows Time.timeScale.
		yield return new WaitForSeconds(4f);
		Env.playerController.Hud.PlayerFinish();
		careerManager.CareerMessage("tutorial-raceEnd", () =>
		{
			// The Map scene is loaded from the end message's callback.
			UIScreenStaticManager.LoadScene("Map");
		});
	}
}
