using System;
using Thrift.Collections;
using Thrift.Protocol;

namespace EVTELIX.Network.Thrift.Model
{
  #if !SILVERLIGHT
  [Serializable]
  #endif
  public partial class RaceCache : TBase
  {
    private OpponentGame _opponentGame;
    private int _fundsAward;
    private int _raceStartTick;

    public OpponentGame OpponentGame
    {
      get
      {
        return _opponentGame;
      }
      set
      {
        __isset.opponentGame = true;
        this._opponentGame = value;
      }
    }

    public int FundsAward
    {
      get
      {
        return _fundsAward;
      }
      set
      {
        __isset.fundsAward = true;
        this._fundsAward = value;
      }
    }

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

    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool opponentGame;
      public bool fundsAward;
      public bool raceStartTick;
    }

    public RaceCache() {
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
            if (field.Type == TType.Struct) {
              OpponentGame = new OpponentGame();
              OpponentGame.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              FundsAward = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              RaceStartTick = iprot.ReadI32();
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
      TStruct struc = new TStruct("RaceCache");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (OpponentGame != null && __isset.opponentGame) {
        field.Name = "opponentGame";
        field.Type = TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        OpponentGame.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.fundsAward) {
        field.Name = "fundsAward";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FundsAward);
        oprot.WriteFieldEnd();
      }
      if (__isset.raceStartTick) {
        field.Name = "raceStartTick";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RaceStartTick);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as RaceCache;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.opponentGame == other.__isset.opponentGame) && ((!__isset.opponentGame) || (System.Object.Equals(OpponentGame, other.OpponentGame))))
        && ((__isset.fundsAward == other.__isset.fundsAward) && ((!__isset.fundsAward) || (System.Object.Equals(FundsAward, other.FundsAward))))
        && ((__isset.raceStartTick == other.__isset.raceStartTick) && ((!__isset.raceStartTick) || (System.Object.Equals(RaceStartTick, other.RaceStartTick))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.opponentGame ? 0 : (OpponentGame.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.fundsAward ? 0 : (FundsAward.GetHashCode()));
        hashcode = (hashcode * 397) ^ (!__isset.raceStartTick ? 0 : (RaceStartTick.GetHashCode()));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("RaceCache(");
      bool __first = true;
      if (OpponentGame != null && __isset.opponentGame) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OpponentGame: ");
        __sb.Append(OpponentGame== null ? "<null>" : OpponentGame.ToString());
      }
      if (__isset.fundsAward) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FundsAward: ");
        __sb.Append(FundsAward);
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
