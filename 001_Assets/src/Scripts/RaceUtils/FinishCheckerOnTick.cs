/*
 * Detects, on each physics tick, when the front of one or two race cars reaches this object's x
 * position, and reports each car once through a callback with a crossing time. FixedTick does
 * nothing until Init has supplied the cars. It derives each car's acceleration from the velocity
 * change since the previous tick, checks the crossing, and only then stores the new speed. GetTime
 * therefore works from the last tick's speed and this tick's acceleration. ClearCars resets the
 * per-race state before the next Init.
 */
using System;
using UnityEngine;

public class FinishCheckerOnTick : MonoBehaviour
{
    /// <summary>
    /// Receives the finishing car and the value from GetTime. It is called at most once per car
    /// until ClearCars resets the flags.
    /// </summary>
    private Action<CarDragRace, float> finishCallback;

    private Transform self;

    private CarDragRace car1;

    private CarDragRace car2;

    private int currFixedTick;

    private bool endRace1;

    private bool endRace2;

    private float speed1;

    private float speed2;

    private float accelDt1;

    private float accelDt2;

    public bool PlayerCarFinished
    {
        get
        {
            return endRace1;
        }
    }

    public bool OpponentCarFinished
    {
        get
        {
            return endRace2;
        }
    }

    /// <summary>
    /// This is the front of the car along x: its position plus frontPointOffset, the point compared
    /// against the finish line.
    /// </summary>
    private float Car1Position
    {
        get
        {
            return car1.transform.position.x + car1.frontPointOffset;
        }
    }

    private float Car2Position
    {
        get
        {
            return car2.transform.position.x + car2.frontPointOffset;
        }
    }

    public void ClearCars()
    {
        currFixedTick = 0;
        speed1 = 0f;
        speed2 = 0f;
        accelDt1 = 0f;
        accelDt2 = 0f;
        car1 = null;
        car2 = null;
        endRace1 = false;
        endRace2 = false;
    }

    public bool AllCarsFinished()
    {
        // A missing opponent counts as finished, so a single-car race ends when the player car
        // crosses.
        return endRace1 && (endRace2 || car2 == null);
    }

    public void SetEndRace()
    {
        // Setting both flags stops FixedTick from firing any further finish callbacks.
        endRace1 = (endRace2 = true);
    }

    public void Init(CarDragRace car1, CarDragRace car2, Action<CarDragRace, float> finishCallback)
    {
        this.finishCallback = finishCallback;
        this.car1 = car1;
        this.car2 = car2;
        self = base.transform;
    }

    public float GetTime(int car)
    {
        // Any car value other than 1 selects the opponent's data.
        return CarCalculator.DistanceCrossTime(self.position.x, (car != 1) ? Car2Position : Car1Position, (car != 1) ? speed2 : speed1, (car != 1) ? accelDt2 : accelDt1, currFixedTick);
    }

    public float GetTimeBeforeFinishApproximate(int car)
    {
        float num = (car != 1) ? speed2 : speed1;
        float num2 = self.position.x - ((car != 1) ? Car2Position : Car1Position);
        // This divides the distance left by the last stored speed: 50 units at 25 per second gives
        // 2. Zero speed returns float.MaxValue, and once past the line the result turns negative.
        if (Mathf.Abs(num) == 0f)
        {
            return float.MaxValue;
        }
        return num2 / num;
    }

    public void FixedTick(int tick)
    {
        if (car1 != null)
        {
            currFixedTick = tick;
            // On the first tick after ClearCars, speed1 is 0, so this is the full velocity divided
            // by the step.
            accelDt1 = (car1.rigidbody.velocity.x - speed1) / Time.fixedDeltaTime;
            if ((bool)car2)
            {
                accelDt2 = (car2.rigidbody.velocity.x - speed2) / Time.fixedDeltaTime;
            }
            if (!endRace1 && Car1Position >= self.position.x)
            {
                endRace1 = true;
                finishCallback(car1, GetTime(1));
            }
            if ((bool)car2 && !endRace2 && Car2Position >= self.position.x)
            {
                endRace2 = true;
                finishCallback(car2, GetTime(2));
            }
            speed1 = car1.rigidbody.velocity.x;
            if ((bool)car2)
            {
                speed2 = car2.rigidbody.velocity.x;
            }
        }
    }
}
