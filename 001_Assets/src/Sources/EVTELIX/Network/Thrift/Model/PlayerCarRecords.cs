/*
 * Carries two optional integers, a top speed and a best time, as a Thrift struct that
 * PlayerCarModifications embeds as its field 4. Setting either property marks it present in
 * __isset, and Read, Write, Equals, GetHashCode and ToString all follow those flags.
 */
namespace EVTELIX.Network.Thrift.Model
{
	[global::System.Serializable]
	public class PlayerCarRecords : global::Thrift.Protocol.TBase
	{
		private int _topSpeed;
		private int _bestTime;
		[global::System.Serializable]
		public struct Isset {
			public bool topSpeed;
			public bool bestTime;
		}

		public PlayerCarRecords() {
		}

		public int TopSpeed
		{
			get
			{
				return _topSpeed;
			}
			set
			{
				__isset.topSpeed = true;
				this._topSpeed = value;
			}
		}

		public int BestTime
		{
			get
			{
				return _bestTime;
			}
			set
			{
				__isset.bestTime = true;
				this._bestTime = value;
			}
		}


		public Isset __isset;

		/// <summary>
		/// Accepts fields 1 and 2 only with wire type I32. Anything else, including those IDs
		/// carrying another type, is skipped, and the loop ends at the Stop field.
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
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							TopSpeed = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							BestTime = iprot.ReadI32();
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
		/// When neither flag is set, only the Stop marker is written. Read turns that empty struct
		/// back into an instance with both flags false.
		/// </summary>
		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PlayerCarRecords");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			if (__isset.topSpeed) {
				field.Name = "topSpeed";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(TopSpeed);
				oprot.WriteFieldEnd();
			}
			if (__isset.bestTime) {
				field.Name = "bestTime";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(BestTime);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override bool Equals(object that)
		{
			var other = that as PlayerCarRecords;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			// A field explicitly set to 0 differs from one never set, because the presence flags
			// must match before any values are compared.
			return ((__isset.topSpeed == other.__isset.topSpeed) && ((!__isset.topSpeed) || (System.Object.Equals(TopSpeed, other.TopSpeed))))
				&& ((__isset.bestTime == other.__isset.bestTime) && ((!__isset.bestTime) || (System.Object.Equals(BestTime, other.BestTime))));
		}

		/// <summary>
		/// Worked example with TopSpeed 2 and BestTime 5, both set: the first step gives 0*397 ^ 2
		/// = 2, and the second gives 2*397 ^ 5 = 794 ^ 5 = 799, since an int hashes to its own
		/// value. With neither set the result stays 0.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ (__isset.topSpeed ? TopSpeed.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.bestTime ? BestTime.GetHashCode() : 0);
			}
			return hashcode;
		}

		/// <summary>
		/// Present fields are printed in ID order. With only BestTime = 40 set, the output is
		/// "PlayerCarRecords(BestTime: 40)".
		/// </summary>
		public override string ToString()
		{
			var __sb = new global::Thrift.Collections.TStringBuilder("PlayerCarRecords(");
			bool __first = true;
			if (__isset.topSpeed) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("TopSpeed: ");
				__sb.Append(TopSpeed);
			}
			if (__isset.bestTime) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("BestTime: ");
				__sb.Append(BestTime);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
