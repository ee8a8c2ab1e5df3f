/*
 * Carries one customization order: the target player car ID, the full customization, an optional
 * preset name, the profile and player car version numbers, and the expected price, as Thrift
 * fields 1 to 6. Setters raise flags in __isset, and Read, Write, Equals, GetHashCode and ToString
 * all go by those flags. The value-type fields (IDs 1, 4 and 5) are written whenever they are
 * flagged, because they cannot be null. The reference fields must also be non-null to be written.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model 
{
  /// <summary>
  /// A player customization
  /// </summary>
  [Serializable]
  public class CustomizeRequest : TBase
  {
    /// <summary>
    /// As value types, the ID and version fields read 0 when never set. Only __isset tells an unset
    /// ID apart from an explicit 0, and an unflagged 0 is not sent.
    /// </summary>
    private long _playerCarId;
    private Customization _customization;
    private string _name;
    /// <summary>
    /// The profile version is an I32 while the car version is an I64. Read accepts field 4 only as
    /// I32 and field 5 only as I64, and skips any other type.
    /// </summary>
    private int _profileVersion;
    private long _playerCarVersion;
    private Price _customizationPrice;

    /// <summary>
    /// A public field, so callers can clear single flags directly, for example to leave Name out so
    /// it is not written.
    /// </summary>
    public Isset __isset;

    public CustomizeRequest() {
    }

    /// <summary>
    /// The player car Id being modified
    /// </summary>
    public long PlayerCarId
    {
      get
      {
        return _playerCarId;
      }
      set
      {
        __isset.playerCarId = true;
        this._playerCarId = value;
      }
    }

    /// <summary>
    /// This is the entirety of the customization.
    /// </summary>
    public Customization Customization
    {
      get
      {
        return _customization;
      }
      set
      {
        __isset.customization = true;
        this._customization = value;
      }
    }

    /// <summary>
    /// Optional name for the preset if different that a default one is to be used
    /// </summary>
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Setting Name to null still raises the flag. Write and ToString skip a null name, but
        // Equals compares it as set.
        __isset.name = true;
        this._name = value;
      }
    }

    /// <summary>
    /// The version of the player at the time this customization was done
    /// </summary>
    public int ProfileVersion
    {
      get
      {
        return _profileVersion;
      }
      set
      {
        __isset.profileVersion = true;
        this._profileVersion = value;
      }
    }

    /// <summary>
    /// The version of the Player Car at the time the customization was done
    /// </summary>
    public long PlayerCarVersion
    {
      get
      {
        return _playerCarVersion;
      }
      set
      {
        __isset.playerCarVersion = true;
        this._playerCarVersion = value;
      }
    }

    /// <summary>
    /// This is the expected customization cost.
    /// </summary>
    public Price CustomizationPrice
    {
      get
      {
        return _customizationPrice;
      }
      set
      {
        __isset.customizationPrice = true;
        this._customizationPrice = value;
      }
    }


    [Serializable]
    public struct Isset {
      public bool playerCarId;
      public bool customization;
      public bool name;
      public bool profileVersion;
      public bool playerCarVersion;
      public bool customizationPrice;
    }

    /// <summary>
    /// Loops over field headers until Stop, dispatching on ID. A known ID with the wrong wire type,
    /// or an unknown ID, is skipped so the stream stays aligned. Fields not present keep whatever
    /// this instance held before.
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
            if (field.Type == TType.I64) {
              PlayerCarId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              // The nested struct is created and then filled in place. Its own Read consumes its
              // fields through its own Stop marker before control returns to this loop.
              Customization = new Customization();
              Customization.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              ProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I64) {
              PlayerCarVersion = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              // The price is read the same way as the customization, as a nested struct that reads
              // itself.
              CustomizationPrice = new Price();
              CustomizationPrice.Read(iprot);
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
    /// Emits the flagged fields in ID order, then the Stop marker. The IDs and wire types here must
    /// match the cases in Read, or the receiver skips the field.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("CustomizeRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // No null check is needed, since a long always has a value. The flag alone decides whether
      // field 1 is sent.
      if (__isset.playerCarId) {
        field.Name = "playerCarId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarId);
        oprot.WriteFieldEnd();
      }
      if (Customization != null && __isset.customization) {
        field.Name = "customization";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        Customization.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (__isset.profileVersion) {
        field.Name = "profileVersion";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProfileVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarVersion) {
        field.Name = "playerCarVersion";
        field.Type = TType.I64;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarVersion);
        oprot.WriteFieldEnd();
      }
      if (CustomizationPrice != null && __isset.customizationPrice) {
        field.Name = "customizationPrice";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        CustomizationPrice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CustomizeRequest;
      if (other == null) {
        return false;
      }
      if (ReferenceEquals(this, other)) {
        return true;
      }
      // Both sides must agree on every flag, and only flagged fields are compared through
      // object.Equals. That boxes the numeric values and defers to the nested types' own Equals
      // for Customization and Price.
      return ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (object.Equals(PlayerCarId, other.PlayerCarId))))
        && ((__isset.customization == other.__isset.customization) && ((!__isset.customization) || (object.Equals(Customization, other.Customization))))
        && ((__isset.name == other.__isset.name) && ((!__isset.name) || (object.Equals(Name, other.Name))))
        && ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
        && ((__isset.customizationPrice == other.__isset.customizationPrice) && ((!__isset.customizationPrice) || (object.Equals(CustomizationPrice, other.CustomizationPrice))));
    }

    /// <summary>
    /// Uses the same 397-multiply XOR fold as the other models, with 0 for each unflagged field, so
    /// objects that Equals calls equal get the same hash.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
            unchecked {
        hashcode = (hashcode * 397) ^ ((!__isset.playerCarId) ? (0) : (PlayerCarId.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.customization) ? (0) : (Customization.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.name) ? (0) : (Name.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.profileVersion) ? (0) : (ProfileVersion.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.playerCarVersion) ? (0) : (PlayerCarVersion.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.customizationPrice) ? (0) : (CustomizationPrice.GetHashCode()));
      }
      return hashcode;
    }

    /// <summary>
    /// Prints the flagged fields, and the reference fields only when non-null. The first one
    /// appended clears __first so the later ones are prefixed with ", ".
    /// </summary>
    public override string ToString() {
      var __sb = new global::Thrift.Collections.TStringBuilder("CustomizeRequest(");
      bool __first = true;
      if (__isset.playerCarId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarId: ");
        __sb.Append(PlayerCarId);
      }
      if (Customization != null && __isset.customization) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Customization: ");
        __sb.Append(Customization== null ? "<null>" : Customization.ToString());
      }
      if (Name != null && __isset.name) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
      }
      if (__isset.profileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (__isset.playerCarVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarVersion: ");
        __sb.Append(PlayerCarVersion);
      }
      if (CustomizationPrice != null && __isset.customizationPrice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CustomizationPrice: ");
        __sb.Append(CustomizationPrice== null ? "<null>" : CustomizationPrice.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
