using System;
using EVTELIX.Network.Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  [Serializable]
  public class UpgradeSaleRequest : TBase, TAbstractBase
  {
    /// <summary>
    /// Backing fields hold values only. Whether a field counts as present is tracked separately in
    /// __isset, so a field left at its default (zero or null) is treated as absent unless its
    /// property setter was called.
    /// </summary>
    private int _profileVersion;
    private long _playerCarId;
    private long _playerCarVersion;
    private UpgradeCategory _upgradeCategory;
    private UpgradeUnit _upgradeUnit;
    private int _upgradeId;
    private Price _salePrice;

    public int ProfileVersion
    {
      get
      {
        return _profileVersion;
      }
      set
      {
        // Setting the flag on every assignment, even of 0, makes Write emit field 1 and makes
        // Equals and GetHashCode take it into account.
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

    public Price SalePrice
    {
      get
      {
        return _salePrice;
      }
      set
      {
        __isset.salePrice = true;
        this._salePrice = value;
      }
    }


    /// <summary>
    /// There is one flag per field. The property setters set the flags, including the setters that
    /// Read calls, and nothing in this class clears them. Read, Write, Equals, GetHashCode and
    /// ToString all consult these flags to decide whether a field exists. Because the struct is
    /// public, a caller can clear a flag directly to drop a field from output.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool profileVersion;
      public bool playerCarId;
      public bool playerCarVersion;
      public bool upgradeCategory;
      public bool upgradeUnit;
      public bool upgradeId;
      public bool salePrice;
    }

    public UpgradeSaleRequest() {
    }

    /// <summary>
    /// Fills this instance from the protocol until the Stop marker. Fields may arrive in any order.
    /// A field whose ID is unknown, or whose wire type does not match, is skipped rather than
    /// failing, so a message with extra or differently typed fields still parses. Fields missing
    /// from the stream keep their previous values and flags.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // Stop is the only exit from this loop.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              // Assigning through the property instead of the backing field sets the isset flag,
              // so fields read from the wire are written back out and compared.
              ProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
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
              // The raw int is cast without a range check. A number with no named member therefore
              // becomes an unnamed enum value instead of an error.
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
            if (field.Type == TType.Struct) {
              // A new Price is created each time field 7 appears, so a repeated field replaces the
              // earlier value rather than merging with it.
              SalePrice = new Price();
              SalePrice.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, skipped ones included, to keep the protocol's
        // per-field framing balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits only the fields whose isset flag is true, in ID order 1 to 7, followed by a Stop
    /// marker. For example, after setting only PlayerCarId = 42 and UpgradeId = 3, the written
    /// struct holds field 2 (I64 42) and field 6 (I32 3) and nothing else.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UpgradeSaleRequest");
      oprot.WriteStructBegin(struc);
      // A single TField is reused for every field, with its Name, Type and ID overwritten before
      // each WriteFieldBegin.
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
        // The enum goes on the wire as its underlying int, matching the cast Read applies to field
        // 4.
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
      // This struct field also needs a non-null reference, so SalePrice set to null is left out
      // even though its flag is true.
      if (SalePrice != null && __isset.salePrice) {
        field.Name = "salePrice";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        SalePrice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends the field loop in Read on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two requests are equal when every field has the same isset flag on both sides and, where the
    /// flag is set, equal values. Values behind a false flag are ignored. SalePrice comparison
    /// defers to Price's own Equals.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as UpgradeSaleRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (System.Object.Equals(PlayerCarId, other.PlayerCarId))))
        && ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (System.Object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
        && ((__isset.upgradeCategory == other.__isset.upgradeCategory) && ((!__isset.upgradeCategory) || (System.Object.Equals(UpgradeCategory, other.UpgradeCategory))))
        && ((__isset.upgradeUnit == other.__isset.upgradeUnit) && ((!__isset.upgradeUnit) || (System.Object.Equals(UpgradeUnit, other.UpgradeUnit))))
        && ((__isset.upgradeId == other.__isset.upgradeId) && ((!__isset.upgradeId) || (System.Object.Equals(UpgradeId, other.UpgradeId))))
        && ((__isset.salePrice == other.__isset.salePrice) && ((!__isset.salePrice) || (System.Object.Equals(SalePrice, other.SalePrice))));
    }

    /// <summary>
    /// Folds the fields in ID order with multiply-by-397 and XOR, using 0 for unset fields so the
    /// hash agrees with Equals. The unchecked block lets the multiplication wrap on overflow. For
    /// example, with only UpgradeId = 3 set, the value stays 0 until the sixth step gives 0*397 ^ 3
    /// = 3, and the seventh gives 3*397 ^ 0 = 1191.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.profileVersion ? 0 : ProfileVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.playerCarId ? 0 : PlayerCarId.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.playerCarVersion ? 0 : PlayerCarVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.upgradeCategory ? 0 : UpgradeCategory.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.upgradeUnit ? 0 : UpgradeUnit.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.upgradeId ? 0 : UpgradeId.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.salePrice ? 0 : SalePrice.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Lists only the set fields as "Name: value" pairs separated by ", " inside
    /// "UpgradeSaleRequest(...)". A request with no flags set prints "UpgradeSaleRequest()".
    /// </summary>
    public override string ToString() {
      var __sb = new TStringBuilder("UpgradeSaleRequest(");
      // __first suppresses the separator before whichever set field is listed first, since any of
      // the seven may be the first present.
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
      // As in Write, SalePrice is listed only when it is both flagged and non-null.
      if (SalePrice != null && __isset.salePrice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SalePrice: ");
        __sb.Append(SalePrice== null ? "<null>" : SalePrice.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
