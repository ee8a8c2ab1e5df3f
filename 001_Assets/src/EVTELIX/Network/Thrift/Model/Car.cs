using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class Car : TBase
  {
    private int _id;
    private int _version;
    private bool _active;
    private string _assetName;
    private string _model;
    private int _brandId;
    private CarClass _cls;
    private int _year;
    private Tier _tier;
    private Customizations _customizations;
    private int _power;
    private CarDetails _details;
    private int _transitiveFrom;
    private int _transitiveTo;
    private int _nitroDurationInMillis;
    private int _time60mphInMillis;
    private int _time14mileInMillis;
    private int _displacement;
    private Upgrades _upgrades;
    private bool _buyingUnlockable;
    private int _returnedAmountCoefficientOnTransition;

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

    public int Version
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

    public bool Active
    {
      get
      {
        return _active;
      }
      set
      {
        __isset.active = true;
        this._active = value;
      }
    }

    public string AssetName
    {
      get
      {
        return _assetName;
      }
      set
      {
        __isset.assetName = true;
        this._assetName = value;
      }
    }

    public string Model
    {
      get
      {
        return _model;
      }
      set
      {
        __isset.model = true;
        this._model = value;
      }
    }

    public int BrandId
    {
      get
      {
        return _brandId;
      }
      set
      {
        __isset.brandId = true;
        this._brandId = value;
      }
    }

    public CarClass Cls
    {
      get
      {
        return _cls;
      }
      set
      {
        __isset.cls = true;
        this._cls = value;
      }
    }

    public int Year
    {
      get
      {
        return _year;
      }
      set
      {
        __isset.year = true;
        this._year = value;
      }
    }

    public Tier Tier
    {
      get
      {
        return _tier;
      }
      set
      {
        __isset.tier = true;
        this._tier = value;
      }
    }

    public Customizations Customizations
    {
      get
      {
        return _customizations;
      }
      set
      {
        __isset.customizations = true;
        this._customizations = value;
      }
    }

    public int Power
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

    public int TransitiveFrom
    {
      get
      {
        return _transitiveFrom;
      }
      set
      {
        __isset.transitiveFrom = true;
        this._transitiveFrom = value;
      }
    }

    public int TransitiveTo
    {
      get
      {
        return _transitiveTo;
      }
      set
      {
        __isset.transitiveTo = true;
        this._transitiveTo = value;
      }
    }

    public int NitroDurationInMillis
    {
      get
      {
        return _nitroDurationInMillis;
      }
      set
      {
        __isset.nitroDurationInMillis = true;
        this._nitroDurationInMillis = value;
      }
    }

    public int Time60mphInMillis
    {
      get
      {
        return _time60mphInMillis;
      }
      set
      {
        __isset.time60mphInMillis = true;
        this._time60mphInMillis = value;
      }
    }

    public int Time14mileInMillis
    {
      get
      {
        return _time14mileInMillis;
      }
      set
      {
        __isset.time14mileInMillis = true;
        this._time14mileInMillis = value;
      }
    }

    public int Displacement
    {
      get
      {
        return _displacement;
      }
      set
      {
        __isset.displacement = true;
        this._displacement = value;
      }
    }

    public Upgrades Upgrades
    {
      get
      {
        return _upgrades;
      }
      set
      {
        __isset.upgrades = true;
        this._upgrades = value;
      }
    }

    public bool BuyingUnlockable
    {
      get
      {
        return _buyingUnlockable;
      }
      set
      {
        __isset.buyingUnlockable = true;
        this._buyingUnlockable = value;
      }
    }

    public int ReturnedAmountCoefficientOnTransition
    {
      get
      {
        return _returnedAmountCoefficientOnTransition;
      }
      set
      {
        __isset.returnedAmountCoefficientOnTransition = true;
        this._returnedAmountCoefficientOnTransition = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool id;
      public bool version;
      public bool active;
      public bool assetName;
      public bool model;
      public bool brandId;
      public bool cls;
      public bool year;
      public bool tier;
      public bool customizations;
      public bool power;
      public bool details;
      public bool transitiveFrom;
      public bool transitiveTo;
      public bool nitroDurationInMillis;
      public bool time60mphInMillis;
      public bool time14mileInMillis;
      public bool displacement;
      public bool upgrades;
      public bool buyingUnlockable;
      public bool returnedAmountCoefficientOnTransition;
    }

    public Car() {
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
              Id = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              Active = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              AssetName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Model = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              BrandId = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              Cls = (CarClass)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              Year = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              Tier = (Tier)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              Customizations = new Customizations();
              Customizations.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              Power = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Struct) {
              Details = new CarDetails();
              Details.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              TransitiveFrom = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              TransitiveTo = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              NitroDurationInMillis = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              Time60mphInMillis = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              Time14mileInMillis = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              Displacement = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.Struct) {
              Upgrades = new Upgrades();
              Upgrades.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Bool) {
              BuyingUnlockable = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I32) {
              ReturnedAmountCoefficientOnTransition = iprot.ReadI32();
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
      TStruct struc = new TStruct("Car");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.id) {
        field.Name = "id";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Id);
        oprot.WriteFieldEnd();
      }
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      if (__isset.active) {
        field.Name = "active";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Active);
        oprot.WriteFieldEnd();
      }
      if (AssetName != null && __isset.assetName) {
        field.Name = "assetName";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(AssetName);
        oprot.WriteFieldEnd();
      }
      if (Model != null && __isset.model) {
        field.Name = "model";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Model);
        oprot.WriteFieldEnd();
      }
      if (__isset.brandId) {
        field.Name = "brandId";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(BrandId);
        oprot.WriteFieldEnd();
      }
      if (__isset.cls) {
        field.Name = "cls";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Cls);
        oprot.WriteFieldEnd();
      }
      if (__isset.year) {
        field.Name = "year";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Year);
        oprot.WriteFieldEnd();
      }
      if (__isset.tier) {
        field.Name = "tier";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Tier);
        oprot.WriteFieldEnd();
      }
      if (Customizations != null && __isset.customizations) {
        field.Name = "customizations";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        Customizations.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.power) {
        field.Name = "power";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Power);
        oprot.WriteFieldEnd();
      }
      if (Details != null && __isset.details) {
        field.Name = "details";
        field.Type = TType.Struct;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        Details.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.transitiveFrom) {
        field.Name = "transitiveFrom";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TransitiveFrom);
        oprot.WriteFieldEnd();
      }
      if (__isset.transitiveTo) {
        field.Name = "transitiveTo";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TransitiveTo);
        oprot.WriteFieldEnd();
      }
      if (__isset.nitroDurationInMillis) {
        field.Name = "nitroDurationInMillis";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NitroDurationInMillis);
        oprot.WriteFieldEnd();
      }
      if (__isset.time60mphInMillis) {
        field.Name = "time60mphInMillis";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time60mphInMillis);
        oprot.WriteFieldEnd();
      }
      if (__isset.time14mileInMillis) {
        field.Name = "time14mileInMillis";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time14mileInMillis);
        oprot.WriteFieldEnd();
      }
      if (__isset.displacement) {
        field.Name = "displacement";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Displacement);
        oprot.WriteFieldEnd();
      }
      if (Upgrades != null && __isset.upgrades) {
        field.Name = "upgrades";
        field.Type = TType.Struct;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        Upgrades.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.buyingUnlockable) {
        field.Name = "buyingUnlockable";
        field.Type = TType.Bool;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(BuyingUnlockable);
        oprot.WriteFieldEnd();
      }
      if (__isset.returnedAmountCoefficientOnTransition) {
        field.Name = "returnedAmountCoefficientOnTransition";
        field.Type = TType.I32;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReturnedAmountCoefficientOnTransition);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as Car;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.id == other.__isset.id) && ((!__isset.id) || (System.Object.Equals(Id, other.Id))))
        && ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.active == other.__isset.active) && ((!__isset.active) || (System.Object.Equals(Active, other.Active))))
        && ((__isset.assetName == other.__isset.assetName) && ((!__isset.assetName) || (System.Object.Equals(AssetName, other.AssetName))))
        && ((__isset.model == other.__isset.model) && ((!__isset.model) || (System.Object.Equals(Model, other.Model))))
        && ((__isset.brandId == other.__isset.brandId) && ((!__isset.brandId) || (System.Object.Equals(BrandId, other.BrandId))))
        && ((__isset.cls == other.__isset.cls) && ((!__isset.cls) || (System.Object.Equals(Cls, other.Cls))))
        && ((__isset.year == other.__isset.year) && ((!__isset.year) || (System.Object.Equals(Year, other.Year))))
        && ((__isset.tier == other.__isset.tier) && ((!__isset.tier) || (System.Object.Equals(Tier, other.Tier))))
        && ((__isset.customizations == other.__isset.customizations) && ((!__isset.customizations) || (System.Object.Equals(Customizations, other.Customizations))))
        && ((__isset.power == other.__isset.power) && ((!__isset.power) || (System.Object.Equals(Power, other.Power))))
        && ((__isset.details == other.__isset.details) && ((!__isset.details) || (System.Object.Equals(Details, other.Details))))
        && ((__isset.transitiveFrom == other.__isset.transitiveFrom) && ((!__isset.transitiveFrom) || (System.Object.Equals(TransitiveFrom, other.TransitiveFrom))))
        && ((__isset.transitiveTo == other.__isset.transitiveTo) && ((!__isset.transitiveTo) || (System.Object.Equals(TransitiveTo, other.TransitiveTo))))
        && ((__isset.nitroDurationInMillis == other.__isset.nitroDurationInMillis) && ((!__isset.nitroDurationInMillis) || (System.Object.Equals(NitroDurationInMillis, other.NitroDurationInMillis))))
        && ((__isset.time60mphInMillis == other.__isset.time60mphInMillis) && ((!__isset.time60mphInMillis) || (System.Object.Equals(Time60mphInMillis, other.Time60mphInMillis))))
        && ((__isset.time14mileInMillis == other.__isset.time14mileInMillis) && ((!__isset.time14mileInMillis) || (System.Object.Equals(Time14mileInMillis, other.Time14mileInMillis))))
        && ((__isset.displacement == other.__isset.displacement) && ((!__isset.displacement) || (System.Object.Equals(Displacement, other.Displacement))))
        && ((__isset.upgrades == other.__isset.upgrades) && ((!__isset.upgrades) || (System.Object.Equals(Upgrades, other.Upgrades))))
        && ((__isset.buyingUnlockable == other.__isset.buyingUnlockable) && ((!__isset.buyingUnlockable) || (System.Object.Equals(BuyingUnlockable, other.BuyingUnlockable))))
        && ((__isset.returnedAmountCoefficientOnTransition == other.__isset.returnedAmountCoefficientOnTransition) && ((!__isset.returnedAmountCoefficientOnTransition) || (System.Object.Equals(ReturnedAmountCoefficientOnTransition, other.ReturnedAmountCoefficientOnTransition))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.id ? 0 : (Id.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.version ? 0 : (Version.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.active ? 0 : (Active.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.assetName ? 0 : (AssetName.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.model ? 0 : (Model.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.brandId ? 0 : (BrandId.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.cls ? 0 : (Cls.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.year ? 0 : (Year.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.tier ? 0 : (Tier.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.customizations ? 0 : (Customizations.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.power ? 0 : (Power.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.details ? 0 : (Details.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.transitiveFrom ? 0 : (TransitiveFrom.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.transitiveTo ? 0 : (TransitiveTo.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.nitroDurationInMillis ? 0 : (NitroDurationInMillis.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.time60mphInMillis ? 0 : (Time60mphInMillis.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.time14mileInMillis ? 0 : (Time14mileInMillis.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.displacement ? 0 : (Displacement.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.upgrades ? 0 : (Upgrades.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.buyingUnlockable ? 0 : (BuyingUnlockable.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.returnedAmountCoefficientOnTransition ? 0 : (ReturnedAmountCoefficientOnTransition.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("Car(");
      bool __first = true;
      if (__isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (__isset.active) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Active: ");
        __sb.Append(Active);
      }
      if (AssetName != null && __isset.assetName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AssetName: ");
        __sb.Append(AssetName);
      }
      if (Model != null && __isset.model) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Model: ");
        __sb.Append(Model);
      }
      if (__isset.brandId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BrandId: ");
        __sb.Append(BrandId);
      }
      if (__isset.cls) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Cls: ");
        __sb.Append(Cls);
      }
      if (__isset.year) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Year: ");
        __sb.Append(Year);
      }
      if (__isset.tier) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Tier: ");
        __sb.Append(Tier);
      }
      if (Customizations != null && __isset.customizations) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Customizations: ");
        __sb.Append(Customizations== null ? "<null>" : Customizations.ToString());
      }
      if (__isset.power) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Power: ");
        __sb.Append(Power);
      }
      if (Details != null && __isset.details) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Details: ");
        __sb.Append(Details== null ? "<null>" : Details.ToString());
      }
      if (__isset.transitiveFrom) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TransitiveFrom: ");
        __sb.Append(TransitiveFrom);
      }
      if (__isset.transitiveTo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TransitiveTo: ");
        __sb.Append(TransitiveTo);
      }
      if (__isset.nitroDurationInMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NitroDurationInMillis: ");
        __sb.Append(NitroDurationInMillis);
      }
      if (__isset.time60mphInMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time60mphInMillis: ");
        __sb.Append(Time60mphInMillis);
      }
      if (__isset.time14mileInMillis) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time14mileInMillis: ");
        __sb.Append(Time14mileInMillis);
      }
      if (__isset.displacement) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Displacement: ");
        __sb.Append(Displacement);
      }
      if (Upgrades != null && __isset.upgrades) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Upgrades: ");
        __sb.Append(Upgrades== null ? "<null>" : Upgrades.ToString());
      }
      if (__isset.buyingUnlockable) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BuyingUnlockable: ");
        __sb.Append(BuyingUnlockable);
      }
      if (__isset.returnedAmountCoefficientOnTransition) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReturnedAmountCoefficientOnTransition: ");
        __sb.Append(ReturnedAmountCoefficientOnTransition);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
