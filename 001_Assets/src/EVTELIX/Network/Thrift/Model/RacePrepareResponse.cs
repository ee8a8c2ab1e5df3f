/*
 * Carries the server's reply to a race-prepare call and converts it to and from Thrift fields 1 to
 * 8. The reply can hold an error code, a restriction error, sync details, two leaderboard entries,
 * a profile, a funds amount and a race cache. As in the request types, each property setter raises
 * an __isset flag, and the other members consult those flags. Reference-typed fields add a second
 * condition: Write and ToString also require the value to be non-null. Read builds each nested
 * struct as a new object and hands the protocol to that object's own Read.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;
namespace EVTELIX.Network.Thrift.Model
{
    [Serializable]
    public class RacePrepareResponse : TBase
    {
        /// <summary>
        /// All fields are optional, with no rule in this class that one must be present. The
        /// reference fields stay null and FinalFundsAwardOnWin stays 0 until they are assigned.
        /// </summary>
        private ResponseError _error;
        private ChallengeEventSyncDetails _syncDetails;
        private RestrictionError _eventRestrictionCheckError;
        private LeaderboardEntry _playerLeaderboardEntry;
        private LeaderboardEntry _opponentLeaderboardEntry;
        private Profile _profile;
        /// <summary>
        /// Of these fields, only this one and Error are value types. Their presence is known only
        /// through __isset, because they can never be null.
        /// </summary>
        private int _finalFundsAwardOnWin;
        private RaceCache _raceCache;

        /// <summary>
        /// Holds one flag per field, in the same order as the field IDs 1 to 8.
        /// </summary>
        [Serializable]
        public struct Isset
        {
            public bool error;
            public bool syncDetails;
            public bool eventRestrictionCheckError;
            public bool playerLeaderboardEntry;
            public bool opponentLeaderboardEntry;
            public bool profile;
            public bool finalFundsAwardOnWin;
            public bool raceCache;
        }

        public ResponseError Error
        {
            get
            {
                return _error;
            }
            set
            {
                // Assigning null to a reference property also raises its flag. Write and ToString
                // still leave such a field out, but Equals counts it as set.
                __isset.error = true;
                this._error = value;
            }
        }

        public ChallengeEventSyncDetails SyncDetails
        {
            get
            {
                return _syncDetails;
            }
            set
            {
                __isset.syncDetails = true;
                this._syncDetails = value;
            }
        }

        public RestrictionError EventRestrictionCheckError
        {
            get
            {
                return _eventRestrictionCheckError;
            }
            set
            {
                __isset.eventRestrictionCheckError = true;
                this._eventRestrictionCheckError = value;
            }
        }

        public LeaderboardEntry PlayerLeaderboardEntry
        {
            get
            {
                return _playerLeaderboardEntry;
            }
            set
            {
                __isset.playerLeaderboardEntry = true;
                this._playerLeaderboardEntry = value;
            }
        }

        public LeaderboardEntry OpponentLeaderboardEntry
        {
            get
            {
                return _opponentLeaderboardEntry;
            }
            set
            {
                __isset.opponentLeaderboardEntry = true;
                this._opponentLeaderboardEntry = value;
            }
        }

        public Profile Profile
        {
            get
            {
                return _profile;
            }
            set
            {
                __isset.profile = true;
                this._profile = value;
            }
        }

        public int FinalFundsAwardOnWin
        {
            get
            {
                return _finalFundsAwardOnWin;
            }
            set
            {
                __isset.finalFundsAwardOnWin = true;
                this._finalFundsAwardOnWin = value;
            }
        }

        public RaceCache RaceCache
        {
            get
            {
                return _raceCache;
            }
            set
            {
                __isset.raceCache = true;
                this._raceCache = value;
            }
        }


        /// <summary>
        /// Callers can change this public struct directly. Clearing a flag here hides the field
        /// from Write, Equals, GetHashCode and ToString without touching the stored value.
        /// </summary>
        public Isset __isset;

        /// <summary>
        /// Decodes fields until Stop. A known ID with the expected wire type is read into its
        /// property, and anything else is skipped. Fields that are absent keep their previous value
        /// and flag on a reused instance.
        /// </summary>
        public void Read (TProtocol iprot)
        {
            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop) {
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        if (field.Type == TType.I32) {
                            // The wire int is cast to ResponseError with no range check, so a
                            // number that has no named member is kept as that number.
                            Error = (ResponseError)iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == TType.Struct) {
                            // Each nested struct gets a fresh object, which replaces any earlier
                            // reference. Its Read consumes the nested struct up to that struct's
                            // own Stop, which leaves the outer loop at the next outer field.
                            SyncDetails = new ChallengeEventSyncDetails();
                            SyncDetails.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == TType.Struct) {
                            EventRestrictionCheckError = new RestrictionError();
                            EventRestrictionCheckError.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == TType.Struct) {
                            PlayerLeaderboardEntry = new LeaderboardEntry();
                            PlayerLeaderboardEntry.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == TType.Struct) {
                            OpponentLeaderboardEntry = new LeaderboardEntry();
                            OpponentLeaderboardEntry.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == TType.Struct) {
                            Profile = new Profile();
                            Profile.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == TType.I32) {
                            FinalFundsAwardOnWin = iprot.ReadI32();
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 8:
                        if (field.Type == TType.Struct) {
                            RaceCache = new RaceCache();
                            RaceCache.Read(iprot);
                        } else { 
                            TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // Unknown IDs are skipped whole, including any nested struct or list,
                    // according to their declared wire type.
                    default: 
                        TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// Fields are emitted in ID order and all share one reused TField. Value fields need only
        /// their flag. Reference fields need their flag and a non-null value, so Profile = null
        /// sets the flag yet writes no field 6.
        /// </summary>
        public void Write(TProtocol oprot) {
            TStruct struc = new TStruct("RacePrepareResponse");
            oprot.WriteStructBegin(struc);
            TField field = new TField();
            if (__isset.error) {
                field.Name = "error";
                field.Type = TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                // The enum goes out as its underlying int, which mirrors the cast in Read.
                oprot.WriteI32((int)Error);
                oprot.WriteFieldEnd();
            }
            // Nested structs serialize themselves, including their own Stop marker, between this
            // field's begin and end calls.
            if (SyncDetails != null && __isset.syncDetails) {
                field.Name = "syncDetails";
                field.Type = TType.Struct;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                SyncDetails.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (EventRestrictionCheckError != null && __isset.eventRestrictionCheckError) {
                field.Name = "eventRestrictionCheckError";
                field.Type = TType.Struct;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                EventRestrictionCheckError.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (PlayerLeaderboardEntry != null && __isset.playerLeaderboardEntry) {
                field.Name = "playerLeaderboardEntry";
                field.Type = TType.Struct;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                PlayerLeaderboardEntry.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (OpponentLeaderboardEntry != null && __isset.opponentLeaderboardEntry) {
                field.Name = "opponentLeaderboardEntry";
                field.Type = TType.Struct;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                OpponentLeaderboardEntry.Write(oprot);
                oprot.WriteFieldEnd();
            }
            if (Profile != null && __isset.profile) {
                field.Name = "profile";
                field.Type = TType.Struct;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                Profile.Write(oprot);
                oprot.WriteFieldEnd();
            }
            // This field is written whenever it is flagged, including an amount of 0.
            if (__isset.finalFundsAwardOnWin) {
                field.Name = "finalFundsAwardOnWin";
                field.Type = TType.I32;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32(FinalFundsAwardOnWin);
                oprot.WriteFieldEnd();
            }
            if (RaceCache != null && __isset.raceCache) {
                field.Name = "raceCache";
                field.Type = TType.Struct;
                field.ID = 8;
                oprot.WriteFieldBegin(field);
                RaceCache.Write(oprot);
                oprot.WriteFieldEnd();
            }
            // Without this marker the receiver's Read loop would keep looking for more fields.
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Compares flags first, then values for flagged fields only. System.Object.Equals treats
        /// two nulls as equal and otherwise calls the nested type's own Equals. Two responses that
        /// both hold a flagged null Profile therefore match, even though neither would write field
        /// 6.
        /// </summary>
        public override bool Equals(object that) {
            var other = that as RacePrepareResponse;
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return ((__isset.error == other.__isset.error) && ((!__isset.error) || (System.Object.Equals(Error, other.Error))))
                && ((__isset.syncDetails == other.__isset.syncDetails) && ((!__isset.syncDetails) || (System.Object.Equals(SyncDetails, other.SyncDetails))))
                && ((__isset.eventRestrictionCheckError == other.__isset.eventRestrictionCheckError) && ((!__isset.eventRestrictionCheckError) || (System.Object.Equals(EventRestrictionCheckError, other.EventRestrictionCheckError))))
                && ((__isset.playerLeaderboardEntry == other.__isset.playerLeaderboardEntry) && ((!__isset.playerLeaderboardEntry) || (System.Object.Equals(PlayerLeaderboardEntry, other.PlayerLeaderboardEntry))))
                && ((__isset.opponentLeaderboardEntry == other.__isset.opponentLeaderboardEntry) && ((!__isset.opponentLeaderboardEntry) || (System.Object.Equals(OpponentLeaderboardEntry, other.OpponentLeaderboardEntry))))
                && ((__isset.profile == other.__isset.profile) && ((!__isset.profile) || (System.Object.Equals(Profile, other.Profile))))
                && ((__isset.finalFundsAwardOnWin == other.__isset.finalFundsAwardOnWin) && ((!__isset.finalFundsAwardOnWin) || (System.Object.Equals(FinalFundsAwardOnWin, other.FinalFundsAwardOnWin))))
                && ((__isset.raceCache == other.__isset.raceCache) && ((!__isset.raceCache) || (System.Object.Equals(RaceCache, other.RaceCache))));
        }

        /// <summary>
        /// Uses the same multiply-by-397 and XOR chain as Equals' field order. Unset fields add 0
        /// and the nested objects supply their own hashes. A response with only
        /// FinalFundsAwardOnWin = 100 set gives 100 × 397, which is 39700, after the final step.
        /// </summary>
        public override int GetHashCode() {
            int hashcode = 0;
            unchecked {
                hashcode = (hashcode * 397) ^ (!__isset.error ? 0 : Error.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.syncDetails ? 0 : SyncDetails.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.eventRestrictionCheckError ? 0 : EventRestrictionCheckError.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.playerLeaderboardEntry ? 0 : PlayerLeaderboardEntry.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.opponentLeaderboardEntry ? 0 : OpponentLeaderboardEntry.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.profile ? 0 : Profile.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.finalFundsAwardOnWin ? 0 : FinalFundsAwardOnWin.GetHashCode());
                hashcode = (hashcode * 397) ^ (!__isset.raceCache ? 0 : RaceCache.GetHashCode());
            }
            return hashcode;
        }

        /// <summary>
        /// Shows the same fields that Write would emit. Example: Error set and FinalFundsAwardOnWin
        /// 50 renders both, joined by a comma, while a flagged but null Profile is omitted.
        /// </summary>
        public override string ToString() {
            var __sb = new TStringBuilder("RacePrepareResponse(");
            bool __first = true;
            if (__isset.error) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("Error: ");
                __sb.Append(Error);
            }
            if (SyncDetails != null && __isset.syncDetails) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("SyncDetails: ");
                __sb.Append(SyncDetails== null ? "<null>" : SyncDetails.ToString());
            }
            if (EventRestrictionCheckError != null && __isset.eventRestrictionCheckError) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("EventRestrictionCheckError: ");
                __sb.Append(EventRestrictionCheckError== null ? "<null>" : EventRestrictionCheckError.ToString());
            }
            if (PlayerLeaderboardEntry != null && __isset.playerLeaderboardEntry) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("PlayerLeaderboardEntry: ");
                __sb.Append(PlayerLeaderboardEntry== null ? "<null>" : PlayerLeaderboardEntry.ToString());
            }
            if (OpponentLeaderboardEntry != null && __isset.opponentLeaderboardEntry) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("OpponentLeaderboardEntry: ");
                __sb.Append(OpponentLeaderboardEntry== null ? "<null>" : OpponentLeaderboardEntry.ToString());
            }
            if (Profile != null && __isset.profile) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("Profile: ");
                __sb.Append(Profile== null ? "<null>" : Profile.ToString());
            }
            if (__isset.finalFundsAwardOnWin) {
                if(!__first) { __sb.Append(", "); }
                __first = false;
                __sb.Append("FinalFundsAwardOnWin: ");
                __sb.Append(FinalFundsAwardOnWin);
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
