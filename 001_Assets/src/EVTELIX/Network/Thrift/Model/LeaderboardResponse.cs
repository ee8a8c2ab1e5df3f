using System;
using System.Collections.Generic;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class LeaderboardResponse : TBase
  {
    private ResponseError _error;
    private List<LeaderboardEntry> _leaderboard;
    private LeaderboardEntry _playerEntry;

    public ResponseError Error
    {
      get
      {
        return _error;
      }
      set
      {
        __isset.error = true;
        this._error = value;
      }
    }

    public List<LeaderboardEntry> Leaderboard
    {
      get
      {
        return _leaderboard;
      }
      set
      {
        __isset.leaderboard = true;
        this._leaderboard = value;
      }
    }

    public LeaderboardEntry PlayerEntry
    {
      get
      {
        return _playerEntry;
      }
      set
      {
        __isset.playerEntry = true;
        this._playerEntry = value;
      }
    }

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool error;
      public bool leaderboard;
      public bool playerEntry;
    }

    public LeaderboardResponse() {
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
              Error = (ResponseError)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.List) {
              {
                Leaderboard = new List<LeaderboardEntry>();
                TList _list0 = iprot.ReadListBegin();
                for (int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  LeaderboardEntry _elem2;
                  _elem2 = new LeaderboardEntry();
                  _elem2.Read(iprot);
                  Leaderboard.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              PlayerEntry = new LeaderboardEntry();
              PlayerEntry.Read(iprot);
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
      TStruct struc = new TStruct("LeaderboardResponse");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.error) {
        field.Name = "error";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Error);
        oprot.WriteFieldEnd();
      }
      if (Leaderboard != null && __isset.leaderboard) {
        field.Name = "leaderboard";
        field.Type = TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Leaderboard.Count));
          foreach (LeaderboardEntry _iter3 in Leaderboard)
          {
            _iter3.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PlayerEntry != null && __isset.playerEntry) {
        field.Name = "playerEntry";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        PlayerEntry.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as LeaderboardResponse;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.error == other.__isset.error) && ((!__isset.error) || (System.Object.Equals(Error, other.Error))))
        && ((__isset.leaderboard == other.__isset.leaderboard) && ((!__isset.leaderboard) || (TCollections.Equals(Leaderboard, other.Leaderboard))))
        && ((__isset.playerEntry == other.__isset.playerEntry) && ((!__isset.playerEntry) || (System.Object.Equals(PlayerEntry, other.PlayerEntry))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.error ? 0 : (Error.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.leaderboard ? 0 : (TCollections.GetHashCode(Leaderboard)));
        hashcode = (hashcode * 397) ^ (!__isset.playerEntry ? 0 : (PlayerEntry.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("LeaderboardResponse(");
      bool __first = true;
      if (__isset.error) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Error: ");
        __sb.Append(Error);
      }
      if (Leaderboard != null && __isset.leaderboard) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Leaderboard: ");
        __sb.Append(Leaderboard);
      }
      if (PlayerEntry != null && __isset.playerEntry) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerEntry: ");
        __sb.Append(PlayerEntry== null ? "<null>" : PlayerEntry.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
