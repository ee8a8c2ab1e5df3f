using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class ClanStats : TBase
  {
    private int _clanId;
    private long _clanPoints;
    private int _coefficient;

    public int ClanId
    {
      get
      {
        return _clanId;
      }
      set
      {
        __isset.clanId = true;
        this._clanId = value;
      }
    }

    public long ClanPoints
    {
      get
      {
        return _clanPoints;
      }
      set
      {
        __isset.clanPoints = true;
        this._clanPoints = value;
      }
    }

    public int Coefficient
    {
      get
      {
        return _coefficient;
      }
      set
      {
        __isset.coefficient = true;
        this._coefficient = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool clanId;
      public bool clanPoints;
      public bool coefficient;
    }

    public ClanStats() {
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
              ClanId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              ClanPoints = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Coefficient = iprot.ReadI32();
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
      TStruct struc = new TStruct("ClanStats");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.clanId) {
        field.Name = "clanId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ClanId);
        oprot.WriteFieldEnd();
      }
      if (__isset.clanPoints) {
        field.Name = "clanPoints";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(ClanPoints);
        oprot.WriteFieldEnd();
      }
      if (__isset.coefficient) {
        field.Name = "coefficient";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Coefficient);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ClanStats;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.clanId == other.__isset.clanId) && ((!__isset.clanId) || (System.Object.Equals(ClanId, other.ClanId))))
        && ((__isset.clanPoints == other.__isset.clanPoints) && ((!__isset.clanPoints) || (System.Object.Equals(ClanPoints, other.ClanPoints))))
        && ((__isset.coefficient == other.__isset.coefficient) && ((!__isset.coefficient) || (System.Object.Equals(Coefficient, other.Coefficient))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.clanId ? 0 : (ClanId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.clanPoints ? 0 : (ClanPoints.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.coefficient ? 0 : (Coefficient.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("ClanStats(");
      bool __first = true;
      if (__isset.clanId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanId: ");
        __sb.Append(ClanId);
      }
      if (__isset.clanPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanPoints: ");
        __sb.Append(ClanPoints);
      }
      if (__isset.coefficient) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Coefficient: ");
        __sb.Append(Coefficient);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
