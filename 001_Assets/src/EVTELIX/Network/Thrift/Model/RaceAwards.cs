using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class RaceAwards : TBase
  {
    private int _funds;
    private int _skillFunds;
    private int _clanPoints;
    private Dictionary<Consumable, int> _consumables;
    private Dictionary<Consumable, int> _consumablesOverflow;
    private List<InventoryItem> _collectedInventoryItems;
    private List<InventoryItem> _pendingInventoryItems;

    public int Funds
    {
      get
      {
        return _funds;
      }
      set
      {
        __isset.funds = true;
        this._funds = value;
      }
    }

    public int SkillFunds
    {
      get
      {
        return _skillFunds;
      }
      set
      {
        __isset.skillFunds = true;
        this._skillFunds = value;
      }
    }

    public int ClanPoints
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

    public Dictionary<Consumable, int> Consumables
    {
      get
      {
        return _consumables;
      }
      set
      {
        __isset.consumables = true;
        this._consumables = value;
      }
    }

    public Dictionary<Consumable, int> ConsumablesOverflow
    {
      get
      {
        return _consumablesOverflow;
      }
      set
      {
        __isset.consumablesOverflow = true;
        this._consumablesOverflow = value;
      }
    }

    public List<InventoryItem> CollectedInventoryItems
    {
      get
      {
        return _collectedInventoryItems;
      }
      set
      {
        __isset.collectedInventoryItems = true;
        this._collectedInventoryItems = value;
      }
    }

    public List<InventoryItem> PendingInventoryItems
    {
      get
      {
        return _pendingInventoryItems;
      }
      set
      {
        __isset.pendingInventoryItems = true;
        this._pendingInventoryItems = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool funds;
      public bool skillFunds;
      public bool clanPoints;
      public bool consumables;
      public bool consumablesOverflow;
      public bool collectedInventoryItems;
      public bool pendingInventoryItems;
    }

    public RaceAwards() {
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
              Funds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              SkillFunds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              ClanPoints = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Map) {
              {
                Consumables = new Dictionary<Consumable, int>();
                TMap _map0 = iprot.ReadMapBegin();
                for (int _i1 = 0; _i1 < _map0.Count; ++_i1)
                {
                  Consumable _key2;
                  int _val3;
                  _key2 = (Consumable)iprot.ReadI32();
                  _val3 = iprot.ReadI32();
                  Consumables[_key2] = _val3;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Map) {
              {
                ConsumablesOverflow = new Dictionary<Consumable, int>();
                TMap _map4 = iprot.ReadMapBegin();
                for (int _i5 = 0; _i5 < _map4.Count; ++_i5)
                {
                  Consumable _key6;
                  int _val7;
                  _key6 = (Consumable)iprot.ReadI32();
                  _val7 = iprot.ReadI32();
                  ConsumablesOverflow[_key6] = _val7;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.List) {
              {
                CollectedInventoryItems = new List<InventoryItem>();
                TList _list8 = iprot.ReadListBegin();
                for (int _i9 = 0; _i9 < _list8.Count; ++_i9)
                {
                  InventoryItem _elem10;
                  _elem10 = new InventoryItem();
                  _elem10.Read(iprot);
                  CollectedInventoryItems.Add(_elem10);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                PendingInventoryItems = new List<InventoryItem>();
                TList _list11 = iprot.ReadListBegin();
                for (int _i12 = 0; _i12 < _list11.Count; ++_i12)
                {
                  InventoryItem _elem13;
                  _elem13 = new InventoryItem();
                  _elem13.Read(iprot);
                  PendingInventoryItems.Add(_elem13);
                }
                iprot.ReadListEnd();
              }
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
      TStruct struc = new TStruct("RaceAwards");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.funds) {
        field.Name = "funds";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Funds);
        oprot.WriteFieldEnd();
      }
      if (__isset.skillFunds) {
        field.Name = "skillFunds";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SkillFunds);
        oprot.WriteFieldEnd();
      }
      if (__isset.clanPoints) {
        field.Name = "clanPoints";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ClanPoints);
        oprot.WriteFieldEnd();
      }
      if (Consumables != null && __isset.consumables) {
        field.Name = "consumables";
        field.Type = TType.Map;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, Consumables.Count));
          foreach (Consumable _iter14 in Consumables.Keys)
          {
            oprot.WriteI32((int)_iter14);
            oprot.WriteI32(Consumables[_iter14]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ConsumablesOverflow != null && __isset.consumablesOverflow) {
        field.Name = "consumablesOverflow";
        field.Type = TType.Map;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, ConsumablesOverflow.Count));
          foreach (Consumable _iter15 in ConsumablesOverflow.Keys)
          {
            oprot.WriteI32((int)_iter15);
            oprot.WriteI32(ConsumablesOverflow[_iter15]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CollectedInventoryItems != null && __isset.collectedInventoryItems) {
        field.Name = "collectedInventoryItems";
        field.Type = TType.List;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, CollectedInventoryItems.Count));
          foreach (InventoryItem _iter16 in CollectedInventoryItems)
          {
            _iter16.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PendingInventoryItems != null && __isset.pendingInventoryItems) {
        field.Name = "pendingInventoryItems";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PendingInventoryItems.Count));
          foreach (InventoryItem _iter17 in PendingInventoryItems)
          {
            _iter17.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RaceAwards;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.funds == other.__isset.funds) && ((!__isset.funds) || (System.Object.Equals(Funds, other.Funds))))
        && ((__isset.skillFunds == other.__isset.skillFunds) && ((!__isset.skillFunds) || (System.Object.Equals(SkillFunds, other.SkillFunds))))
        && ((__isset.clanPoints == other.__isset.clanPoints) && ((!__isset.clanPoints) || (System.Object.Equals(ClanPoints, other.ClanPoints))))
        && ((__isset.consumables == other.__isset.consumables) && ((!__isset.consumables) || (TCollections.Equals(Consumables, other.Consumables))))
        && ((__isset.consumablesOverflow == other.__isset.consumablesOverflow) && ((!__isset.consumablesOverflow) || (TCollections.Equals(ConsumablesOverflow, other.ConsumablesOverflow))))
        && ((__isset.collectedInventoryItems == other.__isset.collectedInventoryItems) && ((!__isset.collectedInventoryItems) || (TCollections.Equals(CollectedInventoryItems, other.CollectedInventoryItems))))
        && ((__isset.pendingInventoryItems == other.__isset.pendingInventoryItems) && ((!__isset.pendingInventoryItems) || (TCollections.Equals(PendingInventoryItems, other.PendingInventoryItems))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.funds ? 0 : (Funds.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.skillFunds ? 0 : (SkillFunds.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.clanPoints ? 0 : (ClanPoints.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.consumables ? 0 : (TCollections.GetHashCode(Consumables)));
        hashcode = (hashcode * 397) ^ (!__isset.consumablesOverflow ? 0 : (TCollections.GetHashCode(ConsumablesOverflow)));
        hashcode = (hashcode * 397) ^ (!__isset.collectedInventoryItems ? 0 : (TCollections.GetHashCode(CollectedInventoryItems)));
        hashcode = (hashcode * 397) ^ (!__isset.pendingInventoryItems ? 0 : (TCollections.GetHashCode(PendingInventoryItems)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("RaceAwards(");
      bool __first = true;
      if (__isset.funds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Funds: ");
        __sb.Append(Funds);
      }
      if (__isset.skillFunds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SkillFunds: ");
        __sb.Append(SkillFunds);
      }
      if (__isset.clanPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanPoints: ");
        __sb.Append(ClanPoints);
      }
      if (Consumables != null && __isset.consumables) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Consumables: ");
        __sb.Append(Consumables);
      }
      if (ConsumablesOverflow != null && __isset.consumablesOverflow) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConsumablesOverflow: ");
        __sb.Append(ConsumablesOverflow);
      }
      if (CollectedInventoryItems != null && __isset.collectedInventoryItems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CollectedInventoryItems: ");
        __sb.Append(CollectedInventoryItems);
      }
      if (PendingInventoryItems != null && __isset.pendingInventoryItems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PendingInventoryItems: ");
        __sb.Append(PendingInventoryItems);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
