/*
 * Lets the player choose an inventory category. Item-count labels are refreshed when the screen is
 * shown. Each handler stores the choice in the static ScreenInventoryListController.Category,
 * animates this screen out, opens the list popup and animates this screen back in from the
 * callback passed to InstantiateScreen.
 */
using UnityEngine;

public class ScreenInventoryCategoriesController : UIScreenAbstractController
{
    protected override void OnShown()
    {
        foreach (ElementInventoryItemsCountLabel label in GetComponentsInChildren<ElementInventoryItemsCountLabel>()) label.Refresh();
    }

    void OnAllSelected()
    {
        // Category is set before the list screen is created so it is already in place when that
        // screen starts.
        ScreenInventoryListController.Category = InventoryCategory.All;
        uiScreen.AnimateHide(null);
        UIScreenStaticManager.InstantiateScreen("Popup-Inventory-List", null, delegate(UIScreen screen) {
            uiScreen.AnimateShow();
        });
    }

    void OnConsumablesSelected()
    {
        ScreenInventoryListController.Category = InventoryCategory.Consumables;
        uiScreen.AnimateHide(null);
        UIScreenStaticManager.InstantiateScreen("Popup-Inventory-List", null, delegate(UIScreen screen) {
            uiScreen.AnimateShow();
        });
    }

    void OnBlueprintsSelected()
    {
        ScreenInventoryListController.Category = InventoryCategory.Blueprints;
        uiScreen.AnimateHide(null);
        UIScreenStaticManager.InstantiateScreen("Popup-Inventory-List", null, delegate(UIScreen screen) {
            uiScreen.AnimateShow();
        });
    }
}
