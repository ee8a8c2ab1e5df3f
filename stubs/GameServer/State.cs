// Stand-in for the game's server: its in-memory state (users, sessions, race results, mail) and the catalog it serves.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    using EVTELIX.Network.Thrift.Model;

    public class User
    {
        public long Id;
        public byte[] PasswordHash; // what a login by id sends: Password.RehashPassword(hash, id)
        public Profile Profile;
        public PlayerCars Cars;
        public Dictionary<long, ChallengeEventSyncDetails> Events = new Dictionary<long, ChallengeEventSyncDetails>();
        public Dictionary<int, RaceCache> RaceCaches = new Dictionary<int, RaceCache>();
        public List<Mail> Inbox = new List<Mail>(), Sent = new List<Mail>();
    }

    public class Session
    {
        public byte[] Id, Secret;
        public User User;
        public int Sequence;
        public DateTime Created, LastUsed;
    }

    public class RaceResult
    {
        public User User;
        public int EventId, CarId, Time;
        public Distance Distance;
        public RaceDetails Details;
    }

    public class State
    {
        public const int SessionMaxLifeTimeInSeconds = 3600, SessionExpirationTimeInSeconds = 1800;
        public readonly Dictionary<long, User> Users = new Dictionary<long, User>();
        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly List<RaceResult> Results = new List<RaceResult>();
        public readonly HashSet<string> ProcessedReceipts = new HashSet<string>();
        public readonly Config Config;
        public readonly Cars Cars;
        public readonly Pricelist Pricelist;
        public readonly PurchaseProducts Products;
        public readonly List<Bundle> Bundles = new List<Bundle>(); // the downloadable bundles (files served from Config.ResourceDownload's endpoints)
        long nextId = 1000;

        public State()
        {
            Config = new Config
            {
                Version = 1, SessionMaxLifeTimeInSeconds = SessionMaxLifeTimeInSeconds, SessionExpirationTimeInSeconds = SessionExpirationTimeInSeconds,
                CarAttributesMin = new CarAttributes { Power = 50000, Torque = 100000, Weight = 1000000, Durability = 0, Grip = 100000, NitroTorqueBonus = 26000, NitroDurationInMillis = 3000, ShiftTimeInMillis = 100 },
                CarAttributesMax = new CarAttributes { Power = 700000, Torque = 1000000, Weight = 2000000, Durability = 100000, Grip = 700000, NitroTorqueBonus = 120000, NitroDurationInMillis = 5000, ShiftTimeInMillis = 1000 },
                Breakage = new List<BreakageInfo>(),
                ClanRanks = new List<ClanRank> { new ClanRank { Rank = 0, Points = 100 }, new ClanRank { Rank = 1, Points = 200 } },
                AchievementLevels = new List<AchievementLevel> { new AchievementLevel { Level = 1, Points = 50, PremiumFunds = 0 }, new AchievementLevel { Level = 2, Points = 100, PremiumFunds = 10 }, new AchievementLevel { Level = 3, Points = 300, PremiumFunds = 20 } },
                InventorySlots = 10,
                RaceTracks = new List<RaceTrack> { new RaceTrack { Id = 1, AssetName = "RaceDragstrip" }, new RaceTrack { Id = 2, AssetName = "RaceTown" } },
                Network = new NetworkConfig { ConnectionTimeoutInSeconds = 30, ReadTimeoutInSeconds = 30, WriteTimeoutInSeconds = 30, KeepAliveInSeconds = 60 },
                ResourceDownload = new ResourceDownloadConfig { Endpoints = new List<ResourceDownloadEndpoint>(), RetriesPerEndpoint = 1, ConnectionTimeoutInSeconds = 30, ReadWriteTimeoutInSeconds = 60, SimultaneousDownloads = 1 },
            };
            Cars = new Cars { Version = 1, Items = new List<Car>
            {
                StockCar(1, "alfa_gt_v6", "GT V6", CarClass.COMPACT_SPORTS, Tier.STREET, 1360, 300, 4500, 6800, 177, 3),
                StockCar(2, "mustang_gt", "Mustang GT", CarClass.MODERN_MUSCLE, Tier.STREET, 1650, 530, 4250, 7000, 313, 0),
                StockCar(3, "alfa_gt_v6_r", "GT V6 R", CarClass.COMPACT_SPORTS, Tier.RACE, 1300, 360, 4800, 7200, 215, 0),
            } };
            foreach (var name in Cars.Items.SelectMany(c => new[] { "-garage", "-race", "-shared" }.Select(x => CarAssetManager.BundleName(c.AssetName, x))).Distinct())
                Bundles.Add(new Bundle { Name = name, Timestamp = 1, Size = 100000 }); // each car's bundles, named as the client asks for them
            Pricelist = new Pricelist { Version = 1, Items = new Dictionary<int, Price>
            {
                [1] = new Price { Amount = 5000 }, [2] = new Price { Amount = 25000 }, [3] = new Price { Amount = 40000, PremiumAmount = 20 },
                [100] = new Price { Amount = 500 }, [101] = new Price { Amount = 300 }, [102] = new Price { Amount = 800 }, [103] = new Price { Amount = 200 },
                [104] = new Price { Amount = 1000 },
                [network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID] = new Price { PremiumAmount = 10 },
                [network_commonConstants.CREW_MANAGER_50_RACES_PRICE_ID] = new Price { PremiumAmount = 40 },
                [network_commonConstants.CREW_MANAGER_200_RACES_PRICE_ID] = new Price { PremiumAmount = 120 },
                [network_commonConstants.INVENTORY_ADDITIONAL_SLOT_PRICE_ID] = new Price { PremiumAmount = 15 },
            } };
            foreach (var id in network_commonConstants.CONSUMABLE_PRICELIST.Values) Pricelist.Items[id] = new Price { PremiumAmount = 5 };
            foreach (var id in network_commonConstants.CONSUMABLE_SALE_PRICELIST.Values) Pricelist.Items[id] = new Price { Amount = 200 };
            foreach (var id in network_commonConstants.CREW_AWAKE_PRICELIST.Values) Pricelist.Items[id] = new Price { PremiumAmount = 3 };
            Products = new PurchaseProducts { Version = 1, Products = new List<PurchaseProduct>
            {
                new PurchaseProduct { ProductId = "premium_100", PremiumAmount = 100 },
                new PurchaseProduct { ProductId = "premium_550", PremiumAmount = 550 },
            } };
        }

        // A stock car: a plain rear-wheel-drive description (fixed point: value x 1000).
        static Car StockCar(int id, string asset, string model, CarClass cls, Tier tier, short mass, short torque, short torqueRpm, short revLimiter, int power, int transitiveTo)
        {
            var curve = new List<TorqueCurveSample>();
            for (int rpm = 1000; rpm <= revLimiter; rpm += 1000)
                curve.Add(new TorqueCurveSample { Rpm = (short)rpm, Torque = (short)(torque - torque * Math.Abs(rpm - torqueRpm) / (2 * revLimiter)) });
            var car = new Car
            {
                Id = id, Version = 1, Active = true, AssetName = asset, Model = model, BrandId = 1, Cls = cls, Year = 2010, Tier = tier, Power = power,
                Time60mphInMillis = 6000, Time14mileInMillis = 14000, Displacement = 3200, NitroDurationInMillis = 3000, ReturnedAmountCoefficientOnTransition = 500,
                Customizations = new Customizations
                {
                    StockPaints = new List<CustomizationColor> { new CustomizationColor { Id = 1, Color = 0xC00000, FinishType = PaintFinishType.GLOSS, PriceId = 100 }, new CustomizationColor { Id = 2, Color = 0x202020, FinishType = PaintFinishType.METALLIC, PriceId = 100 } },
                    StockTints = new List<CustomizationColor> { new CustomizationColor { Id = 3, Color = 0x101010, FinishType = PaintFinishType.NORMAL, PriceId = 101 } },
                    CustomPaints = Enum.GetValues<PaintDetail>().ToDictionary(d => d, d => Enum.GetValues<PaintFinishType>().ToDictionary(f => f, f => 104)),
                    Decals = new List<CustomizationAsset>(),
                    Rims = new List<CustomizationAsset> { new CustomizationAsset { Id = 4, AssetName = "disk1", PriceId = 102, PaintPriceId = 103 } },
                },
                Upgrades = new Upgrades { PriceToPremiumDivisor = 100, Quota = new UpgradeQuota { Power = 100000, Torque = 100000, Weight = 100000, Grip = 100000 },
                    Engine = Assembly(UpgradeAttribute.POWER), ForcedInduction = Assembly(UpgradeAttribute.TORQUE), Drivetrain = Assembly(UpgradeAttribute.SHIFT_TIME),
                    Intake = Assembly(UpgradeAttribute.POWER), Tires = Assembly(UpgradeAttribute.GRIP), Weight = Assembly(UpgradeAttribute.WEIGHT), Nitro = Assembly(UpgradeAttribute.NITRO_TORQUE) },
                Details = new CarDetails
                {
                    Mass = mass, MassFrontPercent = 55, Length = 4400, Height = 1400, Width = 1800, GearType = GearType.GEAR_RWD, DiffLockCoef = 50,
                    ClutchMaxTorque = (short)(torque * 2), FinalDrive = 3500, Gears = new List<int> { 3300, 2100, 1500, 1150, 920 },
                    GearUpRPM = (short)(revLimiter - 300), GearDownRPM = 3000, GearShiftingDelay = 200, StandingStartRpmDown = 2500, StandingStartRpmUp = 4500,
                    MaxTorque = torque, MaxTorqueRPM = torqueRpm, BrakeTorqueRatio = 100, InertiaRatio = 1000, TorqueCurveSamples = curve,
                    RevLimiter = revLimiter, CutRpm = (short)(revLimiter + 200), IdleRpm = 900, BrakesMaxTorque = 3000, BrakesFrontPercent = 60,
                    TyresFrontWidth = 225, TyresFrontProfile = 45, TyresFrontDiam = 17, TyresRearWidth = 245, TyresRearProfile = 40, TyresRearDiam = 18,
                    TyresFrontFrictionMultiplier = 1000, TyresRearFrictionMultiplier = 1000, AeroCx = 320, AeroSx = 2100,
                    NitroTorqueBonus = 50, NitroDurationInMillis = 3000, DiffLossCoef = 50, TransmissionLossCoef = 100, Durability = 100000, Power = power * 1000,
                    Wheels = Enumerable.Range(0, 4).Select(i => new Position { X = new byte[4], Y = new byte[4], Z = new byte[4] }).ToList(), // the wheel sensors at their wheels (big-endian floats)
                },
            };
            if (transitiveTo != 0) car.TransitiveTo = transitiveTo;
            return car;
        }

        static UpgradeAssembly Assembly(UpgradeAttribute primary)
        {
            return new UpgradeAssembly { Primary = primary, Share = new UpgradeAttributes { Power = 5 },
                Unit_1 = new UpgradeAttributes { Power = 10, DefaultSchema = 4096, Price = new Price { Amount = 1000 } } };
        }

        public long NextId() { return ++nextId; }

        public static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }

        public Car StockCar(int id) { return Cars.Items.FirstOrDefault(c => c.Id == id); }

        public Price PriceOf(int id) { return Pricelist.Items.TryGetValue(id, out var p) ? p : null; }

        public User FindUser(string usernameOrEmail)
        {
            return Users.Values.FirstOrDefault(u => string.Equals(u.Profile.Username, usernameOrEmail, StringComparison.OrdinalIgnoreCase)
                || (u.Profile.Email != null && string.Equals(u.Profile.Email, usernameOrEmail, StringComparison.OrdinalIgnoreCase)));
        }

        // What a new player has unlocked: the street tier and the first car's class, training and career events.
        // Nothing here unlocks more; a test that starts behind the licences sets this itself.
        public UnlockableContent[] NewPlayerUnlocks = { UnlockableContent.TIER_STREET, UnlockableContent.CAR_CLASS_S_COMPACT_SPORTS,
            UnlockableContent.EVENT_GROUP_TRAINING, UnlockableContent.EVENT_GROUP_CAREER };

        // A new player: funds, the new player's unlocks, a crew, and the first stock car.
        public User CreateUser(byte[] password)
        {
            var user = new User { Id = NextId() };
            user.PasswordHash = EVTELIX.Util.Password.RehashPassword(password, user.Id);
            var unlocked = new BitArray(48);
            foreach (int content in NewPlayerUnlocks) unlocked[(int)content] = true;
            var bytes = new byte[6];
            unlocked.CopyTo(bytes, 0);
            user.Profile = new Profile
            {
                Version = 1, Username = networkConstants.DEFAULT_PLAYER_NAME_PREFIX + user.Id, Funds = 10000, PremiumFunds = 50, PasswordSet = false,
                UnlockedContent = bytes, CareerStage = 0, MailProfileId = (int)user.Id, Achievements = new global::Thrift.Collections.THashSet<Achievement>(),
                Crew = Enum.GetValues<CrewSpeciality>().ToDictionary(s => s, s => new CrewMember { Speciality = s, CooldownInSeconds = 3600, LastUseTime = 0 }),
                UnlockedCars = new global::Thrift.Collections.THashSet<int>(Cars.Items.Select(c => c.Id)), UnlockedCustomizationAssets = new global::Thrift.Collections.THashSet<int>(),
                InventoryPurchasedSlots = 0, InventoryItems = new List<InventoryItem>(), PendingInventoryItems = new List<InventoryItem>(),
            };
            user.Cars = new PlayerCars { Version = 1, Items = new List<PlayerCar>(), RemovedItems = new List<long>() };
            user.Profile.LastUsedPlayerCarId = AddCar(user, Cars.Items[0], null).Id;
            Users[user.Id] = user;
            return user;
        }

        public PlayerCar AddCar(User user, Car stock, string name)
        {
            var car = new PlayerCar { Id = NextId(), CarId = stock.Id, Name = name ?? stock.Model, Customization = new Customization { StockPaintId = 1 },
                ActiveUpgrades = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, int>>(),
                PurchasedUpgrades = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>>(),
                Records = new Dictionary<Distance, PlayerCarRecords>(), TotalRaces = 0, WonRaces = 0, EngineBlown = false };
            user.Cars.Items.Add(car);
            Touch(user, car);
            return car;
        }

        public static void Touch(User user) { user.Profile.Version++; }

        public static void Touch(User user, PlayerCar car) { user.Cars.Version++; car.Version = user.Cars.Version; }

        public Session CreateSession(User user, byte[] secret, int sequence)
        {
            var id = new byte[16];
            EVTELIX.Util.Crypto.GetRandomBytes(id);
            var session = new Session { Id = id, Secret = secret, User = user, Sequence = sequence, Created = DateTime.UtcNow, LastUsed = DateTime.UtcNow };
            Sessions[Convert.ToHexString(id)] = session;
            return session;
        }

        public Session FindSession(byte[] id)
        {
            if (!Sessions.TryGetValue(Convert.ToHexString(id), out var s)) return null;
            var now = DateTime.UtcNow;
            if ((now - s.Created).TotalSeconds > SessionMaxLifeTimeInSeconds || (now - s.LastUsed).TotalSeconds > SessionExpirationTimeInSeconds)
            {
                Sessions.Remove(Convert.ToHexString(id));
                return null;
            }
            return s;
        }
    }
}
