/*
 * Holds the version numbers and an optional bundle query that make up a sync request, and converts
 * the request to and from a Thrift protocol stream. Each property setter also raises a matching
 * flag in the public __isset struct. Those flags, not the values, decide what Write emits, what
 * ToString prints and what Equals and GetHashCode compare. Read walks the incoming fields by
 * numeric ID and assigns through the same setters, so a decoded object carries flags only for the
 * fields that arrived with their expected wire type.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  [Serializable]
  public class SyncRequest : TBase
  {

    /// <summary>
    /// One flag per optional field; as a struct field of SyncRequest it starts with every flag
    /// false, so a fresh request serializes as an empty struct containing only the stop marker.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool profileVersion;
      public bool configVersion;
      public bool carVersion;
      public bool playerCarVersion;
      public bool pricelistVersion;
      public bool mailProfileId;
      public bool mailProfileVersion;
      public bool bundleQuery;
      public bool purchaseProductVersion;
    }

    /// <summary>
    /// Leaves every value at its default and every __isset flag false; callers assign only the
    /// properties they want sent.
    /// </summary>
    public SyncRequest() {
    }

    private int _profileVersion;
    public int ProfileVersion
    {
      get
      {
        return _profileVersion;
      }
      set
      {
        // The flag is raised before storing and regardless of the value, so assigning 0 still
        // marks the field present and Write will send it; to drop a field again, clear its flag in
        // __isset directly.
        __isset.profileVersion = true;
        this._profileVersion = value;
      }
    }

    private int _configVersion;
    public int ConfigVersion
    {
      get
      {
        return _configVersion;
      }
      set
      {
        __isset.configVersion = true;
        this._configVersion = value;
      }
    }

    private int _carVersion;
    public int CarVersion
    {
      get
      {
        return _carVersion;
      }
      set
      {
        __isset.carVersion = true;
        this._carVersion = value;
      }
    }

    /// <summary>
    /// The only 64-bit number in the request; Read accepts it only under wire type I64 and Write
    /// sends it as I64, so an I32 value arriving with ID 4 is skipped rather than widened.
    /// </summary>
    private long _playerCarVersion;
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

    private int _pricelistVersion;
    public int PricelistVersion
    {
      get
      {
        return _pricelistVersion;
      }
      set
      {
        __isset.pricelistVersion = true;
        this._pricelistVersion = value;
      }
    }

    private int _mailProfileId;
    public int MailProfileId
    {
      get
      {
        return _mailProfileId;
      }
      set
      {
        __isset.mailProfileId = true;
        this._mailProfileId = value;
      }
    }

    private int _mailProfileVersion;
    public int MailProfileVersion
    {
      get
      {
        return _mailProfileVersion;
      }
      set
      {
        __isset.mailProfileVersion = true;
        this._mailProfileVersion = value;
      }
    }

    private BundleQuery _bundleQuery;
    public BundleQuery BundleQuery
    {
      get
      {
        return _bundleQuery;
      }
      set
      {
        // Assigning null also raises this flag; Write and ToString additionally check for null, so
        // a null query is left out of their output while the flag stays set.
        __isset.bundleQuery = true;
        this._bundleQuery = value;
      }
    }

    private int _purchaseProductVersion;
    public int PurchaseProductVersion
    {
      get
      {
        return _purchaseProductVersion;
      }
      set
      {
        __isset.purchaseProductVersion = true;
        this._purchaseProductVersion = value;
      }
    }

    /// <summary>
    /// Public and mutable, so callers can see which fields arrived after Read, or turn a field off
    /// before Write without touching its stored value.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Reads fields until the stop marker, in whatever order the stream presents them; fields
    /// absent from the stream keep the value and flag this object already had, since nothing is
    /// reset first.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // A Stop type ends the struct and carries no meaningful ID, so it must be tested before
        // the switch.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Each known ID is accepted only with its declared wire type; for example, ID 1 arriving
        // as a string is skipped, leaving ProfileVersion and its flag untouched. IDs not listed
        // here, such as 6 or 9, fall to the default branch.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              ProfileVersion = iprot.ReadI32();
            } else { 
              // Skip consumes the value of the mismatched type, so the next ReadFieldBegin starts
              // at a field boundary.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              ConfigVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              CarVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I64) {
              PlayerCarVersion = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              PricelistVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              MailProfileId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              MailProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              // A new BundleQuery is created on every occurrence and fills itself from the same
              // protocol, consuming the nested struct up to its own stop marker before control
              // returns here.
              BundleQuery = new BundleQuery();
              BundleQuery.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              PurchaseProductVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are consumed and discarded, so a stream with extra fields still decodes.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Closes every field, including skipped ones, which keeps the protocol's field framing
        // balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes only flagged fields, in ascending ID order, then a stop marker; for example, a
    /// request with only CarVersion set produces field 3 as I32 followed by the stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SyncRequest");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each block overwrites name, type and ID before WriteFieldBegin, so
      // those three assignments must stay together in every block.
      TField field = new TField();
      if (__isset.profileVersion) {
        field.Name = "profileVersion";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProfileVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.configVersion) {
        field.Name = "configVersion";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ConfigVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.carVersion) {
        field.Name = "carVersion";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CarVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarVersion) {
        field.Name = "playerCarVersion";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.pricelistVersion) {
        field.Name = "pricelistVersion";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PricelistVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.mailProfileId) {
        field.Name = "mailProfileId";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MailProfileId);
        oprot.WriteFieldEnd();
      }
      if (__isset.mailProfileVersion) {
        field.Name = "mailProfileVersion";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MailProfileVersion);
        oprot.WriteFieldEnd();
      }
      // The nested struct is written only when it is both flagged and non-null, since its own
      // Write is called on the reference.
      if (BundleQuery != null && __isset.bundleQuery) {
        field.Name = "bundleQuery";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        BundleQuery.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.purchaseProductVersion) {
        field.Name = "purchaseProductVersion";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PurchaseProductVersion);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the Read loop on the receiving side; without it the reader
      // would run on into whatever data follows.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two requests are equal when each field's flag matches and, where flagged, the values match;
    /// unflagged values are ignored, so an unset field holding 7 equals an unset field holding 0.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as SyncRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // For BundleQuery, System.Object.Equals treats two nulls as equal and otherwise defers to
      // BundleQuery's own Equals.
      return ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.configVersion == other.__isset.configVersion) && ((!__isset.configVersion) || (System.Object.Equals(ConfigVersion, other.ConfigVersion))))
        && ((__isset.carVersion == other.__isset.carVersion) && ((!__isset.carVersion) || (System.Object.Equals(CarVersion, other.CarVersion))))
        && ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (System.Object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
        && ((__isset.pricelistVersion == other.__isset.pricelistVersion) && ((!__isset.pricelistVersion) || (System.Object.Equals(PricelistVersion, other.PricelistVersion))))
        && ((__isset.mailProfileId == other.__isset.mailProfileId) && ((!__isset.mailProfileId) || (System.Object.Equals(MailProfileId, other.MailProfileId))))
        && ((__isset.mailProfileVersion == other.__isset.mailProfileVersion) && ((!__isset.mailProfileVersion) || (System.Object.Equals(MailProfileVersion, other.MailProfileVersion))))
        && ((__isset.bundleQuery == other.__isset.bundleQuery) && ((!__isset.bundleQuery) || (System.Object.Equals(BundleQuery, other.BundleQuery))))
        && ((__isset.purchaseProductVersion == other.__isset.purchaseProductVersion) && ((!__isset.purchaseProductVersion) || (System.Object.Equals(PurchaseProductVersion, other.PurchaseProductVersion))));
    }

    /// <summary>
    /// Folds each flagged value into a running hash in field order and uses 0 for unflagged ones,
    /// so the hash ignores the same values Equals ignores.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      // Multiplying by 397 overflows int after a few fields; unchecked lets it wrap instead of
      // throwing under a checked build.
      unchecked {
        // Trace with only ProfileVersion = 5 and ConfigVersion = 3 set: this line gives 0 * 397 ^
        // 5 = 5, the next gives 5 * 397 ^ 3 = 1985 ^ 3 = 1986, and the remaining lines keep
        // multiplying by 397 and XOR with 0.
        hashcode = (hashcode * 397) ^ ((!__isset.profileVersion) ? 0:ProfileVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.configVersion) ? 0:ConfigVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.carVersion) ? 0:CarVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.playerCarVersion) ? 0:PlayerCarVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.pricelistVersion) ? 0:PricelistVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.mailProfileId) ? 0:MailProfileId.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.mailProfileVersion) ? 0:MailProfileVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.bundleQuery) ? 0:BundleQuery.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.purchaseProductVersion) ? 0:PurchaseProductVersion.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Lists only flagged fields, comma-separated; with ProfileVersion = 5 and CarVersion = 2 set
    /// the result is SyncRequest(ProfileVersion: 5, CarVersion: 2), and with nothing set it is
    /// SyncRequest().
    /// </summary>
    public override string ToString() {
      global::Thrift.Collections.TStringBuilder __sb = new global::Thrift.Collections.TStringBuilder("SyncRequest(");
      // Suppresses the separator before the first printed field, whichever field that turns out to
      // be.
      bool __first = true;
      if (__isset.profileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (__isset.configVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConfigVersion: ");
        __sb.Append(ConfigVersion);
      }
      if (__isset.carVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarVersion: ");
        __sb.Append(CarVersion);
      }
      if (__isset.playerCarVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCarVersion: ");
        __sb.Append(PlayerCarVersion);
      }
      if (__isset.pricelistVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PricelistVersion: ");
        __sb.Append(PricelistVersion);
      }
      if (__isset.mailProfileId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailProfileId: ");
        __sb.Append(MailProfileId);
      }
      if (__isset.mailProfileVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailProfileVersion: ");
        __sb.Append(MailProfileVersion);
      }
      if (BundleQuery != null && __isset.bundleQuery) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BundleQuery: ");
        __sb.Append(BundleQuery== null ? "<null>" : BundleQuery.ToString());
      }
      if (__isset.purchaseProductVersion) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchaseProductVersion: ");
        __sb.Append(PurchaseProductVersion);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
