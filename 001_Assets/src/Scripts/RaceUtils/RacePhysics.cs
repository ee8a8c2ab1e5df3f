/*
 * Drives the fixed physics step for one or two race cars. Each FixedUpdate first asks
 * PreparePhysicsUpdate, which waits for cars and places them once. It then steps the simulator
 * alone for a set number of calm-down ticks and keeps the rigidbodies asleep until EnablePhysics.
 * Only then does a step run the pre-physics callback, the car and simulator update, the tick
 * increment and the post-physics callback. The simulator works near the origin, and each step
 * shifts the rigidbodies to the start points in Env.
 */
using System;
using PelvaLix;
using UnityEngine;

public class RacePhysics : MonoBehaviour
{
    [Inject]
    private EnvironmentManager environmentManager;

    /// <summary>
    /// Counts only full race steps; calm-down and sleeping steps leave it unchanged.
    /// </summary>
    [NonSerialized]
    public int tick;

    [NonSerialized]
    public RaceEnvironment Env;

    private CarDragRace raceCar;

    private CarDragRace raceCarOpponent;

    private Action prePhysicsUpdate;

    private Action postPhysicsUpdate;

    private bool physicsEnabled;

    private bool initialPositionSet;

    /// <summary>
    /// This is the number of simulator-only steps before the race can start; ClearCars restores it
    /// to 100.
    /// </summary>
    private int calmdownTicks = 100;

    public void EnablePhysics()
    {
        physicsEnabled = true;
    }

    private void Start()
    {
        DependencyInjector.Inject(this);
    }

    public void ClearCars()
    {
        tick = 0;
        calmdownTicks = 100;
        raceCar = null;
        raceCarOpponent = null;
        physicsEnabled = false;
        initialPositionSet = false;
    }

    public void Init(Action prePhysics, Action postPhysics, CarDragRace car, CarDragRace carOpponent = null)
    {
        raceCar = car;
        raceCarOpponent = carOpponent;
        prePhysicsUpdate = prePhysics;
        postPhysicsUpdate = postPhysics;
        FakePelvaLixPosition(raceCar);
        if ((bool)raceCarOpponent)
        {
            FakePelvaLixPosition(raceCarOpponent);
        }
    }

    public bool IsCalmed()
    {
        return calmdownTicks == 0;
    }

    /// <summary>
    /// Returns true when the normal race step must be skipped this tick.
    /// </summary>
    private bool PreparePhysicsUpdate()
    {
        if (raceCar == null)
        {
            return true;
        }
        if (!initialPositionSet)
        {
            // Runs once per ClearCars/Init cycle, on the first FixedUpdate that has a car.
            SetInitialCarPhysicsPosition(raceCar);
            if ((bool)raceCarOpponent)
            {
                SetInitialCarPhysicsPosition(raceCarOpponent);
            }
            initialPositionSet = true;
        }
        if (calmdownTicks > 0)
        {
            calmdownTicks--;
            PelvaLix.Simulator.instance.FixedTick();
            FixFakedPelvaLixPosition();
            return true;
        }
        if (!physicsEnabled)
        {
            SleepRigidbodies();
            return true;
        }
        return false;
    }

    protected void SleepRigidbodies()
    {
        if (!raceCar.rigidbody.IsSleeping())
        {
            raceCar.rigidbody.Sleep();
        }
        if ((bool)raceCarOpponent && !raceCarOpponent.rigidbody.IsSleeping())
        {
            raceCarOpponent.rigidbody.Sleep();
        }
    }

    private void FixedUpdate()
    {
        if (!PreparePhysicsUpdate())
        {
            prePhysicsUpdate();
            ForceUpdate();
            tick++;
            postPhysicsUpdate();
        }
    }

    public void EnableCar(CarDragRace car)
    {
        // Expects both cars to be set. Passing any car other than the two registered ones enables
        // activeX on both.
        if (car == raceCarOpponent)
        {
            raceCar.pelvaLix.activeX = false;
            raceCarOpponent.pelvaLix.activeX = true;
        }
        else if (car == raceCar)
        {
            raceCar.pelvaLix.activeX = true;
            raceCarOpponent.pelvaLix.activeX = false;
        }
        else
        {
            raceCar.pelvaLix.activeX = true;
            raceCarOpponent.pelvaLix.activeX = true;
        }
    }

    public void ForceUpdate()
    {
        UpdateAccelarationAndTractionControl();
        PelvaLix.Simulator.instance.FixedTick();
        FixFakedPelvaLixPosition();
    }

    protected void SetInitialCarPhysicsPosition(CarDragRace car)
    {
        car.PelvaLixPosition = Vector3.zero;
        car.ApplyCarDesc();
    }

    private void FakePelvaLixPosition(CarDragRace car)
    {
        car.pelvaLix.positionIntegration = true;
        car.pelvaLix.SetAlignPlane(new Plane(new Vector3(0f, 0f, 1f), Vector3.zero), true);
    }

    private void FixFakedPelvaLixPosition()
    {
        FixFakedPelvaLixPosition(raceCar, Env.startPoint.position);
        if ((bool)raceCarOpponent)
        {
            FixFakedPelvaLixPosition(raceCarOpponent, Env.startPointOpponent.position);
        }
    }

    /// <summary>
    /// Records the simulator-side position, then shifts the rigidbody so its front lines up
    /// relative to the start point. A recorded x of 5, start x of 100 and front offset of 2 give
    /// 103, which puts the front at 105.
    /// </summary>
    private void FixFakedPelvaLixPosition(CarDragRace car, Vector3 offs)
    {
        car.PelvaLixPosition = car.rigidbody.position;
        offs.x -= car.frontPointOffset;
        car.rigidbody.position += offs;
    }

    private void UpdateAccelarationAndTractionControl()
    {
        raceCar.UpdateAccelarationAndTractionControl(tick);
        if ((bool)raceCarOpponent)
        {
            raceCarOpponent.UpdateAccelarationAndTractionControl(tick);
        }
    }
}
