/*
 * Turns server-side CarDetails into the physics CarDesc used by the PelvaLix car, and compares a
 * car's wheel positions with those in the details. Most numeric fields arrive as fixed-point
 * values and pass through Upgrades.FromFixedFloat; a few are cast to bytes or enums, and some
 * settings are constants rather than data. Wheel coordinates arrive as raw float bytes and are
 * read by FromBinary through ToVector3. The three optional transmission fields are copied only
 * when their Thrift set flag is on; otherwise CarDesc keeps whatever value it was constructed
 * with.
 */
using System;
using PelvaLix;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using Debug = EVTELIX.Debug;
using Upgrades = EVTELIX.Upgrades;

public static class CarDetailsExtension
{
    /// <summary>
    /// Reads a big-endian four-byte float. On little-endian machines the array is reversed in place
    /// for BitConverter and then reversed back, leaving the caller's bytes as they were. For
    /// example, the bytes 3F 80 00 00 give 1.0f.
    /// </summary>
    private static float FromBinary(byte[] b)
    {
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(b);
        }
        float result = BitConverter.ToSingle(b, 0);
        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(b);
        }
        return result; 
    }

    /// <summary>
    /// Each axis is read from its own byte array, so all three arrays must be present.
    /// </summary>
    private static Vector3 ToVector3(Position pos)
    {
        Vector3 vec;
        vec.x = FromBinary(pos.X); 
        vec.y = FromBinary(pos.Y);
        vec.z = FromBinary(pos.Z);
        return vec;
    }

    /// <summary>
    /// Compares front left, front right, rear left and rear right against Wheels[0] to Wheels[3],
    /// so Wheels needs at least four entries in that order. Unity's Vector3 == allows a small
    /// tolerance, and the check stops at the first mismatch.
    /// </summary>
    public static bool WheelsPositionsEquals(this PELVALIXCar car, CarDetails details)
    {
        return (car.GetWheelTransform(WheelIndex.WSFrontLeft).localPosition == ToVector3(details.Wheels[0]) 
                && car.GetWheelTransform(WheelIndex.WSFrontRight).localPosition == ToVector3(details.Wheels[1]) 
                && car.GetWheelTransform(WheelIndex.WSRearLeft).localPosition == ToVector3(details.Wheels[2])
                && car.GetWheelTransform(WheelIndex.WSRearRight).localPosition == ToVector3(details.Wheels[3]));
    }

    public static CarDesc ToCarDesc(this CarDetails details)
    {
        var desc = new CarDesc();

        // 1) Compile CarWeightSetting from weight and bounds.

        // 1.1) Mass and distribution.
        desc.weight.mass = details.Mass;
        // Byte casts keep only the low eight bits, so these percentages must stay within 0 to 255;
        // a value of 300 would become 44.
        desc.weight.upPercent = (byte) details.MassUpPercent;
        desc.weight.frontPercent = (byte) details.MassFrontPercent;
        desc.weight.rightPercent = (byte) details.MassRightPercent;
        desc.weight.calcFrontCenterMassFromWheels = details.CalcFrontCenterMassFromWheels;
        desc.weight.calcRightCenterMassFromWheels = details.CalcRightCenterMassFromWheels;
		
        // 1.2) Inertia tensor
        desc.weight.bounds.center = new Vector3(
                Upgrades.FromFixedFloat(details.CenterX), 
                Upgrades.FromFixedFloat(details.CenterY), 
                Upgrades.FromFixedFloat(details.CenterZ));
        // Bounds extents are half sizes: a Width of 1800 gives 1800 / 2000 = 0.9, which is the
        // width halved and divided by 1000.
        desc.weight.bounds.extents = new Vector3(
                details.Width / 2000.0f, 
                details.Height / 2000.0f, 
                details.Length / 2000.0f);

        // 2) Compile CarTransmissionSetting
        desc.transmission.gearType = (PelvaLix.GearType)details.GearType;
        // Set to Push whatever the details say.
        desc.transmission.gearShiftType = GearShiftType.Push;
        desc.transmission.diffLockCoef = (byte)details.DiffLockCoef;
        // The optional loss coefficients are assigned only when the server set them.
        if (details.__isset.diffLossCoef)
        {
            desc.transmission.diffLossCoef = Upgrades.FromFixedFloat(details.DiffLossCoef);
        }
        if (details.__isset.transmissionLossCoef)
        {
            desc.transmission.transmissionLossCoef = Upgrades.FromFixedFloat(details.TransmissionLossCoef);
        }
        desc.transmission.clutchMaxTorque = details.ClutchMaxTorque;
        // The clutch curve is copied only when present, and each sample's two pedal values go
        // through the fixed-point conversion.
        if (details.__isset.clutchMapCurveSamples)
        {
            desc.transmission.clutchMapCurveSamples = new CarDesc.ClutchMapCurveSample[details.ClutchMapCurveSamples.Count];
            for (int i = 0; i < details.ClutchMapCurveSamples.Count; ++i)
            {
                desc.transmission.clutchMapCurveSamples[i] = new CarDesc.ClutchMapCurveSample();
                desc.transmission.clutchMapCurveSamples[i].clutchPedal = Upgrades.FromFixedFloat(details.ClutchMapCurveSamples[i].ClutchPedal);
                desc.transmission.clutchMapCurveSamples[i].clutchPedalRemap = Upgrades.FromFixedFloat(details.ClutchMapCurveSamples[i].ClutchPedalRemap);
            }
        }

        // 3) Compile CarGearSetting.
        desc.gearBox.finalDrive = Upgrades.FromFixedFloat(details.FinalDrive);
        // A fixed reverse ratio, not read from the details.
        desc.gearBox.gearR = 3.0f;
        desc.gearBox.gearUpRPM = details.GearUpRPM;
        desc.gearBox.gearDownRPM = details.GearDownRPM;
        desc.gearBox.gearShiftingDelay = Upgrades.FromFixedFloat(details.GearShiftingDelay);
        desc.gearBox.standingStartRPMUp = details.StandingStartRpmUp;
        desc.gearBox.standingStartRPMDown = details.StandingStartRpmDown;
        // Gears is read without a set-flag check, so it must not be null. The array gets one entry
        // per gear, in server order.
        desc.gearBox.gears = new float[details.Gears.Count];
        for (int i = 0; i < details.Gears.Count; ++i)
        {
            desc.gearBox.gears[i] = Upgrades.FromFixedFloat(details.Gears[i]);
        }

        // 4) Compile CarEngineSetting (CarEngineSetup).
        desc.engine.maxTorque = details.MaxTorque;
        desc.engine.maxTorqueRPM = details.MaxTorqueRPM;
        desc.engine.brakeTorqueRatio = Upgrades.FromFixedFloat(details.BrakeTorqueRatio);
        desc.engine.inertiaRatio = Upgrades.FromFixedFloat(details.InertiaRatio);
        // Precondition: the rev limiter must be positive.
        Debug.Assert(details.RevLimiter > 0);
        desc.engine.revLimiter = details.RevLimiter;
        desc.engine.idleRPM = details.IdleRpm;
        desc.engine.cutRPM = details.CutRpm;
        desc.engine.turboCharged = details.TurboCharged;
        desc.engine.turboPressure = Upgrades.FromFixedFloat(details.TurboPressure);
        desc.engine.useTC = details.UseTC;
        // Torque samples are copied as given, without fixed-point conversion, and the list must be
        // present.
        desc.engine.torqueCurveSamples = new CarDesc.TorqueCurveSample[details.TorqueCurveSamples.Count];
        for (int i = 0; i < details.TorqueCurveSamples.Count; ++i)
        {
            desc.engine.torqueCurveSamples[i] = new CarDesc.TorqueCurveSample();
            desc.engine.torqueCurveSamples[i].rpm = details.TorqueCurveSamples[i].Rpm;
            desc.engine.torqueCurveSamples[i].torque = details.TorqueCurveSamples[i].Torque;
        }

        // 5) Compile CarBrakeSetting.
        desc.brakes.maxTorque = details.BrakesMaxTorque;
        desc.brakes.frontPercent = (byte) details.BrakesFrontPercent;
        desc.brakes.useABS = details.UseAbs;

        // 6) Compile CarTyreSetting for front and back tires.
        desc.frontTyre.tyreType = SByte2TyreType(details.TyresFrontType);
        desc.frontTyre.width = details.TyresFrontWidth;
        desc.frontTyre.profile = (byte) details.TyresFrontProfile;
        desc.frontTyre.discDiam = (byte) details.TyresFrontDiam;
        desc.frontTyre.pressure = details.TyresFrontPressure;
        desc.frontTyre.frictionMultiplier = Upgrades.FromFixedFloat(details.TyresFrontFrictionMultiplier);
        desc.frontTyre.mass = Upgrades.FromFixedFloat(details.TyresFrontMass);

        desc.rearTyre.tyreType = SByte2TyreType(details.TyresRearType);
        desc.rearTyre.width = details.TyresRearWidth;
        desc.rearTyre.profile = (byte) details.TyresRearProfile;
        desc.rearTyre.discDiam = (byte) details.TyresRearDiam;
        desc.rearTyre.pressure = details.TyresRearPressure;
        // A rear multiplier of zero or less falls back to the front value, which is why the front
        // tyre is filled first. For example, a rear value of 0 with a front value converted to 1.2
        // gives 1.2.
        desc.rearTyre.frictionMultiplier = details.TyresRearFrictionMultiplier > 0 ? Upgrades.FromFixedFloat(details.TyresRearFrictionMultiplier) : desc.frontTyre.frictionMultiplier;
        desc.rearTyre.mass = Upgrades.FromFixedFloat(details.TyresRearMass);

        // 7) Compile CarWheelsSuspensionSetting (CarWheelsFrontAndRearSetting).
        desc.frontSuspension.stabilizer = details.SuspFrontStabilizer;
        desc.frontSuspension.suspType = (SuspensionType)details.SuspFrontType;
        desc.frontSuspension.springLength = Upgrades.FromFixedFloat(details.SuspFrontSpringLength);
        desc.frontSuspension.stiffness = details.SuspFrontStiffness;
        desc.frontSuspension.slowBump = details.SuspFrontSlowBump;
        desc.frontSuspension.fastBump = details.SuspFrontFastBump;
        desc.frontSuspension.slowRebound = details.SuspFrontSlowRebound;
        desc.frontSuspension.fastRebound = details.SuspFrontFastRebound;
        desc.frontSuspension.toeIn = Upgrades.FromFixedFloat(details.SuspFrontToeIn);
        desc.frontSuspension.camber = Upgrades.FromFixedFloat(details.SuspFrontCamber);
        desc.frontSuspension.caster = Upgrades.FromFixedFloat(details.SuspFrontCaster);
        desc.frontSuspension.ackerman = details.SuspFrontAckerman;
        // Steering lock is a fixed value here, not read from the details.
        desc.frontSuspension.frontLock = 30.0f;
        desc.frontSuspension.absorbCoef = details.SuspFrontAbsorbCoef;

        desc.rearSuspension.stabilizer = details.SuspRearStabilizer;
        desc.rearSuspension.suspType = (SuspensionType)details.SuspRearType;
        desc.rearSuspension.springLength = Upgrades.FromFixedFloat(details.SuspRearSpringLength);
        desc.rearSuspension.stiffness = details.SuspRearStiffness;
        desc.rearSuspension.slowBump = details.SuspRearSlowBump;
        desc.rearSuspension.fastBump = details.SuspRearFastBump;
        desc.rearSuspension.slowRebound = details.SuspRearSlowRebound;
        desc.rearSuspension.fastRebound = details.SuspRearFastRebound;
        desc.rearSuspension.toeIn = Upgrades.FromFixedFloat(details.SuspRearToeIn);
        desc.rearSuspension.camber = Upgrades.FromFixedFloat(details.SuspRearCamber);
        desc.rearSuspension.absorbCoef = details.SuspRearAbsorbCoef;
     
        // 8) Compile CarAeroSetting.
        desc.aero.cx = Upgrades.FromFixedFloat(details.AeroCx);
        desc.aero.sx = Upgrades.FromFixedFloat(details.AeroSx);
        desc.aero.frontDownforce = details.FrontDownForce;
        desc.aero.rearDownforce = details.RearDownForce;

        return desc;
    }

    /// <summary>
    /// Codes 2, 3 and 4 map to Rain, Snow and Drift by name. Any other code is cast straight to
    /// TyreType, so 0 becomes (TyreType)0.
    /// </summary>
    private static TyreType SByte2TyreType(sbyte i)
    {
        switch (i)
        {
            case 2:
                return TyreType.Rain;
            case 3:
                return TyreType.Snow;
            case 4:
                return TyreType.Drift;
            default:
                return (TyreType)i;
        }
    }
}
