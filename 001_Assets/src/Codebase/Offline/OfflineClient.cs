/*
 * Answers for the network client when offline: each call runs synchronously against
 * settings_.Profile and the offline mode manager and invokes onSuccess before returning, or
 * onFailure when Charge finds a price cannot be paid. Paid requests charge first and change
 * nothing else if that fails. Changes made through Store are merged into the profile as a response
 * would be, while other changes edit the profile and its cars in place. Entry builds the nested
 * upgrade dictionaries on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using EVTELIX.Util;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using Profile2 = EVTELIX.Network.Thrift.Model.Profile;

// The server of offline mode: answers every request from the local profile and opens no connection.
public class OfflineClient : EVTELIX.Network.Client
{
	/// <summary>
	/// Every login and registration answers with this one id.
	/// </summary>
	private const long OfflineUserId = -1;

	[Inject]
	private OfflineModeManager offlineModeManager_;

	public override void RegisterUserAndLogin(Action<long, byte[]> onSuccess, Action<Exception> onFailure)
	{
		// A fresh password each time; no account is kept.
		onSuccess(OfflineUserId, Password.GeneratePassword());
	}

	public override void Login(long userId, byte[] passwordHash, Action<bool> onSuccess, Action<Exception> onFailure)
	{
		// Any id and hash are accepted.
		onSuccess(true);
	}

	public override void Login(string usernameOrEmail, byte[] passwordHash, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
	{
		// The caller's hash is rehashed with the offline id.
		onSuccess(OfflineUserId, Password.RehashPassword(passwordHash, OfflineUserId));
	}

	public override void FacebookLogin(string accessToken, Action<long, byte[]> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(OfflineUserId, Password.GeneratePassword());
	}

	public override void Sync(SyncRequest request, Action<SyncResponse> onSuccess, Action<Exception> onFailure)
	{
		// Only the current time is filled in, so the caller has nothing else to merge.
		onSuccess(new SyncResponse { Time = DateTime.Now.ToUnixTimestamp() });
	}

	public override void SyncEvents(PlayerCar playerCar, Action onSuccess, Action<Exception> onFailure)
	{
		onSuccess();
	}

	public override void PurchaseCar(Price price, int carId, string newCarName, Action<PlayerCar> onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		// settings_.Cars is indexed by car id, and the manager builds the new player car from that
		// stock car.
		var playerCar = offlineModeManager_.CreatePlayerCar(settings_.Cars[carId]);
		// An empty name keeps the one the manager gave.
		if (!string.IsNullOrEmpty(newCarName))
			playerCar.Name = newCarName;
		settings_.Profile.PlayerCars.Add(playerCar);
		onSuccess(playerCar);
	}

	public override void ChangePlayerCarName(PlayerCar playerCar, string name, Action onSuccess, Action<Exception> onFailure)
	{
		playerCar.Name = name;
		onSuccess();
	}

	public override void Customize(PlayerCar playerCar, Customization customization, Price price, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		// The whole customization is replaced, not merged.
		playerCar.Customization = customization;
		onSuccess();
	}

	public override void Upgrade(EVTELIX.Upgrade upgrade, Price price, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		var car = upgrade.PlayerCar.ThriftPlayerCar;
		int id;
		// An upgrade the car already owns, or a stock one, keeps its id and only becomes active
		// again.
		if (upgrade.IsPurchasedUpgrade() || upgrade.IsStockUpgrade())
		{
			id = upgrade.UpgradeId.Value;
		}
		else
		{
			// Anything else is a new purchase: it gets a fresh id and a record under its category
			// and unit, built from the default schema, or from a blueprint's schema and plus
			// points.
			id = offlineModeManager_.NextId;
			var blueprint = upgrade.IsBlueprintUpgrade() ? upgrade.BlueprintItem.UpgradeBlueprint : null;
			if (car.PurchasedUpgrades == null)
				car.PurchasedUpgrades = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, Dictionary<int, PlayerCarUpgrade>>>();
			Entry(Entry(car.PurchasedUpgrades, upgrade.Category), upgrade.Unit)[id] = blueprint == null
				? new PlayerCarUpgrade { Schema = upgrade.DefaultSchema.Value }
				: new PlayerCarUpgrade { Schema = blueprint.Schema, PlusPoints = blueprint.PlusPoints };
			// A used blueprint leaves the inventory.
			if (blueprint != null)
				settings_.Profile.InventoryItems.Remove(upgrade.BlueprintItem);
		}
		if (car.ActiveUpgrades == null)
			car.ActiveUpgrades = new Dictionary<UpgradeCategory, Dictionary<UpgradeUnit, int>>();
		// There is one active id per category and unit, so this replaces whatever was installed
		// there.
		Entry(car.ActiveUpgrades, upgrade.Category)[upgrade.Unit] = id;
		onSuccess();
	}

	public override void GearboxTune(PlayerCar playerCar, Dictionary<GearboxTuningPreset, GearboxTuning> tuningPresets, GearboxTuning activeTuning, int? overRevLimit,
		Action onSuccess, Action<Exception> onFailure)
	{
		if (activeTuning != null)
		{
			playerCar.ThriftPlayerCar.ActiveTuning = activeTuning;
			// Edits go into a clone, so the previous Details object is left as it was.
			playerCar.Details = playerCar.Details.Clone();
			playerCar.Details.FinalDrive = activeTuning.FinalDrive;
			playerCar.Details.Gears = new List<int>(activeTuning.Gears);
		}
		// Null or empty presets keep the stored ones.
		if (tuningPresets != null && tuningPresets.Count > 0)
			playerCar.ThriftPlayerCar.TuningPresets = new Dictionary<GearboxTuningPreset, GearboxTuning>(tuningPresets); // a copy: the screen clears its own
		// Null leaves the over-rev limit as it was.
		if (overRevLimit != null)
			playerCar.OverRevLimiter = overRevLimit.Value;
		onSuccess();
	}

	public override void SendRacePrepare(RacePrepareRequest request, Action<RacePrepareResponse> onSuccess, Action<Exception> onFailure)
	{
		// Every race is against an opponent the manager creates locally.
		onSuccess(new RacePrepareResponse { RaceCache = new RaceCache { OpponentGame = offlineModeManager_.CreateOpponentGame() } });
	}

	public override void SendRaceStart(RaceStartRequest request, Action<RaceStartResponse> onSuccess, Action<Exception> onFailure)
	{
		// Races cost nothing offline.
		onSuccess(new RaceStartResponse { RepairCost = 0, MaintenanceCost = 0 });
	}

	public override void SendRaceEnd(RaceEndRequest request, Action<RaceEndResponse> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(new RaceEndResponse());
	}

	public override void UpdateProfile(UpdateProfileRequest request, Action<UpdateProfileResponse> onSuccess, Action<Exception> onFailure)
	{
		var update = new Profile2();
		// Only the fields the request marks as set are copied, and a new email also resets its
		// confirmation.
		if (request.__isset.email)
		{
			update.Email = request.Email;
			update.EmailConfirmed = false;
		}
		if (request.__isset.subscribedToMarketingBullshit)
			update.SubscribedToMarketingBullshit = request.SubscribedToMarketingBullshit;
		Store(update);
		onSuccess(new UpdateProfileResponse());
	}

	public override void SendMail(Mail mail, bool keepInSentBox, Action<SendMailResponse> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(new SendMailResponse());
	}

	public override void CheckMail(MailBoxType mailBoxType, int existingMailsCount, long lastMailId, Action<bool> onSuccess, Action<Exception> onFailure)
	{
		// No mail exists offline, so the mail calls answer false or empty.
		onSuccess(false);
	}

	public override void SyncMail(MailBoxType mailBoxType, List<long> existingMails, List<long> deletedMails, Action<SyncMailResponse> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(new SyncMailResponse { AddedMails = new List<Mail>() });
	}

	public override void GetLeaderboard(int? eventID, Distance distance, CarClassTierKey classAndTier, int? carId,
		Action<LeaderboardResponse> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(new LeaderboardResponse { Leaderboard = new List<LeaderboardEntry>() });
	}

	// Store receipts are checked by the server only: offline none is credited.
	public override void Purchase(List<EVTELIX.Network.Thrift.Model.GooglePurchase> purchases, Action<IEnumerable<string>> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(Enumerable.Empty<string>());
	}

	public override void Purchase(List<EVTELIX.Network.Thrift.Model.StoreKitTransaction> transactions, Action<IEnumerable<string>> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(Enumerable.Empty<string>());
	}

	public override void GetClanStats(int eventId, Action<ClanRaceStats> onSuccess, Action<Exception> onFailure)
	{
		onSuccess(offlineModeManager_.CreateClanRaceStats());
	}

	public override void PasswordReset(string usernameOrEmail, Action<bool> onSuccess, Action<Exception> onFailure)
	{
		// No reset can be sent offline.
		onSuccess(false);
	}

	public override void PurchaseSlots(int quantity, Price price, List<int> pendingItems, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		var profile = settings_.Profile;
		var pending = profile.PendingInventoryItems ?? new List<InventoryItem>();
		var items = profile.InventoryItems;
		// Pending items whose ids are listed move into the inventory list itself; a null id list
		// moves none.
		items.AddRange(pending.Where(i => pendingItems != null && pendingItems.Contains(i.Id)));
		// Purchased slots are the total beyond the config's base plus the new quantity: with 30 in
		// total, a base of 20 and 10 bought, 20 purchased slots are stored. The pending list keeps
		// only the items not moved.
		Store(new Profile2
		{
			InventoryPurchasedSlots = profile.InventorySlotsTotal - settings_.Config.InventorySlots + quantity,
			InventoryItems = items,
			PendingInventoryItems = pending.Where(i => !items.Contains(i)).ToList()
		});
		onSuccess();
	}

	/// <summary>
	/// Nothing is charged: a sale adds the price to funds and premium funds.
	/// </summary>
	public override void SellItems(List<InventoryItem> items, Price price, Action onSuccess, Action<Exception> onFailure)
	{
		var profile = settings_.Profile;
		foreach (var sold in items)
		{
			var own = profile.InventoryItems.FirstOrDefault(i => i.Id == sold.Id);
			// A consumable loses the sold amount and is removed once that reaches 0 or less (5
			// less 2 keeps 3, 5 less 5 removes it); any other item is removed whole, and ids not
			// found are skipped.
			if (own != null && (!own.__isset.consumable || (own.Amount -= sold.Amount) <= 0))
				profile.InventoryItems.Remove(own);
		}
		if (price != null)
		{
			profile.Funds += price.Amount;
			profile.PremiumFunds += price.PremiumAmount;
		}
		onSuccess();
	}

	public override void VideoOffer(CrewSpeciality crewToAwake, Action onSuccess, Action<Exception> onFailure)
	{
		var member = settings_.Profile.GetCrewMember(crewToAwake);
		// Moves the last use back by the cooldown, so the member is ready again at once.
		if (member != null)
			member.LastUseTime = DateTime.Now.ToUnixTimestamp() - member.CooldownInSeconds;
		onSuccess();
	}

	public override void Transition(PlayerCar playerCar, Price transitionPrice, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(transitionPrice, onFailure))
			return;
		var stockCar = playerCar.StockCar;
		// The car changes model only if it has a transition target that settings_.Cars holds; the
		// price and the mechanic's use are spent either way.
		if (stockCar.HasTransitiveTo && settings_.Cars[stockCar.TransitiveTo] != null)
			playerCar.ThriftPlayerCar.CarId = stockCar.TransitiveTo;
		UseCrewMember(CrewSpeciality.MECHANIC);
		onSuccess();
	}

	public override void CrewUseDriver(Price price, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		UseCrewMember(CrewSpeciality.RACER);
		onSuccess();
	}

	public override void CrewUseManager(Price price, int? itemPriceID, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		// The free variant, with no price id, is the manager's 3 races (ScreenCrewMemberManagerController).
		int? id = itemPriceID;
		// A 10-race or 50-race price id gives that many races, and any other id gives 200.
		int races = id == null ? 3 : id == network_commonConstants.CREW_MANAGER_10_RACES_PRICE_ID ? 10 : id == network_commonConstants.CREW_MANAGER_50_RACES_PRICE_ID ? 50 : 200;
		Store(new Profile2 { ManagerRacesCount = settings_.Profile.ManagerRacesCount + races });
		UseCrewMember(CrewSpeciality.MANAGER);
		onSuccess();
	}

	public override void CrewUsePromoter(PlayerCar playerCar, Price price, EventType creatingEventType, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		// The new event is appended on a new list, which replaces the car's events.
		playerCar.Events = playerCar.Events.Concat(new[] { offlineModeManager_.CreateEvent(creatingEventType) }).ToList();
		UseCrewMember(CrewSpeciality.PROMOTER);
		onSuccess();
	}

	public override void RepairEngine(PlayerCar playerCar, Price price, Action onSuccess, Action<Exception> onFailure)
	{
		if (!Charge(price, onFailure))
			return;
		playerCar.EngineBlown = false;
		onSuccess();
	}

	// Takes the price from the profile as the server does, or answers its refusal.
	private bool Charge(Price price, Action<Exception> onFailure)
	{
		var profile = settings_.Profile;
		// A null price is free. A refusal names funds first, then premium funds, then consumables,
		// so a price short on both funds is reported as PURCHASE_NOT_ENOUGH_FUNDS.
		if (price == null)
			return true;
		if (!price.IsEnough(profile))
		{
			onFailure(ToException(!price.IsEnoughFunds(profile) ? ResponseError.PURCHASE_NOT_ENOUGH_FUNDS
				: !price.IsEnoughPremiumFunds(profile) ? ResponseError.PURCHASE_NOT_ENOUGH_PREMIUM_FUNDS : ResponseError.PURCHASE_NOT_ENOUGH_CONSUMABLES));
			return false;
		}
		profile.Funds -= price.Amount;
		profile.PremiumFunds -= price.PremiumAmount;
		// Each consumable's amount is taken from every inventory item of that consumable.
		if (price.Consumables != null)
			foreach (var consumable in price.Consumables)
				foreach (var item in profile.InventoryItems.Where(i => i.__isset.consumable && i.Consumable == consumable.Key))
					item.Amount -= consumable.Value;
		return true;
	}

	private void UseCrewMember(CrewSpeciality speciality)
	{
		var member = settings_.Profile.GetCrewMember(speciality);
		// Stamping the current time starts the member's cooldown, which VideoOffer later shortens.
		if (member != null)
			member.LastUseTime = DateTime.Now.ToUnixTimestamp();
	}

	// Merges the fields set in the update into the profile, as a server's answer would; offline unlocks live only in Locks, so they stay.
	private void Store(Profile2 update)
	{
		var profile = settings_.Profile;
		var locks = profile.Locks;
		// The update carries the profile's current version into the merge.
		update.Version = profile.Version;
		profile.Update(update, false);
		profile.Locks = locks;
	}

	/// <summary>
	/// Returns the value under key, first creating and storing a new one when it is missing.
	/// </summary>
	private static V Entry<K, V>(Dictionary<K, V> dictionary, K key) where V : new()
	{
		V value;
		if (!dictionary.TryGetValue(key, out value))
			dictionary[key] = value = new V();
		return value;
	}
}
