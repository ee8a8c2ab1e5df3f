/*
 * Carries an optional set of profile changes: username, a second string identifier, old and new
 * password hashes as raw bytes, a version number, a clan number, an email and a boolean flag. Each
 * setter raises its __isset flag. Read fills the properties from a Thrift protocol and Write emits
 * only the flagged ones in ID order. For strings and byte arrays, Write and ToString also require
 * a non-null value. Equals and GetHashCode use the flags alone.
 */
namespace EVTELIX.Network.Thrift.Model
{
  using System;
  using global::Thrift;
  using global::Thrift.Collections;
  using global::Thrift.Protocol;
  using global::Thrift.Transport;

  [Serializable]
  public class UpdateProfileRequest : TBase, TAbstractBase
  {

    /// <summary>
    /// Setters raise the matching __isset flag even for null or empty values. Clearing a field from
    /// output therefore needs the flag reset, or, for reference types, a null value that Write
    /// skips.
    /// </summary>
    private string _username;
    public string Username
    {
      get
      {
        return _username;
      }
      set
      {
        __isset.username = true;
        this._username = value;
      }
    }

    private string _facebookId;
    public string FacebookId
    {
      get
      {
        return _facebookId;
      }
      set
      {
        __isset.facebookId = true;
        this._facebookId = value;
      }
    }

    /// <summary>
    /// The array reference is stored as given, not copied. Changes the caller makes to that array
    /// later show up in what Write sends and in ToString.
    /// </summary>
    private byte[] _oldPasswordHash;
    public byte[] OldPasswordHash
    {
      get
      {
        return _oldPasswordHash;
      }
      set
      {
        __isset.oldPasswordHash = true;
        this._oldPasswordHash = value;
      }
    }

    private byte[] _newPasswordHash;
    public byte[] NewPasswordHash
    {
      get
      {
        return _newPasswordHash;
      }
      set
      {
        __isset.newPasswordHash = true;
        this._newPasswordHash = value;
      }
    }

    private int _version;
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

    private int _clan;
    public int Clan
    {
      get
      {
        return _clan;
      }
      set
      {
        __isset.clan = true;
        this._clan = value;
      }
    }

    private string _email;
    public string Email
    {
      get
      {
        return _email;
      }
      set
      {
        __isset.email = true;
        this._email = value;
      }
    }

    private bool _subscribedToMarketingBullshit;
    public bool SubscribedToMarketingBullshit
    {
      get
      {
        return _subscribedToMarketingBullshit;
      }
      set
      {
        __isset.subscribedToMarketingBullshit = true;
        this._subscribedToMarketingBullshit = value;
      }
    }


    /// <summary>
    /// One flag per field, all false on a new instance. This is the only record of which fields are
    /// meant to be sent, since int 0 and bool false are otherwise indistinguishable from unset.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool username;
      public bool facebookId;
      public bool oldPasswordHash;
      public bool newPasswordHash;
      public bool version;
      public bool clan;
      public bool email;
      public bool subscribedToMarketingBullshit;
    }

    /// <summary>
    /// Reads fields until Stop, taking a value only when the wire type matches the field's declared
    /// type. Anything else, including unknown IDs, is skipped. Fields not on the wire keep their
    /// previous values and flags, so reusing an instance merges data.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              Username = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              FacebookId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Binary data shares the String wire type, so the check is for String, while
            // ReadBinary returns the raw bytes without text decoding.
            if (field.Type == TType.String) {
              OldPasswordHash = iprot.ReadBinary();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              NewPasswordHash = iprot.ReadBinary();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              Clan = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.String) {
              Email = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            // Field 8 is a boolean. A sender that never set it leaves it off the wire, and the
            // flag then stays false here.
            if (field.Type == TType.Bool) {
              SubscribedToMarketingBullshit = iprot.ReadBool();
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

    /// <summary>
    /// Reference-typed fields need both a non-null value and their flag to be written. Int and bool
    /// fields need only the flag. Example: with Version = 3 and nothing else set, the output holds
    /// just field 5 and then Stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UpdateProfileRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Username != null && __isset.username) {
        field.Name = "username";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Username);
        oprot.WriteFieldEnd();
      }
      if (FacebookId != null && __isset.facebookId) {
        field.Name = "facebookId";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FacebookId);
        oprot.WriteFieldEnd();
      }
      if (OldPasswordHash != null && __isset.oldPasswordHash) {
        field.Name = "oldPasswordHash";
        // Binary fields are declared with the String wire type to match the String check in Read.
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(OldPasswordHash);
        oprot.WriteFieldEnd();
      }
      if (NewPasswordHash != null && __isset.newPasswordHash) {
        field.Name = "newPasswordHash";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(NewPasswordHash);
        oprot.WriteFieldEnd();
      }
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      if (__isset.clan) {
        field.Name = "clan";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Clan);
        oprot.WriteFieldEnd();
      }
      if (Email != null && __isset.email) {
        field.Name = "email";
        field.Type = TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Email);
        oprot.WriteFieldEnd();
      }
      if (__isset.subscribedToMarketingBullshit) {
        field.Name = "subscribedToMarketingBullshit";
        field.Type = TType.Bool;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(SubscribedToMarketingBullshit);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as UpdateProfileRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Strings compare by value, but byte arrays go through System.Object.Equals and so compare
      // by reference. Two requests holding separate arrays with identical bytes are unequal. Both
      // null counts as equal.
      return ((__isset.username == other.__isset.username) && ((!__isset.username) || (System.Object.Equals(Username, other.Username))))
        && ((__isset.facebookId == other.__isset.facebookId) && ((!__isset.facebookId) || (System.Object.Equals(FacebookId, other.FacebookId))))
        && ((__isset.oldPasswordHash == other.__isset.oldPasswordHash) && ((!__isset.oldPasswordHash) || (System.Object.Equals(OldPasswordHash, other.OldPasswordHash))))
        && ((__isset.newPasswordHash == other.__isset.newPasswordHash) && ((!__isset.newPasswordHash) || (System.Object.Equals(NewPasswordHash, other.NewPasswordHash))))
        && ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.clan == other.__isset.clan) && ((!__isset.clan) || (System.Object.Equals(Clan, other.Clan))))
        && ((__isset.email == other.__isset.email) && ((!__isset.email) || (System.Object.Equals(Email, other.Email))))
        && ((__isset.subscribedToMarketingBullshit == other.__isset.subscribedToMarketingBullshit) && ((!__isset.subscribedToMarketingBullshit) || (System.Object.Equals(SubscribedToMarketingBullshit, other.SubscribedToMarketingBullshit))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Each step multiplies the running value by 397 before XORing the next field's hash, or 0
        // when unset, so field order affects the result. For byte arrays, GetHashCode is
        // reference-based, matching how Equals compares them.
        hashcode = (hashcode * 397) ^ ((!__isset.username) ? 0 : Username.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.facebookId) ? 0 : FacebookId.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.oldPasswordHash) ? 0 : OldPasswordHash.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.newPasswordHash) ? 0 : NewPasswordHash.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.version) ? 0 : Version.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.clan) ? 0 : Clan.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.email) ? 0 : Email.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.subscribedToMarketingBullshit) ? 0 : SubscribedToMarketingBullshit.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("UpdateProfileRequest(");
      // Separator counter. Unlike Equals, ToString skips a flagged string or array whose value is
      // null, so such fields do not appear in the text.
      int __tmp27 = 0;
      if (Username != null && __isset.username) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("Username: ");
        __sb.Append(Username);
      }
      if (FacebookId != null && __isset.facebookId) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("FacebookId: ");
        __sb.Append(FacebookId);
      }
      if (OldPasswordHash != null && __isset.oldPasswordHash) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("OldPasswordHash: ");
        // Append receives the array object itself rather than its bytes.
        __sb.Append(OldPasswordHash);
      }
      if (NewPasswordHash != null && __isset.newPasswordHash) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("NewPasswordHash: ");
        __sb.Append(NewPasswordHash);
      }
      if (__isset.version) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (__isset.clan) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("Clan: ");
        __sb.Append(Clan);
      }
      if (Email != null && __isset.email) {
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("Email: ");
        __sb.Append(Email);
      }
      if (__isset.subscribedToMarketingBullshit) {
        // Appended whenever flagged, even when false, since a bool cannot be null.
        if(0 < __tmp27++) { __sb.Append(", "); }
        __sb.Append("SubscribedToMarketingBullshit: ");
        __sb.Append(SubscribedToMarketingBullshit);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
