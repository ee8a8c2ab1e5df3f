using System;
using System.Collections;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model {
  /// <summary>
  /// Cloud-synchronized player's cars progression info
  /// 
  /// Attributes:
  ///  - Id
  ///  - CarId
  ///  - Name
  ///  - Version: version of model, required for synchronization
  ///  - Customization: car customization state, for more information see Customization docs
  ///  - ActiveUpgradesObsolete: player's current active upgrades for each category/unit
  ///  - PurchasedUpgradesObsolete: set of player's purchased upgrades for each category/unit
  ///  - Details
  ///  - TuningPresets: map of tuning presets for gearbox
  ///  - ActiveTuning: active tuning preset ID
  /// </summary>
#if !SILVERLIGHT
  [Serializable]
#endif
  public partial class PlayerCar : TBase
  {
    private long _id;
    private int _carId;
    private string _name;
    private long _version;
    private Customization _customization;
    private Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, short>> _activeUpgradesObsolete;
    private Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, THashSet<short>>> _purchasedUpgradesObsolete;
    private CarDetails _details;
    private Dictionary<GearboxTuningPreset, GearboxTuning> _tuningPresets;
    private GearboxTuning _activeTuning;
    private int _overRevLimiter;
    private bool _engineBlown;
    private Dictionary<Distance, PlayerCarRecords> _records;
    private Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, int>> _activeUpgrades;
    private Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>> _purchasedUpgrades;
    private int _totalRaces;
    private int _wonRaces;

    #region Properties

    public long Id
    {
      get
      {
        return _id;
      }
      set
      {
        __isset.id = true;
        this._id = value;
      }
    }

    public int CarId
    {
      get
      {
        return _carId;
      }
      set
      {
        __isset.carId = true;
        this._carId = value;
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        __isset.name = true;
        this._name = value;
      }
    }

    public long Version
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

    public Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, short>> ActiveUpgradesObsolete
    {
      get
      {
        return _activeUpgradesObsolete;
      }
      set
      {
        __isset.activeUpgradesObsolete = true;
        this._activeUpgradesObsolete = value;
      }
    }

    public Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, THashSet<short>>> PurchasedUpgradesObsolete
    {
      get
      {
        return _purchasedUpgradesObsolete;
      }
      set
      {
        __isset.purchasedUpgradesObsolete = true;
        this._purchasedUpgradesObsolete = value;
      }
    }

    public CarDetails Details
    {
      get
      {
        return _details;
      }
      set
      {
        __isset.details = true;
        this._details = value;
      }
    }

    public Dictionary<GearboxTuningPreset, GearboxTuning> TuningPresets
    {
      get
      {
        return _tuningPresets;
      }
      set
      {
        __isset.tuningPresets = true;
        this._tuningPresets = value;
      }
    }

    public GearboxTuning ActiveTuning
    {
      get
      {
        return _activeTuning;
      }
      set
      {
        __isset.activeTuning = true;
        this._activeTuning = value;
      }
    }

    public int OverRevLimiter
    {
      get
      {
        return _overRevLimiter;
      }
      set
      {
        __isset.overRevLimiter = true;
        this._overRevLimiter = value;
      }
    }

    public bool EngineBlown
    {
      get
      {
        return _engineBlown;
      }
      set
      {
        __isset.engineBlown = true;
        this._engineBlown = value;
      }
    }

    public Dictionary<Distance, PlayerCarRecords> Records
    {
      get
      {
        return _records;
      }
      set
      {
        __isset.records = true;
        this._records = value;
      }
    }

    public Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, int>> ActiveUpgrades
    {
      get
      {
        return _activeUpgrades;
      }
      set
      {
        __isset.activeUpgrades = true;
        this._activeUpgrades = value;
      }
    }

    public Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>> PurchasedUpgrades
    {
      get
      {
        return _purchasedUpgrades;
      }
      set
      {
        __isset.purchasedUpgrades = true;
        this._purchasedUpgrades = value;
      }
    }

    public int TotalRaces
    {
      get
      {
        return _totalRaces;
      }
      set
      {
        __isset.totalRaces = true;
        this._totalRaces = value;
      }
    }

    public int WonRaces
    {
      get
      {
        return _wonRaces;
      }
      set
      {
        __isset.wonRaces = true;
        this._wonRaces = value;
      }
    }

    #endregion

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool id;
      public bool carId;
      public bool name;
      public bool version;
      public bool customization;
      public bool activeUpgradesObsolete;
      public bool purchasedUpgradesObsolete;
      public bool details;
      public bool tuningPresets;
      public bool activeTuning;
      public bool overRevLimiter;
      public bool engineBlown;
      public bool records;
      public bool activeUpgrades;
      public bool purchasedUpgrades;
      public bool totalRaces;
      public bool wonRaces;
    }

    public PlayerCar() {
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
              Id = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              CarId = iprot.ReadI32();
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
            if (field.Type == TType.I64) {
              Version = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              Customization = new Customization();
              Customization.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Map) {
              {
                ActiveUpgradesObsolete = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, short>>();
                TMap _map6 = iprot.ReadMapBegin();
                for( int _i7 = 0; _i7 < _map6.Count; ++_i7)
                {
                  UpgradeCategory _key8;
                  Dictionary<UpgradeUnit, short> _val9;
                  _key8 = (UpgradeCategory)iprot.ReadI32();
                  {
                    _val9 = new Dictionary<UpgradeUnit, short>();
                    TMap _map10 = iprot.ReadMapBegin();
                    for( int _i11 = 0; _i11 < _map10.Count; ++_i11)
                    {
                      UpgradeUnit _key12;
                      short _val13;
                      _key12 = (UpgradeUnit)iprot.ReadI32();
                      _val13 = iprot.ReadI16();
                      _val9[_key12] = _val13;
                    }
                    iprot.ReadMapEnd();
                  }
                  ActiveUpgradesObsolete[_key8] = _val9;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Map) {
              {
                PurchasedUpgradesObsolete = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, THashSet<short>>>();
                TMap _map14 = iprot.ReadMapBegin();
                for( int _i15 = 0; _i15 < _map14.Count; ++_i15)
                {
                  UpgradeCategory _key16;
                  Dictionary<UpgradeUnit, THashSet<short>> _val17;
                  _key16 = (UpgradeCategory)iprot.ReadI32();
                  {
                    _val17 = new Dictionary<UpgradeUnit, THashSet<short>>();
                    TMap _map18 = iprot.ReadMapBegin();
                    for( int _i19 = 0; _i19 < _map18.Count; ++_i19)
                    {
                      UpgradeUnit _key20;
                      THashSet<short> _val21;
                      _key20 = (UpgradeUnit)iprot.ReadI32();
                      {
                        _val21 = new THashSet<short>();
                        TSet _set22 = iprot.ReadSetBegin();
                        for( int _i23 = 0; _i23 < _set22.Count; ++_i23)
                        {
                          short _elem24 = 0;
                          _elem24 = iprot.ReadI16();
                          _val21.Add(_elem24);
                        }
                        iprot.ReadSetEnd();
                      }
                      _val17[_key20] = _val21;
                    }
                    iprot.ReadMapEnd();
                  }
                  PurchasedUpgradesObsolete[_key16] = _val17;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              Details = new CarDetails();
              Details.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                TuningPresets = new Dictionary<GearboxTuningPreset, GearboxTuning>();
                TMap _map25 = iprot.ReadMapBegin();
                for( int _i26 = 0; _i26 < _map25.Count; ++_i26)
                {
                  GearboxTuningPreset _key27;
                  GearboxTuning _val28;
                  _key27 = (GearboxTuningPreset)iprot.ReadI32();
                  _val28 = new GearboxTuning();
                  _val28.Read(iprot);
                  TuningPresets[_key27] = _val28;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              ActiveTuning = new GearboxTuning();
              ActiveTuning.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              OverRevLimiter = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Bool) {
              EngineBlown = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Map) {
              {
                Records = new Dictionary<Distance, PlayerCarRecords>();
                TMap _map29 = iprot.ReadMapBegin();
                for( int _i30 = 0; _i30 < _map29.Count; ++_i30)
                {
                  Distance _key31;
                  PlayerCarRecords _val32;
                  _key31 = (Distance)iprot.ReadI32();
                  _val32 = new PlayerCarRecords();
                  _val32.Read(iprot);
                  Records[_key31] = _val32;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Map) {
              {
                ActiveUpgrades = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, int>>();
                TMap _map33 = iprot.ReadMapBegin();
                for( int _i34 = 0; _i34 < _map33.Count; ++_i34)
                {
                  UpgradeCategory _key35;
                  Dictionary<UpgradeUnit, int> _val36;
                  _key35 = (UpgradeCategory)iprot.ReadI32();
                  {
                    _val36 = new Dictionary<UpgradeUnit, int>();
                    TMap _map37 = iprot.ReadMapBegin();
                    for( int _i38 = 0; _i38 < _map37.Count; ++_i38)
                    {
                      UpgradeUnit _key39;
                      int _val40;
                      _key39 = (UpgradeUnit)iprot.ReadI32();
                      _val40 = iprot.ReadI32();
                      _val36[_key39] = _val40;
                    }
                    iprot.ReadMapEnd();
                  }
                  ActiveUpgrades[_key35] = _val36;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Map) {
              {
                PurchasedUpgrades = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>>();
                TMap _map41 = iprot.ReadMapBegin();
                for( int _i42 = 0; _i42 < _map41.Count; ++_i42)
                {
                  UpgradeCategory _key43;
                  Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>> _val44;
                  _key43 = (UpgradeCategory)iprot.ReadI32();
                  {
                    _val44 = new Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>();
                    TMap _map45 = iprot.ReadMapBegin();
                    for( int _i46 = 0; _i46 < _map45.Count; ++_i46)
                    {
                      UpgradeUnit _key47;
                      Dictionary<int, PlayerCarUpgrade> _val48;
                      _key47 = (UpgradeUnit)iprot.ReadI32();
                      {
                        _val48 = new Dictionary<int, PlayerCarUpgrade>();
                        TMap _map49 = iprot.ReadMapBegin();
                        for( int _i50 = 0; _i50 < _map49.Count; ++_i50)
                        {
                          int _key51;
                          PlayerCarUpgrade _val52;
                          _key51 = iprot.ReadI32();
                          _val52 = new PlayerCarUpgrade();
                          _val52.Read(iprot);
                          _val48[_key51] = _val52;
                        }
                        iprot.ReadMapEnd();
                      }
                      _val44[_key47] = _val48;
                    }
                    iprot.ReadMapEnd();
                  }
                  PurchasedUpgrades[_key43] = _val44;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              TotalRaces = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              WonRaces = iprot.ReadI32();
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
      TStruct struc = new TStruct("PlayerCar");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.carId) {
        field.Name = "carId";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CarId);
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
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I64;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Version);
        oprot.WriteFieldEnd();
      }
      if (Customization != null && __isset.customization) {
        field.Name = "customization";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        Customization.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ActiveUpgradesObsolete != null && __isset.activeUpgradesObsolete) {
        field.Name = "activeUpgradesObsolete";
        field.Type = TType.Map;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, ActiveUpgradesObsolete.Count));
          foreach (UpgradeCategory _iter53 in ActiveUpgradesObsolete.Keys)
          {
            oprot.WriteI32((int)_iter53);
            {
              oprot.WriteMapBegin(new TMap(TType.I32, TType.I16, ActiveUpgradesObsolete[_iter53].Count));
              foreach (UpgradeUnit _iter54 in ActiveUpgradesObsolete[_iter53].Keys)
              {
                oprot.WriteI32((int)_iter54);
                oprot.WriteI16(ActiveUpgradesObsolete[_iter53][_iter54]);
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PurchasedUpgradesObsolete != null && __isset.purchasedUpgradesObsolete) {
        field.Name = "purchasedUpgradesObsolete";
        field.Type = TType.Map;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, PurchasedUpgradesObsolete.Count));
          foreach (UpgradeCategory _iter55 in PurchasedUpgradesObsolete.Keys)
          {
            oprot.WriteI32((int)_iter55);
            {
              oprot.WriteMapBegin(new TMap(TType.I32, TType.Set, PurchasedUpgradesObsolete[_iter55].Count));
              foreach (UpgradeUnit _iter56 in PurchasedUpgradesObsolete[_iter55].Keys)
              {
                oprot.WriteI32((int)_iter56);
                {
                  oprot.WriteSetBegin(new TSet(TType.I16, PurchasedUpgradesObsolete[_iter55][_iter56].Count));
                  foreach (short _iter57 in PurchasedUpgradesObsolete[_iter55][_iter56])
                  {
                    oprot.WriteI16(_iter57);
                  }
                  oprot.WriteSetEnd();
                }
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (Details != null && __isset.details) {
        field.Name = "details";
        field.Type = TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        Details.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (TuningPresets != null && __isset.tuningPresets) {
        field.Name = "tuningPresets";
        field.Type = TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, TuningPresets.Count));
          foreach (GearboxTuningPreset _iter58 in TuningPresets.Keys)
          {
            oprot.WriteI32((int)_iter58);
            TuningPresets[_iter58].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ActiveTuning != null && __isset.activeTuning) {
        field.Name = "activeTuning";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        ActiveTuning.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.overRevLimiter) {
        field.Name = "overRevLimiter";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(OverRevLimiter);
        oprot.WriteFieldEnd();
      }
      if (__isset.engineBlown) {
        field.Name = "engineBlown";
        field.Type = TType.Bool;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(EngineBlown);
        oprot.WriteFieldEnd();
      }
      if (Records != null && __isset.records) {
        field.Name = "records";
        field.Type = TType.Map;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Records.Count));
          foreach (Distance _iter59 in Records.Keys)
          {
            oprot.WriteI32((int)_iter59);
            Records[_iter59].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ActiveUpgrades != null && __isset.activeUpgrades) {
        field.Name = "activeUpgrades";
        field.Type = TType.Map;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, ActiveUpgrades.Count));
          foreach (UpgradeCategory _iter60 in ActiveUpgrades.Keys)
          {
            oprot.WriteI32((int)_iter60);
            {
              oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, ActiveUpgrades[_iter60].Count));
              foreach (UpgradeUnit _iter61 in ActiveUpgrades[_iter60].Keys)
              {
                oprot.WriteI32((int)_iter61);
                oprot.WriteI32(ActiveUpgrades[_iter60][_iter61]);
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PurchasedUpgrades != null && __isset.purchasedUpgrades) {
        field.Name = "purchasedUpgrades";
        field.Type = TType.Map;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, PurchasedUpgrades.Count));
          foreach (UpgradeCategory _iter62 in PurchasedUpgrades.Keys)
          {
            oprot.WriteI32((int)_iter62);
            {
              oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, PurchasedUpgrades[_iter62].Count));
              foreach (UpgradeUnit _iter63 in PurchasedUpgrades[_iter62].Keys)
              {
                oprot.WriteI32((int)_iter63);
                {
                  oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, PurchasedUpgrades[_iter62][_iter63].Count));
                  foreach (int _iter64 in PurchasedUpgrades[_iter62][_iter63].Keys)
                  {
                    oprot.WriteI32(_iter64);
                    PurchasedUpgrades[_iter62][_iter63][_iter64].Write(oprot);
                  }
                  oprot.WriteMapEnd();
                }
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.totalRaces) {
        field.Name = "totalRaces";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalRaces);
        oprot.WriteFieldEnd();
      }
      if (__isset.wonRaces) {
        field.Name = "wonRaces";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WonRaces);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as PlayerCar;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.id == other.__isset.id) && ((!__isset.id) || (System.Object.Equals(Id, other.Id))))
        && ((__isset.carId == other.__isset.carId) && ((!__isset.carId) || (System.Object.Equals(CarId, other.CarId))))
        && ((__isset.name == other.__isset.name) && ((!__isset.name) || (System.Object.Equals(Name, other.Name))))
        && ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.customization == other.__isset.customization) && ((!__isset.customization) || (System.Object.Equals(Customization, other.Customization))))
        && ((__isset.activeUpgradesObsolete == other.__isset.activeUpgradesObsolete) && ((!__isset.activeUpgradesObsolete) || (TCollections.Equals(ActiveUpgradesObsolete, other.ActiveUpgradesObsolete))))
        && ((__isset.purchasedUpgradesObsolete == other.__isset.purchasedUpgradesObsolete) && ((!__isset.purchasedUpgradesObsolete) || (TCollections.Equals(PurchasedUpgradesObsolete, other.PurchasedUpgradesObsolete))))
        && ((__isset.details == other.__isset.details) && ((!__isset.details) || (System.Object.Equals(Details, other.Details))))
        && ((__isset.tuningPresets == other.__isset.tuningPresets) && ((!__isset.tuningPresets) || (TCollections.Equals(TuningPresets, other.TuningPresets))))
        && ((__isset.activeTuning == other.__isset.activeTuning) && ((!__isset.activeTuning) || (System.Object.Equals(ActiveTuning, other.ActiveTuning))))
        && ((__isset.overRevLimiter == other.__isset.overRevLimiter) && ((!__isset.overRevLimiter) || (System.Object.Equals(OverRevLimiter, other.OverRevLimiter))))
        && ((__isset.engineBlown == other.__isset.engineBlown) && ((!__isset.engineBlown) || (System.Object.Equals(EngineBlown, other.EngineBlown))))
        && ((__isset.records == other.__isset.records) && ((!__isset.records) || (TCollections.Equals(Records, other.Records))))
        && ((__isset.activeUpgrades == other.__isset.activeUpgrades) && ((!__isset.activeUpgrades) || (TCollections.Equals(ActiveUpgrades, other.ActiveUpgrades))))
        && ((__isset.purchasedUpgrades == other.__isset.purchasedUpgrades) && ((!__isset.purchasedUpgrades) || (TCollections.Equals(PurchasedUpgrades, other.PurchasedUpgrades))))
        && ((__isset.totalRaces == other.__isset.totalRaces) && ((!__isset.totalRaces) || (System.Object.Equals(TotalRaces, other.TotalRaces))))
        && ((__isset.wonRaces == other.__isset.wonRaces) && ((!__isset.wonRaces) || (System.Object.Equals(WonRaces, other.WonRaces))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (__isset.id ? Id.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.carId ? CarId.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.name ? Name.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.version ? Version.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.customization ? Customization.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.activeUpgradesObsolete ? TCollections.GetHashCode(ActiveUpgradesObsolete) : 0);
        hashcode = (hashcode * 397) ^ (__isset.purchasedUpgradesObsolete ? TCollections.GetHashCode(PurchasedUpgradesObsolete) : 0);
        hashcode = (hashcode * 397) ^ (__isset.details ? Details.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.tuningPresets ? TCollections.GetHashCode(TuningPresets) : 0);
        hashcode = (hashcode * 397) ^ (__isset.activeTuning ? ActiveTuning.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.overRevLimiter ? OverRevLimiter.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.engineBlown ? EngineBlown.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.records ? TCollections.GetHashCode(Records) : 0);
        hashcode = (hashcode * 397) ^ (__isset.activeUpgrades ? TCollections.GetHashCode(ActiveUpgrades) : 0);
        hashcode = (hashcode * 397) ^ (__isset.purchasedUpgrades ? TCollections.GetHashCode(PurchasedUpgrades) : 0);
        hashcode = (hashcode * 397) ^ (__isset.totalRaces ? TotalRaces.GetHashCode() : 0);
        hashcode = (hashcode * 397) ^ (__isset.wonRaces ? WonRaces.GetHashCode() : 0);
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("PlayerCar(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.carId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarId: ");
        __sb.Append(CarId);
      }
      if (Name != null && __isset.name) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
      }
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (Customization != null && __isset.customization) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Customization: ");
        __sb.Append(Customization== null ? "<null>" : Customization.ToString());
      }
      if (ActiveUpgradesObsolete != null && __isset.activeUpgradesObsolete) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActiveUpgradesObsolete: ");
        __sb.Append((ICollection)ActiveUpgradesObsolete);
      }
      if (PurchasedUpgradesObsolete != null && __isset.purchasedUpgradesObsolete) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchasedUpgradesObsolete: ");
        __sb.Append((ICollection)PurchasedUpgradesObsolete);
      }
      if (Details != null && __isset.details) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Details: ");
        __sb.Append(Details== null ? "<null>" : Details.ToString());
      }
      if (TuningPresets != null && __isset.tuningPresets) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TuningPresets: ");
        __sb.Append((ICollection)TuningPresets);
      }
      if (ActiveTuning != null && __isset.activeTuning) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActiveTuning: ");
        __sb.Append(ActiveTuning== null ? "<null>" : ActiveTuning.ToString());
      }
      if (__isset.overRevLimiter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OverRevLimiter: ");
        __sb.Append(OverRevLimiter);
      }
      if (__isset.engineBlown) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EngineBlown: ");
        __sb.Append(EngineBlown);
      }
      if (Records != null && __isset.records) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Records: ");
        __sb.Append((ICollection)Records);
      }
      if (ActiveUpgrades != null && __isset.activeUpgrades) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActiveUpgrades: ");
        __sb.Append((ICollection)ActiveUpgrades);
      }
      if (PurchasedUpgrades != null && __isset.purchasedUpgrades) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchasedUpgrades: ");
        __sb.Append((ICollection)PurchasedUpgrades);
      }
      if (__isset.totalRaces) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TotalRaces: ");
        __sb.Append(TotalRaces);
      }
      if (__isset.wonRaces) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("WonRaces: ");
        __sb.Append(WonRaces);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
