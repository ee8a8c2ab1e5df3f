using System;
using Thrift;
using Thrift.Collections;
using System.Collections.Generic;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  /// <summary>
  /// Upgrade attributes
  /// </summary>
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class UpgradeAttributes : TBase
  {
    private sbyte _power;

    public sbyte Power
    {
      get
      {
        return _power;
      }
      set
      {
        __isset.power = true;
        this._power = value;
      }
    }

    private sbyte _torque;

    public sbyte Torque
    {
      get
      {
        return _torque;
      }
      set
      {
        __isset.torque = true;
        this._torque = value;
      }
    }

    private sbyte _weight;

    public sbyte Weight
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

    private sbyte _durability;

    public sbyte Durability
    {
      get
      {
        return _durability;
      }
      set
      {
        __isset.durability = true;
        this._durability = value;
      }
    }

    private sbyte _grip;

    public sbyte Grip
    {
      get
      {
        return _grip;
      }
      set
      {
        __isset.grip = true;
        this._grip = value;
      }
    }

    private sbyte _nitroTorque;

    public sbyte NitroTorque
    {
      get
      {
        return _nitroTorque;
      }
      set
      {
        __isset.nitroTorque = true;
        this._nitroTorque = value;
      }
    }

    private sbyte _nitroDuration;

    public sbyte NitroDuration
    {
      get
      {
        return _nitroDuration;
      }
      set
      {
        __isset.nitroDuration = true;
        this._nitroDuration = value;
      }
    }

    private sbyte _shiftTime;

    public sbyte ShiftTime
    {
      get
      {
        return _shiftTime;
      }
      set
      {
        __isset.shiftTime = true;
        this._shiftTime = value;
      }
    }

    private int _priceCoefficient;

    public int PriceCoefficient
    {
      get
      {
        return _priceCoefficient;
      }
      set
      {
        __isset.priceCoefficient = true;
        this._priceCoefficient = value;
      }
    }

    private Dictionary<Consumable, int> _requiredConsumables;

    public Dictionary<Consumable, int> RequiredConsumables
    {
      get
      {
        return _requiredConsumables;
      }
      set
      {
        __isset.requiredConsumables = true;
        this._requiredConsumables = value;
      }
    }

    private short _defaultSchema;

    public short DefaultSchema
    {
      get
      {
        return _defaultSchema;
      }
      set
      {
        __isset.defaultSchema = true;
        this._defaultSchema = value;
      }
    }

    private Price _price;

    public Price Price
    {
      get
      {
        return _price;
      }
      set
      {
        __isset.price = true;
        this._price = value;
      }
    }

    private Dictionary<int, Price> _blueprintInstallPrice;

    public Dictionary<int, Price> BlueprintInstallPrice
    {
      get
      {
        return _blueprintInstallPrice;
      }
      set
      {
        __isset.blueprintInstallPrice = true;
        this._blueprintInstallPrice = value;
      }
    }

    private Dictionary<int, Price> _blueprintSalePrice;

    public Dictionary<int, Price> BlueprintSalePrice
    {
      get
      {
        return _blueprintSalePrice;
      }
      set
      {
        __isset.blueprintSalePrice = true;
        this._blueprintSalePrice = value;
      }
    }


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
      public bool nitroTorque;
      public bool nitroDuration;
      public bool shiftTime;
      public bool priceCoefficient;
      public bool requiredConsumables;
      public bool defaultSchema;
      public bool price;
      public bool blueprintInstallPrice;
      public bool blueprintSalePrice;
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
            if (field.Type == TType.Byte) {
              Power = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Byte) {
              Torque = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Byte) {
              Weight = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Byte) {
              Durability = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Byte) {
              Grip = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Byte) {
              NitroTorque = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Byte) {
              NitroDuration = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Byte) {
              ShiftTime = iprot.ReadByte();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              PriceCoefficient = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Map) {
              {
                RequiredConsumables = new Dictionary<Consumable, int>();
                TMap _map0 = iprot.ReadMapBegin();
                for( int _i1 = 0; _i1 < _map0.Count; ++_i1)
                {
                  Consumable _key2 = (Consumable)iprot.ReadI32();
                  int _val3 = iprot.ReadI32();
                  RequiredConsumables[_key2] = _val3;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I16) {
              DefaultSchema = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Struct) {
              Price = new Price();
              Price.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Map) {
              {
                BlueprintInstallPrice = new Dictionary<int, Price>();
                TMap _map4 = iprot.ReadMapBegin();
                for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
                {
                  int _key6 = iprot.ReadI32();
                  Price _val7 = new Price();
                  _val7.Read(iprot);
                  BlueprintInstallPrice[_key6] = _val7;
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
                BlueprintSalePrice = new Dictionary<int, Price>();
                TMap _map8 = iprot.ReadMapBegin();
                for( int _i9 = 0; _i9 < _map8.Count; ++_i9)
                {
                  int _key10 = iprot.ReadI32();
                  Price _val11 = new Price();
                  _val11.Read(iprot);
                  BlueprintSalePrice[_key10] = _val11;
                }
                iprot.ReadMapEnd();
              }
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
      TStruct struc = new TStruct("UpgradeAttributes");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.power) {
        field.Name = "power";
        field.Type = TType.Byte;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Power);
        oprot.WriteFieldEnd();
      }
      if (__isset.torque) {
        field.Name = "torque";
        field.Type = TType.Byte;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Torque);
        oprot.WriteFieldEnd();
      }
      if (__isset.weight) {
        field.Name = "weight";
        field.Type = TType.Byte;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Weight);
        oprot.WriteFieldEnd();
      }
      if (__isset.durability) {
        field.Name = "durability";
        field.Type = TType.Byte;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Durability);
        oprot.WriteFieldEnd();
      }
      if (__isset.grip) {
        field.Name = "grip";
        field.Type = TType.Byte;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(Grip);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroTorque) {
        field.Name = "nitroTorque";
        field.Type = TType.Byte;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(NitroTorque);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroDuration) {
        field.Name = "nitroDuration";
        field.Type = TType.Byte;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(NitroDuration);
        oprot.WriteFieldEnd();
      }
      if (__isset.shiftTime) {
        field.Name = "shiftTime";
        field.Type = TType.Byte;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteByte(ShiftTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.priceCoefficient) {
        field.Name = "priceCoefficient";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PriceCoefficient);
        oprot.WriteFieldEnd();
      }
      if (RequiredConsumables != null && __isset.requiredConsumables) {
        field.Name = "requiredConsumables";
        field.Type = TType.Map;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, RequiredConsumables.Count));
          foreach (Consumable _iter12 in RequiredConsumables.Keys)
          {
            oprot.WriteI32((int)_iter12);
            oprot.WriteI32(RequiredConsumables[_iter12]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.defaultSchema) {
        field.Name = "defaultSchema";
        field.Type = TType.I16;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(DefaultSchema);
        oprot.WriteFieldEnd();
      }
      if (Price != null && __isset.price) {
        field.Name = "price";
        field.Type = TType.Struct;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        Price.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (BlueprintInstallPrice != null && __isset.blueprintInstallPrice) {
        field.Name = "blueprintInstallPrice";
        field.Type = TType.Map;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, BlueprintInstallPrice.Count));
          foreach (int _iter13 in BlueprintInstallPrice.Keys)
          {
            oprot.WriteI32(_iter13);
            BlueprintInstallPrice[_iter13].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (BlueprintSalePrice != null && __isset.blueprintSalePrice) {
        field.Name = "blueprintSalePrice";
        field.Type = TType.Map;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, BlueprintSalePrice.Count));
          foreach (int _iter14 in BlueprintSalePrice.Keys)
          {
            oprot.WriteI32(_iter14);
            BlueprintSalePrice[_iter14].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as UpgradeAttributes;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.power == other.__isset.power) && ((!__isset.power) || (System.Object.Equals(Power, other.Power))))
        && ((__isset.torque == other.__isset.torque) && ((!__isset.torque) || (System.Object.Equals(Torque, other.Torque))))
        && ((__isset.weight == other.__isset.weight) && ((!__isset.weight) || (System.Object.Equals(Weight, other.Weight))))
        && ((__isset.durability == other.__isset.durability) && ((!__isset.durability) || (System.Object.Equals(Durability, other.Durability))))
        && ((__isset.grip == other.__isset.grip) && ((!__isset.grip) || (System.Object.Equals(Grip, other.Grip))))
        && ((__isset.nitroTorque == other.__isset.nitroTorque) && ((!__isset.nitroTorque) || (System.Object.Equals(NitroTorque, other.NitroTorque))))
        && ((__isset.nitroDuration == other.__isset.nitroDuration) && ((!__isset.nitroDuration) || (System.Object.Equals(NitroDuration, other.NitroDuration))))
        && ((__isset.shiftTime == other.__isset.shiftTime) && ((!__isset.shiftTime) || (System.Object.Equals(ShiftTime, other.ShiftTime))))
        && ((__isset.priceCoefficient == other.__isset.priceCoefficient) && ((!__isset.priceCoefficient) || (System.Object.Equals(PriceCoefficient, other.PriceCoefficient))))
        && ((__isset.requiredConsumables == other.__isset.requiredConsumables) && ((!__isset.requiredConsumables) || (TCollections.Equals(RequiredConsumables, other.RequiredConsumables))))
        && ((__isset.defaultSchema == other.__isset.defaultSchema) && ((!__isset.defaultSchema) || (System.Object.Equals(DefaultSchema, other.DefaultSchema))))
        && ((__isset.price == other.__isset.price) && ((!__isset.price) || (System.Object.Equals(Price, other.Price))))
        && ((__isset.blueprintInstallPrice == other.__isset.blueprintInstallPrice) && ((!__isset.blueprintInstallPrice) || (TCollections.Equals(BlueprintInstallPrice, other.BlueprintInstallPrice))))
        && ((__isset.blueprintSalePrice == other.__isset.blueprintSalePrice) && ((!__isset.blueprintSalePrice) || (TCollections.Equals(BlueprintSalePrice, other.BlueprintSalePrice))));
    }

    public override int GetHashCode() {
      unchecked {
        int hashcode = 0;
        hashcode = (hashcode * 397) ^ (!__isset.power ? 0 : (Power.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.torque ? 0 : (Torque.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.weight ? 0 : (Weight.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.durability ? 0 : (Durability.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.grip ? 0 : (Grip.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.nitroTorque ? 0 : (NitroTorque.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.nitroDuration ? 0 : (NitroDuration.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.shiftTime ? 0 : (ShiftTime.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.priceCoefficient ? 0 : (PriceCoefficient.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.requiredConsumables ? 0 : (TCollections.GetHashCode(RequiredConsumables)));
        hashcode = (hashcode * 397) ^ (!__isset.defaultSchema ? 0 : (DefaultSchema.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.price ? 0 : (Price.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.blueprintInstallPrice ? 0 : (TCollections.GetHashCode(BlueprintInstallPrice)));
        hashcode = (hashcode * 397) ^ (!__isset.blueprintSalePrice ? 0 : (TCollections.GetHashCode(BlueprintSalePrice)));
        return hashcode;
      }
    }

    public override string ToString() {
      var __sb = new TStringBuilder("UpgradeAttributes(");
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
      if (__isset.nitroTorque) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroTorque: ");
        __sb.Append(NitroTorque);
      }
      if (__isset.nitroDuration) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroDuration: ");
        __sb.Append(NitroDuration);
      }
      if (__isset.shiftTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShiftTime: ");
        __sb.Append(ShiftTime);
      }
      if (__isset.priceCoefficient) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PriceCoefficient: ");
        __sb.Append(PriceCoefficient);
      }
      if (RequiredConsumables != null && __isset.requiredConsumables) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RequiredConsumables: ");
        __sb.Append(RequiredConsumables);
      }
      if (__isset.defaultSchema) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DefaultSchema: ");
        __sb.Append(DefaultSchema);
      }
      if (Price != null && __isset.price) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Price: ");
        __sb.Append(Price== null ? "<null>" : Price.ToString());
      }
      if (BlueprintInstallPrice != null && __isset.blueprintInstallPrice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BlueprintInstallPrice: ");
        __sb.Append(BlueprintInstallPrice);
      }
      if (BlueprintSalePrice != null && __isset.blueprintSalePrice) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BlueprintSalePrice: ");
        __sb.Append(BlueprintSalePrice);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
