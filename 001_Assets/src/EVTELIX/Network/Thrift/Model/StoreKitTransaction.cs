using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class StoreKitTransaction : TBase
  {
    private string _productIdentifier;
    private string _transactionIdentifier;
    private int _quantity;
    private string _base64EncodedTransactionReceipt;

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

    public string TransactionIdentifier
    {
      get
      {
        return _transactionIdentifier;
      }
      set
      {
        __isset.transactionIdentifier = true;
        this._transactionIdentifier = value;
      }
    }

    public int Quantity
    {
      get
      {
        return _quantity;
      }
      set
      {
        __isset.quantity = true;
        this._quantity = value;
      }
    }

    public string Base64EncodedTransactionReceipt
    {
      get
      {
        return _base64EncodedTransactionReceipt;
      }
      set
      {
        __isset.base64EncodedTransactionReceipt = true;
        this._base64EncodedTransactionReceipt = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool productIdentifier;
      public bool transactionIdentifier;
      public bool quantity;
      public bool base64EncodedTransactionReceipt;
    }

    public StoreKitTransaction() {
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
              ProductIdentifier = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              TransactionIdentifier = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Quantity = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              Base64EncodedTransactionReceipt = iprot.ReadString();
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
      TStruct struc = new TStruct("StoreKitTransaction");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (ProductIdentifier != null && __isset.productIdentifier) {
        field.Name = "productIdentifier";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ProductIdentifier);
        oprot.WriteFieldEnd();
      }
      if (TransactionIdentifier != null && __isset.transactionIdentifier) {
        field.Name = "transactionIdentifier";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TransactionIdentifier);
        oprot.WriteFieldEnd();
      }
      if (__isset.quantity) {
        field.Name = "quantity";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Quantity);
        oprot.WriteFieldEnd();
      }
      if (Base64EncodedTransactionReceipt != null && __isset.base64EncodedTransactionReceipt) {
        field.Name = "base64EncodedTransactionReceipt";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Base64EncodedTransactionReceipt);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as StoreKitTransaction;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.productIdentifier == other.__isset.productIdentifier) && ((!__isset.productIdentifier) || (System.Object.Equals(ProductIdentifier, other.ProductIdentifier))))
        && ((__isset.transactionIdentifier == other.__isset.transactionIdentifier) && ((!__isset.transactionIdentifier) || (System.Object.Equals(TransactionIdentifier, other.TransactionIdentifier))))
        && ((__isset.quantity == other.__isset.quantity) && ((!__isset.quantity) || (System.Object.Equals(Quantity, other.Quantity))))
        && ((__isset.base64EncodedTransactionReceipt == other.__isset.base64EncodedTransactionReceipt) && ((!__isset.base64EncodedTransactionReceipt) || (System.Object.Equals(Base64EncodedTransactionReceipt, other.Base64EncodedTransactionReceipt))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.productIdentifier ? 0 : (ProductIdentifier.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.transactionIdentifier ? 0 : (TransactionIdentifier.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.quantity ? 0 : (Quantity.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.base64EncodedTransactionReceipt ? 0 : (Base64EncodedTransactionReceipt.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("StoreKitTransaction(");
      bool __first = true;
      if (ProductIdentifier != null && __isset.productIdentifier) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProductIdentifier: ");
        __sb.Append(ProductIdentifier);
      }
      if (TransactionIdentifier != null && __isset.transactionIdentifier) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TransactionIdentifier: ");
        __sb.Append(TransactionIdentifier);
      }
      if (__isset.quantity) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Quantity: ");
        __sb.Append(Quantity);
      }
      if (Base64EncodedTransactionReceipt != null && __isset.base64EncodedTransactionReceipt) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Base64EncodedTransactionReceipt: ");
        __sb.Append(Base64EncodedTransactionReceipt);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
