using System;
using System.Collections.Generic;
using System.IO;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace Tests.Network
{
    // The generated model through the Thrift runtime replacement, as Client and Settings use it.
    [TestFixture]
    public class ThriftModelTests
    {
        /// <summary>
        /// The values sit at the edges: an Id past 32 bits (1L &lt;&lt; 40 = 1099511627776), a
        /// negative Version and Scale, a non-ASCII name, an empty byte array, and a negative short
        /// in a set.
        /// </summary>
        static PlayerCar Sample()
        {
            var customization = new Customization { StockPaintId = 3, Rims = new Rims { RimsId = 2, Color = 0x112233 } };
            customization.Decals = new Dictionary<DecalView, List<DecalLayer>> {
                { DecalView.LEFT, new List<DecalLayer> { new DecalLayer { Id = 1, DecalId = 40, Flipped = true, Scale = -5 } } }
            };
            var details = new CarDetails { Wheels = new List<Position> { new Position { X = new byte[] { 0, 255, 7 }, Y = new byte[0], Z = new byte[] { 1 } } } };
            return new PlayerCar {
                Id = 1L << 40, CarId = 12, Name = "Żuk", Version = -3, EngineBlown = true, Customization = customization, Details = details,
                TuningPresets = new Dictionary<GearboxTuningPreset, GearboxTuning> {
                    { GearboxTuningPreset.B_1_4, new GearboxTuning { FinalDrive = 3550, Gears = new List<int> { 3100, 1900, 1300, 1000 } } }
                },
                PurchasedUpgradesObsolete = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, THashSet<short>>> {
                    { (UpgradeCategory)1, new Dictionary<UpgradeUnit, THashSet<short>> { { (UpgradeUnit)2, new THashSet<short> { 1, -2, 300 } } } }
                },
            };
        }

        static byte[] Write(TBase value, Func<TTransport, TProtocol> protocol)
        {
            var memory = new MemoryStream();
            // A write-only transport. The bytes are taken once the protocol's using block has
            // ended.
            using (var output = protocol(new TStreamTransport(null, memory))) value.Write(output);
            return memory.ToArray();
        }

        static T Read<T>(byte[] data, Func<TTransport, TProtocol> protocol) where T : TBase, new()
        {
            var result = new T();
            // A read-only transport over the written bytes.
            using (var input = protocol(new TStreamTransport(new MemoryStream(data), null))) result.Read(input);
            return result;
        }

        static readonly Func<TTransport, TProtocol>[] Protocols = { t => new TCompactProtocol(t), t => new TBinaryProtocol(t) };

        [Test]
        public void PlayerCarSurvivesBothProtocols()
        {
            foreach (var protocol in Protocols) {
                // A fresh sample for each protocol, so one pass cannot change what the next one
                // writes.
                var original = Sample();
                var copy = Read<PlayerCar>(Write(original, protocol), protocol);
                // ToString covers the whole structure, so any field lost on the way shows here.
                Assert.AreEqual(original.ToString(), copy.ToString());
                Assert.AreEqual("Żuk", copy.Name);
                // engineBlown was assigned and activeTuning never was, so the flags must come back
                // the same after the read.
                Assert.IsTrue(copy.__isset.engineBlown && !copy.__isset.activeTuning);
                CollectionAssert.AreEqual(new byte[] { 0, 255, 7 }, copy.Details.Wheels[0].X);
                // Equivalent rather than equal, because a hash set keeps no order.
                CollectionAssert.AreEquivalent(new short[] { 1, -2, 300 }, copy.PurchasedUpgradesObsolete[(UpgradeCategory)1][(UpgradeUnit)2]);
                Assert.AreEqual(original.TuningPresets[GearboxTuningPreset.B_1_4], copy.TuningPresets[GearboxTuningPreset.B_1_4]);
                Assert.AreEqual(original.Customization.Decals[DecalView.LEFT][0], copy.Customization.Decals[DecalView.LEFT][0]);
            }
        }

        [Test]
        public void TruncatedMessageThrowsEndOfFile()
        {
            foreach (var protocol in Protocols) {
                var data = Write(Sample(), protocol);
                // Drops the last 5 bytes, so the read runs past the end. It must throw EndOfFile
                // rather than return a partial car.
                Array.Resize(ref data, data.Length - 5);
                var error = Assert.Throws<TTransportException>(() => Read<PlayerCar>(data, protocol));
                Assert.AreEqual(TTransportException.ExceptionType.EndOfFile, error.Type);
            }
        }
    }
}
