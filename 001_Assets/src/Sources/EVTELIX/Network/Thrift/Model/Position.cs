/*
 * Carries three coordinates, each as an opaque byte array sent as a Thrift binary field. The byte
 * layout of a coordinate is therefore fixed by whoever fills the arrays, not by this struct.
 * Setters raise __isset flags, Read fills X, Y and Z from fields 1 to 3, and Write sends back only
 * the flagged, non-null arrays in that order.
 */
namespace EVTELIX.Network.Thrift.Model
{
	[global::System.Serializable]
	public class Position : global::Thrift.Protocol.TBase
	{
		/// <summary>
		/// The arrays are stored as given, without copying. Later changes to a caller's array alter
		/// what Write sends.
		/// </summary>
		private byte[] _x;
		private byte[] _y;
		private byte[] _z;
		[global::System.Serializable]
		public struct Isset {
			public bool x;
			public bool y;
			public bool z;
		}

		public Position() {
		}

		public byte[] X
		{
			get
			{
				return _x;
			}
			set
			{
				__isset.x = true;
				this._x = value;
			}
		}

		public byte[] Y
		{
			get
			{
				return _y;
			}
			set
			{
				__isset.y = true;
				this._y = value;
			}
		}

		public byte[] Z
		{
			get
			{
				return _z;
			}
			set
			{
				__isset.z = true;
				this._z = value;
			}
		}


		public Isset __isset;

		/// <summary>
		/// Binary fields arrive with wire type String, the Thrift type shared by strings and
		/// binaries. Any other type on IDs 1 to 3 is skipped and leaves that coordinate unchanged.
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
						if (field.Type == global::Thrift.Protocol.TType.String) {
							X = iprot.ReadBinary();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.String) {
							Y = iprot.ReadBinary();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == global::Thrift.Protocol.TType.String) {
							Z = iprot.ReadBinary();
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

		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Position");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			// A flagged null array is left out of the output entirely. After a round trip through
			// Read, its flag therefore reads false.
			if (X != null && __isset.x) {
				field.Name = "x";
				field.Type = global::Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteBinary(X);
				oprot.WriteFieldEnd();
			}
			if (Y != null && __isset.y) {
				field.Name = "y";
				field.Type = global::Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteBinary(Y);
				oprot.WriteFieldEnd();
			}
			if (Z != null && __isset.z) {
				field.Name = "z";
				field.Type = global::Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBinary(Z);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// For each axis, presence must match before the values are compared. An axis set on one
		/// side only makes the two instances unequal.
		/// </summary>
		public override bool Equals(object that)
		{
			var other = that as Position;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return ((__isset.x == other.__isset.x) && ((!__isset.x) || (System.Object.Equals(X, other.X))))
				&& ((__isset.y == other.__isset.y) && ((!__isset.y) || (System.Object.Equals(Y, other.Y))))
				&& ((__isset.z == other.__isset.z) && ((!__isset.z) || (System.Object.Equals(Z, other.Z))));
		}

		/// <summary>
		/// Unset axes contribute 0, so an instance with no axis set hashes to 0. Each set axis is
		/// folded in with the same multiply-by-397 and XOR step.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (__isset.x ? X.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.y ? Y.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.z ? Z.GetHashCode() : 0);
			}
			return hashcode;
		}

		/// <summary>
		/// Each present, non-null axis is appended as "X: ", "Y: " or "Z: " followed by the array,
		/// with entries joined by ", ". With no axis set, the output is "Position()".
		/// </summary>
		public override string ToString()
		{
			var __sb = new global::Thrift.Collections.TStringBuilder("Position(");
			bool __first = true;
			if (X != null && __isset.x) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("X: ");
				__sb.Append(X);
			}
			if (Y != null && __isset.y) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Y: ");
				__sb.Append(Y);
			}
			if (Z != null && __isset.z) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Z: ");
				__sb.Append(Z);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
