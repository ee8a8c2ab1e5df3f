using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class ChallengeEventSyncDetails : TBase
  {
    private int _version;
    private List<Event> _updatedEvents;
    private List<Event> _allEvents;
    private Dictionary<int, Event> _replacedEvents;
    private int _nextResetTimestamp;
    private THashSet<int> _removedEvents;
    private THashSet<EventType> _lockedEventTypes;
    private int _earnedClanPoints;
    private ClanRaceStats _finalClanRaceStats;
    private ClanMemberStats _finalClanMemberStats;

    public int Version
    {
      get
      {
        return _version;
      }
      set
      {
        __isset.version = true;
        this._version = value;
      }
    }

    public List<Event> UpdatedEvents
    {
      get
      {
        return _updatedEvents;
      }
      set
      {
        __isset.updatedEvents = true;
        this._updatedEvents = value;
      }
    }

    public List<Event> AllEvents
    {
      get
      {
        return _allEvents;
      }
      set
      {
        __isset.allEvents = true;
        this._allEvents = value;
      }
    }

    public Dictionary<int, Event> ReplacedEvents
    {
      get
      {
        return _replacedEvents;
      }
      set
      {
        __isset.replacedEvents = true;
        this._replacedEvents = value;
      }
    }

    public int NextResetTimestamp
    {
      get
      {
        return _nextResetTimestamp;
      }
      set
      {
        __isset.nextResetTimestamp = true;
        this._nextResetTimestamp = value;
      }
    }

    public THashSet<int> RemovedEvents
    {
      get
      {
        return _removedEvents;
      }
      set
      {
        __isset.removedEvents = true;
        this._removedEvents = value;
      }
    }

    public THashSet<EventType> LockedEventTypes
    {
      get
      {
        return _lockedEventTypes;
      }
      set
      {
        __isset.lockedEventTypes = true;
        this._lockedEventTypes = value;
      }
    }

    public int EarnedClanPoints
    {
      get
      {
        return _earnedClanPoints;
      }
      set
      {
        __isset.earnedClanPoints = true;
        this._earnedClanPoints = value;
      }
    }

    public ClanRaceStats FinalClanRaceStats
    {
      get
      {
        return _finalClanRaceStats;
      }
      set
      {
        __isset.finalClanRaceStats = true;
        this._finalClanRaceStats = value;
      }
    }

    public ClanMemberStats FinalClanMemberStats
    {
      get
      {
        return _finalClanMemberStats;
      }
      set
      {
        __isset.finalClanMemberStats = true;
        this._finalClanMemberStats = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool version;
      public bool updatedEvents;
      public bool allEvents;
      public bool replacedEvents;
      public bool nextResetTimestamp;
      public bool removedEvents;
      public bool lockedEventTypes;
      public bool earnedClanPoints;
      public bool finalClanRaceStats;
      public bool finalClanMemberStats;
    }

    public ChallengeEventSyncDetails() {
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
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                UpdatedEvents = new List<Event>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  Event _elem2;
                  _elem2 = new Event();
                  _elem2.Read(iprot);
                  UpdatedEvents.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                AllEvents = new List<Event>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  Event _elem5;
                  _elem5 = new Event();
                  _elem5.Read(iprot);
                  AllEvents.Add(_elem5);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                ReplacedEvents = new Dictionary<int, Event>();
                TMap _map6 = iprot.ReadMapBegin();
                for (int _i7 = 0; _i7 < _map6.Count; ++_i7)
                {
                  int _key8;
                  Event _val9;
                  _key8 = iprot.ReadI32();
                  _val9 = new Event();
                  _val9.Read(iprot);
                  ReplacedEvents[_key8] = _val9;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              NextResetTimestamp = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Set) {
              {
                RemovedEvents = new THashSet<int>();
                TSet _set10 = iprot.ReadSetBegin();
                for (int _i11 = 0; _i11 < _set10.Count; ++_i11)
                {
                  int _elem12;
                  _elem12 = iprot.ReadI32();
                  RemovedEvents.Add(_elem12);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Set) {
              {
                LockedEventTypes = new THashSet<EventType>();
                TSet _set13 = iprot.ReadSetBegin();
                for (int _i14 = 0; _i14 < _set13.Count; ++_i14)
                {
                  EventType _elem15;
                  _elem15 = (EventType)iprot.ReadI32();
                  LockedEventTypes.Add(_elem15);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              EarnedClanPoints = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              FinalClanRaceStats = new ClanRaceStats();
              FinalClanRaceStats.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              FinalClanMemberStats = new ClanMemberStats();
              FinalClanMemberStats.Read(iprot);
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
      TStruct struc = new TStruct("ChallengeEventSyncDetails");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      if (UpdatedEvents != null && __isset.updatedEvents) {
        field.Name = "updatedEvents";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, UpdatedEvents.Count));
          foreach (Event _iter16 in UpdatedEvents)
          {
            _iter16.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AllEvents != null && __isset.allEvents) {
        field.Name = "allEvents";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, AllEvents.Count));
          foreach (Event _iter17 in AllEvents)
          {
            _iter17.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ReplacedEvents != null && __isset.replacedEvents) {
        field.Name = "replacedEvents";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, ReplacedEvents.Count));
          foreach (int _iter18 in ReplacedEvents.Keys)
          {
            oprot.WriteI32(_iter18);
            ReplacedEvents[_iter18].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.nextResetTimestamp) {
        field.Name = "nextResetTimestamp";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NextResetTimestamp);
        oprot.WriteFieldEnd();
      }
      if (RemovedEvents != null && __isset.removedEvents) {
        field.Name = "removedEvents";
        field.Type = TType.Set;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new TSet(TType.I32, RemovedEvents.Count));
          foreach (int _iter19 in RemovedEvents)
          {
            oprot.WriteI32(_iter19);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (LockedEventTypes != null && __isset.lockedEventTypes) {
        field.Name = "lockedEventTypes";
        field.Type = TType.Set;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new TSet(TType.I32, LockedEventTypes.Count));
          foreach (EventType _iter20 in LockedEventTypes)
          {
            oprot.WriteI32((int)_iter20);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.earnedClanPoints) {
        field.Name = "earnedClanPoints";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(EarnedClanPoints);
        oprot.WriteFieldEnd();
      }
      if (FinalClanRaceStats != null && __isset.finalClanRaceStats) {
        field.Name = "finalClanRaceStats";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        FinalClanRaceStats.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (FinalClanMemberStats != null && __isset.finalClanMemberStats) {
        field.Name = "finalClanMemberStats";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        FinalClanMemberStats.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ChallengeEventSyncDetails;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.updatedEvents == other.__isset.updatedEvents) && ((!__isset.updatedEvents) || (TCollections.Equals(UpdatedEvents, other.UpdatedEvents))))
        && ((__isset.allEvents == other.__isset.allEvents) && ((!__isset.allEvents) || (TCollections.Equals(AllEvents, other.AllEvents))))
        && ((__isset.replacedEvents == other.__isset.replacedEvents) && ((!__isset.replacedEvents) || (TCollections.Equals(ReplacedEvents, other.ReplacedEvents))))
        && ((__isset.nextResetTimestamp == other.__isset.nextResetTimestamp) && ((!__isset.nextResetTimestamp) || (System.Object.Equals(NextResetTimestamp, other.NextResetTimestamp))))
        && ((__isset.removedEvents == other.__isset.removedEvents) && ((!__isset.removedEvents) || (TCollections.Equals(RemovedEvents, other.RemovedEvents))))
        && ((__isset.lockedEventTypes == other.__isset.lockedEventTypes) && ((!__isset.lockedEventTypes) || (TCollections.Equals(LockedEventTypes, other.LockedEventTypes))))
        && ((__isset.earnedClanPoints == other.__isset.earnedClanPoints) && ((!__isset.earnedClanPoints) || (System.Object.Equals(EarnedClanPoints, other.EarnedClanPoints))))
        && ((__isset.finalClanRaceStats == other.__isset.finalClanRaceStats) && ((!__isset.finalClanRaceStats) || (System.Object.Equals(FinalClanRaceStats, other.FinalClanRaceStats))))
        && ((__isset.finalClanMemberStats == other.__isset.finalClanMemberStats) && ((!__isset.finalClanMemberStats) || (System.Object.Equals(FinalClanMemberStats, other.FinalClanMemberStats))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.version ? 0 : (Version.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.updatedEvents ? 0 : (TCollections.GetHashCode(UpdatedEvents)));
        hashcode = (hashcode * 397) ^ (!__isset.allEvents ? 0 : (TCollections.GetHashCode(AllEvents)));
        hashcode = (hashcode * 397) ^ (!__isset.replacedEvents ? 0 : (TCollections.GetHashCode(ReplacedEvents)));
        hashcode = (hashcode * 397) ^ (!__isset.nextResetTimestamp ? 0 : (NextResetTimestamp.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.removedEvents ? 0 : (TCollections.GetHashCode(RemovedEvents)));
        hashcode = (hashcode * 397) ^ (!__isset.lockedEventTypes ? 0 : (TCollections.GetHashCode(LockedEventTypes)));
        hashcode = (hashcode * 397) ^ (!__isset.earnedClanPoints ? 0 : (EarnedClanPoints.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.finalClanRaceStats ? 0 : (FinalClanRaceStats.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.finalClanMemberStats ? 0 : (FinalClanMemberStats.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("ChallengeEventSyncDetails(");
      bool __first = true;
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (UpdatedEvents != null && __isset.updatedEvents) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpdatedEvents: ");
        __sb.Append(UpdatedEvents);
      }
      if (AllEvents != null && __isset.allEvents) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AllEvents: ");
        __sb.Append(AllEvents);
      }
      if (ReplacedEvents != null && __isset.replacedEvents) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReplacedEvents: ");
        __sb.Append(ReplacedEvents);
      }
      if (__isset.nextResetTimestamp) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NextResetTimestamp: ");
        __sb.Append(NextResetTimestamp);
      }
      if (RemovedEvents != null && __isset.removedEvents) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RemovedEvents: ");
        __sb.Append(RemovedEvents);
      }
      if (LockedEventTypes != null && __isset.lockedEventTypes) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LockedEventTypes: ");
        __sb.Append(LockedEventTypes);
      }
      if (__isset.earnedClanPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EarnedClanPoints: ");
        __sb.Append(EarnedClanPoints);
      }
      if (FinalClanRaceStats != null && __isset.finalClanRaceStats) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FinalClanRaceStats: ");
        __sb.Append(FinalClanRaceStats== null ? "<null>" : FinalClanRaceStats.ToString());
      }
      if (FinalClanMemberStats != null && __isset.finalClanMemberStats) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FinalClanMemberStats: ");
        __sb.Append(FinalClanMemberStats== null ? "<null>" : FinalClanMemberStats.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
