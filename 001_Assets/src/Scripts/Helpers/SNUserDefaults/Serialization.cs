/*
 * Reads and writes the game's binary format: counts and lengths are Int32 prefixes, nullable
 * values carry a Boolean presence flag, and Thrift structs are nested as length-prefixed
 * compact-protocol bytes. Reading creates objects through constructors that take the reader, found
 * by reflection, so each read method must consume exactly the bytes its matching write method
 * emitted, in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Util {
	
	// Binary persistence of the game's data: counted lists of IBinarySerializable, nullable values and Thrift structs.
	public static class Serialization {
		
		const BindingFlags AnyConstructor = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		
		static T Create<T>(object[] args) {
			// Matches a public or non-public instance constructor to the runtime types of args;
			// when none matches, Activator throws.
			return (T)Activator.CreateInstance(typeof(T), AnyConstructor, null, args, null);
		}
		
		public static T Read<T>(Stream stream) {
			return Create<T>(new object[] { new BinaryReader(stream) });
		}
		
		// The last argument is the reader; the others go first to each element's constructor.
		public static List<T> ReadList<T>(params object[] args) {
			// Example: ReadList<T>(owner, reader) reads the Int32 count, then runs new T(owner,
			// reader) count times, and each constructor consumes one element's bytes.
			var reader = (BinaryReader)args[args.Length - 1];
			int count = reader.ReadInt32();
			var list = new List<T>(count);
			for (int i = 0; i < count; i++) {
				list.Add(Create<T>(args));
			}
			return list;
		}
		
		/// <summary>
		/// Pairs with ReadList, whose element constructors must read back exactly what
		/// GetBinaryData wrote.
		/// </summary>
		public static void WriteCollection<T>(this BinaryWriter writer, ICollection<T> items) where T : IBinarySerializable {
			writer.Write(items.Count);
			foreach (var item in items) {
				item.GetBinaryData(writer);
			}
		}
		
		public static byte[] ReadBinary(this BinaryReader reader) {
			int length = reader.ReadInt32();
			// A length of -1 stands for null, as WriteBinary writes it, so null and an empty array
			// read back differently.
			return length < 0 ? null : reader.ReadBytes(length);
		}
		
		public static void WriteBinary(this BinaryWriter writer, byte[] data) {
			writer.Write(data == null ? -1 : data.Length);
			if (data != null) writer.Write(data);
		}
		
		public static long? ReadNullableInt64(BinaryReader reader) {
			return reader.ReadBoolean() ? reader.ReadInt64() : (long?)null;
		}
		
		public static void WriteNullable(BinaryWriter writer, long? value) {
			writer.Write(value.HasValue);
			if (value.HasValue) writer.Write(value.Value);
		}
		
		public static DateTime? ReadNullableDateTime(BinaryReader reader) {
			// ToBinary keeps the DateTimeKind, so UTC and local values come back with their own
			// kind.
			return reader.ReadBoolean() ? DateTime.FromBinary(reader.ReadInt64()) : (DateTime?)null;
		}
		
		public static void WriteNullable(BinaryWriter writer, DateTime? value) {
			writer.Write(value.HasValue);
			if (value.HasValue) writer.Write(value.Value.ToBinary());
		}
		
		public static ICollection<int> ReadInt32Collection(BinaryReader reader) {
			int count = reader.ReadInt32();
			var list = new List<int>(count);
			for (int i = 0; i < count; i++) {
				list.Add(reader.ReadInt32());
			}
			return list;
		}
		
		public static void WriteInt32Collection(BinaryWriter writer, ICollection<int> items) {
			writer.Write(items.Count);
			foreach (int item in items) {
				writer.Write(item);
			}
		}
		
		// A Thrift struct: a presence flag, then its compact-protocol bytes with their length.
		public static T ReadThrift<T>(this BinaryReader reader) where T : TBase, new() {
			// Null has two encodings, the false flag from WriteThrift or a negative length, and
			// both return default(T).
			byte[] data = reader.ReadBoolean() ? reader.ReadBinary() : null;
			if (data == null) return default(T);
			var result = new T();
			// Reading from a separate in-memory copy keeps a struct from reading past its own
			// length into the outer stream.
			using (var protocol = new TCompactProtocol(new TStreamTransport(new MemoryStream(data), null))) {
				result.Read(protocol);
			}
			return result;
		}
		
		public static void WriteThrift(this BinaryWriter writer, TBase value) {
			writer.Write(value != null);
			if (value == null) return;
			var memory = new MemoryStream();
			using (var protocol = new TCompactProtocol(new TStreamTransport(null, memory))) {
				value.Write(protocol);
			}
			writer.WriteBinary(memory.ToArray());
		}
		
		public static List<T> ReadThriftList<T>(this BinaryReader reader) where T : TBase, new() {
			int count = reader.ReadInt32();
			var list = new List<T>(count);
			for (int i = 0; i < count; i++) {
				list.Add(reader.ReadThrift<T>());
			}
			return list;
		}
		
		public static void WriteThriftCollection<T>(this BinaryWriter writer, ICollection<T> items) where T : TBase {
			writer.Write(items.Count);
			foreach (var item in items) {
				writer.WriteThrift(item);
			}
		}
		
	}
	
}
