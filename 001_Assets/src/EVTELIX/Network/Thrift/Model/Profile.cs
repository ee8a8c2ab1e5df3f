/*
 * Holds one player profile record and converts it to and from a Thrift protocol stream. Every
 * property setter also raises a matching flag in __isset, and Read assigns through those setters,
 * so the flags record which fields were received or assigned. Write emits only flagged fields,
 * skips reference-typed ones that are null, and ends with a stop marker that Read's loop waits
 * for. Equals, GetHashCode and ToString check the same flags, so unset fields are ignored whatever
 * their backing values hold. The protocol must be positioned at the start of a struct before Read
 * is called.
 */
#pragma warning disable 1591

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// Marks the class for .NET runtime serialization. The nested Isset struct carries the same
  /// attribute, so the set flags travel with the values when an instance is serialized that way.
  /// </summary>
  [global::System.SerializableAttribute()]
  public class Profile : global::Thrift.Protocol.TBase, global::Thrift.Protocol.TAbstractBase
  {

    /// <summary>
    /// Backing fields keep the language defaults (0, false, null) until assigned. Those defaults
    /// look the same as real values, so only __isset tells Write and Equals whether a value counts.
    /// </summary>
    private int _version;
    /// <summary>
    /// A null here is never written, even when flagged, because Write and ToString also test for
    /// null before using it.
    /// </summary>
    private string _username;
    private int _funds;
    private string _facebookId;
    private bool _passwordSet;
    private string _email;
    private bool _emailConfirmed;
    private bool _emailInvalid;
    /// <summary>
    /// Raw bytes that travel under the String type code on the wire. They are read with ReadBinary
    /// and written with WriteBinary.
    /// </summary>
    private byte[] _unlockedContent;
    private int _clan;
    private int _careerStage;
    /// <summary>
    /// Signed 8-bit value, so it holds -128 to 127, matching the Thrift Byte type used for field
    /// 13.
    /// </summary>
    private sbyte _careerProgress;
    private int _mailProfileId;
    /// <summary>
    /// Achievement elements kept in a set, so entries the set judges equal collapse into one when
    /// read or added.
    /// </summary>
    private global::Thrift.Collections.THashSet<Achievement> _achievements;
    private int _premiumFunds;
    /// <summary>
    /// Crew members keyed by CrewSpeciality. On the wire the key goes as a 32-bit integer and each
    /// value as a nested struct.
    /// </summary>
    private global::System.Collections.Generic.Dictionary<CrewSpeciality, CrewMember> _crew;
    private int _managerRacesCount;
    private int _achievementPoints;
    private int _clanPoints;
    private int _clanRank;
    private int _clanChangedTime;
    private int _achievementLevel;
    /// <summary>
    /// Integer ids kept in a set, so an id repeated in the stream is stored once.
    /// </summary>
    private global::Thrift.Collections.THashSet<int> _unlockedCars;
    private global::Thrift.Collections.THashSet<int> _unlockedCustomizationAssets;
    private int _inventoryPurchasedSlots;
    /// <summary>
    /// Ordered list that, unlike the sets, keeps duplicates and the order in which items arrived.
    /// </summary>
    private global::System.Collections.Generic.List<InventoryItem> _inventoryItems;
    private global::System.Collections.Generic.List<InventoryItem> _pendingInventoryItems;
    private bool _subscribedToMarketingBullshit;
    /// <summary>
    /// The only 64-bit field, sent with the I64 type code as field 33.
    /// </summary>
    private long _lastUsedPlayerCarId;

    /// <summary>
    /// Leaves every flag false. Writing a fresh instance therefore produces only the struct framing
    /// and the stop marker, and ToString returns Profile().
    /// </summary>
    public Profile()
    {
    }

    public int Version
    {
      get
      {
        return _version;
      }
      set
      {
        // The flag is raised on any assignment, including the default value: setting Version to 0
        // still makes Write emit field 1 with 0. The setters cannot clear a flag; only writing to
        // __isset directly does that.
        __isset.version = true;
        this._version = value;
      }
    }

    public string Username
    {
      get
      {
        return _username;
      }
      set
      {
        // Assigning null also raises the flag. Write and ToString still leave the field out
        // because of their null test, but Equals treats it as set and compares it.
        __isset.username = true;
        this._username = value;
      }
    }

    public int Funds
    {
      get
      {
        return _funds;
      }
      set
      {
        // Read assigns through this same setter, so a value received from the stream and one
        // assigned by code are treated alike by Write.
        __isset.funds = true;
        this._funds = value;
      }
    }

    public string FacebookId
    {
      get
      {
        return _facebookId;
      }
      set
      {
        // Same null rule as Username: a flagged null is compared by Equals but never written.
        __isset.facebookId = true;
        this._facebookId = value;
      }
    }

    public bool PasswordSet
    {
      get
      {
        return _passwordSet;
      }
      set
      {
        // Boolean fields follow the same flag rule: assigning false marks the field set, so false
        // is written rather than omitted.
        __isset.passwordSet = true;
        this._passwordSet = value;
      }
    }

    public string Email
    {
      get
      {
        return _email;
      }
      set
      {
        // Flagged on assignment like the other strings; Write sends it as field 8 only when it is
        // also non-null.
        __isset.email = true;
        this._email = value;
      }
    }

    public bool EmailConfirmed
    {
      get
      {
        return _emailConfirmed;
      }
      set
      {
        __isset.emailConfirmed = true;
        this._emailConfirmed = value;
      }
    }

    public bool EmailInvalid
    {
      get
      {
        return _emailInvalid;
      }
      set
      {
        __isset.emailInvalid = true;
        this._emailInvalid = value;
      }
    }

    public byte[] UnlockedContent
    {
      get
      {
        return _unlockedContent;
      }
      set
      {
        __isset.unlockedContent = true;
        // Stores the caller's array reference, since arrays are reference types. Later changes to
        // that array therefore show up in this profile and in what Write sends.
        this._unlockedContent = value;
      }
    }

    public int Clan
    {
      get
      {
        return _clan;
      }
      set
      {
        // Clan is field 12 on the wire. Read handles it before field 11 while Write emits 11
        // first; neither order matters, because fields are matched by ID.
        __isset.clan = true;
        this._clan = value;
      }
    }

    public int CareerStage
    {
      get
      {
        return _careerStage;
      }
      set
      {
        __isset.careerStage = true;
        this._careerStage = value;
      }
    }

    public sbyte CareerProgress
    {
      get
      {
        return _careerProgress;
      }
      set
      {
        __isset.careerProgress = true;
        // The sbyte type bounds this value to -128..127; no other range is applied here.
        this._careerProgress = value;
      }
    }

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

    public global::Thrift.Collections.THashSet<Achievement> Achievements
    {
      get
      {
        // Returns the live set. Adding to it changes what Write sends but does not touch the flag,
        // which only the setter raises.
        return _achievements;
      }
      set
      {
        __isset.achievements = true;
        this._achievements = value;
      }
    }

    public int PremiumFunds
    {
      get
      {
        return _premiumFunds;
      }
      set
      {
        __isset.premiumFunds = true;
        this._premiumFunds = value;
      }
    }

    public global::System.Collections.Generic.Dictionary<CrewSpeciality, CrewMember> Crew
    {
      get
      {
        return _crew;
      }
      set
      {
        __isset.crew = true;
        // Replacing the dictionary raises the flag; a null assignment is flagged yet skipped by
        // Write.
        this._crew = value;
      }
    }

    public int ManagerRacesCount
    {
      get
      {
        return _managerRacesCount;
      }
      set
      {
        __isset.managerRacesCount = true;
        this._managerRacesCount = value;
      }
    }

    public int AchievementPoints
    {
      get
      {
        return _achievementPoints;
      }
      set
      {
        __isset.achievementPoints = true;
        this._achievementPoints = value;
      }
    }

    public int ClanPoints
    {
      get
      {
        return _clanPoints;
      }
      set
      {
        __isset.clanPoints = true;
        this._clanPoints = value;
      }
    }

    public int ClanRank
    {
      get
      {
        return _clanRank;
      }
      set
      {
        __isset.clanRank = true;
        this._clanRank = value;
      }
    }

    public int ClanChangedTime
    {
      get
      {
        return _clanChangedTime;
      }
      set
      {
        __isset.clanChangedTime = true;
        this._clanChangedTime = value;
      }
    }

    public int AchievementLevel
    {
      get
      {
        return _achievementLevel;
      }
      set
      {
        __isset.achievementLevel = true;
        this._achievementLevel = value;
      }
    }

    public global::Thrift.Collections.THashSet<int> UnlockedCars
    {
      get
      {
        return _unlockedCars;
      }
      set
      {
        __isset.unlockedCars = true;
        // Assigning an empty set still raises the flag, so Write emits field 26 with a count of 0.
        this._unlockedCars = value;
      }
    }

    public global::Thrift.Collections.THashSet<int> UnlockedCustomizationAssets
    {
      get
      {
        return _unlockedCustomizationAssets;
      }
      set
      {
        __isset.unlockedCustomizationAssets = true;
        this._unlockedCustomizationAssets = value;
      }
    }

    public int InventoryPurchasedSlots
    {
      get
      {
        return _inventoryPurchasedSlots;
      }
      set
      {
        __isset.inventoryPurchasedSlots = true;
        this._inventoryPurchasedSlots = value;
      }
    }

    public global::System.Collections.Generic.List<InventoryItem> InventoryItems
    {
      get
      {
        return _inventoryItems;
      }
      set
      {
        __isset.inventoryItems = true;
        // Stores the list by reference, like the other collection setters, so later edits to the
        // list are seen by Write.
        this._inventoryItems = value;
      }
    }

    public global::System.Collections.Generic.List<InventoryItem> PendingInventoryItems
    {
      get
      {
        return _pendingInventoryItems;
      }
      set
      {
        __isset.pendingInventoryItems = true;
        this._pendingInventoryItems = value;
      }
    }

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

    public long LastUsedPlayerCarId
    {
      get
      {
        return _lastUsedPlayerCarId;
      }
      set
      {
        __isset.lastUsedPlayerCarId = true;
        // The long value pairs with ReadI64 and WriteI64, so the full 64-bit range is kept.
        this._lastUsedPlayerCarId = value;
      }
    }


    /// <summary>
    /// A public struct field, so a caller can clear one flag in place, such as __isset.email =
    /// false. That drops the field from Write, Equals, GetHashCode and ToString without touching
    /// the stored value.
    /// </summary>
    public Isset __isset;
    [global::System.SerializableAttribute()]
    public struct Isset {
      /// <summary>
      /// One flag per property, named after the wire field; each starts false.
      /// </summary>
      public bool version;
      public bool username;
      public bool funds;
      public bool facebookId;
      public bool passwordSet;
      public bool email;
      public bool emailConfirmed;
      public bool emailInvalid;
      public bool unlockedContent;
      public bool clan;
      public bool careerStage;
      public bool careerProgress;
      public bool mailProfileId;
      public bool achievements;
      public bool premiumFunds;
      public bool crew;
      public bool managerRacesCount;
      public bool achievementPoints;
      public bool clanPoints;
      public bool clanRank;
      public bool clanChangedTime;
      public bool achievementLevel;
      public bool unlockedCars;
      public bool unlockedCustomizationAssets;
      public bool inventoryPurchasedSlots;
      public bool inventoryItems;
      public bool pendingInventoryItems;
      public bool subscribedToMarketingBullshit;
      public bool lastUsedPlayerCarId;
    }

    /// <summary>
    /// Reads field headers in a loop until the Stop type arrives, dispatching on the field ID. A
    /// known ID with the expected type is assigned through its property, which raises the flag. A
    /// known ID with another type, or an ID with no case (4, 6, 17, 28 or any other), is skipped
    /// with TProtocolUtil.Skip so the stream stays aligned. Nothing is reset first: reading into a
    /// reused instance keeps earlier values and flags for fields the new data lacks.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      // Consumes the struct header; it pairs with ReadStructEnd after the loop.
      iprot.ReadStructBegin();
      while (true)
      {
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // Stop ends the struct. Without this check the loop would keep reading field headers past
        // the end of the struct.
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        // The order of cases has no effect: 21 sits after 9 and 12 before 11, yet each is found by
        // its ID.
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Version = iprot.ReadI32();
            } else { 
              // A type mismatch is not treated as an error. The value is consumed and discarded,
              // and Version and its flag stay as they were.
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Username = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Funds = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              FacebookId = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              // Bool fields are accepted only with the Bool type code; anything else is skipped.
              PasswordSet = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Email = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              EmailConfirmed = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              EmailInvalid = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // Binary data carries the String type code, so the check above tests for String even
              // though the property is a byte array.
              UnlockedContent = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Clan = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              CareerStage = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == global::Thrift.Protocol.TType.Byte) {
              // ReadByte yields a signed byte, which matches the sbyte property without a cast.
              CareerProgress = iprot.ReadByte();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              MailProfileId = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == global::Thrift.Protocol.TType.Set) {
              {
                // A new set replaces any previous one, so received achievements are not merged
                // with those already held.
                Achievements = new global::Thrift.Collections.THashSet<Achievement>();
                global::Thrift.Protocol.TSet _set28 = iprot.ReadSetBegin();
                // Loops exactly the count given in the set header. Each element reads its own
                // nested struct from the same protocol, so it must be consumed in full before the
                // next one begins.
                for( int _i29 = 0; _i29 < _set28.Count; ++_i29)
                {
                  Achievement _elem30;
                  _elem30 = new Achievement();
                  _elem30.Read(iprot);
                  Achievements.Add(_elem30);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              PremiumFunds = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == global::Thrift.Protocol.TType.Map) {
              {
                // A fresh dictionary is built on each read, as with the sets, replacing any
                // earlier crew.
                Crew = new global::System.Collections.Generic.Dictionary<CrewSpeciality, CrewMember>();
                global::Thrift.Protocol.TMap _map31 = iprot.ReadMapBegin();
                for( int _i32 = 0; _i32 < _map31.Count; ++_i32)
                {
                  CrewSpeciality _key33;
                  CrewMember _val34;
                  // The key must be read before its value, because keys and values alternate on
                  // the wire. The integer is cast to CrewSpeciality as is, so a number outside the
                  // enum's named members is kept as that number.
                  _key33 = (CrewSpeciality)iprot.ReadI32();
                  _val34 = new CrewMember();
                  _val34.Read(iprot);
                  // Indexer assignment means a repeated key replaces the earlier entry instead of
                  // throwing. For example, keys 2, 5, 2 leave two entries, with the later value
                  // stored for 2.
                  Crew[_key33] = _val34;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ManagerRacesCount = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              AchievementPoints = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ClanPoints = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ClanRank = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ClanChangedTime = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              AchievementLevel = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == global::Thrift.Protocol.TType.Set) {
              {
                // Example: a header count of 3 with elements 5, 5, 7 runs three reads but leaves
                // two ids, 5 and 7.
                UnlockedCars = new global::Thrift.Collections.THashSet<int>();
                global::Thrift.Protocol.TSet _set35 = iprot.ReadSetBegin();
                for( int _i36 = 0; _i36 < _set35.Count; ++_i36)
                {
                  int _elem37;
                  // This zero is overwritten by the read on the next line.
                  _elem37 = 0;
                  _elem37 = iprot.ReadI32();
                  UnlockedCars.Add(_elem37);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == global::Thrift.Protocol.TType.Set) {
              {
                UnlockedCustomizationAssets = new global::Thrift.Collections.THashSet<int>();
                global::Thrift.Protocol.TSet _set38 = iprot.ReadSetBegin();
                for( int _i39 = 0; _i39 < _set38.Count; ++_i39)
                {
                  int _elem40;
                  _elem40 = 0;
                  _elem40 = iprot.ReadI32();
                  UnlockedCustomizationAssets.Add(_elem40);
                }
                iprot.ReadSetEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              InventoryPurchasedSlots = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == global::Thrift.Protocol.TType.List) {
              {
                // Items are appended in stream order, so a count of 3 yields a list of 3 even when
                // items repeat.
                InventoryItems = new global::System.Collections.Generic.List<InventoryItem>();
                global::Thrift.Protocol.TList _list41 = iprot.ReadListBegin();
                for( int _i42 = 0; _i42 < _list41.Count; ++_i42)
                {
                  InventoryItem _elem43;
                  _elem43 = new InventoryItem();
                  _elem43.Read(iprot);
                  InventoryItems.Add(_elem43);
                }
                iprot.ReadListEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == global::Thrift.Protocol.TType.List) {
              {
                // Pending items fill a separate list, read the same way as field 30.
                PendingInventoryItems = new global::System.Collections.Generic.List<InventoryItem>();
                global::Thrift.Protocol.TList _list44 = iprot.ReadListBegin();
                for( int _i45 = 0; _i45 < _list44.Count; ++_i45)
                {
                  InventoryItem _elem46;
                  _elem46 = new InventoryItem();
                  _elem46.Read(iprot);
                  PendingInventoryItems.Add(_elem46);
                }
                iprot.ReadListEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              SubscribedToMarketingBullshit = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == global::Thrift.Protocol.TType.I64) {
              LastUsedPlayerCarId = iprot.ReadI64();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // IDs with no case are skipped by their type, so data carrying extra fields still
            // parses.
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, matched or skipped, to close the header opened by
        // ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes the struct header, then each flagged field in ascending ID order from 1 to 33, then a
    /// stop marker. Value-typed fields need only their flag; strings, the byte array and the
    /// collections must also be non-null. Nested structs inside sets, maps and lists write
    /// themselves through their own Write.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Profile");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Each block overwrites Name, Type and ID before
      // WriteFieldBegin, so all three must be set together for each field.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.version) {
        field.Name = "version";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      // Both tests are needed: without the null test, a flagged null would reach WriteString.
      if (Username != null && __isset.username) {
        field.Name = "username";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Username);
        oprot.WriteFieldEnd();
      }
      if (__isset.funds) {
        field.Name = "funds";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Funds);
        oprot.WriteFieldEnd();
      }
      if (FacebookId != null && __isset.facebookId) {
        field.Name = "facebookId";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FacebookId);
        oprot.WriteFieldEnd();
      }
      if (__isset.passwordSet) {
        field.Name = "passwordSet";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(PasswordSet);
        oprot.WriteFieldEnd();
      }
      if (Email != null && __isset.email) {
        field.Name = "email";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Email);
        oprot.WriteFieldEnd();
      }
      if (__isset.emailConfirmed) {
        field.Name = "emailConfirmed";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(EmailConfirmed);
        oprot.WriteFieldEnd();
      }
      if (UnlockedContent != null && __isset.unlockedContent) {
        field.Name = "unlockedContent";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        // WriteBinary pairs with the String type code set just above, matching how Read accepts
        // field 10.
        oprot.WriteBinary(UnlockedContent);
        oprot.WriteFieldEnd();
      }
      if (__isset.careerStage) {
        field.Name = "careerStage";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CareerStage);
        oprot.WriteFieldEnd();
      }
      if (__isset.clan) {
        field.Name = "clan";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Clan);
        oprot.WriteFieldEnd();
      }
      if (__isset.careerProgress) {
        field.Name = "careerProgress";
        field.Type = global::Thrift.Protocol.TType.Byte;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        // WriteByte takes the sbyte, so values from -128 to 127 round-trip unchanged.
        oprot.WriteByte(CareerProgress);
        oprot.WriteFieldEnd();
      }
      if (__isset.mailProfileId) {
        field.Name = "mailProfileId";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MailProfileId);
        oprot.WriteFieldEnd();
      }
      if (Achievements != null && __isset.achievements) {
        field.Name = "achievements";
        field.Type = global::Thrift.Protocol.TType.Set;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        {
          // The header count comes from Achievements.Count before the loop, and a reader takes
          // exactly that many elements. The set must therefore not change between this call and
          // the end of the loop.
          oprot.WriteSetBegin(new global::Thrift.Protocol.TSet(global::Thrift.Protocol.TType.Struct, Achievements.Count));
          foreach (Achievement _iter47 in Achievements)
          {
            _iter47.Write(oprot);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.premiumFunds) {
        field.Name = "premiumFunds";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PremiumFunds);
        oprot.WriteFieldEnd();
      }
      if (Crew != null && __isset.crew) {
        field.Name = "crew";
        field.Type = global::Thrift.Protocol.TType.Map;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        {
          // The map header declares I32 keys and Struct values along with the entry count.
          oprot.WriteMapBegin(new global::Thrift.Protocol.TMap(global::Thrift.Protocol.TType.I32, global::Thrift.Protocol.TType.Struct, Crew.Count));
          // Iterates the keys and looks up each value, writing each key before its value to match
          // the alternation Read expects.
          foreach (CrewSpeciality _iter48 in Crew.Keys)
          {
            // Casts the enum back to its underlying integer, the inverse of the cast in Read.
            oprot.WriteI32((int)_iter48);
            Crew[_iter48].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.managerRacesCount) {
        field.Name = "managerRacesCount";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ManagerRacesCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.achievementPoints) {
        field.Name = "achievementPoints";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AchievementPoints);
        oprot.WriteFieldEnd();
      }
      // Field 21 is written here in ID order, between 20 and 22, although it is declared next to
      // EmailConfirmed.
      if (__isset.emailInvalid) {
        field.Name = "emailInvalid";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(EmailInvalid);
        oprot.WriteFieldEnd();
      }
      if (__isset.clanPoints) {
        field.Name = "clanPoints";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ClanPoints);
        oprot.WriteFieldEnd();
      }
      if (__isset.clanRank) {
        field.Name = "clanRank";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ClanRank);
        oprot.WriteFieldEnd();
      }
      if (__isset.clanChangedTime) {
        field.Name = "clanChangedTime";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ClanChangedTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.achievementLevel) {
        field.Name = "achievementLevel";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AchievementLevel);
        oprot.WriteFieldEnd();
      }
      if (UnlockedCars != null && __isset.unlockedCars) {
        field.Name = "unlockedCars";
        field.Type = global::Thrift.Protocol.TType.Set;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        {
          // Declares element type I32 and the set's current count.
          oprot.WriteSetBegin(new global::Thrift.Protocol.TSet(global::Thrift.Protocol.TType.I32, UnlockedCars.Count));
          foreach (int _iter49 in UnlockedCars)
          {
            oprot.WriteI32(_iter49);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (UnlockedCustomizationAssets != null && __isset.unlockedCustomizationAssets) {
        field.Name = "unlockedCustomizationAssets";
        field.Type = global::Thrift.Protocol.TType.Set;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new global::Thrift.Protocol.TSet(global::Thrift.Protocol.TType.I32, UnlockedCustomizationAssets.Count));
          foreach (int _iter50 in UnlockedCustomizationAssets)
          {
            oprot.WriteI32(_iter50);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.inventoryPurchasedSlots) {
        field.Name = "inventoryPurchasedSlots";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(InventoryPurchasedSlots);
        oprot.WriteFieldEnd();
      }
      if (InventoryItems != null && __isset.inventoryItems) {
        field.Name = "inventoryItems";
        field.Type = global::Thrift.Protocol.TType.List;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        {
          // Lists keep their order on the wire, so the reader rebuilds items in the same sequence.
          oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, InventoryItems.Count));
          foreach (InventoryItem _iter51 in InventoryItems)
          {
            _iter51.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // Same list handling as field 30, under ID 31.
      if (PendingInventoryItems != null && __isset.pendingInventoryItems) {
        field.Name = "pendingInventoryItems";
        field.Type = global::Thrift.Protocol.TType.List;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, PendingInventoryItems.Count));
          foreach (InventoryItem _iter52 in PendingInventoryItems)
          {
            _iter52.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.subscribedToMarketingBullshit) {
        field.Name = "subscribedToMarketingBullshit";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(SubscribedToMarketingBullshit);
        oprot.WriteFieldEnd();
      }
      if (__isset.lastUsedPlayerCarId) {
        field.Name = "lastUsedPlayerCarId";
        field.Type = global::Thrift.Protocol.TType.I64;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(LastUsedPlayerCarId);
        oprot.WriteFieldEnd();
      }
      // The stop marker ends Read's loop on the receiving side. Without it the reader would go on
      // consuming data past this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Returns false for null or another type and true for the same reference; otherwise it checks
    /// all 29 fields. For each field the flags must agree, and the values are compared only when
    /// flagged. Example: two profiles with Funds unflagged but backing values 10 and 20 match on
    /// that field. If only one has Funds flagged, they differ even when both hold 0.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as Profile;
      // The as cast yields null both for a null argument and for an object of another type.
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Each clause requires equal flags and then either no flag or equal values. The && chain
      // stops at the first field that differs. Collections go through TCollections.Equals; scalars
      // and strings go through Object.Equals.
      return ((__isset.version == other.__isset.version) && ((!__isset.version) || (global::System.Object.Equals(Version, other.Version))))
        && ((__isset.username == other.__isset.username) && ((!__isset.username) || (global::System.Object.Equals(Username, other.Username))))
        && ((__isset.funds == other.__isset.funds) && ((!__isset.funds) || (global::System.Object.Equals(Funds, other.Funds))))
        && ((__isset.facebookId == other.__isset.facebookId) && ((!__isset.facebookId) || (global::System.Object.Equals(FacebookId, other.FacebookId))))
        && ((__isset.passwordSet == other.__isset.passwordSet) && ((!__isset.passwordSet) || (global::System.Object.Equals(PasswordSet, other.PasswordSet))))
        && ((__isset.email == other.__isset.email) && ((!__isset.email) || (global::System.Object.Equals(Email, other.Email))))
        && ((__isset.emailConfirmed == other.__isset.emailConfirmed) && ((!__isset.emailConfirmed) || (global::System.Object.Equals(EmailConfirmed, other.EmailConfirmed))))
        && ((__isset.emailInvalid == other.__isset.emailInvalid) && ((!__isset.emailInvalid) || (global::System.Object.Equals(EmailInvalid, other.EmailInvalid))))
        && ((__isset.unlockedContent == other.__isset.unlockedContent) && ((!__isset.unlockedContent) || (global::System.Object.Equals(UnlockedContent, other.UnlockedContent))))
        && ((__isset.clan == other.__isset.clan) && ((!__isset.clan) || (global::System.Object.Equals(Clan, other.Clan))))
        && ((__isset.careerStage == other.__isset.careerStage) && ((!__isset.careerStage) || (global::System.Object.Equals(CareerStage, other.CareerStage))))
        && ((__isset.careerProgress == other.__isset.careerProgress) && ((!__isset.careerProgress) || (global::System.Object.Equals(CareerProgress, other.CareerProgress))))
        && ((__isset.mailProfileId == other.__isset.mailProfileId) && ((!__isset.mailProfileId) || (global::System.Object.Equals(MailProfileId, other.MailProfileId))))
        && ((__isset.achievements == other.__isset.achievements) && ((!__isset.achievements) || (global::Thrift.Collections.TCollections.Equals(Achievements, other.Achievements))))
        && ((__isset.premiumFunds == other.__isset.premiumFunds) && ((!__isset.premiumFunds) || (global::System.Object.Equals(PremiumFunds, other.PremiumFunds))))
        && ((__isset.crew == other.__isset.crew) && ((!__isset.crew) || (global::Thrift.Collections.TCollections.Equals(Crew, other.Crew))))
        && ((__isset.managerRacesCount == other.__isset.managerRacesCount) && ((!__isset.managerRacesCount) || (global::System.Object.Equals(ManagerRacesCount, other.ManagerRacesCount))))
        && ((__isset.achievementPoints == other.__isset.achievementPoints) && ((!__isset.achievementPoints) || (global::System.Object.Equals(AchievementPoints, other.AchievementPoints))))
        && ((__isset.clanPoints == other.__isset.clanPoints) && ((!__isset.clanPoints) || (global::System.Object.Equals(ClanPoints, other.ClanPoints))))
        && ((__isset.clanRank == other.__isset.clanRank) && ((!__isset.clanRank) || (global::System.Object.Equals(ClanRank, other.ClanRank))))
        && ((__isset.clanChangedTime == other.__isset.clanChangedTime) && ((!__isset.clanChangedTime) || (global::System.Object.Equals(ClanChangedTime, other.ClanChangedTime))))
        && ((__isset.achievementLevel == other.__isset.achievementLevel) && ((!__isset.achievementLevel) || (global::System.Object.Equals(AchievementLevel, other.AchievementLevel))))
        && ((__isset.unlockedCars == other.__isset.unlockedCars) && ((!__isset.unlockedCars) || (global::Thrift.Collections.TCollections.Equals(UnlockedCars, other.UnlockedCars))))
        && ((__isset.unlockedCustomizationAssets == other.__isset.unlockedCustomizationAssets) && ((!__isset.unlockedCustomizationAssets) || (global::Thrift.Collections.TCollections.Equals(UnlockedCustomizationAssets, other.UnlockedCustomizationAssets))))
        && ((__isset.inventoryPurchasedSlots == other.__isset.inventoryPurchasedSlots) && ((!__isset.inventoryPurchasedSlots) || (global::System.Object.Equals(InventoryPurchasedSlots, other.InventoryPurchasedSlots))))
        && ((__isset.inventoryItems == other.__isset.inventoryItems) && ((!__isset.inventoryItems) || (global::Thrift.Collections.TCollections.Equals(InventoryItems, other.InventoryItems))))
        && ((__isset.pendingInventoryItems == other.__isset.pendingInventoryItems) && ((!__isset.pendingInventoryItems) || (global::Thrift.Collections.TCollections.Equals(PendingInventoryItems, other.PendingInventoryItems))))
        && ((__isset.subscribedToMarketingBullshit == other.__isset.subscribedToMarketingBullshit) && ((!__isset.subscribedToMarketingBullshit) || (global::System.Object.Equals(SubscribedToMarketingBullshit, other.SubscribedToMarketingBullshit))))
        && ((__isset.lastUsedPlayerCarId == other.__isset.lastUsedPlayerCarId) && ((!__isset.lastUsedPlayerCarId) || (global::System.Object.Equals(LastUsedPlayerCarId, other.LastUsedPlayerCarId))));
    }

    /// <summary>
    /// Folds the fields in the same order as Equals. Each step multiplies the running value by 397
    /// and XORs in the field's hash, or 0 if the field is unflagged. Unflagged fields add nothing
    /// beyond the multiplication, in line with Equals ignoring them.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      // unchecked lets the multiplication wrap around on overflow instead of throwing.
      unchecked {
        // Example: with only Version = 5 flagged, this line gives (0 * 397) ^ 5 = 5, and the next
        // gives 5 * 397 ^ 0 = 1985.
        hashcode = (hashcode * 397) ^ (__isset.version ? Version.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.username ? Username.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.funds ? Funds.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.facebookId ? FacebookId.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.passwordSet ? PasswordSet.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.email ? Email.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.emailConfirmed ? EmailConfirmed.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.emailInvalid ? EmailInvalid.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.unlockedContent ? UnlockedContent.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.clan ? Clan.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.careerStage ? CareerStage.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.careerProgress ? CareerProgress.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.mailProfileId ? MailProfileId.GetHashCode() : 0);
        // Collections are hashed through TCollections.GetHashCode, which pairs with the
        // TCollections.Equals used for them in Equals.
        hashcode = (hashcode * 397) ^ (__isset.achievements ? global::Thrift.Collections.TCollections.GetHashCode( Achievements) : 0);
        hashcode = (hashcode * 397) ^ (__isset.premiumFunds ? PremiumFunds.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.crew ? global::Thrift.Collections.TCollections.GetHashCode( Crew) : 0);
        hashcode = (hashcode * 397) ^ (__isset.managerRacesCount ? ManagerRacesCount.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.achievementPoints ? AchievementPoints.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.clanPoints ? ClanPoints.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.clanRank ? ClanRank.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.clanChangedTime ? ClanChangedTime.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.achievementLevel ? AchievementLevel.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.unlockedCars ? global::Thrift.Collections.TCollections.GetHashCode( UnlockedCars) : 0);
        hashcode = (hashcode * 397) ^ (__isset.unlockedCustomizationAssets ? global::Thrift.Collections.TCollections.GetHashCode( UnlockedCustomizationAssets) : 0);
        hashcode = (hashcode * 397) ^ (__isset.inventoryPurchasedSlots ? InventoryPurchasedSlots.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.inventoryItems ? global::Thrift.Collections.TCollections.GetHashCode( InventoryItems) : 0);
        hashcode = (hashcode * 397) ^ (__isset.pendingInventoryItems ? global::Thrift.Collections.TCollections.GetHashCode( PendingInventoryItems) : 0);
        hashcode = (hashcode * 397) ^ (__isset.subscribedToMarketingBullshit ? SubscribedToMarketingBullshit.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.lastUsedPlayerCarId ? LastUsedPlayerCarId.GetHashCode() : 0);
      }
      return hashcode;
    }

    /// <summary>
    /// Builds "Profile(", then a "Name: value" pair for each flagged field in declaration order
    /// separated by commas, then ")". As in Write, reference-typed fields also have to be non-null
    /// to appear. Example: with Version 3 and Funds 100 flagged, the result is Profile(Version: 3,
    /// Funds: 100).
    /// </summary>
    public override string ToString() {
      var __sb = new global::Thrift.Collections.TStringBuilder("Profile(");
      // __first suppresses the separator before the first printed field; whichever field prints
      // first clears it.
      bool __first = true;
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (Username != null && __isset.username) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Username: ");
        __sb.Append(Username);
      }
      if (__isset.funds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Funds: ");
        __sb.Append(Funds);
      }
      if (FacebookId != null && __isset.facebookId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FacebookId: ");
        __sb.Append(FacebookId);
      }
      if (__isset.passwordSet) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PasswordSet: ");
        __sb.Append(PasswordSet);
      }
      if (Email != null && __isset.email) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Email: ");
        __sb.Append(Email);
      }
      if (__isset.emailConfirmed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailConfirmed: ");
        __sb.Append(EmailConfirmed);
      }
      if (__isset.emailInvalid) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EmailInvalid: ");
        __sb.Append(EmailInvalid);
      }
      if (UnlockedContent != null && __isset.unlockedContent) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UnlockedContent: ");
        __sb.Append(UnlockedContent);
      }
      if (__isset.clan) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Clan: ");
        __sb.Append(Clan);
      }
      if (__isset.careerStage) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CareerStage: ");
        __sb.Append(CareerStage);
      }
      if (__isset.careerProgress) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CareerProgress: ");
        __sb.Append(CareerProgress);
      }
      if (__isset.mailProfileId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailProfileId: ");
        __sb.Append(MailProfileId);
      }
      if (Achievements != null && __isset.achievements) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Achievements: ");
        __sb.Append(Achievements);
      }
      if (__isset.premiumFunds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PremiumFunds: ");
        __sb.Append(PremiumFunds);
      }
      if (Crew != null && __isset.crew) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Crew: ");
        __sb.Append(Crew);
      }
      if (__isset.managerRacesCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ManagerRacesCount: ");
        __sb.Append(ManagerRacesCount);
      }
      if (__isset.achievementPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AchievementPoints: ");
        __sb.Append(AchievementPoints);
      }
      if (__isset.clanPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanPoints: ");
        __sb.Append(ClanPoints);
      }
      if (__isset.clanRank) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanRank: ");
        __sb.Append(ClanRank);
      }
      if (__isset.clanChangedTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ClanChangedTime: ");
        __sb.Append(ClanChangedTime);
      }
      if (__isset.achievementLevel) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AchievementLevel: ");
        __sb.Append(AchievementLevel);
      }
      if (UnlockedCars != null && __isset.unlockedCars) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UnlockedCars: ");
        __sb.Append(UnlockedCars);
      }
      if (UnlockedCustomizationAssets != null && __isset.unlockedCustomizationAssets) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UnlockedCustomizationAssets: ");
        __sb.Append(UnlockedCustomizationAssets);
      }
      if (__isset.inventoryPurchasedSlots) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("InventoryPurchasedSlots: ");
        __sb.Append(InventoryPurchasedSlots);
      }
      if (InventoryItems != null && __isset.inventoryItems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("InventoryItems: ");
        __sb.Append(InventoryItems);
      }
      if (PendingInventoryItems != null && __isset.pendingInventoryItems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PendingInventoryItems: ");
        __sb.Append(PendingInventoryItems);
      }
      if (__isset.subscribedToMarketingBullshit) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SubscribedToMarketingBullshit: ");
        __sb.Append(SubscribedToMarketingBullshit);
      }
      if (__isset.lastUsedPlayerCarId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastUsedPlayerCarId: ");
        __sb.Append(LastUsedPlayerCarId);
      }
      // The closing parenthesis is added even when no field was printed, giving Profile().
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
#pragma warning restore 1591
