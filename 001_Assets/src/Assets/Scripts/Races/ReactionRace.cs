/*
 * Runs a drag-race start that is decided by reaction time: on each physics tick, the player and
 * opponent start logic compare the race tick with the pre-countdown tick and the race start tick.
 * Init sets those ticks, and underground events take the start tick from the prepared race cache,
 * so their green-light delay varies from race to race. Pressing before the start tick disqualifies
 * the player, while pressing on or after it records the reaction time and launches the car. The
 * opponent launches at a tick derived from its recorded race details.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ReactionRace : GameEventRace
{
	bool isUndergroundRace;
	float greenLightTime, undergroundLightRnd;
	float reactionRaceStartTime, reactionRaceCountdownStartTime;

	protected override void ShowLoadingCallback()
	{
		if (isUndergroundRace) InitUndergroundRace();
		base.ShowLoadingCallback();
	}

	protected override void Init()
	{
		base.Init();

		isUndergroundRace = gameEventManager.CurrentEvent != null && gameEventManager.CurrentEvent.IsUnderground;
		if (isUndergroundRace)
		{
			InitUndergroundRace();
		}
		else
		{
			greenLightTime = 1.5f;
			PreCountdownTick = 150;
			MainCountdownTick = 75;
		}
	}

	void InitUndergroundRace()
	{
		RaceStartTick = gameEventManager.CurrentEvent.RacePrepareResponse.RaceCache.RaceStartTick;
		PreCountdownTick = 100;
		MainCountdownTick = RaceStartTick - PreCountdownTick;
		// Example: a start tick of 200 gives a main countdown of 100 ticks, a random part of (100
		// - 50) * 0.02 = 1, and a green light at 1 + 1 = 2 seconds.
		undergroundLightRnd = (MainCountdownTick - 50) * 0.02f;
		greenLightTime = 1 + undergroundLightRnd;
	}

	protected override void InitPlayerController()
	{
		Env.playerController.InitController(RaceCar, RaceCarOpponent, undergroundLightRnd);
	}

	protected override void InitAiController()
	{
		var aiReactionController = RaceCarOpponent.gameObject.AddComponent<AiReactionEventController>();
		aiReactionController.racePhysics = RacePhysics;
		aiReactionController.raceStartTick = RaceStartTick;
		aiReactionController.SetRaceData(OpponentGame.RaceDetails);
		AiController = aiReactionController;
	}

	protected override void PlayerStartLogic()
	{
		// Back-dates the countdown start to tick zero, so ReportDisqualified adds the
		// pre-countdown ticks back for underground races.
		if (isUndergroundRace && RacePhysics.tick <= PreCountdownTick) reactionRaceCountdownStartTime = Time.time - RacePhysics.tick * Time.fixedDeltaTime;
		if (RacePhysics.tick == PreCountdownTick)
		{
			if (!isUndergroundRace) reactionRaceCountdownStartTime = Time.time;
			Env.playerController.StartCountdown();
			Env.playerController.StartedReactionRace = false;
		}
		else if ((isUndergroundRace && RacePhysics.tick < PreCountdownTick)
			|| (RacePhysics.tick > PreCountdownTick && RacePhysics.tick < RaceStartTick))
		{
			if (Env.playerController.StartedReactionRace)
			{
				RaceCar.StartAcceleration();
				ReportDisqualified();
			}
		}
		else if (RacePhysics.tick >= RaceStartTick)
		{
			if (RacePhysics.tick == RaceStartTick)
			{
				reactionRaceStartTime = Time.time;
				float carPositionX = FinishChecker.transform.position.x - Env.startPoint.position.x;
				OpponentStatistics.CarStart(carPositionX);
			}

			if (Env.playerController.StartedReactionRace)
			{
				// Measured from the wall-clock time stored at the start tick.
				PlayerStatistics.ReactionTime = Time.time - reactionRaceStartTime;
				Env.playerController.StartedReactionRace = false;
				Env.playerController.StartRace(PlayerStatistics.ReactionTime);

				float carPositionX = FinishChecker.transform.position.x - Env.startPoint.position.x;
				PlayerStatistics.CarStart(carPositionX, RaceCar.pelvaLix.rpm, Env.playerController.OptimalLaunchRpm);
				RaceCar.StartAcceleration();
			}
		}
	}

	protected override void OpponentStartLogic()
	{
		int opponentStartTick = OpponentGame.RaceDetails.__isset.startTick ? OpponentGame.RaceDetails.StartTick : 225;
		// Underground example: an opponent start tick of 230, recorded against its own start tick
		// of 210, replays at local tick 200 + 20 = 220.
		int tick = isUndergroundRace ? (OpponentGame.RaceDetails.__isset.raceStartTick ? (RaceStartTick + (opponentStartTick - OpponentGame.RaceDetails.RaceStartTick)) : RaceStartTick) : opponentStartTick;
		if (RacePhysics.tick == tick)
		{
			float reactionTime = (OpponentGame.RaceDetails.StartTick - RaceStartTick) * Time.fixedDeltaTime;
			OpponentStatistics.ReactionTime = reactionTime;
			RaceCarOpponent.StartAcceleration();
			Env.playerController.ShowOpponentOnHud();
		}
	}

	void ReportDisqualified()
	{
		// Seconds since the green light was due, negative when the player pressed early.
		float time = Time.time - (reactionRaceCountdownStartTime + MainCountdownTick * Time.fixedDeltaTime + (isUndergroundRace ? PreCountdownTick * Time.fixedDeltaTime : 0));
		float timeout = isUndergroundRace ? greenLightTime + PreCountdownTick * Time.fixedDeltaTime : greenLightTime;

		// Clamped so the early time is never below minus the full light delay.
		Env.playerController.Disqualify(time > -timeout ? time : -timeout);
		Env.playerController.StartedReactionRace = false;

		StartCoroutine(PrematurelyStopCar(PrematurelyOpenMap));
	}

	protected override RaceDetails FillRaceDetails(float time)
	{
		RaceDetails result = base.FillRaceDetails(time);
		result.RaceStartTick = RaceStartTick;
		return result;
	}
}
