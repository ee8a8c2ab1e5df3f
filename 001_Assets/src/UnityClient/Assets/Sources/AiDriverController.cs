/*
 * Drives a car from a table of launch and shift rpm values. Before the start it holds rpm near
 * entry 0, then it upshifts whenever rpm passes the entry for the current gear, and it fires nitro
 * once on a gear chosen by race distance. SetRaceData must be called first.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class AiDriverController : AiController
{
	private const int SHIFT_OFFSET = 0;
	int endNitro;
	int startNitro;
	bool hasNitro;
	Distance raceDistance;
	float[] launchAndShiftPoints;

	public override void SetRaceData(float[] data, Distance dist)
	{
		Init();
		raceDistance = dist;
		launchAndShiftPoints = data;
		hasNitro = CarDr.GetNitroTime() > 0;
	}

	public override void FixedTick(int tick)
	{
		if (!CarDr.CarStarted())
		{
			// The throttle is cut above the launch value and restored at or below it, so rpm
			// hovers around entry 0.
			Car.accelerate = Car.rpm > launchAndShiftPoints[0] ? 0 : 1;
		}
		else if (!Car.isShifting)
		{
			// The length check stops shifting once the gear passes the last listed entry.
			if (Car.gear < launchAndShiftPoints.Length && Car.rpm > launchAndShiftPoints[Car.gear])
			{
				GearUp();
			}
			if (hasNitro)
			{
				CheckNitro(tick);
			}
		}
	}

	void CheckNitro(int tick)
	{
		// startNitro stays 0 until nitro fires, so nitro is armed once; after that only the end
		// tick is watched.
		if (startNitro == 0)
		{
			switch (raceDistance)
			{
			case Distance.DISTANCE_1_4:
			case Distance.DISTANCE_1_8:
				if (Car.gear == 2) { ApplyNitro(tick); }
				break;
			
			case Distance.DISTANCE_1:
			case Distance.DISTANCE_1_2:
				if (Car.gear == 4) { ApplyNitro(tick); }
				break;
			}
		}
		else if (endNitro == tick)
		{
			hasNitro = false;
			CarDr.ApplyNitro(false);
		}
	}

	void ApplyNitro(int tick)
	{
		startNitro = tick;
		// A nitro time of 2 gives 2 / 0.02 = 100, so nitro ends 100 ticks after the start tick.
		endNitro = tick + (int)(CarDr.GetNitroTime() / 0.02f);
		CarDr.ApplyNitro(true);
	}
}
