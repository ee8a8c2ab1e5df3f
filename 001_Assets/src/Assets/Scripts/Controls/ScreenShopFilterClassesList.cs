/*
 * Builds a two-row grid of shop filter tiles, one for each distinct car class and tier found among
 * PurchaseManager's shop cars, optionally preceded by an "all classes" tile. Init collects the
 * keys, skipping duplicates and the street tier of the supercar and exotic classes. It then
 * instantiates an element prefab for each key and empty placeholder prefabs to fill the rest of
 * the grid. GetPosition lays the tiles out column by column. Show and Hide fade the panel over 0.2
 * seconds, and Hide deactivates the object once the fade ends.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenShopFilterClassesList : MonoBehaviour
{
    private const float XStart = -615f;
    private const float XStep = 410f;

    private const float YRow0 = 115f + 50f;
    private const float YRow1 = -165f;

    [Inject] private Settings _settings;

    [Inject] private UIAssetManager _uiAssetManager;

    [Inject] private PurchaseManager purchaseManager;

    private UIPanel _panel;

    public ClassesListListener listListener;

    private void Awake()
    {
        DependencyInjector.Inject(this);
        this._panel = base.GetComponent<UIPanel>();
    }

    /// <summary>
    /// shown sets the initial alpha and active state. showAll prepends a null key that becomes the
    /// all-classes tile. showInAllTiers adds both the STREET and the RACE key for each shop car's
    /// class instead of the car's own tier.
    /// </summary>
    public void Init(bool shown, bool showAll = true, bool showInAllTiers = false)
    {
        var classes = new List<CarClassTierKey>();

        if (showAll)
        {
            // Added directly rather than through IsContains, which would reject a null key.
            classes.Add((CarClassTierKey) null);
        }

        foreach (var car in purchaseManager.ShopCars)
        {
            var key = new CarClassTierKey();

            if (showInAllTiers)
            {
                key = new CarClassTierKey();
                key.CarClass = car.Class;
                key.Tier = Tier.STREET;
                if (!IsContains(classes, key))
                {
                    classes.Add(key);
                }

                key = new CarClassTierKey();
                key.CarClass = car.Class;
                key.Tier = Tier.RACE;
                if (!IsContains(classes, key))
                {
                    classes.Add(key);
                }
            }
            else
            {

                key.CarClass = car.Class;
                key.Tier = car.Tier;
                if (!IsContains(classes, key))
                {
                    classes.Add(key);
                }
            }
        }

        // The grid has at least 8 slots and is rounded up to an even count. 5 keys give 3 rows and
        // max(8, 6) = 8 slots, so slots 5 to 7 get placeholders; 11 keys give 12 slots with one
        // placeholder.
        var rows = Mathf.CeilToInt(classes.Count / 2f);
        int count = Mathf.Max(8, rows * 2);
        for (var i = 0; i < count; ++i)
        {
            if (i < classes.Count)
            {
                if (showAll && i == 0)
                {
                    CreateItem(i).InitAllClasses(this);
                }
                else
                {
                    CreateItem(i).InitClass(this, classes[i]);
                }
            }
            else
            {
                CreatePlaceholder(i);
            }
        }

        _panel.alpha = shown ? 1f : 0f;
        gameObject.SetActive(shown);
    }

    private bool IsContains(List<CarClassTierKey> list, CarClassTierKey element)
    {
        // Treats the null key and the excluded class and tier pairs as already present, which
        // keeps them out of the list.
        if (CheckException(element))
        {
            return true;
        }

        foreach (var l in list)
        {
            if (l == null)
            {
                continue;
            }

            if (l.CarClass == element.CarClass && l.Tier == element.Tier)
            {
                return true;
            }
        }

        return false;
    }

    private bool CheckException(CarClassTierKey carClassTier)
    {
        if (carClassTier == null)
        {
            return true;
        }
        
        if (carClassTier.CarClass == CarClass.SUPERCAR && carClassTier.Tier == Tier.STREET)
        {
            return true;
        }
        if (carClassTier.CarClass == CarClass.EXOTIC && carClassTier.Tier == Tier.STREET)
        {
            return true;
        }

        return false;
    }

    public void Show(Action callback = null)
    {
        gameObject.SetActive(true);
        var alpha = TweenAlpha.Begin(_panel.gameObject, 0.2f, 1f);
        alpha.onFinished = delegate { if (callback != null) { callback(); } };
    }

    public void Hide(Action callback = null)
    {
        var alpha = TweenAlpha.Begin(_panel.gameObject, 0.2f, 0f);
        alpha.onFinished = delegate(UITweener tweener)
        {
            if (callback != null)
                callback();
            // Unhooks itself before deactivating, so this hide logic does not run again on a later
            // fade of the same tween.
            tweener.onFinished = null;
            gameObject.SetActive(false);
        };
    }

    private ScreenShopFilterClassesListElement CreateItem(int i)
    {
        var elementPrefab = _uiAssetManager.GetPrefab("Element-ShopFilter-Class");
        var go = ObjectExtensions.Instantiate(elementPrefab, transform);
        go.transform.localPosition = GetPosition(i);
        return go.GetComponent<ScreenShopFilterClassesListElement>();
    }

    private void CreatePlaceholder(int i)
    {
        var elementPrefab = _uiAssetManager.GetPrefab("Element-Brand-Empty");
        var go = ObjectExtensions.Instantiate(elementPrefab, transform);
        go.transform.localPosition = GetPosition(i);
    }

    private Vector3 GetPosition(int i)
    {
        // The column is i / 2 rounded down and the row is the parity of i, so even indices sit on
        // the upper row. For i = 5 this gives column 2, row 1 and position (-615 + 820, -165) =
        // (205, -165).
        var x = Mathf.FloorToInt(i / 2f);
        var y = (i - x * 2) % 2;
        return new Vector3(XStart + x * XStep, (y == 0) ? YRow0 : YRow1, 0f);
    }
}
