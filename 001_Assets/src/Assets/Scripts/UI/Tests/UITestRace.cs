/*
 * Checks that a race scene built from an offline BATTLE event matches the chosen cars and
 * distance. Init enables offline mode and registers a MockClient. The test then builds a stock
 * car, makes the player and opponent cars from it, sets the current event and loads Race.
 */
using System.Collections;
using NUnit.Framework;
using UnityEngine;
using System;
using EVTELIX;
using static EVTELIX.Cars;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using static EVTELIX.PlayerCars;
using Object = UnityEngine.Object;

public class UITestRace : UITest
{

    private Mocks.MockClient client;

    [SetUp]
    public void Init()
    {
        var offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
        offlineModeManager.EnableOfflineMode();
        client = new Mocks.MockClient();
        DependencyInjector.components[typeof(EVTELIX.Network.Client)] = client;
    }

    [Test]
    public IEnumerable ValidateRaceParameters()
    {
        var gameEventManager = DependencyInjector.Resolve<GameEventManager>();

        var offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
        var settings = DependencyInjector.Resolve<Settings>();
        var stockCar = offlineModeManager.CreateStockCar("mx5", "Test Car", 0);
        settings.Cars.AddCar(stockCar);
        var playerCar = offlineModeManager.CreatePlayerCar(stockCar);
        settings.Profile.PlayerCars.Add(playerCar);
        settings.Profile.PlayerCars.CurrentCar = playerCar;

        // The opponent is built from the same stock car, so both CarDragRace objects are expected
        // to be named mx5.
        gameEventManager.offlineOpponentCar = offlineModeManager.CreatePlayerCar(stockCar);

        var gameEvent = offlineModeManager.CreateEvent(EventType.BATTLE, false);
        gameEvent.Distance = Distance.DISTANCE_1;
        gameEventManager.CurrentEvent = gameEvent;

        yield return StartCoroutine(LoadScene("Race"));
        yield return StartCoroutine(WaitFor(new ObjectAppeared<FinishCheckerOnTick>()));
        var startPoint = GameObject.Find("StartPoints/StartPoint");
        var finishPoint = FindObjectOfType(typeof(FinishCheckerOnTick)) as Component;
        // For DISTANCE_1, the finish checker's x offset from the start point must equal 1609.344f
        // exactly, since this is a float equality.
        Assert.That(finishPoint.transform.position.x - startPoint.transform.position.x, Is.EqualTo(1609.344f));

        yield return StartCoroutine(WaitFor(new ObjectAppeared<CarDragRace>()));
        var cars = FindObjectsOfType(typeof(CarDragRace));
        Assert.That(cars.Length, Is.EqualTo(2));
        Assert.That(cars[0].name, Is.EqualTo("mx5"));
        Assert.That(cars[1].name, Is.EqualTo("mx5"));
    }

}
