using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class ClanRaceStats : TBase
  {
    private List<ClanStats> _clanStats;
    private int _timeLeftMinutes;

    public List<ClanStats> ClanStats
    {
      get
      {
        return _clanStats;
      }
      set
      {
        __isset.clanStats = true;
        this._clanStats = value;
      }
    }

    public int TimeLeftMinutes
    {
      get
      {
        return _timeLeftMinutes;
      }
      set
      {
        __isset.timeLeftMinutes = true;
        this._timeLeftMinutes = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool clanStats;
      public bool timeLeftMinutes;
    }

    public ClanRaceStats() {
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
            if (field.Type == TType.List) {
              {
                ClanStats = new List<ClanStats>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  ClanStats _elem2;
                  _elem2 = new ClanStats();
                  _elem2.Read(iprot);
                  ClanStats.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              TimeLeftMinutes = iprot.ReadI32();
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
      TStruct struc = new TStruct("ClanRaceStats");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (ClanStats != null && __isset.clanStats) {
        field.Name = "clanStats";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ClanStats.Count));
          foreach (ClanStats _iter3 in ClanStats)
          {
            _iter3.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.timeLeftMinutes) {
        field.Name = "timeLeftMinutes";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TimeLeftMinutes);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ClanRaceStats;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.clanStats == other.__isset.clanStats) && ((!__isset.clanStats) || (TCollections.Equals(ClanStats, other.ClanStats))))
        && ((__isset.timeLeftMinutes == other.__isset.timeLeftMinutes) && ((!__isset.timeLeftMinutes) || (System.Object.Equals(TimeLeftMinutes, other.TimeLeftMinutes))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.clanStats ? 0 : (TCollections.GetHashCode(ClanStats)));
        hashcode = (hashcode * 397) ^ (!__isset.timeLeftMinutes ? 0 : (TimeLeftMinutes.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("ClanRaceStats(");
      bool __first = true;
      if (ClanStats != null && __isset.clanStats) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanStats: ");
        __sb.Append(ClanStats);
      }
      if (__isset.timeLeftMinutes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TimeLeftMinutes: ");
        __sb.Append(TimeLeftMinutes);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
