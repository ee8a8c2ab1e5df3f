/*
 * Holds the player's customization catalogue as five optional collections: stock paints, stock
 * tints, a nested map of custom paints, decals and rims. It moves them to and from a Thrift
 * protocol as struct fields 1 to 5. Each property setter raises the matching flag in __isset.
 * Write sends only fields that are both flagged and non-null, and Read assigns through the
 * setters, so every field it reads comes back flagged. Equals and GetHashCode look only at flagged
 * fields, so the flags decide both what goes on the wire and what counts as equal.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model 
{
  /// <summary>
  /// All of the player's customization information on the server.
  /// </summary>
  [Serializable]
  public class Customizations : TBase
  {
    /// <summary>
    /// All code in this class reaches these backing fields only through the properties, so every
    /// assignment also sets its __isset flag. Assigning a field directly would leave it unflagged,
    /// and Write, Equals and ToString would then ignore it.
    /// </summary>
    private List<CustomizationColor> _stockPaints;
    private List<CustomizationColor> _stockTints;
    /// <summary>
    /// The outer key and the inner key are both enums that travel as I32, and each inner value is a
    /// plain I32. Read and Write must keep this two-level shape in step.
    /// </summary>
    private Dictionary<PaintDetail, Dictionary<PaintFinishType, int>> _customPaints;
    private List<CustomizationAsset> _decals;
    private List<CustomizationAsset> _rims;

    /// <summary>
    /// This is a public field, not a property, so a caller can write customizations.__isset.decals
    /// = false to drop a field from Write, Equals and GetHashCode without clearing its value.
    /// </summary>
    public Isset __isset;

    public Customizations() {
    }

    /// <summary>
    /// All of the stock paints available.
    /// </summary>
    public List<CustomizationColor> StockPaints
    {
      get
      {
        return _stockPaints;
      }
      set
      {
        // The flag is raised even when value is null. Write and ToString still skip a null list,
        // but Equals treats a flagged null as set.
        __isset.stockPaints = true;
        this._stockPaints = value;
      }
    }

    /// <summary>
    /// All of the stock tints available.
    /// </summary>
    public List<CustomizationColor> StockTints
    {
      get
      {
        return _stockTints;
      }
      set
      {
        __isset.stockTints = true;
        this._stockTints = value;
      }
    }

    public Dictionary<PaintDetail, Dictionary<PaintFinishType, int>> CustomPaints
    {
      get
      {
        return _customPaints;
      }
      set
      {
        __isset.customPaints = true;
        this._customPaints = value;
      }
    }

    /// <summary>
    /// All of the decals there are.
    /// </summary>
    public List<CustomizationAsset> Decals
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

    /// <summary>
    /// All of the rims there are.
    /// </summary>
    public List<CustomizationAsset> Rims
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


    /// <summary>
    /// Holds one flag per field, each false by default, so a new instance has nothing marked as
    /// set.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool stockPaints;
      public bool stockTints;
      public bool customPaints;
      public bool decals;
      public bool rims;
    }

    /// <summary>
    /// Reads fields until the Stop marker and dispatches on field ID. A known ID with an unexpected
    /// wire type is skipped, and so is an unknown ID, so a sender with extra fields can still be
    /// parsed. Fields absent from the stream keep their earlier values and flags, so reading into a
    /// reused instance can leave stale data behind.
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
            if (field.Type == TType.List) {
              {
                // A fresh list is assigned before it is filled, so a repeated field 1 replaces the
                // earlier list rather than appending to it.
                StockPaints = new List<CustomizationColor>();
                TList _list0 = iprot.ReadListBegin();
                // The loop runs exactly the count given in the list header, and each element
                // consumes its own nested struct from the stream.
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  CustomizationColor _elem2;
                  _elem2 = new CustomizationColor();
                  _elem2.Read(iprot);
                  StockPaints.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                StockTints = new List<CustomizationColor>();
                TList _list3 = iprot.ReadListBegin();
                for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  CustomizationColor _elem5;
                  _elem5 = new CustomizationColor();
                  _elem5.Read(iprot);
                  StockTints.Add(_elem5);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                // The outer map is rebuilt from scratch. Its keys are read as I32 and cast to
                // PaintDetail, and an enum cast does not check that the number is a defined
                // member.
                CustomPaints = new Dictionary<PaintDetail, Dictionary<PaintFinishType, int>>();
                TMap _map6 = iprot.ReadMapBegin();
                for( int _i7 = 0; _i7 < _map6.Count; ++_i7)
                {
                  PaintDetail _key8;
_key8 = (PaintDetail)iprot.ReadI32();
                  Dictionary<PaintFinishType, int> _val9 = new Dictionary<PaintFinishType, int>();
                  {
                    // Each outer entry carries its own inner map header, which must be read and
                    // closed before the next outer key.
                    TMap _map10 = iprot.ReadMapBegin();
                    for( int _i11 = 0; _i11 < _map10.Count; ++_i11)
                    {
                      PaintFinishType _key12;
_key12 = (PaintFinishType)iprot.ReadI32();
                      int _val13;
                      _val13 = iprot.ReadI32();
                      // Assigning through the indexer means a duplicate finish key keeps the last
                      // value instead of throwing, as Add would.
                      _val9[_key12] = _val13;
                    }
                    iprot.ReadMapEnd();
                  }
                  // A duplicate outer key likewise replaces the earlier inner map.
                  CustomPaints[_key8] = _val9;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                Decals = new List<CustomizationAsset>();
                TList _list14 = iprot.ReadListBegin();
                for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                {
                  CustomizationAsset _elem16;
                  _elem16 = new CustomizationAsset();
                  _elem16.Read(iprot);
                  Decals.Add(_elem16);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.List) {
              {
                Rims = new List<CustomizationAsset>();
                TList _list17 = iprot.ReadListBegin();
                for( int _i18 = 0; _i18 < _list17.Count; ++_i18)
                {
                  CustomizationAsset _elem19;
                  _elem19 = new CustomizationAsset();
                  _elem19.Read(iprot);
                  Rims.Add(_elem19);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // An unknown field ID is skipped whole, whatever its type, so the stream stays aligned
          // on the next field header.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, including skipped ones, keeping begin and end calls
        // paired.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the flagged, non-null fields in ID order and then the Stop marker that ends Read's
    /// loop. One TField instance is reused, with Name, Type and ID overwritten for each field.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Customizations");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (StockPaints != null && __isset.stockPaints) {
        field.Name = "stockPaints";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          // The header declares Struct elements and the current Count. The reader loops exactly
          // that many times, so the list must not change while it is being written.
          oprot.WriteListBegin(new TList(TType.Struct, StockPaints.Count));
          foreach (CustomizationColor _iter20 in StockPaints)
          {
            _iter20.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StockTints != null && __isset.stockTints) {
        field.Name = "stockTints";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, StockTints.Count));
          foreach (CustomizationColor _iter21 in StockTints)
          {
            _iter21.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CustomPaints != null && __isset.customPaints) {
        field.Name = "customPaints";
        field.Type = TType.Map;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          // The outer header declares I32 keys with Map values. For example, an entry whose key
          // casts to 2, holding one finish that casts to 1 with value 5, is written as an outer
          // header with count 1, then I32 2, an inner header with count 1, I32 1 and I32 5.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, CustomPaints.Count));
          foreach (PaintDetail _iter22 in CustomPaints.Keys)
          {
            oprot.WriteI32((int)_iter22);
            {
              oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, CustomPaints[_iter22].Count));
              foreach (PaintFinishType _iter23 in CustomPaints[_iter22].Keys)
              {
                oprot.WriteI32((int)_iter23);
                oprot.WriteI32(CustomPaints[_iter22][_iter23]);
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Decals != null && __isset.decals) {
        field.Name = "decals";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Decals.Count));
          foreach (CustomizationAsset _iter24 in Decals)
          {
            _iter24.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Rims != null && __isset.rims) {
        field.Name = "rims";
        field.Type = TType.List;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Rims.Count));
          foreach (CustomizationAsset _iter25 in Rims)
          {
            _iter25.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Without this Stop marker a reader would keep taking bytes as further field headers.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Returns false for null or for a non-Customizations object. Otherwise two instances must
    /// agree on every flag, and only flagged fields have their collections compared through
    /// TCollections.Equals. An unflagged field is ignored even if its contents differ.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as Customizations;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      return ((__isset.stockPaints == other.__isset.stockPaints) && ((!__isset.stockPaints) || (global::Thrift.Collections.TCollections.Equals(StockPaints, other.StockPaints)))) && ((__isset.stockTints == other.__isset.stockTints) && ((!__isset.stockTints) || (global::Thrift.Collections.TCollections.Equals(StockTints, other.StockTints)))) && ((__isset.customPaints == other.__isset.customPaints) && ((!__isset.customPaints) || (global::Thrift.Collections.TCollections.Equals(CustomPaints, other.CustomPaints)))) && ((__isset.decals == other.__isset.decals) && ((!__isset.decals) || (global::Thrift.Collections.TCollections.Equals(Decals, other.Decals)))) && ((__isset.rims == other.__isset.rims) && ((!__isset.rims) || (global::Thrift.Collections.TCollections.Equals(Rims, other.Rims))));
    }

    /// <summary>
    /// Folds the fields in ID order as hash * 397 XOR fieldHash. An unflagged field adds 0,
    /// matching Equals, which ignores unflagged fields. The unchecked block lets the multiplication
    /// wrap instead of throwing on overflow.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
            unchecked {
        hashcode = (hashcode * 397) ^ ((!__isset.stockPaints) ? (0) : (global::Thrift.Collections.TCollections.GetHashCode(StockPaints)));
        hashcode = (hashcode * 397) ^ ((!__isset.stockTints) ? (0) : (global::Thrift.Collections.TCollections.GetHashCode(StockTints)));
        hashcode = (hashcode * 397) ^ ((!__isset.customPaints) ? (0) : (global::Thrift.Collections.TCollections.GetHashCode(CustomPaints)));
        hashcode = (hashcode * 397) ^ ((!__isset.decals) ? (0) : (global::Thrift.Collections.TCollections.GetHashCode(Decals)));
        hashcode = (hashcode * 397) ^ ((!__isset.rims) ? (0) : (global::Thrift.Collections.TCollections.GetHashCode(Rims)));
      }
      return hashcode;
    }

    /// <summary>
    /// Lists only flagged, non-null fields. __first keeps the ", " separator off the first entry,
    /// so an instance with nothing set prints "Customizations()".
    /// </summary>
    public override string ToString() {
      var __sb = new global::Thrift.Collections.TStringBuilder("Customizations(");
      bool __first = true;
      if (StockPaints != null && __isset.stockPaints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StockPaints: ");
        __sb.Append(StockPaints);
      }
      if (StockTints != null && __isset.stockTints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StockTints: ");
        __sb.Append(StockTints);
      }
      if (CustomPaints != null && __isset.customPaints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CustomPaints: ");
        __sb.Append(CustomPaints);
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
        __sb.Append(Rims);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
