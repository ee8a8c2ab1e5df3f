/*
 * Holds a player's car collection as a Thrift struct with three optional fields: a list of
 * PlayerCar entries, a list of 64-bit removed-item values and a version number. Read rebuilds both
 * lists from the stream and delegates each car to PlayerCar.Read. Write emits a list header with
 * element type and count, followed by the elements. As in the other model structs, property
 * setters raise __isset flags and the other methods consult them. The lists are held by reference,
 * so changes made to a list returned from a getter appear in the next Write.
 */
using System.Collections.Generic;
namespace EVTELIX.Network.Thrift.Model
{
	[global::System.Serializable]
	public class PlayerCars : global::Thrift.Protocol.TBase
	{
		/// <summary>
		/// Can be null while still flagged present if null is assigned. In that case Write and
		/// ToString leave the field out.
		/// </summary>
		private List<PlayerCar> _items;
		private List<long> _removedItems;
		private long _version;
		[global::System.Serializable]
		public struct Isset {
			public bool items;
			public bool removedItems;
			public bool version;
		}

		public PlayerCars() {
		}

		public List<PlayerCar> Items
		{
			get
			{
				return _items;
			}
			set
			{
				__isset.items = true;
				this._items = value;
			}
		}

		public List<long> RemovedItems
		{
			get
			{
				return _removedItems;
			}
			set
			{
				__isset.removedItems = true;
				this._removedItems = value;
			}
		}

		public long Version
		{
			get
			{
				return _version;
			}
			set
			{
				__isset.version = true;
				this._version = value;
			}
		}


		public Isset __isset;

		/// <summary>
		/// Each list field starts from a new empty list, so a second occurrence of the same ID
		/// discards what the first one read instead of appending to it.
		/// </summary>
		public void Read (global::Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == global::Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == global::Thrift.Protocol.TType.List) {
							{
								Items = new List<PlayerCar>();
								// The count in the list header drives the loop, and exactly that
								// many PlayerCar structs are read before ReadListEnd. A count of 0
								// yields an empty list that is still flagged present.
								global::Thrift.Protocol.TList _list26 = iprot.ReadListBegin();
								for( int _i27 = 0; _i27 < _list26.Count; ++_i27)
								{
									PlayerCar _elem28 = new PlayerCar();
									_elem28 = new PlayerCar();
									_elem28.Read(iprot);
									Items.Add(_elem28);
								}
								iprot.ReadListEnd();
							}
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.List) {
							{
								RemovedItems = new List<long>();
								// Each element is read as an I64. As with Items, a zero-length
								// list still marks removedItems present, holding an empty list.
								global::Thrift.Protocol.TList _list29 = iprot.ReadListBegin();
								for( int _i30 = 0; _i30 < _list29.Count; ++_i30)
								{
									long _elem31 = 0;
									_elem31 = iprot.ReadI64();
									RemovedItems.Add(_elem31);
								}
								iprot.ReadListEnd();
							}
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == global::Thrift.Protocol.TType.I64) {
							Version = iprot.ReadI64();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// Each list is written with a header giving its element type (Struct for cars, I64 for
		/// removed items) and its count. Read depends on that count to know how many elements
		/// follow.
		/// </summary>
		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PlayerCars");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			if (Items != null && __isset.items) {
				field.Name = "items";
				field.Type = global::Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, Items.Count));
					foreach (PlayerCar _iter32 in Items)
					{
						_iter32.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (RemovedItems != null && __isset.removedItems) {
				field.Name = "removedItems";
				field.Type = global::Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				{
					// The count is taken from RemovedItems.Count at this moment, so the list must
					// not change while it is being written.
					oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.I64, RemovedItems.Count));
					foreach (long _iter33 in RemovedItems)
					{
						oprot.WriteI64(_iter33);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.version) {
				field.Name = "version";
				field.Type = global::Thrift.Protocol.TType.I64;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Version);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists are compared with TCollections.Equals, which walks their contents element by
		/// element. Two separately read instances holding the same elements therefore compare
		/// equal, even though their list objects differ.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as PlayerCars;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return ((__isset.items == other.__isset.items) && ((!__isset.items) || (global::Thrift.Collections.TCollections.Equals(Items, other.Items))))
				&& ((__isset.removedItems == other.__isset.removedItems) && ((!__isset.removedItems) || (global::Thrift.Collections.TCollections.Equals(RemovedItems, other.RemovedItems))))
				&& ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))));
		}

		/// <summary>
		/// List hashes come from TCollections.GetHashCode, so they follow the contents in step with
		/// Equals. Version is folded in last; with nothing set the result is 0.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (__isset.items ? global::Thrift.Collections.TCollections.GetHashCode(Items) : 0);
				hashcode = (hashcode * 397) ^ (__isset.removedItems ? global::Thrift.Collections.TCollections.GetHashCode(RemovedItems) : 0);
				hashcode = (hashcode * 397) ^ (__isset.version ? Version.GetHashCode() : 0);
			}
			return hashcode;
		}

		/// <summary>
		/// Only present, non-null fields are printed. With nothing set, the output is
		/// "PlayerCars()".
		/// </summary>
		public override string ToString()
		{
			var __sb = new global::Thrift.Collections.TStringBuilder("PlayerCars(");
			bool __first = true;
			if (Items != null && __isset.items) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Items: ");
				__sb.Append(Items);
			}
			if (RemovedItems != null && __isset.removedItems) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RemovedItems: ");
				__sb.Append(RemovedItems);
			}
			if (__isset.version) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Version: ");
				__sb.Append(Version);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
