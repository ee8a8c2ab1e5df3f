/*
 * Serves game events and races locally, with no server round trip. Each request is answered by
 * building objects through offlineModeManager and calling the success callback before the method
 * returns. The current event is created on first read, so PrepareRace can attach its response even
 * when no event was chosen. A race that ends normally rolls random awards and merges them into the
 * settings profile: consumables stack on existing entries and blueprint items are appended.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

public class OfflineGameEventManager : GameEventManager
{
	public override GameEvent CurrentEvent
	{
		get
		{
			// The first read of an unset event creates a training event and caches it through the
			// base setter. The second argument is true only while the loaded scene is named
			// "RaceReaction".
			return base.CurrentEvent ?? (base.CurrentEvent = offlineModeManager.CreateEvent(EventType.TRAINING,
				                                                 Application.loadedLevelName == "RaceReaction"));
		}
		set { base.CurrentEvent = value; }
	}

	public override void LoadEvents(PlayerCar playerCar, Action callback)
	{
		var events = new List<GameEvent>();

		// Builds one event per EventType value, in enum order.
		foreach (EventType eventType in Enum.GetValues(typeof(EventType)))
		{
			var item = offlineModeManager.CreateEvent(eventType, false);
			events.Add(item);
		}

		playerCar.Events = events;
		// The next activation is set ten minutes ahead of the local clock, and the sync time is
		// stamped from the same clock.
		playerCar.NextEventActivationTime = DateTime.Now.AddMinutes(10);
		playerCar.LastEventsSync = DateTime.Now;
		callback();
	}

	public override void StartRace(PlayerCar playerCar, Action<RaceStartContext> onSuccess, Action onError)
	{
		var context = new RaceStartContext();

		context.Response = new RaceStartResponse();
		context.Response.RepairCost = 0;
		context.Response.MaintenanceCost = 0;
		context.Game = offlineModeManager.CreateOpponentGame();
		// A preset offline opponent car is used ahead of a freshly created one.
		context.OpponentCar = offlineOpponentCar ?? offlineModeManager.CreatePlayerCar(null);

		onSuccess(context);
	}

	public override void EndRace(PlayerCar playerCar, RaceDetails raceDetails, Action<RaceAwards, bool> onSuccess, Action onError, int opponentRaceTime = 0,
		bool noVerification = false, bool engineBlown = false)
	{
		RaceAwards awards;

		// A blown engine flags the car and returns empty awards, so the profile is left unchanged.
		if (engineBlown)
		{
			playerCar.EngineBlown = true;
			awards = new RaceAwards();
		}
		else
		{
			awards = CreateRaceAwards(playerCar);
			AddAwardsToProfile(awards);
		}

		onSuccess(awards, false);
	}

	public override void PrepareRace(PlayerCar playerCar, Action<RacePrepareResponse> onSuccess)
	{
		var response = new RacePrepareResponse();
		response.RaceCache = new RaceCache();
		response.RaceCache.OpponentGame = offlineModeManager.CreateOpponentGame();

		// Reading CurrentEvent here may create the training event, so the response always has an
		// event to attach to.
		CurrentEvent.RacePrepareResponse = response;

		onSuccess(response);
	}

	private RaceAwards CreateRaceAwards(PlayerCar playerCar)
	{
		RaceAwards awards = new RaceAwards();

		awards.ClanPoints = UnityEngine.Random.Range(0, 1);

		awards.Consumables = new Dictionary<Consumable, int>();

		// Unity's integer Range excludes its upper bound, so this gives 1 to 7. Consumables are
		// keyed 1 through that count (a count of 3 gives keys 1, 2 and 3), so Add never meets a
		// duplicate key.
		int consumablesCount = UnityEngine.Random.Range(1, 8);

		for (int i = 0; i < consumablesCount; i++)
		{
			awards.Consumables.Add((Consumable) (i + 1), UnityEngine.Random.Range(1, 8));
		}

		awards.CollectedInventoryItems = new List<InventoryItem>();

		int inventoryItemsCount = UnityEngine.Random.Range(1, 2);
		for (int i = 0; i < inventoryItemsCount; i++)
		{
			var ub = new UpgradeBlueprint();
			ub.CarId = playerCar.StockCar.Id;
			// Category falls in 0 to 5 and Unit in 0 to 3, since the upper bound is exclusive.
			ub.Category = (UpgradeCategory) UnityEngine.Random.Range(0, 6);
			ub.Unit = (UpgradeUnit) UnityEngine.Random.Range(0, 4);

			ub.Schema = 4096; // Schema_A: the offline upgrades carry one attribute (power)
			ub.PlusPoints = UnityEngine.Random.Range(1, 3);

			var item = new InventoryItem();
			item.Id = i;
			item.UpgradeBlueprint = ub;

			awards.CollectedInventoryItems.Add(item);
		}

		return awards;
	}

	private void AddAwardsToProfile(RaceAwards awards)
	{
		_settings.Profile.ClanPoints += awards.ClanPoints;

		foreach (var consumable in awards.Consumables)
		{
			AddConsumableToProfile(consumable.Key, consumable.Value);
		}

		foreach (var item in awards.CollectedInventoryItems)
		{
			// Only items with a blueprint set are appended; consumables were already merged above.
			if (item.__isset.upgradeBlueprint)
				_settings.Profile.InventoryItems.Add(item);
		}
	}

	private void AddConsumableToProfile(Consumable consumable, int amount)
	{
		// The first profile item holding the same consumable absorbs the amount, so awarding 2 to
		// a stack of 3 leaves 5. Otherwise a new item with Id 0 is appended.
		foreach (var item in _settings.Profile.InventoryItems)
		{
			if (item.__isset.consumable && item.Consumable == consumable)
			{
				item.Amount += amount;
				return;
			}
		}

		var newInventoryItem = new InventoryItem();
		newInventoryItem.Id = 0;
		newInventoryItem.Consumable = consumable;
		newInventoryItem.Amount = amount;
		_settings.Profile.InventoryItems.Add(newInventoryItem);
	}
}
