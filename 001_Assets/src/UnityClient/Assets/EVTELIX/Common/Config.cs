/*
 * Wraps the server's Thrift configuration and serves its settings to the client, deriving some
 * views lazily. The car attribute bounds and the two maps from unlocked id to achievement level
 * are built on first read and cached in fields. Update swaps in a new Thrift config and clears
 * every cache, so each is rebuilt from the new data. The binary form is a padding byte followed by
 * the Thrift body; one constructor reads it and GetBinaryData writes it, in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVTELIX.Util;

namespace EVTELIX
{
    public sealed class Config : IBinarySerializable
    {
        private Network.Thrift.Model.Config config_;
        /// <summary>
        /// Caches derived from config_. Null means not yet built, and Update resets all four to
        /// null.
        /// </summary>
        private Dictionary<int, int> carsUnlocksByAchievementLevels_;
        private Dictionary<int, int> customizationAssetsUnlocksByAchievementLevels_;
        private CarAttributes min_;
        private CarAttributes max_;

        /// <summary>
        /// Starts from an empty Thrift config with Version explicitly set to 0.
        /// </summary>
        public Config()
        {
            config_ = new Network.Thrift.Model.Config();
            config_.Version = 0;
        }

        public Config(BinaryReader reader)
        {
            reader.ReadByte(); // padding
            config_ = Serialization.ReadThrift<Network.Thrift.Model.Config>(reader);
        }

        public void GetBinaryData(BinaryWriter writer)
        {
            writer.Write((byte)0); // padding
            Serialization.WriteThrift(writer, config_);
        }
        
        public void Update(Network.Thrift.Model.Config config)
        {
            // Checked before the swap. The new object is stored by reference, and the caches are
            // dropped so no derived value from the old config survives.
            Debug.Assert(config.__isset.version, "'version' field is missing in Config");

            config_ = config;
            min_ = null;
            max_ = null;
            carsUnlocksByAchievementLevels_ = null;
            customizationAssetsUnlocksByAchievementLevels_ = null;
        }

        public CarAttributes CarAttributesMin
        {
            get
            {
                if (min_ == null)
                {
                    min_ = new CarAttributes(config_.CarAttributesMin);
                }

                return min_;
            }

            // Writes both the cache and the Thrift object, passing the current Thrift value to
            // ToThrift, so the serialized config matches what the getter returns.
            internal set
            {
                min_ = value;
                config_.CarAttributesMin = value.ToThrift(config_.CarAttributesMin);
            }
        }

        public CarAttributes CarAttributesMax
        {
            get
            {
                if (max_ == null)
                {
                    max_ = new CarAttributes(config_.CarAttributesMax);
                }

                return max_;
            }

            // Same double write as the minimum setter, applied to the maximum.
            internal set
            {
                max_ = value;
                config_.CarAttributesMax = value.ToThrift(config_.CarAttributesMax);
            }
        }

        public int InventorySlots
        {
            get { return config_.InventorySlots; }
            set { config_.InventorySlots = value; }
        }

        public int Version
        {
            get { return config_.Version; }
            set { config_.Version = value; }
        }

        public int SessionMaxLifeTimeInSeconds
        {
            get { return config_.SessionMaxLifeTimeInSeconds; }
        }

        public int SessionExpirationTimeInSeconds
        {
            get { return config_.SessionExpirationTimeInSeconds; }
        }

        public List<Network.Thrift.Model.BreakageInfo> Breakage
        {
            get { return config_.Breakage; }
        }

        public List<Network.Thrift.Model.ClanRank> ClanRanks
        {
            get { return config_.ClanRanks; }
            set { config_.ClanRanks = value; }
        }

        public List<Network.Thrift.Model.RaceTrack> RaceTracks
        {
            get { return config_.RaceTracks; }
            set { config_.RaceTracks = value; }
        }

        public List<Network.Thrift.Model.AchievementLevel> AchievementLevels
        {
            get
            {
                // When the list is unset, a new empty list is returned on each call, so anything
                // added to it is not kept in the config.
                return config_.__isset.achievementLevels ?
                    config_.AchievementLevels : new List<Network.Thrift.Model.AchievementLevel>();
            }
        }

        /// <summary>
        /// Linear scan that returns the first entry whose Level matches. It returns null when
        /// nothing matches or the list is unset.
        /// </summary>
        public Network.Thrift.Model.AchievementLevel GetAchievementLevel(int level)
        {
            if (config_.__isset.achievementLevels)
            {
                foreach (var achievementLevel in config_.AchievementLevels)
                {
                    if (achievementLevel.Level == level)
                        return achievementLevel;
                }
            }

            return null;
        }

        public Network.Thrift.Model.AchievementLevel GetLastAchievementLevel()
        {
            Network.Thrift.Model.AchievementLevel lastAchievementLevel = null;

            if (config_.__isset.achievementLevels)
            {
                foreach (var achievementLevel in config_.AchievementLevels)
                {
                    // The strict comparison keeps the earliest of equal levels. With levels 1, 4
                    // and 2 the entry with 4 is returned; the result is null when the list is
                    // unset or empty.
                    if (lastAchievementLevel == null || achievementLevel.Level > lastAchievementLevel.Level)
                        lastAchievementLevel = achievementLevel;
                }
            }

            return lastAchievementLevel;
        }

        /// <summary>
        /// Maps each car id to the lowest achievement level that unlocks it, built once per config.
        /// For example, a car listed at levels 5 and 3 maps to 3. Levels without unlockCars are
        /// skipped.
        /// </summary>
        public Dictionary<int, int> CarsUnlocksByAchievementLevels
        {
            get
            {
                if (carsUnlocksByAchievementLevels_ == null)
                {
                    carsUnlocksByAchievementLevels_ = new Dictionary<int, int>();

                    foreach (var achievementLevel in AchievementLevels)
                    {
                        if (achievementLevel.__isset.unlockCars)
                        {
                            foreach (var carId in achievementLevel.UnlockCars)
                            {
                                if (!carsUnlocksByAchievementLevels_.ContainsKey(carId))
                                {
                                    carsUnlocksByAchievementLevels_.Add(carId, achievementLevel.Level);
                                }
                                else if (carsUnlocksByAchievementLevels_[carId] > achievementLevel.Level)
                                {
                                    carsUnlocksByAchievementLevels_[carId] = achievementLevel.Level;
                                }
                            }
                        }
                    }
                }

                return carsUnlocksByAchievementLevels_;
            }
        }

        /// <summary>
        /// Built the same way as the car map, but from the customization asset ids listed in each
        /// level.
        /// </summary>
        public Dictionary<int, int> CustomizationAssetsUnlocksByAchievementLevels
        {
            get
            {
                if (customizationAssetsUnlocksByAchievementLevels_ == null)
                {
                    customizationAssetsUnlocksByAchievementLevels_ = new Dictionary<int, int>();

                    foreach (var achievementLevel in AchievementLevels)
                    {
                        if (achievementLevel.__isset.unlockCustomizationAssets)
                        {
                            foreach (var customizableId in achievementLevel.UnlockCustomizationAssets)
                            {
                                if (!customizationAssetsUnlocksByAchievementLevels_.ContainsKey(customizableId))
                                {
                                    customizationAssetsUnlocksByAchievementLevels_.Add(customizableId, achievementLevel.Level);
                                }
                                else if (customizationAssetsUnlocksByAchievementLevels_[customizableId] > achievementLevel.Level)
                                {
                                    customizationAssetsUnlocksByAchievementLevels_[customizableId] = achievementLevel.Level;
                                }
                            }
                        }
                    }
                }

                return customizationAssetsUnlocksByAchievementLevels_;
            }
        }

        public Network.Thrift.Model.ResourceDownloadConfig ResourceDownload
        {
            get { return config_.ResourceDownload; }
        }

        public Network.Thrift.Model.NetworkConfig Network
        {
            get
            {
                // A missing network section is created with 30-second connect, read and write
                // timeouts and stored into config_. From then on, GetBinaryData writes it out too.
                if (config_.Network == null)
                {
                    config_.Network = new Network.Thrift.Model.NetworkConfig();
                    config_.Network.ConnectionTimeoutInSeconds = 30;
                    config_.Network.ReadTimeoutInSeconds = 30;
                    config_.Network.WriteTimeoutInSeconds = 30;
                }

                return config_.Network;
            }
        }
    }
}
