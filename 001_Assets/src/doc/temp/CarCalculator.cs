using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class CarCalculator {
        private const float SECONDS_IN_MINUTE = 60f; // seconds in a minute
        private const float LIMIT_ADJUST = 100f; // rev limiter should be set a couple hundred rpm lower

        /// <summary>
        /// Five samples at fixed rpm, with the peak placed at maxTorqueRpm; index order matches rpm
        /// order only when maxTorqueRpm lies between 2000 and 8000.
        /// </summary>
        private static PelvaLix.CarDesc.TorqueCurveSample[] DefaultTorqueCurve(float maxTorque, float maxTorqueRpm) {
            var torqueCurve = new PelvaLix.CarDesc.TorqueCurveSample[5];

            torqueCurve[0] = new PelvaLix.CarDesc.TorqueCurveSample();
            torqueCurve[0].rpm = 1000;
            torqueCurve[0].torque = maxTorque * 0.35f;

            torqueCurve[1] = new PelvaLix.CarDesc.TorqueCurveSample();
            torqueCurve[1].rpm = 2000;
            torqueCurve[1].torque = maxTorque * 0.6f;

            torqueCurve[2] = new PelvaLix.CarDesc.TorqueCurveSample();
            torqueCurve[2].rpm = maxTorqueRpm;
            torqueCurve[2].torque = maxTorque;

            torqueCurve[3] = new PelvaLix.CarDesc.TorqueCurveSample();
            torqueCurve[3].rpm = 8000;
            torqueCurve[3].torque = maxTorque * 0.7f;

            torqueCurve[4] = new PelvaLix.CarDesc.TorqueCurveSample();
            torqueCurve[4].rpm = 12000;
            torqueCurve[4].torque = 0.6f;

            return torqueCurve;
        }

        /// <summary>
        /// Ties go to the later sample, so among equal torques the highest index wins. An empty
        /// curve still returns 0.
        /// </summary>
        private static int FindMaxTorqueIndex(PelvaLix.CarDesc.TorqueCurveSample[] torqueCurve) {
            var result = 0;

            for (var i = 1; i < torqueCurve.Length; i++) {
                if (torqueCurve[i].torque > torqueCurve[result].torque ||
                    Mathf.Approximately(torqueCurve[i].torque, torqueCurve[result].torque)) {
                    // if torque is equal to the current found max then set new max idx to maximize power
                    result = i;
                }
            }

            return result;
        }

        /// <summary>
        /// Compares torque * rpm, which is proportional to power. The strict comparison keeps the
        /// earliest sample on ties.
        /// </summary>
        private static int FindMaxPowerIndex(PelvaLix.CarDesc.TorqueCurveSample[] torqueCurve) {
            var result = 0;

            for (var i = 1; i < torqueCurve.Length; i++) {
                if (torqueCurve[i].torque * torqueCurve[i].rpm > torqueCurve[result].torque * torqueCurve[result].rpm) {
                    result = i;
                }
            }

            return result;
        }

        /// <summary>
        /// Nm times rad/s gives watts: 100 Nm at 6000 rpm is 100 * 2π * 100 ≈ 62832 W.
        /// </summary>
        public static float TorqueToPower(float torque, float rpm) {
            return torque * (2f * Mathf.PI * rpm / SECONDS_IN_MINUTE);
        }

        // returns the y intercept of a line with slope k through the point (x, y)
        private static float YIntercept(float x, float y, float k) {
            // For x = 2, y = 5 and k = 1.5 this gives 5 - 3 = 2.
            return y + -k * x;
        }

        // optimal shiftpoint is calculated by PowerSubband x myFirstGear / myLowerGear = PowerSubband x myFirstGear * myHigherGear/myFirstGear = PowerSubband x myHigherGear
        // point of intersection of two line is described by:
        // y1 = m1 * x + y1
        // y2 =  m2 * x + y2
        // m1 * x - m2 * x = y1 - y2
        public static float[] OptimalLaunchAndShiftPointsRpm(PelvaLix.CarDesc desc, float stockRevLimiter) {
            // Every shift point is capped at this value, 100 rpm below the stock limiter.
            var revLimiter = stockRevLimiter - LIMIT_ADJUST;

            var gears = desc.gearBox.gears;
            var launchAndShiftPoints = new float[gears.Length];

            // generate default torque curve for cars that lack their own.
            PelvaLix.CarDesc.TorqueCurveSample[] torqueCurve = desc.engine.torqueCurveSamples;
            if (torqueCurve == null || torqueCurve.Length == 0) {
                torqueCurve = DefaultTorqueCurve(desc.engine.maxTorque, desc.engine.maxTorqueRPM);
            }

            // [0] [1] [2] ... [i]
            // <-- P1 / P2 -->
            //        <-- P2 / P3 -->
            var p1 = FindMaxTorqueIndex(torqueCurve); // p1 occurs behind p2
            var p2 = FindMaxPowerIndex(torqueCurve);
            var p3 = p2 + 1; // p3 occurs after p2 (unless the dyno curve has no points after it)

            // gear 0's launch point is P1, and there's no shiftpoint for gear 0
            launchAndShiftPoints[0] = torqueCurve[p1].rpm - LIMIT_ADJUST;

            // if p3 does not exist (no torque under the curve after p2), then shift at the rev limiter, never past it.
            if (p3 == torqueCurve.Length) {
                for (var i = 1; i < launchAndShiftPoints.Length; i++) {
                    launchAndShiftPoints[i] = revLimiter;
                }

                return launchAndShiftPoints;
            }

            var p1Rpm = torqueCurve[p1].rpm;
            var p1Power = TorqueToPower(torqueCurve[p1].torque, p1Rpm);

            var p2Rpm = torqueCurve[p2].rpm;
            var p2Power = TorqueToPower(torqueCurve[p2].torque, p2Rpm);

            var p3Rpm = torqueCurve[p3].rpm;
            var p3Power = TorqueToPower(torqueCurve[p3].torque, p3Rpm);

            // Find P2/P3 slope (Higher slope of the two adjacent lines to p2)
            float p2p3slope = (p3Power - p2Power) / (p3Rpm - p2Rpm);

            // y-intercept of the P2/P3 line
            var p2p3yIntercept = YIntercept(p2Rpm, p2Power, p2p3slope);
            // y-intercept of the P1/P2 line
            var p1p2yIntercept = YIntercept(p1Rpm, p1Power, (p1Power - p2Power) / (p1Rpm - p2Rpm));

            float interceptDelta = p1p2yIntercept - p2p3yIntercept;

            for (var i = 1; i < gears.Length; i++) {
                // Solves p2p3slope * x + p2p3yIntercept = p1p2slope * (gears[i] / gears[i-1]) * x
                // + p1p2yIntercept for x. The P1/P2 line is scaled by the ratio of the next gear
                // to the current gear.
                var shiftPoint = interceptDelta / (p2p3slope - (p1Power - p2Power) / (p1Rpm - p2Rpm) * gears[i] / gears[i - 1]);
                
                // shift 300 rpm later unless that would reach the rev limiter.
                if (shiftPoint + 300 < revLimiter) {
                    shiftPoint += 300;
                }
                
                // This clamp also covers a solved point that already lies past the limiter.
                launchAndShiftPoints[i] = Mathf.Min(shiftPoint, revLimiter);
            }

            return launchAndShiftPoints;
        }

        // calculate next rpm (for a shift) based on ratios between the source (higher) gear, and the new gear.
        private static float NextRpm(float rpm, float gearRatio1, float gearRatio2) {
            // Shifting from ratio 3.0 to 2.0 at 6000 rpm lands at 4000 rpm.
            return rpm * (gearRatio2 / gearRatio1);
        }

        // calculate car speed in m/s, given current engine speed (rpm) and transmission ratios
        public static float SpeedMs(float rpm, float gearRatio, float finalDrive, float tireRadius) {
            // At 6000 rpm, gear 2, final drive 4 and radius 0.3 m: 6000 * 2π * 0.3 / (60 * 8) ≈
            // 23.56 m/s.
            return (rpm * 2f * Mathf.PI * tireRadius) / (SECONDS_IN_MINUTE * gearRatio * finalDrive);
        }

        public static float SpeedKmh(float speedMs) {
            return speedMs * 3.6f;
        }

        public static float SpeedMph(float speedMs) {
            return speedMs * 2.237f;
        }

        /// <summary>
        /// discDiam is taken in inches and width in mm, with profile as a percentage of width. For
        /// 17 in, 225 and 45: 0.2159 + 0.10125 ≈ 0.317 m.
        /// </summary>
        public static float TireRadius(PelvaLix.CarDesc.Tyre tyre) {
            return tyre.discDiam * 0.5f * 0.0254f + tyre.width * 0.001f * (tyre.profile * 0.01f);
        }

        // provide information such as when to shift, at what speed for each gear in a transmission from launch to distance
        public static RpmSpeed[] GearRatioVsRpmAndSpeed(PelvaLix.CarDesc desc, float revLimiter,
            float[] launchAndShiftPoints) {
            // Any gear type other than FRONT uses the rear tyre.
            var radius = TireRadius(
                desc.transmission.gearType ==
                PelvaLix.GearType.FRONT
                    ? desc.frontTyre
                    : desc.rearTyre); // meters; based off the driven wheel
            var gears = desc.gearBox.gears;
            // Layout: [0] is the launch at zero speed. Each pair [j], [j+1] holds the rpm before
            // and after a shift at the same speed. The last entry is the limiter in top gear.
            // gears must be non-empty, and launchAndShiftPoints needs at least gears.Length
            // entries.
            var rpmSpeedArray = new RpmSpeed[gears.Length * 2]; // each gear has launch rpm and redline rpm
            rpmSpeedArray[0].rpm = launchAndShiftPoints[0];
            rpmSpeedArray[0].speedMs = 0;

            for (int i = 0, j = 1; i + 1 < gears.Length; i++, j += 2) {
                rpmSpeedArray[j].rpm = launchAndShiftPoints[i + 1];
                rpmSpeedArray[j].speedMs = SpeedMs(launchAndShiftPoints[i + 1], gears[i], desc.gearBox.finalDrive, radius);

                rpmSpeedArray[j + 1].rpm = NextRpm(launchAndShiftPoints[i + 1], gears[i], gears[i + 1]);
                rpmSpeedArray[j + 1].speedMs = rpmSpeedArray[j].speedMs; // two rpm readings for same speed
            }

            rpmSpeedArray[rpmSpeedArray.Length - 1].rpm = revLimiter;
            rpmSpeedArray[rpmSpeedArray.Length - 1].speedMs = SpeedMs(revLimiter, gears[gears.Length - 1],
                desc.gearBox.finalDrive, radius);

            return rpmSpeedArray;
        }

        public struct RpmSpeed {
            public float rpm;

            public float speedMs;

            public float SpeedKmh {
                get { return CarCalculator.SpeedKmh(speedMs); }
            }

            public float SpeedMph {
                get { return CarCalculator.SpeedMph(speedMs); }
            }
        }

        /*
         * Estimates the time at which a distance is crossed.
         * The remaining distance d = distance - position is solved from ½at² + vt = d:
         *          t = (-v + sqrt(v^2 + 2ad)) / a
         * and, without acceleration, t = d / v.
         * The result is added to the time already elapsed in fixed ticks and rounded to milliseconds.
         */
        public static float DistanceCrossTime(float distance, float position, float speed, float acceleration, int tickCount) {
            var adjustedDistance = distance - position;

            float t = Mathf.Abs(acceleration) > float.Epsilon // check for zero division
                ? (-speed + Mathf.Sqrt(speed * speed + 2 * acceleration * adjustedDistance)) / acceleration
                : adjustedDistance / speed;

            // Whole ticks already elapsed, e.g. 500 ticks at 0.02 s is 10 s, plus the partial tick
            // t.
            var time = tickCount * Time.fixedDeltaTime + t;

            // Rounds to milliseconds: 12.34567 becomes 12.346.
            time = Mathf.Round(time * 1000f) / 1000f;

            return time;
        }

        public static float KWtoHP(float kw) {
            return kw * 1.34102209f;
        }

        public static float KGtoLBS(float kg) {
            return kg * 2.20462247f;
        }

        public static float NMtoLBFT(float nm) {
            return nm * 0.737562149f;
        }
    }
