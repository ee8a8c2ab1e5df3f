using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class PasswordRecoveryResponse : TBase
  {
    private bool _emailSent;

    public bool EmailSent
    {
      get
      {
        return _emailSent;
      }
      set
      {
        __isset.emailSent = true;
        this._emailSent = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool emailSent;
    }

    public PasswordRecoveryResponse() {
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
            if (field.Type == TType.Bool) {
              EmailSent = iprot.ReadBool();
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
      TStruct struc = new TStruct("PasswordRecoveryResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.emailSent) {
        field.Name = "emailSent";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(EmailSent);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as PasswordRecoveryResponse;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.emailSent == other.__isset.emailSent) && ((!__isset.emailSent) || (System.Object.Equals(EmailSent, other.EmailSent))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.emailSent ? 0 : (EmailSent.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("PasswordRecoveryResponse(");
      bool __first = true;
      if (__isset.emailSent) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailSent: ");
        __sb.Append(EmailSent);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
