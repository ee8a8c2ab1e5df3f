using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class SyncMailResponse : TBase
  {
    private ResponseError _error;
    private MailServiceError _mailServiceError;
    private List<Mail> _addedMails;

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

    public MailServiceError MailServiceError
    {
      get
      {
        return _mailServiceError;
      }
      set
      {
        __isset.mailServiceError = true;
        this._mailServiceError = value;
      }
    }

    public List<Mail> AddedMails
    {
      get
      {
        return _addedMails;
      }
      set
      {
        __isset.addedMails = true;
        this._addedMails = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool error;
      public bool mailServiceError;
      public bool addedMails;
    }

    public SyncMailResponse() {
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
            if (field.Type == TType.I32) {
              MailServiceError = (MailServiceError)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                AddedMails = new List<Mail>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  Mail _elem2;
                  _elem2 = new Mail();
                  _elem2.Read(iprot);
                  AddedMails.Add(_elem2);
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
      TStruct struc = new TStruct("SyncMailResponse");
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
      if (__isset.mailServiceError) {
        field.Name = "mailServiceError";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)MailServiceError);
        oprot.WriteFieldEnd();
      }
      if (AddedMails != null && __isset.addedMails) {
        field.Name = "addedMails";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, AddedMails.Count));
          foreach (Mail _iter3 in AddedMails)
          {
            _iter3.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SyncMailResponse;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.error == other.__isset.error) && ((!__isset.error) || (System.Object.Equals(Error, other.Error))))
        && ((__isset.mailServiceError == other.__isset.mailServiceError) && ((!__isset.mailServiceError) || (System.Object.Equals(MailServiceError, other.MailServiceError))))
        && ((__isset.addedMails == other.__isset.addedMails) && ((!__isset.addedMails) || (TCollections.Equals(AddedMails, other.AddedMails))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.error ? 0 : (Error.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.mailServiceError ? 0 : (MailServiceError.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.addedMails ? 0 : (TCollections.GetHashCode(AddedMails)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("SyncMailResponse(");
      bool __first = true;
      if (__isset.error) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Error: ");
        __sb.Append(Error);
      }
      if (__isset.mailServiceError) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailServiceError: ");
        __sb.Append(MailServiceError);
      }
      if (AddedMails != null && __isset.addedMails) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AddedMails: ");
        __sb.Append(AddedMails);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
