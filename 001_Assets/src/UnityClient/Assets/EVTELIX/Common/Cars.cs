/*
 * Holds the client's catalogue of cars keyed by id, where each Car wraps a Thrift model object and
 * exposes its fields, with unit conversions and upgrade lookups done through Upgrades. The
 * collection is filled in one of two ways. The first reads a binary stream: a padding byte, an
 * Int32 version and then a list of cars. The second takes server Thrift updates, which overwrite
 * cars by id and raise Version to the highest car version seen. GetBinaryData writes the same
 * layout the stream constructor reads, so the two must change together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVTELIX.Util;


namespace EVTELIX
{
    public class Cars : IEnumerable<Cars.Car>, IBinarySerializable
    {
        /// <summary>
        /// Wraps one Thrift car. The internal constructor keeps the given object by reference, so
        /// the Class, Tier and TransitiveTo setters change that same object.
        /// </summary>
        public class Car : IBinarySerializable
        {
            internal Network.Thrift.Model.Car car_;
            internal Car(Network.Thrift.Model.Car car) { car_ = car; }

            /// <summary>
            /// Mirrors GetBinaryData: the leading byte is read and dropped before the Thrift body,
            /// so both methods must keep the same order.
            /// </summary>
            public Car(BinaryReader reader)
            {
                reader.ReadByte(); // padding
                car_ = Serialization.ReadThrift<Network.Thrift.Model.Car>(reader);
            }
            public void GetBinaryData(BinaryWriter writer)
            {
                writer.Write((byte)0); // padding
                Serialization.WriteThrift(writer, car_);
            }
            public int Id { get { return car_.Id; } }
            public bool Active { get { return car_.Active; } }
            public String AssetName { get { return car_.AssetName; } }
            public String ModelName { get { return car_.Model; } }
			public int BrandId { get { return car_.BrandId; } }
			/// <summary>
			/// Looks up a localization key built from the id; for example, BrandId 12 gives the key
			/// "brand_12".
			/// </summary>
			public String BrandName { get { return Localization.instance.Get("brand_" + BrandId); } }
            public int ClassId { get { return (int)car_.Cls; } }
            public Network.Thrift.Model.CarClass Class
            {
                get { return car_.Cls; }
                set { car_.Cls = value; }
            }
            public int Year { get { return car_.Year; } }
            public Network.Thrift.Model.Tier Tier
            {
                get { return car_.Tier; }
                set { car_.Tier = value; }
            }
            public Network.Thrift.Model.Customizations Customizations { get { return car_.Customizations; } }
            public int Power { get { return car_.Power; } }
            /// <summary>
            /// Returns 0 when Details is absent. Durability, Torque and ShiftTimeInMillis below
            /// read Details directly, so they need it to be present.
            /// </summary>
            public int Weight { get { return car_.Details != null ? car_.Details.Mass : 0; } }
            public int Grip { get { return EVTELIX.Upgrades.CalculateGrip(this); } }
            public float Durability { get { return EVTELIX.Upgrades.FromFixedFloat(car_.Details.Durability); } }
            public int Torque { get { return car_.Details.MaxTorque; } }
            public int ShiftTimeInMillis { get { return car_.Details.GearShiftingDelay; } }
            /// <summary>
            /// These read Thrift's set flags, so they tell whether the field was supplied, not what
            /// its value is.
            /// </summary>
            public bool HasTransitiveFrom { get { return car_.__isset.transitiveFrom; } }
            public bool HasTransitiveTo { get { return car_.__isset.transitiveTo; } }
            public int TransitiveTo
            {
                get
                {
                    return car_.TransitiveTo;
                }

                set
                {
                    car_.TransitiveTo = value;
                }
            }
            /// <summary>
            /// Converts stored milliseconds to seconds; for example, 2500 ms gives 2.5 seconds.
            /// </summary>
            public float NitroDurationInSeconds { get { return car_.NitroDurationInMillis / 1000.0f; } }
            public int NitroDurationInMillis { get { return car_.NitroDurationInMillis; } }
            public float Time60mphInSeconds { get { return car_.Time60mphInMillis / 1000.0f; } }
            public float Time14mileInSeconds { get { return car_.Time14mileInMillis / 1000.0f; } }
            public float Displacement { get { return EVTELIX.Upgrades.FromFixedFloat(car_.Displacement); } }
            public Network.Thrift.Model.CarDetails Details { get { return car_.Details; } }
            public Network.Thrift.Model.Upgrades Upgrades { get { return car_.Upgrades; } }
            public Upgrades.UpgradeResult BestAttributes { get { return EVTELIX.Upgrades.UpgradeResult.BestOf(this); } }
            public int PriceToPremiumDivisor { get { return car_.Upgrades.PriceToPremiumDivisor; } }
            public bool BuyingUnlockable { get { return car_.BuyingUnlockable; } }

            /// <summary>
            /// True when the upgrade lookup for this category and unit yields attributes. The two
            /// methods below use the same two-step lookup.
            /// </summary>
            public bool HasUpgrade(Network.Thrift.Model.UpgradeCategory category, Network.Thrift.Model.UpgradeUnit unit)
            {
                Network.Thrift.Model.UpgradeAssembly assembly = EVTELIX.Upgrades.GetUpgradeAssembly(car_.Upgrades, category);
                Network.Thrift.Model.UpgradeAttributes attributes = EVTELIX.Upgrades.GetUpgradeAttributes(assembly, unit);
                return attributes != null;
            }

            /// <summary>
            /// Counts which of the eight attribute fields are set, whatever their values. For
            /// example, attributes with only power and grip set give 2, and missing attributes give
            /// 0.
            /// </summary>
            public int GetUpgradeAttributesCount(Network.Thrift.Model.UpgradeCategory category, Network.Thrift.Model.UpgradeUnit unit)
            {
                int count = 0;
                Network.Thrift.Model.UpgradeAssembly assembly = EVTELIX.Upgrades.GetUpgradeAssembly(car_.Upgrades, category);
                Network.Thrift.Model.UpgradeAttributes attributes = EVTELIX.Upgrades.GetUpgradeAttributes(assembly, unit);

                if (attributes != null)
                {
                    if (attributes.__isset.power)
                        count++;
                    if (attributes.__isset.torque)
                        count++;
                    if (attributes.__isset.weight)
                        count++;
                    if (attributes.__isset.durability)
                        count++;
                    if (attributes.__isset.grip)
                        count++;
                    if (attributes.__isset.nitroTorque)
                        count++;
                    if (attributes.__isset.nitroDuration)
                        count++;
                    if (attributes.__isset.shiftTime)
                        count++;
                }

                return count;
            }

            /// <summary>
            /// Null means no attributes exist for this category and unit, which is distinct from
            /// any schema value that is present.
            /// </summary>
            public short? GetDefaultUpgradeSchema(Network.Thrift.Model.UpgradeCategory category, Network.Thrift.Model.UpgradeUnit unit)
            {
                Network.Thrift.Model.UpgradeAssembly assembly = EVTELIX.Upgrades.GetUpgradeAssembly(car_.Upgrades, category);
                Network.Thrift.Model.UpgradeAttributes attributes = EVTELIX.Upgrades.GetUpgradeAttributes(assembly, unit);

                if (attributes != null)
                    return attributes.DefaultSchema;

                return null;
            }

            public double ReturnedAmountCoefficientOnTransition
            {
                get { return EVTELIX.Upgrades.FromFixedFloat(car_.ReturnedAmountCoefficientOnTransition); }
            }
        }

        /// <summary>
        /// Keyed by car id. The stream constructor's Add throws on a duplicate id, while AddCar and
        /// Update replace an existing entry.
        /// </summary>
        private readonly Dictionary<int, Car> cars_ = new Dictionary<int, Car>();

        public Cars() {}
        public Cars(BinaryReader reader)
        {
            reader.ReadByte(); // padding
            Version = reader.ReadInt32();
            List<Car> cars = Serialization.ReadList<Car>(reader);
            foreach (Car car in cars)
            {
                cars_.Add(car.Id, car);
            }
        }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public int Version { get; set; }

        /// <summary>
        /// Filters in dictionary order, unlike GetEnumerator, which sorts by id.
        /// </summary>
        public IEnumerable<Car> Active { get { return cars_.Values.Where(c => c.Active); } }
        public void GetBinaryData(BinaryWriter writer)
        {
            writer.Write((byte)0); // padding
            writer.Write(Version);
            // Writes the values in dictionary order, not sorted by id.
            Serialization.WriteCollection(writer, cars_.Values);
        }

        public Car this[int key]
        {
            // Returns null rather than throwing for an unknown id.
            get { return cars_.ContainsKey(key) ? cars_[key] : null; }
        }

        public void AddCar(Car car)
        {
            cars_[car.Id] = car;
        }

        public void Clear()
        {
            cars_.Clear();
        }

        public int Count
        {
            get { return cars_.Count; }
        }

        public IEnumerator<Car> GetEnumerator() { return cars_.Values.OrderBy(c => c.Id).GetEnumerator(); }

        /// <summary>
        /// Does nothing when Items is null. Each car replaces any entry with the same id, and
        /// Version only rises: starting at Version 5 with incoming versions 3 and 7, it ends at 7.
        /// </summary>
        internal void Update(Network.Thrift.Model.Cars cars)
        {
            if (cars.Items != null)
            {
                // The check that each car carries a version runs only when Debug.Enabled, in its
                // own pass before any car is stored.
                if (Debug.Enabled)
                {
                    foreach (Network.Thrift.Model.Car car in cars.Items)
                        Debug.Assert(car.__isset.version, "'version' field is missing in Car");
                }

                foreach (Network.Thrift.Model.Car car in cars.Items)
                {
                    var transferableCar = new Cars.Car(car);
                    cars_[transferableCar.Id] = transferableCar;
                    Version = Math.Max(Version, car.Version);
                }
            }
        }
    }
}
