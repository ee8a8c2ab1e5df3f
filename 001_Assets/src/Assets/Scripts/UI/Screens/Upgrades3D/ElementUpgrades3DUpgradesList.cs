/*
 * Builds the draggable row of upgrade buttons for one category and unit of the current car, and
 * keeps that row in step with the installed and selected upgrade. InitList fills the row in a
 * fixed order: the schema-0 entry first, then the controller's default schema if there is one,
 * then purchased upgrades, then blueprint items, and finally an optional market button. Every
 * spawned button is kept in upgradeButtons. MarkInstalled, SelectInstalled and SelectUpgrade walk
 * that list, and SelectUpgrade passes the chosen upgrade on to the controller. InitList must run
 * first, because it injects the dependencies and builds the list the other methods use.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

[RequireComponent(typeof(ElementDraggablePanel))]
public class ElementUpgrades3DUpgradesList : MonoBehaviour
{
    [Inject]
    private Settings settings;
    [Inject]
    private UIAssetManager uiAssetManager;

    [SerializeField]
    private ScreenUpgrades3DController controller;
    [SerializeField]
    private string UpgradePrefabName = string.Empty;
    [SerializeField]
    private string UpgradeBlueprintPrefabName = string.Empty;
    [SerializeField]
    private Transform UpgradesContainerTransform;
    [SerializeField]
    private string MarketPrefabName=string.Empty;

    /// <summary>
    /// Holds the buttons in spawn order. The market button is included too, but Init is never
    /// called on it.
    /// </summary>
    private readonly List<ElementUpgrades3DUpgradeButton> upgradeButtons = new List<ElementUpgrades3DUpgradeButton>();

    public ScreenUpgrades3DController Controller
    {
        get
        {
            return controller;
        }
    }

    public void InitList(UpgradeCategory category, UpgradeUnit unit)
    {
        // The injected fields are null until this first runs.
        DependencyInjector.Inject(this);
        Clear();
        GameObject upgradePrefab = uiAssetManager.GetPrefab(UpgradePrefabName);
        if (upgradePrefab == null)
        {
            // Returning here leaves the row empty after Clear, and the panel is not reset.
            return;
        }
        GameObject bpUpgradePrefab = uiAssetManager.GetPrefab(UpgradeBlueprintPrefabName);
        if (bpUpgradePrefab == null)
        {
            return;
        }
        ElementDraggablePanel panel = GetComponent<ElementDraggablePanel>();
        panel.Reset();
        upgradeButtons.Clear();
        ElementUpgrades3DUpgradeButton button = SpawnButton(panel, upgradePrefab);
        button.Init(new Upgrade(settings.Profile.PlayerCars.CurrentCar, category, unit, 0));
        short? defaultUpgradeSchema = Controller.GetDefaultUpgradeSchema(category, unit);
        if (defaultUpgradeSchema != null)
        {
            button = SpawnButton(panel, upgradePrefab);
            button.Init(new Upgrade(settings.Profile.PlayerCars.CurrentCar, category, unit, defaultUpgradeSchema.Value));
        }
        Dictionary<int, PlayerCarUpgrade> purchasedUpgrades = settings.Profile.PlayerCars.CurrentCar.GetPurchasedUpgrades(category, unit);
        foreach (KeyValuePair<int, PlayerCarUpgrade> pair in purchasedUpgrades)
        {
            // Skips the purchased upgrade that matches the default schema, so the default does not
            // appear twice. When there is no default, every purchased upgrade gets a button.
            if (pair.Value.Schema != defaultUpgradeSchema || defaultUpgradeSchema == null)
            {
                button = SpawnButton(panel, upgradePrefab);
                button.Init(new Upgrade(settings.Profile.PlayerCars.CurrentCar, category, unit, pair.Key));
            }
        }
        List<InventoryItem> blueprints = Controller.GetBlueprintItems(settings.Profile.PlayerCars.CurrentCar.StockCar.Id, category, unit);
        foreach (InventoryItem blueprint in blueprints)
        {
            button = SpawnButton(panel, bpUpgradePrefab);
            button.Init(new Upgrade(settings.Profile.PlayerCars.CurrentCar, category, unit, blueprint));
        }
        GameObject marketPrefab=uiAssetManager.GetPrefab(MarketPrefabName);
        if (marketPrefab != null)
        {
            SpawnButton(panel, marketPrefab);
        }
        // Dragging is turned on only above three buttons. For example, schema 0, a default and the
        // market button make exactly three, so the row stays fixed.
        panel.SetMovementEnabled(upgradeButtons.Count > 3);
        panel.AlignLeft();
    }

    private void Clear()
    {
        // Only active objects are destroyed, so inactive children of the container survive.
        foreach (ElementUpgrades3DUpgradeButton button in upgradeButtons)
        {
            if (button.gameObject.activeSelf)
            {
                button.gameObject.SetActive(false);
                Destroy(button.gameObject);
            }
        }
        upgradeButtons.Clear();
        // Also removes active children of the container that were never tracked in upgradeButtons.
        foreach (Transform tf in UpgradesContainerTransform)
        {
            if (tf.gameObject.activeSelf)
            {
                tf.gameObject.SetActive(false);
                Destroy(tf.gameObject);
            }
        }
    }

    private ElementUpgrades3DUpgradeButton SpawnButton(ElementDraggablePanel panel,GameObject upgradeButtonPrefab)
    {
        ElementUpgrades3DUpgradeButton button = panel.AddPanelMember<ElementUpgrades3DUpgradeButton>(upgradeButtonPrefab);
        upgradeButtons.Add(button);
        return button;
    }

    public void MarkInstalled(short? schema)
    {
        foreach (ElementUpgrades3DUpgradeButton button in upgradeButtons)
        {
            // Blueprint buttons, and buttons without an Upgrade such as the market button, are
            // always marked not installed.
            button.MarkInstalled(button.Upgrade != null && !button.Upgrade.IsBlueprintUpgrade() && button.Upgrade.GetSchema() == schema);
        }
    }

    public void SelectInstalled(short? schema)
    {
        foreach (ElementUpgrades3DUpgradeButton button in upgradeButtons)
        {
            if (button != null && !button.Upgrade.IsBlueprintUpgrade())
            {
                short? buttonSchema = button.Upgrade.GetSchema();
                // The first non-blueprint match is selected and the search stops there. If nothing
                // matches, the current selection is left unchanged.
                if (buttonSchema == schema)
                {
                    SelectUpgrade(button);
                    break;
                }
            }
        }
    }

    public void SelectUpgrade(ElementUpgrades3DUpgradeButton selectedUpgradeButton)
    {
        foreach (ElementUpgrades3DUpgradeButton button in upgradeButtons)
        {
            // At most one button ends up selected: the one equal to the argument.
            button.SetSelection(button.Equals(selectedUpgradeButton));
        }
        Controller.SelectUpgrade(selectedUpgradeButton.Upgrade);
    }

    public int Count
    {
        get
        {
            // This count includes the market button when it was spawned.
            return upgradeButtons.Count;
        }
    }
}
