/*
 * Base for drag races between the player's car and one opponent car that an AI controller drives
 * from recorded race details. CreateCars builds both cars, sets shift points and statistics, and
 * prepares a hidden results screen. StartCutScene places the cars, registers physics and plays the
 * start cut scene, then the flyover. The flyover, or Update when input skips a cut scene, calls
 * StartUserInteraction. That call arms the finish, the AI, the player controller and the
 * countdown. Each physics tick starts the opponent on the start tick, ticks the AI, records
 * statistics for both cars and applies cheat wins. ShowLoadingCallback tears everything down and
 * resets the flags for a new load.
 */
using UnityEngine;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using EVTELIX.Network.Thrift.Model;

public abstract class TwoCarRace : Race
{
	[Inject]
	protected GameEventManager gameEventManager;
	[Inject]
	protected RaceCarCreator raceCarsCreator;

	protected CarDragRace RaceCar;
	protected CarDragRace RaceCarOpponent;
	protected UIScreen ResultScreen;
	protected EVTELIX.Network.Thrift.Model.RaceAwards GameAwards;
	protected EVTELIX.PlayerCars.PlayerCar OpponentCar;
	protected AiController AiController;
	protected EVTELIX.Network.Thrift.Model.OpponentGame OpponentGame;
	/// <summary>
	/// CarsReady lets Update run its checks; CanStartRace lets StartUserInteraction run its setup
	/// only once.
	/// </summary>
	protected bool CarsReady, CanStartRace;

	void Awake()
	{
		// Fills the [Inject] fields when Unity wakes the component.
		DependencyInjector.Inject(this);
	}

	protected override void ShowLoadingCallback()
	{
		base.ShowLoadingCallback();

		ResultScreen = null;

		// GameObject.Find returns only active objects, so only a results or stats screen that is
		// still active is removed here.
		GameObject resultGameObject = GameObject.Find("Screen-RaceResults");
		if (resultGameObject != null)
		{
			resultGameObject.SetActive(false);
			Destroy(resultGameObject);
		}
		GameObject statisticsGameObject = GameObject.Find("Screen-RaceStats");
		if (statisticsGameObject != null)
		{
			statisticsGameObject.SetActive(false);
			Destroy(statisticsGameObject);
		}

		CarsReady = false;
		CanStartRace = false;
		PlayerStatistics.FullReset();
		OpponentStatistics.FullReset();

		// The cars are deactivated first, because Destroy only takes effect at the end of the
		// frame.
		RaceCar.gameObject.SetActive(false);
		RaceCarOpponent.gameObject.SetActive(false);
		Destroy(RaceCar.gameObject);
		Destroy(RaceCarOpponent.gameObject);

		RaceCar = null;
		RaceCarOpponent = null;

		// A fresh results screen is prepared and left hidden for the next race.
		GameObject resultScreenPrefab = uiAssetManager.GetPrefab("Screen-RaceResults");
		ResultScreen = UIScreenStaticManager.InstantiateScreenWithoutActivation(resultScreenPrefab).GetComponent<UIScreen>();
		ResultScreen.ActivateWithoutShow();
		ResultScreen.gameObject.SetActive(false);
	}

	protected override void InitStatistics()
	{
		base.InitStatistics();
		OpponentStatistics = gameObject.AddComponent<FullStatistics>();
	}

	/// <summary>
	/// Static, so it is reachable without an instance; ShowLoadingCallback resets it with
	/// FullReset.
	/// </summary>
	public static FullStatistics OpponentStatistics { get; protected set; }

	protected virtual bool UseOpponentCar()
	{
		return gameEventManager.CurrentEvent.UseOpponentCar;
	}

	protected virtual void CreateCars(GameEventManager.RaceStartContext response, System.Action callback)
	{
		// When the event does not use the opponent car, the player's details are taken from
		// response.Response.PlayerCarDetails.
		if (!UseOpponentCar())
		{
			PlayerCar.Details = response.Response.PlayerCarDetails;
		}
		OpponentCar = response.OpponentCar;
		OpponentGame = response.Game;
		raceCarsCreator.CreateCars(PlayerCar, OpponentCar, (player, opponent) =>
		{
			RaceCar = player;
			RaceCarOpponent = opponent;
			Env.playerCar = RaceCar;

			PelvaLix.CarDesc desc;
			RaceCar.pelvaLix.GetCarDesc(out desc);
			float[] points = CarCalculator.OptimalLaunchAndShiftPointsRpm(desc, PlayerCar.StockCar.Details.RevLimiter);
			Env.playerController.SetOptimalLaunchAndShiftPoints(points);

			string playerName = settings.Profile != null ? settings.Profile.Username : string.Empty;
			PlayerStatistics.Init(RaceCar, PlayerCar, playerName);
			// The name variable is reused for the opponent, whose name comes from the game data
			// rather than the profile.
			playerName = OpponentGame.Opponent.Name;
			OpponentStatistics.Init(RaceCarOpponent, OpponentCar, playerName);

			GameObject resultScreenPrefab = uiAssetManager.GetPrefab("Screen-RaceResults");
			ResultScreen = UIScreenStaticManager.InstantiateScreenWithoutActivation(resultScreenPrefab).GetComponent<UIScreen>();
			ResultScreen.ActivateWithoutShow();
			ResultScreen.gameObject.SetActive(false);
			// Called only after the cars, statistics and results screen are all set.
			callback();
		});
	}

	void Update()
	{
		// Update does nothing until StartCutScene sets CarsReady.
		if (!CarsReady)
			return;

		// While either cut scene is active, an input skips it once CanStartRace is set; after the
		// cut scenes are hidden, setup starts as soon as CanStartRace is set.
		if (Env.startCutSceneController.gameObject.activeSelf || Env.flyoverSceneController.gameObject.activeSelf)
		{
			if (Env.playerController.GetInput().inputOccured && CanStartRace)
			{
				Env.playerController.GetInput().ClearInput();
				StartUserInteraction();
			}
		}
		else if (CanStartRace)
			StartUserInteraction();
	}

	protected override void PrePhysicsUpdate()
	{
		base.PrePhysicsUpdate();
		OpponentStartLogic();
		// The AI is ticked every pre-physics update with the global physics tick.
		AiController.FixedTick(RacePhysics.tick);
	}

	protected override void PostPhysicsUpdate()
	{
		base.PostPhysicsUpdate();

		if (Env.playerController.IsEnded())
			return;

		Grade grade = Env.playerController.LastShiftGrade;
		float carPositionX = RaceCar.frontPoint.position.x - Env.startPoint.position.x;
		float carOppPositionX = RaceCarOpponent.frontPoint.position.x - Env.startPoint.position.x;

		PlayerStatistics.UpdateStatistics(carPositionX,
											grade,
											RacePhysics.tick - RaceStartTick,
											FinishChecker.PlayerCarFinished);
		OpponentStatistics.UpdateStatistics(carOppPositionX,
											Grade.PERFECT,
											RacePhysics.tick - RaceStartTick,
											FinishChecker.OpponentCarFinished);

		CheckCheats();
	}

	protected override void PlayerStartLogic()
	{
		base.PlayerStartLogic();
		if (RacePhysics.tick != RaceStartTick) return;

		float carPositionX = FinishChecker.transform.position.x - Env.startPoint.position.x;
		PlayerStatistics.CarStart(carPositionX, RaceCar.pelvaLix.rpm, Env.playerController.OptimalLaunchRpm);
		// The opponent's start is recorded with the track length only, with no rpm data.
		OpponentStatistics.CarStart(carPositionX);
	}

	protected virtual void OpponentStartLogic()
	{
		if (RacePhysics.tick == RaceStartTick)
		{
			// The opponent starts accelerating only on the exact start tick.
			RaceCarOpponent.StartAcceleration();
		}
	}

	protected virtual void StartCutScene()
	{
		SetDefaultStateCutScene(RaceCar, Env.startPoint);
		SetDefaultStateCutScene(RaceCarOpponent, Env.startPointOpponent);

		UIScreenStaticManager.HideLoadingScreen();
		// StartFlyoverScene is the end callback, so the flyover follows the start cut scene and
		// then calls StartUserInteraction.
		Env.startCutSceneController.StartCutScene(Env.startPoint, Env.startPointOpponent, Env.mainCamera.transform, StartFlyoverScene);
		Env.mainCamera.GetComponent<ScreenFade>().StartEffect(false);

		RacePhysics.Init(PrePhysicsUpdate, PostPhysicsUpdate, RaceCar, RaceCarOpponent);
		CarShaker.Init(RaceCar, RaceCarOpponent);
		// Set last, so Update's skip check starts only after the cars and physics are ready.
		CarsReady = true;
	}

	protected void StartFlyoverScene()
	{
		Env.flyoverSceneController.StartCutScene(Env.mainCamera.transform, StartUserInteraction);
	}

	protected virtual void SetDefaultStateCutScene(CarDragRace car, Transform trans)
	{
		car.SetStartPosition(trans);
		car.StartEngine();
	}

	protected void StartUserInteraction()
	{
		// Both cut scenes are hidden even when the call returns early below.
		Env.startCutSceneController.gameObject.SetActive(false);
		Env.flyoverSceneController.gameObject.SetActive(false);

		if (!CanStartRace) return;
		// Cleared before setup, so later calls from Update or the flyover callback return early.
		CanStartRace = false;
		InitFinish(RaceCar, RaceCarOpponent);
		Env.cameraController.SetTrackPoints(RaceCar, RaceCarOpponent);
		InitAiController();
		InitPlayerController();
		InitCountdown();
	}

	protected virtual void InitCountdown()
	{
		Env.playerController.FirstAccelCallback = Countdown;
	}

	protected virtual void InitAiController()
	{
		AiController = RaceCarOpponent.gameObject.AddComponent<AiEventController>();
		AiController.SetRaceData(OpponentGame.RaceDetails);
	}

	protected virtual void InitPlayerController()
	{
		Env.playerController.InitController(RaceCar, RaceCarOpponent);
	}

	protected virtual void Countdown()
	{
		Env.playerController.PrepareCountdown();
		RacePhysics.EnablePhysics();
	}

	protected virtual void CheckCheats()
	{
		if (Env.playerController.CheatWin != null)
		{
			// CheatWin true reports the player at time 1 and the opponent at 100; false reverses
			// the times. The finish checker is ended between the two reports.
			ReportFinish(RaceCar, Env.playerController.CheatWin == true ? 1 : 100);
			FinishChecker.SetEndRace();
			ReportFinish(RaceCarOpponent, Env.playerController.CheatWin == true ? 100 : 1);

			// Reset so a cheat result is applied only once.
			Env.playerController.CheatWin = null;
		}
	}

	protected override void ReportFinish(CarDragRace finishCar, float time)
	{
		base.ReportFinish(finishCar, time);

		if (finishCar.isPlayerCar)
		{
			PlayerStatistics.CarFinish(time);
		}
		else
		{
			OpponentStatistics.CarFinish(time);
		}
	}

	protected virtual void ShowResultsScreen()
	{
		// The player's statistics are filled with the opponent's end time, the game awards and the
		// manager flag before the screen is shown.
		PlayerStatistics.FillFinishData(OpponentStatistics.TimeEnd, GameAwards, IsManagerUsed);

		ResultScreen.gameObject.SetActive(true);
		ResultScreen.ShowUIScreen();
	}
}
