/*
 * Keeps a player's owned cars in list order, with a dictionary from car Id to list position so
 * cars can be found by Id, and a current-selection index that can be moved forward and back.
 * Server Thrift messages are merged into this state through the Update and Add overloads, and a
 * version number only ever rises as they arrive. The nested PlayerCar wraps one Thrift car and
 * resolves stock data, upgrades, tuning, challenge events and best times against the shared Cars
 * catalogue. Both classes write and read themselves through BinaryWriter and BinaryReader, and the
 * field order in each writer must match its reading constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using UnityEngine;

namespace EVTELIX {
    public class PlayerCars : IEnumerable, IBinarySerializable, IEnumerable<PlayerCars.PlayerCar> {
        /// <summary>
        /// Stock catalogue passed to every PlayerCar built here; PlayerCar reads stock data such as
        /// upgrades and customizations from it by CarId.
        /// </summary>
        private readonly Cars stockCars_;
        /// <summary>
        /// Position of the selected car in playerCars_. It is not kept in range on its own:
        /// CurrentCar clamps it when read, and RemoveCar shifts it.
        /// </summary>
        private int currentIndex_;
        private readonly List<PlayerCar> playerCars_;
        /// <summary>
        /// Maps each car Id to its index in playerCars_. Add, RemoveCar and the reading constructor
        /// all keep it in step with the list, so that playerCars_[playerCarIdIndex_[id]].Id == id
        /// for every entry.
        /// </summary>
        private readonly Dictionary<long, int> playerCarIdIndex_ = new Dictionary<long, int>();
        private long version_;

        public PlayerCars(Cars stockCars) {
            stockCars_ = stockCars;
            playerCars_ = new List<PlayerCar>();
        }

        /// <summary>
        /// Reads the layout written by GetBinaryData: a marker byte that is read and skipped, the
        /// current index, the version as an Int32, then the car list. The Id index is rebuilt from
        /// list positions, so a duplicate Id in the stream makes Dictionary.Add throw.
        /// </summary>
        public PlayerCars(Cars stockCars, BinaryReader reader) {
            stockCars_ = stockCars;
            reader.ReadByte();
            currentIndex_ = reader.ReadInt32();
            Version = reader.ReadInt32();
            playerCars_ = Serialization.ReadList<PlayerCar>(stockCars_, reader);
            int carIndex = 0;
            foreach (PlayerCar playerCar in playerCars_) {
                playerCarIdIndex_.Add(playerCar.Id, carIndex++);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        /// <summary>
        /// Monotonic: the setter keeps the larger of the stored and incoming value, so an older
        /// message can never lower it (for example 7 then 5 leaves 7).
        /// </summary>
        public long Version {
            get { return version_; }
            set {
                version_ = Math.Max(version_, value);
            }
        }

        /// <summary>
        /// Field order here must match the reading constructor: marker byte 0, current index,
        /// version narrowed to Int32, then each car through its own GetBinaryData.
        /// </summary>
        public void GetBinaryData(BinaryWriter writer) {
            writer.Write((byte)0);
            writer.Write(currentIndex_);
            writer.Write((int)Version);
            Serialization.WriteCollection(writer, playerCars_);
        }

        /// <summary>
        /// Replaces the stored Thrift data of a car that is already indexed, then raises the
        /// collection version to the car's version. An Id that is not indexed fails the dictionary
        /// lookup before any state changes.
        /// </summary>
        public void Update(EVTELIX.Network.Thrift.Model.PlayerCar playerCar) {
            Debug.Assert(playerCar.__isset.version,
                    "'version' field is missing in PlayerCar");
            Debug.Assert(playerCarIdIndex_.ContainsKey(playerCar.Id));
            PlayerCar localPlayerCar = playerCars_[playerCarIdIndex_[playerCar.Id]];
            localPlayerCar.Update(playerCar);
            Version = playerCar.Version;
        }

        /// <summary>
        /// Applies a delta message. Nothing happens unless Items is non-null or removedItems is
        /// set; in that case known Ids are updated, unknown ones are appended, then removals run,
        /// and the version is raised last.
        /// </summary>
        public void Update(EVTELIX.Network.Thrift.Model.PlayerCars playerCars) {
            if (playerCars.Items != null || playerCars.__isset.removedItems) {
                // The checks for a missing version field run only when debugging is enabled; Items
                // may be null here, so an empty list stands in for it.
                if (Debug.Enabled) {
                    Debug.Assert(playerCars.__isset.version,
                            "'version' field is missing in PlayerCars");
                    foreach (var playerCar in playerCars.Items ?? new List<EVTELIX.Network.Thrift.Model.PlayerCar>()) {
                        Debug.Assert(playerCar.__isset.version,
                                "'version' field is missing in PlayerCar");
                    }
                }
                if (playerCars.__isset.items) {
                    foreach (var playerCar in playerCars.Items) {
                        if (playerCarIdIndex_.ContainsKey(playerCar.Id))
                            Update(playerCar);
                        else
                            Add(playerCar);
                    }
                }
                // Removals run after the upserts, so an Id that appears in both lists ends up
                // removed.
                if (playerCars.__isset.removedItems) {
                    foreach (long removedCarId in playerCars.RemovedItems) {
                        RemoveCar(removedCarId);
                    }
                }
                Version = playerCars.Version;
            }
        }

        /// <summary>
        /// Returns null for an unknown Id instead of throwing.
        /// </summary>
        public PlayerCar this[long key] {
            get { return playerCarIdIndex_.ContainsKey(key) ? playerCars_[playerCarIdIndex_[key]] : null; }
        }

        public int Count {
            get { return playerCars_.Count; }
        }

        /// <summary>
        /// Reading clamps currentIndex_ into 0..Count-1 and stores the clamped value, so the getter
        /// has a side effect. With 3 cars and a stored index of 5, it returns the car at index 2
        /// and leaves 2 stored. With no cars it returns null and leaves the index untouched.
        /// </summary>
        public PlayerCar CurrentCar {
            get {
                if (Count > 0) {
                    if (currentIndex_ < 0)
                        currentIndex_ = 0;
                    if (currentIndex_ >= Count)
                        currentIndex_ = Count - 1;
                    return playerCars_[currentIndex_];
                }
                return null;
            }
            // Matches by reference, because PlayerCar defines no equality of its own. A car that
            // is not in the list leaves the selection unchanged.
            set {
                for (int i = 0; i < playerCars_.Count; ++i) {
                    if (playerCars_[i] == value) {
                        currentIndex_ = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps around: with 3 cars and the index at 0, it moves to 2. With no cars the index
        /// becomes -1, and CurrentCar then returns null.
        /// </summary>
        public PlayerCar SelectPreviousCar() {
            --currentIndex_;
            if (currentIndex_ < 0) {
                currentIndex_ = playerCars_.Count - 1;
            }
            return CurrentCar;
        }

        /// <summary>
        /// Wraps around: with 3 cars and the index at 2, it moves to 0.
        /// </summary>
        public PlayerCar SelectNextCar() {
            ++currentIndex_;
            if (currentIndex_ >= playerCars_.Count) {
                currentIndex_ = 0;
            }
            return CurrentCar;
        }

        /// <summary>
        /// Appends at the end, so the new car's index is the old Count. A null car is ignored, and
        /// a car whose Id is already present is logged and not added.
        /// </summary>
        public void Add(PlayerCar playerCar) {
            if (playerCar == null)
                return;
            if (playerCarIdIndex_.ContainsKey(playerCar.Id)) {
                Debug.Log("PlayerCar with Id={0} already exists.", playerCar.Id);
                return;
            }
            int index = playerCars_.Count;
            playerCars_.Add(playerCar);
            playerCarIdIndex_.Add(playerCar.Id, index);
        }

        /// <summary>
        /// Wraps the Thrift car with the shared catalogue, stores it through Add and raises the
        /// collection version to the car's version.
        /// </summary>
        public PlayerCar Add(EVTELIX.Network.Thrift.Model.PlayerCar playerCar) {
            Debug.Assert(playerCar.__isset.version,
                    "'version' field is missing in PlayerCar");
            Debug.Assert(!playerCarIdIndex_.ContainsKey(playerCar.Id));
            PlayerCar result = new PlayerCar(stockCars_, playerCar);
            Add(result);
            Version = playerCar.Version;
            return result;
        }

        /// <summary>
        /// Removing from the middle shifts later items down by one, so every indexed position above
        /// the removed one is decremented. With A→0, B→1, C→2, removing B leaves [A, C] and C→1.
        /// The keys are copied into a new list first because the dictionary's values are changed
        /// inside the loop.
        /// </summary>
        private void RemoveCar(long playerCarId) {
            int playerCarIndex;
            if (playerCarIdIndex_.TryGetValue(playerCarId, out playerCarIndex)) {
                playerCars_.RemoveAt(playerCarIndex);
                playerCarIdIndex_.Remove(playerCarId);
                foreach (long carId in new List<long>(playerCarIdIndex_.Keys)) {
                    if (playerCarIdIndex_[carId] > playerCarIndex)
                        playerCarIdIndex_[carId]--;
                }
                // Keeps the same car selected when an earlier car is removed. If the selected car
                // itself is removed, the selection moves to the previous car, or stays at 0 when
                // it was first. For example, with the selection at 2 and index 1 removed, the
                // selection becomes 1.
                if (currentIndex_ >= playerCarIndex) {
                    --currentIndex_;
                    if (currentIndex_ < 0) {
                        currentIndex_ = 0;
                    }
                }
            }
        }

        public IEnumerator<PlayerCar> GetEnumerator() {
            return playerCars_.GetEnumerator();
        }

        #region Nested type: PlayerCar

        public class PlayerCar : IBinarySerializable {
            private readonly Cars _stockCars;
            /// <summary>
            /// Challenge events keyed by event Id. GetBinaryData writes them and the reading
            /// constructor and the sync Update fill them.
            /// </summary>
            private readonly Dictionary<int, GameEvent> _events = new Dictionary<int, GameEvent>();
            /// <summary>
            /// Locked event types stored as the integer values of EventType.
            /// </summary>
            private readonly List<int> _lockedEvents = new List<int>();
            private EVTELIX.Network.Thrift.Model.PlayerCar _playerCar;
            private CarCustomizationData _customizationData;
            public DateTime? LastEventsSync;
            public DateTime? NextEventActivationTime;
            public int EarnedClanPoints;
            public ClanRaceStats FinalClanRaceStats;
            public ClanMemberStats FinalClanMemberStats;
            /// <summary>
            /// Best times; 0 means no time recorded yet (see the setters of Time60mphInSeconds and
            /// Time14mileInSeconds).
            /// </summary>
            private float _time60MphInSeconds;
            private float _time14MileInSeconds;

            internal PlayerCar(Cars stockCars, EVTELIX.Network.Thrift.Model.PlayerCar playerCar) {
                _stockCars = stockCars;
                _playerCar = playerCar;
            }

            /// <summary>
            /// Builds a car from an opponent's data, copying only the name, stock car id, details
            /// and customization. The Thrift Id, Version and other fields stay at their defaults.
            /// </summary>
            public PlayerCar(Cars stockCars, OpponentCar opponentCar) {
                _stockCars = stockCars;
                _playerCar = new EVTELIX.Network.Thrift.Model.PlayerCar();
                _playerCar.Name = opponentCar.Name;
                _playerCar.CarId = opponentCar.Id;
                _playerCar.Details = opponentCar.Details;
                _playerCar.Customization = opponentCar.Customization;
            }

            public PlayerCar(Cars stockCars, BinaryReader reader) {
                _stockCars = stockCars;

                // Format version byte. 0 stops after the event list; 1 adds event activation time
                // and clan data; 2 adds locked events. GetBinaryData always writes version 2.
                byte version = reader.ReadByte();
                _time60MphInSeconds = (float)reader.ReadDouble();
                _time14MileInSeconds = (float)reader.ReadDouble();
                _playerCar = Serialization.ReadThrift<EVTELIX.Network.Thrift.Model.PlayerCar>(reader);
                // Uses the private setter of the auto-property.
                ChallengeEventSyncVersion = reader.ReadInt32();
                List<GameEvent> events = Serialization.ReadList<GameEvent>(reader);
                foreach (GameEvent gameEvent in events) {
                    _events.Add(gameEvent.Id, gameEvent);
                }

                if (version > 0) {
                    int eventActivationTimestamp = reader.ReadInt32();
                    // A stored 0 means no time, matching GetBinaryData, which writes 0 for a null
                    // NextEventActivationTime.
                    NextEventActivationTime =
                            eventActivationTimestamp != 0 ? DateUtils.FromUnixTimestamp(eventActivationTimestamp) : (DateTime?)null;
                    EarnedClanPoints = reader.ReadInt32();
                    FinalClanRaceStats = Serialization.ReadThrift<ClanRaceStats>(reader);
                    FinalClanMemberStats = Serialization.ReadThrift<ClanMemberStats>(reader);
                }

                if (version >= 2) {
                    _lockedEvents.Clear();
                    ICollection<int> serializedLockedEvents = Serialization.ReadInt32Collection(reader);
                    foreach (int lockedEvent in serializedLockedEvents) {
                        _lockedEvents.Add(lockedEvent);
                    }
                }
            }

            /// <summary>
            /// Fields must stay in the order the reading constructor expects for version 2; adding
            /// a field means a new version byte and a matching branch in the constructor.
            /// </summary>
            public void GetBinaryData(BinaryWriter writer) {
                writer.Write((byte)2);
                writer.Write((double)_time60MphInSeconds);
                writer.Write((double)_time14MileInSeconds);
                Serialization.WriteThrift(writer, _playerCar);
                writer.Write(ChallengeEventSyncVersion);
                Serialization.WriteCollection(writer, _events.Values);
                writer.Write(NextEventActivationTime != null
                                     ? DateUtils.ToUnixTimestamp(NextEventActivationTime.Value)
                                     : 0);
                writer.Write(EarnedClanPoints);
                Serialization.WriteThrift(writer, FinalClanRaceStats);
                Serialization.WriteThrift(writer, FinalClanMemberStats);
                Serialization.WriteInt32Collection(writer, _lockedEvents);
            }

            /// <summary>
            /// Replaces the whole Thrift car and rebuilds the customization data at once from the
            /// new customization and the stock car's customizations; the CustomizationData getter
            /// does this lazily instead.
            /// </summary>
            public void Update(EVTELIX.Network.Thrift.Model.PlayerCar playerCar) {
                _playerCar = playerCar;
                _customizationData = new CarCustomizationData(_playerCar.Customization, StockCar.Customizations);
            }

            /// <summary>
            /// Merges race results into the Thrift car. The version is always copied, and the other
            /// fields only when their isset flag is on. Records are stored only for a real
            /// distance, so a call that keeps the default DISTANCE_0 ignores mods.Records.
            /// </summary>
            public void Update(PlayerCarModifications mods, Distance distance = Distance.DISTANCE_0) {
                Debug.Assert(mods.__isset.version,
                        "'version' must be set in PlayerCarModifications");

                _playerCar.Version = mods.Version;
                if (mods.__isset.engineBlown) {
                    _playerCar.EngineBlown = mods.EngineBlown;
                }
                if (mods.__isset.records && distance != Distance.DISTANCE_0) {
                    if (_playerCar.Records == null) {
                        _playerCar.Records = new Dictionary<Distance, PlayerCarRecords>();
                    }
                    _playerCar.Records[distance] = mods.Records;
                }
                if (mods.__isset.totalRaces) {
                    _playerCar.TotalRaces = mods.TotalRaces;
                }
                if (mods.__isset.wonRaces) {
                    _playerCar.WonRaces = mods.WonRaces;
                }
            }

            /// <summary>
            /// Merges a challenge-event sync in a fixed order: updated events, the full event list,
            /// replaced events, the reset time, removed events, locked types, then clan data. A
            /// null argument is a no-op.
            /// </summary>
            public void Update(ChallengeEventSyncDetails syncDetails) {
                if (syncDetails == null)
                    return;
                Debug.Assert(syncDetails.__isset.version,
                        "'version' must be set in ChallengeEventSyncDetails");
                ChallengeEventSyncVersion = syncDetails.Version;

                // Upsert: known events are updated in place and unknown ones are created
                // afterwards from the collected list.
                if (syncDetails.__isset.updatedEvents) {
                    List<Event> newEvents = new List<Event>();
                    foreach (Event @event in syncDetails.UpdatedEvents) {
                        if (_events.ContainsKey(@event.Id)) {
                            GameEvent gameEvent = _events[@event.Id];
                            Debug.Assert(gameEvent.Id == @event.Id);
                            gameEvent.Update(@event);
                        } else {
                            newEvents.Add(@event);
                        }
                    }
                    foreach (Event @event in newEvents) {
                        _events.Add(@event.Id, new GameEvent(@event));
                    }
                }
                // Treats AllEvents as the complete set. Existing GameEvent objects are updated and
                // kept, new ones are created, and any event missing from AllEvents is dropped when
                // the dictionary is cleared.
                if (syncDetails.__isset.allEvents) {
                    List<GameEvent> eventsToKeep = new List<GameEvent>();
                    List<Event> newEvents = new List<Event>();
                    foreach (Event @event in syncDetails.AllEvents) {
                        if (_events.ContainsKey(@event.Id)) {
                            GameEvent gameEvent = _events[@event.Id];
                            Debug.Assert(gameEvent.Id == @event.Id);
                            gameEvent.Update(@event);
                            eventsToKeep.Add(gameEvent);
                        } else {
                            newEvents.Add(@event);
                        }
                    }
                    _events.Clear();
                    foreach (GameEvent gameEvent in eventsToKeep) {
                        _events.Add(gameEvent.Id, gameEvent);
                    }
                    foreach (Event @event in newEvents) {
                        _events.Add(@event.Id, new GameEvent(@event));
                    }
                }
                // Each key names an event to remove; a non-null value is then updated if its Id is
                // still present, or added as new. A null value only removes. For example, {5:
                // event 9} removes 5 and adds or updates 9.
                if (syncDetails.__isset.replacedEvents) {
                    List<Event> newEvents = new List<Event>();
                    foreach (KeyValuePair<int, Event> kvp in syncDetails.ReplacedEvents) {
                        _events.Remove(kvp.Key);
                        if (kvp.Value != null) {
                            if (_events.ContainsKey(kvp.Value.Id)) {
                                GameEvent gameEvent = _events[kvp.Value.Id];
                                Debug.Assert(gameEvent.Id == kvp.Value.Id);
                                gameEvent.Update(kvp.Value);
                            } else {
                                newEvents.Add(kvp.Value);
                            }
                        }
                    }
                    foreach (Event @event in newEvents) {
                        _events.Add(@event.Id, new GameEvent(@event));
                    }
                }

                if (syncDetails.__isset.nextResetTimestamp) {
                    NextEventActivationTime = DateUtils.FromUnixTimestamp(syncDetails.NextResetTimestamp);
                }

                if (syncDetails.__isset.removedEvents) {
                    foreach (int @eventId in syncDetails.RemovedEvents) {
                        if (_events.ContainsKey(@eventId)) {
                            _events.Remove(@eventId);
                        }
                    }
                }

                if (syncDetails.__isset.lockedEventTypes) {
                    _lockedEvents.Clear();
                    foreach (EventType lockedEvents in syncDetails.LockedEventTypes) {
                        _lockedEvents.Add((int)lockedEvents);
                    }
                }

                // Reset to 0 when the field is absent, unlike the clan stats below, which keep
                // their old value when not sent.
                EarnedClanPoints = syncDetails.__isset.earnedClanPoints ? syncDetails.EarnedClanPoints : 0;
                if (syncDetails.__isset.finalClanRaceStats) {
                    FinalClanRaceStats = syncDetails.FinalClanRaceStats;
                }
                if (syncDetails.__isset.finalClanMemberStats) {
                    FinalClanMemberStats = syncDetails.FinalClanMemberStats;
                }
            }

            public EVTELIX.Network.Thrift.Model.PlayerCar ThriftPlayerCar {
                get { return _playerCar; }
            }

            /// <summary>
            /// Looked up in the catalogue by CarId on every access, so the stock-derived properties
            /// below all depend on that lookup.
            /// </summary>
            public Cars.Car StockCar {
                get { return _stockCars[_playerCar.CarId]; }
            }

            public long Id {
                get { return _playerCar.Id; }
            }

            public long Version {
                get { return _playerCar.Version; }
            }

            public string Name {
                get { return _playerCar.Name; }
                set { _playerCar.Name = value; }
            }

            public string AssetName {
                get { return StockCar.AssetName; }
            }

            public string ModelName {
                get { return StockCar.ModelName; }
            }

            public string BrandName {
                get { return StockCar.BrandName; }
            }

            public int ClassId {
                get { return StockCar.ClassId; }
            }

            /// <summary>
            /// The setter writes to the shared stock car object, not to this player's car.
            /// </summary>
            public CarClass Class {
                get { return StockCar.Class; }
                set { StockCar.Class = value; }
            }

            public Tier Tier {
                get { return StockCar.Tier; }
            }

            /// <summary>
            /// True only for RACE-tier cars outside the EXOTIC and SUPERCAR classes, with one asset
            /// name excluded by an exact string match.
            /// </summary>
            public bool RimsLocked {
                get {
                    return Tier == Tier.RACE && Class != CarClass.EXOTIC && Class != CarClass.SUPERCAR && AssetName != "honda_nsx_r";
                }
            }

            public bool EngineBlown {
                // Reports false when the flag was never set, whatever the field holds.
                get { return _playerCar.__isset.engineBlown && _playerCar.EngineBlown; }
                set { _playerCar.EngineBlown = value; }
            }

            public CarDetails Details {
                // Falls back to the stock car's details when the player car has none of its own.
                get { return _playerCar.Details ?? StockCar.Details; }
                set { _playerCar.Details = value; }
            }

            public PlayerCarRecords GetRecord(Distance distance) {
                if (_playerCar != null && _playerCar.Records != null && _playerCar.Records.ContainsKey(distance))
                    return _playerCar.Records[distance];
                return null;
            }

            public Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>> PurchasedUpgrades {
                get { return _playerCar.PurchasedUpgrades; }
            }

            /// <summary>
            /// Returns a new empty dictionary when nothing is found, so changes made to that result
            /// are not stored on the car.
            /// </summary>
            public Dictionary<int, PlayerCarUpgrade> GetPurchasedUpgrades(UpgradeCategory category, UpgradeUnit unit) {
                var purchasedUpgrades = _playerCar.PurchasedUpgrades;
                if (purchasedUpgrades != null &&
                        purchasedUpgrades.ContainsKey(category) &&
                        purchasedUpgrades[category].ContainsKey(unit))
                    return purchasedUpgrades[category][unit];
                return new Dictionary<int, PlayerCarUpgrade>();
            }

            public PlayerCarUpgrade GetPurchasedUpgrade(UpgradeCategory category, UpgradeUnit unit, int id) {
                var purchasedUpgrades = _playerCar.PurchasedUpgrades;
                if (purchasedUpgrades != null &&
                        purchasedUpgrades.ContainsKey(category) &&
                        purchasedUpgrades[category].ContainsKey(unit) &&
                        purchasedUpgrades[category][unit].ContainsKey(id))
                    return purchasedUpgrades[category][unit][id];
                return null;
            }

            public bool IsUpgradePurchased(UpgradeCategory category, UpgradeUnit unit, int id) {
                return GetPurchasedUpgrade(category, unit, id) != null;
            }

            /// <summary>
            /// Returns the key of the first purchased upgrade in that slot whose schema matches, in
            /// dictionary enumeration order, or null.
            /// </summary>
            public int? GetPurchasedUpgradeId(UpgradeCategory category, UpgradeUnit unit, short schema) {
                var purchasedUpgrades = _playerCar.PurchasedUpgrades;
                if (purchasedUpgrades != null &&
                        purchasedUpgrades.ContainsKey(category) &&
                        purchasedUpgrades[category].ContainsKey(unit))
                    foreach (KeyValuePair<int, PlayerCarUpgrade> pair in purchasedUpgrades[category][unit])
                        if (pair.Value.Schema == schema)
                            return pair.Key;
                return null;
            }

            public Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, int>> ActiveUpgrades {
                get { return _playerCar.ActiveUpgrades; }
                internal set { _playerCar.ActiveUpgrades = value; }
            }

            /// <summary>
            /// ActiveUpgrades stores an upgrade Id per slot. It is resolved through the purchased
            /// upgrades into its schema, and an active Id with no purchase record gives null.
            /// </summary>
            public short? GetActiveUpgrade(UpgradeCategory category, UpgradeUnit unit) {
                var activeUpgrades = ActiveUpgrades;
                if (activeUpgrades != null &&
                        activeUpgrades.ContainsKey(category) &&
                        activeUpgrades[category].ContainsKey(unit)) {
                    int upgradeId = activeUpgrades[category][unit];
                    PlayerCarUpgrade playerCarUpgrade = GetPurchasedUpgrade(category, unit, upgradeId);
                    if (playerCarUpgrade != null)
                        return playerCarUpgrade.Schema;
                }
                return null;
            }

            /// <summary>
            /// Counts the category and unit pairs that the stock car supports, over every pair of
            /// enum values, not the upgrades bought.
            /// </summary>
            public int GetTotalUpgradesCount() {
                int count = 0;
                foreach (UpgradeCategory category in Enum.GetValues(typeof(UpgradeCategory))) {
                    foreach (UpgradeUnit unit in Enum.GetValues(typeof(UpgradeUnit))) {
                        if (!StockCar.HasUpgrade(category, unit))
                            continue;
                        count += 1;
                    }
                }
                return count;
            }

            /// <summary>
            /// Counts supported slots whose active upgrade resolves to a purchased upgrade, as
            /// GetActiveUpgrade does.
            /// </summary>
            public int GetTotalInstalledUpgradesCount() {
                int count = 0;
                foreach (UpgradeCategory category in Enum.GetValues(typeof(UpgradeCategory))) {
                    foreach (UpgradeUnit unit in Enum.GetValues(typeof(UpgradeUnit))) {
                        if (!StockCar.HasUpgrade(category, unit))
                            continue;
                        short? installedUpgrade = GetActiveUpgrade(category, unit);
                        count += installedUpgrade != null ? 1 : 0;
                    }
                }
                return count;
            }

            public int GetPurchasedUpgradesCount() {
                if (PurchasedUpgrades == null)
                    return 0;
                int upgradesCount = 0;
                foreach (KeyValuePair<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>> purchasedCategory in
                    PurchasedUpgrades) {
                    foreach (KeyValuePair<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>> purchasedUnit in
                        purchasedCategory.Value) {
                        upgradesCount += purchasedUnit.Value.Count;
                    }
                }
                return upgradesCount;
            }

            /// <summary>
            /// Counts active entries in the category without checking that they were purchased or
            /// that the stock car supports them.
            /// </summary>
            public int GetTotalInstalledUpgradesCount(UpgradeCategory category) {
                if (ActiveUpgrades != null && ActiveUpgrades.ContainsKey(category)) {
                    return ActiveUpgrades[category].Values.Count;
                }
                return 0;
            }

            /// <summary>
            /// Returns null when ActiveUpgrades is null or every inner dictionary is empty or null,
            /// otherwise the influence summed over each active upgrade that resolves to a purchase.
            /// Callers fall back to an empty influence.
            /// </summary>
            public Upgrades.UpgradeInfluence CalculateActiveUpgradesInfluence() {
                Upgrades.UpgradeInfluence result = null;
                if (ActiveUpgrades != null) {
                    foreach (KeyValuePair<UpgradeCategory, Dictionary<UpgradeUnit, int>> pair in ActiveUpgrades) {
                        if (pair.Value != null) {
                            foreach (KeyValuePair<UpgradeUnit, int> pair2 in pair.Value) {
                                if (result == null) {
                                    result = new Upgrades.UpgradeInfluence();
                                }
                                PlayerCarUpgrade playerUpgrade = GetPurchasedUpgrade(pair.Key, pair2.Key, pair2.Value);
                                if (playerUpgrade != null) {
                                    Upgrades.CalculateInfluence(result, StockCar.Upgrades, pair.Key, pair2.Key,
                                                                playerUpgrade.Schema);
                                }
                            }
                        }
                    }
                }
                return result;
            }

            public Upgrades.UpgradeResult GetActiveUpgradesResult() {
                Upgrades.UpgradeInfluence influence = CalculateActiveUpgradesInfluence() ?? new Upgrades.UpgradeInfluence();
                return influence.Apply(this);
            }

            public Upgrades.UpgradeResult GetStockUpgradesResult() {
                Upgrades.UpgradeInfluence influence = new Upgrades.UpgradeInfluence();
                return influence.Apply(this);
            }

            /// <summary>
            /// Previews the car with one slot changed. The active upgrade in the target slot is
            /// swapped for the given schema, or left out when schema is null, and all other active
            /// upgrades still count. If the slot had no active upgrade, the schema is added at the
            /// end.
            /// </summary>
            public Upgrades.UpgradeInfluence CalculateUpgradedInfluence(UpgradeCategory category, UpgradeUnit unit, short? schema) {
                var influence = new Upgrades.UpgradeInfluence();
                bool upgradeApplied = false;

                if (ActiveUpgrades != null) {
                    foreach (KeyValuePair<UpgradeCategory, Dictionary<UpgradeUnit, int>> pair in ActiveUpgrades) {
                        if (pair.Value != null) {
                            foreach (KeyValuePair<UpgradeUnit, int> pair2 in pair.Value) {
                                if (pair.Key == category && pair2.Key == unit) {
                                    //hack: because upgrade is not purchased yet
                                    if (schema.HasValue)
                                        Upgrades.CalculateInfluence(influence, StockCar.Upgrades, pair.Key, pair2.Key, schema.Value);
                                    upgradeApplied = true;
                                } else {
                                    PlayerCarUpgrade playerUpgrade = GetPurchasedUpgrade(pair.Key, pair2.Key, pair2.Value);
                                    if (playerUpgrade != null) {
                                        Upgrades.CalculateInfluence(influence, StockCar.Upgrades, pair.Key, pair2.Key,
                                                                    playerUpgrade.Schema);
                                    }
                                }
                            }
                        }
                    }
                }
                if (!upgradeApplied && schema.HasValue) {
                    Upgrades.CalculateInfluence(influence, StockCar.Upgrades, category, unit, schema.Value);
                }
                return influence;
            }

            public Upgrades.UpgradeResult GetUpgradedResult(UpgradeCategory category, UpgradeUnit unit, short? schema) {
                Upgrades.UpgradeInfluence influence = CalculateUpgradedInfluence(category, unit, schema) ?? new Upgrades.UpgradeInfluence();
                return influence.Apply(this);
            }

            /// <summary>
            /// Applies only the given upgrade on top of the stock car, ignoring all active
            /// upgrades.
            /// </summary>
            public Upgrades.UpgradeResult GetCleanUpgradedResult(UpgradeCategory category, UpgradeUnit unit, short? schema) {
                var influence = new Upgrades.UpgradeInfluence();
                if (schema.HasValue) {
                    Upgrades.CalculateInfluence(influence, StockCar.Upgrades, category, unit, schema.Value);
                }
                return influence.Apply(this);
            }

            /// <summary>
            /// Adds up the price of every purchased upgrade, computed from the stock car, the slot
            /// and the upgrade's PlusPoints.
            /// </summary>
            public Price CalculatePurchasedUpgradesPrice() {
                Price price = new Price();
                if (PurchasedUpgrades != null) {
                    foreach (KeyValuePair<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>> category in PurchasedUpgrades) {
                        foreach (KeyValuePair<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>> unit in category.Value) {
                            if (unit.Value.Count > 0) {
                                foreach (KeyValuePair<int, PlayerCarUpgrade> upgrade in unit.Value) {
                                    price.Add(Upgrade.GetUpgradePrice(StockCar, category.Key, unit.Key, upgrade.Value.PlusPoints));
                                }
                            }
                        }
                    }
                }
                return price;
            }

            public int ChallengeEventSyncVersion { get; private set; }

            /// <summary>
            /// The setter replaces all events, keyed by their Id; duplicate Ids in the value make
            /// Dictionary.Add throw.
            /// </summary>
            public ICollection<GameEvent> Events {
                get { return _events.Values; }
                internal set {
                    _events.Clear();
                    foreach (GameEvent e in value) {
                        _events.Add(e.Id, e);
                    }
                }
            }

            public List<int> LockedEvents {
                get { return _lockedEvents; }
            }

            /// <summary>
            /// Built on first read from the customization, or an empty one when none is set, and
            /// cached until the Customization setter or Update resets it.
            /// </summary>
            public CarCustomizationData CustomizationData {
                get {
                    if (_customizationData == null) {
                        _customizationData = new CarCustomizationData(_playerCar.Customization ?? new Customization(), StockCar.Customizations);
                    }
                    return _customizationData;
                }
                set {
                    _customizationData = value;
                }
            }

            public Customization Customization {
                get { return _playerCar.Customization; }
                // Clears the cached data so that the next read of CustomizationData rebuilds it
                // from this value.
                set {
                    _customizationData = null;
                    _playerCar.Customization = value;
                }
            }

            /// <summary>
            /// Builds a new tuning from the stock final drive and a copy of the stock gear list.
            /// When the current details have exactly one gear more than stock, the upgrade's extra
            /// gear constant is appended.
            /// </summary>
            public GearboxTuning StockTuning {
                get {
                    GearboxTuning tuning = new GearboxTuning();
                    tuning.FinalDrive = StockCar.Details.FinalDrive;
                    tuning.Gears = new List<int>(StockCar.Details.Gears);
                    // add additional gear from gearbox upgrade
                    if (Details.Gears.Count == StockCar.Details.Gears.Count + 1) {
                        tuning.Gears.Add(network_upgradeConstants.UPGRADE_DRIVETRAIN_ADDITIONAL_GEAR);
                    }
                    return tuning;
                }
            }

            /// <summary>
            /// Uses the stored tuning when the field is set, otherwise a stock tuning built fresh
            /// on each read.
            /// </summary>
            public GearboxTuning ActiveTuning {
                get {
                    if (_playerCar.__isset.activeTuning)
                        return _playerCar.ActiveTuning;
                    return StockTuning;
                }
            }

            public System.Collections.Generic.Dictionary<GearboxTuningPreset, GearboxTuning> TuningPresets {
                get { return _playerCar.TuningPresets; }
            }

            /// <summary>
            /// Small stored values of 0 to 20 are steps added to the stock limit; a larger stored
            /// value is returned as is if it lies between the stock limit and 1.2 times it. For
            /// example, with a stock limit of 8000, a stored 9000 gives 9000, and a stored 30 gives
            /// 8000.
            /// </summary>
            public int OverRevLimiter {
                get {
                    int revLimiter = _playerCar.OverRevLimiter;
                    if (revLimiter >= 0 && revLimiter <= 20) // +0, +5, +10, +15, +20
                        return Mathf.RoundToInt(StockCar.Details.RevLimiter * (1f + MathfUtils.FromPercent100(revLimiter)));
                    if (revLimiter >= StockCar.Details.RevLimiter && revLimiter <= Mathf.RoundToInt(StockCar.Details.RevLimiter * 1.2f)) // for backward compatibility
                        return revLimiter;
                    return StockCar.Details.RevLimiter;
                }
                set {
                    _playerCar.OverRevLimiter = value;
                }
            }

            /// <summary>
            /// Recomputes every active upgrade on each read.
            /// </summary>
            public float Power {
                get {
                    var upgrade = GetActiveUpgradesResult();
                    return upgrade.Power;
                }
            }

            /// <summary>
            /// Keeps the best time: the first nonzero value is stored, and later values only lower
            /// it. For example, after 0, setting 5.2 stores 5.2, and setting 6.0 then leaves 5.2.
            /// </summary>
            public float Time60mphInSeconds {
                get {
                    return _time60MphInSeconds;
                }
                set {
                    _time60MphInSeconds = MathfUtils.IsZero(_time60MphInSeconds) ? value : Math.Min(_time60MphInSeconds, value);
                }
            }

            /// <summary>
            /// Same best-time rule as Time60mphInSeconds: 0 counts as unset, and after that only
            /// smaller values replace the stored one.
            /// </summary>
            public float Time14mileInSeconds {
                get {
                    return _time14MileInSeconds;
                }
                set {
                    _time14MileInSeconds = MathfUtils.IsZero(_time14MileInSeconds) ? value : Math.Min(_time14MileInSeconds, value);
                }
            }
        }

        #endregion
    }
}
