using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class GearboxTuneRequest : TBase
  {
    private long _playerCarId;
    private long _playerCarVersion;
    private GearboxTuning _activeTuning;
    private Dictionary<GearboxTuningPreset, GearboxTuning> _tuningPresets;
    private int _overRevLimiter;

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

    public long PlayerCarVersion
    {
      get
      {
        return _playerCarVersion;
      }
      set
      {
        __isset.playerCarVersion = true;
        this._playerCarVersion = value;
      }
    }

    public GearboxTuning ActiveTuning
    {
      get
      {
        return _activeTuning;
      }
      set
      {
        __isset.activeTuning = true;
        this._activeTuning = value;
      }
    }

    public Dictionary<GearboxTuningPreset, GearboxTuning> TuningPresets
    {
      get
      {
        return _tuningPresets;
      }
      set
      {
        __isset.tuningPresets = true;
        this._tuningPresets = value;
      }
    }

    public int OverRevLimiter
    {
      get
      {
        return _overRevLimiter;
      }
      set
      {
        __isset.overRevLimiter = true;
        this._overRevLimiter = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool playerCarId;
      public bool playerCarVersion;
      public bool activeTuning;
      public bool tuningPresets;
      public bool overRevLimiter;
    }

    public GearboxTuneRequest() {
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
            if (field.Type == TType.I64) {
              PlayerCarId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              PlayerCarVersion = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              ActiveTuning = new GearboxTuning();
              ActiveTuning.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                TuningPresets = new Dictionary<GearboxTuningPreset, GearboxTuning>();
                TMap _map0 = iprot.ReadMapBegin();
                for (int _i1 = 0; _i1 < _map0.Count; ++_i1)
                {
                  GearboxTuningPreset _key2;
                  GearboxTuning _val3;
                  _key2 = (GearboxTuningPreset)iprot.ReadI32();
                  _val3 = new GearboxTuning();
                  _val3.Read(iprot);
                  TuningPresets[_key2] = _val3;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              OverRevLimiter = iprot.ReadI32();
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
      TStruct struc = new TStruct("GearboxTuneRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.playerCarId) {
        field.Name = "playerCarId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarId);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarVersion) {
        field.Name = "playerCarVersion";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarVersion);
        oprot.WriteFieldEnd();
      }
      if (ActiveTuning != null && __isset.activeTuning) {
        field.Name = "activeTuning";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        ActiveTuning.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (TuningPresets != null && __isset.tuningPresets) {
        field.Name = "tuningPresets";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, TuningPresets.Count));
          foreach (GearboxTuningPreset _iter4 in TuningPresets.Keys)
          {
            oprot.WriteI32((int)_iter4);
            TuningPresets[_iter4].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.overRevLimiter) {
        field.Name = "overRevLimiter";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(OverRevLimiter);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as GearboxTuneRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (System.Object.Equals(PlayerCarId, other.PlayerCarId))))
        && ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (System.Object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
        && ((__isset.activeTuning == other.__isset.activeTuning) && ((!__isset.activeTuning) || (System.Object.Equals(ActiveTuning, other.ActiveTuning))))
        && ((__isset.tuningPresets == other.__isset.tuningPresets) && ((!__isset.tuningPresets) || (TCollections.Equals(TuningPresets, other.TuningPresets))))
        && ((__isset.overRevLimiter == other.__isset.overRevLimiter) && ((!__isset.overRevLimiter) || (System.Object.Equals(OverRevLimiter, other.OverRevLimiter))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.playerCarId ? 0 : (PlayerCarId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.playerCarVersion ? 0 : (PlayerCarVersion.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.activeTuning ? 0 : (ActiveTuning.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.tuningPresets ? 0 : (TCollections.GetHashCode(TuningPresets)));
        hashcode = (hashcode * 397) ^ (!__isset.overRevLimiter ? 0 : (OverRevLimiter.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("GearboxTuneRequest(");
      bool __first = true;
      if (__isset.playerCarId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarId: ");
        __sb.Append(PlayerCarId);
      }
      if (__isset.playerCarVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarVersion: ");
        __sb.Append(PlayerCarVersion);
      }
      if (ActiveTuning != null && __isset.activeTuning) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActiveTuning: ");
        __sb.Append(ActiveTuning== null ? "<null>" : ActiveTuning.ToString());
      }
      if (TuningPresets != null && __isset.tuningPresets) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TuningPresets: ");
        __sb.Append(TuningPresets);
      }
      if (__isset.overRevLimiter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OverRevLimiter: ");
        __sb.Append(OverRevLimiter);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
