using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class SyncMailRequest : TBase
  {
    private MailBoxType _mailBoxType;
    private List<long> _existingMails;
    private List<long> _deletedMails;

    public MailBoxType MailBoxType
    {
      get
      {
        return _mailBoxType;
      }
      set
      {
        __isset.mailBoxType = true;
        this._mailBoxType = value;
      }
    }

    public List<long> ExistingMails
    {
      get
      {
        return _existingMails;
      }
      set
      {
        __isset.existingMails = true;
        this._existingMails = value;
      }
    }

    public List<long> DeletedMails
    {
      get
      {
        return _deletedMails;
      }
      set
      {
        __isset.deletedMails = true;
        this._deletedMails = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool mailBoxType;
      public bool existingMails;
      public bool deletedMails;
    }

    public SyncMailRequest() {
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
              MailBoxType = (MailBoxType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                ExistingMails = new List<long>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  long _elem2;
                  _elem2 = iprot.ReadI64();
                  ExistingMails.Add(_elem2);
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
                DeletedMails = new List<long>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  long _elem5;
                  _elem5 = iprot.ReadI64();
                  DeletedMails.Add(_elem5);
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
      TStruct struc = new TStruct("SyncMailRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.mailBoxType) {
        field.Name = "mailBoxType";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)MailBoxType);
        oprot.WriteFieldEnd();
      }
      if (ExistingMails != null && __isset.existingMails) {
        field.Name = "existingMails";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I64, ExistingMails.Count));
          foreach (long _iter6 in ExistingMails)
          {
            oprot.WriteI64(_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (DeletedMails != null && __isset.deletedMails) {
        field.Name = "deletedMails";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I64, DeletedMails.Count));
          foreach (long _iter7 in DeletedMails)
          {
            oprot.WriteI64(_iter7);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SyncMailRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.mailBoxType == other.__isset.mailBoxType) && ((!__isset.mailBoxType) || (System.Object.Equals(MailBoxType, other.MailBoxType))))
        && ((__isset.existingMails == other.__isset.existingMails) && ((!__isset.existingMails) || (TCollections.Equals(ExistingMails, other.ExistingMails))))
        && ((__isset.deletedMails == other.__isset.deletedMails) && ((!__isset.deletedMails) || (TCollections.Equals(DeletedMails, other.DeletedMails))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.mailBoxType ? 0 : (MailBoxType.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.existingMails ? 0 : (TCollections.GetHashCode(ExistingMails)));
        hashcode = (hashcode * 397) ^ (!__isset.deletedMails ? 0 : (TCollections.GetHashCode(DeletedMails)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("SyncMailRequest(");
      bool __first = true;
      if (__isset.mailBoxType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailBoxType: ");
        __sb.Append(MailBoxType);
      }
      if (ExistingMails != null && __isset.existingMails) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExistingMails: ");
        __sb.Append(ExistingMails);
      }
      if (DeletedMails != null && __isset.deletedMails) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeletedMails: ");
        __sb.Append(DeletedMails);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
