using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class PurchaseRequest : TBase
  {
    private int _profileVersion;
    private List<GooglePurchase> _googlePurchases;
    private List<StoreKitTransaction> _storeKitTransactions;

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

    public List<GooglePurchase> GooglePurchases
    {
      get
      {
        return _googlePurchases;
      }
      set
      {
        __isset.googlePurchases = true;
        this._googlePurchases = value;
      }
    }

    public List<StoreKitTransaction> StoreKitTransactions
    {
      get
      {
        return _storeKitTransactions;
      }
      set
      {
        __isset.storeKitTransactions = true;
        this._storeKitTransactions = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool profileVersion;
      public bool googlePurchases;
      public bool storeKitTransactions;
    }

    public PurchaseRequest() {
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
            if (field.Type == TType.List) {
              {
                GooglePurchases = new List<GooglePurchase>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  GooglePurchase _elem2;
                  _elem2 = new GooglePurchase();
                  _elem2.Read(iprot);
                  GooglePurchases.Add(_elem2);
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
                StoreKitTransactions = new List<StoreKitTransaction>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  StoreKitTransaction _elem5;
                  _elem5 = new StoreKitTransaction();
                  _elem5.Read(iprot);
                  StoreKitTransactions.Add(_elem5);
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
      TStruct struc = new TStruct("PurchaseRequest");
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
      if (GooglePurchases != null && __isset.googlePurchases) {
        field.Name = "googlePurchases";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, GooglePurchases.Count));
          foreach (GooglePurchase _iter6 in GooglePurchases)
          {
            _iter6.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (StoreKitTransactions != null && __isset.storeKitTransactions) {
        field.Name = "storeKitTransactions";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, StoreKitTransactions.Count));
          foreach (StoreKitTransaction _iter7 in StoreKitTransactions)
          {
            _iter7.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as PurchaseRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.googlePurchases == other.__isset.googlePurchases) && ((!__isset.googlePurchases) || (TCollections.Equals(GooglePurchases, other.GooglePurchases))))
        && ((__isset.storeKitTransactions == other.__isset.storeKitTransactions) && ((!__isset.storeKitTransactions) || (TCollections.Equals(StoreKitTransactions, other.StoreKitTransactions))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.profileVersion ? 0 : (ProfileVersion.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.googlePurchases ? 0 : (TCollections.GetHashCode(GooglePurchases)));
        hashcode = (hashcode * 397) ^ (!__isset.storeKitTransactions ? 0 : (TCollections.GetHashCode(StoreKitTransactions)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("PurchaseRequest(");
      bool __first = true;
      if (__isset.profileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (GooglePurchases != null && __isset.googlePurchases) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GooglePurchases: ");
        __sb.Append(GooglePurchases);
      }
      if (StoreKitTransactions != null && __isset.storeKitTransactions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StoreKitTransactions: ");
        __sb.Append(StoreKitTransactions);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
