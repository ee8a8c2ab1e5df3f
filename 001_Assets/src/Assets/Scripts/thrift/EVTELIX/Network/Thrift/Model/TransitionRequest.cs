/*
 * Carries a request made of a car id, a car version, a profile version and an embedded Price, each
 * optional, and converts it to and from a Thrift protocol stream. Property setters raise __isset
 * flags, and every other member keys off those flags. Read decodes the flat fields directly and
 * hands the nested Price to its own Read on the same protocol. Write mirrors that through
 * Price.Write. Equals and GetHashCode combine only the flagged fields.
 */
namespace EVTELIX.Network.Thrift.Model
{
  using System;
  using global::Thrift;
  using global::Thrift.Collections;
  using global::Thrift.Protocol;
  using global::Thrift.Transport;

  [Serializable]
  public class TransitionRequest : TBase, TAbstractBase
  {

    /// <summary>
    /// Each setter also raises its __isset flag, so even assigning 0 makes the field present for
    /// Write, Equals and GetHashCode.
    /// </summary>
    private long _playerCarId;
    public long PlayerCarId
    {
      get
      {
        return _playerCarId;
      }
      set
      {
        __isset.playerCarId = true;
        this._playerCarId = value;
      }
    }

    private long _playerCarVersion;
    public long PlayerCarVersion
    {
      get
      {
        return _playerCarVersion;
      }
      set
      {
        __isset.playerCarVersion = true;
        this._playerCarVersion = value;
      }
    }

    private int _profileVersion;
    public int ProfileVersion
    {
      get
      {
        return _profileVersion;
      }
      set
      {
        __isset.profileVersion = true;
        this._profileVersion = value;
      }
    }

    /// <summary>
    /// Setting this to null still raises the flag. Write and ToString then check for null and omit
    /// the field, while Equals and GetHashCode still treat it as set.
    /// </summary>
    private Price _transitionPrice;
    public Price TransitionPrice
    {
      get
      {
        return _transitionPrice;
      }
      set
      {
        __isset.transitionPrice = true;
        this._transitionPrice = value;
      }
    }


    /// <summary>
    /// Presence flags for the four fields, all false on a new instance.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool playerCarId;
      public bool playerCarVersion;
      public bool profileVersion;
      public bool transitionPrice;
    }

    /// <summary>
    /// Reads fields until Stop, accepting each one only when its wire type matches: I64 for ids 1
    /// and 2, I32 for 3, Struct for 4. Mismatched or unknown fields are skipped rather than
    /// rejected. Fields absent from the stream keep their existing values.
    /// </summary>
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
            if (field.Type == TType.I64) {
              PlayerCarId = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I64) {
              PlayerCarVersion = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              ProfileVersion = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              // A fresh Price is created for each occurrence and reads its own fields from the
              // same protocol. The nested struct's Stop marker ends only that inner read, and this
              // loop then continues.
              TransitionPrice = new Price();
              TransitionPrice.Read(iprot);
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
      TStruct struc = new TStruct("TransitionRequest");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.playerCarId) {
        field.Name = "playerCarId";
        field.Type = TType.I64;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarId);
        oprot.WriteFieldEnd();
      }
      if (__isset.playerCarVersion) {
        field.Name = "playerCarVersion";
        field.Type = TType.I64;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(PlayerCarVersion);
        oprot.WriteFieldEnd();
      }
      if (__isset.profileVersion) {
        field.Name = "profileVersion";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProfileVersion);
        oprot.WriteFieldEnd();
      }
      // Both tests are needed. The flag alone would call Write on a null reference, and a non-null
      // value without the flag is not sent.
      if (TransitionPrice != null && __isset.transitionPrice) {
        field.Name = "transitionPrice";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        TransitionPrice.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that) {
      var other = that as TransitionRequest;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // TransitionPrice goes through System.Object.Equals. That yields true when both are null and
      // otherwise defers to the Price instance's own Equals.
      return ((__isset.playerCarId == other.__isset.playerCarId) && ((!__isset.playerCarId) || (System.Object.Equals(PlayerCarId, other.PlayerCarId))))
        && ((__isset.playerCarVersion == other.__isset.playerCarVersion) && ((!__isset.playerCarVersion) || (System.Object.Equals(PlayerCarVersion, other.PlayerCarVersion))))
        && ((__isset.profileVersion == other.__isset.profileVersion) && ((!__isset.profileVersion) || (System.Object.Equals(ProfileVersion, other.ProfileVersion))))
        && ((__isset.transitionPrice == other.__isset.transitionPrice) && ((!__isset.transitionPrice) || (System.Object.Equals(TransitionPrice, other.TransitionPrice))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        // Unflagged fields contribute 0 but still shift the accumulator by 397, so fields keep
        // their positions. With only playerCarId set, the result is hash(id) * 397^3.
        hashcode = (hashcode * 397) ^ ((!__isset.playerCarId) ? 0 : PlayerCarId.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.playerCarVersion) ? 0 : PlayerCarVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.profileVersion) ? 0 : ProfileVersion.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.transitionPrice) ? 0 : TransitionPrice.GetHashCode());
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("TransitionRequest(");
      // Separator counter: ", " is written only before the second and later present fields.
      int __tmp25 = 0;
      if (__isset.playerCarId) {
        if(0 < __tmp25++) { __sb.Append(", "); }
        __sb.Append("PlayerCarId: ");
        __sb.Append(PlayerCarId);
      }
      if (__isset.playerCarVersion) {
        if(0 < __tmp25++) { __sb.Append(", "); }
        __sb.Append("PlayerCarVersion: ");
        __sb.Append(PlayerCarVersion);
      }
      if (__isset.profileVersion) {
        if(0 < __tmp25++) { __sb.Append(", "); }
        __sb.Append("ProfileVersion: ");
        __sb.Append(ProfileVersion);
      }
      if (TransitionPrice != null && __isset.transitionPrice) {
        if(0 < __tmp25++) { __sb.Append(", "); }
        __sb.Append("TransitionPrice: ");
        // The inner null test repeats the check already made above, so only the ToString branch
        // runs here.
        __sb.Append(TransitionPrice== null ? "<null>" : TransitionPrice.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
