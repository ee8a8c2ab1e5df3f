/*
 * Holds one enum-valued upgrade target and six optional nested attribute sets, and moves them to
 * and from a Thrift protocol stream under field IDs 1 to 7. Each property setter records presence
 * in the shared __isset flags. Write, Equals, GetHashCode and ToString then look only at fields
 * whose flag is set. Read fills the object through those same setters, so a decoded object has
 * flags for exactly the fields found on the wire.
 */
using System;
using System.Text;
using Thrift.Protocol;
using Thrift.Collections;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// This struct holds the attributes to increase.
  /// 
  /// Primary attribute will increase the player's power level,
  /// while the others will permanently increase the respective
  /// player unit or the playes share of income.
  /// </summary>
	[Serializable]
	public class UpgradeAssembly : TBase
	{
    /// <summary>
    /// Primary attribute to increase, i.e. increases the player's power level.
    /// </summary>
    private UpgradeAttribute _primary;

    /// <summary>
    /// Share holds the attributes that are permanently increased when sharing.
    /// </summary>
    private UpgradeAttributes _share;

    /// <summary>
    /// These next five holds attributes that are applied to units.
    /// </summary>
    private UpgradeAttributes _unit_1;
    private UpgradeAttributes _unit_2;
    private UpgradeAttributes _unit_3;
    private UpgradeAttributes _unit_4;
    private UpgradeAttributes _unit_5;

    /// <summary>
    /// Enum-typed, so it cannot be null; once its flag is set it is always written, even when it
    /// holds the enum's default value.
    /// </summary>
    public UpgradeAttribute Primary
    {
      get
      {
        return _primary;
      }
      set
      {
        __isset.primary = true;
        this._primary = value;
      }
    }

    /// <summary>
    /// The setter raises the flag even when given null; Write and ToString still skip a null Share,
    /// so a set-but-null field is not sent.
    /// </summary>
    public UpgradeAttributes Share
    {
      get
      {
        return _share;
      }
      set
      {
        __isset.share = true;
        this._share = value;
      }
    }

    /// <summary>
    /// Unit_1 to Unit_5 follow the same pattern as Share and map to wire IDs 3 to 7 in that order.
    /// </summary>
    public UpgradeAttributes Unit_1
    {
      get
      {
        return _unit_1;
      }
      set
      {
        __isset.unit_1 = true;
        this._unit_1 = value;
      }
    }

    public UpgradeAttributes Unit_2
    {
      get
      {
        return _unit_2;
      }
      set
      {
        __isset.unit_2 = true;
        this._unit_2 = value;
      }
    }

    public UpgradeAttributes Unit_3
    {
      get
      {
        return _unit_3;
      }
      set
      {
        __isset.unit_3 = true;
        this._unit_3 = value;
      }
    }

    public UpgradeAttributes Unit_4
    {
      get
      {
        return _unit_4;
      }
      set
      {
        __isset.unit_4 = true;
        this._unit_4 = value;
      }
    }

    public UpgradeAttributes Unit_5
    {
      get
      {
        return _unit_5;
      }
      set
      {
        __isset.unit_5 = true;
        this._unit_5 = value;
      }
    }

    /// <summary>
    /// Public and mutable: clearing a flag here drops the field from Write, Equals, GetHashCode and
    /// ToString without touching the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool primary;
      public bool share;
      public bool unit_1;
      public bool unit_2;
      public bool unit_3;
      public bool unit_4;
      public bool unit_5;
    }

    /// <summary>
    /// Decodes fields in whatever order they arrive until the Stop marker. Fields absent from the
    /// stream keep their earlier value and flag, so reading into a reused instance merges rather
    /// than replaces.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Write always ends with WriteFieldStop, which is what ends this loop.
        if (field.Type == TType.Stop) { 
          break;
        }
        // The match is by numeric ID only; field names on the wire are ignored.
        switch (field.ID)
        {
          case 1:
            // A field whose wire type does not match the expected one is skipped rather than
            // rejected, so a peer with a different schema does not abort the read.
            if (field.Type == TType.I32) {
              // The raw int is cast without a range check, so an unknown value becomes an unnamed
              // enum value.
              Primary = (UpgradeAttribute)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Struct) {
              // A fresh instance is created before reading, so an earlier Share object is replaced
              // and never partly overwritten.
              this.Share = new UpgradeAttributes();
              this.Share.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              this.Unit_1 = new UpgradeAttributes();
              this.Unit_1.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              this.Unit_2 = new UpgradeAttributes();
              this.Unit_2.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              this.Unit_3 = new UpgradeAttributes();
              this.Unit_3.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              this.Unit_4 = new UpgradeAttributes();
              this.Unit_4.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              this.Unit_5 = new UpgradeAttributes();
              this.Unit_5.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped, so streams carrying extra fields still decode.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the set fields in ascending ID order, each wrapped in field begin and end markers,
    /// then the Stop marker.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("UpgradeAssembly");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field; each block overwrites its name, type and ID before
      // writing.
      TField field = new TField();
      if (__isset.primary) {
        field.Name = "primary";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Primary);
        oprot.WriteFieldEnd();
      }
      // Both the null check and the flag must pass for the nested struct to be written.
      if (this.Share != null && __isset.share) {
        field.Name = "share";
        field.Type = TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        this.Share.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.Unit_1 != null && __isset.unit_1) {
        field.Name = "unit_1";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        this.Unit_1.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.Unit_2 != null && __isset.unit_2) {
        field.Name = "unit_2";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        this.Unit_2.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.Unit_3 != null && __isset.unit_3) {
        field.Name = "unit_3";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        this.Unit_3.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.Unit_4 != null && __isset.unit_4) {
        field.Name = "unit_4";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        this.Unit_4.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (this.Unit_5 != null && __isset.unit_5) {
        field.Name = "unit_5";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        this.Unit_5.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();

    }

    /// <summary>
    /// Two instances are equal when the same fields are set and each set pair compares equal;
    /// values of unset fields are never compared.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as UpgradeAssembly;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Example: if both have only primary set with the same value, the result is true whatever
      // the other fields' flags would need, because every other pair of flags is false on both
      // sides.
      return ((__isset.primary == other.__isset.primary) && ((!__isset.primary) || (System.Object.Equals(Primary, other.Primary))))
        && ((__isset.share == other.__isset.share) && ((!__isset.share) || (System.Object.Equals(Share, other.Share))))
        && ((__isset.unit_1 == other.__isset.unit_1) && ((!__isset.unit_1) || (System.Object.Equals(Unit_1, other.Unit_1))))
        && ((__isset.unit_2 == other.__isset.unit_2) && ((!__isset.unit_2) || (System.Object.Equals(Unit_2, other.Unit_2))))
        && ((__isset.unit_3 == other.__isset.unit_3) && ((!__isset.unit_3) || (System.Object.Equals(Unit_3, other.Unit_3))))
        && ((__isset.unit_4 == other.__isset.unit_4) && ((!__isset.unit_4) || (System.Object.Equals(Unit_4, other.Unit_4))))
        && ((__isset.unit_5 == other.__isset.unit_5) && ((!__isset.unit_5) || (System.Object.Equals(Unit_5, other.Unit_5))));
    }

    /// <summary>
    /// Mixes one term per field in declaration order, with an unset field adding 0, which keeps the
    /// hash consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      // Multiplying by 397 overflows quickly; unchecked lets it wrap instead of throwing.
      unchecked {
        // Example: with only primary set and its hash h, this gives h, and each later line
        // multiplies by 397 and XORs 0, so the result is h times 397 to the sixth power, wrapped
        // to 32 bits.
        hashcode = (hashcode * 397) ^ (!__isset.primary ? 0 : Primary.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.share ? 0 : Share.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.unit_1 ? 0 : Unit_1.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.unit_2 ? 0 : Unit_2.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.unit_3 ? 0 : Unit_3.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.unit_4 ? 0 : Unit_4.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.unit_5 ? 0 : Unit_5.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Lists only set fields, for example "UpgradeAssembly(Primary: X, Unit_2: ...)" when just
    /// those two are present.
    /// </summary>
    public override string ToString() {
      var __sb = new StringBuilder("UpgradeAssembly(");
      // Tracks whether a separator is needed so no leading comma appears before the first field
      // printed.
      bool __first = true;
      if (__isset.primary) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Primary: ");
        // Appending the enum boxes it and prints its name, or its number if the value has no name.
        __sb.Append(Primary);
      }
      if (this.Share != null && __isset.share) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Share: ");
        __sb.Append((this.Share == null ? "<null>" : this.Share.ToString()));
      }
      if (this.Unit_1 != null && __isset.unit_1) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unit_1: ");
        __sb.Append((this.Unit_1 == null ? "<null>" : this.Unit_1.ToString()));
      }
      if (this.Unit_2 != null && __isset.unit_2) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unit_2: ");
        __sb.Append((this.Unit_2 == null ? "<null>" : this.Unit_2.ToString()));
      }
      if (this.Unit_3 != null && __isset.unit_3) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unit_3: ");
        __sb.Append((this.Unit_3 == null ? "<null>" : this.Unit_3.ToString()));
      }
      if (this.Unit_4 != null && __isset.unit_4) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unit_4: ");
        __sb.Append((this.Unit_4 == null ? "<null>" : this.Unit_4.ToString()));
      }
      if (this.Unit_5 != null && __isset.unit_5) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unit_5: ");
        __sb.Append((this.Unit_5 == null ? "<null>" : this.Unit_5.ToString()));
      }
      // With nothing set the output is just "UpgradeAssembly()".
      __sb.Append(")");
      return __sb.ToString();
    }

	}

}
