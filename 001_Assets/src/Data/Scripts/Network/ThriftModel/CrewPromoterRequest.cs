using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// CrewPromoterRequest represents crew promoter request to buy a car with given price.
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class CrewPromoterRequest : TBase
  {
    private Price _price;
    private int _profileVersion;
    private EventType _createEventType;
    private long _playerCarId;
    private int _challengeEventSyncVersion;

    /// <summary>
    /// optional
    /// </summary>
    public Price Price
    {
      get
      {
        return _price;
      }
      set
      {
        __isset.price = true;
        this._price = value;
      }
    }

    /// <summary>
    /// CR profile version
    /// </summary>
    public int ProfileVersion
    {
      get
      {
        return _profileVersion;
      }
      set
      {
        __isset.profileVersion = true;
        this._profileVersion = value;
      }
    }

    /// <summary>
    /// 
    /// <seealso cref="EventType"/>
    /// </summary>
    public EventType CreateEventType
    {
      get
      {
        return _createEventType;
      }
      set
      {
        __isset.createEventType = true;
        this._createEventType = value;
      }
    }

    /// <summary>
    /// Player car id
    /// </summary>
    public long PlayerCarId
    {
      get
      {
        return _playerCarId;
      }
      set
      {
        __isset.playerCarId = true;
        this._playerCarId = value;
      }
    }

    /// <summary>
    /// Challenge event sync version that was last seen by the client
    /// </summary>
    public int ChallengeEventSyncVersion
    {
      get
      {
        return _challengeEventSyncVersion;
      }
      set
      {
        __isset.challengeEventSyncVersion = true;
        this._challengeEventSyncVersion = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool price;
      public bool profileVersion;
      public bool createEventType;
      public bool playerCarId;
      public bool challengeEventSyncVersion;
    }

    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Struct) {
              Price = new Price();
              Price.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              CreateEventType = (EventType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64) {
              PlayerCarId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              ChallengeEventSyncVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CrewPromoterRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Price != null && __isset.price) {
        field.Name = "price";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        Price.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.profileVersion) {
        field.Name = "profileVersion";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProfileVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.createEventType) {
        field.Name = "createEventType";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)CreateEventType);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarId) {
        field.Name = "playerCarId";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarId);
        oprot.WriteFieldEnd();
      }
      if (__isset.challengeEventSyncVersion) {
        field.Name = "challengeEventSyncVersion";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ChallengeEventSyncVersion);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CrewPromoterRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.price == other.__isset.price) && ((!__isset.price) || (System.Object.Equals(Price, other.Price))))
        && ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.createEventType == other.__isset.createEventType) && ((!__isset.createEventType) || (System.Object.Equals(CreateEventType, other.CreateEventType))))
        && ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (System.Object.Equals(PlayerCarId, other.PlayerCarId))))
        && ((__isset.challengeEventSyncVersion == other.__isset.challengeEventSyncVersion) && ((!__isset.challengeEventSyncVersion) || (System.Object.Equals(ChallengeEventSyncVersion, other.ChallengeEventSyncVersion))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.price ? 0 : (Price.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.profileVersion ? 0 : (ProfileVersion.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.createEventType ? 0 : (CreateEventType.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.playerCarId ? 0 : (PlayerCarId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.challengeEventSyncVersion ? 0 : (ChallengeEventSyncVersion.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("CrewPromoterRequest(");
      var __first = true;
      if (Price != null && __isset.price) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Price: ");
        __sb.Append(Price== null ? "<null>" : Price.ToString());
      }
      if (__isset.profileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (__isset.createEventType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CreateEventType: ");
        __sb.Append(CreateEventType);
      }
      if (__isset.playerCarId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarId: ");
        __sb.Append(PlayerCarId);
      }
      if (__isset.challengeEventSyncVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ChallengeEventSyncVersion: ");
        __sb.Append(ChallengeEventSyncVersion);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
