using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class DeviceInfo : TBase
  {
    private string _deviceModel;
    private string _deviceUniqueIdentifier;
    private string _operatingSystem;
    private string _processorType;

    public string DeviceModel
    {
      get
      {
        return _deviceModel;
      }
      set
      {
        __isset.deviceModel = true;
        this._deviceModel = value;
      }
    }

    public string DeviceUniqueIdentifier
    {
      get
      {
        return _deviceUniqueIdentifier;
      }
      set
      {
        __isset.deviceUniqueIdentifier = true;
        this._deviceUniqueIdentifier = value;
      }
    }

    public string OperatingSystem
    {
      get
      {
        return _operatingSystem;
      }
      set
      {
        __isset.operatingSystem = true;
        this._operatingSystem = value;
      }
    }

    public string ProcessorType
    {
      get
      {
        return _processorType;
      }
      set
      {
        __isset.processorType = true;
        this._processorType = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool deviceModel;
      public bool deviceUniqueIdentifier;
      public bool operatingSystem;
      public bool processorType;
    }

    public DeviceInfo() {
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
            if (field.Type == TType.String) {
              DeviceModel = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              DeviceUniqueIdentifier = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              OperatingSystem = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              ProcessorType = iprot.ReadString();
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
      TStruct struc = new TStruct("DeviceInfo");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (DeviceModel != null && __isset.deviceModel) {
        field.Name = "deviceModel";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DeviceModel);
        oprot.WriteFieldEnd();
      }
      if (DeviceUniqueIdentifier != null && __isset.deviceUniqueIdentifier) {
        field.Name = "deviceUniqueIdentifier";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DeviceUniqueIdentifier);
        oprot.WriteFieldEnd();
      }
      if (OperatingSystem != null && __isset.operatingSystem) {
        field.Name = "operatingSystem";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(OperatingSystem);
        oprot.WriteFieldEnd();
      }
      if (ProcessorType != null && __isset.processorType) {
        field.Name = "processorType";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ProcessorType);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as DeviceInfo;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.deviceModel == other.__isset.deviceModel) && ((!__isset.deviceModel) || (System.Object.Equals(DeviceModel, other.DeviceModel))))
        && ((__isset.deviceUniqueIdentifier == other.__isset.deviceUniqueIdentifier) && ((!__isset.deviceUniqueIdentifier) || (System.Object.Equals(DeviceUniqueIdentifier, other.DeviceUniqueIdentifier))))
        && ((__isset.operatingSystem == other.__isset.operatingSystem) && ((!__isset.operatingSystem) || (System.Object.Equals(OperatingSystem, other.OperatingSystem))))
        && ((__isset.processorType == other.__isset.processorType) && ((!__isset.processorType) || (System.Object.Equals(ProcessorType, other.ProcessorType))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.deviceModel ? 0 : (DeviceModel.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.deviceUniqueIdentifier ? 0 : (DeviceUniqueIdentifier.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.operatingSystem ? 0 : (OperatingSystem.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.processorType ? 0 : (ProcessorType.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("DeviceInfo(");
      bool __first = true;
      if (DeviceModel != null && __isset.deviceModel) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceModel: ");
        __sb.Append(DeviceModel);
      }
      if (DeviceUniqueIdentifier != null && __isset.deviceUniqueIdentifier) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DeviceUniqueIdentifier: ");
        __sb.Append(DeviceUniqueIdentifier);
      }
      if (OperatingSystem != null && __isset.operatingSystem) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OperatingSystem: ");
        __sb.Append(OperatingSystem);
      }
      if (ProcessorType != null && __isset.processorType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProcessorType: ");
        __sb.Append(ProcessorType);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
