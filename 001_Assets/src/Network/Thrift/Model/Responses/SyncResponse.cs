/*
 * Holds the server's answer to a sync and converts it to and from a Thrift protocol stream: an
 * error code, a time value, and nested structs for profile, config, bundles, cars, player cars,
 * pricelist, mail profile and purchase products. As in the request, every setter raises a flag in
 * __isset, and Write, ToString, Equals and GetHashCode consult those flags. Read decodes each
 * field by numeric ID and builds a fresh nested object that reads itself from the same protocol. A
 * decoded response therefore shows through its flags which parts the stream included.
 */
using System;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
  [Serializable]
  public class SyncResponse : TBase
  {

    /// <summary>
    /// Starts all false, so checking a flag tells a part that was never received apart from one
    /// that arrived.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool error;
      public bool time;
      public bool profile;
      public bool config;
      public bool bundles;
      public bool cars;
      public bool playerCars;
      public bool pricelist;
      public bool mailProfile;
      public bool purchaseProducts;
    }

    public SyncResponse() {
    }

    /// <summary>
    /// Error travels as a plain I32 and is cast to and from ResponseError; the cast accepts any
    /// integer, including ones with no named member.
    /// </summary>
    private ResponseError _error;
    public ResponseError Error
    {
      get
      {
        return _error;
      }
      set
      {
        // The flag rises on every assignment, including null for the struct-typed properties and
        // the default value for Error and Time, so Write sends Error and Time even when they are
        // zero.
        __isset.error = true;
        this._error = value;
      }
    }

    /// <summary>
    /// Time is a 32-bit integer on the wire, read and written as I32.
    /// </summary>
    private int _time;
    public int Time
    {
      get
      {
        return _time;
      }
      set
      {
        __isset.time = true;
        this._time = value;
      }
    }

    private Profile _profile;
    public Profile Profile
    {
      get
      {
        return _profile;
      }
      set
      {
        __isset.profile = true;
        this._profile = value;
      }
    }

    private Config _config;
    public Config Config
    {
      get
      {
        return _config;
      }
      set
      {
        __isset.config = true;
        this._config = value;
      }
    }

    private Bundles _bundles;
    public Bundles Bundles
    {
      get
      {
        return _bundles;
      }
      set
      {
        __isset.bundles = true;
        this._bundles = value;
      }
    }

    private Cars _cars;
    public Cars Cars
    {
      get
      {
        return _cars;
      }
      set
      {
        __isset.cars = true;
        this._cars = value;
      }
    }

    private PlayerCars _playerCars;
    public PlayerCars PlayerCars
    {
      get
      {
        return _playerCars;
      }
      set
      {
        __isset.playerCars = true;
        this._playerCars = value;
      }
    }

    private Pricelist _pricelist;
    public Pricelist Pricelist
    {
      get
      {
        return _pricelist;
      }
      set
      {
        __isset.pricelist = true;
        this._pricelist = value;
      }
    }

    private MailProfile _mailProfile;
    public MailProfile MailProfile
    {
      get
      {
        return _mailProfile;
      }
      set
      {
        __isset.mailProfile = true;
        this._mailProfile = value;
      }
    }

    private PurchaseProducts _purchaseProducts;
    public PurchaseProducts PurchaseProducts
    {
      get
      {
        return _purchaseProducts;
      }
      set
      {
        __isset.purchaseProducts = true;
        this._purchaseProducts = value;
      }
    }

    /// <summary>
    /// Public, so callers can test which parts arrived after Read, or clear a flag to leave a part
    /// out of Write.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Loops over fields until the stop marker; earlier values and flags are not cleared first, so
    /// reusing an instance for a second Read keeps any parts the second stream lacks.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // Stop must be checked before the ID is used, because the stop marker ends the struct
        // rather than naming a field.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.I32) {
              // A mismatched wire type for ID 1, such as a struct, is skipped and leaves Error and
              // its flag as they were.
              Error = (ResponseError)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Time = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              // Each nested part is constructed here and then fills itself from iprot, consuming
              // its own fields and stop marker, so the next ReadFieldBegin lands on the following
              // field of this response.
              Profile = new Profile();
              Profile.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.Struct) {
              Config = new Config();
              Config.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Struct) {
              Bundles = new Bundles();
              Bundles.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Struct) {
              Cars = new Cars();
              Cars.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Struct) {
              PlayerCars = new PlayerCars();
              PlayerCars.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Struct) {
              Pricelist = new Pricelist();
              Pricelist.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs jump from 8 to 10 and from 10 to 12; a field with ID 9 or 11 falls to the default
          // branch and is skipped.
          case 10:
            if (field.Type == TType.Struct) {
              MailProfile = new MailProfile();
              MailProfile.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Struct) {
              PurchaseProducts = new PurchaseProducts();
              PurchaseProducts.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, including nested structs or lists, so the rest of the
          // response still decodes.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Ends every field, whether read or skipped, keeping the framing balanced for the
        // protocol.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits flagged fields in ascending ID order and finishes with a stop marker; the struct-typed
    /// parts also need a non-null reference, because their own Write is invoked on it.
    /// </summary>
    public void Write(TProtocol oprot) {
      TStruct struc = new TStruct("SyncResponse");
      oprot.WriteStructBegin(struc);
      // Reused for each field; name, type and ID are all reassigned in each block before
      // WriteFieldBegin.
      TField field = new TField();
      if (__isset.error) {
        field.Name = "error";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its integer value, matching the I32 cast in Read.
        oprot.WriteI32((int)Error);
        oprot.WriteFieldEnd();
      }
      if (__isset.time) {
        field.Name = "time";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Time);
        oprot.WriteFieldEnd();
      }
      // A Profile assigned null keeps its flag but is omitted here, so the receiver sees no field
      // 3.
      if (Profile != null && __isset.profile) {
        field.Name = "profile";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        Profile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Config != null && __isset.config) {
        field.Name = "config";
        field.Type = TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        Config.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Bundles != null && __isset.bundles) {
        field.Name = "bundles";
        field.Type = TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        Bundles.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Cars != null && __isset.cars) {
        field.Name = "cars";
        field.Type = TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        Cars.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (PlayerCars != null && __isset.playerCars) {
        field.Name = "playerCars";
        field.Type = TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        PlayerCars.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (Pricelist != null && __isset.pricelist) {
        field.Name = "pricelist";
        field.Type = TType.Struct;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        Pricelist.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (MailProfile != null && __isset.mailProfile) {
        field.Name = "mailProfile";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        MailProfile.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (PurchaseProducts != null && __isset.purchaseProducts) {
        field.Name = "purchaseProducts";
        field.Type = TType.Struct;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        PurchaseProducts.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Without the stop marker the reader's loop would not end at this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Equal when every flag matches the other's and every flagged value matches; nested parts
    /// compare through System.Object.Equals, so two nulls count as equal and otherwise the part's
    /// own Equals decides.
    /// </summary>
    public override bool Equals(object that) {
      var other = that as SyncResponse;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.error == other.__isset.error) && ((!__isset.error) || (System.Object.Equals(Error, other.Error))))
        && ((__isset.time == other.__isset.time) && ((!__isset.time) || (System.Object.Equals(Time, other.Time))))
        && ((__isset.profile == other.__isset.profile) && ((!__isset.profile) || (System.Object.Equals(Profile, other.Profile))))
        && ((__isset.config == other.__isset.config) && ((!__isset.config) || (System.Object.Equals(Config, other.Config))))
        && ((__isset.bundles == other.__isset.bundles) && ((!__isset.bundles) || (System.Object.Equals(Bundles, other.Bundles))))
        && ((__isset.cars == other.__isset.cars) && ((!__isset.cars) || (System.Object.Equals(Cars, other.Cars))))
        && ((__isset.playerCars == other.__isset.playerCars) && ((!__isset.playerCars) || (System.Object.Equals(PlayerCars, other.PlayerCars))))
        && ((__isset.pricelist == other.__isset.pricelist) && ((!__isset.pricelist) || (System.Object.Equals(Pricelist, other.Pricelist))))
        && ((__isset.mailProfile == other.__isset.mailProfile) && ((!__isset.mailProfile) || (System.Object.Equals(MailProfile, other.MailProfile))))
        && ((__isset.purchaseProducts == other.__isset.purchaseProducts) && ((!__isset.purchaseProducts) || (System.Object.Equals(PurchaseProducts, other.PurchaseProducts))));
    }

    /// <summary>
    /// Combines the fields in order, each step multiplying by 397 and XOR-ing in the field's hash,
    /// with 0 for unflagged fields, so values that Equals ignores cannot change the hash.
    /// </summary>
    public override int GetHashCode() {
      int hashcode = 0;
      // unchecked lets the repeated multiply wrap on overflow rather than throw.
      unchecked {
        // Example with only Time = 10 set: this line leaves 0, the Time line gives 0 * 397 ^ 10 =
        // 10, and the remaining eight lines each multiply by 397 and XOR with 0.
        hashcode = (hashcode * 397) ^ ((!__isset.error) ? 0:Error.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.time) ? 0:Time.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.profile) ? 0:Profile.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.config) ? 0:Config.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.bundles) ? 0:Bundles.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.cars) ? 0:Cars.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.playerCars) ? 0:PlayerCars.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.pricelist) ? 0:Pricelist.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.mailProfile) ? 0:MailProfile.GetHashCode());
        hashcode = (hashcode * 397) ^ ((!__isset.purchaseProducts) ? 0:PurchaseProducts.GetHashCode());
      }
      return hashcode;
    }

    /// <summary>
    /// Prints only flagged fields, separated by commas; with only Time = 10 set it yields
    /// SyncResponse(Time: 10), and with nothing set, SyncResponse().
    /// </summary>
    public override string ToString() {
      global::Thrift.Collections.TStringBuilder __sb = new global::Thrift.Collections.TStringBuilder("SyncResponse(");
      bool __first = true;
      if (__isset.error) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Error: ");
        __sb.Append(Error);
      }
      if (__isset.time) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Time: ");
        __sb.Append(Time);
      }
      // Nested parts are printed through their own ToString, so their field lists appear nested
      // inside this one.
      if (Profile != null && __isset.profile) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Profile: ");
        __sb.Append(Profile== null ? "<null>" : Profile.ToString());
      }
      if (Config != null && __isset.config) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Config: ");
        __sb.Append(Config== null ? "<null>" : Config.ToString());
      }
      if (Bundles != null && __isset.bundles) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Bundles: ");
        __sb.Append(Bundles== null ? "<null>" : Bundles.ToString());
      }
      if (Cars != null && __isset.cars) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Cars: ");
        __sb.Append(Cars== null ? "<null>" : Cars.ToString());
      }
      if (PlayerCars != null && __isset.playerCars) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCars: ");
        __sb.Append(PlayerCars== null ? "<null>" : PlayerCars.ToString());
      }
      if (Pricelist != null && __isset.pricelist) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Pricelist: ");
        __sb.Append(Pricelist== null ? "<null>" : Pricelist.ToString());
      }
      if (MailProfile != null && __isset.mailProfile) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MailProfile: ");
        __sb.Append(MailProfile== null ? "<null>" : MailProfile.ToString());
      }
      if (PurchaseProducts != null && __isset.purchaseProducts) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchaseProducts: ");
        __sb.Append(PurchaseProducts== null ? "<null>" : PurchaseProducts.ToString());
      }
      // Closes the parenthesis opened in the constructor call, even when no field was printed.
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
