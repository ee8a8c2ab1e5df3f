/*
 * Builds the garage's grid of car cards. Each player car gets a filled card, and empty
 * placeholders pad the grid to at least eight slots, laid out two per column. Each card then gets
 * its brand logo and a thumbnail. Thumbnails come from the renderer cache, and if any uncustomized
 * car lacks one, the stock car snapshots are loaded first. The callback given to InitializeList
 * runs after all thumbnails are assigned. Cards keep target so they can send it the selection
 * message.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;

using UnityEngine;
using Object = UnityEngine.Object;

public class GarageCarsList : MonoBehaviour 
{
    /// <summary>
    /// Column x starts at -615 and steps by 410. The two rows sit at y 165 and -165.
    /// </summary>
    private const float _xStart = -615f;
    private const float _xStep = 410f;
    
    private const float _yRow0 = 165f;
    private const float _yRow1 = -165f;

    [Inject]
    private Settings _settings;
    
    [Inject]
    private UIAssetManager _uiAssetManager;
    
    [Inject]
    private CarAssetManager _carAssetManager;
    
    [Inject]
    private CarThumbnailRenderer _thumbnailRenderer;

    public GameObject target;
    private List<GarageCarsListCarInfo> _items;

    private void Awake()
    {
        DependencyInjector.Inject(this);
    }

    public void InitializeList(List<PlayerCar> cars, Action callback) 
    {
        InitItems(cars);
        ShowLogos();
        ShowThumbnails(callback);
    }

    private void InitItems(List<PlayerCar> cars) 
    {
        _items = new List<GarageCarsListCarInfo>();
        
        // rows is really the column count. Example: 5 cars give ceil(2.5) = 3 columns, so 6 slots,
        // raised to the minimum of 8: five cards and three placeholders. With 11 cars there are 12
        // slots.
        int rows = Mathf.CeilToInt(cars.Count / 2f);
        int totalRows = Mathf.Max(8, rows * 2);
        
        for (int i = 0; i < totalRows; ++i)
        {
            // ElementAtOrDefault returns null past the end of the list, so those slots, and any
            // null entry, become placeholders.
            PlayerCar car = cars.ElementAtOrDefault(i);
            if (car != null)
            {
                _items.Add(CreateItem(i, car));
            }
            else
            {
                CreatePlaceholder(i);
            }
        }
    }

    private void ShowLogos()
    {
        foreach (GarageCarsListCarInfo item in _items)
        {
            item.ShowLogo(_carAssetManager.GetBrandLogo(item.playerCar.BrandName));
        }
    }
    
    private void ShowThumbnails(Action callback)
    {
        // The current car's id is passed to every thumbnail lookup.
        long currentCarId = _settings.Profile.PlayerCars.CurrentCar.Id;
        var thumbnails = new Dictionary<PlayerCar, Texture2D>();
        bool needLoadingThumbnails = false;
        
        foreach (GarageCarsListCarInfo item in _items)
        {
            thumbnails[item.playerCar] = _thumbnailRenderer.GetThumbnail(item.playerCar, currentCarId);
            // Snapshots are only needed for an uncustomized car without a cached thumbnail.
            // Customized cars without one stay null.
            if (!needLoadingThumbnails && thumbnails[item.playerCar] == null && !item.playerCar.CustomizationData.HasVisualCustomizations())
            {
                needLoadingThumbnails = true;
            }
        }
        
        if (needLoadingThumbnails)
        {
            _carAssetManager.LoadCarThumbnails(delegate(Dictionary<string, Texture2D> snapshots)
            {
                var newThumbnails = new Dictionary<PlayerCar, Texture2D>();
                foreach (var thumbnail in thumbnails)
                {
                    if (thumbnail.Value == null)
                    {
                        if (!thumbnail.Key.CustomizationData.HasVisualCustomizations())
                        {
                            // Snapshots are keyed by asset name. A missing key leaves null, which
                            // shows the unknown image.
                            newThumbnails.Add(thumbnail.Key, snapshots.ContainsKey(thumbnail.Key.AssetName) ? snapshots[thumbnail.Key.AssetName] : null);
                        }
                        else
                        {
                            newThumbnails.Add(thumbnail.Key, null);
                        }
                    }
                    else
                    {
                        newThumbnails.Add(thumbnail.Key, thumbnail.Value);
                    }
                }
                // Runs inside the load callback, so completion and the caller's callback wait for
                // the snapshots.
                ShowThumbnails(newThumbnails, callback);
            });
        }
        else
        {
            ShowThumbnails(thumbnails, callback);
        }
    }
    
    private void ShowThumbnails(Dictionary<PlayerCar, Texture2D> thumbnails, Action callback)
    {
        foreach (GarageCarsListCarInfo item in _items)
        {
            item.UpdateSelection();
            // Every item has an entry, because the dictionary was filled from the same item list.
            item.ShowThumbnail(thumbnails[item.playerCar]);
        }
        callback();
    }
    
    private GarageCarsListCarInfo CreateItem(int i, PlayerCar playerCar) 
    {
        GameObject prefab = _uiAssetManager.GetPrefab("Element-CarInfo-Filled");
        GameObject element = prefab.Instantiate(transform);
        element.transform.localPosition = GetPosition(i);
        GarageCarsListCarInfo item = element.GetComponent<GarageCarsListCarInfo>();
        item.Init(playerCar, target);
        return item;
    }

    private void CreatePlaceholder(int i)
    {
        GameObject prefab = _uiAssetManager.GetPrefab("Element-CarInfo-Empty");
        GameObject element = prefab.Instantiate(transform);
        element.transform.localPosition = GetPosition(i);
    }
    
    private Vector3 GetPosition(int i)
    {
        // Slot i maps to column i/2 and row i%2. Example: i = 5 gives column 2, row 1, so (205,
        // -165).
        int col = Mathf.FloorToInt(i / 2f);
        int row = (i - col * 2) % 2;
        return new Vector3(_xStart + col * _xStep, row == 0 ? _yRow0 : _yRow1);
    }
}
