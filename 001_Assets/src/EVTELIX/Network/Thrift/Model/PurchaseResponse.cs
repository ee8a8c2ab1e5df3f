using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class PurchaseResponse : TBase
  {
    private ResponseError _error;
    private Profile _profile;
    private List<string> _processedGooglePurchaseOrderIds;
    private List<string> _processedStoreKitTransactionIdentifiers;

    public ResponseError Error
    {
      get
      {
        return _error;
      }
      set
      {
        __isset.error = true;
        this._error = value;
      }
    }

    public Profile Profile
    {
      get
      {
        return _profile;
      }
      set
      {
        __isset.profile = true;
        this._profile = value;
      }
    }

    public List<string> ProcessedGooglePurchaseOrderIds
    {
      get
      {
        return _processedGooglePurchaseOrderIds;
      }
      set
      {
        __isset.processedGooglePurchaseOrderIds = true;
        this._processedGooglePurchaseOrderIds = value;
      }
    }

    public List<string> ProcessedStoreKitTransactionIdentifiers
    {
      get
      {
        return _processedStoreKitTransactionIdentifiers;
      }
      set
      {
        __isset.processedStoreKitTransactionIdentifiers = true;
        this._processedStoreKitTransactionIdentifiers = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool error;
      public bool profile;
      public bool processedGooglePurchaseOrderIds;
      public bool processedStoreKitTransactionIdentifiers;
    }

    public PurchaseResponse() {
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
              Error = (ResponseError)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              Profile = new Profile();
              Profile.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                ProcessedGooglePurchaseOrderIds = new List<string>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  string _elem2;
                  _elem2 = iprot.ReadString();
                  ProcessedGooglePurchaseOrderIds.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                ProcessedStoreKitTransactionIdentifiers = new List<string>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  string _elem5;
                  _elem5 = iprot.ReadString();
                  ProcessedStoreKitTransactionIdentifiers.Add(_elem5);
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
      TStruct struc = new TStruct("PurchaseResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.error) {
        field.Name = "error";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Error);
        oprot.WriteFieldEnd();
      }
      if (Profile != null && __isset.profile) {
        field.Name = "profile";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        Profile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ProcessedGooglePurchaseOrderIds != null && __isset.processedGooglePurchaseOrderIds) {
        field.Name = "processedGooglePurchaseOrderIds";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.String, ProcessedGooglePurchaseOrderIds.Count));
          foreach (string _iter6 in ProcessedGooglePurchaseOrderIds)
          {
            oprot.WriteString(_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ProcessedStoreKitTransactionIdentifiers != null && __isset.processedStoreKitTransactionIdentifiers) {
        field.Name = "processedStoreKitTransactionIdentifiers";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.String, ProcessedStoreKitTransactionIdentifiers.Count));
          foreach (string _iter7 in ProcessedStoreKitTransactionIdentifiers)
          {
            oprot.WriteString(_iter7);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as PurchaseResponse;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.error == other.__isset.error) && ((!__isset.error) || (System.Object.Equals(Error, other.Error))))
        && ((__isset.profile == other.__isset.profile) && ((!__isset.profile) || (System.Object.Equals(Profile, other.Profile))))
        && ((__isset.processedGooglePurchaseOrderIds == other.__isset.processedGooglePurchaseOrderIds) && ((!__isset.processedGooglePurchaseOrderIds) || (TCollections.Equals(ProcessedGooglePurchaseOrderIds, other.ProcessedGooglePurchaseOrderIds))))
        && ((__isset.processedStoreKitTransactionIdentifiers == other.__isset.processedStoreKitTransactionIdentifiers) && ((!__isset.processedStoreKitTransactionIdentifiers) || (TCollections.Equals(ProcessedStoreKitTransactionIdentifiers, other.ProcessedStoreKitTransactionIdentifiers))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.error ? 0 : (Error.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.profile ? 0 : (Profile.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.processedGooglePurchaseOrderIds ? 0 : (TCollections.GetHashCode(ProcessedGooglePurchaseOrderIds)));
        hashcode = (hashcode * 397) ^ (!__isset.processedStoreKitTransactionIdentifiers ? 0 : (TCollections.GetHashCode(ProcessedStoreKitTransactionIdentifiers)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("PurchaseResponse(");
      bool __first = true;
      if (__isset.error) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Error: ");
        __sb.Append(Error);
      }
      if (Profile != null && __isset.profile) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Profile: ");
        __sb.Append(Profile== null ? "<null>" : Profile.ToString());
      }
      if (ProcessedGooglePurchaseOrderIds != null && __isset.processedGooglePurchaseOrderIds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProcessedGooglePurchaseOrderIds: ");
        __sb.Append(ProcessedGooglePurchaseOrderIds);
      }
      if (ProcessedStoreKitTransactionIdentifiers != null && __isset.processedStoreKitTransactionIdentifiers) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProcessedStoreKitTransactionIdentifiers: ");
        __sb.Append(ProcessedStoreKitTransactionIdentifiers);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
