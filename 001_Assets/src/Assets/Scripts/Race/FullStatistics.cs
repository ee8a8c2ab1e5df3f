/*
 * Adds timing detail on top of gear and nitro tracking: reaction time, 0-60 and 0-100 times, top
 * speed, the launch grade and a per-checkpoint table keyed by Distance name. Init must run before
 * any Reset because it creates DistanceData. Per race, CarStart seeds the start entry, and
 * UpdateStatistics runs each physics tick to record speeds and the first crossing of each
 * checkpoint. CarFinish then adds the finish entry and pads missing checkpoints with zero rows.
 */
using System.Collections.Generic;
using PelvaLix;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using UnityEngine;

public class FullStatistics : SimpleStatistics
{
    private PelvaLix.Car pelvaLix;
    /// <summary>
    /// Previous tick's forward velocity and the acceleration derived from it, in rigidbody units;
    /// both are -1 after Reset.
    /// </summary>
    private float playerAccelMs;
    private float playerSpeedMs;

    public float ReactionTime { get; set; }

    public float Time60 { get; private set; }
    public float Time100 { get; private set; }
    public float TimeEnd { get; private set; }

    public float TopSpeed { get; private set; }

    public PlayerCar PlayerCar { get; private set; }

    public Grade RaceStartGrade { get; private set; }

    public Dictionary<string, SwitchData> DistanceData { get; private set; }

    public override void Awake()
    {
        base.Awake();
        ReactionTime = -1;
    }

    public void Init(CarDragRace dragCar, PlayerCar playerCar, string playerName)
    {
        Init(dragCar, playerName);
        pelvaLix = dragCar.pelvaLix;
        PlayerCar = playerCar;
        DistanceData = new Dictionary<string, SwitchData>();
    }

    public override void FullReset()
    {
        base.FullReset();
        pelvaLix = null;
        PlayerCar = null;
        ReactionTime = -1;
        Reset();
    }

    public override void Reset()
    {
        base.Reset();
        TimeEnd = -1f;
        Time60 = -1f;
        Time100 = -1f;
        TopSpeed = -1f;
        playerAccelMs = -1f;
        playerSpeedMs = -1f;
        RaceStartGrade = Grade.NA;
        DistanceData.Clear();
    }

    public void CarStart(float distanceInMeters, float rpm, float optimalLaunch)
    {
        // This is a virtual call, so a FullPlayerStatistics instance also loads its race record.
        // The call resets the tables, so the start entry added below is the first one.
        CarStart(distanceInMeters);
        RaceStartGrade = StatisticsUtils.LaunchGrade(rpm, optimalLaunch);

        var dist = Distance.DISTANCE_0.ToString();
        var switchData = new SwitchData( dist, 0f, 0f, Mathf.RoundToInt(rpm), RaceStartGrade);

        DistanceData.Add(dist, switchData);
    }

    public void CarFinish(float time)
    {
        CarFinish();

        TimeEnd = time;
        float speed = GetSpeed(pelvaLix);
        if (TopSpeed < speed)
            TopSpeed = speed;

        string dist = RaceDistance.ToString();

        var switchData = new SwitchData(dist, time, GetSpeed(pelvaLix), 0, RaceStartGrade);

        // Add throws on a duplicate key, and UpdateDistance never stores the race distance, so
        // exactly one CarFinish per race is expected.
        DistanceData.Add(dist, switchData);

        FillData();
    }

    public void UpdateStatistics(float playerPos, Grade playerGrade, int tickCount, bool carFinished)
    {
        UpdateStatistics(playerPos, playerGrade, carFinished);
        float time = GetTime();
        float currentSpeed = GetSpeed(pelvaLix);
        if (TopSpeed < currentSpeed)
            TopSpeed = currentSpeed;

        if (Options.IsMetric)
        {
            // The metric thresholds of 100 and 160 km/h stand in for 60 and 100 mph. The <= 0
            // check keeps only the first crossing, since Reset sets -1.
            if (Time60 <= 0f && currentSpeed >= 100f)
                Time60 = time;

            if (Time100 <= 0f && currentSpeed >= 160f)
                Time100 = time;
        }
        else
        {
            if (Time60 <= 0f && currentSpeed >= 60f)
                Time60 = time;

            if (Time100 <= 0f && currentSpeed >= 100f)
                Time100 = time;
        }

        float playerNewSpeedMs = DragRaceCar.rigidbody.velocity.x;
        // This is a finite difference over one fixed step, so it assumes one call per physics
        // tick. playerSpeedMs is updated only after UpdateDistance, which therefore receives the
        // previous tick's speed together with the new acceleration.
        playerAccelMs = (playerNewSpeedMs - playerSpeedMs)/Time.fixedDeltaTime;

        if (playerPos.ValidDistance())
            UpdateDistance(playerPos, tickCount, currentSpeed);

        playerSpeedMs = playerNewSpeedMs;
    }

    private void UpdateDistance(float playerPos, int tickCount, float currentSpeed)
    {
        // RoundDown gives the last checkpoint passed. The race distance is left to CarFinish and
        // any mark already stored is skipped, so each checkpoint is written once, on the first
        // tick past it.
        Distance distance = playerPos.RoundDown();

        string distString = distance.ToString();
        if (distance == RaceDistance || DistanceData.ContainsKey(distString))
            return;

        int tachometerRPM = Mathf.CeilToInt(pelvaLix.rpm);

        // The crossing time is estimated from the mark's meters, the current position, last tick's
        // speed, the acceleration and the tick count, because the car is already past the mark
        // when this runs.
        float forPositionCrossTime = CarCalculator.DistanceCrossTime(
            distance.Meters(),
            DragRaceCar.PelvaLixPosition.x,
            playerSpeedMs,
            playerAccelMs,
            tickCount);

        var switchData = new SwitchData(distString, forPositionCrossTime, currentSpeed, tachometerRPM, Grade.NA);

        DistanceData.Add(distString, switchData);
    }

    private void FillData()
    {
        // Zero rows for the four fixed marks let readers look up every key, even in races that
        // never reach those marks.
        var distString = Distance.DISTANCE_1_8.ToString();
        if (!DistanceData.ContainsKey(distString))
            DistanceData.Add(distString, new SwitchData(distString, 0, 0, 0, Grade.NA));
        distString = Distance.DISTANCE_1_4.ToString();
        if (!DistanceData.ContainsKey(distString))
            DistanceData.Add(distString, new SwitchData(distString, 0, 0, 0, Grade.NA));
        distString = Distance.DISTANCE_1_2.ToString();
        if (!DistanceData.ContainsKey(distString))
            DistanceData.Add(distString, new SwitchData(distString, 0, 0, 0, Grade.NA));
        distString = Distance.DISTANCE_1.ToString();
        if (!DistanceData.ContainsKey(distString))
            DistanceData.Add(distString, new SwitchData(distString, 0, 0, 0, Grade.NA));
    }
}
