using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Thrift.Collections;
using EVTELIX;
using EVTELIX.Extensions;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;

public class OfflineModeManager : InjectTarget
{
	/// <summary>
	/// Each entry is used by InitStockCars as both asset name and model of a stock car, and
	/// LoadCarDetails looks up a prefab by this name.
	/// </summary>
	public static readonly string[] STOCK_CARS_WHITELIST = {"alfa_gt_v6", "alfa_8c", "alfa_gt_v6_rc", "alfa_8c_rc", 
												"agera", "barracuda", "barracuda_rc",
												"bmw_135i", "bmw_135i_rc", "bmw_e92", "bmw_e92_rc", "bmw_m6", "bmw_m6_rc",
												"bmw_z4", "bmw_z4_rc", "bmw_e36", "bmw_e36_rc",
												"camaro", "camaro_rc", "camaro_zl1_1969", "camaro_zl1_1969_rc", 
												"ccx",
												"corvette_z06", "corvette_z06_rc", 
												"chevrolet_corvette_1971", "chevrolet_corvette_1971_rc",
												"corvette_zr1",
												"chrysler_300c", "chrysler_300c_rc",
												"dodge_challenger_392", "dodge_challenger_392_rc",
												"srt_4", "srt_4_rc", 
												"viper_gts",
												"dodge_challenger_1970", "dodge_challenger_1970_rc", 
												"dodge_chargerrt_1970", "dodge_chargerrt_1970_rc", 
												"ford_focus_rs", "ford_focus_rs_rc", 
												"mustang_boss_429", "mustang_boss_429_rc",
												"ford_mustang_boss_302", "ford_mustang_boss_302_rc",
												"ford_gt",
												"honda_s2000", "honda_s2000_rc", "honda_nsx", "honda_nsx_r",
												"infinity_g37", "infinity_g37_rc",
												"mx5", "mazda_rx8", "mx5_rc", "mazda_rx8_rc",
												"nissan_350z", "nissan_350z_rc", 
												"skyline_gtr_r34", "skyline_gtr_r34_rc",
												"gtr_r35", 
												"pontiac_firebird_raiii", "pontiac_firebird_raiii_rc",
												"saleen_s7",
												"ssc", "xkr_s", "xkr_s_rc", "zonda",
												"subaru_brz_rc", "golf_gti_rc", "subaru_sti_2011_rc",
												"subaru_brz", "golf_gti", "subaru_sti_2011"
                                               };
	
	/// <summary>
	/// Marked for injection; EnableOfflineMode later replaces this reference with an
	/// OfflineSettings wrapping the injected one, and all later methods work on that wrapper.
	/// </summary>
	[Inject]
	private Settings settings;
	/// <summary>
	/// Used only by RandomBrand to check whether a brand has a logo.
	/// </summary>
	[Inject]
	private CarAssetManager carAssetManager;

	/// <summary>
	/// Static, so ids keep counting down across every manager instance for the whole session.
	/// </summary>
	private static int sequence;
	/// <summary>
	/// Static colour counter shared by every call to CreateCustomizations.
	/// </summary>
	private static int colors;

    /// <summary>
    /// Per-instance generator used for brands and event distances, separate from the
    /// UnityEngine.Random calls in CreateInventoryItems.
    /// </summary>
    private System.Random random = new System.Random();

	/// <summary>
	/// Post-decrement: the first call returns 0, then -1, -2 and so on, so each generated object
	/// gets a distinct non-positive id.
	/// </summary>
	public int NextId { get { return sequence--; } }
	/// <summary>
	/// Compound assignment returns the new value: the first call gives 1000, then 2000, 3000, and
	/// so on.
	/// </summary>
	private int NextColor { get { return colors += 1000; } }
	public string CarDetailsName { get; set; }
	
	/// <summary>
	/// The cache is cleared before the components are replaced so no previously resolved online
	/// service is handed out again. The Settings swap comes before CreateProfile because the
	/// profile and stock cars are built on the new settings object.
	/// </summary>
	public void EnableOfflineMode()
	{
		Debug.Log("INITIALIZING OFFLINE MODE");
		DependencyInjector.ClearCache();
		settings = new OfflineSettings(settings);
		DependencyInjector.components[typeof(Settings)] = settings;
		DependencyInjector.components[typeof(Client)] = new OfflineClient();
		DependencyInjector.components[typeof(GameEventManager)] = new OfflineGameEventManager();
		DependencyInjector.components[typeof(BundleDownloadManager)] = new OfflineBundleDownloadManager();
		DependencyInjector.components[typeof(CarFactory)] = new OfflineCarFactory();
		DependencyInjector.components[typeof(InAppPurchaseManager)] = new OfflineInAppPurchaseManager();
        DependencyInjector.components[typeof(CrewManager)] = new OfflineCrewManager();
        DependencyInjector.components[typeof(SocialAchievementsHelper)] = new OfflineSocialAchievementsHelper();

        // Must run before UnlockAll, which writes into settings.Profile.Locks.
        settings.Profile = CreateProfile();

        // Init content unlock
        UnlockAll();
    }

	/// <summary>
	/// Adds every UnlockableContent value to the profile's unlocked set, in addition to the
	/// all-true bit set stored in the Thrift profile by CreateUnlockableContent.
	/// </summary>
	private void UnlockAll()
	{
        ((UnlockableContent[])Enum.GetValues(typeof(UnlockableContent))).ToList().ForEach(v => { settings.Profile.Locks.UnlockedContent.Add(v); });
    }

    /// <summary>
    /// Wraps the Thrift car from CreateThriftPlayerCar in the game-side PlayerCar, bound to the
    /// current stock car list.
    /// </summary>
    public EVTELIX.PlayerCars.PlayerCar CreatePlayerCar(EVTELIX.Cars.Car stockCar)
    {
        var thriftPlayerCar = CreateThriftPlayerCar(stockCar);
        var playerCar = new EVTELIX.PlayerCars.PlayerCar(settings.Cars, thriftPlayerCar);
        return playerCar;
    }

    /// <summary>
    /// InitStockCars only fills the list when it is empty, so this can be called before
    /// CreateProfile without duplicating cars. A null stockCar falls back to the first stock car,
    /// which needs that list to be non-empty.
    /// </summary>
    public EVTELIX.Network.Thrift.Model.PlayerCar CreateThriftPlayerCar(EVTELIX.Cars.Car stockCar)
    {
        InitStockCars();

        if (stockCar == null)
        {
            stockCar = settings.Cars.First();
        }
        // The player car takes the stock car's model name and id; its own id comes from the shared
        // counter and its version starts at 1.
        var thriftPlayerCar = new EVTELIX.Network.Thrift.Model.PlayerCar
        {
            Name = stockCar.ModelName,
            Id = NextId,
            Version = 1,
            CarId = stockCar.Id,
        };
        return thriftPlayerCar;
    }

    /// <summary>
    /// InitOfflineSettings clears and refills the stock car list, so each call rebuilds the cars
    /// with fresh ids and random brands before player cars are made from them.
    /// </summary>
    private EVTELIX.Profile CreateProfile()
	{
		InitOfflineSettings();
		var profile = CreateEmptyProfile();

        foreach (var car in settings.Cars)
        {
            // Every car made by InitStockCars has an asset name, so in practice each stock car
            // gets one player car.
            if (car.AssetName != null)
            {
                profile.PlayerCars.Add(CreatePlayerCar(car));
            }
        }

        // Blueprints in the inventory are tied to whichever car PlayerCars reports as current at
        // this point.
        profile.InventoryItems = CreateInventoryItems(profile.PlayerCars.CurrentCar);
	    profile.Achievements = CreateAchievements();
		return profile;
	}

	/// <summary>
	/// Username is fixed and the id is set to -1; crew and unlocked content are generated. The
	/// garage starts as an empty PlayerCars over settings.Cars.
	/// </summary>
	public EVTELIX.Profile CreateEmptyProfile()
	{
		EVTELIX.Profile playerProfile = new EVTELIX.Profile(new EVTELIX.Network.Thrift.Model.Profile { Username = "OfflinePlayer", Crew = CreateCrew(), UnlockedContent = CreateUnlockableContent()}, new EVTELIX.PlayerCars(settings.Cars), settings, null );
		playerProfile.Id = -1;
		return playerProfile;
	}

	/// <summary>
	/// One bit per UnlockableContent name, all set, so every content item is marked unlocked in the
	/// stored profile.
	/// </summary>
	private byte[] CreateUnlockableContent()
	{
        BitArray completeSet = new BitArray(Enum.GetNames(typeof(UnlockableContent)).Length);
        completeSet.SetAll(true);
        return completeSet.ToByteArray();
	}
	
	/// <summary>
	/// Exactly one member for each of the four specialities.
	/// </summary>
	private  Dictionary<CrewSpeciality, CrewMember> CreateCrew()
	{
		var crew = new Dictionary<CrewSpeciality, CrewMember>();
		crew[CrewSpeciality.MANAGER] = CreateCrewMember(CrewSpeciality.MANAGER);
		crew[CrewSpeciality.MECHANIC] = CreateCrewMember(CrewSpeciality.MECHANIC);
		crew[CrewSpeciality.PROMOTER] = CreateCrewMember(CrewSpeciality.PROMOTER);
		crew[CrewSpeciality.RACER] = CreateCrewMember(CrewSpeciality.RACER);
		return crew;
	}

	public CrewMember CreateCrewMember(CrewSpeciality speciality)
	{
		// LastUseTime is now and the cooldown is 9999 seconds, so each member starts its cooldown
		// at creation.
		return new CrewMember { Speciality = speciality, CooldownInSeconds = 9999, LastUseTime = DateTime.Now.ToUnixTimestamp() };
	}

	/// <summary>
	/// Gives one of each Consumable with amount 1, then one or two random upgrade blueprints for
	/// the given car. Each item takes its own id from NextId.
	/// </summary>
	private List<InventoryItem> CreateInventoryItems(EVTELIX.PlayerCars.PlayerCar playerCar)
	{
		List<InventoryItem> items = new List<InventoryItem>();
		foreach (Consumable id in Enum.GetValues(typeof(Consumable))) 
		{
			InventoryItem item = new InventoryItem();
			item.Id = NextId;	
			item.Consumable = id;
			item.Amount = 1;
			items.Add(item) ;
		}

		// The int overload of UnityEngine.Random.Range excludes the upper bound, so this yields 1
		// or 2; the same rule gives category 0 to 5, unit 0 to 3 and plus points 1 or 2 below.
		int blueprintsCount = UnityEngine.Random.Range(1, 3);

		for (int i = 0; i < blueprintsCount; ++i)
		{
			UpgradeBlueprint blueprint = new UpgradeBlueprint();
			// Reads StockCar on the passed car, so playerCar must not be null.
			blueprint.CarId = playerCar.StockCar.Id;
			blueprint.Category = (UpgradeCategory)UnityEngine.Random.Range(0, 6);
			blueprint.Unit =  (UpgradeUnit)UnityEngine.Random.Range(0, 4);
			blueprint.Schema = 4096; // Schema_A: the offline upgrades carry one attribute (power)
			blueprint.PlusPoints = UnityEngine.Random.Range(1, 3);

			InventoryItem item = new InventoryItem();
			item.Id = NextId;
			item.UpgradeBlueprint = blueprint;
			items.Add(item) ;
		}

	    return items;
	}

	/// <summary>
	/// Three brand achievements with different values and partial progress, for example 66 of 100,
	/// plus one garage achievement left at default fields.
	/// </summary>
	private THashSet<Achievement> CreateAchievements()
	{
	    THashSet<Achievement> achievements = new THashSet<Achievement>
	    {
	        new Achievement 
                {Type = AchievementType.CAR_FIRST_OF_BRAND, Value = 1, Progress = 66, MaxProgress = 100},
            new Achievement
                { Type = AchievementType.CAR_FIRST_OF_BRAND, Value = 5, Progress = 10, MaxProgress = 100 },
            new Achievement
                { Type = AchievementType.CAR_FIRST_OF_BRAND, Value = 7, Progress = 90, MaxProgress = 100 },
            new Achievement
                { Type = AchievementType.CAR_FIRST_IN_GARAGE }
	    };

        return achievements;
	}

	/// <summary>
	/// Order matters: the pricelist and config are reset first, then the car list is emptied so
	/// that InitStockCars, which only acts on an empty list, repopulates it.
	/// </summary>
	private void InitOfflineSettings()
	{
        settings.ClearPricelist();
		InitConfig();
		settings.Cars.Clear();
        InitStockCars();
	}

	/// <summary>
	/// Version 0 marks the generated config. The attribute min and max pairs bound each car
	/// attribute, for example power from 50 to 700 and nitro duration from 3000 to 5000
	/// milliseconds.
	/// </summary>
	private void InitConfig()
	{
		settings.Config.Version = 0;
		settings.Config.CarAttributesMax = new EVTELIX.CarAttributes
		{
			Power = 700f,
			Weight = 2000f,
			Grip = 700f,
			Torque = 1000f,
			NitroTorqueBonus = 120f,
			NitroDurationInMillis = 5000,
			ShiftTimeInMillis = 1000,
			Durability = 100f
		};
		settings.Config.CarAttributesMin = new EVTELIX.CarAttributes
		{
			Power = 50f,
			Weight = 1000f,
			Grip = 100f,
			Torque = 100f,
			NitroTorqueBonus = 26f,
			NitroDurationInMillis = 3000,
			ShiftTimeInMillis = 100,
			Durability = 0f
		};

		// Two clan ranks: rank 0 at 100 points and rank 1 at 200 points.
		settings.Config.ClanRanks = new List<ClanRank>();
		ClanRank rank = new ClanRank(); rank.Rank = 0; rank.Points = 100; settings.Config.ClanRanks.Add(rank);
		ClanRank rank2 = new ClanRank(); rank2.Rank = 1; rank2.Points = 200; settings.Config.ClanRanks.Add(rank2);

		settings.Config.InventorySlots = 10;

	    // The two offline tracks take ids 1 and 2 and are found by asset name.
	    RaceTrack erwTrack = new RaceTrack {AssetName = "RaceTown", Id = 1};
	    RaceTrack drwTrack = new RaceTrack {AssetName = "RaceDragstrip", Id = 2};
        settings.Config.RaceTracks = new List<RaceTrack> { erwTrack, drwTrack };
    }

    /// <summary>
    /// When CarDetailsName is set and a matching .rd file exists, the race details are read from
    /// that file with the Thrift compact protocol. Otherwise a fixed default is built.
    /// </summary>
    public RaceDetails CreateRaceDetails()
    {
        RaceDetails raceDetails = new RaceDetails();

        if (string.IsNullOrEmpty(CarDetailsName) == false && File.Exists("Assets/PelvaLixData/" + CarDetailsName + ".rd"))
        {
            // Both using blocks dispose the protocol and the file stream even if Read throws; a
            // malformed file surfaces as an exception to the caller.
            using (var raceDetailsStream = new FileStream("Assets/PelvaLixData/" + CarDetailsName + ".rd", FileMode.Open))
            using (TCompactProtocol localProtocol = new TCompactProtocol(new TStreamTransport(raceDetailsStream, null)))
            {
                raceDetails.Read(localProtocol);
            }
        }
        else
        {
            // Default data: five increasing gear frame values and six frame pairs. Dictionary.Add
            // would throw on a repeated key, so the keys listed must stay distinct.
            raceDetails.GearFrames = new List<int>();
            raceDetails.PreparationFrames = new Dictionary<int, int>();

            raceDetails.GearFrames.Add(312);
            raceDetails.GearFrames.Add(428);
            raceDetails.GearFrames.Add(558);
            raceDetails.GearFrames.Add(848);
            raceDetails.GearFrames.Add(1364);

            raceDetails.PreparationFrames.Add(0, 11);
            raceDetails.PreparationFrames.Add(67, 75);
            raceDetails.PreparationFrames.Add(117, 126);
            raceDetails.PreparationFrames.Add(158, 165);
            raceDetails.PreparationFrames.Add(185, 191);
            raceDetails.PreparationFrames.Add(208, 215);
        }

        return raceDetails;
    }

    /// <summary>
    /// The opponent has only a fixed name and a default car. Its race details come from
    /// CreateRaceDetails, so they follow CarDetailsName too.
    /// </summary>
    public OpponentGame CreateOpponentGame()
    {
        OpponentGame opponentGame = new OpponentGame
        {
            Opponent = new EVTELIX.Network.Thrift.Model.Opponent {Name = "Opponent Racer"},
            OpponentCar = new OpponentCar(),
            RaceDetails = CreateRaceDetails(),
        };

        return opponentGame;
    }

	/// <summary>
	/// Only acts on an empty list. It adds alfa_gt_v6 with brand 1 first, then every whitelist
	/// entry with a random brand. Since the whitelist also holds alfa_gt_v6, that asset ends up
	/// twice, with different ids.
	/// </summary>
	private void InitStockCars()
	{
        if (settings.Cars.Count == 0)
        {
            settings.Cars.Version = 0;
            settings.Cars.AddCar(CreateStockCar("alfa_gt_v6", "alfa_gt_v6", 1));
            STOCK_CARS_WHITELIST.ToList().ForEach(c => settings.Cars.AddCar(CreateStockCar(c, c, RandomBrand())));
        }
	}

    /// <summary>
    /// Draws a brand from 1 to 36, which is the range of random.Next(1, 37), and redraws while no
    /// logo is found for its label. Because of the short-circuit, retryCount only grows on a miss:
    /// it is compared at 0 through 10, so there are at most 11 draws. The last draw is returned
    /// even if it has no logo.
    /// </summary>
    byte RandomBrand()
    {
        byte result = 0;
        byte retryCount = 0;

        do
        {
            result = (byte) random.Next(1, 37);
        } while (carAssetManager.GetBrandLogo(GetLabel("brand_" + result) ?? "") == null && retryCount++ < 10);

        return result;
    }

    /// <summary>
    /// Returns null instead of a label while Localization is inactive; callers must accept a null
    /// label.
    /// </summary>
    private string GetLabel(string labelId)
	{
		return Localization.isActive ? Localization.instance.Get(labelId) : null;
    }
	
	/// <summary>
	/// Every stock car shares class, tier and active flag. Each one gets its own id, upgrades and
	/// customizations, and LoadCarDetails supplies its physics from the matching prefab.
	/// </summary>
	public EVTELIX.Cars.Car CreateStockCar(string assetName, string model, byte brandId)
	{
		return new EVTELIX.Cars.Car(new EVTELIX.Network.Thrift.Model.Car
		{
			AssetName = assetName,		
			Model = model,
			BrandId = brandId,
			Cls = CarClass.COMPACT_SPORTS,
			Id = NextId,
			Tier = Tier.STREET,
			Details = LoadCarDetails(assetName),
            Active = true,
			Upgrades = CreateUpgrades(),
			Customizations = CreateCustomizations()
		});
	}

	/// <summary>
	/// Loads the prefab from the generated drag-race folder by asset name and reads its car
	/// description through the PELVALIXCar component.
	/// </summary>
	private CarDetails LoadCarDetails(string assetName)
	{
		GameObject carObj = Resources.LoadAssetAtPath("Assets/Generated/CarDragRace/" + assetName + ".prefab", typeof(GameObject)) as GameObject;

		if (carObj == null || carObj.GetComponent<PELVALIXCar>() == null) // a blank placeholder for missing art has no car
		{
			// Fallback physics: five gears, rear-wheel drive, no torque samples, a 6700 rev
			// limiter and a final drive of 1000.
			return new CarDetails
			{
				Gears = new [] {1, 2, 3, 4, 5}.ToList(),
				GearType = GearType.GEAR_RWD,
				TorqueCurveSamples = new List<TorqueCurveSample>(),
		        RevLimiter = 6700,
                FinalDrive = 1000,
			};
		}

		PELVALIXCar car = carObj.GetComponent<PELVALIXCar>();
		PelvaLix.CarDesc carDesc = new PelvaLix.CarDesc();
		car.GetCarDesc(out carDesc);

		return GetCarDetailsPart(carDesc);
	}

	/// <summary>
	/// Copies the car description field by field. Float values go through ToFixedFloat, while
	/// counts and RPMs are rounded with Mathf.RoundToInt, for example 6500.4 becomes 6500. The
	/// casts to short and sbyte are unchecked by default in C#, so a value outside their range
	/// wraps around instead of throwing. The front suspension also carries caster and Ackerman
	/// values that the rear does not.
	/// </summary>
	private static CarDetails GetCarDetailsPart(PelvaLix.CarDesc desc)
	{
		CarDetails carDetails = new CarDetails();
		carDetails.FinalDrive = desc.gearBox.finalDrive.ToFixedFloat();
		carDetails.Gears = new List<int>();
		// One fixed value per gear ratio, in the gear box's own order.
		foreach (float gear in desc.gearBox.gears)
			carDetails.Gears.Add(gear.ToFixedFloat());
		carDetails.GearUpRPM = (short) Mathf.RoundToInt(desc.gearBox.gearUpRPM);
		carDetails.GearDownRPM = (short) Mathf.RoundToInt(desc.gearBox.gearDownRPM);
		carDetails.GearShiftingDelay = desc.gearBox.gearShiftingDelay.ToFixedFloat();
		carDetails.StandingStartRpmDown = (short) Mathf.RoundToInt(desc.gearBox.standingStartRPMDown);
		carDetails.StandingStartRpmUp = (short) Mathf.RoundToInt(desc.gearBox.standingStartRPMUp);
		// Gear type and suspension type are cast straight from the description's enum values, so
		// both enums must keep matching numbering.
		carDetails.GearType = (GearType)desc.transmission.gearType;
		carDetails.DiffLockCoef = (sbyte) Mathf.RoundToInt(desc.transmission.diffLockCoef);
        carDetails.DiffLossCoef = desc.transmission.diffLossCoef.ToFixedFloat();
		carDetails.TransmissionLossCoef = desc.transmission.transmissionLossCoef.ToFixedFloat();
		carDetails.ClutchMaxTorque = (short) Mathf.RoundToInt(desc.transmission.clutchMaxTorque);
		carDetails.ClutchMapCurveSamples = new List<ClutchMapCurveSample>();
		foreach (PelvaLix.CarDesc.ClutchMapCurveSample sample in desc.transmission.clutchMapCurveSamples)
		{
			ClutchMapCurveSample sample2 = new ClutchMapCurveSample();
			sample2.ClutchPedal = sample.clutchPedal.ToFixedFloat();
			sample2.ClutchPedalRemap = sample.clutchPedalRemap.ToFixedFloat();
			carDetails.ClutchMapCurveSamples.Add(sample2);
		}

		carDetails.MaxTorque = (short) Mathf.RoundToInt(desc.engine.maxTorque);
		carDetails.MaxTorqueRPM = (short) Mathf.RoundToInt(desc.engine.maxTorqueRPM);
		carDetails.RevLimiter = (short) Mathf.RoundToInt(desc.engine.revLimiter);
		carDetails.BrakeTorqueRatio = desc.engine.brakeTorqueRatio.ToFixedFloat();
		carDetails.InertiaRatio = desc.engine.inertiaRatio.ToFixedFloat();
		carDetails.TorqueCurveSamples = new List<TorqueCurveSample>();
		foreach (PelvaLix.CarDesc.TorqueCurveSample sample in desc.engine.torqueCurveSamples)
		{
			TorqueCurveSample sample2 = new TorqueCurveSample();
			sample2.Rpm = (short) Mathf.RoundToInt(sample.rpm);
			sample2.Torque = (short) Mathf.RoundToInt(sample.torque);
			carDetails.TorqueCurveSamples.Add(sample2);
		}
		carDetails.CutRpm = (short) Mathf.RoundToInt(desc.engine.cutRPM);
		carDetails.IdleRpm = (short) Mathf.RoundToInt(desc.engine.idleRPM);
		carDetails.TurboCharged = desc.engine.turboCharged;
		carDetails.TurboPressure = desc.engine.turboPressure.ToFixedFloat();
		carDetails.UseTC = desc.engine.useTC;
		carDetails.SuspFrontCaster = desc.frontSuspension.caster.ToFixedFloat();
		carDetails.SuspFrontSpringLength = desc.frontSuspension.springLength.ToFixedFloat();
		carDetails.SuspFrontStiffness = Mathf.RoundToInt(desc.frontSuspension.stiffness);
		carDetails.SuspFrontStabilizer = Mathf.RoundToInt(desc.frontSuspension.stabilizer);
		carDetails.SuspFrontType = (sbyte) (int) desc.frontSuspension.suspType;
		carDetails.SuspFrontAbsorbCoef = Mathf.RoundToInt(desc.frontSuspension.absorbCoef);
		carDetails.SuspFrontSlowBump = Mathf.RoundToInt(desc.frontSuspension.slowBump);
		carDetails.SuspFrontFastBump = Mathf.RoundToInt(desc.frontSuspension.fastBump);
		carDetails.SuspFrontSlowRebound = Mathf.RoundToInt(desc.frontSuspension.slowRebound);
		carDetails.SuspFrontFastRebound = Mathf.RoundToInt(desc.frontSuspension.fastRebound);
		carDetails.SuspFrontToeIn = desc.frontSuspension.toeIn.ToFixedFloat();
		carDetails.SuspFrontCamber = desc.frontSuspension.camber.ToFixedFloat();
		carDetails.SuspFrontAckerman = Mathf.RoundToInt(desc.frontSuspension.ackerman);
		carDetails.SuspRearSpringLength = desc.rearSuspension.springLength.ToFixedFloat();
		carDetails.SuspRearStiffness = Mathf.RoundToInt(desc.rearSuspension.stiffness);
		carDetails.SuspRearStabilizer = Mathf.RoundToInt(desc.rearSuspension.stabilizer);
		carDetails.SuspRearType = (sbyte) (int) desc.rearSuspension.suspType;
		carDetails.SuspRearAbsorbCoef = Mathf.RoundToInt(desc.rearSuspension.absorbCoef);
		carDetails.SuspRearSlowBump = Mathf.RoundToInt(desc.rearSuspension.slowBump);
		carDetails.SuspRearFastBump = Mathf.RoundToInt(desc.rearSuspension.fastBump);
		carDetails.SuspRearSlowRebound = Mathf.RoundToInt(desc.rearSuspension.slowRebound);
		carDetails.SuspRearFastRebound = Mathf.RoundToInt(desc.rearSuspension.fastRebound);
		carDetails.SuspRearToeIn = desc.rearSuspension.toeIn.ToFixedFloat();
		carDetails.SuspRearCamber = desc.rearSuspension.camber.ToFixedFloat();
		carDetails.AeroCx = desc.aero.cx.ToFixedFloat();
		carDetails.AeroSx = desc.aero.sx.ToFixedFloat();
		carDetails.FrontDownForce = Mathf.RoundToInt(desc.aero.frontDownforce);
		carDetails.RearDownForce = Mathf.RoundToInt(desc.aero.rearDownforce);
		return carDetails;
	}

    /// <summary>
    /// Each of the seven assemblies is a separate instance from CreateUpgradeAssembly. The power
    /// quota is 25500 and the divisor is 1.
    /// </summary>
    public EVTELIX.Network.Thrift.Model.Upgrades CreateUpgrades()
    {
        var upgrades = new EVTELIX.Network.Thrift.Model.Upgrades
        {
            PriceToPremiumDivisor = 1,
            Quota = new UpgradeQuota { Power = 25500 },
            Engine = CreateUpgradeAssembly(),
            ForcedInduction= CreateUpgradeAssembly(),
            Drivetrain = CreateUpgradeAssembly(),
            Intake = CreateUpgradeAssembly(),
            Tires = CreateUpgradeAssembly(),
            Weight = CreateUpgradeAssembly(),
            Nitro = CreateUpgradeAssembly(),
        };
        return upgrades;
    }

	/// <summary>
	/// A single power unit worth 10 with an empty price, and a power share of 10, with POWER as the
	/// primary attribute.
	/// </summary>
	private EVTELIX.Network.Thrift.Model.UpgradeAssembly CreateUpgradeAssembly()
	{
        var assembly = new EVTELIX.Network.Thrift.Model.UpgradeAssembly
        {
            Unit_1 = new EVTELIX.Network.Thrift.Model.UpgradeAttributes { Power = 10, Price = new Price() },
			Primary = UpgradeAttribute.POWER,
			Share = new EVTELIX.Network.Thrift.Model.UpgradeAttributes { Power = 10 }
		};
        return assembly;
	}

	/// <summary>
	/// The name is the localized label for the event type's enum name, null while localization is
	/// inactive. Tournaments always use a half mile. Other types take random.Next() % 4; since Next
	/// is non-negative, that is a value 0 to 3 cast to Distance. Each event is created as assigned
	/// with two races.
	/// </summary>
	public GameEvent CreateEvent(EVTELIX.Network.Thrift.Model.EventType type, bool isReaction = false)
	{
		return new GameEvent(new EVTELIX.Network.Thrift.Model.Event
		                     	{
			Id = NextId, Type = type,	Name = GetLabel(type.ToString()), 
			State = EventState.ASSIGNED, IsReactionEnabled = isReaction,
			Distance = (type == EVTELIX.Network.Thrift.Model.EventType.TOURNAMENT ? Distance.HALF_MILE : (Distance)(random.Next() % 4)),
			RaceCount = 2
		                     	});
	}

	/// <summary>
	/// Every call adds ten rims, five tints and five paints, each with a new id. Colors come from
	/// the shared counter, so with nothing drawn before, the first call gives tints 1000 to 5000
	/// and paints 6000 to 10000, and the next car continues from 11000.
	/// </summary>
	public EVTELIX.Network.Thrift.Model.Customizations CreateCustomizations()
	{
		EVTELIX.Network.Thrift.Model.Customizations customisations = new EVTELIX.Network.Thrift.Model.Customizations();

		customisations.Rims = new List<EVTELIX.Network.Thrift.Model.CustomizationAsset> { new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk1" } };
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk2" });		
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk3" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk4" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk5" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk6" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk7" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk8" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk9" });
		customisations.Rims.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = "disk10" });

		customisations.StockTints = new List<EVTELIX.Network.Thrift.Model.CustomizationColor>{ new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor } };
			customisations.StockTints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor });
			customisations.StockTints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor });
			customisations.StockTints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor });
			customisations.StockTints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor });

		customisations.StockPaints = new List<EVTELIX.Network.Thrift.Model.CustomizationColor> { new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor, FinishType = PaintFinishType.NORMAL } };
			customisations.StockPaints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor, FinishType = PaintFinishType.NORMAL});
			customisations.StockPaints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor, FinishType = PaintFinishType.NORMAL});
			customisations.StockPaints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor, FinishType = PaintFinishType.NORMAL});
			customisations.StockPaints.Add(new EVTELIX.Network.Thrift.Model.CustomizationColor { Id = NextId, Color = NextColor, FinishType = PaintFinishType.NORMAL });

        // Every PaintDetail and PaintFinishType pair is set to 0.
        customisations.CustomPaints = new Dictionary<PaintDetail, Dictionary<PaintFinishType, int>>();
	    foreach (PaintDetail detailValue in Enum.GetValues(typeof(PaintDetail)))
	    {
            customisations.CustomPaints[detailValue] = new Dictionary<PaintFinishType, int>();
	        foreach (PaintFinishType finishValue in Enum.GetValues(typeof(PaintFinishType)))
	            customisations.CustomPaints[detailValue][finishValue] = 0;
	    }

		// One decal for each id in DecalIdTable.idArray, each with its own id.
		customisations.Decals = new List<EVTELIX.Network.Thrift.Model.CustomizationAsset>();
        foreach (string decal in DecalIdTable.idArray)
        {
            customisations.Decals.Add(new EVTELIX.Network.Thrift.Model.CustomizationAsset { Id = NextId, AssetName = decal });
        }
		return customisations;
	}

    /// <summary>
    /// Four clans with ids 0 to 3. Points rise 0, 100, 300, 666 while the coefficient falls 100,
    /// 50, 25, 0. Time left is 5000 minutes.
    /// </summary>
    public ClanRaceStats CreateClanRaceStats()
    {
        var clanRaceStats = new ClanRaceStats
                   {
                       ClanStats = new List<ClanStats> { new ClanStats(), new ClanStats(), new ClanStats(), new ClanStats() },
                    };

        clanRaceStats.ClanStats[0].ClanId = 0;
        clanRaceStats.ClanStats[1].ClanId = 1;
        clanRaceStats.ClanStats[2].ClanId = 2;
        clanRaceStats.ClanStats[3].ClanId = 3;

        clanRaceStats.ClanStats[0].ClanPoints = 0L;
        clanRaceStats.ClanStats[1].ClanPoints = 100L;
        clanRaceStats.ClanStats[2].ClanPoints = 300L;
        clanRaceStats.ClanStats[3].ClanPoints = 666L;

        clanRaceStats.ClanStats[0].Coefficient = 100;
        clanRaceStats.ClanStats[1].Coefficient = 50;
        clanRaceStats.ClanStats[2].Coefficient = 25;
        clanRaceStats.ClanStats[3].Coefficient = 0;

        clanRaceStats.TimeLeftMinutes = 5000;
        return clanRaceStats;
    }

    /// <summary>
    /// Fixed member stats: 500 clan points and a funds award of 19999.
    /// </summary>
    public ClanMemberStats CreateClanMemberStats()
    {
        var clanMemberStats = new ClanMemberStats { ClanPoints = 500, FundsAward = 19999 };
        return clanMemberStats;
    }
}
