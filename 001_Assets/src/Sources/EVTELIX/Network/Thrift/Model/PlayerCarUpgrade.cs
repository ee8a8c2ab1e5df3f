/*
 * Carries a 16-bit schema value and a 32-bit point count as a Thrift struct with two optional
 * fields. Setters record presence in __isset, and the reading, writing, comparison and text
 * methods act only on present fields.
 */
namespace EVTELIX.Network.Thrift.Model
{
	[global::System.Serializable]
	public class PlayerCarUpgrade : global::Thrift.Protocol.TBase
	{
		/// <summary>
		/// Kept as a short because field 1 travels as a Thrift I16, and Read accepts it only with
		/// that wire type.
		/// </summary>
		private short _schema;
		private int _plusPoints;
		[global::System.Serializable]
		public struct Isset {
			public bool schema;
			public bool plusPoints;
		}

		public PlayerCarUpgrade() {
		}

		public short Schema
		{
			get
			{
				return _schema;
			}
			set
			{
				__isset.schema = true;
				this._schema = value;
			}
		}

		public int PlusPoints
		{
			get
			{
				return _plusPoints;
			}
			set
			{
				__isset.plusPoints = true;
				this._plusPoints = value;
			}
		}


		public Isset __isset;

		/// <summary>
		/// Unknown IDs and mistyped fields are passed over with TProtocolUtil.Skip, so a stream
		/// carrying extra fields still reads. Fields absent from the stream keep whatever this
		/// instance held before.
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
						if (field.Type == global::Thrift.Protocol.TType.I16) {
							Schema = iprot.ReadI16();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							PlusPoints = iprot.ReadI32();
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
		/// Fields go out in ID order and only when flagged. A default value that was set
		/// explicitly, for example PlusPoints = 0, is therefore still written.
		/// </summary>
		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PlayerCarUpgrade");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			if (__isset.schema) {
				field.Name = "schema";
				field.Type = global::Thrift.Protocol.TType.I16;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI16(Schema);
				oprot.WriteFieldEnd();
			}
			if (__isset.plusPoints) {
				field.Name = "plusPoints";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlusPoints);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as PlayerCarUpgrade;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// An instance with Schema set to 0 and one with Schema never set compare unequal,
			// because the flags are checked before the values.
			return ((__isset.schema == other.__isset.schema) && ((!__isset.schema) || (System.Object.Equals(Schema, other.Schema))))
				&& ((__isset.plusPoints == other.__isset.plusPoints) && ((!__isset.plusPoints) || (System.Object.Equals(PlusPoints, other.PlusPoints))));
		}

		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				// Unset fields add 0, so an instance with nothing set hashes to 0. The multiply by
				// 397 between steps makes each field's position matter.
				hashcode = (hashcode * 397) ^ (__isset.schema ? Schema.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.plusPoints ? PlusPoints.GetHashCode() : 0);
			}
			return hashcode;
		}

		/// <summary>
		/// With only PlusPoints = 3 set, the output is "PlayerCarUpgrade(PlusPoints: 3)". The
		/// __first flag keeps the separator off the first entry.
		/// </summary>
		public override string ToString()
		{
			var __sb = new global::Thrift.Collections.TStringBuilder("PlayerCarUpgrade(");
			bool __first = true;
			if (__isset.schema) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Schema: ");
				__sb.Append(Schema);
			}
			if (__isset.plusPoints) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlusPoints: ");
				__sb.Append(PlusPoints);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
