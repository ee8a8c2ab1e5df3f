/*
 * Drives the garage car-list screen. On activation it injects dependencies and fills the list with
 * the profile's cars. SelectCar, reached by a card's SendMessage, makes that car current, asks the
 * garage to show it and switches to the main garage screen.
 */
using System.Linq;
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

public class GarageListController : MonoBehaviour
{
    [Inject]
    private Settings _settings;
    
    [Inject]
    private UIAssetManager _uiAssetManager;

    [Inject]
    private EnvironmentManager _garageManager;
    
    public GarageCarsList carsList;

    private void OnScreenActivated()
    {
        // Injection runs on each activation, before the list reads settings.
        DependencyInjector.Inject(this);
        carsList.InitializeList(_settings.Profile.PlayerCars.ToList(), () => { });
    }

    /// <summary>
    /// Latch set on the first valid selection and never cleared in this class, so later selections
    /// are ignored.
    /// </summary>
    private bool _selected;
    
    public void SelectCar(PlayerCar playerCar)
    {
        if (_selected)
        {
            return;   
        }
        if (playerCar != null)
        {
            _selected = true;
            _settings.Profile.PlayerCars.CurrentCar = playerCar;
            _garageManager.ShowPlayerCar(_settings.Profile.PlayerCars.CurrentCar, delegate
                {
                });
            // The screen changes immediately, without waiting for the car to finish loading.
            UIScreenStaticManager.ChangeScreen(gameObject, _uiAssetManager.GetPrefab("Screen-GarageMain"));
        }
    }
}
