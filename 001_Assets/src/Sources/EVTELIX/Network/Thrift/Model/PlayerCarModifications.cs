/*
 * Holds one set of per-car counters and flags (a version number, race totals, a nested
 * PlayerCarRecords and an engine flag) and moves it through a Thrift protocol. Each property
 * setter raises the matching flag in __isset. Write, Equals, GetHashCode and ToString all consult
 * those flags, so a field counts as present only after it has been assigned or read. Read fills
 * the object field by field until the Stop marker and hands field 4 to PlayerCarRecords.Read for
 * the nested struct. Write emits only the flagged fields, in ID order, so a round trip keeps
 * absent fields absent.
 */
namespace EVTELIX.Network.Thrift.Model
{
	[global::System.Serializable]
	public class PlayerCarModifications : global::Thrift.Protocol.TBase
	{
		private long _version;
		private int _totalRaces;
		private int _wonRaces;
		private PlayerCarRecords _records;
		private bool _engineBlown;
		/// <summary>
		/// One presence flag per data field. A flag turns true on assignment through its property,
		/// even for a default value such as 0 or false, and nothing in this class ever sets one
		/// back to false.
		/// </summary>
		[global::System.Serializable]
		public struct Isset {
			public bool version;
			public bool totalRaces;
			public bool wonRaces;
			public bool records;
			public bool engineBlown;
		}

		public PlayerCarModifications() {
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

		public int TotalRaces
		{
			get
			{
				return _totalRaces;
			}
			set
			{
				__isset.totalRaces = true;
				this._totalRaces = value;
			}
		}

		public int WonRaces
		{
			get
			{
				return _wonRaces;
			}
			set
			{
				__isset.wonRaces = true;
				this._wonRaces = value;
			}
		}

		public PlayerCarRecords Records
		{
			get
			{
				return _records;
			}
			set
			{
				__isset.records = true;
				this._records = value;
			}
		}

		public bool EngineBlown
		{
			get
			{
				return _engineBlown;
			}
			set
			{
				__isset.engineBlown = true;
				this._engineBlown = value;
			}
		}


		/// <summary>
		/// Public, so callers can inspect or clear presence directly. Clearing a flag hides that
		/// field from Write, Equals, GetHashCode and ToString without touching the stored value.
		/// </summary>
		public Isset __isset;

		/// <summary>
		/// Reads fields in whatever order they arrive until a Stop field. A known ID whose wire
		/// type does not match the expected one is skipped rather than failing, and unknown IDs are
		/// skipped the same way. Fields absent from the stream keep their previous values and
		/// flags, so reading into a reused instance can mix old and new data.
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
						if (field.Type == global::Thrift.Protocol.TType.I64) {
							Version = iprot.ReadI64();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							TotalRaces = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							WonRaces = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							// A fresh PlayerCarRecords is made for each occurrence, so a repeated
							// field 4 replaces the earlier nested struct instead of merging into
							// it.
							Records = new PlayerCarRecords();
							Records.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == global::Thrift.Protocol.TType.Bool) {
							EngineBlown = iprot.ReadBool();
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
		/// One TField is reused for every field, with its name, type and ID rewritten before each
		/// WriteFieldBegin. The closing WriteFieldStop is what lets the loop in Read terminate.
		/// </summary>
		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PlayerCarModifications");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			if (__isset.version) {
				field.Name = "version";
				field.Type = global::Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Version);
				oprot.WriteFieldEnd();
			}
			if (__isset.totalRaces) {
				field.Name = "totalRaces";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TotalRaces);
				oprot.WriteFieldEnd();
			}
			if (__isset.wonRaces) {
				field.Name = "wonRaces";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(WonRaces);
				oprot.WriteFieldEnd();
			}
			// Records is written only when it is both flagged and non-null, because a null nested
			// struct has nothing to serialize.
			if (Records != null && __isset.records) {
				field.Name = "records";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				Records.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (__isset.engineBlown) {
				field.Name = "engineBlown";
				field.Type = global::Thrift.Protocol.TType.Bool;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(EngineBlown);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Two instances are equal when each field has the same presence flag and, where present,
		/// the same value. Unset fields are ignored, so a stale value behind a cleared flag does
		/// not affect the result.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as PlayerCarModifications;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
				&& ((__isset.totalRaces == other.__isset.totalRaces) && ((!__isset.totalRaces) || (System.Object.Equals(TotalRaces, other.TotalRaces))))
				&& ((__isset.wonRaces == other.__isset.wonRaces) && ((!__isset.wonRaces) || (System.Object.Equals(WonRaces, other.WonRaces))))
				&& ((__isset.records == other.__isset.records) && ((!__isset.records) || (System.Object.Equals(Records, other.Records))))
				&& ((__isset.engineBlown == other.__isset.engineBlown) && ((!__isset.engineBlown) || (System.Object.Equals(EngineBlown, other.EngineBlown))));
		}

		/// <summary>
		/// Folds the fields in declaration order with multiply-by-397 then XOR, inside unchecked so
		/// overflow wraps instead of throwing. Unset fields contribute 0, in line with Equals
		/// ignoring them.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (__isset.version ? Version.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.totalRaces ? TotalRaces.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.wonRaces ? WonRaces.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.records ? Records.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.engineBlown ? EngineBlown.GetHashCode() : 0);
			}
			return hashcode;
		}

		/// <summary>
		/// Lists only present fields, with __first keeping the ", " separator off the first entry.
		/// With only Version = 7 set, the result is "PlayerCarModifications(Version: 7)".
		/// </summary>
		public override string ToString()
		{
			var __sb = new global::Thrift.Collections.TStringBuilder("PlayerCarModifications(");
			bool __first = true;
			if (__isset.version) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Version: ");
				__sb.Append(Version);
			}
			if (__isset.totalRaces) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TotalRaces: ");
				__sb.Append(TotalRaces);
			}
			if (__isset.wonRaces) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("WonRaces: ");
				__sb.Append(WonRaces);
			}
			if ((Records != null) && __isset.records) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Records: ");
				__sb.Append(Records == null ? "<null>" : Records.ToString());
			}
			if (__isset.engineBlown) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("EngineBlown: ");
				__sb.Append(EngineBlown);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
