/*
 * Defines a data object describing an event, with the Thrift serialization that moves it to and
 * from any Thrift protocol. Each property setter stores its value and raises a matching flag in
 * the public Isset struct, and those flags decide which fields Write emits, which fields Equals
 * and GetHashCode compare, and which fields ToString prints. Read walks the incoming field stream,
 * dispatches on the numeric field ID, and assigns through the same setters, so every field it
 * decodes is flagged as set. Field IDs and wire types in Read and Write must stay paired, or data
 * written by one side will be skipped by the other.
 */
using System;
using System.Collections.Generic;

using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// Carries 23 optional fields, each with a backing value and a presence flag in __isset. An unset
  /// field keeps its default value but is treated as absent by Write, Equals, GetHashCode and
  /// ToString.
  /// </summary>
  [Serializable]
  public class Event : TBase
  {
    /// <summary>
    /// The backing fields hold whatever was last assigned, or the type default while unset.
    /// Presence is tracked separately in __isset, so a value of 0, false or null alone doesn't mean
    /// the field is missing.
    /// </summary>
    private int _id;
    private EventType _type;
    private EventState _state;
    private string _name;
    private string _description;
    private Distance _distance;
    private RoadSurfaceType _surface;
    private int _timeCreated;
    private int _timeToCompleteInSeconds;
    private int _race;
    private int _raceCount;
    private int _loss;
    private int _lossCount;
    /// <summary>
    /// Maps an int key to an inner dictionary from Consumable to int. Read decodes it from an outer
    /// Thrift map whose values are themselves maps, and Write encodes it the same way.
    /// </summary>
    private Dictionary<int, Dictionary<Consumable, int>> _stageConsumableAwards;
    private Dictionary<Consumable, int> _consumableAward;
    private int _raceCost;
    /// <summary>
    /// Read fills this from a Thrift list of I32 values, and Write writes it back in list order.
    /// </summary>
    private List<int> _stageCosts;
    private bool _useOpponentCar;
    private bool _isReactionEnabled;
    private bool _assignedByPromoter;
    private bool _isUnderground;
    /// <summary>
    /// Read fills this from a Thrift set of CarClassTierKey structs, each decoded by that struct's
    /// own Read.
    /// </summary>
    private THashSet<CarClassTierKey> _carClassTierRestrictions;
    private List<int> _raceTrackIds;

    /// <summary>
    /// As with every property here, the setter raises the flag even for a default value. For
    /// example, Id = 0 still marks id as set, so Write emits field 1 with the value 0.
    /// </summary>
    public int Id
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

    public EventType Type
    {
      get
      {
        return _type;
      }
      set
      {
        __isset.type = true;
        this._type = value;
      }
    }

    public EventState State
    {
      get
      {
        return _state;
      }
      set
      {
        __isset.state = true;
        this._state = value;
      }
    }

    /// <summary>
    /// Assigning null still raises the name flag, but Write and ToString also test for null, so a
    /// null Name is left out of the output while Equals still counts it as set.
    /// </summary>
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

    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        __isset.description = true;
        this._description = value;
      }
    }

    public Distance Distance
    {
      get
      {
        return _distance;
      }
      set
      {
        __isset.distance = true;
        this._distance = value;
      }
    }

    public RoadSurfaceType Surface
    {
      get
      {
        return _surface;
      }
      set
      {
        __isset.surface = true;
        this._surface = value;
      }
    }

    public int TimeCreated
    {
      get
      {
        return _timeCreated;
      }
      set
      {
        __isset.timeCreated = true;
        this._timeCreated = value;
      }
    }

    public int TimeToCompleteInSeconds
    {
      get
      {
        return _timeToCompleteInSeconds;
      }
      set
      {
        __isset.timeToCompleteInSeconds = true;
        this._timeToCompleteInSeconds = value;
      }
    }

    /// <summary>
    /// Max available amount of races for the user by this even
    /// </summary>
    public int Race
    {
      get
      {
        return _race;
      }
      set
      {
        __isset.race = true;
        this._race = value;
      }
    }

    /// <summary>
    /// Amount of already completed races for the user by this event
    /// </summary>
    public int RaceCount
    {
      get
      {
        return _raceCount;
      }
      set
      {
        __isset.raceCount = true;
        this._raceCount = value;
      }
    }

    /// <summary>
    /// Max available amount of losses for the user by this even
    /// </summary>
    public int Loss
    {
      get
      {
        return _loss;
      }
      set
      {
        __isset.loss = true;
        this._loss = value;
      }
    }

    /// <summary>
    /// Amount of already completed losses for the user by this event
    /// </summary>
    public int LossCount
    {
      get
      {
        return _lossCount;
      }
      set
      {
        __isset.lossCount = true;
        this._lossCount = value;
      }
    }

    /// <summary>
    /// The getter returns the stored dictionary itself. Edits made through it change what Write
    /// sends, but they don't touch the flag, which only rises when the property is assigned.
    /// </summary>
    public Dictionary<int, Dictionary<Consumable, int>> StageConsumableAwards
    {
      get
      {
        return _stageConsumableAwards;
      }
      set
      {
        __isset.stageConsumableAwards = true;
        this._stageConsumableAwards = value;
      }
    }

    public Dictionary<Consumable, int> ConsumableAward
    {
      get
      {
        return _consumableAward;
      }
      set
      {
        __isset.consumableAward = true;
        this._consumableAward = value;
      }
    }

    public int RaceCost
    {
      get
      {
        return _raceCost;
      }
      set
      {
        __isset.raceCost = true;
        this._raceCost = value;
      }
    }

    public List<int> StageCosts
    {
      get
      {
        return _stageCosts;
      }
      set
      {
        __isset.stageCosts = true;
        this._stageCosts = value;
      }
    }

    public bool UseOpponentCar
    {
      get
      {
        return _useOpponentCar;
      }
      set
      {
        __isset.useOpponentCar = true;
        this._useOpponentCar = value;
      }
    }

    public bool IsReactionEnabled
    {
      get
      {
        return _isReactionEnabled;
      }
      set
      {
        __isset.isReactionEnabled = true;
        this._isReactionEnabled = value;
      }
    }

    /// <summary>
    /// If true, event is assigned by Promoter
    /// </summary>
    public bool AssignedByPromoter
    {
      get
      {
        return _assignedByPromoter;
      }
      set
      {
        __isset.assignedByPromoter = true;
        this._assignedByPromoter = value;
      }
    }

    public bool IsUnderground
    {
      get
      {
        return _isUnderground;
      }
      set
      {
        __isset.isUnderground = true;
        this._isUnderground = value;
      }
    }

    /// <summary>
    /// Like the other collection properties, this returns the stored set. Write iterates it
    /// directly, so its contents at write time are what goes on the wire.
    /// </summary>
    public THashSet<CarClassTierKey> CarClassTierRestrictions
    {
      get
      {
        return _carClassTierRestrictions;
      }
      set
      {
        __isset.carClassTierRestrictions = true;
        this._carClassTierRestrictions = value;
      }
    }

    public List<int> RaceTrackIds
    {
      get
      {
        return _raceTrackIds;
      }
      set
      {
        __isset.raceTrackIds = true;
        this._raceTrackIds = value;
      }
    }


    /// <summary>
    /// This is a public field, not a property, so callers can clear a flag in place. A cleared flag
    /// drops that field from Write, Equals, GetHashCode and ToString, but the stored value stays.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool id;
      public bool type;
      public bool state;
      public bool name;
      public bool description;
      public bool distance;
      public bool surface;
      public bool timeCreated;
      public bool timeToCompleteInSeconds;
      public bool race;
      public bool raceCount;
      public bool loss;
      public bool lossCount;
      public bool stageConsumableAwards;
      public bool consumableAward;
      public bool raceCost;
      public bool stageCosts;
      public bool useOpponentCar;
      public bool isReactionEnabled;
      public bool assignedByPromoter;
      public bool isUnderground;
      public bool carClassTierRestrictions;
      public bool raceTrackIds;
    }

    /// <summary>
    /// Leaves every flag false. Writing a freshly built Event therefore produces a struct with no
    /// fields, only the stop marker.
    /// </summary>
    public Event() {
    }

    #region Read/Write

    /// <summary>
    /// Decodes fields until the protocol reports a Stop field, then assigns each known field
    /// through its property setter. Fields missing from the input keep their earlier values and
    /// flags, so reading into an existing object merges rather than resets.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // The loop ends only on a Stop field. Each pass reads exactly one field header and its
      // value, so any value that isn't consumed must be skipped to keep the stream aligned.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        {
          break;
        }
        // Dispatches on the numeric field ID, not on the name. IDs with no case here, such as 14
        // to 16, 19, 20, 25 and 26, fall to the default branch.
        switch (field.ID)
        {
          case 1:
            // The wire type is checked before decoding. If field 1 arrives with any type other
            // than I32, its value is skipped and Id keeps its earlier value and flag.
            if (field.Type == TType.I32)
            {
              Id = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32)
            {
              // The raw I32 is cast straight to the enum without a range check, so a number with
              // no named member is stored as it is.
              Type = (EventType)iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32)
            {
              State = (EventState)iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String)
            {
              Name = iprot.ReadString();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String)
            {
              Description = iprot.ReadString();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32)
            {
              Distance = (Distance)iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32)
            {
              Surface = (RoadSurfaceType)iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32)
            {
              TimeCreated = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32)
            {
              TimeToCompleteInSeconds = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32)
            {
              Race = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32)
            {
              RaceCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32)
            {
              Loss = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32)
            {
              LossCount = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Map)
            {
              {
                // A new dictionary replaces any earlier one, so entries from a previous Read
                // aren't merged. If the map is empty, the property is still assigned and flagged,
                // but it holds no entries.
                StageConsumableAwards = new Dictionary<int, Dictionary<Consumable, int>>();
                TMap _map121 = iprot.ReadMapBegin();
                for (int _i122 = 0; _i122 < _map121.Count; ++_i122)
                {
                  int _key123;
                  Dictionary<Consumable, int> _val124;
                  // Each outer entry is an I32 key followed by a complete inner map. This order
                  // has to match Write, which writes the key and then the nested map header, its
                  // pairs and its end.
                  _key123 = iprot.ReadI32();
                  {
                    _val124 = new Dictionary<Consumable, int>();
                    TMap _map125 = iprot.ReadMapBegin();
                    for (int _i126 = 0; _i126 < _map125.Count; ++_i126)
                    {
                      Consumable _key127;
                      int _val128;
                      // The inner key is read as an I32 and cast to Consumable, then the I32 value
                      // follows. Write emits the same key-then-value pairs.
                      _key127 = (Consumable)iprot.ReadI32();
                      _val128 = iprot.ReadI32();
                      // The assignment goes through the indexer, so a repeated key overwrites the
                      // earlier entry. For example, pairs (k,2) then (k,5) leave 5.
                      _val124[_key127] = _val128;
                    }
                    iprot.ReadMapEnd();
                  }
                  // The inner dictionary is stored under its outer key. A repeated outer key
                  // replaces the whole inner dictionary that was stored before.
                  StageConsumableAwards[_key123] = _val124;
                }
                iprot.ReadMapEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Map)
            {
              {
                // A new dictionary replaces any existing one. Duplicate keys resolve to the last
                // value read, because the indexer overwrites.
                ConsumableAward = new Dictionary<Consumable, int>();
                TMap _map129 = iprot.ReadMapBegin();
                for (int _i130 = 0; _i130 < _map129.Count; ++_i130)
                {
                  Consumable _key131;
                  int _val132;
                  _key131 = (Consumable)iprot.ReadI32();
                  _val132 = iprot.ReadI32();
                  ConsumableAward[_key131] = _val132;
                }
                iprot.ReadMapEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I32)
            {
              RaceCost = iprot.ReadI32();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.List)
            {
              {
                // A new list replaces any existing one. Elements are appended in wire order, and
                // duplicates are kept.
                StageCosts = new List<int>();
                TList _list133 = iprot.ReadListBegin();
                for (int _i134 = 0; _i134 < _list133.Count; ++_i134)
                {
                  int _elem135 = 0;
                  _elem135 = iprot.ReadI32();
                  StageCosts.Add(_elem135);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Bool)
            {
              UseOpponentCar = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.Bool)
            {
              IsReactionEnabled = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.Bool)
            {
              AssignedByPromoter = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.Bool)
            {
              IsUnderground = iprot.ReadBool();
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.Set)
            {
              {
                // A new set replaces any existing one before the elements are decoded.
                CarClassTierRestrictions = new THashSet<CarClassTierKey>();
                TSet _set136 = iprot.ReadSetBegin();
                for (int _i137 = 0; _i137 < _set136.Count; ++_i137)
                {
                  CarClassTierKey _elem138 = new CarClassTierKey();
                  _elem138 = new CarClassTierKey();
                  // Reading the element's own fields is delegated to CarClassTierKey.Read, which
                  // consumes that struct through its stop marker.
                  _elem138.Read(iprot);
                  CarClassTierRestrictions.Add(_elem138);
                }
                iprot.ReadSetEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.List)
            {
              {
                // A new list replaces any existing one, and track IDs are appended in the order
                // received.
                RaceTrackIds = new List<int>();
                TList _list139 = iprot.ReadListBegin();
                for (int _i140 = 0; _i140 < _list139.Count; ++_i140)
                {
                  int _elem141 = 0;
                  _elem141 = iprot.ReadI32();
                  RaceTrackIds.Add(_elem141);
                }
                iprot.ReadListEnd();
              }
            }
            else
            {
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped with their declared type. That lets data carrying extra
          // fields still decode.
          default:
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Closes each field, whether it was decoded or skipped, before the next header is read.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits the set fields in ascending ID order, followed by a stop marker. Scalars and enums
    /// need only their flag; strings and collections also need a non-null value.
    /// </summary>
    public void Write(TProtocol oprot)
    {
      // The struct name "Event" is passed to the protocol. Whether it reaches the wire depends on
      // the protocol.
      TStruct struc = new TStruct("Event");
      oprot.WriteStructBegin(struc);
      // A single TField is reused, with name, type and ID overwritten before each field is
      // written.
      TField field = new TField();
      // Each block writes header, value and field end. The type and ID here must match the case
      // for the same ID in Read, or the reader will skip the value.
      if (__isset.id)
      {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.type)
      {
        field.Name = "type";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The enum is written as its underlying int. Read casts that int back to EventType.
        oprot.WriteI32((int)Type);
        oprot.WriteFieldEnd();
      }
      if (__isset.state)
      {
        field.Name = "state";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)State);
        oprot.WriteFieldEnd();
      }
      // Both conditions must hold, so a flagged null Name writes nothing rather than reaching
      // WriteString.
      if (Name != null && __isset.name)
      {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description)
      {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (__isset.distance)
      {
        field.Name = "distance";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Distance);
        oprot.WriteFieldEnd();
      }
      if (__isset.surface)
      {
        field.Name = "surface";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Surface);
        oprot.WriteFieldEnd();
      }
      if (__isset.timeCreated)
      {
        field.Name = "timeCreated";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TimeCreated);
        oprot.WriteFieldEnd();
      }
      if (__isset.timeToCompleteInSeconds)
      {
        field.Name = "timeToCompleteInSeconds";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TimeToCompleteInSeconds);
        oprot.WriteFieldEnd();
      }
      if (__isset.race)
      {
        field.Name = "race";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Race);
        oprot.WriteFieldEnd();
      }
      if (__isset.raceCount)
      {
        field.Name = "raceCount";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RaceCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.loss)
      {
        field.Name = "loss";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Loss);
        oprot.WriteFieldEnd();
      }
      if (__isset.lossCount)
      {
        field.Name = "lossCount";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(LossCount);
        oprot.WriteFieldEnd();
      }
      if (StageConsumableAwards != null && __isset.stageConsumableAwards)
      {
        field.Name = "stageConsumableAwards";
        field.Type = TType.Map;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        {
          // The header announces I32 keys, Map values and the entry count. Read loops exactly that
          // many times, so the count must equal the number of entries written.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Map, StageConsumableAwards.Count));
          // For each outer key, the key is written and then its inner map is written in full, with
          // its own header, pairs and end.
          foreach (int _iter142 in StageConsumableAwards.Keys)
          {
            oprot.WriteI32(_iter142);
            {
              // The inner header declares I32 keys, because each Consumable is cast to int, and
              // I32 values, together with that inner dictionary's count.
              oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, StageConsumableAwards[_iter142].Count));
              foreach (Consumable _iter143 in StageConsumableAwards[_iter142].Keys)
              {
                oprot.WriteI32((int)_iter143);
                oprot.WriteI32(StageConsumableAwards[_iter142][_iter143]);
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (ConsumableAward != null && __isset.consumableAward)
      {
        field.Name = "consumableAward";
        field.Type = TType.Map;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        {
          // Writes each Consumable key as its int, followed by its int amount, after a header that
          // gives the pair count.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, ConsumableAward.Count));
          foreach (Consumable _iter144 in ConsumableAward.Keys)
          {
            oprot.WriteI32((int)_iter144);
            oprot.WriteI32(ConsumableAward[_iter144]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.raceCost)
      {
        field.Name = "raceCost";
        field.Type = TType.I32;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RaceCost);
        oprot.WriteFieldEnd();
      }
      if (StageCosts != null && __isset.stageCosts)
      {
        field.Name = "stageCosts";
        field.Type = TType.List;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        {
          // Writes the list header with element type I32 and the count, then each element in list
          // order.
          oprot.WriteListBegin(new TList(TType.I32, StageCosts.Count));
          foreach (int _iter145 in StageCosts)
          {
            oprot.WriteI32(_iter145);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.useOpponentCar)
      {
        field.Name = "useOpponentCar";
        field.Type = TType.Bool;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(UseOpponentCar);
        oprot.WriteFieldEnd();
      }
      if (__isset.isReactionEnabled)
      {
        field.Name = "isReactionEnabled";
        field.Type = TType.Bool;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsReactionEnabled);
        oprot.WriteFieldEnd();
      }
      if (__isset.assignedByPromoter)
      {
        field.Name = "assignedByPromoter";
        field.Type = TType.Bool;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(AssignedByPromoter);
        oprot.WriteFieldEnd();
      }
      if (__isset.isUnderground)
      {
        field.Name = "isUnderground";
        field.Type = TType.Bool;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsUnderground);
        oprot.WriteFieldEnd();
      }
      if (CarClassTierRestrictions != null && __isset.carClassTierRestrictions)
      {
        field.Name = "carClassTierRestrictions";
        field.Type = TType.Set;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        {
          // The set header declares Struct elements. Each element is written by
          // CarClassTierKey.Write, which Read mirrors with CarClassTierKey.Read.
          oprot.WriteSetBegin(new TSet(TType.Struct, CarClassTierRestrictions.Count));
          foreach (CarClassTierKey _iter146 in CarClassTierRestrictions)
          {
            _iter146.Write(oprot);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RaceTrackIds != null && __isset.raceTrackIds)
      {
        field.Name = "raceTrackIds";
        field.Type = TType.List;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, RaceTrackIds.Count));
          foreach (int _iter147 in RaceTrackIds)
          {
            oprot.WriteI32(_iter147);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the struct. Read's loop stops only when it sees this marker.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two events are equal when every field has the same flag on both sides and, where set, equal
    /// values. Unset fields are ignored, so stale backing values can't break equality.
    /// </summary>
    public override bool Equals(object that)
    {
      Event other = that as Event;
      if (other == null)
        return false;
      // A reference to the same object is equal right away, without comparing fields.
      if (ReferenceEquals(this, other))
        return true;
      // Scalars and enums are compared with Object.Equals, and the five collection fields with
      // TCollections.Equals. A field set on one side only makes the result false, even if both
      // backing values are the same.
      return ((__isset.id == other.__isset.id) && ((!__isset.id) || (System.Object.Equals(Id, other.Id)))) && ((__isset.type == other.__isset.type) && ((!__isset.type) || (System.Object.Equals(Type, other.Type)))) && ((__isset.state == other.__isset.state) && ((!__isset.state) || (System.Object.Equals(State, other.State)))) && ((__isset.name == other.__isset.name) && ((!__isset.name) || (System.Object.Equals(Name, other.Name)))) && ((__isset.description == other.__isset.description) && ((!__isset.description) || (System.Object.Equals(Description, other.Description)))) && ((__isset.distance == other.__isset.distance) && ((!__isset.distance) || (System.Object.Equals(Distance, other.Distance)))) && ((__isset.surface == other.__isset.surface) && ((!__isset.surface) || (System.Object.Equals(Surface, other.Surface)))) && ((__isset.timeCreated == other.__isset.timeCreated) && ((!__isset.timeCreated) || (System.Object.Equals(TimeCreated, other.TimeCreated)))) && ((__isset.timeToCompleteInSeconds == other.__isset.timeToCompleteInSeconds) && ((!__isset.timeToCompleteInSeconds) || (System.Object.Equals(TimeToCompleteInSeconds, other.TimeToCompleteInSeconds)))) && ((__isset.race == other.__isset.race) && ((!__isset.race) || (System.Object.Equals(Race, other.Race)))) && ((__isset.raceCount == other.__isset.raceCount) && ((!__isset.raceCount) || (System.Object.Equals(RaceCount, other.RaceCount)))) && ((__isset.loss == other.__isset.loss) && ((!__isset.loss) || (System.Object.Equals(Loss, other.Loss)))) && ((__isset.lossCount == other.__isset.lossCount) && ((!__isset.lossCount) || (System.Object.Equals(LossCount, other.LossCount)))) && ((__isset.stageConsumableAwards == other.__isset.stageConsumableAwards) && ((!__isset.stageConsumableAwards) || (TCollections.Equals(StageConsumableAwards, other.StageConsumableAwards)))) && ((__isset.consumableAward == other.__isset.consumableAward) && ((!__isset.consumableAward) || (TCollections.Equals(ConsumableAward, other.ConsumableAward)))) && ((__isset.raceCost == other.__isset.raceCost) && ((!__isset.raceCost) || (System.Object.Equals(RaceCost, other.RaceCost)))) && ((__isset.stageCosts == other.__isset.stageCosts) && ((!__isset.stageCosts) || (TCollections.Equals(StageCosts, other.StageCosts)))) && ((__isset.useOpponentCar == other.__isset.useOpponentCar) && ((!__isset.useOpponentCar) || (System.Object.Equals(UseOpponentCar, other.UseOpponentCar)))) && ((__isset.isReactionEnabled == other.__isset.isReactionEnabled) && ((!__isset.isReactionEnabled) || (System.Object.Equals(IsReactionEnabled, other.IsReactionEnabled)))) && ((__isset.assignedByPromoter == other.__isset.assignedByPromoter) && ((!__isset.assignedByPromoter) || (System.Object.Equals(AssignedByPromoter, other.AssignedByPromoter)))) && ((__isset.isUnderground == other.__isset.isUnderground) && ((!__isset.isUnderground) || (System.Object.Equals(IsUnderground, other.IsUnderground)))) && ((__isset.carClassTierRestrictions == other.__isset.carClassTierRestrictions) && ((!__isset.carClassTierRestrictions) || (TCollections.Equals(CarClassTierRestrictions, other.CarClassTierRestrictions)))) && ((__isset.raceTrackIds == other.__isset.raceTrackIds) && ((!__isset.raceTrackIds) || (TCollections.Equals(RaceTrackIds, other.RaceTrackIds))));
    }

    /// <summary>
    /// Builds the hash under the same rule as Equals: an unset field adds 0. Equal events therefore
    /// hash alike, because both use the same flags and values.
    /// </summary>
    public override int GetHashCode() {
      // The multiply-by-397 steps are allowed to overflow and wrap rather than throw.
      unchecked
      {
        int hashcode = 0;
        // Each step multiplies the running hash by 397 and XORs in the field's hash. With only Id
        // set to 5, this gives 5, and the next unset field turns it into 5*397 = 1985.
        hashcode = (hashcode * 397) ^ ((!__isset.id) ? (0) : (Id.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.type) ? (0) : (Type.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.state) ? (0) : (State.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.name) ? (0) : (Name.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.description) ? (0) : (Description.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.distance) ? (0) : (Distance.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.surface) ? (0) : (Surface.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.timeCreated) ? (0) : (TimeCreated.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.timeToCompleteInSeconds) ? (0) : (TimeToCompleteInSeconds.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.race) ? (0) : (Race.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.raceCount) ? (0) : (RaceCount.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.loss) ? (0) : (Loss.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.lossCount) ? (0) : (LossCount.GetHashCode()));
        // Collection fields are hashed through TCollections.GetHashCode, to go with the
        // TCollections.Equals used in Equals.
        hashcode = (hashcode * 397) ^ ((!__isset.stageConsumableAwards) ? (0) : (TCollections.GetHashCode(StageConsumableAwards)));
        hashcode = (hashcode * 397) ^ ((!__isset.consumableAward) ? (0) : (TCollections.GetHashCode(ConsumableAward)));
        hashcode = (hashcode * 397) ^ ((!__isset.raceCost) ? (0) : (RaceCost.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.stageCosts) ? (0) : (TCollections.GetHashCode(StageCosts)));
        hashcode = (hashcode * 397) ^ ((!__isset.useOpponentCar) ? (0) : (UseOpponentCar.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.isReactionEnabled) ? (0) : (IsReactionEnabled.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.assignedByPromoter) ? (0) : (AssignedByPromoter.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.isUnderground) ? (0) : (IsUnderground.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.carClassTierRestrictions) ? (0) : (TCollections.GetHashCode(CarClassTierRestrictions)));
        hashcode = (hashcode * 397) ^ ((!__isset.raceTrackIds) ? (0) : (TCollections.GetHashCode(RaceTrackIds)));
        return hashcode;
      }
    }

    /// <summary>
    /// Produces "Event(" followed by the set fields as "Name: value" pairs and a closing ")". For
    /// example, with only Id 7 and Race 3 set, the output is "Event(Id: 7, Race: 3)".
    /// </summary>
    public override string ToString()
    {
      TStringBuilder __sb = new TStringBuilder("Event(");
      // The flag keeps a separator from being written before the first field that is actually
      // printed, whichever field that turns out to be.
      bool __first = true;
      if (__isset.id)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.type)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Type: ");
        __sb.Append(Type);
      }
      if (__isset.state)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("State: ");
        __sb.Append(State);
      }
      // As in Write, a flagged null string or collection is left out rather than printed.
      if (Name != null && __isset.name)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
      }
      if (Description != null && __isset.description)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Description: ");
        __sb.Append(Description);
      }
      if (__isset.distance)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Distance: ");
        __sb.Append(Distance);
      }
      if (__isset.surface)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Surface: ");
        __sb.Append(Surface);
      }
      if (__isset.timeCreated)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TimeCreated: ");
        __sb.Append(TimeCreated);
      }
      if (__isset.timeToCompleteInSeconds)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TimeToCompleteInSeconds: ");
        __sb.Append(TimeToCompleteInSeconds);
      }
      if (__isset.race)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Race: ");
        __sb.Append(Race);
      }
      if (__isset.raceCount)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaceCount: ");
        __sb.Append(RaceCount);
      }
      if (__isset.loss)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Loss: ");
        __sb.Append(Loss);
      }
      if (__isset.lossCount)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LossCount: ");
        __sb.Append(LossCount);
      }
      if (StageConsumableAwards != null && __isset.stageConsumableAwards)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StageConsumableAwards: ");
        // Collections are handed to TStringBuilder.Append as objects, so their text comes from
        // that builder's handling.
        __sb.Append(StageConsumableAwards);
      }
      if (ConsumableAward != null && __isset.consumableAward)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConsumableAward: ");
        __sb.Append(ConsumableAward);
      }
      if (__isset.raceCost)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaceCost: ");
        __sb.Append(RaceCost);
      }
      if (StageCosts != null && __isset.stageCosts)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StageCosts: ");
        __sb.Append(StageCosts);
      }
      if (__isset.useOpponentCar)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UseOpponentCar: ");
        __sb.Append(UseOpponentCar);
      }
      if (__isset.isReactionEnabled)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsReactionEnabled: ");
        __sb.Append(IsReactionEnabled);
      }
      if (__isset.assignedByPromoter)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AssignedByPromoter: ");
        __sb.Append(AssignedByPromoter);
      }
      if (__isset.isUnderground)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IsUnderground: ");
        __sb.Append(IsUnderground);
      }
      if (CarClassTierRestrictions != null && __isset.carClassTierRestrictions)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarClassTierRestrictions: ");
        __sb.Append(CarClassTierRestrictions);
      }
      if (RaceTrackIds != null && __isset.raceTrackIds)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaceTrackIds: ");
        __sb.Append(RaceTrackIds);
      }
      // Closes the parenthesis. An event with no set fields renders as "Event()".
      __sb.Append(")");
      return __sb.ToString();
    }


    #endregion Read/Write

  }
}
