/*
 * Turns HUD touch input into control of the player's car and fills the same RaceDetails fields
 * (PreparationFrames, GearFrames, nitro ticks) that AiEventController replays. Update polls
 * buttons each frame and latches requests in flags such as AccelDown, accelUp, GearUp and
 * turnNitroOn. FixedTick then consumes these flags in a fixed order. InitController and
 * SetOptimalLaunchAndShiftPoints must come before FixedTick, which uses playerCar and the shift
 * table; PrepareCountdown creates the collections it appends to. ShiftGrade is rated continuously
 * while rpm rises and is reported on each upshift.
 */
using EVTELIX.Network.Thrift.Model;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	[Inject]
	private EVTELIX.Settings settings;

	[Inject]
	private GameEventManager gameEventManager;

	[Inject]
	private CareerManager careerManager;

	[Inject]
	private ApplicationEventDispatcher appEventDispatcher;
	
	/// <summary>
	/// While set, the first accel press calls it once and clears it; until then, release detection
	/// is skipped.
	/// </summary>
	public Action FirstAccelCallback;

	[NonSerialized]
	public bool? CheatWin;

	private enum NitroState
	{
		NitroDisable = 0,
		NitroProcess = 1
	}
	
	RaceDetails raceDetails = new RaceDetails();
	/// <summary>
	/// Stays -1 until a press, so a start with no press records -1 as a PreparationFrames key.
	/// </summary>
	int accelStartTick = -1;
	/// <summary>
	/// Seconds, counted down with Time.deltaTime, before the accel button blinks.
	/// </summary>
	float pushMePedalCoolDawn = 3f;
	
	PELVALIXCar pelvaLix;
	NitroState nitroState;
    CarDragRace playerCar;
    CarRpmInterpolator carRpm;
	
	bool init;
	bool overRev;
	bool raceStarted;
	bool nitroExists;
	bool engineBlown;
	bool engineShutdown;
	bool disqualified;
	bool accel;
	bool accelUp;
	bool turnNitroOn;

	public int fixedTick;
	int nitroTickEnd;
	readonly float[] rpmTrend = new float[3];

	float[] launchAndShiftPoints;


	#region getter/setter
	public DragRaceHud Hud
	{
		get;
		set;
	}

	public bool StartedReactionRace
	{
		get;
		set;
	}
	
	public bool Finished
	{
		get;
		set;
	}

	public bool GearUp
	{
		get;
		set;
	}

	public bool AccelDown
	{
		get;
		set;
	}

	public float OptimalLaunchRpm
	{
		get { return launchAndShiftPoints[0]; }
	}
	#endregion

	public Grade LastShiftGrade
	{
		get
		{
			return lastShiftGrade;
		}
	}

	public bool IsEnded()
	{
		return Finished || engineBlown || disqualified || engineShutdown;
	}

	/// <summary>
	/// Restores the state before InitController; with init false, Update does nothing until
	/// InitController runs again. Because raceDetails is replaced, PrepareCountdown must run again
	/// too.
	/// </summary>
	public void ClearCars()
	{
		StartedReactionRace = false;
		Finished = false;
		engineBlown = false;
		disqualified = false;
		engineShutdown = false;

		init = false;
		raceStarted = false;
		nitroExists = false;
		overRev = false;
		accel = false;
		accelUp = false;
		AccelDown = false;
		GearUp = false;
		turnNitroOn = false;

		pelvaLix = null;
		carRpm = null;
		playerCar = null;
		raceDetails = new RaceDetails();
		accelStartTick = -1;
		fixedTick = 0;
		nitroTickEnd = 0;
		pushMePedalCoolDawn = 3f;
		ShiftGrade = Grade.NA;
		lastShiftGrade = Grade.NA;
		
		Hud.ClearCars();
	}

	void Start()
	{
		DependencyInjector.Inject(this);
		
		if (Options.IsHapticsEnabled)
		{
			appEventDispatcher.OnSuspend += TouchSense.instance.stopPlayingBuiltinEffect;
			appEventDispatcher.OnLevelLoaded += TouchSense.instance.stopPlayingBuiltinEffect;
		}
	}

	public void InitController(CarDragRace player, CarDragRace opponent = null, float rndLightTime = 0)
	{
		if (Options.IsHapticsEnabled)
		{
			TouchSense.instance.playBuiltinEffect(117);
		}
		playerCar = player;
		pelvaLix = playerCar.pelvaLix;
		nitroExists = playerCar.GetNitroTime() > 0;
		nitroState = NitroState.NitroDisable;
		carRpm = playerCar.GetComponent<CarRpmInterpolator>();
		Hud.InitHud(player, opponent, rndLightTime);
		init = true;
	}

    public void PrepareCountdown()
    {
		raceDetails.PreparationFrames = new Dictionary<int, int>();
		raceDetails.GearFrames = new List<int>();
        // Integer division truncates to a whole rpm: 850.7 → 850700 / 1000 = 850.
        raceDetails.StartRPM = ((int)(pelvaLix.engineIdleRPM * 1000) / 1000);
        fixedTick = 0;
		ResetGrade();
	}

    public void StartCountdown()
    {
        Hud.StartCountdown();
    }

	public void SetOptimalLaunchAndShiftPoints(float[] launchAndShiftPoints)
    {
        this.launchAndShiftPoints = launchAndShiftPoints;
		Hud.OptimalLaunchRpm = launchAndShiftPoints[0];
    }

	public RaceDetails GetRaceDetails()
	{
		Hud.PlayerFinish();
		// If nitro started after tick 150 and no later end was stored, it is closed at the current
		// tick. This also calls Hud.PlayerFinish.
		if (raceDetails.NitroStart > 150 && raceDetails.NitroEnd < raceDetails.NitroStart)
		{
			raceDetails.NitroEnd = fixedTick;
		}
		return raceDetails;
	}
	
	public void HideHud()
	{
		Hud.gameObject.SetActive(false);
        if (Options.IsHapticsEnabled)
        {
            TouchSense.instance.stopPlayingBuiltinEffect();
        }
    }

	public void ShowCrashEffect()
	{
		Hud.ShowCrashEffect();
	}

	public void Disqualify(float time)
	{
		disqualified = true;
		Hud.Disqualify();
		Hud.StartRace(time);
	}

	public void BlowEngine()
	{
		engineBlown = true;
		Hud.EngineBlown();
	}

	public void ShowOpponentOnHud()
	{
		Hud.ShowOpponent();
	}

	public void StartRace(float time = 0)
	{
		Hud.StartRace(time);
        if (Options.IsHapticsEnabled)
        {
            TouchSense.instance.playBuiltinEffect(73);
        }
		// Rated from the tachometer rpm when an interpolator exists, otherwise from the raw car
		// rpm.
		Grade carGrade = StatisticsUtils.LaunchGrade(carRpm != null ? carRpm.TahometerRPM : playerCar.pelvaLix.rpm, launchAndShiftPoints[0]);
        Hud.LaunchMessage(carGrade);
		Hud.optimalShiftMarkup.SetShiftMarkup(launchAndShiftPoints[1], (float)Hud.revLimiter);
		// Moves the grade from before the start into lastShiftGrade and restarts ShiftGrade from
		// NA.
		ResetGrade();
		if(carRpm != null){
			carRpm.RedLineRpm = launchAndShiftPoints[1];
		}
		// Stored as the tick after the last one FixedTick received.
		raceDetails.StartTick = fixedTick + 1;
		raceStarted = true;
	}
	
	public InputWrapper GetInput()
	{
		return Hud.TouchInput;
	}

	public void FixedTick(int tick)
	{
		// Set first because every step below stamps RaceDetails with this tick.
		fixedTick = tick;
		PreparationAccel();
		CheckRpm();
		CheckGearUp();
		CheckNitro();
	}

	Grade lastShiftGrade;

	public Grade ShiftGrade;

	void ResetGrade()
	{
		lastShiftGrade = ShiftGrade;
		ShiftGrade = Grade.NA;
	}

	// We must store fifo with 3 last vaues (current, prev and prewPrev value of RPM)
	// otherwise we can get the wrong trend because there are small jumps of RPM values
	void UpdateRpmTrend(float rpm)
	{
		rpmTrend[2] = rpmTrend[1];
		rpmTrend[1] = rpmTrend[0];
		rpmTrend[0] = rpm;
	}

	/// <summary>
	/// Needs two rises in a row: 5000, 5100, 5200 (oldest to newest) counts as up, but 5000, 5200,
	/// 5100 does not.
	/// </summary>
	bool RpmTrendUp()
	{
		return rpmTrend[0] > rpmTrend[1] && rpmTrend[1] > rpmTrend[2];
	}
	
	void CheckRpm()
	{
		// Before the car starts the indicator shows the launch grade; afterwards it shows the
		// running ShiftGrade.
		Grade indicatorGrade = playerCar.CarStarted() ? ShiftGrade : StatisticsUtils.LaunchGrade(carRpm != null ? carRpm.TahometerRPM : pelvaLix.rpm, launchAndShiftPoints[0]);
		VibrateOverRev(indicatorGrade);
		Hud.UpdateGearIndicator(indicatorGrade);
	}

	void VibrateOverRev(Grade indicatorGrade)
	{
		if (!raceStarted || !Options.IsHapticsEnabled) return;
		// After a BAD vibration, overRev resets on the next tick even if the grade is still BAD,
		// so a lasting BAD vibrates every other tick.
		if (!overRev && Hud.gameObject.activeSelf && indicatorGrade == Grade.BAD)
		{
			TouchSense.instance.playBuiltinEffect(120);
			overRev = true;
		}
		else
		{
			overRev = false;
		}
	}

	void PreparationAccel()
	{
		if (AccelDown)
		{
			if (Options.IsHapticsEnabled)
			{
				TouchSense.instance.playBuiltinEffect(112);
			}
			AccelDown = false;
			// A repeated press while the pedal is already held keeps the original start tick.
			if (!accel)
			{
				accel = true;
				accelStartTick = fixedTick;
			}
		}
		else if (accelUp)
		{
			if (Options.IsHapticsEnabled)
			{
				TouchSense.instance.playBuiltinEffect(114);
			}
			accel = false;
			accelUp = false;

			// A release closes the interval from accelStartTick to fixedTick; a second interval
			// keyed on the same start tick is dropped.
			if (!raceDetails.PreparationFrames.ContainsKey(accelStartTick))
			{
				raceDetails.PreparationFrames.Add(accelStartTick, fixedTick);
			}
		}

		if (!playerCar.CarStarted())
		{
			pelvaLix.accelerate = accel ? 1 : 0;
		}
		else if (!raceDetails.PreparationFrames.ContainsKey(accelStartTick))
		{
			raceDetails.PreparationFrames.Add(accelStartTick, fixedTick);
		}
	}

	void CheckGearUp()
	{
		if (!GearUp) return;
		GearUp = false;

		// No shift past numGears, but the request has already been consumed.
		if (pelvaLix.gear >= pelvaLix.numGears)
		{
			return;
		}
	
		// Recorded before the shift so that a replay calls GearUp on the same tick.
		raceDetails.GearFrames.Add(fixedTick);
		playerCar.GearUp();
		
		Hud.CheckLastGear();
		if(pelvaLix.GetComponent<CarSound>() != null){
			pelvaLix.GetComponent<CarSound>().PlayGearSound();
		}
        if (Options.IsHapticsEnabled)
        {
            TouchSense.instance.playBuiltinEffect(58);
        }
        // After GearUp the new gear indexes the next shift value; past the end of the table, the
        // markup and red line keep their last values.
        int nextGear = pelvaLix.gear;
		if (nextGear < launchAndShiftPoints.Length)
		{
			Hud.optimalShiftMarkup.SetShiftMarkup(launchAndShiftPoints[nextGear], (float)Hud.revLimiter);
			if(carRpm != null)
			{
				carRpm.RedLineRpm = launchAndShiftPoints[nextGear];
			}
		}
		// Shows the grade earned in the previous gear, then ResetGrade archives it.
		Hud.ShiftMessage(ShiftGrade);
		ResetGrade();
	}

	void CheckNitro()
	{
		if (turnNitroOn)
		{
			turnNitroOn = false;
			playerCar.ApplyNitro(true);
			// With a nitro time of 1.5 and a fixedDeltaTime of 0.02, nitro ends 75 ticks after
			// this one.
			nitroTickEnd = fixedTick + (int)(playerCar.GetNitroTime() / Time.fixedDeltaTime);
			nitroState = NitroState.NitroProcess;
			raceDetails.NitroStart = fixedTick;
		}
		else if (nitroState == NitroState.NitroProcess && fixedTick == nitroTickEnd)
		{
			playerCar.ApplyNitro(false);
			nitroState = NitroState.NitroDisable;
			raceDetails.NitroEnd = fixedTick;
			// Nitro can be used only once; HandleSpeed will not arm it again.
			nitroExists = false;
		}
	}

	void Update()
	{
		if (!init) return;

		if (FirstAccelCallback != null && pushMePedalCoolDawn >= 0)
		{
			pushMePedalCoolDawn -= Time.deltaTime;
			if (pushMePedalCoolDawn <= 0)
			{
				Hud.BlinkAccel();
			}
		}
		if (raceStarted)
		{
			HandleSpeed();
			var rpm = carRpm != null ? carRpm.TahometerRPM : pelvaLix.rpm;	// monitors shift moment
			UpdateRpmTrend(rpm);
			// Rating continues while the grade is PERFECT, or while it is not BAD and rpm is
			// rising; once BAD, it stays BAD until ResetGrade.
			if ((ShiftGrade == Grade.PERFECT) || (ShiftGrade != Grade.BAD && RpmTrendUp()))
			{
				ShiftGrade = StatisticsUtils.ShiftGrade(rpm, pelvaLix.gear, launchAndShiftPoints);
			}
		}
		else
		{
			HandleAccel();
		}
		
		if (!StartedReactionRace && Hud.StartButton())
		{
			StartedReactionRace = true;
		}

		if (Debug.isDebugBuild)
		{
			if (Hud.WinButton())
			{
				CheatWin = true;
			}
			else if (Hud.LoseButton())
			{
				CheatWin = false;
			}
		}
	}

	void HandleAccel()
	{
		if (!AccelDown && Hud.AccelButtonDown())
		{
			AccelDown = true;
			accelUp = false;
			Hud.HandleAccel();
			if (FirstAccelCallback != null)
			{
				FirstAccelCallback();
				FirstAccelCallback = null;
				return;
			}
		}
		
		if (FirstAccelCallback != null) return;

		if (!accelUp)
		{
			// Release is latched once per press, from either a release event or the button no
			// longer being held.
			if (Hud.AccelButtonUp() || !Hud.AccelButton())
			{
				accelUp = true;
			}
		}
		Hud.HandleAccel();
	}

	void HandleSpeed()
	{
		// A shift request is ignored while one is pending or the car is already shifting.
		if (!Finished && !GearUp && !pelvaLix.isShifting && Hud.GearUpButtonDown())
		{
			GearUp = true;
		}
		if (!turnNitroOn)
		{
			// Armed only if nitro is available and not running and the button was pressed this
			// frame.
			turnNitroOn = nitroExists && nitroState == NitroState.NitroDisable && Hud.NitroButtonDown();
		}
	}

	public void UpdateRaceTimer(float time)
	{
		Hud.UpdateRaceTimer(time);
	}

	public void SetDistance(Distance distance)
	{
		Hud.SetDistance(distance);
		raceDetails.Distance = distance;
	}

	public void OnEngineShutdown()
	{
		engineShutdown = true;
		Hud.EngineStalled();
	}
}
