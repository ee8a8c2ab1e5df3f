/*
 * Concrete garage scene that adds four things to the base car swap: showing or hiding the garage
 * geometry, setting the blown-engine sign after each player car is shown, and rendering a
 * thumbnail through thumbnailCamera once the fade clears while the geometry is visible.
 */
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;
using EVTELIX;
using System;
using Car = EVTELIX.Cars.Car;

public class GarageEnvironment : AbstractGarageEnvironment
{
    public GameObject garageGeometry;
    public Camera thumbnailCamera;

    public ViewCarController viewCarController;
    
    [Inject] 
    private CarThumbnailRenderer snapshotRenderer;

    public GameObject blownEngineSign;
    
    public override void ShowPlayerCar(PlayerCar playerCar, Action callback)
    {
        // Wraps the caller's callback, so the sign matches the car even when the same car is shown
        // again and the callback fires immediately.
        base.ShowPlayerCar(playerCar, delegate()
                {
                    blownEngineSign.SetActive(playerCar.EngineBlown);
                    callback();
                });
    }
    
    public void Show()
    {
        garageGeometry.SetActive(true);
    }
    
    public void Hide()
    {
        garageGeometry.SetActive(false);
    }

    public override void onSceneUnFaded()
    {
        if (garageGeometry.activeSelf && thumbnailCamera != null)
        {
            // The snapshot is keyed by the current player car's id as a string.
            snapshotRenderer.Render(currentPlayerCar.Id.ToString(), thumbnailCamera);
        }
    }
}
