using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// CrewMember represents a crew member (like crew racer) for a player
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public class CrewMember : TBase
  {
    private CrewSpeciality _speciality;
    private int _cooldownInSeconds;
    private int _lastUseTime;
    private string _facebookId;

    /// <summary>
    /// speciality defines crew member speciality
    /// 
    /// <seealso cref="CrewSpeciality"/>
    /// </summary>
    public CrewSpeciality Speciality
    {
      get
      {
        return _speciality;
      }
      set
      {
        __isset.speciality = true;
        this._speciality = value;
      }
    }

    /// <summary>
    /// cooldown period in seconds
    /// </summary>
    public int CooldownInSeconds
    {
      get
      {
        return _cooldownInSeconds;
      }
      set
      {
        __isset.cooldownInSeconds = true;
        this._cooldownInSeconds = value;
      }
    }

    /// <summary>
    /// last time crew member was used
    /// </summary>
    public int LastUseTime
    {
      get
      {
        return _lastUseTime;
      }
      set
      {
        __isset.lastUseTime = true;
        this._lastUseTime = value;
      }
    }

    /// <summary>
    /// Facebook identification that represents crew member
    /// </summary>
    public string FacebookId
    {
      get
      {
        return _facebookId;
      }
      set
      {
        __isset.facebookId = true;
        this._facebookId = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool speciality;
      public bool cooldownInSeconds;
      public bool lastUseTime;
      public bool facebookId;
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
            if (field.Type == TType.I32) {
              Speciality = (CrewSpeciality)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              CooldownInSeconds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              LastUseTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              FacebookId = iprot.ReadString();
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
      TStruct struc = new TStruct("CrewMember");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.speciality) {
        field.Name = "speciality";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Speciality);
        oprot.WriteFieldEnd();
      }
      if (__isset.cooldownInSeconds) {
        field.Name = "cooldownInSeconds";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CooldownInSeconds);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastUseTime) {
        field.Name = "lastUseTime";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LastUseTime);
        oprot.WriteFieldEnd();
      }
      if (FacebookId != null && __isset.facebookId) {
        field.Name = "facebookId";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FacebookId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CrewMember;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.speciality == other.__isset.speciality) && ((!__isset.speciality) || (System.Object.Equals(Speciality, other.Speciality))))
        && ((__isset.cooldownInSeconds == other.__isset.cooldownInSeconds) && ((!__isset.cooldownInSeconds) || (System.Object.Equals(CooldownInSeconds, other.CooldownInSeconds))))
        && ((__isset.lastUseTime == other.__isset.lastUseTime) && ((!__isset.lastUseTime) || (System.Object.Equals(LastUseTime, other.LastUseTime))))
        && ((__isset.facebookId == other.__isset.facebookId) && ((!__isset.facebookId) || (System.Object.Equals(FacebookId, other.FacebookId))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.speciality ? 0 : (Speciality.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.cooldownInSeconds ? 0 : (CooldownInSeconds.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.lastUseTime ? 0 : (LastUseTime.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.facebookId ? 0 : (FacebookId.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new StringBuilder("CrewMember(");
      var __first = true;
      if (__isset.speciality) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Speciality: ");
        __sb.Append(Speciality);
      }
      if (__isset.cooldownInSeconds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CooldownInSeconds: ");
        __sb.Append(CooldownInSeconds);
      }
      if (__isset.lastUseTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastUseTime: ");
        __sb.Append(LastUseTime);
      }
      if (FacebookId != null && __isset.facebookId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FacebookId: ");
        __sb.Append(FacebookId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
