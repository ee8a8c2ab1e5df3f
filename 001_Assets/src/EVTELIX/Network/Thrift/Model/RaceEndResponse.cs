/*
 * Carries a reply to a race end and converts it to and from the Thrift wire format. It uses the
 * same presence-flag scheme as the request: setters raise flags in __isset, Read assigns through
 * those setters as fields arrive, and Write, Equals, GetHashCode and ToString all consult the
 * flags. Apart from the Error code, each field is a nested struct that encodes itself through its
 * own Read and Write.
 */
namespace EVTELIX.Network.Thrift.Model
{
	[System.Serializable]
	public class RaceEndResponse : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
	{
		/// <summary>
		/// Error is the only scalar field; it travels as a 32-bit integer and is held in memory as
		/// the ResponseError enum.
		/// </summary>
		private ResponseError _error;
		private RaceAwards _awards;
		private Profile _profile;
		private ChallengeEventSyncDetails _syncDetails;
		private PlayerCars _playerCars;
		private PlayerCarModifications _playerCarModifications;
		
		public RaceEndResponse()
		{
		}
		
		public ResponseError Error
		{
			get {
				return _error;
			}
			// Assigning any property raises its flag, even null for the struct-typed ones; Write
			// and ToString still omit a null struct.
			set {
				__isset.error = true;
				this._error = value;
			}
		}
		
		public RaceAwards Awards
		{
			get {
				return _awards;
			}
			set {
				__isset.awards = true;
				this._awards = value;
			}
		}
		
		public Profile Profile
		{
			get {
				return _profile;
			}
			set {
				__isset.profile = true;
				this._profile = value;
			}
		}
		
		public ChallengeEventSyncDetails SyncDetails
		{
			get {
				return _syncDetails;
			}
			set {
				__isset.syncDetails = true;
				this._syncDetails = value;
			}
		}
		
		public PlayerCars PlayerCars
		{
			get {
				return _playerCars;
			}
			set {
				__isset.playerCars = true;
				this._playerCars = value;
			}
		}
		
		public PlayerCarModifications PlayerCarModifications
		{
			get {
				return _playerCarModifications;
			}
			set {
				__isset.playerCarModifications = true;
				this._playerCarModifications = value;
			}
		}
		
		
		/// <summary>
		/// Each flag records whether its property was assigned or decoded, independent of the value
		/// stored.
		/// </summary>
		public Isset __isset;
		[System.Serializable]
		public struct Isset {
			public bool error;
			public bool awards;
			public bool profile;
			public bool syncDetails;
			public bool playerCars;
			public bool playerCarModifications;
		}
		
		/// <summary>
		/// Loops over field headers until Stop, assigning matching IDs and skipping mismatched or
		/// unknown ones so the stream stays aligned; fields absent from the stream keep their
		/// earlier state.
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
							// The integer is cast straight to ResponseError; C# allows enum values
							// with no named member, so an unrecognized code still lands in Error
							// and is flagged as set instead of being rejected.
							Error = (ResponseError)iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							// Each struct field gets a new instance that reads its own nested
							// fields up to its own stop marker before this loop continues with the
							// next header.
							Awards = new RaceAwards();
							Awards.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							Profile = new Profile();
							Profile.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							SyncDetails = new ChallengeEventSyncDetails();
							SyncDetails.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							PlayerCars = new PlayerCars();
							PlayerCars.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							PlayerCarModifications = new PlayerCarModifications();
							PlayerCarModifications.Read(iprot);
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
		/// Writes flagged fields in ID order 1 to 6, then the stop marker that ends a reader's
		/// loop.
		/// </summary>
		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RaceEndResponse");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			if (__isset.error) {
				field.Name = "error";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The enum is cast back to its underlying integer so the value matches the I32
				// type that Read expects for field 1.
				oprot.WriteI32((int)Error);
				oprot.WriteFieldEnd();
			}
			// Struct fields are written only when they are both flagged and non-null.
			if (Awards != null && __isset.awards) {
				field.Name = "awards";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Awards.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Profile != null && __isset.profile) {
				field.Name = "profile";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				Profile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (SyncDetails != null && __isset.syncDetails) {
				field.Name = "syncDetails";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				SyncDetails.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (PlayerCars != null && __isset.playerCars) {
				field.Name = "playerCars";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				PlayerCars.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (PlayerCarModifications != null && __isset.playerCarModifications) {
				field.Name = "playerCarModifications";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				PlayerCarModifications.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}
		
		/// <summary>
		/// Equal when all six flags match and every field set on both sides compares equal; Error
		/// is compared by enum value and the structs through their own Equals, while values behind
		/// unset flags are ignored.
		/// </summary>
		public override bool Equals(object that) {
			var other = that as RaceEndResponse;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return ((__isset.error == other.__isset.error) && ((!__isset.error) || (global::System.Object.Equals(Error, other.Error))))
				&& ((__isset.awards == other.__isset.awards) && ((!__isset.awards) || (global::System.Object.Equals(Awards, other.Awards))))
				&& ((__isset.profile == other.__isset.profile) && ((!__isset.profile) || (global::System.Object.Equals(Profile, other.Profile))))
				&& ((__isset.syncDetails == other.__isset.syncDetails) && ((!__isset.syncDetails) || (global::System.Object.Equals(SyncDetails, other.SyncDetails))))
				&& ((__isset.playerCars == other.__isset.playerCars) && ((!__isset.playerCars) || (global::System.Object.Equals(PlayerCars, other.PlayerCars))))
				&& ((__isset.playerCarModifications == other.__isset.playerCarModifications) && ((!__isset.playerCarModifications) || (global::System.Object.Equals(PlayerCarModifications, other.PlayerCarModifications))));
		}
		
		/// <summary>
		/// Uses the same 397 multiply-and-XOR fold as the request, with 0 for each unset field: if
		/// only Error is set and its hash is h, the first step gives h, the second h × 397, and so
		/// on, wrapping under unchecked.
		/// </summary>
		public override int GetHashCode() {
			unchecked {
				int hashcode = 0;
				hashcode = (hashcode * 397) ^ (__isset.error ? Error.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.awards ? Awards.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.profile ? Profile.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.syncDetails ? SyncDetails.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.playerCars ? PlayerCars.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.playerCarModifications ? PlayerCarModifications.GetHashCode() : 0);
				return hashcode;
			}
		}

		/// <summary>
		/// Builds RaceEndResponse( followed by the present fields separated by comma and space; the
		/// Error enum is appended directly and each struct through its own ToString, so with
		/// nothing set the result is RaceEndResponse().
		/// </summary>
		public override string ToString() {
			var __sb = new global::Thrift.Collections.TStringBuilder("RaceEndResponse(");
			bool __first = true;
			if (__isset.error) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Error: ");
				__sb.Append(Error);
			}
			if (Awards != null && __isset.awards) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Awards: ");
				__sb.Append(Awards== null ? "<null>" : Awards.ToString());
			}
			if (Profile != null && __isset.profile) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Profile: ");
				__sb.Append(Profile== null ? "<null>" : Profile.ToString());
			}
			if (SyncDetails != null && __isset.syncDetails) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("SyncDetails: ");
				__sb.Append(SyncDetails== null ? "<null>" : SyncDetails.ToString());
			}
			if (PlayerCars != null && __isset.playerCars) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerCars: ");
				__sb.Append(PlayerCars== null ? "<null>" : PlayerCars.ToString());
			}
			if (PlayerCarModifications != null && __isset.playerCarModifications) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerCarModifications: ");
				__sb.Append(PlayerCarModifications== null ? "<null>" : PlayerCarModifications.ToString());
			}
			__sb.Append(")");
			return __sb.ToString();
		}
	}
}
