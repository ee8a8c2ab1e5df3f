using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class InventoryPurchaseSlotRequest : TBase
  {
    private int _profileVersion;
    private int _slotsQuantity;
    private Price _purchasePrice;
    private List<int> _pendingItems;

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

    public int SlotsQuantity
    {
      get
      {
        return _slotsQuantity;
      }
      set
      {
        __isset.slotsQuantity = true;
        this._slotsQuantity = value;
      }
    }

    public Price PurchasePrice
    {
      get
      {
        return _purchasePrice;
      }
      set
      {
        __isset.purchasePrice = true;
        this._purchasePrice = value;
      }
    }

    public List<int> PendingItems
    {
      get
      {
        return _pendingItems;
      }
      set
      {
        __isset.pendingItems = true;
        this._pendingItems = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool profileVersion;
      public bool slotsQuantity;
      public bool purchasePrice;
      public bool pendingItems;
    }

    public InventoryPurchaseSlotRequest() {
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
              ProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              SlotsQuantity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              PurchasePrice = new Price();
              PurchasePrice.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                PendingItems = new List<int>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  PendingItems.Add(_elem2);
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
      TStruct struc = new TStruct("InventoryPurchaseSlotRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.profileVersion) {
        field.Name = "profileVersion";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProfileVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.slotsQuantity) {
        field.Name = "slotsQuantity";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SlotsQuantity);
        oprot.WriteFieldEnd();
      }
      if (PurchasePrice != null && __isset.purchasePrice) {
        field.Name = "purchasePrice";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        PurchasePrice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (PendingItems != null && __isset.pendingItems) {
        field.Name = "pendingItems";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, PendingItems.Count));
          foreach (int _iter3 in PendingItems)
          {
            oprot.WriteI32(_iter3);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as InventoryPurchaseSlotRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.slotsQuantity == other.__isset.slotsQuantity) && ((!__isset.slotsQuantity) || (System.Object.Equals(SlotsQuantity, other.SlotsQuantity))))
        && ((__isset.purchasePrice == other.__isset.purchasePrice) && ((!__isset.purchasePrice) || (System.Object.Equals(PurchasePrice, other.PurchasePrice))))
        && ((__isset.pendingItems == other.__isset.pendingItems) && ((!__isset.pendingItems) || (TCollections.Equals(PendingItems, other.PendingItems))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.profileVersion ? 0 : (ProfileVersion.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.slotsQuantity ? 0 : (SlotsQuantity.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.purchasePrice ? 0 : (PurchasePrice.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.pendingItems ? 0 : (TCollections.GetHashCode(PendingItems)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("InventoryPurchaseSlotRequest(");
      bool __first = true;
      if (__isset.profileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (__isset.slotsQuantity) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SlotsQuantity: ");
        __sb.Append(SlotsQuantity);
      }
      if (PurchasePrice != null && __isset.purchasePrice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchasePrice: ");
        __sb.Append(PurchasePrice== null ? "<null>" : PurchasePrice.ToString());
      }
      if (PendingItems != null && __isset.pendingItems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PendingItems: ");
        __sb.Append(PendingItems);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
