/*
 * Holds a set of configuration values (integers, nested structs and lists of structs) and moves
 * them to and from a Thrift TProtocol. Each property setter records presence in the __isset flags,
 * and Read assigns through those setters, so every field decoded from the stream is marked present
 * while absent ones stay unset. Write, Equals, GetHashCode and ToString all consult the same
 * flags. Write emits only present fields, and reference fields must also be non-null. Equals
 * treats two unset fields as equal, and unset fields add nothing to the hash or the text. Nested
 * objects and list elements read and write themselves through their own Read and Write methods.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;


namespace EVTELIX.Network.Thrift.Model
{
  [Serializable]
  public class Config : TBase
  {
    /// <summary>
    /// The backing fields always hold a value, even when their flag is false. A fresh instance has
    /// 0 and null here, and Write never emits them because every flag starts out false.
    /// </summary>
    private int _version;
    private int _sessionMaxLifeTimeInSeconds;
    private int _sessionExpirationTimeInSeconds;
    private CarAttributes _carAttributesMin;
    private CarAttributes _carAttributesMax;
    private List<BreakageInfo> _breakage;
    private List<ClanRank> _clanRanks;
    private List<AchievementLevel> _achievementLevels;
    private int _inventorySlots;
    private List<RaceTrack> _raceTracks;
    private NetworkConfig _network;
    private ResourceDownloadConfig _resourceDownload;

    /// <summary>
    /// There is one flag per field, and all are false in a new instance because the struct is
    /// default-initialised. The flags are public, so callers can read or clear presence directly
    /// without touching the stored value.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool version;
      public bool sessionMaxLifeTimeInSeconds;
      public bool sessionExpirationTimeInSeconds;
      public bool carAttributesMin;
      public bool carAttributesMax;
      public bool breakage;
      public bool clanRanks;
      public bool achievementLevels;
      public bool inventorySlots;
      public bool raceTracks;
      public bool network;
      public bool resourceDownload;
    }

    public int Version
    {
      get
      {
        return _version;
      }
      // Any assignment, including 0, marks the field present. An explicit 0 is therefore written
      // to the stream while an untouched field is not, and nothing in this class sets a flag back
      // to false.
      set
      {
        __isset.version = true;
        this._version = value;
      }
    }

    public int SessionMaxLifeTimeInSeconds
    {
      get
      {
        return _sessionMaxLifeTimeInSeconds;
      }
      set
      {
        __isset.sessionMaxLifeTimeInSeconds = true;
        this._sessionMaxLifeTimeInSeconds = value;
      }
    }

    public int SessionExpirationTimeInSeconds
    {
      get
      {
        return _sessionExpirationTimeInSeconds;
      }
      set
      {
        __isset.sessionExpirationTimeInSeconds = true;
        this._sessionExpirationTimeInSeconds = value;
      }
    }

    public CarAttributes CarAttributesMin
    {
      get
      {
        return _carAttributesMin;
      }
      // Assigning null still sets the flag. Write and ToString then skip the field because they
      // also test for null, but Equals counts it as present, so a Config given CarAttributesMin =
      // null differs from one where it was never assigned.
      set
      {
        __isset.carAttributesMin = true;
        this._carAttributesMin = value;
      }
    }

    public CarAttributes CarAttributesMax
    {
      get
      {
        return _carAttributesMax;
      }
      set
      {
        __isset.carAttributesMax = true;
        this._carAttributesMax = value;
      }
    }

    public List<BreakageInfo> Breakage
    {
      get
      {
        return _breakage;
      }
      // The setter stores the list reference itself, so later changes made through the caller's
      // list appear here and in the next Write.
      set
      {
        __isset.breakage = true;
        this._breakage = value;
      }
    }

    public List<ClanRank> ClanRanks
    {
      get
      {
        return _clanRanks;
      }
      set
      {
        __isset.clanRanks = true;
        this._clanRanks = value;
      }
    }

    public List<AchievementLevel> AchievementLevels
    {
      get
      {
        return _achievementLevels;
      }
      set
      {
        __isset.achievementLevels = true;
        this._achievementLevels = value;
      }
    }

    public int InventorySlots
    {
      get
      {
        return _inventorySlots;
      }
      set
      {
        __isset.inventorySlots = true;
        this._inventorySlots = value;
      }
    }

    public List<RaceTrack> RaceTracks
    {
      get
      {
        return _raceTracks;
      }
      set
      {
        __isset.raceTracks = true;
        this._raceTracks = value;
      }
    }

    public NetworkConfig Network
    {
      get
      {
        return _network;
      }
      set
      {
        __isset.network = true;
        this._network = value;
      }
    }

    public ResourceDownloadConfig ResourceDownload
    {
      get
      {
        return _resourceDownload;
      }
      set
      {
        __isset.resourceDownload = true;
        this._resourceDownload = value;
      }
    }

    /// <summary>
    /// Decodes one struct from iprot field by field until the Stop marker, and fields may arrive in
    /// any order. Each recognised ID with the expected wire type is assigned through its property,
    /// which sets its flag. Fields missing from the stream keep the value and flag the instance
    /// already had, so reading into a reused object can leave old data in place.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // The Stop type marks the end of the struct, and without this check the loop would keep
        // reading past it.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A field whose ID matches but whose wire type does not (for example, field 1 sent as
            // a string) is skipped whole, and Version keeps its earlier value and flag.
            if (field.Type == TType.I32) {
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              SessionMaxLifeTimeInSeconds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              SessionExpirationTimeInSeconds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              // A fresh CarAttributes is created before reading. The nested struct reads its own
              // fields from the current protocol position and replaces any earlier object instead
              // of merging into it.
              CarAttributesMin = new CarAttributes();
              CarAttributesMin.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              CarAttributesMax = new CarAttributes();
              CarAttributesMax.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              {
                // The list is replaced, not appended to, so if field 8 appears twice only the
                // second occurrence's elements remain. Each element is a new BreakageInfo read in
                // stream order. The element count comes from the list header, so a header of 0
                // yields an empty list that is still marked present.
                Breakage = new List<BreakageInfo>();
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  BreakageInfo _elem2;
                  _elem2 = new BreakageInfo();
                  _elem2.Read(iprot);
                  Breakage.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.List) {
              {
                ClanRanks = new List<ClanRank>();
                TList _list3 = iprot.ReadListBegin();
                for( int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  ClanRank _elem5;
                  _elem5 = new ClanRank();
                  _elem5.Read(iprot);
                  ClanRanks.Add(_elem5);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.List) {
              {
                AchievementLevels = new List<AchievementLevel>();
                TList _list6 = iprot.ReadListBegin();
                for( int _i7 = 0; _i7 < _list6.Count; ++_i7)
                {
                  AchievementLevel _elem8;
                  _elem8 = new AchievementLevel();
                  _elem8.Read(iprot);
                  AchievementLevels.Add(_elem8);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              InventorySlots = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.List) {
              {
                RaceTracks = new List<RaceTrack>();
                TList _list9 = iprot.ReadListBegin();
                for( int _i10 = 0; _i10 < _list9.Count; ++_i10)
                {
                  RaceTrack _elem11;
                  _elem11 = new RaceTrack();
                  _elem11.Read(iprot);
                  RaceTracks.Add(_elem11);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Struct) {
              Network = new NetworkConfig();
              Network.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Struct) {
              ResourceDownload = new ResourceDownloadConfig();
              ResourceDownload.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs with no case here, such as 2, 5 and 10, are skipped according to their type, so
          // the rest of the struct still decodes.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Encodes the present fields in ascending ID order, each with its name, wire type and ID, then
    /// writes the Stop marker that Read waits for. A single TField is reused, and every block
    /// overwrites all three of its members before WriteFieldBegin, so no stale name or type carries
    /// into the next field.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("Config");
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
      if (__isset.sessionMaxLifeTimeInSeconds) {
        field.Name = "sessionMaxLifeTimeInSeconds";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SessionMaxLifeTimeInSeconds);
        oprot.WriteFieldEnd();
      }
      if (__isset.sessionExpirationTimeInSeconds) {
        field.Name = "sessionExpirationTimeInSeconds";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SessionExpirationTimeInSeconds);
        oprot.WriteFieldEnd();
      }
      // Reference fields need both a true flag and a non-null value. A flag set by assigning null
      // writes nothing, so a reader sees the field as absent.
      if (CarAttributesMin != null && __isset.carAttributesMin) {
        field.Name = "carAttributesMin";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        CarAttributesMin.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (CarAttributesMax != null && __isset.carAttributesMax) {
        field.Name = "carAttributesMax";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        CarAttributesMax.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Breakage != null && __isset.breakage) {
        field.Name = "breakage";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries element type Struct and Breakage.Count, and the elements
          // follow in list order. The list must not be modified while this foreach runs, or the
          // enumeration throws partway through the output.
          oprot.WriteListBegin(new TList(TType.Struct, Breakage.Count));
          foreach (BreakageInfo _iter12 in Breakage)
          {
            _iter12.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ClanRanks != null && __isset.clanRanks) {
        field.Name = "clanRanks";
        field.Type = TType.List;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, ClanRanks.Count));
          foreach (ClanRank _iter13 in ClanRanks)
          {
            _iter13.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (AchievementLevels != null && __isset.achievementLevels) {
        field.Name = "achievementLevels";
        field.Type = TType.List;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, AchievementLevels.Count));
          foreach (AchievementLevel _iter14 in AchievementLevels)
          {
            _iter14.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.inventorySlots) {
        field.Name = "inventorySlots";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(InventorySlots);
        oprot.WriteFieldEnd();
      }
      if (RaceTracks != null && __isset.raceTracks) {
        field.Name = "raceTracks";
        field.Type = TType.List;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, RaceTracks.Count));
          foreach (RaceTrack _iter15 in RaceTracks)
          {
            _iter15.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Network != null && __isset.network) {
        field.Name = "network";
        field.Type = TType.Struct;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        Network.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ResourceDownload != null && __isset.resourceDownload) {
        field.Name = "resourceDownload";
        field.Type = TType.Struct;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        ResourceDownload.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // WriteFieldStop must come last, because without it a reader would go on decoding fields
      // beyond this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two configs are equal when each of the twelve fields has the same presence on both sides
    /// and, where present, the same value. Integers and nested structs compare with Object.Equals,
    /// which defers to the nested types' own Equals. The four lists compare through
    /// TCollections.Equals, which compares their contents.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as Config;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.sessionMaxLifeTimeInSeconds == other.__isset.sessionMaxLifeTimeInSeconds) && ((!__isset.sessionMaxLifeTimeInSeconds) || (System.Object.Equals(SessionMaxLifeTimeInSeconds, other.SessionMaxLifeTimeInSeconds))))
        && ((__isset.sessionExpirationTimeInSeconds == other.__isset.sessionExpirationTimeInSeconds) && ((!__isset.sessionExpirationTimeInSeconds) || (System.Object.Equals(SessionExpirationTimeInSeconds, other.SessionExpirationTimeInSeconds))))
        && ((__isset.carAttributesMin == other.__isset.carAttributesMin) && ((!__isset.carAttributesMin) || (System.Object.Equals(CarAttributesMin, other.CarAttributesMin))))
        && ((__isset.carAttributesMax == other.__isset.carAttributesMax) && ((!__isset.carAttributesMax) || (System.Object.Equals(CarAttributesMax, other.CarAttributesMax))))
        && ((__isset.breakage == other.__isset.breakage) && ((!__isset.breakage) || (TCollections.Equals(Breakage, other.Breakage))))
        && ((__isset.clanRanks == other.__isset.clanRanks) && ((!__isset.clanRanks) || (TCollections.Equals(ClanRanks, other.ClanRanks))))
        && ((__isset.achievementLevels == other.__isset.achievementLevels) && ((!__isset.achievementLevels) || (TCollections.Equals(AchievementLevels, other.AchievementLevels))))
        && ((__isset.inventorySlots == other.__isset.inventorySlots) && ((!__isset.inventorySlots) || (System.Object.Equals(InventorySlots, other.InventorySlots))))
        && ((__isset.raceTracks == other.__isset.raceTracks) && ((!__isset.raceTracks) || (TCollections.Equals(RaceTracks, other.RaceTracks))))
        && ((__isset.network == other.__isset.network) && ((!__isset.network) || (System.Object.Equals(Network, other.Network))))
        && ((__isset.resourceDownload == other.__isset.resourceDownload) && ((!__isset.resourceDownload) || (System.Object.Equals(ResourceDownload, other.ResourceDownload))));
    }

    /// <summary>
    /// Folds the twelve fields in declaration order as hash = hash * 397 ^ fieldHash, using 0 for
    /// each unset field. The unchecked block makes the multiplication wrap on overflow. With only
    /// Version = 5 set, the first step gives 0 * 397 ^ 5 = 5, and each of the eleven later steps
    /// multiplies by 397 and XORs 0. Skipping unset fields keeps the hash consistent with Equals,
    /// which also ignores them.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ ((!__isset.version) ? (0) : (Version.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.sessionMaxLifeTimeInSeconds) ? (0) : (SessionMaxLifeTimeInSeconds.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.sessionExpirationTimeInSeconds) ? (0) : (SessionExpirationTimeInSeconds.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.carAttributesMin) ? (0) : (CarAttributesMin.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.carAttributesMax) ? (0) : (CarAttributesMax.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.breakage) ? (0) : (TCollections.GetHashCode(Breakage)));
        hashcode = (hashcode * 397) ^ ((!__isset.clanRanks) ? (0) : (TCollections.GetHashCode(ClanRanks)));
        hashcode = (hashcode * 397) ^ ((!__isset.achievementLevels) ? (0) : (TCollections.GetHashCode(AchievementLevels)));
        hashcode = (hashcode * 397) ^ ((!__isset.inventorySlots) ? (0) : (InventorySlots.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.raceTracks) ? (0) : (TCollections.GetHashCode(RaceTracks)));
        hashcode = (hashcode * 397) ^ ((!__isset.network) ? (0) : (Network.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.resourceDownload) ? (0) : (ResourceDownload.GetHashCode()));
      }
      return hashcode;
    }

    /// <summary>
    /// Lists only present fields, in field order, and __first decides when a ", " separator is
    /// needed. With only Version = 3 and InventorySlots = 20 set, the result is Config(Version: 3,
    /// InventorySlots: 20). With nothing set, it is Config().
    /// </summary>
    public override string ToString() {
      var __sb = new TStringBuilder("Config(");
      bool __first = true;
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (__isset.sessionMaxLifeTimeInSeconds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SessionMaxLifeTimeInSeconds: ");
        __sb.Append(SessionMaxLifeTimeInSeconds);
      }
      if (__isset.sessionExpirationTimeInSeconds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SessionExpirationTimeInSeconds: ");
        __sb.Append(SessionExpirationTimeInSeconds);
      }
      if (CarAttributesMin != null && __isset.carAttributesMin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarAttributesMin: ");
        __sb.Append(CarAttributesMin== null ? "<null>" : CarAttributesMin.ToString());
      }
      if (CarAttributesMax != null && __isset.carAttributesMax) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarAttributesMax: ");
        __sb.Append(CarAttributesMax== null ? "<null>" : CarAttributesMax.ToString());
      }
      if (Breakage != null && __isset.breakage) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Breakage: ");
        __sb.Append(Breakage);
      }
      if (ClanRanks != null && __isset.clanRanks) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanRanks: ");
        __sb.Append(ClanRanks);
      }
      if (AchievementLevels != null && __isset.achievementLevels) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AchievementLevels: ");
        __sb.Append(AchievementLevels);
      }
      if (__isset.inventorySlots) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("InventorySlots: ");
        __sb.Append(InventorySlots);
      }
      if (RaceTracks != null && __isset.raceTracks) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaceTracks: ");
        __sb.Append(RaceTracks);
      }
      if (Network != null && __isset.network) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Network: ");
        __sb.Append(Network== null ? "<null>" : Network.ToString());
      }
      if (ResourceDownload != null && __isset.resourceDownload) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ResourceDownload: ");
        __sb.Append(ResourceDownload== null ? "<null>" : ResourceDownload.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
