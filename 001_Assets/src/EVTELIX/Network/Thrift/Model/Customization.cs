using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class Customization : TBase
  {
    private int _stockPaintId;
    private int _stockTintId;
    private Dictionary<PaintDetail, PaintInfo> _paint;
    private Dictionary<DecalView, List<DecalLayer>> _decals;
    private Rims _rims;

    public int StockPaintId
    {
      get
      {
        return _stockPaintId;
      }
      set
      {
        __isset.stockPaintId = true;
        this._stockPaintId = value;
      }
    }

    public int StockTintId
    {
      get
      {
        return _stockTintId;
      }
      set
      {
        __isset.stockTintId = true;
        this._stockTintId = value;
      }
    }

    public Dictionary<PaintDetail, PaintInfo> Paint
    {
      get
      {
        return _paint;
      }
      set
      {
        __isset.paint = true;
        this._paint = value;
      }
    }

    public Dictionary<DecalView, List<DecalLayer>> Decals
    {
      get
      {
        return _decals;
      }
      set
      {
        __isset.decals = true;
        this._decals = value;
      }
    }

    public Rims Rims
    {
      get
      {
        return _rims;
      }
      set
      {
        __isset.rims = true;
        this._rims = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool stockPaintId;
      public bool stockTintId;
      public bool paint;
      public bool decals;
      public bool rims;
    }

    public Customization() {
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
              StockPaintId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              StockTintId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                Paint = new Dictionary<PaintDetail, PaintInfo>();
                TMap _map0 = iprot.ReadMapBegin();
                for (int _i1 = 0; _i1 < _map0.Count; ++_i1)
                {
                  PaintDetail _key2;
                  PaintInfo _val3;
                  _key2 = (PaintDetail)iprot.ReadI32();
                  _val3 = new PaintInfo();
                  _val3.Read(iprot);
                  Paint[_key2] = _val3;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                Decals = new Dictionary<DecalView, List<DecalLayer>>();
                TMap _map4 = iprot.ReadMapBegin();
                for (int _i5 = 0; _i5 < _map4.Count; ++_i5)
                {
                  DecalView _key6;
                  List<DecalLayer> _val7;
                  _key6 = (DecalView)iprot.ReadI32();
                  {
                    _val7 = new List<DecalLayer>();
                    TList _list8 = iprot.ReadListBegin();
                    for (int _i9 = 0; _i9 < _list8.Count; ++_i9)
                    {
                      DecalLayer _elem10;
                      _elem10 = new DecalLayer();
                      _elem10.Read(iprot);
                      _val7.Add(_elem10);
                    }
                    iprot.ReadListEnd();
                  }
                  Decals[_key6] = _val7;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              Rims = new Rims();
              Rims.Read(iprot);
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
      TStruct struc = new TStruct("Customization");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.stockPaintId) {
        field.Name = "stockPaintId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StockPaintId);
        oprot.WriteFieldEnd();
      }
      if (__isset.stockTintId) {
        field.Name = "stockTintId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StockTintId);
        oprot.WriteFieldEnd();
      }
      if (Paint != null && __isset.paint) {
        field.Name = "paint";
        field.Type = TType.Map;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Paint.Count));
          foreach (PaintDetail _iter11 in Paint.Keys)
          {
            oprot.WriteI32((int)_iter11);
            Paint[_iter11].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Decals != null && __isset.decals) {
        field.Name = "decals";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.List, Decals.Count));
          foreach (DecalView _iter12 in Decals.Keys)
          {
            oprot.WriteI32((int)_iter12);
            {
              oprot.WriteListBegin(new TList(TType.Struct, Decals[_iter12].Count));
              foreach (DecalLayer _iter13 in Decals[_iter12])
              {
                _iter13.Write(oprot);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Rims != null && __isset.rims) {
        field.Name = "rims";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        Rims.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Customization;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.stockPaintId == other.__isset.stockPaintId) && ((!__isset.stockPaintId) || (System.Object.Equals(StockPaintId, other.StockPaintId))))
        && ((__isset.stockTintId == other.__isset.stockTintId) && ((!__isset.stockTintId) || (System.Object.Equals(StockTintId, other.StockTintId))))
        && ((__isset.paint == other.__isset.paint) && ((!__isset.paint) || (TCollections.Equals(Paint, other.Paint))))
        && ((__isset.decals == other.__isset.decals) && ((!__isset.decals) || (TCollections.Equals(Decals, other.Decals))))
        && ((__isset.rims == other.__isset.rims) && ((!__isset.rims) || (System.Object.Equals(Rims, other.Rims))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.stockPaintId ? 0 : (StockPaintId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.stockTintId ? 0 : (StockTintId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.paint ? 0 : (TCollections.GetHashCode(Paint)));
        hashcode = (hashcode * 397) ^ (!__isset.decals ? 0 : (TCollections.GetHashCode(Decals)));
        hashcode = (hashcode * 397) ^ (!__isset.rims ? 0 : (Rims.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("Customization(");
      bool __first = true;
      if (__isset.stockPaintId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StockPaintId: ");
        __sb.Append(StockPaintId);
      }
      if (__isset.stockTintId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StockTintId: ");
        __sb.Append(StockTintId);
      }
      if (Paint != null && __isset.paint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Paint: ");
        __sb.Append(Paint);
      }
      if (Decals != null && __isset.decals) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Decals: ");
        __sb.Append(Decals);
      }
      if (Rims != null && __isset.rims) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Rims: ");
        __sb.Append(Rims== null ? "<null>" : Rims.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
