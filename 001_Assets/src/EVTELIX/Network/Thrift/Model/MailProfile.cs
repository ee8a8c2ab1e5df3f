using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class MailProfile : TBase
  {
    private int _version;
    private int _headerSize;
    private int _bodySize;

    public int Version
    {
      get
      {
        return _version;
      }
      set
      {
        __isset.version = true;
        this._version = value;
      }
    }

    public int HeaderSize
    {
      get
      {
        return _headerSize;
      }
      set
      {
        __isset.headerSize = true;
        this._headerSize = value;
      }
    }

    public int BodySize
    {
      get
      {
        return _bodySize;
      }
      set
      {
        __isset.bodySize = true;
        this._bodySize = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool version;
      public bool headerSize;
      public bool bodySize;
    }

    public MailProfile() {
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
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              HeaderSize = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              BodySize = iprot.ReadI32();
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
      TStruct struc = new TStruct("MailProfile");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      if (__isset.headerSize) {
        field.Name = "headerSize";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(HeaderSize);
        oprot.WriteFieldEnd();
      }
      if (__isset.bodySize) {
        field.Name = "bodySize";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BodySize);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as MailProfile;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.headerSize == other.__isset.headerSize) && ((!__isset.headerSize) || (System.Object.Equals(HeaderSize, other.HeaderSize))))
        && ((__isset.bodySize == other.__isset.bodySize) && ((!__isset.bodySize) || (System.Object.Equals(BodySize, other.BodySize))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.version ? 0 : (Version.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.headerSize ? 0 : (HeaderSize.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.bodySize ? 0 : (BodySize.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("MailProfile(");
      bool __first = true;
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (__isset.headerSize) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HeaderSize: ");
        __sb.Append(HeaderSize);
      }
      if (__isset.bodySize) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BodySize: ");
        __sb.Append(BodySize);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
