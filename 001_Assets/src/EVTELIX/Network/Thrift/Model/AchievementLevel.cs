/*
 * A Thrift struct with three optional ints and two optional sets of ints. Each setter marks its
 * flag in __isset. Read fills fields through the setters; Write emits only flagged fields, and
 * skips a set that is flagged but null. Equals and GetHashCode compare set fields, comparing sets
 * by content, and ToString prints the fields that are set and non-null.
 */
using System;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace EVTELIX.Network.Thrift.Model
{
	[Serializable]
	public class AchievementLevel : TBase
	{
		private int _level;
		private int _points;
		/// <summary>
		/// A set field can be null while its flag is true, for example after UnlockCars = null;
		/// Write and ToString then skip it.
		/// </summary>
		private THashSet<int> _unlockCars;
		private THashSet<int> _unlockCustomizationAssets;
		private int _premiumFunds;

		public Isset __isset;
		[Serializable]
		public struct Isset {
			public bool level;
			public bool points;
			public bool unlockCars;
			public bool unlockCustomizationAssets;
			public bool premiumFunds;
		}

		public int Level
		{
			get
			{
				return _level;
			}
			set
			{
				__isset.level = true;
				this._level = value;
			}
		}

		public int Points
		{
			get
			{
				return _points;
			}
			set
			{
				__isset.points = true;
				this._points = value;
			}
		}

		/// <summary>
		/// The setter stores the caller's set reference, so later changes made through that
		/// reference show up in this object.
		/// </summary>
		public THashSet<int> UnlockCars
		{
			get
			{
				return _unlockCars;
			}
			set
			{
				__isset.unlockCars = true;
				this._unlockCars = value;
			}
		}

		public THashSet<int> UnlockCustomizationAssets
		{
			get
			{
				return _unlockCustomizationAssets;
			}
			set
			{
				__isset.unlockCustomizationAssets = true;
				this._unlockCustomizationAssets = value;
			}
		}

		public int PremiumFunds
		{
			get
			{
				return _premiumFunds;
			}
			set
			{
				__isset.premiumFunds = true;
				this._premiumFunds = value;
			}
		}

		public AchievementLevel() {
		}

		/// <summary>
		/// Reads fields until Stop, matching them by ID and wire type; unknown or mistyped fields
		/// are skipped. Fields not present keep their prior values, but a set field that is present
		/// is replaced as a whole.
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
						if (field.Type == TType.I32) {
							Level = iprot.ReadI32();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == TType.I32) {
							Points = iprot.ReadI32();
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == TType.Set) {
							{
								// A new set replaces any earlier one. Because it is a hash set,
								// repeated values in the input collapse into one entry.
								UnlockCars = new THashSet<int>();
								TSet _set36 = iprot.ReadSetBegin();
								// Reads exactly Count I32 values as given in the set header; the
								// element type in the header is not consulted.
								for( int _i37 = 0; _i37 < _set36.Count; ++_i37) {
									int _elem38 = 0;
									_elem38 = iprot.ReadI32();
									UnlockCars.Add(_elem38);
								}
								iprot.ReadSetEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 4:
						if (field.Type == TType.Set) {
							{
								UnlockCustomizationAssets = new THashSet<int>();
								TSet _set39 = iprot.ReadSetBegin();
								for( int _i40 = 0; _i40 < _set39.Count; ++_i40) {
									int _elem41 = 0;
									_elem41 = iprot.ReadI32();
									UnlockCustomizationAssets.Add(_elem41);
								}
								iprot.ReadSetEnd();
							}
						} else { 
							TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 5:
						if (field.Type == TType.I32) {
							PremiumFunds = iprot.ReadI32();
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
			TStruct struc = new TStruct("AchievementLevel");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			if (__isset.level) {
				field.Name = "level";
				field.Type = TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Level);
				oprot.WriteFieldEnd();
			}
			if (__isset.points) {
				field.Name = "points";
				field.Type = TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Points);
				oprot.WriteFieldEnd();
			}
			// Unlike the int fields, a set must be both flagged and non-null to be written.
			if (UnlockCars != null && __isset.unlockCars) {
				field.Name = "unlockCars";
				field.Type = TType.Set;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					// The set header carries the element type I32 and the count, and the elements
					// follow in the set's enumeration order.
					oprot.WriteSetBegin(new TSet(TType.I32, UnlockCars.Count));
					foreach (int _iter42 in UnlockCars)
					{
						oprot.WriteI32(_iter42);
					}
					oprot.WriteSetEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (UnlockCustomizationAssets != null && __isset.unlockCustomizationAssets) {
				field.Name = "unlockCustomizationAssets";
				field.Type = TType.Set;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteSetBegin(new TSet(TType.I32, UnlockCustomizationAssets.Count));
					foreach (int _iter43 in UnlockCustomizationAssets)
					{
						oprot.WriteI32(_iter43);
					}
					oprot.WriteSetEnd();
				}
				oprot.WriteFieldEnd();
			}
			if (__isset.premiumFunds) {
				field.Name = "premiumFunds";
				field.Type = TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PremiumFunds);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Sets are compared with TCollections.Equals rather than by reference. As with the other
		/// fields, two unset sets count as equal.
		/// </summary>
		public override bool Equals(object that) {
			var other = that as AchievementLevel;
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return ((__isset.level == other.__isset.level) && ((!__isset.level) || (System.Object.Equals(Level, other.Level))))
				&& ((__isset.points == other.__isset.points) && ((!__isset.points) || (System.Object.Equals(Points, other.Points))))
				&& ((__isset.unlockCars == other.__isset.unlockCars) && ((!__isset.unlockCars) || (TCollections.Equals(UnlockCars, other.UnlockCars))))
				&& ((__isset.unlockCustomizationAssets == other.__isset.unlockCustomizationAssets) && ((!__isset.unlockCustomizationAssets) || (TCollections.Equals(UnlockCustomizationAssets, other.UnlockCustomizationAssets))))
				&& ((__isset.premiumFunds == other.__isset.premiumFunds) && ((!__isset.premiumFunds) || (System.Object.Equals(PremiumFunds, other.PremiumFunds))));
		}

		/// <summary>
		/// Uses the same 397-multiply and XOR chain as Equals-compatible hashing, with sets hashed
		/// via TCollections over their contents and unset fields contributing 0.
		/// </summary>
		public override int GetHashCode() {
			int hashcode = 0;
			unchecked {
				hashcode = (hashcode * 397) ^ ((!__isset.level) ? (0) : (Level.GetHashCode()));
				hashcode = (hashcode * 397) ^ ((!__isset.points) ? (0) : (Points.GetHashCode()));
				hashcode = (hashcode * 397) ^ ((!__isset.unlockCars) ? (0) : (TCollections.GetHashCode(UnlockCars)));
				hashcode = (hashcode * 397) ^ ((!__isset.unlockCustomizationAssets) ? (0) : (TCollections.GetHashCode(UnlockCustomizationAssets)));
				hashcode = (hashcode * 397) ^ ((!__isset.premiumFunds) ? (0) : (PremiumFunds.GetHashCode()));
			}
			return hashcode;
		}

		public override string ToString() {
			var __sb = new global::Thrift.Collections.TStringBuilder("AchievementLevel(");
			bool __first = true;
			if (__isset.level) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Level: ");
				__sb.Append(Level);
			}
			if (__isset.points) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Points: ");
				__sb.Append(Points);
			}
			// The null check keeps a flagged but null set out of the text, matching what Write
			// emits.
			if (UnlockCars != null && __isset.unlockCars) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UnlockCars: ");
				__sb.Append(UnlockCars);
			}
			if (UnlockCustomizationAssets != null && __isset.unlockCustomizationAssets) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("UnlockCustomizationAssets: ");
				__sb.Append(UnlockCustomizationAssets);
			}
			if (__isset.premiumFunds) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("PremiumFunds: ");
				__sb.Append(PremiumFunds);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
