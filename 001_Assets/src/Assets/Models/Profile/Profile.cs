/*
 * Wraps a server-side Thrift profile model together with locally kept data: password hash, cars,
 * mail, per-car tuning test races, achievement "last shown" markers and pending store purchases.
 * It saves all of this to a versioned binary stream and can read back any older version. The
 * reading constructor must consume fields in exactly the order GetBinaryData writes them. Sync
 * responses go through Update, which copies server fields into the wrapped model, rebuilds Locks,
 * merges achievements, queues newly completed ones for the message controller and reports
 * completed ones to a social helper one at a time. CarTuningTestRaces keeps the ten newest test
 * races per distance and finds the fastest, and BestGameData is only read to skip past data in
 * older saves.
 */
#define EVTELIX_DEBUG

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using EVTELIX.Util;
using EVTELIX.Network.Thrift.Model;
using System.Diagnostics;
using Thrift.Collections;
using Profile2 = EVTELIX.Network.Thrift.Model.Profile;

namespace EVTELIX
{
    using GooglePurchase = EVTELIX.Network.Thrift.Model.GooglePurchase;
    using StoreKitTransaction = EVTELIX.Network.Thrift.Model.StoreKitTransaction;

    public class Profile : IBinarySerializable
    {
        /// <summary>
        /// Backing field for the socialHelper property; stays null until an achievement is first
        /// reported.
        /// </summary>
        private SocialAchievementsHelper _socialHelper;

        /// <summary>
        /// Tuning test race history keyed by player car id; it is only kept in the local binary
        /// save (version 6 and up), never in the Thrift model.
        /// </summary>
        private Dictionary<long, CarTuningTestRaces> tuningTestRaces_ = new Dictionary<long, CarTuningTestRaces>();

        /// <summary>
        /// Pending store purchases are saved only from binary version 8; older saves leave both
        /// lists empty through these initializers.
        /// </summary>
        private List<GooglePurchase> pendingGooglePurchases_ = new List<GooglePurchase>();
        private List<StoreKitTransaction> pendingStoreKitTransactions_ = new List<StoreKitTransaction>();

        /// <summary>
        /// Resolves the helper from DependencyInjector on first use and returns the cached instance
        /// afterwards, so resolution happens lazily and at most once per successful lookup.
        /// </summary>
        private SocialAchievementsHelper socialHelper
        {
            get
            {
                if (_socialHelper == null)
                {
                    _socialHelper = DependencyInjector.Resolve<SocialAchievementsHelper>();

                }
                return _socialHelper;
            }
        }

        /// <summary>
        /// Update copies into this instance instead of replacing it, so the reference stays the
        /// same for the object's lifetime.
        /// </summary>
        private readonly Profile2 profile_;
        private readonly PlayerMail mail_;
        private readonly Settings settings_;
        /// <summary>
        /// Null for saves older than version 4 and until a sync response carries a mail profile;
        /// MailHeaderLimit and MailBodyLimit fall back to defaults then.
        /// </summary>
        private MailProfile mailProfile_;

        /// <summary>
        /// Can be null when built through the server-data constructor with no cars, so callers of
        /// the car-dependent members need a profile that has cars.
        /// </summary>
        public PlayerCars PlayerCars { get; set; }

        /// <summary>
        /// Built from profile_.UnlockedContent and must be rebuilt whenever that collection may
        /// have been replaced, as Update does.
        /// </summary>
        public Locks Locks;

        /// <summary>
        /// Creates a new profile.
        /// </summary>
        /// <param name="settings">Settings.</param>
        public Profile(Settings settings)
        {
			settings_ = settings;
            // Starts as an empty array so a fresh profile carries a non-null hash into
            // GetBinaryData.
            PasswordHash = new byte[0];

            // Id keeps its default 0 until something internal assigns it.
            profile_ = new Profile2();
            Locks = new Locks(profile_.UnlockedContent, settings);
            PlayerCars = new PlayerCars(settings.Cars);
            mail_ = new PlayerMail();
        }

		/// <summary>
		/// Reads a save written by GetBinaryData; the leading version byte decides which optional
		/// sections follow, so any save from version 0 to 8 can be loaded.
		/// </summary>
		public Profile(Settings settings, BinaryReader reader)
		{
			settings_ = settings;
			// Example: a version 1 save holds id, hash, profile, cars and mail, then ends; every
			// later block below is skipped and keeps its default.
			int version = reader.ReadByte();
			Id = reader.ReadInt64();
			PasswordHash = reader.ReadBinary();

			// Profile
			profile_ = reader.ReadThrift<Profile2>();

			Locks = new Locks(profile_.UnlockedContent, settings);

			// Cars
			PlayerCars = new PlayerCars(settings.Cars, reader);

			// Mail
			mail_ = (version >= 1) ? new PlayerMail(reader) : new PlayerMail();

			// Best Game Data
		    if (version >= 2 && version < 5)
		    {
                // Read only to move the stream past an int kept by versions 2 to 4; the value is
                // discarded.
                int Obsolete_v2_no_longer_used_BestGameDataId = reader.ReadInt32();
		    }

		    if (version >= 3 && version < 5)
		    {
                // Versions 3 and 4 also stored a list of BestGameData; it is read and dropped only
                // to advance the stream.
                var Obsolete_v3_no_longer_used = Serialization.ReadList<BestGameData>(reader);
		    }

            // Before version 4 no mail profile was stored, so it stays null.
            mailProfile_ = version >= 4 ? reader.ReadThrift<MailProfile>() : null;

		    if (version >= 6)
		    {
		        tuningTestRaces_.Clear();
		        // GetBinaryData writes the pair count first, then for each pair the car id
		        // followed by the four race lists.
		        int raceCount = reader.ReadInt32();
		        for (int i = 0; i < raceCount; i++)
		        {
		            long carId = reader.ReadInt64();
                    CarTuningTestRaces carTuningTestRaces = new CarTuningTestRaces(reader);
                    // Dictionary.Add throws on a repeated car id; saved data comes from a
                    // dictionary, so its keys are distinct.
                    tuningTestRaces_.Add(carId, carTuningTestRaces);
		        }
		    }

		    if (version >= 7)
		    {
		        // Saves older than version 7 leave both markers at 0.
		        AchievementLevelLastShown = reader.ReadInt32();
                AchievementPointsLastShown = reader.ReadInt32();
		    }

		    if (version >= 8)
			{
			    pendingGooglePurchases_ = reader.ReadThriftList<GooglePurchase>();
                pendingStoreKitTransactions_ = reader.ReadThriftList<StoreKitTransaction>();
			}
        }

        /// <summary>
        /// Create a profile with stats that server sent.
        /// Useful for clan members list.
        /// </summary>
        /// <param name="profile">profile</param>
        /// <param name="settings">Settings.</param>
        /// <param name="playerCars">Player cars - leave null if you don't want them.</param>
        /// <param name="mails">Mails. Null if there no mails.</param>
        public Profile(Profile2 profile, PlayerCars playerCars, Settings settings, PlayerMail mails = null)
        {
            // The caller's model is kept by reference, not copied, so later changes through this
            // object change that instance too; Id stays 0 and PasswordHash stays null here.
            profile_ = profile;
            PlayerCars = playerCars;
			settings_ = settings;
			
			Locks = new Locks(profile_.UnlockedContent, settings);
            // A null mailbox becomes an empty one so Mail is not null.
            this.mail_ = mails ?? new PlayerMail();
        }
        
        /// <summary>
        /// Always writes the newest layout, version 8; each block must stay in the same order the
        /// reading constructor expects.
        /// </summary>
        public void GetBinaryData(BinaryWriter writer)
        {
            writer.Write((byte)8); // Version
            writer.Write(this.Id);
            writer.WriteBinary(PasswordHash);

            // Save profile
            writer.WriteThrift(this.profile_);

            // Save cars
            this.PlayerCars.GetBinaryData(writer);
            
            // Mails
            mail_.GetBinaryData(writer);

            // Profile Messages
            writer.WriteThrift(mailProfile_);

		    // The count goes first so the reader knows how many car id and race-list pairs follow.
		    writer.Write(tuningTestRaces_.Count);
		    foreach (KeyValuePair<long, CarTuningTestRaces> keyValuePair in tuningTestRaces_)
		    {
		        writer.Write(keyValuePair.Key);
		        keyValuePair.Value.GetBinaryData(writer);
		    }
		    writer.Write(AchievementLevelLastShown);
		    writer.Write(AchievementPointsLastShown);
		    writer.WriteThriftCollection(pendingGooglePurchases_);
		    writer.WriteThriftCollection(pendingStoreKitTransactions_);
        }

        /// <summary>
        /// Identity is the Id alone: two profiles with equal Id are equal whatever their other
        /// fields, and profiles made from server data without an Id all share 0.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var profile = obj as Profile;
            if (profile == null)
                return false;
            return profile.Id == Id;
        }

        /// <summary>
        /// Hashes the same Id that Equals compares, keeping equal profiles in the same hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        /// <summary>
        /// Updates the profile.
        /// </summary>
        /// <param name="response">Response.</param>
        public void Update(SyncResponse response)
        {
            // Taken before PlayerCars.Update, since that update changes the count; an empty garage
            // is treated as the first sync.
            var firstTime = PlayerCars.Count == 0;
            if (response.__isset.profile)
            {
                // The profile is applied before the cars so that LastUsedPlayerCarId below already
                // holds the server value.
                Update(response.Profile, firstTime);
            }

            if (response.__isset.playerCars)
            {
                PlayerCars.Update(response.PlayerCars);
                // The current car is restored from the server only on the first sync, so a car
                // chosen later in the session is not overwritten.
                if (firstTime && profile_.__isset.lastUsedPlayerCarId)
                {
                    PlayerCars.CurrentCar = PlayerCars[profile_.LastUsedPlayerCarId];
                }
            }

            if (response.__isset.mailProfile)
            {
                this.mailProfile_ = response.MailProfile;
            }
        }

        /// <summary>
        /// Applies a server profile: copies fields into the wrapped model, rebuilds Locks, merges
        /// achievements, queues new completions for display and starts social reporting.
        /// </summary>
        public void Update(Profile2 profile, bool firstTime = false)
        {
            // System.Diagnostics.Debug.Assert only runs in builds that define DEBUG.
            Debug.Assert(profile.__isset.version, "'version' field is missing in Profile");
            
            // Captured before the copy, because after it profile_.Achievements may already hold
            // the incoming set and the old one is needed for the merge and the diff.
            var oldProfileAchievements = profile_.Achievements;
            profile.CopyTo(profile_);
            
            // The copy may have put a different UnlockedContent collection in place, so Locks is
            // rebuilt from it, reusing the settings the old Locks held.
            Locks = new Locks(profile_.UnlockedContent, Locks.settings);

            //we need to make sure of that the profile achievement list and its 
            //properties are not overwritten by transmitted profile object
            profile_.Achievements = MergeAchievements(oldProfileAchievements, profile.Achievements);

            //We now want to generate a list of achievements that have actual changes 
            //either new or change of progress so that not all of them will be reported as completed 
            //to social network
            var completedAchievementsList = GetNewCompletedAchievements(oldProfileAchievements, 
                profile.Achievements, firstTime);
            // Appends to an existing display queue, or installs the list as the queue when none
            // exists.
            if (completedAchievementsList.Count > 0 )
            {
                if (AchievementMessageController.AchievementsOrder != null)
                {
                    AchievementMessageController.AchievementsOrder.AddRange(completedAchievementsList);
                }
                else
                {
                    AchievementMessageController.AchievementsOrder = completedAchievementsList;
                }
            }

            // Rebuilt on each update from every completed achievement in the merged set, not only
            // the new ones.
            _completedAchievementsList.Clear();
            if (profile_ != null && profile_.__isset.achievements 
                && profile_.Achievements != null && profile_.Achievements.Count > 0)
            {
                foreach (var achievement in profile_.Achievements)
                {
                    if (achievement.IsCompleted())
                    {
                        _completedAchievementsList.Add(achievement);
                    }
                }
            }

            // Starts the one-at-a-time reporting chain; returns at once if a report is already in
            // flight.
            ReportAchievementsToSocial();
        }
        
        #region Profile fields

        public int Version {
            get {
                return profile_.Version;
            }
            set {
                profile_.Version = value;
            }
        }

        /// <summary>
        /// Flexible ID.
        /// </summary>
        /// <value>The identifier.</value>
        public long Id { get; internal set; }

        /// <summary>
        /// Hashed password.
        /// </summary>
        /// <value>The password hash.</value>
        public byte[] PasswordHash { get; internal set; }

        public virtual string Username {
            get {
                return profile_.Username;
            }
            set {
                profile_.Username = value;
            }
        }

        public bool IsUsernameSet
        {
		    // The pattern has no anchors, so any name containing "Player" followed by a digit
		    // counts as unset: "Player42" and "MyPlayer7x" give false, "Racer" gives true.
		    get { return !Regex.Match(Username, "Player[0-9]+").Success; } 
		}

        public string FacebookId {
            get {
                return profile_.FacebookId;
            }
            set {
                profile_.FacebookId = value;
            }
        }

        public int Funds {
            // Negative stored values read as 0 while the setter stores any value as given; for
            // example, a stored -5 reads as 0.
            get { return profile_.Funds>0 ? profile_.Funds : 0; }
            set {
                profile_.Funds = value;
            }
        }

        public int PremiumFunds {
            // Clamped the same way as Funds: a negative stored value reads as 0.
            get { return profile_.PremiumFunds>0 ? profile_.PremiumFunds : 0; }
            set {
                profile_.PremiumFunds = value;
            }
        }
        
        public int CareerStage {
            get {
                return profile_.CareerStage;
            }
            set {
                profile_.CareerStage = value;
            }
        }

        public int CareerProgress {
            get { return profile_.CareerProgress; }
        }

		public int Clan {
			get { 
				return profile_.Clan; 
			}
			set { 
				profile_.Clan = value; 
			}
		}
		
	    public bool IsClanMember {
	    	get {
	    		// Membership depends only on whether the server set the clan field, not on its
	    		// value.
	    		return profile_.__isset.clan;
	    	}
	    }

		public int ClanPoints {
			get { 
				return profile_.ClanPoints; 
			}
			set { 
				profile_.ClanPoints = value;
			}
		}

		public int ClanRank {
			get { 
				return profile_.ClanRank; 
			}
			set { 
				profile_.ClanRank = value; 
			}
		}

	    public bool PasswordSet {
	    	get {
	    		return profile_.PasswordSet;
	    	}
            
	    	set {
	    		profile_.PasswordSet = value;
	    	}
		}

	    public bool HaveConfirmedEmail {
	    	get {
	    		// True only when an email field is present and flagged confirmed; EmailConfirmed
	    		// alone ignores whether an email is set.
	    		return profile_.__isset.email && profile_.EmailConfirmed;
	    	}
		}

        public string Email {
            get {
                return profile_.Email;
            }
        }
        
        public bool EmailConfirmed {
            get {
                return profile_.EmailConfirmed;
            }
        }

        public bool Subscribed {
            get {
                return profile_.SubscribedToMarketingBullshit;
            }
        }
        #endregion

        #region Mails

        public  int MailProfileId {
            get {
                return profile_.MailProfileId;
            }
        }

        #endregion

		#region Manager

        public int ManagerRacesCount {
            get {
                return profile_.ManagerRacesCount;
            }
        }

		#endregion
        
        #region Purchases

        /// <summary>
        /// Returns the live list, so callers that add or remove purchases change what the next
        /// GetBinaryData saves.
        /// </summary>
        public List<GooglePurchase> PendingGooglePurchases
        {
            get
            {
                return pendingGooglePurchases_;
            }
        }

        public List<StoreKitTransaction> PendingStoreKitTransactions
        {
            get
            {
                return pendingStoreKitTransactions_;
            }
        }

        #endregion

        #region Achievements

        public Thrift.Collections.THashSet<Achievement> Achievements
	    {
	        get
	        {
	            // Get and set go straight to the model's set; the setter does not merge like
	            // Update does.
	            return profile_.Achievements;
	        }
	        set
	        {
	            profile_.Achievements = value;
	        }
	    }

	    public int AchievementLevel
	    {
	        get
	        {
	            // Reads 0 when the model lacks the field, so an empty profile shows level 0.
	            return profile_ != null && profile_.__isset.achievementLevel ? profile_.AchievementLevel : 0;
	        }
	    }

	    public int AchievementPoints
	    {
	        get
	        {
	            return profile_ != null && profile_.__isset.achievementPoints ? profile_.AchievementPoints : 0;
	        }
	    }

        /// <summary>
        /// Local record of last achievement level when the player has been notified of level up.
        /// </summary>
        public int AchievementLevelLastShown { get; set; }

        /// <summary>
        /// Local record of last achievement points when the player has been notified of level up.
        /// </summary>
        public int AchievementPointsLastShown { get; set; }

        /// <summary>
        /// Merges two achievement sets, with entries from modified winning over matching entries in
        /// current. If modified is null, current is returned. If current is null, modified is
        /// returned. Otherwise the result is modified plus those current entries that
        /// AchievementComparer finds no match for. Example: current {A at 50%, B}, modified {A at
        /// 100%} gives {A at 100%, B}.
        /// </summary>
        public static Thrift.Collections.THashSet<Achievement> MergeAchievements(
            Thrift.Collections.THashSet<Achievement> current, Thrift.Collections.THashSet<Achievement> modified)
        {
            if (modified == null)
            {
                return current;
            }
            if (current == null)
            {
                return modified;
            }
            var resultList = modified.ToList();
            resultList.AddRange(current.Except(modified, new AchievementComparer()));
            return new Thrift.Collections.THashSet<Achievement>(resultList);
        }

        /// <summary>
        /// Returns achievements in modified that count as newly completed, minus those already
        /// completed in current. Example: on a first sync with noNewCheck true and current null,
        /// every completed entry in modified is returned; later, A completed in both sets is
        /// removed by the Except step.
        /// </summary>
        public static List<Achievement> GetNewCompletedAchievements(
            THashSet<Achievement> current,
            THashSet<Achievement> modified,
            bool noNewCheck)
        {
            if (modified == null)
            {
                return new List<Achievement>();
            }
            //currently incompleted or completed and is not in "current" we mark it as completed
            var completed = modified.Where(a => noNewCheck && a.IsCompleted() || a.IsNewAndCompleted()).ToList();
            if (current != null)
            {
                completed = completed.Except(current.Where(a => a.IsCompleted()), new AchievementComparer()).ToList();
            }

            return completed;
        }
        
        /// <summary>
        /// Queue for social reporting; the head entry is the one currently being sent.
        /// </summary>
        private List<Achievement> _completedAchievementsList = new List<Achievement>();
        /// <summary>
        /// Set while an unlock request is outstanding so only one is sent at a time.
        /// </summary>
        private bool _reporting = false;

        /// <summary>
        /// Sends the head of the queue, and the callback removes it, clears the flag and calls this
        /// method again, walking the queue one entry per callback.
        /// </summary>
        private void ReportAchievementsToSocial()
        {
            if (_reporting)
            {
                return;
            }
            if (_completedAchievementsList.Count > 0)
            {
                _reporting = true;
                var achievement = _completedAchievementsList[0];
                socialHelper.UnlockAchievement(achievement, success =>
                {
                    // The head is removed whatever success reports, so a failed unlock is not
                    // retried by this loop.
                    _completedAchievementsList.RemoveAt(0);
                    _reporting = false;
                    ReportAchievementsToSocial();
                });
            }
        }

        #endregion

        #region Inventory

        public int InventorySlotsTotal
        {
            get
            {
				// Base slots from config plus purchased ones; for example, 20 configured and 5
				// bought give 25.
				return profile_.InventoryPurchasedSlots + settings_.Config.InventorySlots;
            }
        }

        public int InventorySlotsInUse
        {
            get
            {
                // we don't account consumables here
                int result = 0;
                // Items whose consumable field is set are skipped, so only non-consumable items
                // use slots.
                if (profile_.InventoryItems != null)
                {
                    foreach(var item in profile_.InventoryItems)
                    {
                        if (item.__isset.consumable)
                        {
                            continue;
                        }
                        result++;
                    }
                }
                return result;
            }
        }

        public int InventorySlotsAvailable
        {
            get
            {
                // Not clamped, so it goes negative whenever the items in use exceed the total.
                return InventorySlotsTotal - InventorySlotsInUse;
            }
        }

        public List<InventoryItem> InventoryItems
        {
            // When the model has no list, a new empty one is returned but not stored, so adding to
            // it does not change the profile.
            get { return profile_.InventoryItems ?? new List<InventoryItem>(); }
            set
            {
                profile_.InventoryItems = value;
            }
        }

        public List<Consumable> GetConsumables()
        {
            var result = new List<Consumable>();
            if (profile_.InventoryItems != null)
            {
                foreach (var item in profile_.InventoryItems)
                {
                    // Consumable entries with amount 0 or below are left out.
                    if (item.__isset.consumable && item.Amount > 0)
                    {
                        result.Add(item.Consumable);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the amount on the first inventory item whose Consumable matches, or 0 when the
        /// list is null or has no match.
        /// </summary>
        public int GetConsumable(Consumable consumable)
        {
            if (profile_.InventoryItems != null)
            {
                foreach (var item in profile_.InventoryItems)
                {
                    if (item.Consumable == consumable)
                    {
                        return item.Amount;
                    }
                }
            }
            return 0;
        }

        public List<InventoryItem> PendingInventoryItems
        {
            get { return profile_.PendingInventoryItems; }
        }
        #endregion Inventory

        #region Race Manager
        public CarTuningTestRaces GetTuningTestRaces()
        {
            // Needs PlayerCars with a non-null CurrentCar, since the current car's id selects the
            // history.
            return GetTuningTestRaces(PlayerCars.CurrentCar.Id);
        }

        public CarTuningTestRaces GetTuningTestRaces(long carID)
        {
            if (tuningTestRaces_ == null)
            {
                tuningTestRaces_ = new Dictionary<long, CarTuningTestRaces>();
            }

            // Unknown cars get the shared CarTuningTestRaces.Empty instance, so callers must not
            // add races to the result; that would change it for every car without history.
            if (tuningTestRaces_.ContainsKey(carID))
            {
                return tuningTestRaces_[carID];
            }
            return CarTuningTestRaces.Empty;
        }

        public void SetTuningTestRace(Distance distance, TuningTestRaceData tuningTestRaceData)
        {
            SetTuningTestRace(PlayerCars.CurrentCar.Id, distance, tuningTestRaceData);
        }

        public void SetTuningTestRace(long carID, Distance distance, TuningTestRaceData tuningTestRaceData)
        {
            if (tuningTestRaces_ == null)
            {
                tuningTestRaces_ = new Dictionary<long, CarTuningTestRaces>();
            }

            // A car's first test race creates its own empty history, so the shared Empty instance
            // is never changed here.
            if (!tuningTestRaces_.ContainsKey(carID))
            {
                tuningTestRaces_.Add(carID, new CarTuningTestRaces(
                    new List<TuningTestRaceData>(),
                    new List<TuningTestRaceData>(), 
                    new List<TuningTestRaceData>(), 
                    new List<TuningTestRaceData>()));
            }
            tuningTestRaces_[carID].AddRaceData(distance, tuningTestRaceData);
        }
        #endregion

        #region Crew
        /// <summary>
        /// Straight from the model and may be null; GetCrewMember checks for that.
        /// </summary>
        public Dictionary<CrewSpeciality, CrewMember> Crew
        {
            get
            {
                return profile_.Crew;
            }
        }

        public CrewMember GetCrewMember(CrewSpeciality speciality)
        {
            if (Crew != null && Crew.ContainsKey(speciality))
            {
                return Crew[speciality];
            }

            // Null when there is no crew or no member for that speciality.
            return null;
        }
        #endregion 

        #region Mail
        public PlayerMail Mail
        {
            get
            {
                return mail_;
            }
        }
        public MailProfile MailProfile
        {
            get
            {
                return mailProfile_;
            }
        }

        public int MailHeaderLimit
        {
            get
            {
                if (MailProfile != null)
                {
                    return MailProfile.HeaderSize;
                }

                // Fallback header limit when no mail profile has been synced.
                return 256;
            }
        }

        public int MailBodyLimit
        {
            get
            {
                if (MailProfile != null)
                {
                    return MailProfile.BodySize;
                }

                // Fallback body limit when no mail profile has been synced.
                return 2048;
            }
        }
        #endregion

        #region Fabulous

        /// <summary>
        /// Get the maximum driver license.
        /// Fastest unlocked car with Tier.RACE.
        /// If none with TIER RACE - Fastest unlocked car with Tier.STREET.
        /// If no car class is unlocked - return null.
        /// </summary>
        /// <value>Maximum of the driver license.</value>
        public CarClassTierKey GetMaxDriverLicense()
        {
            // Checks RACE-tier class unlocks from exotic down to compact sports, then STREET-tier
            // unlocks from modern muscle down; the first unlocked one decides the class and tier.
            CarClassTierKey licence = new CarClassTierKey();

            if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_EXOTIC))
            {
                licence.CarClass = CarClass.EXOTIC;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_SUPERCAR))
            {
                licence.CarClass = CarClass.SUPERCAR;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_MODERN_MUSCLE))
            {
                licence.CarClass = CarClass.MODERN_MUSCLE;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_LUXURY_SPORTS))
            {
                licence.CarClass = CarClass.LUXURY_SPORTS;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_MODERN_SPORTS))
            {
                licence.CarClass = CarClass.MODERN_SPORTS;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_CLASSIC_MUSCLE))
            {
                licence.CarClass = CarClass.CLASSIC_MUSCLE;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_STREET_RACER))
            {
                licence.CarClass = CarClass.STREET_RACER;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_R_COMPACT_SPORTS))
            {
                licence.CarClass = CarClass.COMPACT_SPORTS;
                licence.Tier = Tier.RACE;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_MODERN_MUSCLE))
            {
                licence.CarClass = CarClass.MODERN_MUSCLE;
                licence.Tier = Tier.STREET;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_LUXURY_SPORTS))
            {
                licence.CarClass = CarClass.LUXURY_SPORTS;
                licence.Tier = Tier.STREET;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_MODERN_SPORTS))
            {
                licence.CarClass = CarClass.MODERN_SPORTS;
                licence.Tier = Tier.STREET;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_CLASSIC_MUSCLE))
            {
                licence.CarClass = CarClass.CLASSIC_MUSCLE;
                licence.Tier = Tier.STREET;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_STREET_RACER))
            {
                licence.CarClass = CarClass.STREET_RACER;
                licence.Tier = Tier.STREET;
            }
            else if (Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_COMPACT_SPORTS))
            {
                licence.CarClass = CarClass.COMPACT_SPORTS;
                licence.Tier = Tier.STREET;
            }
            else
            {
                // No class unlocked at either tier gives null rather than an empty key.
                return null;
            }
            
            return licence;
        }

        public List<int> CarsUnlockedForPurchase
        {
            get
            {
                if (profile_.__isset.unlockedCars)
                {
                    // Each call returns a new copy, so changing it does not touch the model; an
                    // unset field gives an empty list.
                    return profile_.UnlockedCars.ToList();
                }
                return new List<int>();
            }
        }

        public List<int> CustomizationAssetsUnlockedForPurchase
        {
            get
            {
                if (profile_.__isset.unlockedCustomizationAssets)
                {
                    return profile_.UnlockedCustomizationAssets.ToList();
                }

                return new List<int>();
            }
        }

        #endregion
    }

    /// <summary>
    /// Only read, when loading versions 3 and 4, to skip their data; its layout is the distance as
    /// an int, the car id, then a Thrift game.
    /// </summary>
    class BestGameData : IBinarySerializable
    {
        public readonly Distance Distance;
        public readonly int CarId;
        public readonly OpponentGame OpponentGame;

        public BestGameData(Distance distance, int carId, OpponentGame game)
        {
            this.Distance = distance;
            this.CarId = carId;
            this.OpponentGame = game;
        }

        public BestGameData(BinaryReader reader)
        {
            Distance = (Distance)reader.ReadInt32();
            CarId = reader.ReadInt32();
            OpponentGame = reader.ReadThrift<OpponentGame>();
        }

        public void GetBinaryData(BinaryWriter writer)
        {
            writer.Write((int)Distance);
            writer.Write(CarId);
            writer.WriteThrift(OpponentGame);
        }
    }

    /// <summary>
    /// Test race history for one car: one list per distance, newest first, each capped at ten
    /// entries by AddRaceData.
    /// </summary>
    public class CarTuningTestRaces : IBinarySerializable
    {
        public readonly List<TuningTestRaceData> racesDistance1 = new List<TuningTestRaceData>();
        public readonly List<TuningTestRaceData> racesDistance12 = new List<TuningTestRaceData>();
        public readonly List<TuningTestRaceData> racesDistance14 = new List<TuningTestRaceData>();
        public readonly List<TuningTestRaceData> racesDistance18 = new List<TuningTestRaceData>();

        public CarTuningTestRaces(List<TuningTestRaceData> racesDistance1_,
                                  List<TuningTestRaceData> racesDistance12_,
                                  List<TuningTestRaceData> racesDistance14_,
                                  List<TuningTestRaceData> racesDistance18_
            )
        {
            // The given lists are kept by reference, replacing the initializer lists.
            racesDistance1 = racesDistance1_;
            racesDistance12 = racesDistance12_;
            racesDistance14 = racesDistance14_;
            racesDistance18 = racesDistance18_;
        }

        public CarTuningTestRaces(BinaryReader reader)
        {
            // The four lists are read in the same distance order GetBinaryData writes them.
            racesDistance1 = Serialization.ReadList<TuningTestRaceData>(reader);
            racesDistance12 = Serialization.ReadList<TuningTestRaceData>(reader);
            racesDistance14 = Serialization.ReadList<TuningTestRaceData>(reader);
            racesDistance18 = Serialization.ReadList<TuningTestRaceData>(reader);
        }

        /// <summary>
        /// Shared by all callers that ask for a car with no history; adding to it would change it
        /// everywhere.
        /// </summary>
        public static readonly CarTuningTestRaces Empty = new CarTuningTestRaces(
                    new List<TuningTestRaceData>(),
                    new List<TuningTestRaceData>(),
                    new List<TuningTestRaceData>(),
                    new List<TuningTestRaceData>());

        public void GetBinaryData(BinaryWriter writer)
        {
            writer.WriteCollection(racesDistance1);
            writer.WriteCollection(racesDistance12);
            writer.WriteCollection(racesDistance14);
            writer.WriteCollection(racesDistance18);
        }

        /// <summary>
        /// Inserts at the front and trims from the end, keeping the ten newest; for example, an
        /// eleventh race pushes out the oldest. An unmatched distance adds nothing.
        /// </summary>
        public void AddRaceData(Distance distance, TuningTestRaceData tuningTestRaceData)
        {
            if (distance == Distance.DISTANCE_1)
            {
                racesDistance1.Insert(0, tuningTestRaceData);
                while (racesDistance1.Count > 10)
                {
                    racesDistance1.RemoveAt(racesDistance1.Count - 1);
                }
            }
            else if (distance == Distance.DISTANCE_1_2)
            {
                racesDistance12.Insert(0, tuningTestRaceData);
                while (racesDistance12.Count > 10)
                {
                    racesDistance12.RemoveAt(racesDistance12.Count - 1);
                }
            }
            else if (distance == Distance.DISTANCE_1_4)
            {
                racesDistance14.Insert(0, tuningTestRaceData);
                while (racesDistance14.Count > 10)
                {
                    racesDistance14.RemoveAt(racesDistance14.Count - 1);
                }
            }
            else if (distance == Distance.DISTANCE_1_8)
            {
                racesDistance18.Insert(0, tuningTestRaceData);
                while (racesDistance18.Count > 10)
                {
                    racesDistance18.RemoveAt(racesDistance18.Count - 1);
                }
            }
        }

        /// <summary>
        /// Returns the entry with the lowest GetTime for the distance; the strict comparison keeps
        /// the earlier, newer entry on a tie. Returns null for an empty list or an unmatched
        /// distance.
        /// </summary>
        public TuningTestRaceData GetBest(Distance distance)
        {
            TuningTestRaceData result = null;

            if (distance == Distance.DISTANCE_1)
            {
                foreach (TuningTestRaceData testRaceData in racesDistance1)
                {
                    if (result == null || result.GetTime(Distance.DISTANCE_1) > testRaceData.GetTime(Distance.DISTANCE_1))
                    {
                        result = testRaceData;
                    }
                }
            }
            else if (distance == Distance.DISTANCE_1_2)
            {
                foreach (TuningTestRaceData testRaceData in racesDistance12)
                {
                    if (result == null || result.GetTime(Distance.DISTANCE_1_2) > testRaceData.GetTime(Distance.DISTANCE_1_2))
                    {
                        result = testRaceData;
                    }
                }
            }
            else if (distance == Distance.DISTANCE_1_4)
            {
                foreach (TuningTestRaceData testRaceData in racesDistance14)
                {
                    if (result == null || result.GetTime(Distance.DISTANCE_1_4) > testRaceData.GetTime(Distance.DISTANCE_1_4))
                    {
                        result = testRaceData;
                    }
                }
            }
            else if (distance == Distance.DISTANCE_1_8)
            {
                foreach (TuningTestRaceData testRaceData in racesDistance18)
                {
                    if (result == null || result.GetTime(Distance.DISTANCE_1_8) > testRaceData.GetTime(Distance.DISTANCE_1_8))
                    {
                        result = testRaceData;
                    }
                }
            }
            return result;
        }
    }
}
