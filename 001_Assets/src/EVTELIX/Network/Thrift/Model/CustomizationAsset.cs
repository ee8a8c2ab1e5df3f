using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class CustomizationAsset : TBase
  {
    private int _id;
    private string _assetName;
    private int _priceId;
    private int _paintPriceId;
    private bool _buyingUnlockable;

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

    public string AssetName
    {
      get
      {
        return _assetName;
      }
      set
      {
        __isset.assetName = true;
        this._assetName = value;
      }
    }

    public int PriceId
    {
      get
      {
        return _priceId;
      }
      set
      {
        __isset.priceId = true;
        this._priceId = value;
      }
    }

    public int PaintPriceId
    {
      get
      {
        return _paintPriceId;
      }
      set
      {
        __isset.paintPriceId = true;
        this._paintPriceId = value;
      }
    }

    public bool BuyingUnlockable
    {
      get
      {
        return _buyingUnlockable;
      }
      set
      {
        __isset.buyingUnlockable = true;
        this._buyingUnlockable = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool id;
      public bool assetName;
      public bool priceId;
      public bool paintPriceId;
      public bool buyingUnlockable;
    }

    public CustomizationAsset() {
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
            if (field.Type == TType.String) {
              AssetName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              PriceId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              PaintPriceId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              BuyingUnlockable = iprot.ReadBool();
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
      TStruct struc = new TStruct("CustomizationAsset");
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
      if (AssetName != null && __isset.assetName) {
        field.Name = "assetName";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AssetName);
        oprot.WriteFieldEnd();
      }
      if (__isset.priceId) {
        field.Name = "priceId";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PriceId);
        oprot.WriteFieldEnd();
      }
      if (__isset.paintPriceId) {
        field.Name = "paintPriceId";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PaintPriceId);
        oprot.WriteFieldEnd();
      }
      if (__isset.buyingUnlockable) {
        field.Name = "buyingUnlockable";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(BuyingUnlockable);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CustomizationAsset;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.id == other.__isset.id) && ((!__isset.id) || (System.Object.Equals(Id, other.Id))))
        && ((__isset.assetName == other.__isset.assetName) && ((!__isset.assetName) || (System.Object.Equals(AssetName, other.AssetName))))
        && ((__isset.priceId == other.__isset.priceId) && ((!__isset.priceId) || (System.Object.Equals(PriceId, other.PriceId))))
        && ((__isset.paintPriceId == other.__isset.paintPriceId) && ((!__isset.paintPriceId) || (System.Object.Equals(PaintPriceId, other.PaintPriceId))))
        && ((__isset.buyingUnlockable == other.__isset.buyingUnlockable) && ((!__isset.buyingUnlockable) || (System.Object.Equals(BuyingUnlockable, other.BuyingUnlockable))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.id ? 0 : (Id.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.assetName ? 0 : (AssetName.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.priceId ? 0 : (PriceId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.paintPriceId ? 0 : (PaintPriceId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.buyingUnlockable ? 0 : (BuyingUnlockable.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("CustomizationAsset(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (AssetName != null && __isset.assetName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AssetName: ");
        __sb.Append(AssetName);
      }
      if (__isset.priceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PriceId: ");
        __sb.Append(PriceId);
      }
      if (__isset.paintPriceId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PaintPriceId: ");
        __sb.Append(PaintPriceId);
      }
      if (__isset.buyingUnlockable) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BuyingUnlockable: ");
        __sb.Append(BuyingUnlockable);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
