/*
 * Runs the inventory screen as two sub-screens, categories and list, switching between them by
 * setting or tweening the alpha of every UIPanel under each. OnActivated collects the panels and
 * count labels and hides both sub-screens at once; OnShown collects the panels again and shows
 * categories instantly. A chosen category fills the list and fades to it. Back steps out in order:
 * a sell dialogue is closed by rebuilding the list, the list returns to categories, and from
 * categories the screen is deactivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenInventoryController : UIScreenAbstractController
{
    [SerializeField]
    private GameObject subScreenCategories;

    [SerializeField]
    private GameObject subScreenList;

    [SerializeField]
    private ElementInventoryList inventoryList;

    private List <UIPanel> subScreenCategoriesUIPanels;
    private List <UIPanel> subScreenListUIPanels;
    /// <summary>
    /// Tracks which sub-screen is visible so that back knows which step to take.
    /// </summary>
    private bool categoriesShown;
    private List <ElementInventoryItemsCountLabel> labels;

    protected override void OnActivated()
    {
        subScreenCategoriesUIPanels = subScreenCategories.GetRecoursivelyAllObjectsByType <UIPanel> ();
        subScreenListUIPanels = subScreenList.GetRecoursivelyAllObjectsByType <UIPanel> ();
        // Labels are collected only here, at activation.
        labels = gameObject.GetRecoursivelyAllObjectsByType <ElementInventoryItemsCountLabel> ();
        
        // Both alphas are set to 0 at once so neither sub-screen shows before OnShown.
        DoSwitchSubScreens(0, 0, true);
    }
    
    protected override void OnShown()
    {
        subScreenCategoriesUIPanels = subScreenCategories.GetRecoursivelyAllObjectsByType <UIPanel> ();
        subScreenListUIPanels = subScreenList.GetRecoursivelyAllObjectsByType <UIPanel> ();
        
        SwitchSubScreens(true, true);
    }

    private void SwitchSubScreens(bool showCategories, bool instant = false)
    {
        categoriesShown = showCategories;

        // Counts are refreshed only when switching to categories.
        if (categoriesShown) {
            foreach(ElementInventoryItemsCountLabel label in labels) {
                label.Refresh();
            }
        }

        // Categories get alpha 1 and the list 0 or the reverse, so only one sub-screen is visible.
        DoSwitchSubScreens(showCategories ? 1.0f : 0, showCategories ? 0 : 1.0f, instant);
    }

    private void DoSwitchSubScreens(float alphaCategories, float alphaList, bool instant = false)
    {
        foreach (UIPanel panel in subScreenCategoriesUIPanels) {
            if (instant) {
                panel.alpha = alphaCategories;
            }
            else {
                // Fades over the screen's own duration when not instant.
                TweenAlpha.Begin(panel.gameObject, uiScreen.duration, alphaCategories);
            }
        }

        foreach (UIPanel panel in subScreenListUIPanels) {
            if (instant) {
                panel.alpha = alphaList;
            }
            else {
                TweenAlpha.Begin(panel.gameObject, uiScreen.duration, alphaList);
            }
        }
    }

    void OnBackPressed()
    {
        // Ignores back while the screen is not visible.
        if (!uiScreen.visible) { return; }

        if (categoriesShown) {
            uiScreen.Deactivate();
        }
        else if (inventoryList.SellDialogueShowed) {
            // Rebuilding with the stored category also hides the sell dialogue and shows the grid
            // again.
            inventoryList.Init();
        }
        else {
            inventoryList.Clear();
            SwitchSubScreens(true, false);
        }
    }

    void OnCategorySelected(string categoryName)
    {
        // Lower-casing lets names such as "All" match; unknown names return without switching
        // sub-screens.
        categoryName = categoryName.ToLower();
        if (categoryName.Equals("all")) {
            inventoryList.Init(InventoryCategory.All);
        }
        else if (categoryName.Equals("blueprints")) {
            inventoryList.Init(InventoryCategory.Blueprints);
        }
        else if (categoryName.Equals("consumables")) {
            inventoryList.Init(InventoryCategory.Consumables);
        }
        else {
            return;
        }

        SwitchSubScreens(false);
    }
}
