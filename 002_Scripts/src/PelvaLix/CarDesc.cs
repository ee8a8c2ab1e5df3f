using System;
using UnityEngine;

namespace PelvaLix
{
    /// <summary>Everything that makes a car: weight, transmission, gearbox, engine, brakes, tyres, suspension, aero.</summary>
    [Serializable]
    public struct CarDesc
    {
        [Serializable]
        public struct Weight
        {
            public float mass;
            /// <summary>
            /// Percentages from 0 to 100 for CalcCenterMassLocalSpace; the calc flags have it
            /// derive front/right from the wheels instead.
            /// </summary>
            public byte upPercent, frontPercent, rightPercent;
            public bool calcFrontCenterMassFromWheels, calcRightCenterMassFromWheels;
            /// <summary>
            /// Local bounds; their size drives inertia and the fallback wheel-trace layout.
            /// </summary>
            public Bounds bounds;
        }

        [Serializable]
        public struct ClutchMapCurveSample
        {
            public float clutchPedal, clutchPedalRemap;
        }

        [Serializable]
        public struct Transmission
        {
            public GearType gearType;
            public GearShiftType gearShiftType;
            /// <summary>
            /// Pushed to the native car as viscoDiffCoef.
            /// </summary>
            public byte diffLockCoef;
            public float diffLossCoef, transmissionLossCoef, clutchMaxTorque;
            public ClutchMapCurveSample[] clutchMapCurveSamples;
        }

        [Serializable]
        public struct GearBox
        {
            /// <summary>
            /// gears holds the forward ratios from first up; gearR is the reverse ratio.
            /// </summary>
            public float finalDrive, gearR, gearUpRPM, gearDownRPM, gearShiftingDelay, standingStartRPMUp, standingStartRPMDown;
            public float[] gears;
        }

        [Serializable]
        public struct TorqueCurveSample
        {
            public float rpm, torque;
        }

        [Serializable]
        public struct Engine
        {
            /// <summary>
            /// turboPressure is used only when turboCharged is set.
            /// </summary>
            public float maxTorque, maxTorqueRPM, brakeTorqueRatio, inertiaRatio, revLimiter, idleRPM, cutRPM, turboPressure;
            public bool turboCharged, useTC;
            public TorqueCurveSample[] torqueCurveSamples;
        }

        [Serializable]
        public struct Brakes
        {
            public float maxTorque;
            /// <summary>
            /// 0 to 100, divided by 100 when pushed.
            /// </summary>
            public byte frontPercent;
            public bool useABS;
        }

        [Serializable]
        public struct Tyre
        {
            public TyreType tyreType;
            /// <summary>
            /// The radius formula reads width in mm, profile as % of width and discDiam in inches.
            /// </summary>
            public float width, profile, discDiam, pressure, frictionMultiplier, mass;
        }

        [Serializable]
        public struct Suspension
        {
            public SuspensionType suspType;
            /// <summary>
            /// SetCarDesc pushes only suspType, stabilizer and the front ackerman.
            /// </summary>
            public float stabilizer, springLength, stiffness, slowBump, fastBump, slowRebound, fastRebound, toeIn, camber, caster, ackerman, frontLock, absorbCoef;
        }

        [Serializable]
        public struct Aero
        {
            public float cx, sx, frontDownforce, rearDownforce;
        }

        public Weight weight;
        public Transmission transmission;
        public GearBox gearBox;
        public Engine engine;
        public Brakes brakes;
        public Tyre frontTyre, rearTyre;
        public Suspension frontSuspension, rearSuspension;
        public Aero aero;
    }
}
