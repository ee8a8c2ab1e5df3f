/*
 * Non-component access point that finds the scene's garage and race environments with
 * FindObjectOfType and caches each once found. Car display requests are forwarded to the garage
 * environment. While an environment is not found, each call repeats the search.
 */
using System;
using EVTELIX;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;
using Car = EVTELIX.Cars.Car;

public class EnvironmentManager
{
    private AbstractGarageEnvironment garageEnvironment;
    private RaceEnvironment raceEnvironment;

    private void FindGarageEnvironment()
    {
        // Unity reports a destroyed object as equal to null, so a stale cached environment
        // triggers a new search.
        if (garageEnvironment == null)
        {
            garageEnvironment = UnityEngine.Object.FindObjectOfType(typeof(AbstractGarageEnvironment)) as AbstractGarageEnvironment;
        }
    }
    
    public RaceEnvironment GetRaceEnvironment()
    {
        if (raceEnvironment == null)
        {
            raceEnvironment = UnityEngine.Object.FindObjectOfType(typeof(RaceEnvironment)) as RaceEnvironment;
        }
        return raceEnvironment;
    }

    public AbstractGarageEnvironment GetGarageEnvironment()
    {
        FindGarageEnvironment();
        return garageEnvironment;
    }
    
    public T GetEnvironment<T>() where T : AbstractGarageEnvironment
    {
        // The as cast yields null when the found environment is not of type T.
        return GetGarageEnvironment() as T;
    }
    
    public void ShowPlayerCar(PlayerCar playerCar, Action callback)
    {
        GetGarageEnvironment().ShowPlayerCar(playerCar, callback);
    }

    public void ShowStockCar(Car car, Action callback)
    {
        GetGarageEnvironment().ShowStockCar(car, callback);
    }
}
