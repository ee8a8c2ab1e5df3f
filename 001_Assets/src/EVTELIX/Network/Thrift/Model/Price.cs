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
  public partial class Price : TBase
  {
    private int _amount;
    private int _premiumAmount;
    private Dictionary<Consumable, int> _consumables;

    public int Amount
    {
      get
      {
        return _amount;
      }
      set
      {
        __isset.amount = true;
        this._amount = value;
      }
    }

    public int PremiumAmount
    {
      get
      {
        return _premiumAmount;
      }
      set
      {
        __isset.premiumAmount = true;
        this._premiumAmount = value;
      }
    }

    public Dictionary<Consumable, int> Consumables
    {
      get
      {
        return _consumables;
      }
      set
      {
        __isset.consumables = true;
        this._consumables = value;
      }
    }


    public Isset __isset;
    #if !SILVERLIGHT
    [Serializable]
    #endif
    public struct Isset {
      public bool amount;
      public bool premiumAmount;
      public bool consumables;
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
              Amount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              PremiumAmount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Map) {
              {
                Consumables = new Dictionary<Consumable, int>();
                TMap _map24 = iprot.ReadMapBegin();
                for( int _i25 = 0; _i25 < _map24.Count; ++_i25)
                {
                  Consumable _key26;
                  int _val27;
                  _key26 = (Consumable)iprot.ReadI32();
                  _val27 = iprot.ReadI32();
                  Consumables[_key26] = _val27;
                }
                iprot.ReadMapEnd();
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
      TStruct struc = new TStruct("Price");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (__isset.amount) {
        field.Name = "amount";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Amount);
        oprot.WriteFieldEnd();
      }
      if (__isset.premiumAmount) {
        field.Name = "premiumAmount";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PremiumAmount);
        oprot.WriteFieldEnd();
      }
      if (Consumables != null && __isset.consumables) {
        field.Name = "consumables";
        field.Type = TType.Map;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, Consumables.Count));
          foreach (Consumable _iter28 in Consumables.Keys)
          {
            oprot.WriteI32((int)_iter28);
            oprot.WriteI32(Consumables[_iter28]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override bool Equals(object that)
    {
      var other = that as Price;
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      return ((__isset.amount == other.__isset.amount) && ((!__isset.amount) || (System.Object.Equals(Amount, other.Amount))))
        && ((__isset.premiumAmount == other.__isset.premiumAmount) && ((!__isset.premiumAmount) || (System.Object.Equals(PremiumAmount, other.PremiumAmount))))
        && ((__isset.consumables == other.__isset.consumables) && ((!__isset.consumables) || (TCollections.Equals(Consumables, other.Consumables))));
    }

    public override int GetHashCode() {
      int hashcode = 0;
      unchecked {
        hashcode = (hashcode * 397) ^ (!__isset.amount ? 0 : Amount.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.premiumAmount ? 0 : PremiumAmount.GetHashCode());
        hashcode = (hashcode * 397) ^ (!__isset.consumables ? 0 : TCollections.GetHashCode(Consumables));
      }
      return hashcode;
    }

    public override string ToString() {
      var __sb = new TStringBuilder("Price(");
      bool __first = true;
      if (__isset.amount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Amount: ");
        __sb.Append(Amount);
      }
      if (__isset.premiumAmount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PremiumAmount: ");
        __sb.Append(PremiumAmount);
      }
      if (Consumables != null && __isset.consumables) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Consumables: ");
        __sb.Append(Consumables);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

    public void Add(Price other)
    {
      if (other.__isset.amount)
      {
        Amount += other.Amount;
      }
      if (other.__isset.premiumAmount)
      {
        PremiumAmount += other.PremiumAmount;
      }
      if (other.__isset.consumables)
      {
        Consumables = Add(Consumables, other.Consumables);
      }
    }

    public void Take(Price other)
    {
      if (other == null) {
        return;
      }

      if (other.__isset.amount && __isset.amount)
      {
        this.Amount = UnityEngine.Mathf.Max(0, (int)(this.Amount - other.Amount));
      }

      if (other.__isset.premiumAmount && __isset.premiumAmount)
      {
        this.PremiumAmount = UnityEngine.Mathf.Max(0, (int)(this.PremiumAmount - other.PremiumAmount));
      }

      if (other.__isset.consumables && __isset.consumables)
      {
        Take(other.Consumables);
      }
    }

    public Price Multiply(double multiplicator)
    {
      if (this.__isset.amount)
      {
        this.Amount = (int)Math.Round(this.Amount * multiplicator);
      }

      if (this.__isset.premiumAmount)
      {
        this.PremiumAmount = (int)Math.Round(this.PremiumAmount * multiplicator);
      }

      if (this.__isset.consumables)
      {
        foreach (var entry in new Dictionary<Consumable, int>(this.Consumables))
        {
          var multipliedConsumableAmount = (int)Math.Round(entry.Value * multiplicator);
          if (multipliedConsumableAmount > 0)
          {
            this.Consumables[entry.Key] = multipliedConsumableAmount;
          }
          else
          {
            this.Consumables.Remove(entry.Key);
          }
        }
      }

      return this;
    }

    /// <summary>
    /// Returns copy of price with prices multiplied with given multiplicator.
    /// </summary>
    public Price GetMultiplied(double multiplicator)
    {
      return this.Clone().Multiply(multiplicator);
    }

    /// <summary>
    /// Makes missing currency premium if needed.
    /// </summary>
    /// <param name="car">Car for which use for premium calculation.</param>
    public void CalculateMissingPremiumIfRequired(Settings settings, EVTELIX.Profile profile, EVTELIX.Cars.Car car)
    {
      Debug.Assert(this.Amount >= 0);
      Debug.Assert(this.PremiumAmount == 0); //Cannot make already premium prices to make them premium.

      //Check funds
      {
        var profileFunds = profile.Funds;
        var missingFunds = this.Amount - profileFunds;

        //We can be more precise for funds when using separate division.
        if (missingFunds > 0)
        {
          this.Amount = profileFunds;

          var priceToPremiumDivisor = car.PriceToPremiumDivisor;

          Debug.Assert(priceToPremiumDivisor > 0);

          this.PremiumAmount += missingFunds <= priceToPremiumDivisor ? 1 : missingFunds / priceToPremiumDivisor;
        }
      }


      if (this.__isset.consumables)
      {
        foreach (var entry in new Dictionary<Consumable, int>(this.Consumables))
        {
          var profileConsumableCount = profile.GetConsumable(entry.Key);
          var missingConsumableCount = entry.Value - profileConsumableCount;
          if (missingConsumableCount > 0)
          {
            if (profileConsumableCount > 0)
            {
              this.Consumables[entry.Key] = profileConsumableCount;
            }
            else
            {
              this.Consumables.Remove(entry.Key);
            }

            var consPricePremiumAmount = GetConsumablePremiumPriceAmount(settings, entry.Key);
            this.PremiumAmount += consPricePremiumAmount * missingConsumableCount;
          }
        }
      }
    }

    private int GetConsumablePremiumPriceAmount(Settings settings, Consumable consumable)
    {
      var pricelistId = network_commonConstants.CONSUMABLE_PRICELIST[consumable];
      var consumablePremiumPrice = settings.GetPrice(pricelistId);

      return consumablePremiumPrice.PremiumAmount;
    }

    /// <summary>
    /// Whether the profile has enough funds, premium funds and consumables for the price.
    /// </summary>
    public bool IsEnough(EVTELIX.Profile profile)
    {
      return this.IsEnoughFunds(profile) && this.IsEnoughPremiumFunds(profile) && this.IsEnoughConsumables(profile);
    }

    public bool IsEnoughFunds(EVTELIX.Profile profile)
    {
      return !(__isset.amount && this.Amount > profile.Funds);
    }

    public bool IsEnoughPremiumFunds(EVTELIX.Profile profile)
    {
      return !(__isset.premiumAmount && this.PremiumAmount > profile.PremiumFunds);
    }

    public bool IsEnoughConsumables(EVTELIX.Profile profile)
    {
      if (__isset.consumables)
      {
        foreach (var requiredConsumable in this.Consumables)
        {
          var consumableCount = profile.GetConsumable(requiredConsumable.Key);
          if (requiredConsumable.Value > consumableCount)
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Tells whether the price is zero (no consumables; amount is 0; premium is 0).
    /// </summary>
    /// <returns>Whether the price is zero</returns>
    public bool IsZero()
    {
      if (this.__isset.amount && this.Amount > 0) return false;
      if (this.__isset.premiumAmount && this.PremiumAmount > 0) return false;
      if (this.__isset.consumables && this.Consumables.Count > 0) return false; // possible that dictionary have entries with amount 0.

      return true;
    }

    public bool HaveAmountAndNoPremium()
    {
      return this.__isset.amount && this.Amount > 0 && (!this.__isset.premiumAmount || !(this.PremiumAmount > 0));
    }

    public bool HavePremiumAndNoAmount()
    {
      return this.__isset.premiumAmount && this.PremiumAmount > 0 && (!this.__isset.amount || !(this.Amount > 0));
    }

    public bool HaveBothAmounts()
    {
      return this.__isset.premiumAmount && this.PremiumAmount > 0 && this.__isset.amount && this.Amount > 0;
    }

    public bool HaveConsumables()
    {
      if (this.__isset.consumables && this.Consumables.Count > 0)
      {
        foreach (var vals in this.Consumables)
        {
          if (vals.Value > 0) return true;
        }
      }

      return false;
    }

    public Dictionary<Consumable, int> GetRequiredConsumables(EVTELIX.Profile profile)
    {
      var restConsumables = new Dictionary<Consumable, int>();
      if (__isset.consumables)
      {
        foreach (var requiredConsumable in this.Consumables)
        {
          var consumableCount = profile.GetConsumable(requiredConsumable.Key);
          if (requiredConsumable.Value > consumableCount)
          {
            if (!restConsumables.ContainsKey(requiredConsumable.Key))
            {
              restConsumables.Add(requiredConsumable.Key, requiredConsumable.Value - consumableCount);
            }
            else
            {
              restConsumables[requiredConsumable.Key] += requiredConsumable.Value - consumableCount;
            }
          }
        }
      }

      return restConsumables;
    }

    /// <summary>
    /// Add fromOther to toExisting. Mutates toExisting if it is not null, otherwise creates a new dictionary, hence must assign the result.
    /// </summary>
    private static Dictionary<Consumable, int> Add(Dictionary<Consumable, int> toExisting, Dictionary<Consumable, int> fromOther)
    {
      var consDict = toExisting;
      foreach (var entry in fromOther) {

        if (entry.Value <= 0) continue; //Ignore zeroes.

        var oldSum = 0;
        if (consDict == null)
        {
          consDict = new Dictionary<Consumable, int>();
        }
        else
        {
          consDict.TryGetValue(entry.Key, out oldSum);
        }

        oldSum += entry.Value;
        consDict[entry.Key] = oldSum;
      }

      return consDict;
    }

    private void Take(Dictionary<Consumable, int> other)
    {
      if (!this.__isset.consumables)
      {
        return; // nothing to do if we don't have any consumables yet
      }

      if (this.Consumables == null)
      {
        return; // just leave null as it should be empty
      }

      foreach (var entry in other)
      {
        if (entry.Value > 0)
        {
          if (!this.Consumables.ContainsKey(entry.Key))
          {
            continue; // not enough, but we won't pay the remainder
          }

          // subtract amount from existing entry
          this.Consumables[entry.Key] = UnityEngine.Mathf.Max(0, this.Consumables[entry.Key] - entry.Value);

          // remove entries with amount 0, else they will be recognized as non-default values
          if (this.Consumables[entry.Key] == 0)
          {
            this.Consumables.Remove(entry.Key);
          }
        }
      }
    }

    /// <summary>
    /// Returns consumable amount in this price.
    /// </summary>
    /// <param name="cons">Consumable which amount to return</param>
    /// <returns>Consumable amount or 0 if price doesn't have specified consumable</returns>
    public int GetConsumable(Consumable cons)
    {
      return __isset.consumables && Consumables.ContainsKey(cons) ? Consumables[cons] : 0;
    }

    #region Non-thrift Methods

    public string ToLogString()
    {
      var __sb = "Price[";
      __sb += "Amount:" + this.Amount + "{" + this.__isset.amount + "}, ";
      __sb += "PremiumAmount:" + this.PremiumAmount + "{" + this.__isset.premiumAmount + "}, ";
      __sb += "Consumables:" + this.Consumables + "{" + this.__isset.consumables + "}";
      __sb += "]";
      return __sb;
    }

    #endregion
  }

}
