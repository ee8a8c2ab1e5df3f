/*
 * Builds an upgraded car description from percentage upgrade values. Mass and gear-shift delay are
 * scaled directly. The torque curve gets two tent-shaped boosts, centred at 90% and 60% of its rpm
 * span, and the two results are merged by keeping the higher torque at each point. A grip upgrade
 * snaps both tyres to table sizes and also writes a private friction field on the live Car through
 * reflection.
 */
using UnityEngine;
using System.Collections.Generic;
using PelvaLix;
using System.Reflection;
using UpgradeInfluence = EVTELIX.Upgrades.UpgradeInfluence;

public class CarUpgradesApplier
{
	#region Constants

	/// <summary>
	/// Fractions of the curve's rpm span where the power and torque boosts peak.
	/// </summary>
	private const float POWER_GROW_POINT = 0.9f;
	private const float TORQUE_GROW_POINT = 0.6f;
	/// <summary>
	/// Caps tyre widening even though the grip factor may reach 2.
	/// </summary>
	private const float MAX_TYRE_WIDTH_FACTOR = 1.4f;

	#endregion

	#region Constructor

	public CarUpgradesApplier()
	{
	}

	#endregion

	#region Tyres static variables

	/// <summary>
	/// ResizeTyre scans both tables upward, so they must stay sorted.
	/// </summary>
	private static readonly float[] TYRE_WIDTHS =
	{
		165, 175, 185, 195, 215, 225, 235, 245, 255, 265, 285, 325, 335, 345, 385, 425
	};

	private static readonly float[] TYRE_PROFILES =
	{
		30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85
	};

	#endregion

	#region Method

	public CarDesc ApplyUpgrades(UpgradeInfluence upgrades, Car car)
	{
		CarDesc carInfo = new CarDesc();
		// The description read from the car is edited in place; Weight -10 turns a 1200 mass into
		// 1080.
		car.GetCarDesc(out carInfo);

		//weight
		carInfo.weight.mass += carInfo.weight.mass/100f*(float)upgrades.Weight;

		//gear
		carInfo.gearBox.gearShiftingDelay += carInfo.gearBox.gearShiftingDelay/100f * (float)upgrades.ShiftTime;

		//engine
		if (Mathf.Abs(upgrades.Power) > 0 || Mathf.Abs(upgrades.Torque) > 0)
		{
			var curve = carInfo.engine.torqueCurveSamples;

			// A car with no samples gets a default curve built from its peak torque, so the
			// reshaping has points to move.
			if (curve.Length == 0)
			{
				curve = DefaultTorqueCurve(carInfo.engine.maxTorque, carInfo.engine.maxTorqueRPM);
			}

			carInfo.engine.torqueCurveSamples = ApplyTorqueAndPowerUpgrades(upgrades.Torque/100f,
				                                                            upgrades.Power/100f,
				                                                            curve);
		}

		//grip
		if (Mathf.Abs(upgrades.Grip) > 0)
		{
			// Grip 20 gives 1.2; ResizeTyre clamps this to 1..2, so a negative grip upgrade does
			// not widen the tyres.
			float coef = 1 + (float) (upgrades.Grip/100f);
			float[] ng = ResizeTyre(carInfo.frontTyre.width, carInfo.frontTyre.profile, coef);

			carInfo.frontTyre.width = ng[0];
			carInfo.frontTyre.profile = ng[1];

			ng = ResizeTyre(carInfo.rearTyre.width, carInfo.rearTyre.profile, coef);

			carInfo.rearTyre.width = ng[0];
			carInfo.rearTyre.profile = ng[1];

			// The third value from the rear tyre is 1 unless the width ran past the widest table
			// entry; the write is skipped if the field is absent.
			System.Type type = typeof(PelvaLix.Car);
			FieldInfo fieldInfo = type.GetField("m_wheelsFrictionMultiplier",
				System.Reflection.BindingFlags.NonPublic | BindingFlags.Instance);

			if (fieldInfo != null)
			{
				fieldInfo.SetValue(car, ng[2]);
			}
		}

		return carInfo;
	}

	private CarDesc.TorqueCurveSample[] DefaultTorqueCurve(float maxTorque, float maxTorqueRpm)
	{
		// Rpm values stay ascending only when the peak rpm lies between 2000 and 8000.
		CarDesc.TorqueCurveSample[] sample = new CarDesc.TorqueCurveSample[5];
		for (int i = 0; i < 5; ++i)
		{
			CarDesc.TorqueCurveSample cur = new CarDesc.TorqueCurveSample();
			sample[i] = cur;
		}

		sample[0].rpm = 1000;
		sample[0].torque = maxTorque*0.35f;
		sample[1].rpm = 2000;
		sample[1].torque = maxTorque*TORQUE_GROW_POINT;
		sample[2].rpm = maxTorqueRpm;
		sample[2].torque = maxTorque;
		sample[3].rpm = 8000;
		sample[3].torque = maxTorque*0.7f;
		sample[4].rpm = 12000;
		sample[4].torque = 0.7f;

		return sample;
	}

	private float[] ResizeTyre(float width, float profile, float factor)
	{
		factor = Mathf.Clamp(factor, 1, 2);
		float width2height = 1.0f;

		// For example, width 195 at factor 1.2 gives 234.
		float new_width = Mathf.Ceil(width*Mathf.Min(factor, MAX_TYRE_WIDTH_FACTOR));
		int widx;
		for (widx = 0; widx != TYRE_WIDTHS.Length && TYRE_WIDTHS[widx] < new_width; widx++)
		{
			/** find exact width */
		}

		// Past the table the width stays 425 and the overflow ratio is returned, e.g. 455 gives
		// about 1.07.
		if (widx == TYRE_WIDTHS.Length)
		{
			/** out of the table */
			widx--;
			width2height = (float) new_width/TYRE_WIDTHS[widx];

		} else if (widx != 0 && TYRE_WIDTHS[widx] > new_width)
		{
			/** above the new value */
			widx--;
		}

		// Between entries the width rounds down, so 234 becomes 225.
		float new_w = TYRE_WIDTHS[widx];
		// Scaling by the width ratio keeps the sidewall height: 195/225*55 is about 47.7.
		float new_prof = width/new_w*profile;
		int pidx;
		for (pidx = 0; TYRE_PROFILES[pidx] < new_prof; pidx++)
		{
			/** find exact profile */
		}

		/** select nearest value for new profile */
		if (pidx != 0 && TYRE_PROFILES[pidx] - new_prof > new_prof - TYRE_PROFILES[pidx - 1])
			pidx --;

		// The nearest profile wins, and a tie goes to the higher one: 47.7 is 2.3 from 50 and 2.7
		// from 45, so 50 is chosen.
		float new_p = TYRE_PROFILES[pidx];
		return new [] {new_w, new_p, width2height};
	}

	private void GetCurvePoint(float relPoint, CarDesc.TorqueCurveSample[] curve,
	                           out float rpm, out int second)
	{
		CarDesc.TorqueCurveSample first = curve [0];
		CarDesc.TorqueCurveSample last = curve [curve.Length-1];

		// On a 1000 to 12000 curve, 0.9 gives 10900 and 0.6 gives 7600; second is then the first
		// later sample at or above the pivot.
		rpm = first.rpm + (last.rpm - first.rpm)*relPoint;

		second = 1;
		while (curve [second].rpm < rpm)
			second++;
	}

	private void MoveCurvePoint(float factor, float rpm, int second, CarDesc.TorqueCurveSample[] curve)
	{
		CarDesc.TorqueCurveSample first = curve [0];
		// The gain is the factor times closeness to the pivot, which is 0 at the end sample;
		// points before second measure against the first sample, the rest against the last.
		float firstRpm = first.rpm - rpm;
		int i = 0;
		for (; i != second; i++)
			curve [i].torque = Mathf.Ceil (
				curve [i].torque * (1 + factor * (1 - (curve [i].rpm - rpm) / firstRpm)));

		int last = curve.Length;

		CarDesc.TorqueCurveSample lastPoint = curve [last - 1];
		// With pivot 7600 and factor 0.1, the 8000 sample is 400 of 4400 rpm from the pivot, so it
		// grows about 9.1% and is rounded up.
		float lastPointRpm = lastPoint.rpm - rpm;
		for (; i != last; i++)
			curve [i].torque = Mathf.Ceil (
				curve [i].torque * (1 + factor * (1 - (curve [i].rpm - rpm) / lastPointRpm)));
	}

	/**
 	 * First we alter point in the way to improve horse power without torque improvement
 	 * Then we do so for torque but without making horse power lower
	 */
	private CarDesc.TorqueCurveSample[] ApplyTorqueAndPowerUpgrades(float peakTorqueMult,
	                                                                float peakPowerMult,
	                                                                CarDesc.TorqueCurveSample[] curve)
	{
		int curveSize = curve.Length;

		float second_rpm;
		int second_idx;

		CarDesc.TorqueCurveSample[] horsePowerChanged = new CarDesc.TorqueCurveSample[curveSize];
		curve.CopyTo(horsePowerChanged, 0);
		GetCurvePoint(POWER_GROW_POINT, curve, out second_rpm, out second_idx);
		MoveCurvePoint(peakPowerMult, second_rpm, second_idx, horsePowerChanged);

		CarDesc.TorqueCurveSample[] torqueChanged = new CarDesc.TorqueCurveSample[curveSize];
		curve.CopyTo(torqueChanged, 0);
		GetCurvePoint(TORQUE_GROW_POINT, curve, out second_rpm, out second_idx);
		MoveCurvePoint(peakTorqueMult, second_rpm, second_idx, torqueChanged);

		CarDesc.TorqueCurveSample[] newCurve = new CarDesc.TorqueCurveSample[curveSize];
		for (int i = 0; i < curveSize; i++)
		{
			CarDesc.TorqueCurveSample point = new CarDesc.TorqueCurveSample();
			point.rpm = torqueChanged[i].rpm;
			// Keeping the larger torque stops either boost from undoing the other.
			point.torque = Mathf.Max(torqueChanged[i].torque, horsePowerChanged[i].torque);
			newCurve[i] = point;
		}

		return newCurve;
	}

	#endregion
}
