namespace EVTELIX.Network.Thrift.Model
{
  using System;
  using System.Collections.Generic;
  using Thrift;
  using global::Thrift.Collections;
  using global::Thrift.Protocol;

  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class Pricelist : TBase
  {
    private int _version;
    private Dictionary<int, Price> _items;
    private THashSet<int> _removedItems;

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

    public Dictionary<int, Price> Items
    {
      get
      {
        return _items;
      }
      set
      {
        __isset.items = true;
        this._items = value;
      }
    }

    public THashSet<int> RemovedItems
    {
      get
      {
        return _removedItems;
      }
      set
      {
        __isset.removedItems = true;
        this._removedItems = value;
      }
    }


    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool version;
      public bool items;
      public bool removedItems;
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
              Version = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Map) {
              {
                Items = new Dictionary<int, Price>();
                TMap _map170 = iprot.ReadMapBegin();
                for( int _i171 = 0; _i171 < _map170.Count; ++_i171)
                {
                  int _key172;
                  Price _val173;
                  _key172 = iprot.ReadI32();
                  _val173 = new Price();
                  _val173.Read(iprot);
                  Items[_key172] = _val173;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Set) {
              {
                RemovedItems = new THashSet<int>();
                TSet _set174 = iprot.ReadSetBegin();
                for( int _i175 = 0; _i175 < _set174.Count; ++_i175)
                {
                  int _elem176 = 0;
                  _elem176 = iprot.ReadI32();
                  RemovedItems.Add(_elem176);
                }
                iprot.ReadSetEnd();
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
      TStruct struc = new TStruct("Pricelist");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.version) {
        field.Name = "version";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Version);
        oprot.WriteFieldEnd();
      }
      if (Items != null && __isset.items) {
        field.Name = "items";
        field.Type = TType.Map;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, Items.Count));
          foreach (int _iter177 in Items.Keys)
          {
            oprot.WriteI32(_iter177);
            Items[_iter177].Write(oprot);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RemovedItems != null && __isset.removedItems) {
        field.Name = "removedItems";
        field.Type = TType.Set;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteSetBegin(new TSet(TType.I32, RemovedItems.Count));
          foreach (int _iter178 in RemovedItems)
          {
            oprot.WriteI32(_iter178);
          }
          oprot.WriteSetEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as Pricelist;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.version == other.__isset.version) && ((!__isset.version) || (System.Object.Equals(Version, other.Version))))
        && ((__isset.items == other.__isset.items) && ((!__isset.items) || (TCollections.Equals(Items, other.Items))))
        && ((__isset.removedItems == other.__isset.removedItems) && ((!__isset.removedItems) || (TCollections.Equals(RemovedItems, other.RemovedItems))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.version ? 0 : Version.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.items ? 0 : TCollections.GetHashCode(Items));
        hashcode = (hashcode * 397) ^ (!__isset.removedItems ? 0 : TCollections.GetHashCode(RemovedItems));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("Pricelist(");
      bool __first = true;
      if (__isset.version) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Version: ");
        __sb.Append(Version);
      }
      if (Items != null && __isset.items) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Items: ");
        __sb.Append(Items);
      }
      if (RemovedItems != null && __isset.removedItems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RemovedItems: ");
        __sb.Append((object)RemovedItems);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
