using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class RestrictionError : TBase
  {
    private RestrictionErrorCode _errorCode;
    private List<int> _restrictions;
    private List<CarClassTierKey> _carClassTierRestrictions;

    public RestrictionErrorCode ErrorCode
    {
      get
      {
        return _errorCode;
      }
      set
      {
        __isset.errorCode = true;
        this._errorCode = value;
      }
    }

    public List<int> Restrictions
    {
      get
      {
        return _restrictions;
      }
      set
      {
        __isset.restrictions = true;
        this._restrictions = value;
      }
    }

    public List<CarClassTierKey> CarClassTierRestrictions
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

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool errorCode;
      public bool restrictions;
      public bool carClassTierRestrictions;
    }

    public RestrictionError() {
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
              ErrorCode = (RestrictionErrorCode)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                Restrictions = new List<int>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  int _elem2;
                  _elem2 = iprot.ReadI32();
                  Restrictions.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.List) {
              {
                CarClassTierRestrictions = new List<CarClassTierKey>();
                TList _list3 = iprot.ReadListBegin();
                for (int _i4 = 0; _i4 < _list3.Count; ++_i4)
                {
                  CarClassTierKey _elem5;
                  _elem5 = new CarClassTierKey();
                  _elem5.Read(iprot);
                  CarClassTierRestrictions.Add(_elem5);
                }
                iprot.ReadListEnd();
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
      TStruct struc = new TStruct("RestrictionError");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.errorCode) {
        field.Name = "errorCode";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ErrorCode);
        oprot.WriteFieldEnd();
      }
      if (Restrictions != null && __isset.restrictions) {
        field.Name = "restrictions";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.I32, Restrictions.Count));
          foreach (int _iter6 in Restrictions)
          {
            oprot.WriteI32(_iter6);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CarClassTierRestrictions != null && __isset.carClassTierRestrictions) {
        field.Name = "carClassTierRestrictions";
        field.Type = TType.List;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, CarClassTierRestrictions.Count));
          foreach (CarClassTierKey _iter7 in CarClassTierRestrictions)
          {
            _iter7.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RestrictionError;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.errorCode == other.__isset.errorCode) && ((!__isset.errorCode) || (System.Object.Equals(ErrorCode, other.ErrorCode))))
        && ((__isset.restrictions == other.__isset.restrictions) && ((!__isset.restrictions) || (TCollections.Equals(Restrictions, other.Restrictions))))
        && ((__isset.carClassTierRestrictions == other.__isset.carClassTierRestrictions) && ((!__isset.carClassTierRestrictions) || (TCollections.Equals(CarClassTierRestrictions, other.CarClassTierRestrictions))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.errorCode ? 0 : (ErrorCode.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.restrictions ? 0 : (TCollections.GetHashCode(Restrictions)));
        hashcode = (hashcode * 397) ^ (!__isset.carClassTierRestrictions ? 0 : (TCollections.GetHashCode(CarClassTierRestrictions)));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("RestrictionError(");
      bool __first = true;
      if (__isset.errorCode) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ErrorCode: ");
        __sb.Append(ErrorCode);
      }
      if (Restrictions != null && __isset.restrictions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Restrictions: ");
        __sb.Append(Restrictions);
      }
      if (CarClassTierRestrictions != null && __isset.carClassTierRestrictions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CarClassTierRestrictions: ");
        __sb.Append(CarClassTierRestrictions);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
