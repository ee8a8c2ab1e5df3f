using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class SendMailRequest : TBase
  {
    private MailType _type;
    private string _header;
    private string _body;
    private THashSet<MailAddress> _recipients;
    private bool _keepInSentBox;

    public MailType Type
    {
      get
      {
        return _type;
      }
      set
      {
        __isset.type = true;
        this._type = value;
      }
    }

    public string Header
    {
      get
      {
        return _header;
      }
      set
      {
        __isset.header = true;
        this._header = value;
      }
    }

    public string Body
    {
      get
      {
        return _body;
      }
      set
      {
        __isset.body = true;
        this._body = value;
      }
    }

    public THashSet<MailAddress> Recipients
    {
      get
      {
        return _recipients;
      }
      set
      {
        __isset.recipients = true;
        this._recipients = value;
      }
    }

    public bool KeepInSentBox
    {
      get
      {
        return _keepInSentBox;
      }
      set
      {
        __isset.keepInSentBox = true;
        this._keepInSentBox = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool type;
      public bool header;
      public bool body;
      public bool recipients;
      public bool keepInSentBox;
    }

    public SendMailRequest() {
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
              Type = (MailType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Header = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Body = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Set) {
              {
                Recipients = new THashSet<MailAddress>();
                TSet _set0 = iprot.ReadSetBegin();
                for (int _i1 = 0; _i1 < _set0.Count; ++_i1)
                {
                  MailAddress _elem2;
                  _elem2 = new MailAddress();
                  _elem2.Read(iprot);
                  Recipients.Add(_elem2);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              KeepInSentBox = iprot.ReadBool();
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
      TStruct struc = new TStruct("SendMailRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.type) {
        field.Name = "type";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Type);
        oprot.WriteFieldEnd();
      }
      if (Header != null && __isset.header) {
        field.Name = "header";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Header);
        oprot.WriteFieldEnd();
      }
      if (Body != null && __isset.body) {
        field.Name = "body";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Body);
        oprot.WriteFieldEnd();
      }
      if (Recipients != null && __isset.recipients) {
        field.Name = "recipients";
        field.Type = TType.Set;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new TSet(TType.Struct, Recipients.Count));
          foreach (MailAddress _iter3 in Recipients)
          {
            _iter3.Write(oprot);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.keepInSentBox) {
        field.Name = "keepInSentBox";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(KeepInSentBox);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as SendMailRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.type == other.__isset.type) && ((!__isset.type) || (System.Object.Equals(Type, other.Type))))
        && ((__isset.header == other.__isset.header) && ((!__isset.header) || (System.Object.Equals(Header, other.Header))))
        && ((__isset.body == other.__isset.body) && ((!__isset.body) || (System.Object.Equals(Body, other.Body))))
        && ((__isset.recipients == other.__isset.recipients) && ((!__isset.recipients) || (TCollections.Equals(Recipients, other.Recipients))))
        && ((__isset.keepInSentBox == other.__isset.keepInSentBox) && ((!__isset.keepInSentBox) || (System.Object.Equals(KeepInSentBox, other.KeepInSentBox))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.type ? 0 : (Type.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.header ? 0 : (Header.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.body ? 0 : (Body.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.recipients ? 0 : (TCollections.GetHashCode(Recipients)));
        hashcode = (hashcode * 397) ^ (!__isset.keepInSentBox ? 0 : (KeepInSentBox.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("SendMailRequest(");
      bool __first = true;
      if (__isset.type) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Type: ");
        __sb.Append(Type);
      }
      if (Header != null && __isset.header) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Header: ");
        __sb.Append(Header);
      }
      if (Body != null && __isset.body) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Body: ");
        __sb.Append(Body);
      }
      if (Recipients != null && __isset.recipients) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Recipients: ");
        __sb.Append(Recipients);
      }
      if (__isset.keepInSentBox) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("KeepInSentBox: ");
        __sb.Append(KeepInSentBox);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
