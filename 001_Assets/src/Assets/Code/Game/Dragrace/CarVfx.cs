/*
 * Plays the exhaust flash and a short volume boost on gear changes and while revving at the start
 * line of a drag race. Start injects settings and reads the current car's forced-induction upgrade
 * count and rev limiter. It then builds a GearUpFx, which Update drives every frame. Each frame
 * GearUpFx either decides whether to start an effect or times a running one out after timeEffect
 * seconds. The chance of firing comes from tables indexed by upgrade count. More upgrades give
 * higher odds, and badly timed shifts use the higher red-zone table while perfect shifts use the
 * green-zone table.
 */
using System.Collections.Generic;
using PelvaLix;
using EVTELIX;
using UnityEngine;

public class CarVfx : MonoBehaviour
{
    [Inject]
    private Settings settings;

    private CarDragRace car;
    private CarSound carSound;

    public float gearUpFxTime = 0.005f;
    public float gearUpFxVolumeIncrease = 1.3f;
    private GearUpFx gearUpFx;

    private void Start()
    {
        // Injection must happen before settings is read on the next lines.
        DependencyInjector.Inject(this);

        car = GetComponent<CarDragRace>();
        carSound = GetComponent<CarSound>();

        var playerCar = settings.Profile.PlayerCars.CurrentCar;
        int upgradesCount = playerCar.GetTotalInstalledUpgradesCount(EVTELIX.Network.Thrift.Model.UpgradeCategory.FORCED_INDUCTION);
        float revLimit = settings.Profile.PlayerCars.CurrentCar.StockCar.Details.RevLimiter;
        gearUpFx = new GearUpFx(car, carSound, upgradesCount, revLimit);
    }

    private void Update()
    {
        gearUpFx.Update();
    }

    public class GearUpFx
    {
        private CarDragRace car;
        private CarSound carSound;
        private List<VfxGearUp> exhaustPoints = new List<VfxGearUp>();

        public float timeEffect = 0.2f;

        public float volumeIncrease = 1.3f;

        /// <summary>
        /// Indexed by the clamped upgrade count; for example, with 4 upgrades a perfect shift fires
        /// with probability 0.3 and a bad shift with 0.8.
        /// </summary>
        public readonly float[] possibilityInGreenZone = { 0f, 0f, 0f, 0.1f, 0.3f, 0.5f };

        public readonly float[] possibilityInRedZone = { 0f, 0.3f, 0.4f, 0.5f, 0.8f, 0.9f };

        int lastGearNum = 1;
        float elapsed;
        bool running;

        int upgradeIdx;

        float[] launchAndShiftPoints;
        float lastRpm;

        public GearUpFx(CarDragRace _car, CarSound _carSound, int _upgardeIdx, float revLimit)
        {
            car = _car;
            carSound = _carSound;
            // Clamping keeps the index inside the six-entry tables; for example, 7 upgrades use
            // index 5.
            upgradeIdx = Mathf.Clamp(_upgardeIdx, 0, 5);
            exhaustPoints.AddRange(car.transform.GetComponentsInChildren<VfxGearUp>());

            CarDesc cd;
            car.pelvaLix.GetCarDesc(out cd);
            // Entry 0 serves as the launch threshold before the race starts; the whole array is
            // passed to ShiftGrade to grade shifts.
            launchAndShiftPoints = CarCalculator.OptimalLaunchAndShiftPointsRpm(cd, revLimit);
        }

        public void Update()
        {
            // A running effect blocks new triggers, so at most one effect plays at a time.
            if (!running && NeedGearUpFx())
            {
                StartGearUpFx();
            }
            else if (running)
            {
                elapsed += Time.deltaTime;
                if (elapsed >= timeEffect)
                {
                    StopGearUpFx();
                }
                
            }

            // Recorded after the decision, so the next frame compares against this frame's gear
            // and rpm.
            lastGearNum = car.pelvaLix.gear;
            lastRpm = car.pelvaLix.rpm;
        }

        private void StartGearUpFx()
        {
            // The guard keeps masterVolume from being multiplied twice for one effect.
            if(running) return;
            elapsed = 0f;
            running = true;
            foreach (var exhaust in exhaustPoints)
            {
                if(car.CarStarted()) exhaust.PlayInRace();
                else exhaust.PlayOnStart();
            }
            if (carSound)
            {
                carSound.PlayGearFxSound();
                // StopGearUpFx divides by the same factor, which restores the volume only if
                // volumeIncrease is unchanged in between.
                carSound.masterVolume *= volumeIncrease;
            }
        }

        private void StopGearUpFx()
        {
            if(!running) return;
            running = false;
            foreach (var exhaust in exhaustPoints)
            {
                exhaust.Stop();
            }
            if (carSound)
            {
                carSound.masterVolume /= volumeIncrease;
            }
        }

        private bool NeedGearUpFx()
        {
            bool carStoped = !car.CarStarted();
            float curRpm = car.pelvaLix.rpm;
            if (carStoped)
            {
                // Before the start, the roll happens every frame while rpm is above the launch
                // point and rising. For example, with 4 upgrades each such frame has a 0.5 chance.
                if (!running && curRpm > launchAndShiftPoints[0] && curRpm > lastRpm)
                    return Random.Range(0f, 1f) < possibilityInRedZone[upgradeIdx];
            }
            else if (lastGearNum < car.pelvaLix.gear)
            {
                // Runs only on a frame where the gear number went up; gear - 1 is the gear being
                // left when the shift is a single step.
                Grade grade = StatisticsUtils.ShiftGrade(curRpm, car.pelvaLix.gear - 1, launchAndShiftPoints);

                if(grade == Grade.BAD)
                    return Random.Range(0f, 1f) < possibilityInRedZone[upgradeIdx];
                if(grade == Grade.PERFECT)
                    return Random.Range(0f, 1f) < possibilityInGreenZone[upgradeIdx];
            }
            // Any other shift grade, or no upshift, produces no effect.
            return false;
        }
    }
}
