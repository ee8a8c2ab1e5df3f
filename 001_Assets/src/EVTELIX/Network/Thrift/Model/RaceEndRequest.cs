/*
 * Holds the values a client sends when a race ends and converts them to and from the Thrift wire
 * format. Each property setter stores its value and raises a matching flag in __isset, and those
 * flags decide which fields Write emits, which ones Equals compares, which ones feed GetHashCode
 * and which appear in ToString. Read walks the incoming field stream by numeric ID and assigns
 * through the same setters, so a decoded instance has flags raised exactly for the fields that
 * arrived with the expected wire type. The nested RaceDetails and RaceCache structs encode
 * themselves through their own Read and Write.
 */
namespace EVTELIX.Network.Thrift.Model
{
	[System.Serializable]
	public class RaceEndRequest : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
	{
		/// <summary>
		/// Backing fields start at their type defaults (0, false, null); in the code shown they are
		/// assigned only through the properties, which keeps each one in step with its __isset
		/// flag.
		/// </summary>
		private int _eventId;
		private long _playerCarId;
		private RaceDetails _raceDetails;
		private int _profileVersion;
		private int _challengeEventSyncVersion;
		private bool _cheatWin;
		private int _opponentRaceTime;
		private bool _ignoreRaceVerification;
		private bool _engineBlown;
		private long _playerCarVersion;
		private RaceCache _raceCache;
		
		/// <summary>
		/// Leaves every flag false, so a fresh instance writes an empty struct containing only the
		/// stop marker until properties are assigned.
		/// </summary>
		public RaceEndRequest()
		{
		}
		
		public int EventId
		{
			get {
				return _eventId;
			}
			// Assigning any value, including 0, marks the field present; the property cannot lower
			// the flag again, only a direct write to __isset.eventId can.
			set {
				__isset.eventId = true;
				this._eventId = value;
			}
		}
		
		public long PlayerCarId
		{
			get {
				return _playerCarId;
			}
			set {
				__isset.playerCarId = true;
				this._playerCarId = value;
			}
		}
		
		public RaceDetails RaceDetails
		{
			get {
				return _raceDetails;
			}
			// A null assignment still raises the flag; Write and ToString then leave the field out
			// because they also test for null, while Equals still counts it as set.
			set {
				__isset.raceDetails = true;
				this._raceDetails = value;
			}
		}
		
		public int ProfileVersion
		{
			get {
				return _profileVersion;
			}
			set {
				__isset.profileVersion = true;
				this._profileVersion = value;
			}
		}
		
		public int ChallengeEventSyncVersion
		{
			get {
				return _challengeEventSyncVersion;
			}
			set {
				__isset.challengeEventSyncVersion = true;
				this._challengeEventSyncVersion = value;
			}
		}
		
		public bool CheatWin
		{
			get {
				return _cheatWin;
			}
			set {
				__isset.cheatWin = true;
				this._cheatWin = value;
			}
		}
		
		public int OpponentRaceTime
		{
			get {
				return _opponentRaceTime;
			}
			set {
				__isset.opponentRaceTime = true;
				this._opponentRaceTime = value;
			}
		}
		
		public bool IgnoreRaceVerification
		{
			get {
				return _ignoreRaceVerification;
			}
			set {
				__isset.ignoreRaceVerification = true;
				this._ignoreRaceVerification = value;
			}
		}
		
		public bool EngineBlown
		{
			get {
				return _engineBlown;
			}
			set {
				__isset.engineBlown = true;
				this._engineBlown = value;
			}
		}
		
		public long PlayerCarVersion
		{
			get {
				return _playerCarVersion;
			}
			set {
				__isset.playerCarVersion = true;
				this._playerCarVersion = value;
			}
		}
		
		public RaceCache RaceCache
		{
			get {
				return _raceCache;
			}
			set {
				__isset.raceCache = true;
				this._raceCache = value;
			}
		}
		
		
		/// <summary>
		/// Public and mutable, so callers can raise or clear presence flags directly; doing so
		/// changes what gets serialized and compared without touching the stored values.
		/// </summary>
		public Isset __isset;
		[System.Serializable]
		public struct Isset {
			public bool eventId;
			public bool playerCarId;
			public bool raceDetails;
			public bool profileVersion;
			public bool challengeEventSyncVersion;
			public bool cheatWin;
			public bool opponentRaceTime;
			public bool ignoreRaceVerification;
			public bool engineBlown;
			public bool playerCarVersion;
			public bool raceCache;
		}
		
		/// <summary>
		/// Decodes fields until the stop marker, matching each on its numeric ID and wire type.
		/// Fields absent from the stream keep whatever value and flag this instance already had, so
		/// reading into a reused object merges into it rather than replacing it.
		/// </summary>
		public void Read (global::Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				// A header with type Stop ends the struct, so the stream must contain the
				// terminator that Write emits with WriteFieldStop.
				global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == global::Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						// The type check guards against a peer that uses the same ID with another
						// type: field 1 arriving as I64, for example, is skipped and EventId stays
						// unset instead of being misread.
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							EventId = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == global::Thrift.Protocol.TType.I64) {
							PlayerCarId = iprot.ReadI64();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							// A new RaceDetails is created before reading, so any nested object
							// held earlier is replaced, not merged.
							RaceDetails = new RaceDetails();
							RaceDetails.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							ProfileVersion = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							ChallengeEventSyncVersion = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 6:
						if (field.Type == global::Thrift.Protocol.TType.Bool) {
							CheatWin = iprot.ReadBool();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 7:
						if (field.Type == global::Thrift.Protocol.TType.I32) {
							OpponentRaceTime = iprot.ReadI32();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 8:
						if (field.Type == global::Thrift.Protocol.TType.Bool) {
							IgnoreRaceVerification = iprot.ReadBool();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 9:
						if (field.Type == global::Thrift.Protocol.TType.Bool) {
							EngineBlown = iprot.ReadBool();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 10:
						if (field.Type == global::Thrift.Protocol.TType.I64) {
							PlayerCarVersion = iprot.ReadI64();
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 11:
						if (field.Type == global::Thrift.Protocol.TType.Struct) {
							RaceCache = new RaceCache();
							RaceCache.Read(iprot);
						} else { 
							global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					// Unknown IDs, such as fields from a newer schema, are consumed and dropped so
					// the reader stays aligned on the next header.
					default: 
						global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				// Runs after every field, skipped ones included, to keep the protocol's framing
				// balanced.
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}
		
		/// <summary>
		/// Emits only flagged fields, in ascending ID order, reusing one TField header and
		/// overwriting its name, type and ID before each write.
		/// </summary>
		public void Write(global::Thrift.Protocol.TProtocol oprot) {
			global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RaceEndRequest");
			oprot.WriteStructBegin(struc);
			global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
			if (__isset.eventId) {
				field.Name = "eventId";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(EventId);
				oprot.WriteFieldEnd();
			}
			if (__isset.playerCarId) {
				field.Name = "playerCarId";
				field.Type = global::Thrift.Protocol.TType.I64;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(PlayerCarId);
				oprot.WriteFieldEnd();
			}
			// Struct fields need both the flag and a non-null value; a flagged but null
			// RaceDetails is left out of the output.
			if (RaceDetails != null && __isset.raceDetails) {
				field.Name = "raceDetails";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				RaceDetails.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (__isset.profileVersion) {
				field.Name = "profileVersion";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ProfileVersion);
				oprot.WriteFieldEnd();
			}
			if (__isset.challengeEventSyncVersion) {
				field.Name = "challengeEventSyncVersion";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ChallengeEventSyncVersion);
				oprot.WriteFieldEnd();
			}
			if (__isset.cheatWin) {
				field.Name = "cheatWin";
				field.Type = global::Thrift.Protocol.TType.Bool;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(CheatWin);
				oprot.WriteFieldEnd();
			}
			if (__isset.opponentRaceTime) {
				field.Name = "opponentRaceTime";
				field.Type = global::Thrift.Protocol.TType.I32;
				field.ID = 7;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(OpponentRaceTime);
				oprot.WriteFieldEnd();
			}
			if (__isset.ignoreRaceVerification) {
				field.Name = "ignoreRaceVerification";
				field.Type = global::Thrift.Protocol.TType.Bool;
				field.ID = 8;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IgnoreRaceVerification);
				oprot.WriteFieldEnd();
			}
			if (__isset.engineBlown) {
				field.Name = "engineBlown";
				field.Type = global::Thrift.Protocol.TType.Bool;
				field.ID = 9;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(EngineBlown);
				oprot.WriteFieldEnd();
			}
			if (__isset.playerCarVersion) {
				field.Name = "playerCarVersion";
				field.Type = global::Thrift.Protocol.TType.I64;
				field.ID = 10;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(PlayerCarVersion);
				oprot.WriteFieldEnd();
			}
			if (RaceCache != null && __isset.raceCache) {
				field.Name = "raceCache";
				field.Type = global::Thrift.Protocol.TType.Struct;
				field.ID = 11;
				oprot.WriteFieldBegin(field);
				RaceCache.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// The stop marker is what ends the loop in Read; without it a reader would go on
			// treating the following bytes as field headers.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}
		
		/// <summary>
		/// Two requests are equal when every field has the same presence flag and each field set on
		/// both holds equal values; values behind unset flags are ignored. A request with EventId
		/// set to 0 and one where EventId was never set therefore differ, although both return 0.
		/// Nested structs are compared through their own Equals.
		/// </summary>
		public override bool Equals(object that) {
			var other = that as RaceEndRequest;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return ((__isset.eventId == other.__isset.eventId) && ((!__isset.eventId) || (global::System.Object.Equals(EventId, other.EventId))))
				&& ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (global::System.Object.Equals(PlayerCarId, other.PlayerCarId))))
				&& ((__isset.raceDetails == other.__isset.raceDetails) && ((!__isset.raceDetails) || (global::System.Object.Equals(RaceDetails, other.RaceDetails))))
				&& ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (global::System.Object.Equals(ProfileVersion, other.ProfileVersion))))
				&& ((__isset.challengeEventSyncVersion == other.__isset.challengeEventSyncVersion) && ((!__isset.challengeEventSyncVersion) || (global::System.Object.Equals(ChallengeEventSyncVersion, other.ChallengeEventSyncVersion))))
				&& ((__isset.cheatWin == other.__isset.cheatWin) && ((!__isset.cheatWin) || (global::System.Object.Equals(CheatWin, other.CheatWin))))
				&& ((__isset.opponentRaceTime == other.__isset.opponentRaceTime) && ((!__isset.opponentRaceTime) || (global::System.Object.Equals(OpponentRaceTime, other.OpponentRaceTime))))
				&& ((__isset.ignoreRaceVerification == other.__isset.ignoreRaceVerification) && ((!__isset.ignoreRaceVerification) || (global::System.Object.Equals(IgnoreRaceVerification, other.IgnoreRaceVerification))))
				&& ((__isset.engineBlown == other.__isset.engineBlown) && ((!__isset.engineBlown) || (global::System.Object.Equals(EngineBlown, other.EngineBlown))))
				&& ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (global::System.Object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
				&& ((__isset.raceCache == other.__isset.raceCache) && ((!__isset.raceCache) || (global::System.Object.Equals(RaceCache, other.RaceCache))));
		}
		
		/// <summary>
		/// Folds the fields into a running value by multiplying by 397 and XOR-ing each field's
		/// hash, or 0 when unset; unchecked lets the multiply wrap. With only EventId set to 5, the
		/// first step gives (0 × 397) XOR 5 = 5 and the next, unset, field gives 5 × 397 = 1985,
		/// continuing through all eleven fields. Unset fields contribute 0, in line with Equals
		/// ignoring them.
		/// </summary>
		public override int GetHashCode() {
			unchecked {
				int hashcode = 0;
				hashcode = (hashcode * 397) ^ (__isset.eventId ? EventId.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.playerCarId ? PlayerCarId.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.raceDetails ? RaceDetails.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.profileVersion ? ProfileVersion.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.challengeEventSyncVersion ? ChallengeEventSyncVersion.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.cheatWin ? CheatWin.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.opponentRaceTime ? OpponentRaceTime.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.ignoreRaceVerification ? IgnoreRaceVerification.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.engineBlown ? EngineBlown.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.playerCarVersion ? PlayerCarVersion.GetHashCode() : 0);
				hashcode = (hashcode * 397) ^ (__isset.raceCache ? RaceCache.GetHashCode() : 0);
				return hashcode;
			}
		}

		/// <summary>
		/// Lists present fields as Name: value pairs, with __first suppressing the separator before
		/// the first one. With EventId 7 and OpponentRaceTime 120 set, the result is
		/// RaceEndRequest(EventId: 7, OpponentRaceTime: 120); with nothing set it is
		/// RaceEndRequest().
		/// </summary>
		public override string ToString() {
			var __sb = new global::Thrift.Collections.TStringBuilder("RaceEndRequest(");
			bool __first = true;
			if (__isset.eventId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("EventId: ");
				__sb.Append(EventId);
			}
			if (__isset.playerCarId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerCarId: ");
				__sb.Append(PlayerCarId);
			}
			if (RaceDetails != null && __isset.raceDetails) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RaceDetails: ");
				__sb.Append(RaceDetails== null ? "<null>" : RaceDetails.ToString());
			}
			if (__isset.profileVersion) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ProfileVersion: ");
				__sb.Append(ProfileVersion);
			}
			if (__isset.challengeEventSyncVersion) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ChallengeEventSyncVersion: ");
				__sb.Append(ChallengeEventSyncVersion);
			}
			if (__isset.cheatWin) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("CheatWin: ");
				__sb.Append(CheatWin);
			}
			if (__isset.opponentRaceTime) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("OpponentRaceTime: ");
				__sb.Append(OpponentRaceTime);
			}
			if (__isset.ignoreRaceVerification) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("IgnoreRaceVerification: ");
				__sb.Append(IgnoreRaceVerification);
			}
			if (__isset.engineBlown) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("EngineBlown: ");
				__sb.Append(EngineBlown);
			}
			if (__isset.playerCarVersion) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PlayerCarVersion: ");
				__sb.Append(PlayerCarVersion);
			}
			if (RaceCache != null && __isset.raceCache) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RaceCache: ");
				__sb.Append(RaceCache== null ? "<null>" : RaceCache.ToString());
			}
			__sb.Append(")");
			return __sb.ToString();
		}
	}
}
