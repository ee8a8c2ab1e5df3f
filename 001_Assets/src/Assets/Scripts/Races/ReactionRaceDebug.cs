/*
 * Extends the reaction race with inspector switches for testing. It can fix the event distance,
 * and it can swap in offline test cars that it adds to the car list and the profile. It can let an
 * AI drive the player car from the opponent's race details, start without waiting for input, and
 * skip the cut scenes. Other switches fake nitro or a crash checker and save the player's race
 * details to disk in Thrift compact form. Over-rev checking is turned off by an empty override.
 */
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;

public class ReactionRaceDebug : ReactionRace
{
	[Inject]
	OfflineModeManager offlineModeManager;

	/// <summary>
	/// Each flag turns on one debug behaviour; all default to off except _createCutScene.
	/// </summary>
	[SerializeField]
	bool _saveRaceDetails = false,
		_setManualDistance = false,
		_useFakeCrash = false,
		_useFakeNitro = false,
		_autoStart = false,
		_useAiControllerForPlayer = false,
		_createCutScene = true;
	[SerializeField]
	Distance _raceDistance;

	/// <summary>
	/// Created only when _useAiControllerForPlayer is set; PrePhysicsUpdate checks the same flag
	/// before ticking it.
	/// </summary>
	AiController aiControllerPlayer;
	/// <summary>
	/// An empty or null name leaves the corresponding car as it came from the race start context.
	/// </summary>
	public string offlineTestCarAssetName, offlineTestOpponentCarAssetName;

	protected override void Init()
	{
		// Keeps the game running when the window loses focus.
		Application.runInBackground = true;
		// Written to the current event before base.Init, so the override is in place when
		// initialisation runs.
		if (_setManualDistance) gameEventManager.CurrentEvent.Distance = _raceDistance;
		base.Init();
		offlineModeManager.CarDetailsName = offlineTestCarAssetName;
	}

	protected override void CreateCars(GameEventManager.RaceStartContext response, System.Action callback)
	{
		// The opponent car is passed by ref so it can be replaced before the base class creates
		// both cars.
		InitOfflineTestCars(ref response.OpponentCar);
		base.CreateCars(response, callback);
	}

	void InitOfflineTestCars(ref EVTELIX.PlayerCars.PlayerCar opponentCar)
	{
		if (!string.IsNullOrEmpty(offlineTestCarAssetName))
		{
			// The asset name is used for both of the first two arguments; the stock car is added
			// to the car list and its player car to the profile, and it becomes PlayerCar.
			Car stockCar = offlineModeManager.CreateStockCar(offlineTestCarAssetName, offlineTestCarAssetName, 0);
			settings.Cars.AddCar(stockCar);
			EVTELIX.PlayerCars.PlayerCar playerCar = offlineModeManager.CreatePlayerCar(stockCar);
			settings.Profile.PlayerCars.Add(playerCar);
			PlayerCar = playerCar;
		}
		if (!string.IsNullOrEmpty(offlineTestOpponentCarAssetName))
		{
			Car stockOpponentCar = offlineModeManager.CreateStockCar(offlineTestOpponentCarAssetName, offlineTestOpponentCarAssetName, 0);
			settings.Cars.AddCar(stockOpponentCar);
			opponentCar = offlineModeManager.CreatePlayerCar(stockOpponentCar);
			settings.Profile.PlayerCars.Add(opponentCar);
		}
	}

	protected override void PrePhysicsUpdate()
	{
		base.PrePhysicsUpdate();
		if (_useAiControllerForPlayer)
		{
			// Ticked with the same physics tick the base uses for the opponent's AI.
			aiControllerPlayer.FixedTick(RacePhysics.tick);
		}
	}

	protected override void InitAiController()
	{
		AiController = RaceCarOpponent.gameObject.AddComponent<AiEventController>();
		AiController.SetRaceData(OpponentGame.RaceDetails);
		if (_useAiControllerForPlayer)
		{
			// The player car gets the same race details as the opponent, so both cars are driven
			// from one recorded run.
			aiControllerPlayer = RaceCar.gameObject.AddComponent<AiEventController>();
			aiControllerPlayer.SetRaceData(OpponentGame.RaceDetails);
		}
	}

	protected override void InitCountdown()
	{
		// With _autoStart the countdown begins at once instead of on the first accelerator press.
		if (_autoStart) Countdown();
		else Env.playerController.FirstAccelCallback = Countdown;
	}

	protected override void CheckOverRev()
	{
	}

	protected override void ReportFinish(CarDragRace finishCar, float time)
	{
		base.ReportFinish(finishCar, time);
		// Saved only for the player's finish, and only when _saveRaceDetails is set.
		if (finishCar.isPlayerCar && _saveRaceDetails) SaveRaceDetails(Env.playerController.GetRaceDetails());
	}

	private void SaveRaceDetails(RaceDetails raceDetails)
	{
		if (!System.IO.Directory.Exists("Assets/PelvaLixData/")) System.IO.Directory.CreateDirectory("Assets/PelvaLixData/");
		System.IO.MemoryStream str = new System.IO.MemoryStream();
		// Serialises the details into memory with the Thrift compact protocol; the transport's
		// input stream is null because it only writes.
		TProtocol protocol = new TCompactProtocol(new TStreamTransport(null, str));
		raceDetails.Write(protocol);
		byte[] protocolResult = str.ToArray();

		// The file is named after the player car's GameObject, with the .rd extension; File.Create
		// replaces an existing file of that name.
		System.IO.FileStream destination = System.IO.File.Create("Assets/PelvaLixData/" + RaceCar.name + ".rd", protocolResult.Length);
		destination.Write(protocolResult, 0, protocolResult.Length);
		destination.Close();
	}

	protected override void CreateFinishPoint(Distance distance)
	{
		base.CreateFinishPoint(distance);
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
			SetDefaultStateCutScene(RaceCar, Env.startPoint);
			SetDefaultStateCutScene(RaceCarOpponent, Env.startPointOpponent);

			UIScreenStaticManager.HideLoadingScreen();
			Env.mainCamera.GetComponent<ScreenFade>().StartEffect(false);

			// If CanStartRace is still false here, this call only hides the cut-scene objects; the
			// flags set below then let Update call it again to finish setup.
			StartUserInteraction();

			CanStartRace = true;
			RacePhysics.Init(PrePhysicsUpdate, PostPhysicsUpdate, RaceCar, RaceCarOpponent);
			CarsReady = true;
		}
	}

	protected override void SetDefaultStateCutScene(CarDragRace car, Transform trans)
	{
		if (_useFakeNitro)
		{
			// Applies the result of CalcNitroBonus(30) with 3f through SetNitroData before the
			// base places the car and starts its engine.
			float coeff = car.CalcNitroBonus(30);
			car.SetNitroData(coeff, 3f);
		}
		base.SetDefaultStateCutScene(car, trans);
	}
}
