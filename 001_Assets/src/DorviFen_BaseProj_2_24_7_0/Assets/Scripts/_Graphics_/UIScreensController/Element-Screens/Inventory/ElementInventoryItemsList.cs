/*
 * Builds a grid of inventory cards under this object from either the profile's inventory (all
 * items, consumables only, or blueprints only) or the current race statistics, and passes card
 * presses on to whichever controller or list is assigned. Each Init method clears the old cards
 * and restores the panel position and clip range saved in Awake. It then spawns one card per
 * qualifying entry through SpawnItem, which appends the card to items. The inventory views finish
 * in FillAndArrange, which pads the grid and lays it out, while InitAwards positions its cards
 * itself in one row. Selection, SelectFirst and RemoveItem all work over the shared items list, so
 * card order there is both layout order and selection order.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

[RequireComponent(typeof(UIDraggablePanel))]
public class ElementInventoryItemsList : MonoBehaviour
{
    [InjectAttribute]
    private UIAssetManager uiAssetManager;

    [InjectAttribute]
    private EVTELIX.Settings settings;

    [SerializeField]
    private ScreenInventoryListAbstractController InventoryController;

    [SerializeField]
    private ElementInventoryList inventoryList;

    /// <summary>
    /// Above this many cards the draggable panel is enabled and the grid starts at y 0 instead of
    /// 140; with the default of 8, a ninth card turns scrolling on.
    /// </summary>
    [SerializeField]
    private int MaxItemsCountPerPage = 8;

    private UIDraggablePanel panel;
    private FullPlayerStatistics playerStatistics;
    private readonly List<ElementInventoryItem> items = new List<ElementInventoryItem>();
    /// <summary>
    /// Baseline position and clip range, captured in Awake so that Clear can undo any offset that
    /// dragging left on the panel.
    /// </summary>
    private Vector3 panelLocalPos;
    private Vector4 panelClipping;

    private UIDraggablePanel Panel
    {
        get {
            // RequireComponent on the class guarantees the component exists, so this lookup runs
            // once and the result is cached.
            if (panel == null) { panel = GetComponent<UIDraggablePanel>(); }
            return panel;
        }
    }

    private FullPlayerStatistics PlayerStatistics
    {
        get {
            // Read from the race only while the cached value is null; once cached, later reads
            // return the same object even if the race's statistics change.
            if (playerStatistics == null) { playerStatistics = Race.PlayerStatistics; }
            return playerStatistics;
        }
    }

    private void Awake()
    {
        panelLocalPos = transform.localPosition;
        panelClipping = GetComponent<UIPanel>().clipRange;
    }

    public void Clear() {
        items.Clear();
        foreach (Transform child in transform) {
            child.gameObject.SetActive(false);
            // Destroy only takes effect at the end of the frame, so deactivating first hides old
            // cards at once and they never show next to the newly spawned ones.
            Destroy(child.gameObject);
        }
        // Puts the panel back where Awake found it, undoing any scroll from a previous fill.
        transform.localPosition = panelLocalPos;
        GetComponent<UIPanel>().clipRange = panelClipping;
    }
    
    public void InitAll()
    {
        // Injection runs before uiAssetManager and settings are read just below.
        DependencyInjector.Inject(this);

        Clear();
        GameObject prefab = uiAssetManager.GetPrefab("Element-Inventory-Item");
        int itemsCount = 0;

        foreach (InventoryItem inventoryItem in settings.Profile.InventoryItems) {
            // Consumables with a zero amount get no card and are not counted.
            if (inventoryItem.__isset.consumable && inventoryItem.Amount > 0) {
                ElementInventoryItem.ItemType type = ElementInventoryItem.GetItemTypeOfConsumable(inventoryItem.Consumable);
                SpawnItem(prefab, type, inventoryItem.Amount, null, false, inventoryItem);
                itemsCount++;
            }
            else if (inventoryItem.__isset.upgradeBlueprint) {
                // Blueprint entries always show as a single card with count 1.
                SpawnItem(prefab, ElementInventoryItem.ItemType.Blueprint, 1, inventoryItem.UpgradeBlueprint, false, inventoryItem);
                itemsCount++;
            }
        }
        // Owned cards plus free slots, e.g. 5 cards and 3 free slots give 8 cards (3 of them
        // empty) plus the purchase-slot card FillAndArrange adds, nine in all.
        int nSlotsForPurchaseSpawn = itemsCount + settings.Profile.InventorySlotsAvailable;
        FillAndArrange(prefab, nSlotsForPurchaseSpawn);
    }

    public void InitConsumables() {
        DependencyInjector.Inject(this);
        
        Clear();
        GameObject prefab = uiAssetManager.GetPrefab("Element-Inventory-Item");
        int itemsCount = 0;
        foreach (InventoryItem inventoryItem in settings.Profile.InventoryItems) {
            if (inventoryItem.__isset.consumable && inventoryItem.Amount > 0) {
                ElementInventoryItem.ItemType type = ElementInventoryItem.GetItemTypeOfConsumable(inventoryItem.Consumable);
                SpawnItem(prefab, type, inventoryItem.Amount, null, false, inventoryItem);
                itemsCount++;
            }
        }
        // The number of Consumable kinds caps the slots shown in this view, e.g. 4 kinds, 2 owned
        // stacks and 5 free slots give min(4, 7) = 4 slots, so 2 empty cards.
        int MaxConsumables = System.Enum.GetValues(typeof(Consumable)).Length;
        int nSlotsForPurchaseSpawn = Mathf.Min(MaxConsumables, itemsCount + settings.Profile.InventorySlotsAvailable);
        // Max keeps the target at or above the cards already spawned.
        int totalSlots = Mathf.Max(itemsCount, nSlotsForPurchaseSpawn);
        // Consumable view never gets a purchase-slot card.
        FillAndArrange(prefab, totalSlots, false);
    }

    public void InitBlueprints() {
        DependencyInjector.Inject(this);
        
        Clear();
        GameObject prefab = uiAssetManager.GetPrefab("Element-Inventory-Item");
        int itemsCount = 0;
        foreach (InventoryItem inventoryItem in settings.Profile.InventoryItems) {
            if (inventoryItem.__isset.upgradeBlueprint) {
                SpawnItem(prefab, ElementInventoryItem.ItemType.Blueprint, 1, inventoryItem.UpgradeBlueprint, false, inventoryItem);
                itemsCount++;
            }
        }
        int nSlotsForPurchaseSpawn = itemsCount + settings.Profile.InventorySlotsAvailable;
        FillAndArrange(prefab, nSlotsForPurchaseSpawn);
    }

    public void InitAwards()
    {
        // With no statistics it returns before Clear, so whatever cards were shown stay.
        if (PlayerStatistics == null) {
            return;
        }

        DependencyInjector.Inject(this);
        
        Clear();
        GameObject prefab = uiAssetManager.GetPrefab("Element-Inventory-Item");
        // в этой сетке центрального элемента (т.е параллелограма) нет, поэтому смещаем панель на такую высоту
        Vector3 spawnPos = new Vector3(0f, 140f, 0f);
        Vector3 bluePrintPos = new Vector3(0f, -140f, 0f);

        // Order of the row is clan points, collected consumables, overflow consumables, collected
        // blueprints, then pending blueprints; every card advances both x positions by 280.
        if (PlayerStatistics.Awards.ClanPoints > 0) {
            var clanPointsItem = SpawnItem(prefab, ElementInventoryItem.ItemType.RCPoints, PlayerStatistics.Awards.ClanPoints);
            clanPointsItem.CachedTransform.localPosition = spawnPos;
            spawnPos.x += 280;
            bluePrintPos.x += 280;
        }

        foreach (var item in PlayerStatistics.CollectedConsumables) {
            if (item.Value > 0) {
                ElementInventoryItem.ItemType type = ElementInventoryItem.GetItemTypeOfConsumable(item.Key);
                var element = SpawnItem(prefab, type, item.Value);
                element.CachedTransform.localPosition = spawnPos;
                spawnPos.x += 280;
                bluePrintPos.x += 280;
            }
        }

        foreach (var item in PlayerStatistics.OverflowConsumables) {
            if (item.Value > 0) {
                ElementInventoryItem.ItemType type = ElementInventoryItem.GetItemTypeOfConsumable(item.Key);
                // Overflow consumables get the overflow flag passed to the card.
                var element = SpawnItem(prefab, type, item.Value, null, true);
                element.CachedTransform.localPosition = spawnPos;
                spawnPos.x += 280;
                bluePrintPos.x += 280;
            }
        }

        foreach (var blueprint in PlayerStatistics.CollectedBlueprintItems) {
            var item = SpawnItem(prefab, ElementInventoryItem.ItemType.Blueprint, 1, blueprint.UpgradeBlueprint);
            item.CachedTransform.localPosition = spawnPos;
            spawnPos.x += 280;
            bluePrintPos.x += 280;
        }

        foreach (var blueprint in PlayerStatistics.PendingBlueprintItems) {
            var item = SpawnItem(prefab, ElementInventoryItem.ItemType.Blueprint, 1, blueprint.UpgradeBlueprint, true);
            item.CachedTransform.localPosition = spawnPos;
            // Under each pending blueprint goes a purchase-slot card that carries the pending
            // blueprint entry, at the same x.
            item = SpawnItem(prefab, ElementInventoryItem.ItemType.Purchase_Slot, 0, null, false, blueprint);
            item.CachedTransform.localPosition = bluePrintPos;
            spawnPos.x += 280;
            bluePrintPos.x += 280;
        }
    }

    /// <summary>
    /// Pads items with empty cards up to totalSlots, optionally appends one purchase-slot card,
    /// then places cards four per row (x 0, 280, 560, 840). Example with 9 cards: scrolling is on,
    /// rows start at y 0, -280 and -560, the last holding one card.
    /// </summary>
    private void FillAndArrange(GameObject prefab, int totalSlots, bool spawnPurchaseSlot = true)
    {
        while (items.Count < totalSlots) {
            SpawnItem(prefab, ElementInventoryItem.ItemType.Empty);
        }

        if (spawnPurchaseSlot) {
            SpawnItem(prefab, ElementInventoryItem.ItemType.Purchase_Slot);
        }

        // в этой сетке центрального элемента (т.е параллелограма) нет, поэтому смещаем панель на такую высоту
        Vector3 spawnPos = new Vector3(0f, 140f, 0f);
        if (items.Count > MaxItemsCountPerPage) {
            Panel.enabled = true;
            spawnPos.y = 0;
            Panel.ResetPosition();
        }
        else {
            // With eight or fewer cards dragging is off and the grid keeps the 140 offset.
            Panel.enabled = false;
        }
        foreach (ElementInventoryItem item in items) {
            item.CachedTransform.localPosition = spawnPos;
            spawnPos.x += 280;
            // Passing 840 means a fifth column, so it wraps to x 0 one row lower.
            if (spawnPos.x > 840) {
                spawnPos.x = 0;
                spawnPos.y -= 280;
            }
        }
        // Resetting again once cards are in their final places lets the panel fit the new layout.
        if (items.Count > MaxItemsCountPerPage) {
            Panel.ResetPosition();
        }
    }

    /// <summary>
    /// Instantiates the prefab under this transform, initialises it and appends it to items;
    /// returning the card lets InitAwards position it directly.
    /// </summary>
    private ElementInventoryItem SpawnItem(GameObject itemPrefab,
        ElementInventoryItem.ItemType itemType,
        int itemCount = 0,
        UpgradeBlueprint blueprint = null,
        bool overflow = false,
        InventoryItem inventoryItem = null)
    {
        GameObject card = itemPrefab.Instantiate(transform) as GameObject;
        ElementInventoryItem cardItem = card.GetComponent<ElementInventoryItem>();
        cardItem.Init(itemType, itemCount, blueprint, overflow, inventoryItem);
        items.Add(cardItem);
        return cardItem;
    }

    public void SelectFirst()
    {
        foreach (ElementInventoryItem cardItem in items) {
            // Empty cards are skipped, but a purchase-slot card can be the first match, and
            // SelectItem then starts a slot purchase for it.
            if (cardItem.Type != ElementInventoryItem.ItemType.Empty) {
                SelectItem(cardItem);
                break;
            }
        }
    }

    public void SelectItem(ElementInventoryItem pressedItem)
    {
        // Если дали не пустое место, и не тащили сетку - надо отображать информацию о плитке
        if (!Panel.currentMomentum.Equals(Vector3.zero)) { return; }

        // Purchase slots start the purchase only from the effect's callback, and notify both
        // receivers if both are assigned.
        if (pressedItem.Type == ElementInventoryItem.ItemType.Purchase_Slot) {
           pressedItem.PlayFX(delegate() {
                if (InventoryController != null)
                    InventoryController.PurchaseSlot(pressedItem);
                if (inventoryList != null)
                    inventoryList.PurchaseSlot();
            });
        }
        else {
            foreach (ElementInventoryItem cardObject in items) {
                // Marks only the pressed card; empty cards pressed directly are selected like any
                // other.
                cardObject.Selected = cardObject == pressedItem;
            }

            if (InventoryController != null)
                InventoryController.ShowItemInfo(pressedItem);
            if (inventoryList != null)
                inventoryList.ShowItemInfo(pressedItem);
        }
    }

    public void SelectNone()
    {
        foreach (ElementInventoryItem cardItem in items) {
            cardItem.Selected = false;
        }
    }

    public void RemoveItem(ElementInventoryItem removingItem)
    {
        // Cards not in items are ignored; remaining cards are not rearranged, so the gap stays
        // until the next Init.
        if (items.Contains(removingItem)) {
            removingItem.gameObject.SetActive(false);
			Destroy(removingItem.gameObject);
            items.Remove(removingItem);
        }
    }
}
