/*
 * Extends the race statistics with the player-only outcome: the car's stored record for the race
 * distance, the finish verdict and the server awards. Award collections are split out lazily on
 * first read by SeparateAwards. Every award property and WonSomething call it, so the collections
 * reflect Awards as set by FillFinishData before that first read. CollectBlueprint then moves
 * blueprint items from the pending list to the collected one.
 */
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

public class FullPlayerStatistics : FullStatistics
{
    public bool Winner { get; private set; }
    public bool IsManagerUsed { get; private set; }

    public RaceAwards Awards { get; private set; }

    public bool NoAwards;
    public bool EngineBlown;
    public bool EngineStalled;

    public PlayerCarRecords RaceRecord { get; private set; }
    /// <summary>
    /// Calls the base first because RaceDistance is derived from the meters it stores; the record
    /// lookup uses that rounded-up distance.
    /// </summary>
    public override void CarStart(float distanceInMeters)
    {
        base.CarStart(distanceInMeters);
        RaceRecord = PlayerCar.GetRecord(RaceDistance);
    }

    public void FillFinishData(float time, RaceAwards awards, bool isManagerUsed)
    {
        Awards = awards;
        IsManagerUsed = isManagerUsed;

        // TimeEnd stays -1 until CarFinish, so an unfinished car never wins. A zero time argument
        // counts as a win, and ties go to the player: TimeEnd 10.2 against 10.5 wins.
        Winner = TimeEnd > 0 && (MathfUtils.IsZero(time) || TimeEnd <= time);
    }

    #region Helpers

    private void SeparateAwards()
    {
        // The split runs once and the flag is never cleared, so later changes to Awards are not
        // picked up.
        if (awardsSeparated)
            return;
        awardsSeparated = true;

        collectedConsumables.Clear();
        overflowConsumables.Clear();
        collectedBlueprintItems.Clear();
        pendingBlueprintItems.Clear();

        // Each collection is read only when its Thrift __isset flag is set, and inventory items
        // are kept only when they carry an upgrade blueprint.
        if (Awards != null && Awards.__isset.consumables)
        {
            foreach (var item in Awards.Consumables)
                collectedConsumables.Add(item.Key, item.Value);
        }

        if (Awards != null && Awards.__isset.consumablesOverflow)
        {
            foreach (var item in Awards.ConsumablesOverflow)
                overflowConsumables.Add(item.Key, item.Value);
        }

        if (Awards != null && Awards.__isset.collectedInventoryItems)
        {
            foreach (var item in Awards.CollectedInventoryItems)
            {
                if (item.__isset.upgradeBlueprint)
                    collectedBlueprintItems.Add(item);
            }
        }

        if (Awards != null && Awards.__isset.pendingInventoryItems)
        {
            foreach (var item in Awards.PendingInventoryItems)
            {
                if (item.__isset.upgradeBlueprint)
                    pendingBlueprintItems.Add(item);
            }
        }
    }

    #endregion Helpers

    #region Bonuses

    public bool WonSomething
    {
        get
        {
            // Both checks return before SeparateAwards, so the award collections are not built for
            // a race that yields nothing.
            if (NoAwards)
                return false;
			
            if (EngineBlown || EngineStalled)
                return false;
			
            SeparateAwards();
            return CollectedConsumables.Count > 0 || OverflowConsumables.Count > 0
                || CollectedBlueprintItems.Count > 0 || PendingBlueprintItems.Count > 0 || (Awards != null && Awards.ClanPoints > 0);
        }
    }

    private readonly Dictionary<Consumable, int> collectedConsumables = new Dictionary<Consumable, int>();

    public Dictionary<Consumable, int> CollectedConsumables
    {
        get
        {
            SeparateAwards();
            return collectedConsumables;
        }
    }
    private readonly Dictionary<Consumable, int> overflowConsumables = new Dictionary<Consumable, int>();

    public Dictionary<Consumable, int> OverflowConsumables
    {
        get
        {
            SeparateAwards();
            return overflowConsumables;
        }
    }

    private readonly List<InventoryItem> collectedBlueprintItems = new List<InventoryItem>();

    public List<InventoryItem> CollectedBlueprintItems
    {
        get
        {
            SeparateAwards();
            return collectedBlueprintItems;
        }
    }

    private readonly List<InventoryItem> pendingBlueprintItems = new List<InventoryItem>();

    public List<InventoryItem> PendingBlueprintItems
    {
        get
        {
            SeparateAwards();
            return pendingBlueprintItems;
        }
    }

    /// <summary>
    /// Moves an item only when it is pending and not yet collected, so repeated calls leave a
    /// single copy; matching uses the item's equality.
    /// </summary>
    public void CollectBlueprint(InventoryItem item)
    {
        if (PendingBlueprintItems.Contains(item) && ! CollectedBlueprintItems.Contains(item))
        {
            PendingBlueprintItems.Remove(item);
            CollectedBlueprintItems.Add(item);
        }
    }

    private bool awardsSeparated;

    #endregion Bonuses
}
