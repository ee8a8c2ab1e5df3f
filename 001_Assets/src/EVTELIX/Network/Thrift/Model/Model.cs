/*
 * Defines three Thrift-serialisable message types: an upgrades record, a request to offer a video,
 * and the response to it. Each class keeps its values in private fields behind properties whose
 * setters also raise a flag in a nested Isset struct, so the object remembers which values were
 * ever assigned. Read fills an instance from a TProtocol by field ID, and Write emits only flagged
 * fields followed by a stop marker. Equals, GetHashCode and ToString consult the same flags, so
 * the stored value of an unset field never affects their results.
 */
namespace EVTELIX.Network.Thrift.Model
{
  using System;
  using System.Collections.Generic;
  using Thrift;
  using global::Thrift.Collections;
  using global::Thrift.Protocol;
  using global::Thrift.Transport;



  /// <summary>Структура, которая хранит данные об апгрейдах</summary>
  [Serializable]
  public class Upgrades : TBase
  {
/// <summary>
/// Each field starts at its default (null or 0) and keeps it until a setter or Read assigns it; the
/// matching Isset flag, not the value, decides whether the field counts as present.
/// </summary>
private UpgradeQuota _quota;
private UpgradeAssembly _engine;
private UpgradeAssembly _forcedInduction;
private UpgradeAssembly _drivetrain;
private UpgradeAssembly _intake;
private UpgradeAssembly _tires;
private UpgradeAssembly _weight;
private UpgradeAssembly _nitro;
/// <summary>
/// Being an int, this value can't be null, so an explicit 0 and a never-assigned value are told
/// apart only by __isset.priceToPremiumDivisor.
/// </summary>
private int _priceToPremiumDivisor;
/// <summary>
/// On the wire this is field 10, a map whose keys and values are both I32.
/// </summary>
private Dictionary<int, int> _plusUpgradesPriceCoefficient;

  /// <summary>
  /// A public field of struct type, so callers can change single flags in place; for example,
  /// upgrades.__isset.nitro = false makes Write, Equals, GetHashCode and ToString treat Nitro as
  /// absent while the stored reference stays in _nitro.
  /// </summary>
  public Isset __isset;
  /// <summary>
  /// One flag per field. Any assignment through a property raises its flag, including assigning
  /// null or 0, and no member of this class sets a flag back to false.
  /// </summary>
  [Serializable]
  public struct Isset
  {
    public bool quota;
    public bool engine;
    public bool forcedInduction;
    public bool drivetrain;
    public bool intake;
    public bool tires;
    public bool weight;
    public bool nitro;
    public bool priceToPremiumDivisor;
    public bool plusUpgradesPriceCoefficient;
  }

  public UpgradeQuota Quota
  {
    get
    {
      return _quota;
    }
    set
    {
      // The flag is raised even when value is null; Write and ToString test for null as well and
      // skip such a field, so it is treated as set but not emitted.
      __isset.quota = true;
      this._quota = value;
    }
  }

  public UpgradeAssembly Engine
  {
    get
    {
      return _engine;
    }
    set
    {
      __isset.engine = true;
      this._engine = value;
    }
  }

  public UpgradeAssembly ForcedInduction
  {
    get
    {
      return _forcedInduction;
    }
    set
    {
      __isset.forcedInduction = true;
      this._forcedInduction = value;
    }
  }

  public UpgradeAssembly Drivetrain
  {
    get
    {
      return _drivetrain;
    }
    set
    {
      __isset.drivetrain = true;
      this._drivetrain = value;
    }
  }

  public UpgradeAssembly Intake
  {
    get
    {
      return _intake;
    }
    set
    {
      __isset.intake = true;
      this._intake = value;
    }
  }

  public UpgradeAssembly Tires
  {
    get
    {
      return _tires;
    }
    set
    {
      __isset.tires = true;
      this._tires = value;
    }
  }

  public UpgradeAssembly Weight
  {
    get
    {
      return _weight;
    }
    set
    {
      __isset.weight = true;
      this._weight = value;
    }
  }

  public UpgradeAssembly Nitro
  {
    get
    {
      return _nitro;
    }
    set
    {
      __isset.nitro = true;
      this._nitro = value;
    }
  }

  public int PriceToPremiumDivisor
  {
    get
    {
      return _priceToPremiumDivisor;
    }
    set
    {
      __isset.priceToPremiumDivisor = true;
      this._priceToPremiumDivisor = value;
    }
  }

  /// <summary>
  /// The setter keeps the caller's dictionary reference, so later changes the caller makes to that
  /// dictionary show up in Write, Equals and ToString.
  /// </summary>
  public Dictionary<int, int> PlusUpgradesPriceCoefficient
  {
    get
    {
      return _plusUpgradesPriceCoefficient;
    }
    set
    {
      __isset.plusUpgradesPriceCoefficient = true;
      this._plusUpgradesPriceCoefficient = value;
    }
  }

  /// <summary>
  /// Leaves every field at its default and every flag false, so a fresh instance writes as an empty
  /// struct: only the stop marker.
  /// </summary>
  public Upgrades()
  {
  }

  /// <summary>
  /// Consumes one struct from the protocol: it reads field headers until the Stop marker,
  /// dispatches on the field ID, and decodes a value only when the wire type matches the expected
  /// one. A field with an unknown ID or an unexpected type is skipped, leaving its value and flag
  /// as they were. Fields missing from the input also keep their current values, so reading into a
  /// reused instance can leave earlier data and flags in place.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      // Stop is the only normal exit from the loop; Write puts it after the last field.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Struct) {
            // A fresh nested object is assigned before being read, which raises the flag at once;
            // Read of the nested struct then consumes the nested field list up to its own stop
            // marker.
            Quota = new UpgradeQuota();
            Quota.Read(iprot);
          } else { 
            // Skip reads past a value of the given type, which keeps the stream aligned on the
            // next field header instead of misreading the value's bytes as one.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Engine = new UpgradeAssembly();
            Engine.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            ForcedInduction = new UpgradeAssembly();
            ForcedInduction.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            Drivetrain = new UpgradeAssembly();
            Drivetrain.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            Intake = new UpgradeAssembly();
            Intake.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            Tires = new UpgradeAssembly();
            Tires.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            Weight = new UpgradeAssembly();
            Weight.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Struct) {
            Nitro = new UpgradeAssembly();
            Nitro.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          // Field 9 is accepted only as I32. For example, an I64 arriving under ID 9 is skipped,
          // and PriceToPremiumDivisor and its flag keep whatever they held before.
          if (field.Type == TType.I32) {
            PriceToPremiumDivisor = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Map) {
            {
              // A new dictionary replaces any previous one rather than merging into it, so entries
              // from an earlier Read on the same instance are dropped.
              PlusUpgradesPriceCoefficient = new Dictionary<int, int>();
              TMap _map27 = iprot.ReadMapBegin();
              // The count comes from the map header, and exactly that many key/value I32 pairs are
              // read.
              for( int _i28 = 0; _i28 < _map27.Count; ++_i28)
              {
                int _key29;
                int _val30;
                _key29 = iprot.ReadI32();
                _val30 = iprot.ReadI32();
                // The indexer is used rather than Add, so a duplicate key in the input doesn't
                // throw and the later pair wins. For example, pairs (3,10) then (3,12) leave
                // {3:12}, and the dictionary ends with fewer entries than the header count.
                PlusUpgradesPriceCoefficient[_key29] = _val30;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Unknown IDs are passed over, so input carrying extra fields still reads without error.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called after every field, whether decoded or skipped, so that each field header is matched
      // by an end call.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Serialises fields in ascending ID order from 1 to 10. A reference-typed field is written only
  /// when its flag is true and its value isn't null, while the int field needs the flag alone. One
  /// TField instance is reused for every header, with its name, type and ID overwritten before each
  /// WriteFieldBegin.
  /// </summary>
  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("Upgrades");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Quota != null && __isset.quota) {
      field.Name = "quota";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Quota.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Engine != null && __isset.engine) {
      field.Name = "engine";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Engine.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ForcedInduction != null && __isset.forcedInduction) {
      field.Name = "forcedInduction";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      ForcedInduction.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Drivetrain != null && __isset.drivetrain) {
      field.Name = "drivetrain";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Drivetrain.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Intake != null && __isset.intake) {
      field.Name = "intake";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Intake.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Tires != null && __isset.tires) {
      field.Name = "tires";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Tires.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Weight != null && __isset.weight) {
      field.Name = "weight";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      Weight.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Nitro != null && __isset.nitro) {
      field.Name = "nitro";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      Nitro.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // No null test is needed for an int, so a set value of 0 is still written.
    if (__isset.priceToPremiumDivisor) {
      field.Name = "priceToPremiumDivisor";
      field.Type = TType.I32;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PriceToPremiumDivisor);
      oprot.WriteFieldEnd();
    }
    if (PlusUpgradesPriceCoefficient != null && __isset.plusUpgradesPriceCoefficient) {
      field.Name = "plusUpgradesPriceCoefficient";
      field.Type = TType.Map;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      {
        // The header carries the key type, the value type and the entry count, which is what
        // Read's loop uses to know how many pairs follow. Pairs are written in the order the
        // dictionary enumerates its keys.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, PlusUpgradesPriceCoefficient.Count));
        foreach (int _iter31 in PlusUpgradesPriceCoefficient.Keys)
        {
          oprot.WriteI32(_iter31);
          oprot.WriteI32(PlusUpgradesPriceCoefficient[_iter31]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the reader's field loop; without it, Read would go on treating the
    // following bytes as another field header.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Returns false for null or for any object that isn't an Upgrades. Otherwise, for each field
  /// both instances must have the same flag and, where it is set, equal values. For example, two
  /// instances with Nitro unset but different objects stored in _nitro still compare equal. Nested
  /// structs are compared through Object.Equals, and the map through TCollections.Equals.
  /// </summary>
  public override bool Equals(object that) {
    var other = that as Upgrades;
    if (other == null) return false;
    if (ReferenceEquals(this, other)) return true;
    return ((__isset.quota == other.__isset.quota) && ((!__isset.quota) || (System.Object.Equals(Quota, other.Quota))))
      && ((__isset.engine == other.__isset.engine) && ((!__isset.engine) || (System.Object.Equals(Engine, other.Engine))))
      && ((__isset.forcedInduction == other.__isset.forcedInduction) && ((!__isset.forcedInduction) || (System.Object.Equals(ForcedInduction, other.ForcedInduction))))
      && ((__isset.drivetrain == other.__isset.drivetrain) && ((!__isset.drivetrain) || (System.Object.Equals(Drivetrain, other.Drivetrain))))
      && ((__isset.intake == other.__isset.intake) && ((!__isset.intake) || (System.Object.Equals(Intake, other.Intake))))
      && ((__isset.tires == other.__isset.tires) && ((!__isset.tires) || (System.Object.Equals(Tires, other.Tires))))
      && ((__isset.weight == other.__isset.weight) && ((!__isset.weight) || (System.Object.Equals(Weight, other.Weight))))
      && ((__isset.nitro == other.__isset.nitro) && ((!__isset.nitro) || (System.Object.Equals(Nitro, other.Nitro))))
      && ((__isset.priceToPremiumDivisor == other.__isset.priceToPremiumDivisor) && ((!__isset.priceToPremiumDivisor) || (System.Object.Equals(PriceToPremiumDivisor, other.PriceToPremiumDivisor))))
      && ((__isset.plusUpgradesPriceCoefficient == other.__isset.plusUpgradesPriceCoefficient) && ((!__isset.plusUpgradesPriceCoefficient) || (TCollections.Equals(PlusUpgradesPriceCoefficient, other.PlusUpgradesPriceCoefficient))));
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      // Starting from 0, each field is folded in as hash * 397 XOR fieldHash in field order, with
      // 0 for an unset field. Inside unchecked the multiplication wraps around on overflow instead
      // of throwing.
      hashcode = (hashcode * 397) ^ ((!__isset.quota) ? 0 : (Quota.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.engine) ? 0 : (Engine.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.forcedInduction) ? 0 : (ForcedInduction.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.drivetrain) ? 0 : (Drivetrain.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.intake) ? 0 : (Intake.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.tires) ? 0 : (Tires.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.weight) ? 0 : (Weight.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.nitro) ? 0 : (Nitro.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.priceToPremiumDivisor) ? 0 : (PriceToPremiumDivisor.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.plusUpgradesPriceCoefficient) ? 0 : (TCollections.GetHashCode(PlusUpgradesPriceCoefficient)));
    }
    return hashcode;
  }

  /// <summary>
  /// Lists only fields that are flagged and not null, in field order. For example, an instance with
  /// only PriceToPremiumDivisor = 5 gives "Upgrades(PriceToPremiumDivisor: 5)", and a fresh
  /// instance gives "Upgrades()".
  /// </summary>
  public override string ToString() {
    var __sb = new TStringBuilder("Upgrades(");
    // Tracks whether an entry has been appended yet, so ", " goes before every entry except the
    // first.
    bool __first = true;
    if (Quota != null && __isset.quota) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Quota: ");
      __sb.Append(Quota== null ? "<null>" : Quota.ToString());
    }
    if (Engine != null && __isset.engine) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Engine: ");
      __sb.Append(Engine== null ? "<null>" : Engine.ToString());
    }
    if (ForcedInduction != null && __isset.forcedInduction) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ForcedInduction: ");
      __sb.Append(ForcedInduction== null ? "<null>" : ForcedInduction.ToString());
    }
    if (Drivetrain != null && __isset.drivetrain) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Drivetrain: ");
      __sb.Append(Drivetrain== null ? "<null>" : Drivetrain.ToString());
    }
    if (Intake != null && __isset.intake) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Intake: ");
      __sb.Append(Intake== null ? "<null>" : Intake.ToString());
    }
    if (Tires != null && __isset.tires) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tires: ");
      __sb.Append(Tires== null ? "<null>" : Tires.ToString());
    }
    if (Weight != null && __isset.weight) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Weight: ");
      __sb.Append(Weight== null ? "<null>" : Weight.ToString());
    }
    if (Nitro != null && __isset.nitro) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Nitro: ");
      __sb.Append(Nitro== null ? "<null>" : Nitro.ToString());
    }
    if (__isset.priceToPremiumDivisor) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PriceToPremiumDivisor: ");
      __sb.Append(PriceToPremiumDivisor);
    }
    if (PlusUpgradesPriceCoefficient != null && __isset.plusUpgradesPriceCoefficient) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlusUpgradesPriceCoefficient: ");
      __sb.Append(PlusUpgradesPriceCoefficient);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
  /// <summary>предложить видео</summary>
  [Serializable]
  public class VideoOfferRequest : TBase
  {
private int _profileVersion;
/// <summary>
/// Held as an enum but carried on the wire as its int value in field 2.
/// </summary>
private CrewSpeciality _crewToAwake;

  /// <summary>
  /// Follows the same flag scheme as Upgrades.Isset: a setter raises the flag and Write and Equals
  /// consult it.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset
  {
    public bool profileVersion;
    public bool crewToAwake;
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

  /// <summary>
  /// 
  /// <seealso cref="CrewSpeciality"/>
  /// </summary>
  public CrewSpeciality CrewToAwake
  {
    get
    {
      return _crewToAwake;
    }
    set
    {
      __isset.crewToAwake = true;
      this._crewToAwake = value;
    }
  }

  public VideoOfferRequest()
  {
  }

  /// <summary>
  /// Uses the same field loop as Upgrades.Read, with two I32 fields at IDs 1 and 2; any other ID or
  /// type is skipped.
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
          if (field.Type == TType.I32) {
            // The enum cast does not check that the number matches a declared CrewSpeciality
            // member, so an unknown value from the wire is stored as is and Write sends it back
            // unchanged.
            CrewToAwake = (CrewSpeciality)iprot.ReadI32();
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
    TStruct struc = new TStruct("VideoOfferRequest");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both fields are value types, so the flags alone decide what is written. An instance where
    // only ProfileVersion = 0 was assigned still sends field 1 with the value 0 and omits field 2.
    if (__isset.profileVersion) {
      field.Name = "profileVersion";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ProfileVersion);
      oprot.WriteFieldEnd();
    }
    if (__isset.crewToAwake) {
      field.Name = "crewToAwake";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CrewToAwake);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Two requests are equal when their flags match and every set field has an equal value; values
  /// of unset fields are ignored.
  /// </summary>
  public override bool Equals(object that) {
    var other = that as VideoOfferRequest;
    if (other == null) return false;
    if (ReferenceEquals(this, other)) return true;
    return ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
      && ((__isset.crewToAwake == other.__isset.crewToAwake) && ((!__isset.crewToAwake) || (System.Object.Equals(CrewToAwake, other.CrewToAwake))));
  }

  /// <summary>
  /// Worked example: with ProfileVersion = 5 set and CrewToAwake unset, the first step gives (0 *
  /// 397) ^ 5 = 5 and the second gives (5 * 397) ^ 0 = 1985.
  /// </summary>
  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ ((!__isset.profileVersion) ? 0 : (ProfileVersion.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.crewToAwake) ? 0 : (CrewToAwake.GetHashCode()));
    }
    return hashcode;
  }

  /// <summary>
  /// With only ProfileVersion = 5 set, the result is "VideoOfferRequest(ProfileVersion: 5)".
  /// </summary>
  public override string ToString() {
    var __sb = new TStringBuilder("VideoOfferRequest(");
    bool __first = true;
    if (__isset.profileVersion) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProfileVersion: ");
      __sb.Append(ProfileVersion);
    }
    if (__isset.crewToAwake) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CrewToAwake: ");
      __sb.Append(CrewToAwake);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
  /// <summary>ответ на предложение видео</summary>
  [Serializable]
  public class VideoOfferResponse : TBase
  {
/// <summary>
/// Carried as an I32 in field 1 and cast to the enum without a range check, as in
/// VideoOfferRequest.
/// </summary>
private ResponseError _error;
/// <summary>
/// A nested struct in field 2 that Read decodes through Profile.Read.
/// </summary>
private Profile _profile;

  public Isset __isset;
  [Serializable]
  public struct Isset
  {
    public bool error;
    public bool profile;
  }

  /// <summary>
  /// 
  /// <seealso cref="ResponseError"/>
  /// </summary>
  public ResponseError Error
  {
    get
    {
      return _error;
    }
    set
    {
      __isset.error = true;
      this._error = value;
    }
  }

  public Profile Profile
  {
    get
    {
      return _profile;
    }
    set
    {
      __isset.profile = true;
      this._profile = value;
    }
  }

  public VideoOfferResponse()
  {
  }

  /// <summary>
  /// Error is accepted only as I32 (ID 1) and Profile only as a struct (ID 2). Each flag is raised
  /// only when its field arrives with the right type, so a response carrying just one of them
  /// leaves the other flag false.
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
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Error = (ResponseError)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Profile = new Profile();
            Profile.Read(iprot);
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
    TStruct struc = new TStruct("VideoOfferResponse");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Error is written whenever it is flagged, even when it holds the enum's zero value; Profile
    // also needs a non-null reference.
    if (__isset.error) {
      field.Name = "error";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Error);
      oprot.WriteFieldEnd();
    }
    if (Profile != null && __isset.profile) {
      field.Name = "profile";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Profile.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override bool Equals(object that) {
    var other = that as VideoOfferResponse;
    if (other == null) return false;
    if (ReferenceEquals(this, other)) return true;
    // Equal when both flags match and each set value is equal; for example, two responses with
    // only Error set and the same Error value are equal whatever their stored Profile references
    // are.
    return ((__isset.error == other.__isset.error) && ((!__isset.error) || (System.Object.Equals(Error, other.Error))))
      && ((__isset.profile == other.__isset.profile) && ((!__isset.profile) || (System.Object.Equals(Profile, other.Profile))));
  }

  public override int GetHashCode() {
    int hashcode = 0;
    unchecked {
      hashcode = (hashcode * 397) ^ ((!__isset.error) ? 0 : (Error.GetHashCode()));
      hashcode = (hashcode * 397) ^ ((!__isset.profile) ? 0 : (Profile.GetHashCode()));
    }
    return hashcode;
  }

  public override string ToString() {
    var __sb = new TStringBuilder("VideoOfferResponse(");
    bool __first = true;
    if (__isset.error) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Error: ");
      __sb.Append(Error);
    }
    if (Profile != null && __isset.profile) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Profile: ");
      __sb.Append(Profile== null ? "<null>" : Profile.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }

}
}
