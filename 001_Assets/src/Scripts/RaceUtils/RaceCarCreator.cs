/*
 * Builds race cars from player car data through an asynchronous chain: rims preload, prefab loads,
 * decal requests, then the car factory. For two cars, both prefabs must arrive before the decals
 * of both are requested in one call. Both cars are then created, and loading resources are
 * released before the callback receives them. The single-car path runs decals, rims and prefab in
 * sequence and skips the release step.
 */
using System;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using System.Linq;

public class RaceCarCreator : InjectTarget
{
    [Inject]
    private CarFactory carFactory;

    [Inject]
    private DecalLibrary decalLibrary;

    [Inject]
    private CarAssetManager carAssetManager;

    public void CreateCars(PlayerCar playerCar, PlayerCar opponentCar, Action<CarDragRace, CarDragRace> callback)
    {
        // These are filled by the prefab load callbacks and read by the later closures; each stays
        // null until its load completes.
        CarDragRace pcar = null;
        CarDragRace ocar = null;
        bool areSameCars = playerCar.AssetName.Equals(opponentCar.AssetName);
        Action action = delegate
        {
            CarDragRace carDragRace = carFactory.CreateCarDragRace(playerCar, pcar, true);
            carDragRace.notifyAsPlayerCar();
            // When both entries use the same asset, the opponent is built from the player's
            // prefab.
            CarDragRace carDragRace2 = carFactory.CreateCarDragRace(opponentCar, (!areSameCars) ? ocar : pcar, false);
            // Cleared so the closures stop referencing the prefabs during the unload that follows.
            pcar = null;
            ocar = null;
            CleanupMemory(carDragRace, carDragRace2);
            callback(carDragRace, carDragRace2);
        };
        Action action2 = delegate
        {
            // Acts as a join: each prefab callback calls this, and work continues only once both
            // prefabs are present.
            if (pcar != null && ocar != null)
            {
                string[] allDecalsAssetNames = playerCar.CustomizationData.GetAllDecalsAssetNames();
                string[] allDecalsAssetNames2 = opponentCar.CustomizationData.GetAllDecalsAssetNames();
                string[] decalAssetNames = (from el in allDecalsAssetNames.Concat(allDecalsAssetNames2)
                select el).ToArray<string>();
                decalLibrary.requestDecals(decalAssetNames, delegate(Decal[] loadedDecals)
                {
                    action();
                });
            }
        };
        carAssetManager.PreloadRims(true, delegate
        {
            // With different shared bundle names, both loads start together and may finish in
            // either order. Otherwise the opponent load starts only inside the player load's
            // callback.
            if (CarAssetManager.SharedBundleName(playerCar.AssetName) != CarAssetManager.SharedBundleName(opponentCar.AssetName))
            {
                carAssetManager.LoadRaceCarPrefab(playerCar.AssetName, delegate(CarDragRace prefab)
                {
                    pcar = prefab;
                    action2();
                });
                if (!areSameCars)
                {
                    carAssetManager.LoadRaceCarPrefab(opponentCar.AssetName, delegate(CarDragRace prefab)
                    {
                        ocar = prefab;
                        action2();
                    });
                }
            }
            else
            {
                carAssetManager.LoadRaceCarPrefab(playerCar.AssetName, delegate(CarDragRace p1)
                {
                    pcar = p1;
                    carAssetManager.LoadRaceCarPrefab(opponentCar.AssetName, delegate(CarDragRace p2)
                    {
                        ocar = p2;
                        action2();
                    });
                });
            }
        });
    }

    /// <summary>
    /// Runs after both cars exist and before the callback. It frees customization resources, the
    /// decal cache, the last car prefab and the rims bundle, then forces a collection and unloads
    /// unused assets.
    /// </summary>
    private void CleanupMemory(CarDragRace raceCar, CarDragRace raceCarOpponent)
    {
        raceCar.UnloadCustomizationResources();
        raceCarOpponent.UnloadCustomizationResources();
        decalLibrary.ClearCache(false);
        carAssetManager.UnloadLastCarPrefab(false);
        carAssetManager.UnloadCarRimsBundle();
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public void CreateCar(PlayerCar playerCar, Action<CarDragRace> callback)
    {
        string[] allDecalsAssetNames = playerCar.CustomizationData.GetAllDecalsAssetNames();
        decalLibrary.requestDecals(allDecalsAssetNames, delegate(Decal[] loadedDecals)
        {
            carAssetManager.PreloadRims(true, delegate
            {
                carAssetManager.LoadRaceCarPrefab(playerCar.AssetName, delegate(CarDragRace prefab)
                {
                    CarDragRace carDragRace = carFactory.CreateCarDragRace(playerCar, prefab, true);
                    carDragRace.notifyAsPlayerCar();
                    callback(carDragRace);
                });
            });
        });
    }
}
