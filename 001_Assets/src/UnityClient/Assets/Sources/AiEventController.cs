/*
 * Replays a recorded RaceDetails tick by tick. Preparation frames switch the throttle before the
 * start, listed gear frames trigger upshifts, and up to two nitro start and end ticks switch
 * nitro. AiReactionEventController maps the current tick onto the recording's timeline, keeping
 * the car inactive before its shifted start and replaying frames ahead when the recording runs
 * ahead.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Debug = UnityEngine.Debug;
using EVTELIX.Network.Thrift.Model;

public class AiEventController : AiController
{
	protected RaceDetails _raceDetails;
	int _accelEndTick;
	int _accelStartTick;

	public override void SetRaceData(RaceDetails data)
	{
		Init();
		_raceDetails = data;
	}

	protected bool IsAiGenerated()
	{
        return _raceDetails.__isset.startRPM && _raceDetails.__isset.startRPM2;
	}

	public override void FixedTick(int tick)
	{
		if (!CarDr.CarStarted())
		{
			if (_raceDetails.PreparationFrames.ContainsKey(tick))
			{
				// Only the first press restores the recorded start rpm, scaled by
				// FIXED_FLOAT_HIGH_PRECISION; later presses keep the simulated rpm.
				if (_accelStartTick == 0 && _raceDetails.__isset.startRPM && _raceDetails.__isset.startRPM2)
				{
					Car.rpm = (float)(_raceDetails.StartRPM / network_commonConstants.FIXED_FLOAT_HIGH_PRECISION);
				}
				_accelStartTick = tick;
				// PreparationFrames maps a press tick to its release tick; an entry of 10 → 25
				// gives throttle on ticks 10 to 24.
				_accelEndTick = _raceDetails.PreparationFrames[tick];
			}
			Car.accelerate = tick >= _accelStartTick && tick < _accelEndTick ? 1 : 0;
		}

		if (_raceDetails.GearFrames.Any(t => tick == t))
		{
			GearUp();
		}

        if ((_raceDetails.__isset.nitroStart && tick == _raceDetails.NitroStart) ||
            (_raceDetails.__isset.nitroStart2 && tick == _raceDetails.NitroStart2))
        {
            CarDr.ApplyNitro(true);
        }

        if ((_raceDetails.__isset.nitroEnd && tick == _raceDetails.NitroEnd) ||
            (_raceDetails.__isset.nitroEnd2 && tick == _raceDetails.NitroEnd2))
		{
			CarDr.ApplyNitro(false);
		}
	}
}

public class AiReactionEventController : AiEventController
{
	[NonSerialized]
	public RacePhysics racePhysics;

	[NonSerialized]
	public int raceStartTick;

	public override void FixedTick(int tick)
	{
		// 225 is used when raceStartTick is absent, the same constant taken off StartTick below.
		int playerRacestartTick = _raceDetails.__isset.raceStartTick ? _raceDetails.RaceStartTick : 225;
		int rivalRaceStartFrame = tick;

		if (IsAiGenerated() && _raceDetails.__isset.startTick)
		{
			rivalRaceStartFrame -= _raceDetails.StartTick - 225;
		}

		// Example: tick 300, StartTick unset, raceStartTick 240 and a recorded 225 give frame 300
		// − 15 = 285.
		rivalRaceStartFrame -= raceStartTick - playerRacestartTick;

		if (rivalRaceStartFrame > tick)
		{
			if (tick == 0)
			{
				racePhysics.EnableCar(CarDr);
				// Only on tick 0: after EnableCar(CarDr), frames 0 to rivalRaceStartFrame − 1 are
				// replayed, each with a ForceUpdate, and then EnableCar(null) is called.
				for(int i = 0; i < rivalRaceStartFrame; i++)
				{
					base.FixedTick(i);
					racePhysics.ForceUpdate();
				}
				racePhysics.EnableCar(null);

			}
		}
		else if (rivalRaceStartFrame < 0)
		{
			// Before the shifted start the car is kept inactive and no recorded event is replayed.
			CarDr.pelvaLix.activeX = false;
			return;
		}
		else if (rivalRaceStartFrame == 0)
		{
			CarDr.pelvaLix.activeX = true;
		}
		base.FixedTick(rivalRaceStartFrame);
	}
}
