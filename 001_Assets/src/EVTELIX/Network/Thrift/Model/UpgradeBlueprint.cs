using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class UpgradeBlueprint : TBase
  {
    private int _carId;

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

    private UpgradeCategory _category;

    public UpgradeCategory Category
    {
      get
      {
        return _category;
      }
      set
      {
        __isset.category = true;
        this._category = value;
      }
    }

    private UpgradeUnit _unit;

    public UpgradeUnit Unit
    {
      get
      {
        return _unit;
      }
      set
      {
        __isset.unit = true;
        this._unit = value;
      }
    }

    private short _schema;

    public short Schema
    {
      get
      {
        return _schema;
      }
      set
      {
        __isset.schema = true;
        this._schema = value;
      }
    }

    private int _plusPoints;

    public int PlusPoints
    {
      get
      {
        return _plusPoints;
      }
      set
      {
        __isset.plusPoints = true;
        this._plusPoints = value;
      }
    }


    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool carId;
      public bool category;
      public bool unit;
      public bool schema;
      public bool plusPoints;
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
            if (field.Type == TType.I32) {
              CarId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Category = (UpgradeCategory)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Unit = (UpgradeUnit)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I16) {
              Schema = iprot.ReadI16();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              PlusPoints = iprot.ReadI32();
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
      TStruct struc = new TStruct("UpgradeBlueprint");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.carId) {
        field.Name = "carId";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CarId);
        oprot.WriteFieldEnd();
      }
      if (__isset.category) {
        field.Name = "category";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Category);
        oprot.WriteFieldEnd();
      }
      if (__isset.unit) {
        field.Name = "unit";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Unit);
        oprot.WriteFieldEnd();
      }
      if (__isset.schema) {
        field.Name = "schema";
        field.Type = TType.I16;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(Schema);
        oprot.WriteFieldEnd();
      }
      if (__isset.plusPoints) {
        field.Name = "plusPoints";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PlusPoints);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as UpgradeBlueprint;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.carId == other.__isset.carId) && ((!__isset.carId) || (System.Object.Equals(CarId, other.CarId))))
        && ((__isset.category == other.__isset.category) && ((!__isset.category) || (System.Object.Equals(Category, other.Category))))
        && ((__isset.unit == other.__isset.unit) && ((!__isset.unit) || (System.Object.Equals(Unit, other.Unit))))
        && ((__isset.schema == other.__isset.schema) && ((!__isset.schema) || (System.Object.Equals(Schema, other.Schema))))
        && ((__isset.plusPoints == other.__isset.plusPoints) && ((!__isset.plusPoints) || (System.Object.Equals(PlusPoints, other.PlusPoints))));
    }

    public override int GetHashCode() {
      unchecked {
        int hashcode = 0;
        hashcode = (hashcode * 397) ^ (!__isset.carId ? 0 : (CarId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.category ? 0 : (Category.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.unit ? 0 : (Unit.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.schema ? 0 : (Schema.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.plusPoints ? 0 : (PlusPoints.GetHashCode()));
        return hashcode;
      }
    }

    public override string ToString() {
      var __sb = new TStringBuilder("UpgradeBlueprint(");
      bool __first = true;
      if (__isset.carId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarId: ");
        __sb.Append(CarId);
      }
      if (__isset.category) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Category: ");
        __sb.Append(Category);
      }
      if (__isset.unit) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Unit: ");
        __sb.Append(Unit);
      }
      if (__isset.schema) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Schema: ");
        __sb.Append(Schema);
      }
      if (__isset.plusPoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlusPoints: ");
        __sb.Append(PlusPoints);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
