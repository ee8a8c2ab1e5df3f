using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class CheckMailRequest : TBase
  {
    private MailBoxType _mailBoxType;
    private int _existingMailsCount;
    private long _lastMailId;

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

    public int ExistingMailsCount
    {
      get
      {
        return _existingMailsCount;
      }
      set
      {
        __isset.existingMailsCount = true;
        this._existingMailsCount = value;
      }
    }

    public long LastMailId
    {
      get
      {
        return _lastMailId;
      }
      set
      {
        __isset.lastMailId = true;
        this._lastMailId = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool mailBoxType;
      public bool existingMailsCount;
      public bool lastMailId;
    }

    public CheckMailRequest() {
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
            if (field.Type == TType.I32) {
              ExistingMailsCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64) {
              LastMailId = iprot.ReadI64();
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
      TStruct struc = new TStruct("CheckMailRequest");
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
      if (__isset.existingMailsCount) {
        field.Name = "existingMailsCount";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ExistingMailsCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastMailId) {
        field.Name = "lastMailId";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(LastMailId);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CheckMailRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.mailBoxType == other.__isset.mailBoxType) && ((!__isset.mailBoxType) || (System.Object.Equals(MailBoxType, other.MailBoxType))))
        && ((__isset.existingMailsCount == other.__isset.existingMailsCount) && ((!__isset.existingMailsCount) || (System.Object.Equals(ExistingMailsCount, other.ExistingMailsCount))))
        && ((__isset.lastMailId == other.__isset.lastMailId) && ((!__isset.lastMailId) || (System.Object.Equals(LastMailId, other.LastMailId))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.mailBoxType ? 0 : (MailBoxType.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.existingMailsCount ? 0 : (ExistingMailsCount.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.lastMailId ? 0 : (LastMailId.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("CheckMailRequest(");
      bool __first = true;
      if (__isset.mailBoxType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailBoxType: ");
        __sb.Append(MailBoxType);
      }
      if (__isset.existingMailsCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExistingMailsCount: ");
        __sb.Append(ExistingMailsCount);
      }
      if (__isset.lastMailId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastMailId: ");
        __sb.Append(LastMailId);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
