using System;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// DTO for setting car attributes
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class CarAttributes : TBase
  {
    private int _power;
    private int _torque;
    private int _weight;
    private int _durability;
    private int _grip;
    private int _nitroTorqueBonus;
    private int _nitroDurationInMillis;
    private int _shiftTimeInMillis;

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool power;
      public bool torque;
      public bool weight;
      public bool durability;
      public bool grip;
      public bool nitroTorqueBonus;
      public bool nitroDurationInMillis;
      public bool shiftTimeInMillis;
    }

    public CarAttributes() {
    }

    public int Power {
      get {
        return _power;
      }
      set {
        __isset.power = true;
        this._power = value;
      }
    }

    public int Torque {
      get {
        return _torque;
      }
      set {
        __isset.torque = true;
        this._torque = value;
      }
    }

    public int Weight {
      get {
        return _weight;
      }
      set {
        __isset.weight = true;
        this._weight = value;
      }
    }

    public int Durability {
      get {
        return _durability;
      }
      set {
        __isset.durability = true;
        this._durability = value;
      }
    }

    public int Grip {
      get {
        return _grip;
      }
      set {
        __isset.grip = true;
        this._grip = value;
      }
    }

    public int NitroTorqueBonus {
      get {
        return _nitroTorqueBonus;
      }
      set {
        __isset.nitroTorqueBonus = true;
        this._nitroTorqueBonus = value;
      }
    }

    public int NitroDurationInMillis {
      get {
        return _nitroDurationInMillis;
      }
      set {
        __isset.nitroDurationInMillis = true;
        this._nitroDurationInMillis = value;
      }
    }

    public int ShiftTimeInMillis {
      get {
        return _shiftTimeInMillis;
      }
      set {
        __isset.shiftTimeInMillis = true;
        this._shiftTimeInMillis = value;
      }
    }

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              Power = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Torque = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Weight = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Durability = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              Grip = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              NitroTorqueBonus = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              NitroDurationInMillis = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              ShiftTimeInMillis = iprot.ReadI32();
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
      TStruct struc = new TStruct("CarAttributes");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.power) {
        field.Name = "power";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Power);
        oprot.WriteFieldEnd();
      }
      if (__isset.torque) {
        field.Name = "torque";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Torque);
        oprot.WriteFieldEnd();
      }
      if (__isset.weight) {
        field.Name = "weight";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Weight);
        oprot.WriteFieldEnd();
      }
      if (__isset.durability) {
        field.Name = "durability";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Durability);
        oprot.WriteFieldEnd();
      }
      if (__isset.grip) {
        field.Name = "grip";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Grip);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroTorqueBonus) {
        field.Name = "nitroTorqueBonus";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroTorqueBonus);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroDurationInMillis) {
        field.Name = "nitroDurationInMillis";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroDurationInMillis);
        oprot.WriteFieldEnd();
      }
      if (__isset.shiftTimeInMillis) {
        field.Name = "shiftTimeInMillis";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ShiftTimeInMillis);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as CarAttributes;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.power == other.__isset.power) && ((!__isset.power) || (System.Object.Equals(Power, other.Power))))
        && ((__isset.torque == other.__isset.torque) && ((!__isset.torque) || (System.Object.Equals(Torque, other.Torque))))
        && ((__isset.weight == other.__isset.weight) && ((!__isset.weight) || (System.Object.Equals(Weight, other.Weight))))
        && ((__isset.durability == other.__isset.durability) && ((!__isset.durability) || (System.Object.Equals(Durability, other.Durability))))
        && ((__isset.grip == other.__isset.grip) && ((!__isset.grip) || (System.Object.Equals(Grip, other.Grip))))
        && ((__isset.nitroTorqueBonus == other.__isset.nitroTorqueBonus) && ((!__isset.nitroTorqueBonus) || (System.Object.Equals(NitroTorqueBonus, other.NitroTorqueBonus))))
        && ((__isset.nitroDurationInMillis == other.__isset.nitroDurationInMillis) && ((!__isset.nitroDurationInMillis) || (System.Object.Equals(NitroDurationInMillis, other.NitroDurationInMillis))))
        && ((__isset.shiftTimeInMillis == other.__isset.shiftTimeInMillis) && ((!__isset.shiftTimeInMillis) || (System.Object.Equals(ShiftTimeInMillis, other.ShiftTimeInMillis))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ ((!__isset.power) ? (0) : (Power.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.torque) ? (0) : (Torque.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.weight) ? (0) : (Weight.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.durability) ? (0) : (Durability.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.grip) ? (0) : (Grip.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.nitroTorqueBonus) ? (0) : (NitroTorqueBonus.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.nitroDurationInMillis) ? (0) : (NitroDurationInMillis.GetHashCode()));
        hashcode = (hashcode * 397) ^ ((!__isset.shiftTimeInMillis) ? (0) : (ShiftTimeInMillis.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("CarAttributes(");
      bool __first = true;
      if (__isset.power) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Power: ");
        __sb.Append(Power);
      }
      if (__isset.torque) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Torque: ");
        __sb.Append(Torque);
      }
      if (__isset.weight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Weight: ");
        __sb.Append(Weight);
      }
      if (__isset.durability) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Durability: ");
        __sb.Append(Durability);
      }
      if (__isset.grip) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Grip: ");
        __sb.Append(Grip);
      }
      if (__isset.nitroTorqueBonus) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroTorqueBonus: ");
        __sb.Append(NitroTorqueBonus);
      }
      if (__isset.nitroDurationInMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroDurationInMillis: ");
        __sb.Append(NitroDurationInMillis);
      }
      if (__isset.shiftTimeInMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShiftTimeInMillis: ");
        __sb.Append(ShiftTimeInMillis);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
