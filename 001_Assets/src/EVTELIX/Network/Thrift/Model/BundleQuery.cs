using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class BundleQuery : TBase
  {
    private int _version;
    private string _hash;
    private GpuFamily _gpuFamily;
    private TextureQuality _textureQuality;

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

    public string Hash
    {
      get
      {
        return _hash;
      }
      set
      {
        __isset.hash = true;
        this._hash = value;
      }
    }

    public GpuFamily GpuFamily
    {
      get
      {
        return _gpuFamily;
      }
      set
      {
        __isset.gpuFamily = true;
        this._gpuFamily = value;
      }
    }

    public TextureQuality TextureQuality
    {
      get
      {
        return _textureQuality;
      }
      set
      {
        __isset.textureQuality = true;
        this._textureQuality = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool version;
      public bool hash;
      public bool gpuFamily;
      public bool textureQuality;
    }

    public BundleQuery() {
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
            if (field.Type == TType.String) {
              Hash = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              GpuFamily = (GpuFamily)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              TextureQuality = (TextureQuality)iprot.ReadI32();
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
      TStruct struc = new TStruct("BundleQuery");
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
      if (Hash != null && __isset.hash) {
        field.Name = "hash";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Hash);
        oprot.WriteFieldEnd();
      }
      if (__isset.gpuFamily) {
        field.Name = "gpuFamily";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)GpuFamily);
        oprot.WriteFieldEnd();
      }
      if (__isset.textureQuality) {
        field.Name = "textureQuality";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)TextureQuality);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as BundleQuery;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.hash == other.__isset.hash) && ((!__isset.hash) || (System.Object.Equals(Hash, other.Hash))))
        && ((__isset.gpuFamily == other.__isset.gpuFamily) && ((!__isset.gpuFamily) || (System.Object.Equals(GpuFamily, other.GpuFamily))))
        && ((__isset.textureQuality == other.__isset.textureQuality) && ((!__isset.textureQuality) || (System.Object.Equals(TextureQuality, other.TextureQuality))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.version ? 0 : (Version.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.hash ? 0 : (Hash.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.gpuFamily ? 0 : (GpuFamily.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.textureQuality ? 0 : (TextureQuality.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("BundleQuery(");
      bool __first = true;
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (Hash != null && __isset.hash) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Hash: ");
        __sb.Append(Hash);
      }
      if (__isset.gpuFamily) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GpuFamily: ");
        __sb.Append(GpuFamily);
      }
      if (__isset.textureQuality) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TextureQuality: ");
        __sb.Append(TextureQuality);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
