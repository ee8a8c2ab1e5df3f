/*
 * Turns a car's upgrade definitions into stat changes: CalculateInfluence spreads a category's
 * quota share over that category's stats according to an upgrade schema, and adds the result into
 * an UpgradeInfluence, which can be called several times on one target to sum categories and
 * units. UpgradeInfluence.Apply or UpgradeResult.For then applies those percentages and absolute
 * amounts to the stock car, giving an UpgradeResult of power, torque, weight, durability, grip,
 * nitro and shift time. GetDiffAttributes compares two results. CalculateGrip turns tyre size,
 * tyre type and drive layout into a grip rating. ApplyTorqueAndPowerUpgrades reshapes the torque
 * curve from a summed influence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using EVTELIX;

namespace EVTELIX
{
        /// <summary>
        /// Has no per-instance state: shared data are static lookup tables and tuning values copied
        /// from network constants, and static initializers run in the order they are written.
        /// </summary>
        public static class Upgrades
        {
                /// <summary>
                /// Immutable set of a car's effective stats, built only through the static factory
                /// methods below; private setters stop callers from changing a result after it is
                /// made.
                /// </summary>
                public class UpgradeResult
                {
                        #region Parameters accessors

                        /// <summary>
                        /// Horse power
                        /// </summary>
                        public float Power { get; private set; }

                        /// <summary>
                        /// Nm
                        /// </summary>
                        public float Torque { get; private set; }

                        /// <summary>
                        /// kg
                        /// </summary>
                        public float Weight { get; private set; }

                        /// <summary>
                        /// %
                        /// </summary>
                        public float Durability { get; private set; }

                        /// <summary>
                        /// Tyres grip absolute value
                        /// </summary>
                        public float OriginalGrip { get; private set; }

                        /// <summary>
                        /// Tyres grip absolute value with modifier
                        /// </summary>
                        public float Grip { get; private set; }

                        /// <summary>
                        /// Nm
                        /// </summary>
                        public float NitroTorqueBonus { get; private set; }

                        /// <summary>
                        /// Milliseconds
                        /// </summary>
                        public int NitroDurationInMillis { get; private set; }

                        /// <summary>
                        /// Milliseconds
                        /// </summary>
                        public int ShiftTimeInMillis { get; private set; }
                        
                        #endregion
                        
                        #region Factory methods

                        /// <summary>
                        /// Private so that a result can only come from BestOf or one of the For
                        /// overloads.
                        /// </summary>
                        private UpgradeResult() { }
                        
                        /// <summary>
                        /// Calculates best car result in fully upgraded state (archieved by means of Upgrade store OR win shop)
                        /// </summary>
                        /// <param name="car"></param>
                        /// <returns></returns>
                        public static UpgradeResult BestOf(Cars.Car car)
                        {
                                var result = new UpgradeResult();
                                // BestOf applies the car's whole quota to every stat at once, as
                                // if each category had been fully upgraded, instead of going
                                // through CalculateInfluence and point schemas.
                                var quota = car.Upgrades.Quota;
                                // Quota values are percentages after FromFixedFloat; e.g. Power
                                // 200 with a quota of 15 gives 200 + 200 * 0.15 = 230, rounded up
                                // to a whole number.
                                result.Power = Mathf.Ceil(car.Power + car.Power * Upgrades.Percent(FromFixedFloat(quota.Power)));
                                result.Torque = Mathf.Ceil(car.Details.MaxTorque + car.Details.MaxTorque * Upgrades.Percent(FromFixedFloat(quota.Torque)));
                                // Weight upgrades subtract, and the result is rounded down; e.g.
                                // 1400 kg with a quota of 10 gives 1400 - 140 = 1260.
                                result.Weight = Mathf.Floor(car.Weight - car.Weight * Upgrades.Percent(FromFixedFloat(quota.Weight)));
                                // The durability quota is subtracted as an absolute amount, not a
                                // percentage, and is not clamped here, unlike the influence
                                // overloads.
                                result.Durability = car.Durability - FromFixedFloat(quota.Durability);
                                result.OriginalGrip = Upgrades.CalculateGrip(car);
                                // Grip keeps the unmodified rating in OriginalGrip, and the
                                // percentage bonus is added on top without rounding.
                                result.Grip = result.OriginalGrip + result.OriginalGrip * Upgrades.Percent(FromFixedFloat(quota.Grip));

                                // Nitro bonus grows with displacement; e.g. a rating of 50 on a
                                // car with displacement 3 gives ceil(50 * (1.4 + 0.5)) = 95.
                                result.NitroTorqueBonus = Mathf.Ceil(quota.NitroTorqueRating*(1.4f+car.Displacement/6f));
                                result.NitroDurationInMillis = car.NitroDurationInMillis+quota.NitroDurationInMillis;
                                // Shift delay is shortened by the quota percentage and rounded
                                // down to whole milliseconds.
                                result.ShiftTimeInMillis = (int)Mathf.Floor(car.Details.GearShiftingDelay - car.Details.GearShiftingDelay * Upgrades.Percent(FromFixedFloat(quota.ShiftTime)));
                                return result;
                        }
                        
                        /// <summary>
                        /// Calculates initial result car result
                        /// </summary>
                        /// <param name="car"></param>
                        /// <returns></returns>
                        public static UpgradeResult For(Cars.Car car)
                        {
                                var result = new UpgradeResult();
                                // Stock stats with no upgrade applied, so GetDiffAttributes
                                // against an upgraded result lists every stat that upgrades
                                // changed.
                                result.Power = car.Power;
                                result.Torque = car.Details.MaxTorque;
                                // Weight here comes from Details.Mass, while the other factories
                                // read car.Weight.
                                result.Weight = car.Details.Mass;
                                // Stock durability is stored as a fixed-point integer and
                                // converted to a float percentage.
                                result.Durability = Upgrades.FromFixedFloat(car.Details.Durability);
                                // With no upgrades, Grip and OriginalGrip are the same value.
                                result.OriginalGrip = result.Grip = Upgrades.CalculateGrip(car);
                                // No nitro rating has been added, so the torque bonus starts at
                                // zero.
                                result.NitroTorqueBonus = 0f;
                                result.NitroDurationInMillis = car.NitroDurationInMillis;
                                result.ShiftTimeInMillis = car.Details.GearShiftingDelay;
                                return result;
                        }

                        public static UpgradeResult For(PlayerCars.PlayerCar playerCar, UpgradeInfluence influence)
                        {
                                var result = new UpgradeResult();
                                // Only the player car's stock car is read; the influence carries
                                // all the upgrade effect.
                                Cars.Car car = playerCar.StockCar;
                                CarDetails details = car.Details;

                                // Influence values are percentages of the stock value with no
                                // rounding; e.g. 200 hp with Power 12.5 gives 225.
                                result.Power = car.Power + car.Power * Upgrades.Percent(influence.Power);
                                result.Torque = car.Torque + car.Torque * Upgrades.Percent(influence.Torque);
                                result.Weight = car.Weight - car.Weight * Upgrades.Percent(influence.Weight);
                                // Influence durability is treated as a loss: it is subtracted from
                                // stock durability and the result is kept within 0 to 100, so a
                                // negative loss can raise it but never above 100.
                                result.Durability = (Mathf.Clamp(car.Durability - influence.Durability, 0f, 100f));
                                result.OriginalGrip = Upgrades.CalculateGrip(car);
                                result.Grip = result.OriginalGrip + result.OriginalGrip * Upgrades.Percent(influence.Grip);

                                // Same nitro formula as BestOf but without rounding up, because
                                // the rating is the summed influence and not the whole quota.
                                result.NitroTorqueBonus = influence.NitroTorqueRating*(1.4f+car.Displacement/6f);
                                // Math.Round rounds halves to the nearest even number, so 1250.5
                                // ms becomes 1250 while 1251.5 becomes 1252.
                                result.NitroDurationInMillis = (int)Math.Round(car.NitroDurationInMillis + influence.NitroDuration);
                                result.ShiftTimeInMillis = (int)Math.Round(details.GearShiftingDelay - details.GearShiftingDelay * Upgrades.Percent(influence.ShiftTime));
                                return result;
                        }

                        /// <summary>
                        /// Same calculation as the PlayerCar overload, for a stock car given
                        /// directly.
                        /// </summary>
                        public static UpgradeResult For(Cars.Car car, UpgradeInfluence influence)
                        {
                                var result = new UpgradeResult();
                                CarDetails details = car.Details;

                                result.Power = car.Power + car.Power*Upgrades.Percent(influence.Power);
                                result.Torque = car.Torque + car.Torque*Upgrades.Percent(influence.Torque);
                                result.Weight = car.Weight - car.Weight*Upgrades.Percent(influence.Weight);
                                result.Durability = (Mathf.Clamp(car.Durability - influence.Durability, 0f, 100f));
                                result.OriginalGrip = Upgrades.CalculateGrip(car);
                                result.Grip = result.OriginalGrip + result.OriginalGrip*Upgrades.Percent(influence.Grip);

                                result.NitroTorqueBonus = influence.NitroTorqueRating*(1.4f+car.Displacement/6f);
                                result.NitroDurationInMillis = (int)Math.Round(car.NitroDurationInMillis+influence.NitroDuration);
                                result.ShiftTimeInMillis = (int)Math.Round(details.GearShiftingDelay - details.GearShiftingDelay*Upgrades.Percent(influence.ShiftTime));
                                return result;
                        }
                        
                        #endregion
                        
                        #region Methods

                        /// <summary>
                        /// Lists which displayed stats differ between this result and another, in a
                        /// fixed order from POWER to SHIFT_TIME.
                        /// </summary>
                        public List<UpgradeAttribute> GetDiffAttributes(UpgradeResult other)
                        {
                                List<UpgradeAttribute> attributes = new List<UpgradeAttribute>();
                                // A missing comparison gives an empty list rather than an
                                // exception.
                                if (null == other) return attributes;
                                // Values are compared at a resolution of one thousandth, so float
                                // noise smaller than 0.0005 does not count as a change; e.g.
                                // 230.0001 and 230.0004 both become 230000.
                                if (Upgrades.ToFixedFloat(Power) != Upgrades.ToFixedFloat(other.Power)) attributes.Add(UpgradeAttribute.POWER);
                                if (Upgrades.ToFixedFloat(Torque) != Upgrades.ToFixedFloat(other.Torque)) attributes.Add(UpgradeAttribute.TORQUE);
                                if (Upgrades.ToFixedFloat(Weight) != Upgrades.ToFixedFloat(other.Weight)) attributes.Add(UpgradeAttribute.WEIGHT);
                                if (Upgrades.ToFixedFloat(Durability) != Upgrades.ToFixedFloat(other.Durability)) attributes.Add(UpgradeAttribute.DURABILITY);
                                // Only the modified Grip is compared; OriginalGrip is the same for
                                // both results of the same car and is left out.
                                if (Upgrades.ToFixedFloat(Grip) != Upgrades.ToFixedFloat(other.Grip)) attributes.Add(UpgradeAttribute.GRIP);
                                if (Upgrades.ToFixedFloat(NitroTorqueBonus) != Upgrades.ToFixedFloat(other.NitroTorqueBonus)) attributes.Add(UpgradeAttribute.NITRO_TORQUE);
                                // Integer stats are passed through the same fixed-point
                                // conversion, so for them any difference of 1 ms or more counts.
                                if (Upgrades.ToFixedFloat(NitroDurationInMillis) != Upgrades.ToFixedFloat(other.NitroDurationInMillis)) attributes.Add(UpgradeAttribute.NITRO_DURATION);
                                if (Upgrades.ToFixedFloat(ShiftTimeInMillis) != Upgrades.ToFixedFloat(other.ShiftTimeInMillis)) attributes.Add(UpgradeAttribute.SHIFT_TIME);
                                return attributes;
                        }

                        #endregion
                }

                /// <summary>
                /// Running total of upgrade effects: percentages for power, torque, weight, grip
                /// and shift time, absolute amounts for durability loss, nitro rating and nitro
                /// duration.
                /// </summary>
                public class UpgradeInfluence
                {
                        #region Parameters accessors
                        /// <summary>
                        /// Horse power
                        /// </summary>
                        public float Power { get; internal set; }

                        /// <summary>
                        /// Nm
                        /// </summary>
                        public float Torque { get; internal set; }

                        /// <summary>
                        /// kg
                        /// </summary>
                        public float Weight { get; internal set; }

                        /// <summary>
                        /// Health/Remaining life/Current value, i.e. 90% durability is 90
                        /// </summary>
                        /// <example>90</example>
                        public float Durability { get; internal set; }

                        /// <summary>
                        /// Grip, % value (i.e. 20.22 us >> 20.22%)
                        /// </summary>
                        public float Grip { get; internal set; }

                        /// <summary>
                        /// Nm
                        /// </summary>
                        public float NitroTorqueRating { get; internal set; }

                        /// <summary>
                        /// Milliseconds
                        /// </summary>
                        public float NitroDuration { get; internal set; }

                        /// <summary>
                        /// Milliseconds
                        /// </summary>
                        public float ShiftTime { get; internal set; }

                        #endregion

                        /// <summary>
                        /// All fields start at zero, so an untouched influence leaves every stock
                        /// stat unchanged.
                        /// </summary>
                        public UpgradeInfluence() { }

                        /// <summary>
                        /// Adds the other influence field by field into this instance, changing it,
                        /// and returns it so calls can be chained.
                        /// </summary>
                        public UpgradeInfluence Add(UpgradeInfluence other)
                        {
                                Power += other.Power;
                                Torque += other.Torque;
                                Weight += other.Weight;
                                Durability += other.Durability;
                                Grip += other.Grip;
                                NitroTorqueRating += other.NitroTorqueRating;
                                NitroDuration += other.NitroDuration;
                                ShiftTime += other.ShiftTime;
                                return this;
                        }
                        
                        /// <summary>
                        /// Shortcut for UpgradeResult.For(playerCar, this); the influence itself is
                        /// not changed.
                        /// </summary>
                        public UpgradeResult Apply(PlayerCars.PlayerCar playerCar)
                        {
                                return UpgradeResult.For(playerCar, this);
                        }
                }

                #region Constants

                /// <summary>
                /// Legacy preset schemas; the top four bits being set is what ConvertUpgradeSchema
                /// uses to tell them from schemas that already hold packed points.
                /// </summary>
                public const short Schema_A = 0x1000;
                public const short Schema_B = 0x2000;
                public const short Schema_C = 0x3000;
                public const short Schema_D = 0x4000;

                /// <summary>
                /// Tyre tuning coefficients, empiric data
                /// </summary>
                private static readonly Dictionary<TyreType, float> TYRE_TYPE_COEF = new Dictionary<TyreType, float>()
                {
                        { TyreType.SPORT, 1f },
                        { TyreType.RACING, 1.045f },
                        { TyreType.ALL_SEASON, 0f },
                        { TyreType.DRAG, 1.085f },
                        { TyreType.SNOW, 0f }
                };

                /// <summary>
                /// Reference grip of the smallest tyre (195/30 R16 sport), about 102.06; this needs
                /// TYRE_TYPE_COEF, which is why that table is declared first.
                /// </summary>
                private static readonly float MIN_GRIP = AbsoluteGrip(195f, 30f, 16f, TyreType.SPORT);
                /// <summary>
                /// Reference grip of the largest tyre (425/80 R36 drag), about 735.2; grip ratings
                /// are scaled between these two values.
                /// </summary>
                private static readonly float MAX_GRIP = AbsoluteGrip(425f, 80f, 36f, TyreType.DRAG);
                /// <summary>
                /// Drive layout weight on the grip rating: front drive gets 60%, rear drive 80%,
                /// four-wheel and all-wheel drive the full value.
                /// </summary>
                private static readonly Dictionary<GearType, float> GEAR_TYPE_COEF = new Dictionary<GearType, float>()
                {
                        { GearType.GEAR_FWD, 0.6f },
                        { GearType.GEAR_RWD, 0.8f },
                        { GearType.GEAR_4WD, 1.0f },
                        { GearType.GEAR_AWD, 1.0f },
                };

                /// <summary>
                /// Fraction from 0 to 1
                /// </summary>
                /// <example>where 0.3 is 30% of rpmLimiter</example>
                private static float POWER_GROW_POINT = (float)network_cardetailsConstants.POWER_GROW_POINT;

                /// <summary>
                /// Fraction from 0 to 1
                /// </summary>
                /// <example>where 0.3 is 30% of rpmLimiter</example>
                private static float TORQUE_GROW_POINT = (float)network_cardetailsConstants.TORQUE_GROW_POINT;

                /// <summary>
                /// rpmLimiter percents, dRPM to upgrade Power value
                /// </summary>
                private static short POWER_RPM_RANGE = network_cardetailsConstants.POWER_RPM_RANGE;

                /// <summary>
                /// rpmLimiter percents, dRPM to upgrade Torque value
                /// </summary>
                private static short TORQUE_RPM_RANGE = network_cardetailsConstants.TORQUE_RPM_RANGE;

                /// <summary>
                /// Values match the integer tyre type passed to CalculateGrip, which casts it
                /// directly; a value outside 0 to 4 has no coefficient and the dictionary lookup
                /// throws.
                /// </summary>
                private enum TyreType
                {
                        SPORT = 0,
                        RACING = 1,
                        ALL_SEASON = 2,
                        DRAG = 3,
                        SNOW = 4
                }

                #endregion

                /// <summary>
                /// True only for the four legacy presets; a packed point schema returns false.
                /// </summary>
                public static bool IsSchemaDefault(short schema)
                {
                        bool result = schema == Schema_A 
                                || schema == Schema_B 
                                || schema == Schema_C 
                                || schema == Schema_D;
                        return result;
                }

                /// <summary>
                /// Scales by 1000 and rounds to an integer, for comparisons that ignore small float
                /// differences; e.g. 12.5 gives 12500.
                /// </summary>
                public static int ToFixedFloat(float fv)
                {
                        // Math.Round rounds halves to the nearest even integer.
                        int result = (int)System.Math.Round(fv * 1000f);
                        return result;
                }

                /// <summary>
                /// Divides by the network precision constant; GetDiffAttributes uses ToFixedFloat
                /// only for comparing, never to round-trip through this method.
                /// </summary>
                public static float FromFixedFloat(int value)
                {
                        float result = (float)(value / network_commonConstants.FIXED_FLOAT_PRECISION);
                        return result;
                }

                /// <summary>
                /// Same conversion with the higher-precision network constant, returned as a
                /// double.
                /// </summary>
                public static double FromFixedFloatHighPrecision(int value)
                {
                        return value / network_commonConstants.FIXED_FLOAT_HIGH_PRECISION;
                }

                /// <summary>
                /// Highest bonus a unit can give: whole-car quota times the category's share times
                /// the unit's share, both shares in percent; e.g. quota 20, share 50 and unit 40
                /// give 20 * 0.5 * 0.4 = 4.
                /// </summary>
                private static float MaxPower(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes unit)
                {
                        double result = FromFixedFloat(quota.Power) 
                                * Percent(share.Power) 
                                * Percent(unit.Power);
                        return (float)result;
                }

                private static float MaxTorque(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes unit)
                {
                        double result = FromFixedFloat(quota.Torque)
                                * Percent(share.Torque) 
                                * Percent(unit.Torque);
                        
                        return (float)result;
                }

                private static float MaxDurability(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes unit)
                {
                        // A unit with no durability attribute causes no durability change,
                        // whatever the quota.
                        double result = unit.Durability > 0 ? FromFixedFloat(quota.Durability)
                                                * Percent(share.Durability) 
                                                * Percent(unit.Durability) : 0f;
                        return (float)result;
                }

                private static float MaxGrip(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes attributes)
                {
                        double result = FromFixedFloat(quota.Grip)
                                * Percent(share.Grip) 
                                * Percent(attributes.Grip);
                        return (float)result;
                }

                private static float MaxWeight(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes attributes)
                {
                        double result = FromFixedFloat(quota.Weight)
                                * Percent(share.Weight) 
                                * Percent(attributes.Weight);
                        return (float)result;
                }

                private static float MaxNitroDuration(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes attributes)
                {
                        // The nitro duration quota is used as raw milliseconds, without the
                        // fixed-point conversion the percentage quotas get.
                        double result = quota.NitroDurationInMillis 
                                * Percent(share.NitroDuration) 
                                * Percent(attributes.NitroDuration);
                        return (float)result;
                }

                private static float MaxNitroTorque(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes attributes)
                {
                        // The nitro torque rating quota is used as it is, without fixed-point
                        // conversion.
                        double result = quota.NitroTorqueRating
                                * Percent(share.NitroTorque) 
                                * Percent(attributes.NitroTorque);
                        return (float)result;
                }

                private static float MaxShiftTime(UpgradeQuota quota, UpgradeAttributes share, UpgradeAttributes attributes)
                {
                        double result = FromFixedFloat(quota.ShiftTime)
                                * Percent(share.ShiftTime) 
                                * Percent(attributes.ShiftTime);
                        return (float)result;
                }

                /// <summary>
                /// Calculate Upgrade influence by category + unit with choosen Schema (NOT point distribution)
                /// </summary>
                /// <param name="upgrades">Car upgrades info</param>
                /// <param name="category">Upgrading category</param>
                /// <param name="unit">Unit to be calculated</param>
                /// <param name="upgradeSchema">Upgrade schema</param>
                /// <returns>UpgradeInfluence</returns>
                public static UpgradeInfluence CalculateInfluence(EVTELIX.Network.Thrift.Model.Upgrades upgrades, UpgradeCategory category, UpgradeUnit unit, short upgradeSchema)
                {
                        // Convenience form that starts from a zero influence, so the result holds
                        // only this one unit's effect.
                        UpgradeInfluence upgradeInfluence = new UpgradeInfluence();
                        CalculateInfluence(upgradeInfluence, upgrades, category, unit, upgradeSchema);
                        return upgradeInfluence;
                }

                /// <summary>
                /// Adds one unit's effect into target, so callers can gather several units and
                /// categories into one total.
                /// </summary>
                public static void CalculateInfluence(UpgradeInfluence target, EVTELIX.Network.Thrift.Model.Upgrades upgrades, UpgradeCategory category, UpgradeUnit unit, short upgradeSchema)
                {
                        UpgradeAssembly upgradeAssembly = GetUpgradeAssembly(upgrades, category);
                        // A category the car has no assembly for adds nothing and does not throw.
                        if (null == upgradeAssembly) return;

                        UpgradeAttributes attributes = GetUpgradeAttributes(upgradeAssembly, unit);
                        if (null == attributes) return;

                        UpgradeQuota wholeQuota = upgrades.Quota;
                        UpgradeAttributes share = upgradeAssembly.Share;
                        // Throws if the unit has no positive attribute, more than three, or three
                        // without durability.
                        int attributesCount = GetAttributesCount(attributes);
                        // A legacy preset is first turned into packed points, then split into
                        // primary, secondary and tertiary counts.
                        int[] points = ToPoints(ConvertUpgradeSchema(upgradeSchema, attributesCount));

                        switch (category)
                        {
                                // Engine: power is primary, torque secondary and durability
                                // tertiary; e.g. 3 attributes with Schema_B gives points [2, 4,
                                // 4], so Power gains 25% of its maximum, Torque its full maximum,
                                // and durability loss is 0.
                                case UpgradeCategory.ENGINE:
                                        float enginePower = MaxPower(wholeQuota, share, attributes);
                                        float engineTorque = MaxTorque(wholeQuota, share, attributes);
                                        float engineDurability = MaxDurability(wholeQuota, share, attributes);
                                        target.Power += CalculatePrimary(enginePower, points[0]);
                                        target.Torque += CalculateSecondary(engineTorque, points[1]);
                                        // Durability loss is the maximum minus a share bought back
                                        // with points: 0 points leaves the full loss, 4 points
                                        // removes it, and 8 points makes it negative, which raises
                                        // durability.
                                        target.Durability += engineDurability - CalculateSecondary(engineDurability, points[2]);
                                        break;
                                case UpgradeCategory.FORCED_INDUCTION:
                                        float forcedInductionPower = MaxPower(wholeQuota, share, attributes);
                                        float forcedInductionTorque = MaxTorque(wholeQuota, share, attributes);
                                        float forcedInductionDurability = MaxDurability(wholeQuota, share, attributes);
                                        // Forced induction is the engine rule with the roles
                                        // swapped: torque takes the primary points and power the
                                        // secondary.
                                        target.Torque += CalculatePrimary(forcedInductionTorque, points[0]);
                                        target.Power += CalculateSecondary(forcedInductionPower, points[1]);
                                        target.Durability += forcedInductionDurability - CalculateSecondary(forcedInductionDurability, points[2]);
                                        break;
                                case UpgradeCategory.DRIVETRAIN:
                                        float drivetrainShiftTime = MaxShiftTime(wholeQuota, share, attributes);
                                        float drivetrainDurability = MaxDurability(wholeQuota, share, attributes);
                                        // Two-attribute categories use only points[0] and
                                        // points[1]; the second count is applied to durability.
                                        target.ShiftTime += CalculatePrimary(drivetrainShiftTime, points[0]);
                                        target.Durability += drivetrainDurability - CalculateSecondary(drivetrainDurability, points[1]);
                                        break;
                                case UpgradeCategory.INTAKE:
                                        float intakePower = MaxPower(wholeQuota, share, attributes);
                                        float intakeDurability = MaxDurability(wholeQuota, share, attributes);
                                        target.Power += CalculatePrimary(intakePower, points[0]);
                                        target.Durability += intakeDurability - CalculateSecondary(intakeDurability, points[1]);
                                        break;
                                case UpgradeCategory.TIRES:
                                        float tiresGrip = MaxGrip(wholeQuota, share, attributes);
                                        float tiresDurability = MaxDurability(wholeQuota, share, attributes);
                                        target.Grip += CalculatePrimary(tiresGrip, points[0]);
                                        target.Durability += tiresDurability - CalculateSecondary(tiresDurability, points[1]);
                                        break;
                                case UpgradeCategory.WEIGHT:
                                        // Weight units must have exactly one attribute, otherwise
                                        // InvalidOperationException; all primary points go to
                                        // weight reduction.
                                        CheckState(attributesCount == 1);
                                        target.Weight += CalculatePrimary(MaxWeight(wholeQuota, share, attributes), points[0]);
                                        break;
                                case UpgradeCategory.NITRO:
                                        float nitroTorque = MaxNitroTorque(wholeQuota, share, attributes);
                                        float nitroDuration = MaxNitroDuration(wholeQuota, share, attributes);
                                        float nitroDurability = MaxDurability(wholeQuota, share, attributes);
                                        // Nitro: torque rating is primary, duration secondary,
                                        // durability tertiary.
                                        target.NitroTorqueRating += CalculatePrimary(nitroTorque, points[0]);
                                        target.NitroDuration += CalculateSecondary(nitroDuration, points[1]);
                                        target.Durability += nitroDurability - CalculateSecondary(nitroDurability, points[2]);
                                        break;
                                default:
                                        // Any category without a rule here throws instead of being
                                        // ignored.
                                        throw new ApplicationException();
                        }

                }

                /// <summary>
                /// Example: Percent(80) == 0.8
                /// </summary>
                /// <param name="value">Percent value to be transformed into float value</param>
                /// <returns>Percent value transformed into float</returns>
                private static float Percent(float value)
                {
                        // Converts a percentage to a fraction; all quota, share and influence
                        // values pass through it.
                        return value / 100f;
                }

                /// <summary>
                /// Calculate attribute value by primary distribution
                /// </summary>
                /// <param name="value">attribute share value</param>
                /// <param name="craftPoints">number of points which gives different effect</param>
                /// <returns>correct value based on craft points</returns>
                private static float CalculatePrimary(float value, int craftPoints)
                {
                        // No points or no available bonus gives nothing; this also skips the range
                        // check.
                        if (craftPoints == 0 || value == 0) return 0f;
                        // Eight points buy exactly the maximum, so this returns early without
                        // multiplying.
                        if (craftPoints == 8) return value; // == 100%, 8 points
                        // Point counts above 16 throw InvalidOperationException.
                        CheckState(craftPoints > 0 && craftPoints <= 16); // 0 - 200%, 16 points
                        // Each point is worth 12.5% of the maximum; e.g. 6 points give 75%, 16
                        // points would give 200%.
                        return value * Percent(12.5f * craftPoints);
                }

                /// <summary>
                /// Calculate attribute value by secondary distribution
                /// </summary>
                /// <param name="value">attribute share value</param>
                /// <param name="craftPoints">number of points which gives different effect</param>
                /// <returns>correct value based on craft points</returns>
                private static float CalculateSecondary(float value, int craftPoints)
                {
                        // Zero points give nothing, which for durability means the full loss in
                        // CalculateInfluence.
                        if (craftPoints == 0 || value == 0) return 0f;
                        // Four points buy exactly the maximum of a secondary stat.
                        if (craftPoints == 4) return value; // == 100%, 4 points
                        // Point counts above 16 throw InvalidOperationException.
                        CheckState(craftPoints > 0 && craftPoints <= 16); // 0 - 400%, 16 points
                        // Each secondary point is worth 25%; e.g. 2 points give 50%, 8 points
                        // 200%.
                        return value * Percent(25f * craftPoints);
                }


                /// <summary>
                /// Converts upgrade schema into notation used in API
                /// </summary>
                /// <param name="upgradeSchema">(old) Engine Upgrade Scheme</param>
                /// <param name="attributesCount">Number of attributes</param>
                /// <returns>Upgrade schema</returns>
                public static int ConvertUpgradeSchema(int upgradeSchema, int attributesCount)
                {
                        // A value with any of the top four bits set is a legacy preset; otherwise
                        // it already holds packed point counts and is returned as it is.
                        if ((upgradeSchema & 0xf000) != 0)
                        {
                                // Every preset packs point counts four bits each, primary lowest;
                                // the counts add up to 8 for one or two attributes and to 10 for
                                // three.
                                switch (attributesCount)
                                {
                                        case 1:
                                                switch (upgradeSchema)
                                                {
                                                        case Schema_A:
                                                                // One attribute: all 8 points primary.
                                                                return 8;
                                                }
                                                break;
                                        case 2:
                                                switch (upgradeSchema)
                                                {
                                                        case Schema_A:
                                                                // Two attributes: 8 primary points and none on
                                                                // durability, so the full durability loss applies.
                                                                return 8;
                                                        case Schema_B:
                                                                // 64 | 4 = 0x44, i.e. 4 primary and 4 secondary
                                                                // points: half the primary bonus and no durability
                                                                // loss.
                                                                return (1 << 6) | (4 << 0);
                                                }
                                                break;
                                        case 3:
                                                switch (upgradeSchema)
                                                {
                                                        case Schema_A:
                                                                // 0x28, i.e. points [8, 2, 0]: full primary, half
                                                                // secondary, full durability loss.
                                                                return (2 << 4) | 8;
                                                        case Schema_B:
                                                                // 0x442, i.e. points [2, 4, 4]: quarter primary,
                                                                // full secondary, no durability loss.
                                                                return (4 << 8) | (4 << 4) | 2;
                                                        case Schema_C:
                                                                // 0x46, i.e. points [6, 4, 0]: 75% primary, full
                                                                // secondary, full durability loss.
                                                                return (4 << 4) | 6;
                                                        case Schema_D:
                                                                // 0x406, i.e. points [6, 0, 4]: 75% primary, no
                                                                // secondary, no durability loss.
                                                                return (4 << 8) | 6;
                                                }
                                                break;
                                }
                                // Reached for a preset this attribute count does not support, e.g.
                                // Schema_C with two attributes, or for any count outside 1 to 3.
                                throw new ApplicationException("Invalid upgrade schema " + upgradeSchema + " for this number of attributes (" + attributesCount + ")");
                        } else
                                return upgradeSchema;
                }

                
                /// <summary>
                /// Parse Upgrade Schema into individual share point units
                /// </summary>
                /// <param name="upgradeSchema">Upgrade schema</param>
                /// <returns>Primary, secondary and tertiary upgrade parameter values</returns>
                private static int[] ToPoints(int upgradeSchema)
                {
                        // Splits the low twelve bits into three 4-bit counts, lowest first; e.g.
                        // 0x442 gives [2, 4, 4]. Each count can be at most 15.
                        return new int[]
                        {
                                (upgradeSchema & 15), 
                                (upgradeSchema >> 4) & 15, 
                                (upgradeSchema >> 8) & 15
                        };
                }


                /// <summary>
                /// Count attributes that are not empty
                /// </summary>
                /// <param name="attributes">Upgrade attributes</param>
                /// <returns>Positive integer in range [1; 3]</returns>
                public static int GetAttributesCount(UpgradeAttributes attributes)
                {
                        // A null unit counts as 0 attributes, even though a non-null unit must
                        // have between 1 and 3.
                        if (null == attributes) return 0;
                        int result = 0;
                        if (attributes.Power > 0) ++result;
                        if (attributes.Torque > 0) ++result;
                        if (attributes.Weight > 0) ++result;
                        if (attributes.Durability > 0) ++result;
                        if (attributes.Grip > 0) ++result;
                        if (attributes.NitroTorque > 0) ++result;
                        if (attributes.NitroDuration > 0) ++result;
                        if (attributes.ShiftTime > 0) ++result;

                        // A unit with three attributes must include durability, because
                        // CalculateInfluence always applies the third point count to durability.
                        if (result >= 3)
                        {
                                CheckState(attributes.Durability > 0);
                        }

                        // Zero or more than three attributes throws InvalidOperationException.
                        CheckState(result >= 1 && result <= 3);
                        return result;
                }


                /// <summary>
                /// Get Upgrade Attributes by unit number
                /// </summary>
                /// <param name="assembly">Upgrade assembly</param>
                /// <param name="unit">Upgrade unit number</param>
                /// <returns>Upgrade Attributes</returns>
                public static UpgradeAttributes GetUpgradeAttributes(UpgradeAssembly assembly, UpgradeUnit unit)
                {
                        // Maps a unit enum to its assembly slot; the slot itself may be null,
                        // which CalculateInfluence treats as no effect.
                        switch (unit)
                        {
                                case UpgradeUnit.UNIT_1:
                                        return assembly.Unit_1;
                                case UpgradeUnit.UNIT_2:
                                        return assembly.Unit_2;
                                case UpgradeUnit.UNIT_3:
                                        return assembly.Unit_3;
                                case UpgradeUnit.UNIT_4:
                                        return assembly.Unit_4;
                                case UpgradeUnit.UNIT_5:
                                        return assembly.Unit_5;
                        }
                        // Any unit value outside the five slots throws.
                        throw new InvalidOperationException();
                }

                /// <summary>
                /// Get Upgrade Assembly by upgrade category
                /// </summary>
                /// <param name="upgrades">Car upgrades</param>
                /// <param name="category">Upgrade category</param>
                /// <returns>Upgrade assembly</returns>
                public static UpgradeAssembly GetUpgradeAssembly(EVTELIX.Network.Thrift.Model.Upgrades upgrades, UpgradeCategory category)
                {
                        // Maps a category to its assembly on the car; a null assembly makes
                        // CalculateInfluence return without change.
                        switch (category)
                        {
                                case UpgradeCategory.ENGINE:
                                        return upgrades.Engine;
                                case UpgradeCategory.FORCED_INDUCTION:
                                        return upgrades.ForcedInduction;
                                case UpgradeCategory.DRIVETRAIN:
                                        return upgrades.Drivetrain;
                                case UpgradeCategory.INTAKE:
                                        return upgrades.Intake;
                                case UpgradeCategory.TIRES:
                                        return upgrades.Tires;
                                case UpgradeCategory.WEIGHT:
                                        return upgrades.Weight;
                                case UpgradeCategory.NITRO:
                                        return upgrades.Nitro;
                        }
                        // Any category without an assembly field throws.
                        throw new InvalidOperationException();
                }


                /// <summary>
                /// Common guard for the point-range and attribute-count rules above; it always
                /// throws InvalidOperationException with no message.
                /// </summary>
                private static void CheckState(bool condition)
                {
                        if (!condition) throw new InvalidOperationException();
                }

                /// <summary>
                /// Overall wheel diameter in metres: rim inches times 0.0254 plus two sidewalls,
                /// each profile percent of the width in mm; e.g. 195/30 R16 gives 0.4064 + 0.117 =
                /// 0.5234.
                /// </summary>
                private static float WheelDiam(float width, float profile, float diam)
                {
                        return diam * 0.0254f + 2f * profile * 0.01f * (width * 0.001f);
                }

                /// <summary>
                /// Raw grip is tyre width times wheel diameter times the tyre-type factor; e.g. 195
                /// * 0.5234 * 1 is about 102.06. Types with factor 0 give 0.
                /// </summary>
                private static float AbsoluteGrip(float width, float profile, float diam, TyreType type)
                {
                        return width * WheelDiam(width, profile, diam) * TYRE_TYPE_COEF[type];
                }

                /// <summary>
                /// Calculate car grip limit based on empiric data
                /// </summary>
                /// <param name="width">Tyre width</param>
                /// <param name="profile">	Tyre profile</param>
                /// <param name="diam">Tyre rim diameter</param>
                /// <param name="type">	Tyre type (SPORT is from 0 to 3)</param>
                /// <param name="gearType">Car drivetrain type (FWD, RWD, 4WD, AWD)</param>
                /// <returns>Positive integer, at least 1</returns>
                public static int CalculateGrip(float width, float profile, float diam, int type, GearType gearType, float frictionMultiplier)
                {
                        // Places the raw grip on a 0 to 100 scale between MIN_GRIP and MAX_GRIP,
                        // rounded up; the smallest sport tyre gives 0 and all-season or snow tyres
                        // give about -16.
                        int result = (int)System.Math.Ceiling(((AbsoluteGrip(width, profile, diam, (TyreType)type) - MIN_GRIP) / (MAX_GRIP - MIN_GRIP)) * 100d);
                        // Shifts by 12, scales by 13 and applies drive layout and friction,
                        // truncating to an integer; e.g. a rating of 0 on rear drive with friction
                        // 1 gives 12 * 13 * 0.8 = 124.8, so 124.
                        result = (int)((result + 12d) * 13d * GEAR_TYPE_COEF[gearType] * frictionMultiplier);
                        // Negative or zero ratings, e.g. all-season tyres giving (-16 + 12) * 13 *
                        // ... < 0, become 1.
                        return result > 0 ? result : 1; // make sure grip is at least 1
                }


                /// <summary>
                /// Rates a car's grip from one axle only, the one the code picks as driven.
                /// </summary>
                public static int CalculateGrip(Cars.Car car)
                {
                        CarDetails details = car.Details;

                        // Front-drive cars use the front tyres; every other drive layout uses the
                        // rear tyres.
                        if (details.GearType == GearType.GEAR_FWD)
                        {
                                return CalculateGrip(
                                        details.TyresFrontWidth, details.TyresFrontProfile, details.TyresFrontDiam,
                                        (int)details.TyresFrontType, details.GearType, 
                                        FromFixedFloat(details.TyresFrontFrictionMultiplier)
                                );
                        }
                        else
                        {
                                return CalculateGrip(
                                        details.TyresRearWidth, details.TyresRearProfile, details.TyresRearDiam, 
                                        (int)details.TyresRearType, details.GearType, 
                                        FromFixedFloat(details.TyresRearFrictionMultiplier)
                                );
                        }
                }


                /// <summary>
                /// Returns the sample with the highest torque; on ties the first one is kept, and
                /// an empty curve gives null.
                /// </summary>
                private static TorqueCurveSample GetMaxTorque(List<TorqueCurveSample> curve)
                {
                        TorqueCurveSample result = null;
                        foreach (var sample in curve) if (null == result || sample.Torque > result.Torque) result = sample;
                        return result;
                }


                /// <summary>
                /// Peak power over the curve, rounded to an integer; an empty curve gives 0.
                /// </summary>
                private static int GetMaxPower(List<TorqueCurveSample> curve)
                {
                        float result = 0f;
                        foreach (var sample in curve)
                        {
                                // Power in kW from torque in Nm and rpm: P = T * rpm / 9549; e.g.
                                // 300 Nm at 5000 rpm is about 157 kW.
                                float pv = sample.Torque * sample.Rpm / 9549f;
                                result = Math.Max(result, pv);
                        }
                        return Mathf.RoundToInt(result);
                }


                /// <summary>
                /// Where an upgrade starts to take full effect on the curve: an absolute rpm and
                /// the index of the first sample at or above it.
                /// </summary>
                private class RelativeCurvePoint
                {
                        internal short Rpm { get; set; } //  { 1000 & 0.05 = 50 } = { 0.05 rpmLimiter }
                        internal int Index { get; set; } //  Index of array member after foundRelativeRpm
                }


                /// <summary>
                /// Turns a fraction of the rev limiter into an rpm and finds its place in the
                /// curve, which must be sorted by rising rpm.
                /// </summary>
                private static RelativeCurvePoint GetRelativeCurvePoint(float relativePosition, short revLimiter, TorqueCurveSample[] curve)
                {
                        Debug.Assert(relativePosition > 0f && relativePosition < 1f);
                        Debug.Assert(curve.Length > 1);

                        // Truncated toward zero; e.g. 0.3 of a 7000 limiter gives 2100 rpm.
                        short foundRelativeRpm = (short)((float)(relativePosition * revLimiter));
                        // Search starts at index 1, so sample 0 always falls in the rising ramp
                        // and Index is at least 1; if no sample reaches the rpm, Index equals the
                        // curve length.
                        int foundIndex = 1;
                        while (foundIndex < curve.Length && curve[foundIndex].Rpm < foundRelativeRpm) foundIndex++;

                        return new RelativeCurvePoint() { Rpm = foundRelativeRpm, Index = foundIndex };
                }


                /// <summary>
                /// Gives one multiplier per curve sample: rising linearly up to the grow point,
                /// flat at factor for rpmRange rpm, then falling linearly.
                /// </summary>
                private static float[] CalculateCoefficients(float factor, short rpmRange, RelativeCurvePoint point, TorqueCurveSample[] curve)
                {
                        Debug.Assert(curve.Length > 1);
                        float[] result = new float[curve.Length];
                        int index = 0;

                        while (index != point.Index) // from idle to relative rpm
                        {
                                // Ramp from 0 rpm; e.g. factor 0.1 with the grow point at 2100
                                // gives 0.1 * 1000 / 2100, about 0.048, at 1000 rpm.
                                result[index] = factor * ((float)curve[index].Rpm / point.Rpm);
                                index++;
                        }

                        // rpmRange is added to the rpm directly; samples up to that rpm get the
                        // full factor.
                        int rpm = point.Rpm + rpmRange;
                        while (index != curve.Length && curve[index].Rpm <= rpm) // from relative rpm to dead zone
                        {
                                result[index] = factor;
                                index++;
                        }

                        // Falloff starts from the last sample before this point; Index being at
                        // least 1 keeps index - 1 valid.
                        int max = curve[index - 1].Rpm;
                        while (index != curve.Length) // from dead zone to rev limiter
                        {
                                // Falls by factor per point.Rpm of extra rpm, reaching zero at max
                                // + point.Rpm and going negative beyond it, which lowers torque at
                                // high rpm.
                                result[index] = factor * ((float)(max + point.Rpm - curve[index].Rpm) / point.Rpm);
                                index++;
                        }

                        return result;
                }

                /// <summary>
                /// Fallback curve for cars without usable samples, with torque as fixed fractions
                /// of MaxTorque and a final sample of 1 Nm at 12000 rpm.
                /// </summary>
                private static TorqueCurveSample[] CreateDefaultTorqueCurve(CarDetails details)
                {
                        var result = new TorqueCurveSample[5];
                        result[0] = new TorqueCurveSample() { Rpm = 1000, Torque = (short)(details.MaxTorque * 0.35) };
                        result[1] = new TorqueCurveSample() { Rpm = 2000, Torque = (short)(details.MaxTorque * 0.60) };
                        // The peak sits at MaxTorqueRPM, so the rpm order the curve search relies
                        // on holds only when that lies between 2000 and 8000.
                        result[2] = new TorqueCurveSample() { Rpm = details.MaxTorqueRPM, Torque = details.MaxTorque };
                        result[3] = new TorqueCurveSample() { Rpm = 8000, Torque = (short)(details.MaxTorque * 0.70) };
                        result[4] = new TorqueCurveSample() { Rpm = 12000, Torque = 1 };
                        return result;
                }

                /// <summary>
                /// Returns the car's torque curve with the summed power and torque percentages
                /// applied, each shaped around its own grow point.
                /// </summary>
                public static List<TorqueCurveSample> ApplyTorqueAndPowerUpgrades(CarDetails details, UpgradeInfluence summary)
                {
                        // Without upgrades the car's own list object is returned, not a copy, so
                        // changing it changes the car details.
                        List<TorqueCurveSample> result = details.TorqueCurveSamples;
                        // A missing curve or one with fewer than two samples is replaced by the
                        // default five-sample curve, since the coefficient code needs at least
                        // two.
                        if (null == result || result.Count < 2) result = new List<TorqueCurveSample>(CreateDefaultTorqueCurve(details));
                        // Runs when either influence is positive; the other may then be zero,
                        // giving all-zero coefficients.
                        if (summary.Torque > 0f || summary.Power > 0f)
                        {
                                // Both coefficient sets are taken from the same snapshot, so the
                                // power effect does not compound on the torque effect.
                                TorqueCurveSample[] oldCurve = result.ToArray();
                                // The power upgrade is applied as extra torque shaped around the
                                // power grow point, since power follows from torque and rpm.
                                float[] koef1 = CalculateCoefficients(Percent(summary.Power), POWER_RPM_RANGE, GetRelativeCurvePoint(POWER_GROW_POINT, details.RevLimiter, oldCurve), oldCurve);
                                float[] koef2 = CalculateCoefficients(Percent(summary.Torque), TORQUE_RPM_RANGE, GetRelativeCurvePoint(TORQUE_GROW_POINT, details.RevLimiter, oldCurve), oldCurve);

                                result = new List<TorqueCurveSample>(oldCurve.Length);
                                for (int i = 0; i < oldCurve.Length; i++)
                                {
                                        // Both coefficients are added to 1 and the product is
                                        // rounded up; e.g. 300 Nm with 0.05 and 0.1 gives 345 Nm.
                                        // Rpm values are kept.
                                        result.Add(new TorqueCurveSample() { Rpm = oldCurve[i].Rpm, Torque = (short)Math.Ceiling(oldCurve[i].Torque * (1.0 + koef1[i] + koef2[i])) });
                                }
                        }
                        // Either the untouched input curve or a new list with the same rpm points.
                        return result;
                }
        }
}
