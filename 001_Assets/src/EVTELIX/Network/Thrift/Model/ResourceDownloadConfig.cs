using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class ResourceDownloadConfig : TBase
  {
    private List<ResourceDownloadEndpoint> _endpoints;
    private int _retriesPerEndpoint;
    private int _retriesBeforeFailoverToLowPriorityEndpoints;
    private int _connectionTimeoutInSeconds;
    private int _readWriteTimeoutInSeconds;
    private int _simultaneousDownloads;

    public List<ResourceDownloadEndpoint> Endpoints
    {
      get
      {
        return _endpoints;
      }
      set
      {
        __isset.endpoints = true;
        this._endpoints = value;
      }
    }

    public int RetriesPerEndpoint
    {
      get
      {
        return _retriesPerEndpoint;
      }
      set
      {
        __isset.retriesPerEndpoint = true;
        this._retriesPerEndpoint = value;
      }
    }

    public int RetriesBeforeFailoverToLowPriorityEndpoints
    {
      get
      {
        return _retriesBeforeFailoverToLowPriorityEndpoints;
      }
      set
      {
        __isset.retriesBeforeFailoverToLowPriorityEndpoints = true;
        this._retriesBeforeFailoverToLowPriorityEndpoints = value;
      }
    }

    public int ConnectionTimeoutInSeconds
    {
      get
      {
        return _connectionTimeoutInSeconds;
      }
      set
      {
        __isset.connectionTimeoutInSeconds = true;
        this._connectionTimeoutInSeconds = value;
      }
    }

    public int ReadWriteTimeoutInSeconds
    {
      get
      {
        return _readWriteTimeoutInSeconds;
      }
      set
      {
        __isset.readWriteTimeoutInSeconds = true;
        this._readWriteTimeoutInSeconds = value;
      }
    }

    public int SimultaneousDownloads
    {
      get
      {
        return _simultaneousDownloads;
      }
      set
      {
        __isset.simultaneousDownloads = true;
        this._simultaneousDownloads = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool endpoints;
      public bool retriesPerEndpoint;
      public bool retriesBeforeFailoverToLowPriorityEndpoints;
      public bool connectionTimeoutInSeconds;
      public bool readWriteTimeoutInSeconds;
      public bool simultaneousDownloads;
    }

    public ResourceDownloadConfig() {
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
            if (field.Type == TType.List) {
              {
                Endpoints = new List<ResourceDownloadEndpoint>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  ResourceDownloadEndpoint _elem2;
                  _elem2 = new ResourceDownloadEndpoint();
                  _elem2.Read(iprot);
                  Endpoints.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              RetriesPerEndpoint = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              RetriesBeforeFailoverToLowPriorityEndpoints = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              ConnectionTimeoutInSeconds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              ReadWriteTimeoutInSeconds = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              SimultaneousDownloads = iprot.ReadI32();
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
      TStruct struc = new TStruct("ResourceDownloadConfig");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Endpoints != null && __isset.endpoints) {
        field.Name = "endpoints";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Endpoints.Count));
          foreach (ResourceDownloadEndpoint _iter3 in Endpoints)
          {
            _iter3.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.retriesPerEndpoint) {
        field.Name = "retriesPerEndpoint";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RetriesPerEndpoint);
        oprot.WriteFieldEnd();
      }
      if (__isset.retriesBeforeFailoverToLowPriorityEndpoints) {
        field.Name = "retriesBeforeFailoverToLowPriorityEndpoints";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RetriesBeforeFailoverToLowPriorityEndpoints);
        oprot.WriteFieldEnd();
      }
      if (__isset.connectionTimeoutInSeconds) {
        field.Name = "connectionTimeoutInSeconds";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ConnectionTimeoutInSeconds);
        oprot.WriteFieldEnd();
      }
      if (__isset.readWriteTimeoutInSeconds) {
        field.Name = "readWriteTimeoutInSeconds";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReadWriteTimeoutInSeconds);
        oprot.WriteFieldEnd();
      }
      if (__isset.simultaneousDownloads) {
        field.Name = "simultaneousDownloads";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(SimultaneousDownloads);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as ResourceDownloadConfig;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.endpoints == other.__isset.endpoints) && ((!__isset.endpoints) || (TCollections.Equals(Endpoints, other.Endpoints))))
        && ((__isset.retriesPerEndpoint == other.__isset.retriesPerEndpoint) && ((!__isset.retriesPerEndpoint) || (System.Object.Equals(RetriesPerEndpoint, other.RetriesPerEndpoint))))
        && ((__isset.retriesBeforeFailoverToLowPriorityEndpoints == other.__isset.retriesBeforeFailoverToLowPriorityEndpoints) && ((!__isset.retriesBeforeFailoverToLowPriorityEndpoints) || (System.Object.Equals(RetriesBeforeFailoverToLowPriorityEndpoints, other.RetriesBeforeFailoverToLowPriorityEndpoints))))
        && ((__isset.connectionTimeoutInSeconds == other.__isset.connectionTimeoutInSeconds) && ((!__isset.connectionTimeoutInSeconds) || (System.Object.Equals(ConnectionTimeoutInSeconds, other.ConnectionTimeoutInSeconds))))
        && ((__isset.readWriteTimeoutInSeconds == other.__isset.readWriteTimeoutInSeconds) && ((!__isset.readWriteTimeoutInSeconds) || (System.Object.Equals(ReadWriteTimeoutInSeconds, other.ReadWriteTimeoutInSeconds))))
        && ((__isset.simultaneousDownloads == other.__isset.simultaneousDownloads) && ((!__isset.simultaneousDownloads) || (System.Object.Equals(SimultaneousDownloads, other.SimultaneousDownloads))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.endpoints ? 0 : (TCollections.GetHashCode(Endpoints)));
        hashcode = (hashcode * 397) ^ (!__isset.retriesPerEndpoint ? 0 : (RetriesPerEndpoint.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.retriesBeforeFailoverToLowPriorityEndpoints ? 0 : (RetriesBeforeFailoverToLowPriorityEndpoints.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.connectionTimeoutInSeconds ? 0 : (ConnectionTimeoutInSeconds.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.readWriteTimeoutInSeconds ? 0 : (ReadWriteTimeoutInSeconds.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.simultaneousDownloads ? 0 : (SimultaneousDownloads.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("ResourceDownloadConfig(");
      bool __first = true;
      if (Endpoints != null && __isset.endpoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Endpoints: ");
        __sb.Append(Endpoints);
      }
      if (__isset.retriesPerEndpoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RetriesPerEndpoint: ");
        __sb.Append(RetriesPerEndpoint);
      }
      if (__isset.retriesBeforeFailoverToLowPriorityEndpoints) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RetriesBeforeFailoverToLowPriorityEndpoints: ");
        __sb.Append(RetriesBeforeFailoverToLowPriorityEndpoints);
      }
      if (__isset.connectionTimeoutInSeconds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ConnectionTimeoutInSeconds: ");
        __sb.Append(ConnectionTimeoutInSeconds);
      }
      if (__isset.readWriteTimeoutInSeconds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ReadWriteTimeoutInSeconds: ");
        __sb.Append(ReadWriteTimeoutInSeconds);
      }
      if (__isset.simultaneousDownloads) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SimultaneousDownloads: ");
        __sb.Append(SimultaneousDownloads);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
