using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class InventoryItem : TBase
  {
    private int _id;
    private Consumable _consumable;
    private int _amount;
    private UpgradeBlueprint _upgradeBlueprint;

    public int Id
    {
      get
      {
        return _id;
      }
      set
      {
        __isset.id = true;
        this._id = value;
      }
    }

    public Consumable Consumable
    {
      get
      {
        return _consumable;
      }
      set
      {
        __isset.consumable = true;
        this._consumable = value;
      }
    }

    public int Amount
    {
      get
      {
        return _amount;
      }
      set
      {
        __isset.amount = true;
        this._amount = value;
      }
    }

    public UpgradeBlueprint UpgradeBlueprint
    {
      get
      {
        return _upgradeBlueprint;
      }
      set
      {
        __isset.upgradeBlueprint = true;
        this._upgradeBlueprint = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool id;
      public bool consumable;
      public bool amount;
      public bool upgradeBlueprint;
    }

    public InventoryItem() {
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
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Consumable = (Consumable)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Amount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              UpgradeBlueprint = new UpgradeBlueprint();
              UpgradeBlueprint.Read(iprot);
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
      TStruct struc = new TStruct("InventoryItem");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.consumable) {
        field.Name = "consumable";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Consumable);
        oprot.WriteFieldEnd();
      }
      if (__isset.amount) {
        field.Name = "amount";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Amount);
        oprot.WriteFieldEnd();
      }
      if (UpgradeBlueprint != null && __isset.upgradeBlueprint) {
        field.Name = "upgradeBlueprint";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        UpgradeBlueprint.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as InventoryItem;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.id == other.__isset.id) && ((!__isset.id) || (System.Object.Equals(Id, other.Id))))
        && ((__isset.consumable == other.__isset.consumable) && ((!__isset.consumable) || (System.Object.Equals(Consumable, other.Consumable))))
        && ((__isset.amount == other.__isset.amount) && ((!__isset.amount) || (System.Object.Equals(Amount, other.Amount))))
        && ((__isset.upgradeBlueprint == other.__isset.upgradeBlueprint) && ((!__isset.upgradeBlueprint) || (System.Object.Equals(UpgradeBlueprint, other.UpgradeBlueprint))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.id ? 0 : (Id.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.consumable ? 0 : (Consumable.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.amount ? 0 : (Amount.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.upgradeBlueprint ? 0 : (UpgradeBlueprint.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("InventoryItem(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.consumable) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Consumable: ");
        __sb.Append(Consumable);
      }
      if (__isset.amount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Amount: ");
        __sb.Append(Amount);
      }
      if (UpgradeBlueprint != null && __isset.upgradeBlueprint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeBlueprint: ");
        __sb.Append(UpgradeBlueprint== null ? "<null>" : UpgradeBlueprint.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
