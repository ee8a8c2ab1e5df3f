/*
 * Carries the parameters of an upgrade request and serializes them over a Thrift protocol: profile
 * and car identifiers with their versions, category and unit enums, upgrade and blueprint IDs, a
 * 16-bit schema number and a nested Price. Setters flag each field in __isset, and those flags
 * drive Write, Equals, GetHashCode and ToString. Read dispatches field IDs 1 to 9 by expected wire
 * type. It converts 32-bit integers to the two enums and hands the price to Price.Read. Write uses
 * the same IDs and types, so each flagged scalar field written by one side is read back into the
 * same property. The price is the only reference-typed field and the only one also checked for
 * null before writing or printing.
 */
using System;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  [Serializable]
  public class UpgradeRequest : TBase, TAbstractBase
  {
    /// <summary>
    /// Backing values. Unflagged ones read as their defaults (0, the enum's zero value, or a null
    /// Price), so __isset is the only record of which fields are present.
    /// </summary>
    private int _profileVersion;
    private long _playerCarId;
    private long _playerCarVersion;
    private UpgradeCategory _upgradeCategory;
    private UpgradeUnit _upgradeUnit;
    private int _upgradeId;
    private short _upgradeSchema;
    private int _blueprintId;
    private Price _upgradePrice;

    /// <summary>
    /// Public and mutable: changing a flag here changes what Write sends and what Equals compares,
    /// without touching the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool profileVersion;
      public bool playerCarId;
      public bool playerCarVersion;
      public bool upgradeCategory;
      public bool upgradeUnit;
      public bool upgradeId;
      public bool upgradeSchema;
      public bool blueprintId;
      public bool upgradePrice;
    }

    public UpgradeRequest() {
    }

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
    /// Any assigned value is flagged and stored, including integers with no named member, because a
    /// C# enum does not restrict the values it holds.
    /// </summary>
    public UpgradeCategory UpgradeCategory
    {
      get
      {
        return _upgradeCategory;
      }
      set
      {
        __isset.upgradeCategory = true;
        this._upgradeCategory = value;
      }
    }

    public UpgradeUnit UpgradeUnit
    {
      get
      {
        return _upgradeUnit;
      }
      set
      {
        __isset.upgradeUnit = true;
        this._upgradeUnit = value;
      }
    }

    public int UpgradeId
    {
      get
      {
        return _upgradeId;
      }
      set
      {
        __isset.upgradeId = true;
        this._upgradeId = value;
      }
    }

    public short UpgradeSchema
    {
      get
      {
        return _upgradeSchema;
      }
      set
      {
        __isset.upgradeSchema = true;
        this._upgradeSchema = value;
      }
    }

    public int BlueprintId
    {
      get
      {
        return _blueprintId;
      }
      set
      {
        __isset.blueprintId = true;
        this._blueprintId = value;
      }
    }

    /// <summary>
    /// Assigning null still sets the flag. Write and ToString then skip the field through their
    /// null check, while Equals still treats it as present.
    /// </summary>
    public Price UpgradePrice
    {
      get
      {
        return _upgradePrice;
      }
      set
      {
        __isset.upgradePrice = true;
        this._upgradePrice = value;
      }
    }

    /// <summary>
    /// Reads into the existing instance without clearing it, so fields missing from the input keep
    /// their earlier values and flags.
    /// </summary>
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
        // Each case accepts only the wire type that Write uses for that ID; any other type is
        // skipped and leaves the property and its flag as they were.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              ProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            // IDs 2 and 3 are 64-bit. An I32 sent under these IDs does not match, so the value is
            // skipped rather than widened.
            if (field.Type == TType.I64) {
              PlayerCarId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I64) {
              PlayerCarVersion = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              // The raw integer is cast straight to the enum with no range check, so an unnamed
              // number from the peer is kept as is.
              UpgradeCategory = (UpgradeCategory)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              UpgradeUnit = (UpgradeUnit)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              UpgradeId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            // The schema travels as I16 and is stored in a short; an I32 under ID 7 is skipped.
            if (field.Type == TType.I16) {
              UpgradeSchema = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              BlueprintId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            // A new Price is assigned before its Read runs. This sets the flag at once and
            // replaces any earlier price instead of merging into it.
            if (field.Type == TType.Struct) {
              UpgradePrice = new Price();
              UpgradePrice.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped so that input with extra fields still parses.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes flagged fields in ID order 1 to 9, followed by Stop. Both enums go out as their int
    /// values, matching the casts in Read.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UpgradeRequest");
      oprot.WriteStructBegin(struc);
      // The one TField is shared across blocks, and each block resets Name, Type and ID before
      // use.
      TField field = new TField();
      if (__isset.profileVersion) {
        field.Name = "profileVersion";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProfileVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarId) {
        field.Name = "playerCarId";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarId);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarVersion) {
        field.Name = "playerCarVersion";
        field.Type = TType.I64;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.upgradeCategory) {
        field.Name = "upgradeCategory";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)UpgradeCategory);
        oprot.WriteFieldEnd();
      }
      if (__isset.upgradeUnit) {
        field.Name = "upgradeUnit";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)UpgradeUnit);
        oprot.WriteFieldEnd();
      }
      if (__isset.upgradeId) {
        field.Name = "upgradeId";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UpgradeId);
        oprot.WriteFieldEnd();
      }
      if (__isset.upgradeSchema) {
        field.Name = "upgradeSchema";
        field.Type = TType.I16;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(UpgradeSchema);
        oprot.WriteFieldEnd();
      }
      if (__isset.blueprintId) {
        field.Name = "blueprintId";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BlueprintId);
        oprot.WriteFieldEnd();
      }
      // Requires both a non-null price and its flag. A flagged null price is left out of the
      // output, so a reader sees that field as absent.
      if (UpgradePrice != null && __isset.upgradePrice) {
        field.Name = "upgradePrice";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        UpgradePrice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// For each field, the flags must agree and the flagged values must agree. For the price,
    /// System.Object.Equals treats two nulls as equal and otherwise defers to Price.Equals.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as UpgradeRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (System.Object.Equals(PlayerCarId, other.PlayerCarId))))
        && ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (System.Object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
        && ((__isset.upgradeCategory == other.__isset.upgradeCategory) && ((!__isset.upgradeCategory) || (System.Object.Equals(UpgradeCategory, other.UpgradeCategory))))
        && ((__isset.upgradeUnit == other.__isset.upgradeUnit) && ((!__isset.upgradeUnit) || (System.Object.Equals(UpgradeUnit, other.UpgradeUnit))))
        && ((__isset.upgradeId == other.__isset.upgradeId) && ((!__isset.upgradeId) || (System.Object.Equals(UpgradeId, other.UpgradeId))))
        && ((__isset.upgradeSchema == other.__isset.upgradeSchema) && ((!__isset.upgradeSchema) || (System.Object.Equals(UpgradeSchema, other.UpgradeSchema))))
        && ((__isset.blueprintId == other.__isset.blueprintId) && ((!__isset.blueprintId) || (System.Object.Equals(BlueprintId, other.BlueprintId))))
        && ((__isset.upgradePrice == other.__isset.upgradePrice) && ((!__isset.upgradePrice) || (System.Object.Equals(UpgradePrice, other.UpgradePrice))));
    }

    /// <summary>
    /// Uses the same h * 397 ^ fieldHash fold in ID order, with unflagged fields adding 0. The
    /// enum, long and short values add their own hash codes, and unchecked lets overflow wrap.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ ((__isset.profileVersion) ? ProfileVersion.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.playerCarId) ? PlayerCarId.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.playerCarVersion) ? PlayerCarVersion.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.upgradeCategory) ? UpgradeCategory.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.upgradeUnit) ? UpgradeUnit.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.upgradeId) ? UpgradeId.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.upgradeSchema) ? UpgradeSchema.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.blueprintId) ? BlueprintId.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ ((__isset.upgradePrice) ? UpgradePrice.GetHashCode() : 0);
      }
      return hashcode;
    }

    /// <summary>
    /// Lists flagged fields in ID order, separated by ", ". The price is printed through its own
    /// ToString and is omitted when null, matching Write.
    /// </summary>
    public override string ToString() {
      TStringBuilder __sb = new TStringBuilder("UpgradeRequest(");
      bool __first = true;
      if (__isset.profileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (__isset.playerCarId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarId: ");
        __sb.Append(PlayerCarId);
      }
      if (__isset.playerCarVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarVersion: ");
        __sb.Append(PlayerCarVersion);
      }
      if (__isset.upgradeCategory) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeCategory: ");
        __sb.Append(UpgradeCategory);
      }
      if (__isset.upgradeUnit) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeUnit: ");
        __sb.Append(UpgradeUnit);
      }
      if (__isset.upgradeId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeId: ");
        __sb.Append(UpgradeId);
      }
      if (__isset.upgradeSchema) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradeSchema: ");
        __sb.Append(UpgradeSchema);
      }
      if (__isset.blueprintId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BlueprintId: ");
        __sb.Append(BlueprintId);
      }
      if (UpgradePrice != null && __isset.upgradePrice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UpgradePrice: ");
        __sb.Append(UpgradePrice== null ? "<null>" : UpgradePrice.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
