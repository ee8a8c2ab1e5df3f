using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class GooglePurchase : TBase
  {
    private string _orderId;
    private string _originalJson;
    private string _signature;
    private string _productIdentifier;

    public string OrderId
    {
      get
      {
        return _orderId;
      }
      set
      {
        __isset.orderId = true;
        this._orderId = value;
      }
    }

    public string OriginalJson
    {
      get
      {
        return _originalJson;
      }
      set
      {
        __isset.originalJson = true;
        this._originalJson = value;
      }
    }

    public string Signature
    {
      get
      {
        return _signature;
      }
      set
      {
        __isset.signature = true;
        this._signature = value;
      }
    }

    public string ProductIdentifier
    {
      get
      {
        return _productIdentifier;
      }
      set
      {
        __isset.productIdentifier = true;
        this._productIdentifier = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool orderId;
      public bool originalJson;
      public bool signature;
      public bool productIdentifier;
    }

    public GooglePurchase() {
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
            if (field.Type == TType.String) {
              OrderId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              OriginalJson = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Signature = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              ProductIdentifier = iprot.ReadString();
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
      TStruct struc = new TStruct("GooglePurchase");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (OrderId != null && __isset.orderId) {
        field.Name = "orderId";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(OrderId);
        oprot.WriteFieldEnd();
      }
      if (OriginalJson != null && __isset.originalJson) {
        field.Name = "originalJson";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(OriginalJson);
        oprot.WriteFieldEnd();
      }
      if (Signature != null && __isset.signature) {
        field.Name = "signature";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Signature);
        oprot.WriteFieldEnd();
      }
      if (ProductIdentifier != null && __isset.productIdentifier) {
        field.Name = "productIdentifier";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ProductIdentifier);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as GooglePurchase;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.orderId == other.__isset.orderId) && ((!__isset.orderId) || (System.Object.Equals(OrderId, other.OrderId))))
        && ((__isset.originalJson == other.__isset.originalJson) && ((!__isset.originalJson) || (System.Object.Equals(OriginalJson, other.OriginalJson))))
        && ((__isset.signature == other.__isset.signature) && ((!__isset.signature) || (System.Object.Equals(Signature, other.Signature))))
        && ((__isset.productIdentifier == other.__isset.productIdentifier) && ((!__isset.productIdentifier) || (System.Object.Equals(ProductIdentifier, other.ProductIdentifier))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.orderId ? 0 : (OrderId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.originalJson ? 0 : (OriginalJson.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.signature ? 0 : (Signature.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.productIdentifier ? 0 : (ProductIdentifier.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("GooglePurchase(");
      bool __first = true;
      if (OrderId != null && __isset.orderId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OrderId: ");
        __sb.Append(OrderId);
      }
      if (OriginalJson != null && __isset.originalJson) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OriginalJson: ");
        __sb.Append(OriginalJson);
      }
      if (Signature != null && __isset.signature) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Signature: ");
        __sb.Append(Signature);
      }
      if (ProductIdentifier != null && __isset.productIdentifier) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProductIdentifier: ");
        __sb.Append(ProductIdentifier);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
