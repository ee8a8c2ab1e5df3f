using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class LoginRequest : TBase
  {
    private long _userId;
    private byte[] _password;
    private string _usernameOrEmail;
    private string _facebookAccessToken;
    private int _revision;
    private string _version;
    private Platform _platform;
    private DeviceInfo _deviceInfo;

    public long UserId
    {
      get
      {
        return _userId;
      }
      set
      {
        __isset.userId = true;
        this._userId = value;
      }
    }

    public byte[] Password
    {
      get
      {
        return _password;
      }
      set
      {
        __isset.password = true;
        this._password = value;
      }
    }

    public string UsernameOrEmail
    {
      get
      {
        return _usernameOrEmail;
      }
      set
      {
        __isset.usernameOrEmail = true;
        this._usernameOrEmail = value;
      }
    }

    public string FacebookAccessToken
    {
      get
      {
        return _facebookAccessToken;
      }
      set
      {
        __isset.facebookAccessToken = true;
        this._facebookAccessToken = value;
      }
    }

    public int Revision
    {
      get
      {
        return _revision;
      }
      set
      {
        __isset.revision = true;
        this._revision = value;
      }
    }

    public string Version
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

    public Platform Platform
    {
      get
      {
        return _platform;
      }
      set
      {
        __isset.platform = true;
        this._platform = value;
      }
    }

    public DeviceInfo DeviceInfo
    {
      get
      {
        return _deviceInfo;
      }
      set
      {
        __isset.deviceInfo = true;
        this._deviceInfo = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool userId;
      public bool password;
      public bool usernameOrEmail;
      public bool facebookAccessToken;
      public bool revision;
      public bool version;
      public bool platform;
      public bool deviceInfo;
    }

    public LoginRequest() {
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
            if (field.Type == TType.I64) {
              UserId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Password = iprot.ReadBinary();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              UsernameOrEmail = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              FacebookAccessToken = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Revision = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.String) {
              Version = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              Platform = (Platform)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              DeviceInfo = new DeviceInfo();
              DeviceInfo.Read(iprot);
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
      TStruct struc = new TStruct("LoginRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.userId) {
        field.Name = "userId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(UserId);
        oprot.WriteFieldEnd();
      }
      if (Password != null && __isset.password) {
        field.Name = "password";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(Password);
        oprot.WriteFieldEnd();
      }
      if (UsernameOrEmail != null && __isset.usernameOrEmail) {
        field.Name = "usernameOrEmail";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(UsernameOrEmail);
        oprot.WriteFieldEnd();
      }
      if (FacebookAccessToken != null && __isset.facebookAccessToken) {
        field.Name = "facebookAccessToken";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FacebookAccessToken);
        oprot.WriteFieldEnd();
      }
      if (__isset.revision) {
        field.Name = "revision";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Revision);
        oprot.WriteFieldEnd();
      }
      if (Version != null && __isset.version) {
        field.Name = "version";
        field.Type = TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Version);
        oprot.WriteFieldEnd();
      }
      if (__isset.platform) {
        field.Name = "platform";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Platform);
        oprot.WriteFieldEnd();
      }
      if (DeviceInfo != null && __isset.deviceInfo) {
        field.Name = "deviceInfo";
        field.Type = TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        DeviceInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as LoginRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.userId == other.__isset.userId) && ((!__isset.userId) || (System.Object.Equals(UserId, other.UserId))))
        && ((__isset.password == other.__isset.password) && ((!__isset.password) || (TCollections.Equals(Password, other.Password))))
        && ((__isset.usernameOrEmail == other.__isset.usernameOrEmail) && ((!__isset.usernameOrEmail) || (System.Object.Equals(UsernameOrEmail, other.UsernameOrEmail))))
        && ((__isset.facebookAccessToken == other.__isset.facebookAccessToken) && ((!__isset.facebookAccessToken) || (System.Object.Equals(FacebookAccessToken, other.FacebookAccessToken))))
        && ((__isset.revision == other.__isset.revision) && ((!__isset.revision) || (System.Object.Equals(Revision, other.Revision))))
        && ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.platform == other.__isset.platform) && ((!__isset.platform) || (System.Object.Equals(Platform, other.Platform))))
        && ((__isset.deviceInfo == other.__isset.deviceInfo) && ((!__isset.deviceInfo) || (System.Object.Equals(DeviceInfo, other.DeviceInfo))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.userId ? 0 : (UserId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.password ? 0 : (TCollections.GetHashCode(Password)));
        hashcode = (hashcode * 397) ^ (!__isset.usernameOrEmail ? 0 : (UsernameOrEmail.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.facebookAccessToken ? 0 : (FacebookAccessToken.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.revision ? 0 : (Revision.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.version ? 0 : (Version.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.platform ? 0 : (Platform.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.deviceInfo ? 0 : (DeviceInfo.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("LoginRequest(");
      bool __first = true;
      if (__isset.userId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UserId: ");
        __sb.Append(UserId);
      }
      if (Password != null && __isset.password) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Password: ");
        __sb.Append(Password);
      }
      if (UsernameOrEmail != null && __isset.usernameOrEmail) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UsernameOrEmail: ");
        __sb.Append(UsernameOrEmail);
      }
      if (FacebookAccessToken != null && __isset.facebookAccessToken) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FacebookAccessToken: ");
        __sb.Append(FacebookAccessToken);
      }
      if (__isset.revision) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Revision: ");
        __sb.Append(Revision);
      }
      if (Version != null && __isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (__isset.platform) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Platform: ");
        __sb.Append(Platform);
      }
      if (DeviceInfo != null && __isset.deviceInfo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceInfo: ");
        __sb.Append(DeviceInfo== null ? "<null>" : DeviceInfo.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
