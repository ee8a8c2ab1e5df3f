/*
 * Describes one candidate upgrade for a player car's category and unit slot, and works out its
 * schema, price and effects. An instance comes from one of three sources: a schema (purchased or
 * default), an upgrade id, or a blueprint inventory item. GetSchema resolves the schema from
 * whichever source was set. That schema then drives the installed check, the upgraded result and
 * the effect lists. The effect methods compare two UpgradeResult values attribute by attribute and
 * emit an UpgradeParameter for each non-zero difference, with its percentage taken from an
 * UpgradeInfluence. Static helpers look prices up in the car's upgrade attribute tables.
 */
using System;
using System.Collections.Generic;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using Object=UnityEngine.Object;

namespace EVTELIX
{
    public class Upgrade
    {
        /// <summary>
        /// Fallback number format, used when an attribute has no AttributeFormats entry and as the
        /// initial UpgradeParameter.Format.
        /// </summary>
        private const string DefaultAttributeFormat = "0";

        public readonly PlayerCars.PlayerCar PlayerCar;
        public readonly EVTELIX.Network.Thrift.Model.UpgradeCategory Category;
        public readonly EVTELIX.Network.Thrift.Model.UpgradeUnit Unit;

        /// <summary>
        /// Set only by the schema constructor, and only when no purchased id exists for that schema
        /// and Upgrades.IsSchemaDefault accepts it.
        /// </summary>
        public readonly short? DefaultSchema;
        public readonly int? UpgradeId;
        /// <summary>
        /// Set only when the car reports the upgrade as purchased; otherwise null, which makes
        /// IsPurchasedUpgrade false.
        /// </summary>
        public readonly PlayerCarUpgrade PlayerCarUpgrade;
        public readonly InventoryItem BlueprintItem;

        /// <summary>
        /// Tries the purchased path first; a default schema is recorded only if nothing is
        /// purchased. If neither applies, no source field is set and IsValid returns false.
        /// </summary>
        public Upgrade(PlayerCar playerCar, EVTELIX.Network.Thrift.Model.UpgradeCategory category, EVTELIX.Network.Thrift.Model.UpgradeUnit unit, short schema)
        {
            PlayerCar = playerCar;
            Category = category;
            Unit = unit;

            var upgradeId = PlayerCar.GetPurchasedUpgradeId(Category, Unit, schema);
            if (upgradeId.HasValue)
            {
                UpgradeId = upgradeId;
                PlayerCarUpgrade = PlayerCar.GetPurchasedUpgrade(Category, Unit, UpgradeId.Value);
            }
            else if (Upgrades.IsSchemaDefault(schema))
            {
                DefaultSchema = schema;
            }
        }

        /// <summary>
        /// UpgradeId is always set here, even for ids the car has not bought, so an id of 0 makes
        /// IsStockUpgrade true with or without a purchase record.
        /// </summary>
        public Upgrade(PlayerCar playerCar, EVTELIX.Network.Thrift.Model.UpgradeCategory category, EVTELIX.Network.Thrift.Model.UpgradeUnit unit, int upgradeId)
        {
            PlayerCar = playerCar;
            Category = category;
            Unit = unit;
            UpgradeId = upgradeId;

            if (PlayerCar.IsUpgradePurchased(Category, Unit, UpgradeId.Value))
            {
                PlayerCarUpgrade = PlayerCar.GetPurchasedUpgrade(Category, Unit, UpgradeId.Value);
            }
        }

        /// <summary>
        /// Sets no id or default schema, so validity rests entirely on the blueprint item's
        /// upgradeBlueprint presence flag.
        /// </summary>
        public Upgrade(PlayerCar playerCar, EVTELIX.Network.Thrift.Model.UpgradeCategory category, EVTELIX.Network.Thrift.Model.UpgradeUnit unit, InventoryItem blueprintItem)
        {
            PlayerCar = playerCar;
            Category = category;
            Unit = unit;
            BlueprintItem = blueprintItem;
        }

        /// <summary>
        /// Both entries map to "0", the same as DefaultAttributeFormat, so every attribute
        /// currently gets the format "0".
        /// </summary>
        private static readonly Dictionary<UpgradeAttribute, string> AttributeFormats =
            new Dictionary<UpgradeAttribute, string>
            {
                {UpgradeAttribute.SHIFT_TIME, "0"},
                {UpgradeAttribute.NITRO_DURATION, "0"},
            };

        /// <summary>
        /// True when at least one of the three sources produced usable data; an instance from the
        /// schema constructor that matched nothing is invalid.
        /// </summary>
        public bool IsValid()
        {
            return IsDefaultUpgrade() || IsPurchasedUpgrade() || IsBlueprintUpgrade();
        }

        public bool IsDefaultUpgrade()
        {
            return DefaultSchema.HasValue && Upgrades.IsSchemaDefault(DefaultSchema.Value);
        }

        public bool IsStockUpgrade()
        {
            // Id 0 marks the stock part; GetSchema and CalculatePrice check this before any other
            // case.
            return UpgradeId.HasValue && UpgradeId.Value == 0;
        }

        public bool IsPurchasedUpgrade()
        {
            // __isset.schema is the Thrift presence flag; without it, PlayerCarUpgrade.Schema is
            // not taken as a real value.
            return UpgradeId.HasValue && PlayerCarUpgrade != null && PlayerCarUpgrade.__isset.schema;
        }

        public bool IsBlueprintUpgrade()
        {
            return BlueprintItem != null && BlueprintItem.__isset.upgradeBlueprint;
        }

        /// <summary>
        /// The order of checks matters. A stock upgrade yields null even if a purchase record with
        /// a schema exists for id 0, and default is checked before purchased, though the schema
        /// constructor never sets both.
        /// </summary>
        public short? GetSchema()
        {
            if (IsStockUpgrade()) return null;
            if (IsDefaultUpgrade()) return DefaultSchema;
            if (IsPurchasedUpgrade()) return PlayerCarUpgrade.Schema;
            if (IsBlueprintUpgrade()) return BlueprintItem.UpgradeBlueprint.Schema;
            return null;
        }

        public short? GetInstalledUpgradeSchema()
        {
            return PlayerCar.GetActiveUpgrade(Category, Unit);
        }

        /// <summary>
        /// Compares nullable shorts, so null equals null. A stock or invalid upgrade counts as
        /// installed when GetActiveUpgrade returns null for the slot.
        /// </summary>
        public bool IsInstalled()
        {
            return GetSchema() == GetInstalledUpgradeSchema();
        }

        /// <summary>
        /// Uses the overload that measures against the stock car rather than against the currently
        /// active upgrades.
        /// </summary>
        public List<UpgradeParameter> GetCleanAffections()
        {
            short? schema = GetSchema();
            return GetCleanAffections(PlayerCar, Category, Unit, schema);
        }

        public List<UpgradeParameter> GetAffections()
        {
            var schema = GetSchema();
            return GetAffections(PlayerCar, Category, Unit, schema);
        }

        /// <summary>
        /// Returns an empty list when there is no schema. Otherwise it lists, in the same fixed
        /// order as GetAffections, the attributes whose value differs between the active setup and
        /// this schema.
        /// </summary>
        public List<UpgradeAttribute> GetAffectionAttributes()
        {
            var attributes = new List<UpgradeAttribute>();

            var current = PlayerCar.GetActiveUpgradesResult();
            var schema = GetSchema();
            if (schema != null)
            {
                var upgraded = PlayerCar.GetUpgradedResult(Category, Unit, schema.Value);
                GetAffectionAttributes(ref attributes, current, upgraded);
            }

            return attributes;
        }

        public Upgrades.UpgradeResult GetUpgradedResult()
        {
            // Unlike the methods around it, this passes the nullable schema through without
            // checking it for a value first.
            return PlayerCar.GetUpgradedResult(Category, Unit, GetSchema());
        }

        public Price CalculatePrice()
        {
            // Stock and already purchased upgrades cost nothing and get an empty Price. A
            // blueprint passes its plus points to select an install price; anything else passes 0
            // for the regular price. Prices come from the stock car.
            if (IsStockUpgrade() || IsPurchasedUpgrade()) return new Price();
            return GetUpgradePrice(PlayerCar.StockCar, Category, Unit, IsBlueprintUpgrade() ? BlueprintItem.UpgradeBlueprint.PlusPoints : 0);
        }

        /// <summary>
        /// GRIP gets no suffix. Other attributes use a localization key built from the enum name
        /// and the unit system, for example "UpgradeParam_POWER_suffix_metric" when
        /// Options.IsMetric is true. Every suffix except DURABILITY's gets a leading space, so "X"
        /// becomes " X".
        /// </summary>
        public static string GetAttributeSuffix(UpgradeAttribute attribute)
        {
            if (attribute == UpgradeAttribute.GRIP) return string.Empty;
            var suffix = Localization.instance.Get(string.Format("UpgradeParam_{0}_suffix_{1}", attribute, Options.IsMetric ? "metric" : "imperial"));
            if (attribute != UpgradeAttribute.DURABILITY) suffix = " " + suffix;
            return suffix;
        }

        public static string GetAttributeFormat(UpgradeAttribute attribute)
        {
            return AttributeFormats.ContainsKey(attribute) ? AttributeFormats[attribute] : DefaultAttributeFormat;
        }

        /// <summary>
        /// Matches the inverted flag that GetAffections passes for SHIFT_TIME and WEIGHT.
        /// </summary>
        public static bool IsAttributeInverted(UpgradeAttribute attribute)
        {
            return attribute == UpgradeAttribute.SHIFT_TIME || attribute == UpgradeAttribute.WEIGHT;
        }

        /// <summary>
        /// When the assembly or unit has no attributes, an empty Price is returned. With plusPoints
        /// above 0, the install price is read at that index, so plusPoints 2 reads
        /// BlueprintInstallPrice[2]; otherwise the base Price is used. Each result is Clone() of
        /// the table entry rather than the entry itself.
        /// </summary>
        public static Price GetUpgradePrice(Cars.Car car, UpgradeCategory category, UpgradeUnit unit, int plusPoints = 0)
        {
            var upgradeAssembly = Upgrades.GetUpgradeAssembly(car.Upgrades, category);
            var attributes = Upgrades.GetUpgradeAttributes(upgradeAssembly, unit);

            if (attributes != null)
            {
                if (plusPoints > 0)
                    return attributes.BlueprintInstallPrice[plusPoints].Clone();

                return attributes.Price.Clone();
            }
            return new Price();
        }

        /// <summary>
        /// Indexes BlueprintSalePrice by PlusPoints directly, including 0, unlike GetUpgradePrice,
        /// which switches tables only above 0.
        /// </summary>
        public static Price GetBlueprintSalePrice(Cars.Car car, UpgradeBlueprint blueprint)
        {
            var upgradeAssembly = Upgrades.GetUpgradeAssembly(car.Upgrades, blueprint.Category);
            var attributes = Upgrades.GetUpgradeAttributes(upgradeAssembly, blueprint.Unit);
            if (attributes != null)
            {
                return attributes.BlueprintSalePrice[blueprint.PlusPoints].Clone();
            }

            return new Price();
        }

        /// <summary>
        /// Compares the car's active upgrade result with the result for this schema in the slot.
        /// The percentages come from influence calculated on the stock car's upgrade data. Without
        /// a schema, the list is empty.
        /// </summary>
        public static List<UpgradeParameter> GetAffections(PlayerCar playerCar, EVTELIX.Network.Thrift.Model.UpgradeCategory category, EVTELIX.Network.Thrift.Model.UpgradeUnit unit, short? schema)
        {
            var affections = new List<UpgradeParameter>();

            if (schema.HasValue)
            {
                var current = playerCar.GetActiveUpgradesResult();
                var upgraded = playerCar.GetUpgradedResult(category, unit, schema.Value);

                var influence = new Upgrades.UpgradeInfluence();
                Upgrades.CalculateInfluence(influence, playerCar.StockCar.Upgrades, category, unit, schema.Value);

                GetAffections(ref affections, current, upgraded, influence);
            }

            return affections;
        }

        /// <summary>
        /// Вычисляет и возвращает чистый эффект от предлагаемого апгрейда, то есть без учета того, как повлияли апгрейды, уже установленные на машине.
        /// </summary>
        /// <param name="playerCar">Пользовательская машина</param>
        /// <param name="category">Категория устанавливаемого апгрейда</param>
        /// <param name="unit">Узел, на который будет установлен апгрейд.</param>
        /// <param name="schema">Схема, по которой будет сконфигурирован апгрейд.</param>
        public static List<UpgradeParameter> GetCleanAffections(PlayerCar playerCar, EVTELIX.Network.Thrift.Model.UpgradeCategory category, EVTELIX.Network.Thrift.Model.UpgradeUnit unit, short? schema)
        {
            var affections = new List<UpgradeParameter>();

            if (schema.HasValue)
            {
                // The baseline is the stock result, and the upgraded side is the clean result for
                // this slot alone, so other installed upgrades do not affect the deltas.
                var current = playerCar.GetStockUpgradesResult();
                var upgraded = playerCar.GetCleanUpgradedResult(category, unit, schema.Value);

                var influence = new Upgrades.UpgradeInfluence();
                Upgrades.CalculateInfluence(influence, playerCar.StockCar.Upgrades, category, unit, schema.Value);

                GetAffections(ref affections, current, upgraded, influence);
            }

            return affections;
        }

        /// <summary>
        /// For a car with no player data, both results come from UpgradeResult.For, and the
        /// upgraded one applies the computed influence. The same influence therefore sets both the
        /// value deltas and the reported percentages.
        /// </summary>
        public static List<UpgradeParameter> GetCleanAffections(Cars.Car car, EVTELIX.Network.Thrift.Model.UpgradeCategory category, EVTELIX.Network.Thrift.Model.UpgradeUnit unit, short? schema)
        {
            var affections = new List<UpgradeParameter>();

            if (schema.HasValue)
            {
                var current = Upgrades.UpgradeResult.For(car);
                var influence = new Upgrades.UpgradeInfluence();
                Upgrades.CalculateInfluence(influence, car.Upgrades, category, unit, schema.Value);

                var upgraded = Upgrades.UpgradeResult.For(car, influence);
                GetAffections(ref affections, current, upgraded, influence);
            }

            return affections;
        }

        /// <summary>
        /// Checks seven attributes in a fixed order, so the output order is stable. Each delta is
        /// upgraded minus current and is skipped when MathfUtils.IsZero treats it as zero. For
        /// example, Power of 120 against 100 adds a POWER entry with delta 20 and influence.Power
        /// as its percentage. The list is appended to, not replaced.
        /// </summary>
        private static void GetAffections(ref List<UpgradeParameter> affections, Upgrades.UpgradeResult current, Upgrades.UpgradeResult upgraded, Upgrades.UpgradeInfluence influence)
        {
            float delta = upgraded.Durability - current.Durability;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.DURABILITY, 
                    false, 
                    influence.Durability, 
                    delta,
                    GetAttributeFormat(UpgradeAttribute.DURABILITY),
                    GetAttributeSuffix(UpgradeAttribute.DURABILITY))
                );
            }

            delta = upgraded.Grip - current.Grip;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.GRIP, 
                    false, 
                    influence.Grip, 
                    delta,
                    GetAttributeFormat(UpgradeAttribute.GRIP),
                    GetAttributeSuffix(UpgradeAttribute.GRIP)));
            }

            // Uses the millisecond fields, so this delta is in milliseconds; the shift-time delta
            // below is too.
            delta = upgraded.NitroDurationInMillis - current.NitroDurationInMillis;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.NITRO_DURATION, 
                    false,
                    influence.NitroDuration,
                    delta,
                    GetAttributeFormat(UpgradeAttribute.NITRO_DURATION),
                    GetAttributeSuffix(UpgradeAttribute.NITRO_DURATION)));
            }

            // The value delta comes from NitroTorqueBonus, while the percentage comes from
            // influence.NitroTorqueRating.
            delta = upgraded.NitroTorqueBonus - current.NitroTorqueBonus;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.NITRO_TORQUE,
                    false,
                    influence.NitroTorqueRating,
                    delta,
                    GetAttributeFormat(UpgradeAttribute.NITRO_TORQUE),
                    GetAttributeSuffix(UpgradeAttribute.NITRO_TORQUE)));
            }

            delta = upgraded.Power - current.Power;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.POWER,
                    false,
                    influence.Power,
                    delta,
                    GetAttributeFormat(UpgradeAttribute.POWER),
                    GetAttributeSuffix(UpgradeAttribute.POWER)));
            }

            // SHIFT_TIME and WEIGHT are passed with inverted set to true; every other attribute
            // passes false.
            delta = upgraded.ShiftTimeInMillis - current.ShiftTimeInMillis;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.SHIFT_TIME,
                    true,
                    influence.ShiftTime,
                    delta,
                    GetAttributeFormat(UpgradeAttribute.SHIFT_TIME),
                    GetAttributeSuffix(UpgradeAttribute.SHIFT_TIME)));
            }

            delta = upgraded.Torque - current.Torque;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.TORQUE,
                    false,
                    influence.Torque,
                    delta,
                    GetAttributeFormat(UpgradeAttribute.TORQUE),
                    GetAttributeSuffix(UpgradeAttribute.TORQUE)));
            }

            delta = upgraded.Weight - current.Weight;
            if (!MathfUtils.IsZero(delta))
            {
                affections.Add(new UpgradeParameter(
                    UpgradeAttribute.WEIGHT,
                    true,
                    influence.Weight, 
                    delta,
                    GetAttributeFormat(UpgradeAttribute.WEIGHT),
                    GetAttributeSuffix(UpgradeAttribute.WEIGHT)));
            }
        }

        /// <summary>
        /// Mirrors the seven checks of GetAffections in the same order, but records only which
        /// attributes changed.
        /// </summary>
        private static void GetAffectionAttributes(ref List<UpgradeAttribute> attributes, Upgrades.UpgradeResult current, Upgrades.UpgradeResult upgraded)
        {
            float delta = upgraded.Durability - current.Durability;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.DURABILITY);
            }

            delta = upgraded.Grip - current.Grip;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.GRIP);
            }

            delta = upgraded.NitroDurationInMillis - current.NitroDurationInMillis;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.NITRO_DURATION);
            }

            delta = upgraded.NitroTorqueBonus - current.NitroTorqueBonus;
            if (!MathfUtils.IsZero(delta))
                {
                    attributes.Add(UpgradeAttribute.NITRO_TORQUE);
                }

            delta = upgraded.Power - current.Power;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.POWER);
            }

            delta = upgraded.ShiftTimeInMillis - current.ShiftTimeInMillis;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.SHIFT_TIME);
            }

            delta = upgraded.Torque - current.Torque;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.TORQUE);
            }

            delta = upgraded.Weight - current.Weight;
            if (!MathfUtils.IsZero(delta))
            {
                attributes.Add(UpgradeAttribute.WEIGHT);
            }
        }

        /// <summary>
        /// One displayable line of an upgrade effect: the attribute, its percentage and value
        /// deltas, and the format and suffix used to print them.
        /// </summary>
        public class UpgradeParameter
        {
            public readonly UpgradeAttribute Attribute;
            public readonly bool Inverted;
            public readonly float PercentAffect;
            public readonly float ValueAffect;
            public readonly string Format = DefaultAttributeFormat;
            public readonly string Suffix = string.Empty;

            public UpgradeParameter(UpgradeAttribute attribute, bool inverted, float percentAffect, float valueAffect, string format = null, string suffix = null)
            {
                Attribute = attribute;
                Inverted = inverted;
                PercentAffect = percentAffect;
                // For these three attributes the stored percentage is always non-positive, so
                // either 5 or -5 is stored as -5. DURABILITY is included here even though
                // GetAffections passes false as its inverted flag.
                if (Attribute == UpgradeAttribute.SHIFT_TIME ||
                    Attribute == UpgradeAttribute.WEIGHT ||
                    Attribute == UpgradeAttribute.DURABILITY)
                {
                    PercentAffect = -Mathf.Abs(PercentAffect);
                }
                ValueAffect = valueAffect;
                // A null or empty format or suffix keeps the field initializers, "0" and the empty
                // string.
                if (!string.IsNullOrEmpty(format))
                {
                    Format = format;
                }
                if (!string.IsNullOrEmpty(suffix))
                {
                    Suffix = suffix;
                }
            }
        }
    }
}
