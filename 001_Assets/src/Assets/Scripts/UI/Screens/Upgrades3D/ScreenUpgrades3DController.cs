/*
 * SelectNode fills the upgrades list for one category and unit, SelectUpgrade shows that upgrade's
 * parameters and price, and the back-or-confirm panel turns a selected, not yet installed upgrade
 * into an install through the purchase manager. After the install answers, the same node is shown
 * again with its new state. The chosen node and upgrade, and whether an install is pending, are
 * the state these steps share.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

// "Screen-Upgrades-3D": pick a node (category x unit), pick one of its upgrades, install it.
public class ScreenUpgrades3DController : UIScreenAbstractController
{
    [Inject]
    private Settings _settings;
    [Inject]
    private PurchaseManager _purchaseManager;
    [Inject]
    private UIAssetManager _uiAssetManager;
    [Inject]
    private FlurryAnalytics _flurryAnalytics;

    public CategoryPanels categoryPanels;
    [SerializeField]
    private ElementUpgrades3DNodesList nodesList;
    [SerializeField]
    private ElementUpgrades3DUpgradesList upgradesList;
    [SerializeField]
    private ElementUniversalCarParameters carParameters;
    [SerializeField]
    private ElementUpgradePrice upgradePrice;

    private UpgradeCategory _category;
    private UpgradeUnit _unit;
    private Upgrade _selectedUpgrade;
    /// <summary>
    /// Set while an install request is out, so a second confirm is ignored until one of its
    /// callbacks clears it.
    /// </summary>
    private bool _installing;

    private BackOrConfirmPanelController _backOrConfirmPanel;
    /// <summary>
    /// Looked up and wired on first use, so the panel's back, confirm and cancel reach this screen
    /// before it is ever shown.
    /// </summary>
    private BackOrConfirmPanelController BackOrConfirmPanel
    {
        get
        {
            if (_backOrConfirmPanel == null)
            {
                _backOrConfirmPanel = gameObject.GetFirstChildrenByType<BackOrConfirmPanelController>();
                _backOrConfirmPanel.onBack = OnConfirmPanelBackPressed;
                _backOrConfirmPanel.onConfirm = OnConfirmPanelConfirmPressed;
                _backOrConfirmPanel.onCancel = OnConfirmPanelCancelPressed;
            }
            return _backOrConfirmPanel;
        }
    }

    /// <summary>
    /// Read on each use, so it follows the profile's current car.
    /// </summary>
    private PlayerCar CurrentCar
    {
        get { return _settings.Profile.PlayerCars.CurrentCar; }
    }

    protected override void OnActivated()
    {
        _flurryAnalytics.LogEvent(FlurryEvents.Shown_Upgrade);
        uiScreen.backButton = BackOrConfirmPanel.ShowBack();
        // Reset so that an install left pending when the screen was last shown cannot block
        // confirms.
        _installing = false;
        _selectedUpgrade = null;
        nodesList.InitList();
        if (categoryPanels != null)
        {
            categoryPanels.onSelected = nodesList.ScrollToCategory;
            categoryPanels.Init();
            // The camera is placed first; the categories are shown only once that is done.
            categoryPanels.PlaceCamera(() => categoryPanels.ShowCategories(null));
        }
        // Picks the first category and unit, in enum order, for which the stock car has an
        // upgrade; if there is none, no node is selected.
        foreach (UpgradeCategory category in Enum.GetValues(typeof(UpgradeCategory)))
        {
            foreach (UpgradeUnit unit in Enum.GetValues(typeof(UpgradeUnit)))
            {
                if (CurrentCar.StockCar.HasUpgrade(category, unit))
                {
                    nodesList.SelectNode(category, unit);
                    return;
                }
            }
        }
    }

    public void SelectNode(UpgradeCategory category, UpgradeUnit unit)
    {
        // Stored so that an install's answer can refresh this same node.
        _category = category;
        _unit = unit;
        upgradesList.InitList(category, unit);
        short? installed = CurrentCar.GetActiveUpgrade(category, unit);
        upgradesList.MarkInstalled(installed);
        upgradesList.SelectInstalled(installed);
    }

    public short? GetDefaultUpgradeSchema(UpgradeCategory category, UpgradeUnit unit)
    {
        return CurrentCar.StockCar.GetDefaultUpgradeSchema(category, unit);
    }

    /// <summary>
    /// Matches on the given car id, not the current car, and returns an empty list when no
    /// blueprint fits.
    /// </summary>
    public List<InventoryItem> GetBlueprintItems(int carId, UpgradeCategory category, UpgradeUnit unit)
    {
        List<InventoryItem> items = new List<InventoryItem>();
        foreach (InventoryItem item in _settings.Profile.InventoryItems)
        {
            if (item.__isset.upgradeBlueprint && item.UpgradeBlueprint.CarId == carId &&
                item.UpgradeBlueprint.Category == category && item.UpgradeBlueprint.Unit == unit)
            {
                items.Add(item);
            }
        }
        return items;
    }

    public void SelectUpgrade(Upgrade upgrade)
    {
        _selectedUpgrade = upgrade;
        if (carParameters != null)
        {
            carParameters.Sync(upgrade);
        }
        // A null selection counts as installed: no price is shown, and the panel offers back
        // rather than confirm.
        bool installed = upgrade == null || upgrade.IsInstalled();
        if (upgradePrice != null)
        {
            upgradePrice.SetEnabled(!installed);
            if (!installed)
            {
                upgradePrice.Init(upgrade.CalculatePrice());
            }
        }
        // The screen's back button becomes whichever panel button is now shown.
        uiScreen.backButton = installed ? BackOrConfirmPanel.ShowBack() : BackOrConfirmPanel.ShowConfirm();
    }

    private void OnConfirmPanelBackPressed()
    {
        UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-GarageMain"));
    }

    private void OnConfirmPanelConfirmPressed()
    {
        if (_installing || _selectedUpgrade == null)
        {
            return;
        }
        _installing = true;
        // Counted before the install, so the first-upgrade event is logged only when the car had
        // no upgrade installed.
        bool firstUpgrade = CurrentCar.GetTotalInstalledUpgradesCount() == 0;
        // The first callback logs that event and refreshes the node, the second only refreshes it,
        // and the third only releases the guard, leaving the list as it was.
        _purchaseManager.InstallUpgrade(_selectedUpgrade,
            () =>
            {
                _installing = false;
                if (firstUpgrade)
                {
                    _flurryAnalytics.LogEvent(FlurryEvents.Car_Upgraded_First_Time);
                }
                SelectNode(_category, _unit);
            },
            () =>
            {
                _installing = false;
                SelectNode(_category, _unit);
            },
            () =>
            {
                _installing = false;
            });
    }

    private void OnConfirmPanelCancelPressed()
    {
        // Asks the list to select the active upgrade again, dropping the unconfirmed choice.
        upgradesList.SelectInstalled(CurrentCar.GetActiveUpgrade(_category, _unit));
    }
}
