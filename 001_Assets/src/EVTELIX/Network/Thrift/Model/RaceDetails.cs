/*
 * Holds one race's timing, RPM, nitro, gear-shift and quality values, and converts them to and
 * from a Thrift protocol stream. Each property setter raises a matching flag in the public Isset
 * struct. Write, Equals, GetHashCode and ToString all check those flags, so only assigned fields
 * are sent, compared, hashed or printed. Read walks the incoming struct field by field, matches
 * numeric IDs 1 to 17 and their wire types, and assigns through the setters so flags go up for
 * what arrived. For a round trip to restore the same values and flags, the ID and wire type Write
 * uses for each field must match the case Read expects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// RaceDetails is used to wrap near real time race information for the game so the server can calculate
  /// rewards fairly.
  /// </summary>
  [Serializable]
  public class RaceDetails : TBase
  {
    /// <summary>
    /// Backing fields keep a value even when unset. An unset int reads as 0 and an unset list or
    /// map reads as null, so callers must check the matching __isset flag to tell a real 0 from an
    /// absent field.
    /// </summary>
    private int _raceTime;
    private int _nitroStart;
    private int _nitroEnd;
    private int _nitroStart2;
    private int _nitroEnd2;
    private int _startRPM;
    /// <summary>
    /// Collection fields store the reference the setter receives, so later changes the caller makes
    /// to that list or dictionary show up in Write, Equals, GetHashCode and ToString.
    /// </summary>
    private List<int> _gearFrames;
    private Dictionary<int, int> _preparationFrames;
    private Distance _distance;
    private int _topSpeed;
    private int _time60InMillis;
    private int _time100InMillis;
    private Quality _startQuality;
    private List<Quality> _gearQuality;
    private int _startRPM2;
    private int _startTick;
    private int _raceStartTick;
    /// <summary>
    /// This is a public field rather than a property so setters and outside code can change single
    /// flags in place; assigning a member of a struct returned by a property would not compile.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// represents approximate duration of the race that just finished. it can be calculated
    /// by subtracing the end race time from the starting one (not start tick nor last race tick)
    /// </summary>
    public int RaceTime
    {
      get
      {
        return _raceTime;
      }
      // Every setter raises its flag before storing, even for 0 or null, so assigning a default
      // value still counts as set and is written out.
      set
      {
        __isset.raceTime = true;
        this._raceTime = value;
      }
    }

    /// <summary>
    /// the game tick on which the player acvtivated nitro
    /// </summary>
    public int NitroStart
    {
      get
      {
        return _nitroStart;
      }
      set
      {
        __isset.nitroStart = true;
        this._nitroStart = value;
      }
    }

    /// <summary>
    /// the game tick on which the player deacvtivated nitro
    /// </summary>
    public int NitroEnd
    {
      get
      {
        return _nitroEnd;
      }
      set
      {
        __isset.nitroEnd = true;
        this._nitroEnd = value;
      }
    }

    /// <summary>
    /// the game tick on which the player acvtivated nitro, used if the player have 2 nitro cartrifges
    /// </summary>
    public int NitroStart2
    {
      get
      {
        return _nitroStart2;
      }
      set
      {
        __isset.nitroStart2 = true;
        this._nitroStart2 = value;
      }
    }

    /// <summary>
    /// the game tick on which the player deacvtivated nitro, used if the player have 2 nitro cartrifges
    /// </summary>
    public int NitroEnd2
    {
      get
      {
        return _nitroEnd2;
      }
      set
      {
        __isset.nitroEnd2 = true;
        this._nitroEnd2 = value;
      }
    }

    /// <summary>
    /// the RPM the player end at on the preparation stage of the race (green section)
    /// </summary>
    public int StartRPM
    {
      get
      {
        return _startRPM;
      }
      set
      {
        __isset.startRPM = true;
        this._startRPM = value;
      }
    }

    /// <summary>
    /// list with the game ticks on which the player had gear changing
    /// </summary>
    public List<int> GearFrames
    {
      get
      {
        return _gearFrames;
      }
      // Assigning null marks the field set, but Write and ToString also require a non-null list,
      // so they leave it out. Equals and GetHashCode still treat it as set and pass the null on to
      // TCollections.
      set
      {
        __isset.gearFrames = true;
        this._gearFrames = value;
      }
    }

    /// <summary>
    /// map with game ticks on which the player had gear change during preparation stage (black and green section). the key 
    /// is the ticj and the value can be (0 - black section, 1 - green section)
    /// </summary>
    public Dictionary<int, int> PreparationFrames
    {
      get
      {
        return _preparationFrames;
      }
      // Same rule as GearFrames: a null dictionary is flagged as set but is not written or
      // printed.
      set
      {
        __isset.preparationFrames = true;
        this._preparationFrames = value;
      }
    }

    /// <summary>
    /// distance of the race
    /// </summary>
    /// <seealso cref="Distance"/>
    public Distance Distance
    {
      get
      {
        return _distance;
      }
      // Any int cast to Distance is stored, so values outside the named members pass through
      // unchanged.
      set
      {
        __isset.distance = true;
        this._distance = value;
      }
    }

    /// <summary>
    /// the top speed of the player in KPH. it can be calculated from the speed property of the parent class (PlayerRaceCalculations)
    /// </summary>
    public int TopSpeed
    {
      get
      {
        return _topSpeed;
      }
      set
      {
        __isset.topSpeed = true;
        this._topSpeed = value;
      }
    }

    /// <summary>
    /// 0-60 time met if the player done the race. it can be calculated with the speedDetail property from the parent class (PlayerRaceCalculations)
    /// </summary>
    public int Time60InMillis
    {
      get
      {
        return _time60InMillis;
      }
      set
      {
        __isset.time60InMillis = true;
        this._time60InMillis = value;
      }
    }

    /// <summary>
    /// 0-100 time met if the player done the race. it can be calculated with the speedDetail property from the parent class (PlayerRaceCalculations)
    /// </summary>
    public int Time100InMillis
    {
      get
      {
        return _time100InMillis;
      }
      set
      {
        __isset.time100InMillis = true;
        this._time100InMillis = value;
      }
    }

    /// <summary>
    /// indicates the retaction time quality, read
    /// </summary>
    /// <seealso cref="Quality"/>
    public Quality StartQuality
    {
      get
      {
        return _startQuality;
      }
      set
      {
        __isset.startQuality = true;
        this._startQuality = value;
      }
    }

    /// <summary>
    /// list with the gear change qulaity for each gear shift done by the player, read
    /// </summary>
    /// <seealso cref="Quality"/>
    public List<Quality> GearQuality
    {
      get
      {
        return _gearQuality;
      }
      set
      {
        __isset.gearQuality = true;
        this._gearQuality = value;
      }
    }

    /// <summary>
    /// player end RPM on the preparation stage, it can also be found in the parent class 
    /// parameter (in the wrapping class PlayerRaceCalculations)
    /// </summary>
    public int StartRPM2
    {
      get
      {
        return _startRPM2;
      }
      set
      {
        __isset.startRPM2 = true;
        this._startRPM2 = value;
      }
    }

    /// <summary>
    /// the game tick on which the player started the countdown
    /// </summary>
    public int StartTick
    {
      get
      {
        return _startTick;
      }
      set
      {
        __isset.startTick = true;
        this._startTick = value;
      }
    }

    /// <summary>
    /// the game tick on which the race itself started
    /// </summary>
    public int RaceStartTick
    {
      get
      {
        return _raceStartTick;
      }
      set
      {
        __isset.raceStartTick = true;
        this._raceStartTick = value;
      }
    }

    /// <summary>
    /// Holds one flag per field, and all are false in a new instance. Nothing shown clears a flag,
    /// so a field stays marked until a caller writes false to it directly.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool raceTime;
      public bool nitroStart;
      public bool nitroEnd;
      public bool nitroStart2;
      public bool nitroEnd2;
      public bool startRPM;
      public bool gearFrames;
      public bool preparationFrames;
      public bool distance;
      public bool topSpeed;
      public bool time60InMillis;
      public bool time100InMillis;
      public bool startQuality;
      public bool gearQuality;
      public bool startRPM2;
      public bool startTick;
      public bool raceStartTick;
    }

    /// <summary>
    /// Leaves every field at its default and every flag false, so writing a new instance produces
    /// only the stop marker.
    /// </summary>
    public RaceDetails() {
    }

    /// <summary>
    /// Reads one struct from iprot and assigns through the setters, so each received field raises
    /// its flag. Fields absent from the stream keep the value and flag the instance already had, so
    /// reading into a reused object can mix old and new data.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // Loops until the stop marker that Write emits after the last field. Fields may arrive in
      // any order.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // The stop header ends the struct, so no ReadFieldEnd follows it and the loop exits
        // straight to ReadStructEnd.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Each case accepts only the wire type Write uses for that ID. A mismatched type is
        // skipped with TProtocolUtil.Skip, so the stream stays aligned on the next field header
        // and the property keeps its previous value and flag.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              RaceTime = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              NitroStart = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              NitroEnd = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              NitroStart2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              NitroEnd2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              StartRPM = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier one, so if the same ID appears twice only the
                // last list read is kept.
                GearFrames = new List<int>();
                TList _list6 = iprot.ReadListBegin();
                // The element count comes from the list header. A count of 0 leaves GearFrames
                // empty but non-null, and it is marked set.
                for (int _i7 = 0; _i7 < _list6.Count; ++_i7)
                {
                  int _elem8 = 0;
                  _elem8 = iprot.ReadI32();
                  GearFrames.Add(_elem8);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Map) {
              {
                // A fresh dictionary replaces any earlier one, so entries from a previous read are
                // not carried over.
                PreparationFrames = new Dictionary<int, int>();
                TMap _map9 = iprot.ReadMapBegin();
                for( int _i10 = 0; _i10 < _map9.Count; ++_i10)
                {
                  int _key11;
                  int _val12;
                  _key11 = iprot.ReadI32();
                  _val12 = iprot.ReadI32();
                  // Uses indexer assignment rather than Add, so a repeated key in the stream
                  // overwrites the earlier value instead of throwing.
                  PreparationFrames[_key11] = _val12;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              // The raw int is cast without checking, so a code with no named Distance member is
              // kept as its number.
              Distance = (Distance)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              TopSpeed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              Time60InMillis = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              Time100InMillis = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              StartQuality = (Quality)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.List) {
              {
                GearQuality = new List<Quality>();
                TList _list13 = iprot.ReadListBegin();
                for (int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  Quality _elem15 = Quality.POOR;
                  // Each element is cast from its int code like StartQuality, and unnamed codes
                  // are kept as numbers.
                  _elem15 = (Quality)iprot.ReadI32();
                  GearQuality.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              StartRPM2 = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              StartTick = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              RaceStartTick = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown IDs are skipped, so a struct that carries extra fields still parses.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every non-stop field, skipped ones included, to keep the protocol's field
        // bookkeeping balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits only fields whose flag is set, in ascending ID order, then a stop marker. For example,
    /// after setting only RaceTime = 5 and TopSpeed = 300, the output holds field 1 with 5, field
    /// 10 with 300, then the stop.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("RaceDetails");
      oprot.WriteStructBegin(struc);
      // One TField is reused for all fields, and its name, type and ID are all overwritten before
      // each WriteFieldBegin.
      TField field = new TField();
      if (__isset.raceTime) {
        field.Name = "raceTime";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RaceTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroStart) {
        field.Name = "nitroStart";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroStart);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroEnd) {
        field.Name = "nitroEnd";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroEnd);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroStart2) {
        field.Name = "nitroStart2";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroStart2);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroEnd2) {
        field.Name = "nitroEnd2";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroEnd2);
        oprot.WriteFieldEnd();
      }
      if (__isset.startRPM) {
        field.Name = "startRPM";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StartRPM);
        oprot.WriteFieldEnd();
      }
      // Collections need both the flag and a non-null reference; a list that is set but null is
      // left out entirely.
      if (GearFrames != null && __isset.gearFrames) {
        field.Name = "gearFrames";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          // The header carries the element type and count, which Read uses to know how many I32
          // values follow.
          oprot.WriteListBegin(new TList(TType.I32, GearFrames.Count));
          foreach (int _iter16 in GearFrames)
          {
            oprot.WriteI32(_iter16);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PreparationFrames != null && __isset.preparationFrames) {
        field.Name = "preparationFrames";
        field.Type = TType.Map;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, PreparationFrames.Count));
          // Pairs go out in the dictionary's enumeration order, each key followed by the value
          // looked up for it. Read does not depend on that order.
          foreach (int _iter17 in PreparationFrames.Keys)
          {
            oprot.WriteI32(_iter17);
            oprot.WriteI32(PreparationFrames[_iter17]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.distance) {
        field.Name = "distance";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        // Enums go out as their underlying int, which matches the cast Read applies.
        oprot.WriteI32((int)Distance);
        oprot.WriteFieldEnd();
      }
      if (__isset.topSpeed) {
        field.Name = "topSpeed";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TopSpeed);
        oprot.WriteFieldEnd();
      }
      if (__isset.time60InMillis) {
        field.Name = "time60InMillis";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time60InMillis);
        oprot.WriteFieldEnd();
      }
      if (__isset.time100InMillis) {
        field.Name = "time100InMillis";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time100InMillis);
        oprot.WriteFieldEnd();
      }
      if (__isset.startQuality) {
        field.Name = "startQuality";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)StartQuality);
        oprot.WriteFieldEnd();
      }
      if (GearQuality != null && __isset.gearQuality) {
        field.Name = "gearQuality";
        field.Type = TType.List;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, GearQuality.Count));
          foreach (Quality _iter18 in GearQuality)
          {
            oprot.WriteI32((int)_iter18);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.startRPM2) {
        field.Name = "startRPM2";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StartRPM2);
        oprot.WriteFieldEnd();
      }
      if (__isset.startTick) {
        field.Name = "startTick";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(StartTick);
        oprot.WriteFieldEnd();
      }
      if (__isset.raceStartTick) {
        field.Name = "raceStartTick";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RaceStartTick);
        oprot.WriteFieldEnd();
      }
      // This stop marker ends Read's loop. Without it, a reader would treat the following bytes as
      // another field header.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Two instances are equal when every field has the same flag and, where the flag is set, equal
    /// values; unset values are ignored. For example, two objects with RaceTime unset but different
    /// backing values are equal, while one with RaceTime set to 0 and one unset are not.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as RaceDetails;
      if (other == null) return false;
      // The reference check skips the field-by-field comparison when both sides are the same
      // object.
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.raceTime == other.__isset.raceTime) && ((!__isset.raceTime) || (System.Object.Equals(RaceTime, other.RaceTime))))
        && ((__isset.nitroStart == other.__isset.nitroStart) && ((!__isset.nitroStart) || (System.Object.Equals(NitroStart, other.NitroStart))))
        && ((__isset.nitroEnd == other.__isset.nitroEnd) && ((!__isset.nitroEnd) || (System.Object.Equals(NitroEnd, other.NitroEnd))))
        && ((__isset.nitroStart2 == other.__isset.nitroStart2) && ((!__isset.nitroStart2) || (System.Object.Equals(NitroStart2, other.NitroStart2))))
        && ((__isset.nitroEnd2 == other.__isset.nitroEnd2) && ((!__isset.nitroEnd2) || (System.Object.Equals(NitroEnd2, other.NitroEnd2))))
        && ((__isset.startRPM == other.__isset.startRPM) && ((!__isset.startRPM) || (System.Object.Equals(StartRPM, other.StartRPM))))
        && ((__isset.gearFrames == other.__isset.gearFrames) && ((!__isset.gearFrames) || (TCollections.Equals(GearFrames, other.GearFrames))))
        && ((__isset.preparationFrames == other.__isset.preparationFrames) && ((!__isset.preparationFrames) || (TCollections.Equals(PreparationFrames, other.PreparationFrames))))
        && ((__isset.distance == other.__isset.distance) && ((!__isset.distance) || (System.Object.Equals(Distance, other.Distance))))
        && ((__isset.topSpeed == other.__isset.topSpeed) && ((!__isset.topSpeed) || (System.Object.Equals(TopSpeed, other.TopSpeed))))
        && ((__isset.time60InMillis == other.__isset.time60InMillis) && ((!__isset.time60InMillis) || (System.Object.Equals(Time60InMillis, other.Time60InMillis))))
        && ((__isset.time100InMillis == other.__isset.time100InMillis) && ((!__isset.time100InMillis) || (System.Object.Equals(Time100InMillis, other.Time100InMillis))))
        && ((__isset.startQuality == other.__isset.startQuality) && ((!__isset.startQuality) || (System.Object.Equals(StartQuality, other.StartQuality))))
        && ((__isset.gearQuality == other.__isset.gearQuality) && ((!__isset.gearQuality) || (TCollections.Equals(GearQuality, other.GearQuality))))
        && ((__isset.startRPM2 == other.__isset.startRPM2) && ((!__isset.startRPM2) || (System.Object.Equals(StartRPM2, other.StartRPM2))))
        && ((__isset.startTick == other.__isset.startTick) && ((!__isset.startTick) || (System.Object.Equals(StartTick, other.StartTick))))
        && ((__isset.raceStartTick == other.__isset.raceStartTick) && ((!__isset.raceStartTick) || (System.Object.Equals(RaceStartTick, other.RaceStartTick))));
    }

    /// <summary>
    /// Mixes the fields in a fixed order: it multiplies the running value by 397 and XORs in the
    /// next field's hash, using 0 for unset fields so the result agrees with Equals. For example,
    /// with only RaceStartTick = 7 set, every earlier step stays 0 and the result is 7.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      // unchecked lets the repeated multiplications wrap around instead of throwing on overflow.
      unchecked {
        // The hash depends on mutable fields, so changing a property of an instance already used
        // as a dictionary key or set element leaves it stored under its old hash.
        hashcode = (hashcode * 397) ^ ((!__isset.raceTime) ? (0) : (RaceTime.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.nitroStart) ? (0) : (NitroStart.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.nitroEnd) ? (0) : (NitroEnd.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.nitroStart2) ? (0) : (NitroStart2.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.nitroEnd2) ? (0) : (NitroEnd2.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.startRPM) ? (0) : (StartRPM.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.gearFrames) ? (0) : (TCollections.GetHashCode(GearFrames)));
        hashcode = (hashcode * 397) ^ ((!__isset.preparationFrames) ? (0) : (TCollections.GetHashCode(PreparationFrames)));
        hashcode = (hashcode * 397) ^ ((!__isset.distance) ? (0) : (Distance.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.topSpeed) ? (0) : (TopSpeed.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.time60InMillis) ? (0) : (Time60InMillis.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.time100InMillis) ? (0) : (Time100InMillis.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.startQuality) ? (0) : (StartQuality.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.gearQuality) ? (0) : (TCollections.GetHashCode(GearQuality)));
        hashcode = (hashcode * 397) ^ ((!__isset.startRPM2) ? (0) : (StartRPM2.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.startTick) ? (0) : (StartTick.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.raceStartTick) ? (0) : (RaceStartTick.GetHashCode()));
      }
      return hashcode;
    }

    /// <summary>
    /// Lists only set fields, as Name: value pairs separated by commas. For example, RaceTime = 5
    /// and TopSpeed = 300 give RaceDetails(RaceTime: 5, TopSpeed: 300), and a new instance gives
    /// RaceDetails().
    /// </summary>
    public override string ToString() {
      TStringBuilder __sb = new TStringBuilder("RaceDetails(");
      // __first suppresses the separator before the first printed field, whichever field that
      // turns out to be.
      bool __first = true;
      if (__isset.raceTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaceTime: ");
        __sb.Append(RaceTime);
      }
      if (__isset.nitroStart) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroStart: ");
        __sb.Append(NitroStart);
      }
      if (__isset.nitroEnd) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroEnd: ");
        __sb.Append(NitroEnd);
      }
      if (__isset.nitroStart2) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroStart2: ");
        __sb.Append(NitroStart2);
      }
      if (__isset.nitroEnd2) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroEnd2: ");
        __sb.Append(NitroEnd2);
      }
      if (__isset.startRPM) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartRPM: ");
        __sb.Append(StartRPM);
      }
      if (GearFrames != null && __isset.gearFrames) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GearFrames: ");
        // Like Write, collections are printed only when both flagged and non-null. The cast picks
        // the ICollection overload of Append.
        __sb.Append((ICollection)GearFrames);
      }
      if (PreparationFrames != null && __isset.preparationFrames) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PreparationFrames: ");
        __sb.Append((ICollection)PreparationFrames);
      }
      if (__isset.distance) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Distance: ");
        __sb.Append(Distance);
      }
      if (__isset.topSpeed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TopSpeed: ");
        __sb.Append(TopSpeed);
      }
      if (__isset.time60InMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time60InMillis: ");
        __sb.Append(Time60InMillis);
      }
      if (__isset.time100InMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time100InMillis: ");
        __sb.Append(Time100InMillis);
      }
      if (__isset.startQuality) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartQuality: ");
        __sb.Append(StartQuality);
      }
      if (GearQuality != null && __isset.gearQuality) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GearQuality: ");
        __sb.Append((ICollection)GearQuality);
      }
      if (__isset.startRPM2) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartRPM2: ");
        __sb.Append(StartRPM2);
      }
      if (__isset.startTick) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartTick: ");
        __sb.Append(StartTick);
      }
      if (__isset.raceStartTick) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaceStartTick: ");
        __sb.Append(RaceStartTick);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
