/*
 * Drives a race camera from animation clips that move four helper transforms: two car front
 * points, the camera position and a point of interest. Each clip is sampled at a time derived from
 * car state, the samples are summed, and the sum becomes a camera position plus a look rotation.
 * SetTrackPoints builds the per-race helpers and enables the component. Update then layers start
 * inertia, speed shake and gear-shift offsets onto the sum and writes the result to _camera.
 * NotifyCloseUpCameraRequested hands control to CloseUpCameraEffect, which slows Time.timeScale
 * around the finish and is blended in from the race view. In edit mode the same Update previews
 * the clips, and FullClear drops every helper and disables the component.
 */
using UnityEngine;
using System;
using PelvaLix;
using Random = UnityEngine.Random;

/// <summary>
/// Update also runs in the editor, which is why Update branches on Application.isPlaying
/// throughout.
/// </summary>
[ExecuteInEditMode]
public class SplineDrivenCameraController : DragRaceCameraController
{
    /// <summary>
    /// The declaration order matters because Update compares modes with "&gt;" as well as with
    /// equality, so reordering changes which preview contributions are summed.
    /// </summary>
    private enum DebugMode
    {
        BasePath,
        RelativePosition,
        Nitro,
        CloseUp,
        None,
    }

    [SerializeField]
    private DebugMode _debugMode = DebugMode.None;
    /// <summary>
    /// Holds the mode seen at the last edit-mode rebuild; any mismatch with _debugMode makes Update
    /// recreate the animators.
    /// </summary>
    private DebugMode _prevDebugMode = DebugMode.None;

    /// <summary>
    /// Assigning a prefab in the inspector makes edit-mode Update spawn two copies on the front
    /// points and then null this field, so the spawn happens once per assignment.
    /// </summary>
    [SerializeField]
    private CarDragRace _debugCarPrefab;

    /// <summary>
    /// Half-width of the window the path animator averages over, reached at _speedFilterSpeedMph
    /// and above. With the defaults, a car at 50 mph samples 5 units ahead and 5 behind.
    /// </summary>
    [SerializeField]
    private float _speedFilterDistance = 10.0f;

    [SerializeField]
    private float _speedFilterSpeedMph = 100.0f;

    /// <summary>
    /// Edit-mode preview inputs. The base path distance feeds the path animator and places the
    /// front point for close-up setup, the relative distance sets how far the second front point
    /// trails, and the nitro value is a normalized clip time.
    /// </summary>
    [SerializeField]
    private float _basePathDistance;

    [SerializeField]
    private float _relativePositionDistance;

    [SerializeField]
    private float _nitroDistance;

    /// <summary>
    /// All four helper objects must be assigned, because every Sampler constructor dereferences
    /// their transforms.
    /// </summary>
    [SerializeField]
    private GameObject _carFrontPointGO;
    [SerializeField]
    private GameObject _carFrontPointGO2;
    [SerializeField]
    private GameObject _cameraPositionGO;
    [SerializeField]
    private GameObject _cameraPointOfInterestGO;

    /// <summary>
    /// Authored close-up view. While the close-up debugger is idle, its rotation and its offset
    /// from the first front point are copied into the two hidden fields below.
    /// </summary>
    [SerializeField]
    private Transform _closeUpCameraTransform;
    [SerializeField, HideInInspector]
    private Quaternion _closeUpCameraRotation;
    [SerializeField, HideInInspector]
    private Vector3 _closeUpCameraRelativePosition;

    /// <summary>
    /// Distance the close-up camera slides along its own forward axis as the finish approaches; the
    /// zoom-back undoes the same distance.
    /// </summary>
    [SerializeField]
    private float _closeUpCameraDistMoveBeforeFinish;
    
    // fade in slow motion
    [SerializeField]
    private AnimationCurve _closeUpCameraSlowMotionFadeInTimeScale;
    /// <summary>
    /// Slow motion starts once time before finish drops below this value; the fade-in curve is
    /// evaluated on progress from 0 to 1 across it.
    /// </summary>
    [SerializeField]
    private float _closeUpCameraSlowMotionFadeInVirtualTime;

    /// <summary>
    /// Duration of the race-to-close-up blend, accumulated with scaled Time.deltaTime, so the blend
    /// itself slows under slow motion.
    /// </summary>
    private float _closeUpCameraFadeInTime = 0.65f;

    // slow motion pause part
    [SerializeField]
    private float _closeUpCameraSlowMotionPauseRealTime;           

    // fade out slow motion
    [SerializeField]
    private AnimationCurve _closeUpCameraSlowMotionFadeOutTimeScale;
    /// <summary>
    /// Real-time length of the time-scale fade-out; real time is needed because the pause before it
    /// holds timeScale at 0.
    /// </summary>
    [SerializeField]
    private float _closeUpCameraSlowMotionFadeOutRealTime;

    /// <summary>
    /// Time constant of the exponential zoom-back after the finish, measured in real seconds.
    /// </summary>
    [SerializeField]
    private float _closeUpCameraZoombackTime = 1.0f;

    /// <summary>
    /// Counts up from 0 after each close-up request and stops being advanced once it reaches
    /// _closeUpCameraFadeInTime.
    /// </summary>
    private float _closeUpCameraTime = 0;

    /// <summary>
    /// Start-inertia tuning: car travel that ends the lag phase, the shape of the lag (pow, factor)
    /// and the duration of the smooth recovery (time1).
    /// </summary>
    [SerializeField]
    private float _cameraInertiaOnStartTime1 = 1.3f;
    [SerializeField]
    private float _cameraInertiaOnStartWaitDist = 5.0f;
    [SerializeField]
    private float _cameraInertiaOnStartWaitPow = 0.7f;
    [SerializeField]
    private float _cameraInertiaOnStartWaitFactor = 0.7f;

    /// <summary>
    /// Gear-shift tuning: rise time constant toward the target, decay time constant back to zero,
    /// and the target offset along world x.
    /// </summary>
    [SerializeField]
    private float _cameraInertiaOnGearShiftTime1 = 0.05f;
    [SerializeField]
    private float _cameraInertiaOnGearShiftTime2 = 0.1f;
    [SerializeField]
    private float _cameraInertiaOnGearShiftAmp = 0.12f;

    /// <summary>
    /// Shake strength is mult = 1 - exp(-factor * max(speed - start, 0) * boost). At speed 140 with
    /// start 40 and factor 0.0025, mult is 1 - exp(-0.25), about 0.22; with the 2.5 boost it is
    /// about 0.46.
    /// </summary>
    [SerializeField]
    private float _cameraShakeFactor = 0.0025f;
    [SerializeField]
    private float _cameraShakeBoostFactor = 2.5f;
    [SerializeField]
    private float _cameraShakeStartSpeedMph = 40.0f;

    /// <summary>
    /// Jitter amplitudes are in degrees (converted with Deg2Rad) and speeds are in degrees per
    /// second before scaling by mult.
    /// </summary>
    [SerializeField]
    private float _cameraShakeAngleHorzMax = 0.3f;
    [SerializeField]
    private float _cameraShakeAngleHorzSpeed = 7.0f;
    [SerializeField]
    private float _cameraShakeAngleVertMax = 0.6f;
    [SerializeField]
    private float _cameraShakeAngleVertSpeed = 7.0f;
    /// <summary>
    /// Lever arm that turns jitter angles into positional offsets. A 0.3 degree swing on 0.3 gives
    /// about 0.0016 units sideways.
    /// </summary>
    [SerializeField]
    private float _cameraShakeLength = 0.3f;

    /// <summary>
    /// The finish clip only advances while car1's mph speed is at or below this value, unless a
    /// crash was reported.
    /// </summary>
    [SerializeField]
    private float _cameraFinishMaxCarVelocity = 20.0f;
    /// <summary>
    /// Brake value from the previous frame; a change from exactly 1 to 0 triggers start inertia.
    /// Starting at 1 lets the first release count.
    /// </summary>
    private float _prevBrake = 1.0f;

    /// <summary>
    /// Created in SetTrackPoints, and in NotifyCloseUpCameraRequested for the close-up effect;
    /// nulled by FullClear.
    /// </summary>
    private CameraShaker _cameraShaker;
    private CloseUpCameraEffect _closeUpCameraEffect;

    /// <summary>
    /// Camera whose transform is overwritten on every Update; it may also carry the optional
    /// ScreenFlash.
    /// </summary>
    public Camera _camera;

    /// <summary>
    /// Base-clip sampler created only in edit mode, used to snapshot and restore the helper poses
    /// around preview sampling.
    /// </summary>
    private Sampler _sampler;
    /// <summary>
    /// RaceCamera until a close-up request; FullClear resets it.
    /// </summary>
    private State _state;
    private CarDragRace _car1;
    /// <summary>
    /// Only set by edit-mode debug spawning; at runtime just _car1 is stored.
    /// </summary>
    private CarDragRace _car2;
    private CarPathCameraAnimator _carPathCameraAnimator;
    private CarRelativePositionCameraAnimator _carRelativePositionCameraAnimator;
    private CarNitroCameraAnimator _carNitroCameraAnimator;
    private CarFinishCameraAnimator _carFinishCameraAnimator;
    private InertiaOnStart _inertiaOnStart;
    private CameraGearShiftAffector _gearShiftAffector;

    /// <summary>
    /// Keeps Update off at runtime until SetTrackPoints supplies cars. The start-inertia helper is
    /// created once here and reused for every race.
    /// </summary>
    private void Awake()
    {
        enabled = false;
        _inertiaOnStart = new InertiaOnStart(this);
    }

    /// <summary>
    /// Instance is flagged DontSave so it never persists into the scene. It is parented to
    /// frontPoint and shifted by the negated x and z of its own front point as placed at
    /// instantiation, so with an unrotated root at the origin its front lands on frontPoint.
    /// </summary>
    private CarDragRace SpawnDebugCar(Transform frontPoint, CarDragRace prefab)
    {
        CarDragRace car = (Instantiate(prefab.gameObject) as GameObject).GetComponent<CarDragRace>();
        car.gameObject.hideFlags = HideFlags.DontSave;

        Transform carTransform = car.transform;
        carTransform.parent = frontPoint;
        carTransform.localPosition = new Vector3(-car.frontPoint.position.x, 0, -car.frontPoint.position.z);
        carTransform.localRotation = Quaternion.identity;
        return car;
    }

    /// <summary>
    /// Both accessors return null when the matching helper object is unassigned.
    /// </summary>
    public Transform frontPoint1
    {
        get
        {
            return _carFrontPointGO != null ? _carFrontPointGO.transform : null;
        }
    }
    public Transform frontPoint2
    {
        get
        {
            return _carFrontPointGO2 != null ? _carFrontPointGO2.transform : null;
        }
    }

    /// <summary>
    /// Snapshot of the four helper world positions. The operators work element-wise, so animator
    /// outputs can be summed, averaged and scaled like vectors.
    /// </summary>
    struct Sample
    {
        public Vector3 cameraPosition;
        public Vector3 cameraPoi;
        public Vector3 carFrontPoint;
        public Vector3 carFrontPoint2;

        public static Sample operator +(Sample v1, Sample v2)
        {
            return new Sample()
            {
                cameraPosition = v1.cameraPosition + v2.cameraPosition,
                cameraPoi = v1.cameraPoi + v2.cameraPoi,
                carFrontPoint = v1.carFrontPoint + v2.carFrontPoint,
                carFrontPoint2 = v1.carFrontPoint2 + v2.carFrontPoint2
            };
        }

        public static Sample operator -(Sample v1, Sample v2)
        {
            return new Sample()
            {
                cameraPosition = v1.cameraPosition - v2.cameraPosition,
                cameraPoi = v1.cameraPoi - v2.cameraPoi,
                carFrontPoint = v1.carFrontPoint - v2.carFrontPoint,
                carFrontPoint2 = v1.carFrontPoint2 - v2.carFrontPoint2
            };
        }

        public static Sample operator *(Sample v, float s)
        {
            return new Sample()
            {
                cameraPosition = s * v.cameraPosition,
                cameraPoi = s * v.cameraPoi,
                carFrontPoint = s * v.carFrontPoint,
                carFrontPoint2 = s * v.carFrontPoint2,
            };
        }
    }

    /// <summary>
    /// Binds one named clip from the parent's Animation component to the helper transforms.
    /// Sampling poses the whole parent object, so every Sampler shares these transforms and each
    /// sample overwrites the previous pose.
    /// </summary>
    class Sampler
    {
        Transform _carFrontPoint;
        Transform _carFrontPoint2;
        Transform _cameraPosition;
        Transform _cameraPoi;
        GameObject _sampleGO;
        private AnimationClip _animationClip;
        private float _animationClipLength;


        /// <summary>
        /// Throws unless all four helper objects exist and the Animation component has a state
        /// named clipName.
        /// </summary>
        public Sampler(SplineDrivenCameraController parent, string clipName)
        {
            _carFrontPoint = parent._carFrontPointGO.transform;
            _carFrontPoint2 = parent._carFrontPointGO2.transform;
            _cameraPosition = parent._cameraPositionGO.transform;
            _cameraPoi = parent._cameraPointOfInterestGO.transform;
            _sampleGO = parent.gameObject;

            Animation animationComponent = parent.GetComponent<Animation>();
            _animationClip = animationComponent[clipName].clip;
            _animationClipLength = _animationClip.length;
        }

        public float getClipLenght()
        {
            return _animationClipLength;
        }

        /// <summary>
        /// Normalized time is clamped and scaled by the clip length, so 0.5 on a 4 s clip poses at
        /// 2 s. With useExternalAnimationSample true, nothing is sampled and the current transform
        /// positions are read as they are.
        /// </summary>
        public Sample sample(float normalizedTime, bool useExternalAnimationSample = false)
        {
            if (!useExternalAnimationSample)
            {
                _sampleGO.SampleAnimation(_animationClip, Mathf.Clamp01(normalizedTime) * _animationClipLength);
            }

            Sample sample = new Sample()
            {
                cameraPosition = _cameraPosition.position,
                cameraPoi = _cameraPoi.position,
                carFrontPoint = _carFrontPoint.position,
                carFrontPoint2 = _carFrontPoint2.position,
            };
            return sample;
        }

        /// <summary>
        /// Writes a snapshot back to the helpers; edit-mode preview uses it to undo its own
        /// sampling.
        /// </summary>
        public void applySample(Sample sample)
        {
            _cameraPosition.position = sample.cameraPosition;
            _cameraPoi.position = sample.cameraPoi;
            _carFrontPoint.position = sample.carFrontPoint;
            _carFrontPoint2.position = sample.carFrontPoint2;
        }
    };

    /// <summary>
    /// Maps how far car1's front point has moved along x since construction onto normalized time in
    /// the Base clip.
    /// </summary>
    class CarPathCameraAnimator
    {
        PelvaLix.Car _car;
        private Transform _carFrontPoint;
        private Sampler _sampler;
        private float _carStartX;
        private float _InvDistance;
        private SplineDrivenCameraController _parent;

        public CarPathCameraAnimator(SplineDrivenCameraController parent, CarDragRace car1)
        {
            _parent = parent;
            _sampler = new Sampler(parent, "Base");
            // Sampling here poses the object as a side effect. If the clip moves the front point
            // from x 0 to 400, this is 1/400, so 100 units travelled maps to 0.25. The clip must
            // change that x, or the reciprocal is infinite.
            _InvDistance = 1.0f / (_sampler.sample(1).carFrontPoint.x - _sampler.sample(0).carFrontPoint.x);

            // Without a car the fields stay null, and sample falls back to the explicit distance
            // or the current pose.
            if (car1 != null)
            {
                _carFrontPoint = car1.frontPoint;
                _carStartX = _carFrontPoint.position.x;
                _car = car1.pelvaLix;
            }
        }

        /// <summary>
        /// With a car, averages two samples offset by a speed-dependent amount. At 50 mph, filter
        /// 10 and speed 100, the offset is 5; at 100 units from start with 1/400, this averages
        /// times 0.2625 and 0.2375. At standstill both times coincide.
        /// </summary>
        public Sample sample(float? distance = null)
        {
            if (_carFrontPoint != null)
            {
                float v = _car.speedMPH;
                float d = _parent._speedFilterDistance;

                float x = Mathf.Clamp01(v / _parent._speedFilterSpeedMph) * d;

                float nt1 = Mathf.Clamp01((_carFrontPoint.position.x + x - _carStartX) * _InvDistance);
                float nt2 = Mathf.Clamp01((_carFrontPoint.position.x - x - _carStartX) * _InvDistance);

                return (_sampler.sample(nt1) + _sampler.sample(nt2)) * 0.5f;
            }
            else if (distance.HasValue)
            {
                return _sampler.sample(Mathf.Clamp01(distance.Value * _InvDistance));
            }

            return _sampler.sample(0, true);
        }
    };

    /// <summary>
    /// Maps the x gap between the two cars' front points onto the RelativePosition clip, using the
    /// clip's own front-point gap at its ends as the reference range.
    /// </summary>
    class CarRelativePositionCameraAnimator
    {
        Transform _carFrontPoint1;
        Transform _carFrontPoint2;
        private Sampler _sampler;
        float _carDeltaXStart;
        float _InvDistance;

        public CarRelativePositionCameraAnimator(SplineDrivenCameraController parent, CarDragRace car1, CarDragRace car2)
        {
            _sampler = new Sampler(parent, "RelativePosition");
            // If the clip's gap runs from 0 to 20, a gap of 5 gives time 0.25; gaps outside the
            // range clamp to the clip ends.
            _carDeltaXStart = sampleDeltaX(0f);
            _InvDistance = 1.0f / (sampleDeltaX(1.0f) - sampleDeltaX(0f));

            if (car1 != null && car2 != null)
            {
                _carFrontPoint1 = car1.frontPoint;
                _carFrontPoint2 = car2.frontPoint;
            }
        }

        float sampleDeltaX(float normalizedTime)
        {
            Sample sample = _sampler.sample(normalizedTime);
            return sample.carFrontPoint.x - sample.carFrontPoint2.x;
        }

        /// <summary>
        /// Precedence: live cars, then the explicit gap, then the current pose without sampling.
        /// </summary>
        public Sample sample(float? deltaX = null)
        {
            if (_carFrontPoint1 != null && _carFrontPoint2 != null)
            {
                float deltaX2 = _carFrontPoint1.position.x - _carFrontPoint2.position.x;
                float normalizedTime = Mathf.Clamp01((deltaX2 - _carDeltaXStart) * _InvDistance);
                return _sampler.sample(normalizedTime);
            }
            else if (deltaX.HasValue)
            {
                float normalizedTime = Mathf.Clamp01((deltaX.Value - _carDeltaXStart) * _InvDistance);
                return _sampler.sample(normalizedTime);
            }

            return _sampler.sample(0, true);
        }
    };

    /// <summary>
    /// Follows car1's nitro relative time, treating negative readings as off. Activation latches on
    /// a negative-to-non-negative edge only while enabled, and it clears on the reverse edge.
    /// </summary>
    class CarNitroCameraAnimator
    {
        CarDragRace _car1;
        private Sampler _sampler;
        private bool _isActive;
        private bool _isEnabled = true;
        /// <summary>
        /// Starts negative so a non-negative first reading counts as a rising edge.
        /// </summary>
        private float _prevNitroValue = -1f;

        public CarNitroCameraAnimator(SplineDrivenCameraController parent, CarDragRace car1)
        {
            _sampler = new Sampler(parent, "Nitro");
            _car1 = car1;
        }

        public Sample sample(float? nitro = null)
        {
            if (_car1 != null)
            {
                float v = _car1.getNitroRelativeTime();

                if (_prevNitroValue < 0f && v >= 0f && _isEnabled)
                    _isActive = true;
                else if (_prevNitroValue >= 0f && v < 0f)
                    _isActive = false;

                _prevNitroValue = v;

                // While inactive, the clip is held at its start even if the nitro value is
                // non-negative.
                return _sampler.sample(_isActive ? Mathf.Clamp01(v) : 0);
            }
            else if (nitro.HasValue)
            {
                // Editor path; the Sampler clamps the value to 0..1.
                return _sampler.sample(nitro.Value);
            }

            return _sampler.sample(0, true);
        }


        /// <summary>
        /// Gates only new activations; a nitro already active keeps playing.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            _isEnabled = isEnabled;
        }
    };

    /// <summary>
    /// Plays the Finish clip in scaled seconds once the car has finished and slowed enough, or
    /// straight away after a crash.
    /// </summary>
    class CarFinishCameraAnimator
    {
        private SplineDrivenCameraController _parent;
        CarDragRace _car1;
        private Sampler _sampler;
        private bool _finished;
        private bool _crashed;
        private float _elapsed;
        private float _step;

        public CarFinishCameraAnimator(SplineDrivenCameraController parent, CarDragRace car1)
        {
            _parent = parent;
            _sampler = new Sampler(parent, "Finish");
            _car1 = car1;
            _finished = false;
            _crashed = false;
            _elapsed = 0.0f;
            // Converts seconds to normalized time; a 2 s clip advances 0.5 per second.
            _step = 1.0f / _sampler.getClipLenght();
        }

        float sampleDeltaX(float normalizedTime)
        {
            Sample sample = _sampler.sample(normalizedTime);
            return sample.cameraPosition.x;
        }

        public void onFinish()
        {
            _finished = true;
        }

        public void OnCrash()
        {
            _crashed = true;
        }

        /// <summary>
        /// Must run before sample each frame. Outside the finish or crash conditions elapsed resets
        /// to 0, so the clip rewinds if the car speeds back up.
        /// </summary>
        public void Update()
        {
            if ((_finished && (_car1.pelvaLix.speedMPH <= _parent._cameraFinishMaxCarVelocity))
                || _crashed)
                _elapsed += Time.deltaTime;
            else
                _elapsed = 0;
        }

        /// <summary>
        /// An explicit elapsed overrides the tracked one, so 0 gives the clip's first frame; values
        /// past the clip end clamp to its last frame.
        /// </summary>
        public Sample sample(float? elapsed = null)
        {
            if (!elapsed.HasValue)
                elapsed = _elapsed;

            return _sampler.sample(elapsed.Value * _step);
        }
    };

    /// <summary>
    /// Shared by InertiaOnStart and CameraGearShiftAffector. Wait is the zero value, so a fresh
    /// InertiaOnStart is idle.
    /// </summary>
    private enum InertiaEffectState
    {
        Wait,
        Phase1,
        Phase2,
        Phase3,
    }
    /// <summary>
    /// Mimics a camera lagging at launch. In Phase1 the camera is pinned and the look point trails
    /// the car; past the wait distance, Phase2 smooth-steps both back to the live sample, then Wait
    /// passes samples through unchanged.
    /// </summary>
    class InertiaOnStart
    {
        private float _time;
        private InertiaEffectState _state;
        private Transform _frontPoint;
        private float _frontPointStartX;
        private float _basePoiOffset;
        private Vector3 _baseCameraPosition;
        private SplineDrivenCameraController _parent;

        public InertiaOnStart(SplineDrivenCameraController parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Must be called before Update has any effect. It records the car's start x and the pinned
        /// camera position.
        /// </summary>
        public void Start(Transform frontPoint, Vector3 baseCameraPosition)
        {
            _time = 0;
            _state = InertiaEffectState.Phase1;
            _frontPoint = frontPoint;
            _frontPointStartX = _frontPoint.position.x;
            _baseCameraPosition = baseCameraPosition;
        }

        public Sample Update(Sample sample)
        {
            if (_state != InertiaEffectState.Wait)
            {
                _time += Time.deltaTime;

                if (_state == InertiaEffectState.Phase1)
                {
                    // Negative distance travelled along +x, capped at 0 so backing up adds
                    // nothing. At 2.5 with wait 5, pow 0.7 and factor 0.7: -2.5 * (1 - 0.7 *
                    // 0.5^0.7) gives about -1.42 on the look point.
                    float carTraveledDistance = Mathf.Min(_frontPointStartX - _frontPoint.position.x, 0);
                    float cameraOffsetX = carTraveledDistance * (1.0f - _parent._cameraInertiaOnStartWaitFactor * Mathf.Pow(-carTraveledDistance / _parent._cameraInertiaOnStartWaitDist, _parent._cameraInertiaOnStartWaitPow));
                    sample.cameraPoi.x += cameraOffsetX;
                    sample.cameraPosition = _baseCameraPosition;


                    // At exactly the wait distance the offset is -5 * (1 - 0.7) = -1.5 with the
                    // defaults; it is stored as the start of the recovery.
                    if (carTraveledDistance < -_parent._cameraInertiaOnStartWaitDist)
                    {
                        _state = InertiaEffectState.Phase2;
                        _basePoiOffset = cameraOffsetX;
                        _time = 0;
                    }
                }
                else 
                {
                    // The clamp makes this frame's blend finish at s = 1, so the last output
                    // equals the live sample before Wait takes over.
                    if (_time > _parent._cameraInertiaOnStartTime1)
                    {
                        _time = _parent._cameraInertiaOnStartTime1;
                        _state = InertiaEffectState.Wait;
                    }

                    // SmoothStep eases the stored look-point offset down to 0 and moves the camera
                    // from the pinned position to the live one over time1 seconds.
                    float s = Mathf.SmoothStep(0, 1, _time / _parent._cameraInertiaOnStartTime1);
                    float cameraOffsetX = _basePoiOffset * (1.0f - s);

                    sample.cameraPosition = _baseCameraPosition + s * (sample.cameraPosition - _baseCameraPosition);
                    sample.cameraPoi.x += cameraOffsetX;
                }
            }

            return sample;
        }

        /// <summary>
        /// Update uses this to block nitro camera activations while the launch effect runs.
        /// </summary>
        public bool isActive()
        {
            return _state != InertiaEffectState.Wait;
        }
    };

    /// <summary>
    /// Random triangle-wave oscillator. The value moves toward its target at speed times elapsed;
    /// on passing a target above it, a new one is drawn in [-amp, 0], and on passing one below, in
    /// [0, amp], so the swing alternates sign. With amp 0 it stays at 0.
    /// </summary>
    class Jitter
    {
        float currentValue;
        float desiredValue;

        public void Update(float amp, float speed, float elapsed)
        {
            if (currentValue > desiredValue)
            {
                currentValue -= speed * elapsed;
                if (currentValue < desiredValue)
                {
                    currentValue = desiredValue;
                    desiredValue = Random.Range(0, amp);
                }
            }
            else
            {
                currentValue += speed * elapsed;
                if (currentValue > desiredValue)
                {
                    currentValue = desiredValue;
                    desiredValue = Random.Range(-amp, 0);
                }
            }
        }

        public float current
        {
            get { return currentValue; }
        }
    }

    /// <summary>
    /// Speed-driven camera jitter; the returned rotation is premultiplied onto the look rotation,
    /// so its axes are world axes.
    /// </summary>
    class CameraShaker
    {
        private SplineDrivenCameraController _parent;
        CarDragRace _car1;

        Jitter _jitterHorz = new Jitter();
        Jitter _jitterVert = new Jitter();

        public CameraShaker(SplineDrivenCameraController parent, CarDragRace car1)
        {
            _parent = parent;
            _car1 = car1;
        }

        public void Update(out Vector3 offset, out Quaternion rotation)
        {
            bool boost = _car1.IsTurboChargeActive();
            // Boost multiplies the excess speed by _cameraShakeBoostFactor, and below the start
            // threshold mult is 0, freezing both jitters.
            float mult = 1.0f - Mathf.Exp(-_parent._cameraShakeFactor * Mathf.Max(_car1.pelvaLix.speedKMH - _parent._cameraShakeStartSpeedMph, 0) * (boost ? _parent._cameraShakeBoostFactor : 1));

            _jitterHorz.Update(_parent._cameraShakeAngleHorzMax * mult, (_parent._cameraShakeAngleHorzSpeed + (boost ? 0.3f : 0)) * mult, Time.deltaTime);
            _jitterVert.Update(_parent._cameraShakeAngleVertMax * mult, (_parent._cameraShakeAngleVertSpeed + (boost ? 0.3f : 0)) * mult, Time.deltaTime);

            float angleRadianHorz = _jitterHorz.current * Mathf.Deg2Rad;
            float angleRadianVert = _jitterVert.current * Mathf.Deg2Rad;
            Vector3 offsetHorz = new Vector3(_parent._cameraShakeLength * Mathf.Sin(angleRadianHorz), 0f, 0f);
            // Vertical angle mostly pushes along z; y gets only a second-order term from both
            // angles, so it stays tiny for sub-degree swings.
            Vector3 offsetVert = new Vector3(0f, _parent._cameraShakeLength * (1.0f - Mathf.Cos(angleRadianVert)) * (1.0f - Mathf.Cos(angleRadianHorz)), _parent._cameraShakeLength * Mathf.Sin(angleRadianVert));

            offset = offsetHorz + offsetVert;
            
            rotation = Quaternion.AngleAxis(_jitterVert.current, Vector3.right) *
                                   Quaternion.AngleAxis(_jitterHorz.current, Vector3.forward);
        }
    }

    /// <summary>
    /// Nudges the camera along world x on gear changes. Phase1 eases toward the target for time1
    /// seconds, then Phase2 decays toward zero indefinitely; it never enters Wait.
    /// </summary>
    class CameraGearShiftAffector
    {
        SplineDrivenCameraController _parent;

        float _time;
        float _targetDelta;
        float _currentDelta;
        PelvaLix.Car _car;
        /// <summary>
        /// Starting in Phase2 with a zero delta means no offset until the first shift.
        /// </summary>
        private InertiaEffectState _state = InertiaEffectState.Phase2;
        private int _prevGear = 1;

        public CameraGearShiftAffector(SplineDrivenCameraController parent, CarDragRace car1)
        {
            _parent = parent;
            _car = car1.pelvaLix;
        }

        public void Start(float targetDelta)
        {
            _time = 0;
            _targetDelta = targetDelta;
            _state = InertiaEffectState.Phase1;
        }

        public void Update(out Vector3 offset)
        {
            // Upshifts count only into gears above 1, and downshifts only into non-zero gears, so
            // moving between 0 and 1 is ignored.
            if (_prevGear < _car.gear && _car.gear > 1)
                Start(_parent._cameraInertiaOnGearShiftAmp);
            else if (_prevGear > _car.gear && _car.gear != 0)
                Start(-_parent._cameraInertiaOnGearShiftAmp);
            
            _prevGear = _car.gear;

            if (_state != InertiaEffectState.Wait)
            {
                _time += Time.deltaTime;
                if (_state == InertiaEffectState.Phase1)
                {
                    // First-order approach. With 16 ms frames and time1 0.05, each frame closes
                    // about 32% of the remaining gap.
                    _currentDelta += Time.deltaTime * (_targetDelta - _currentDelta) / _parent._cameraInertiaOnGearShiftTime1;

                    if (_time > _parent._cameraInertiaOnGearShiftTime1)
                    {
                        _time -= _parent._cameraInertiaOnGearShiftTime1;
                        _state = InertiaEffectState.Phase2;
                    }
                }
                else
                {
                    _currentDelta += Time.deltaTime * (0 - _currentDelta) / _parent._cameraInertiaOnGearShiftTime2;
                }
            }

            offset = Vector3.right * _currentDelta;
        }
    };

    /// <summary>
    /// Supplies time and car data to CloseUpCameraEffect, so it can run from game time or from an
    /// editor debugger. Update must run once per frame before deltaTimeReal is read.
    /// </summary>
    public interface ICloseUpCameraDataBridge
    {
        float timeBeforeFinish { get; }
        float deltaTime { get; }

        float timeScale { set; }
        float deltaTimeReal { get; }
        float car1_speedKMH { get; }
        Vector3 car1_frontPointPosition { get; }

        void Update();
    }

    /// <summary>
    /// Runtime bridge. Time before finish comes from the finish checker, and setting timeScale
    /// writes the global Time.timeScale.
    /// </summary>
    class RuntimeCloseUpCameraDataBridge : ICloseUpCameraDataBridge
    {
        SplineDrivenCameraController _parent;
        FinishCheckerOnTick _finishChecker;
        float _timeStamp;
        float _deltaTimeReal;

        public RuntimeCloseUpCameraDataBridge(FinishCheckerOnTick finishChecker, SplineDrivenCameraController parent)
        {
            this._parent = parent;
            this._finishChecker = finishChecker;
            this._timeStamp = Time.realtimeSinceStartup;
        }

        public float timeBeforeFinish { get { return _finishChecker.GetTimeBeforeFinishApproximate(1); } }
        public float deltaTime { get { return Time.deltaTime; } }

        public float timeScale { set { Time.timeScale = value; } }
        public float deltaTimeReal { get { return _deltaTimeReal; } }
        public float car1_speedKMH { get { return _parent._car1.pelvaLix.speedKMH; } }
        public Vector3 car1_frontPointPosition { get { return _parent._car1.frontPoint.position; } }

        /// <summary>
        /// Real delta from realtimeSinceStartup ignores timeScale and is capped at 0.1 s, so a 0.25
        /// s hitch counts as 0.1.
        /// </summary>
        public void Update()
        {
            float current = Time.realtimeSinceStartup;
            _deltaTimeReal = Mathf.Min(current - _timeStamp, 0.1f);
            _timeStamp = current;
        }
    }

    /// <summary>
    /// State machine for the finish close-up. It tracks car1 and slides forward while the finish
    /// approaches, then fades time to a stop at the finish. It holds, fades time back to 1 and
    /// finally zooms back from the pose recorded at the finish.
    /// </summary>
    class CloseUpCameraEffect
    {
        private enum State
        {
            TrackCarsAndMove,
            SlowMotionFadeIn,
            SlowMotionPause,
            SlowMotionFadeOut,
            TrackCars,
        }

        ICloseUpCameraDataBridge _dataBridge;
        SplineDrivenCameraController _parent;
        
        CameraState _cameraState = new CameraState();
        CameraState _cameraStateOnFinish;

        float _timeBeforeFinishInitial;

        State _state;
        ScreenFlash _screenFlash;
        float _timer;
        Jitter _jitterHorz = new Jitter();
        Jitter _jitterVert = new Jitter();

        /// <summary>
        /// Decays from 1 toward 0 in real time after the finish; camT = 1 - it drives the
        /// zoom-back. With zoomback time 1 s and 0.1 s real steps, it shrinks by 10% per frame.
        /// </summary>
        float _cameraDempther = 1.0f;

        public CloseUpCameraEffect(ICloseUpCameraDataBridge dataBridge, SplineDrivenCameraController parent, ScreenFlash screenFlash)
        {
            this._dataBridge = dataBridge;
            this._parent = parent;
            this._screenFlash = screenFlash;
            // The time before finish read at creation is the reference for camT during the
            // approach.
            this._timeBeforeFinishInitial = dataBridge.timeBeforeFinish;
        }

        public void Update()
        {
            _dataBridge.Update();

            float timeBeforeFinish = _dataBridge.timeBeforeFinish;

            Vector3 closeUpCameraDirection = _parent._closeUpCameraRotation * Vector3.forward;
            Vector3 closeUpCameraDirectionX = _parent._closeUpCameraRotation * Vector3.right;
            Vector3 closeUpCameraDirectionY = _parent._closeUpCameraRotation * Vector3.up;

            float camT;

            // Approach phases use scaled deltaTime, so the 0.02-unit jitter slows down with slow
            // motion.
            if (_state == State.TrackCarsAndMove || _state == State.SlowMotionFadeIn)
            {
                _jitterHorz.Update(0.02f, 0.2f, _dataBridge.deltaTime);
                _jitterVert.Update(0.02f, 0.2f, _dataBridge.deltaTime);
                // With 3 s initially and 1.5 s left, camT is 0.5, half of the forward slide.
                camT = 1 - Mathf.Clamp01(timeBeforeFinish / _timeBeforeFinishInitial);
            }
            else
            {
                _cameraDempther -= _cameraDempther * _dataBridge.deltaTimeReal / _parent._closeUpCameraZoombackTime;
                camT = 1 - _cameraDempther;
            }

            bool finishedMoving = false;
            if (_state == State.TrackCarsAndMove)
            {
                // The switch takes effect next frame, so the fade-in curve is first applied one
                // frame later.
                if (timeBeforeFinish < _parent._closeUpCameraSlowMotionFadeInVirtualTime)
                {
                    _state = State.SlowMotionFadeIn;
                }
            }
            else if (_state == State.SlowMotionFadeIn)
            {
                // With a fade-in window of 1 and 0.25 left, the curve is evaluated at 0.75.
                float t = 1.0f - timeBeforeFinish / _parent._closeUpCameraSlowMotionFadeInVirtualTime;
                _dataBridge.timeScale = _parent._closeUpCameraSlowMotionFadeInTimeScale.Evaluate(t);
                
                // The finish frame freezes time, starts the flash and sets finishedMoving, so the
                // pose computed below is stored as the finish pose.
                if (timeBeforeFinish <= 0)
                {
                    _dataBridge.timeScale = 0;
                    _timer = _parent._closeUpCameraSlowMotionPauseRealTime;
                    _state = State.SlowMotionPause;
                    finishedMoving = true;

                    if (_screenFlash != null)
                    {
                        _screenFlash.Play();
                    }
                }
            }
            else if (_state == State.SlowMotionPause)
            {
                // Real time is used here because timeScale is 0, so scaled deltaTime would not
                // advance.
                _timer -= _dataBridge.deltaTimeReal;
                if (_timer < 0)
                {
                    _state = State.SlowMotionFadeOut;
                    _timer = _parent._closeUpCameraSlowMotionFadeOutRealTime;
                }
            }
            else if (_state == State.SlowMotionFadeOut)
            {
                _timer -= _dataBridge.deltaTimeReal;

                // With a 2 s fade-out and 0.5 s left, t is 0.75. On the final frame timeScale is
                // forced to 1 whatever the curve gives.
                float t = 1.0f -_timer / _parent._closeUpCameraSlowMotionFadeOutRealTime;
                _dataBridge.timeScale = _parent._closeUpCameraSlowMotionFadeOutTimeScale.Evaluate(t);
                if (_timer < 0)
                {
                    _state = State.TrackCars;
                    _dataBridge.timeScale = 1.0f;
                }
            }

            if (_screenFlash != null)
            {
                // The flash is advanced with real time so it still animates while the game is
                // frozen.
                _screenFlash.ManualUpdate(_dataBridge.deltaTimeReal);
            }

            if (_state == State.TrackCarsAndMove || _state == State.SlowMotionFadeIn || finishedMoving)
            {
                _cameraState.position = _dataBridge.car1_frontPointPosition + _parent._closeUpCameraRelativePosition + closeUpCameraDirection * (camT * _parent._closeUpCameraDistMoveBeforeFinish) + closeUpCameraDirectionX * _jitterHorz.current + closeUpCameraDirectionY * _jitterVert.current;
                _cameraState.rotation = _parent._closeUpCameraRotation;
            }
            else
            {
                // The pause state is reachable only through the finish frame, so the stored finish
                // pose is always set before this branch runs. Subtracting the camT slide moves the
                // camera back by up to _closeUpCameraDistMoveBeforeFinish.
                _cameraState = _cameraStateOnFinish;
                _cameraState.position -= closeUpCameraDirection * (camT * _parent._closeUpCameraDistMoveBeforeFinish);                
            }

            if (finishedMoving)
                _cameraStateOnFinish = _cameraState;
        }

        public CameraState cameraState { get { return _cameraState; } }
    };

    struct CameraState
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    enum State
    {
        RaceCamera,
        CloseUpCamera,
    }

    /// <summary>
    /// The camera transform is fully replaced; nothing from the previous frame is kept.
    /// </summary>
    private void applyCamera(Camera camera, CameraState cameraState)
    {
        camera.transform.position = cameraState.position;
        camera.transform.rotation = cameraState.rotation;
    }

    /// <summary>
    /// The look direction is computed from the unshifted sample, so the added shake and gear
    /// offsets move the camera without changing where it aims.
    /// </summary>
    private CameraState getCameraState(Sample sample, Quaternion additionalRotation, Vector3 addtionalOffset)
    {
        CameraState cameraState;
        cameraState.position = sample.cameraPosition + addtionalOffset;
        cameraState.rotation = additionalRotation * Quaternion.LookRotation(sample.cameraPoi - sample.cameraPosition);
        return cameraState;
    }

    float IntegrateReciprocalFunction(AnimationCurve curve, int iterCount)
    {
        float deltaT = 1.0f / iterCount;
        float sum = 0;
        float t = 0;
        for (int i = 0; i < iterCount; i++)
        {
            sum += 1 / curve.Evaluate(t);
            t += deltaT;
        }

        return sum * deltaT;
    }

    /// <summary>
    /// Edit-mode maintenance runs first. Then the close-up state is computed if it applies, then
    /// the race or preview state, which at runtime may blend with it. The result is written to
    /// _camera.
    /// </summary>
    void Update()
    {
        if (!Application.isPlaying)
        {
            // Animators are rebuilt with no cars, so they fall back to explicit preview values;
            // the null checks also cover the first editor frame.
            if (_debugMode != _prevDebugMode ||
                _carPathCameraAnimator == null ||
                _carRelativePositionCameraAnimator == null)
            {
                _carPathCameraAnimator = new CarPathCameraAnimator(this, null);
                _carRelativePositionCameraAnimator = new CarRelativePositionCameraAnimator(this, null, null);
                _carNitroCameraAnimator = new CarNitroCameraAnimator(this, null);
                _carFinishCameraAnimator = new CarFinishCameraAnimator(this, null);
                _sampler = new Sampler(this, "Base");
                _prevDebugMode = _debugMode;
            }

            // Previous debug cars are destroyed before respawning, so each assignment leaves
            // exactly one pair.
            if (_debugCarPrefab != null)
            {
                if (_car1 != null)
                    DestroyImmediate(_car1.gameObject);
                if (_car2 != null)
                    DestroyImmediate(_car2.gameObject);

                _car1 = SpawnDebugCar(_carFrontPointGO.transform, _debugCarPrefab);
                _car2 = SpawnDebugCar(_carFrontPointGO2.transform, _debugCarPrefab);
                _debugCarPrefab = null;
            }

            // The close-up debugger component is added only in CloseUp mode and removed in every
            // other mode.
            if (_debugMode == DebugMode.CloseUp)
            {
                if (GetComponent<CloseUpCameraDebugger>() == null)
                {
                    gameObject.AddComponent<CloseUpCameraDebugger>();
                }
            }
            else
            {
                if (GetComponent<CloseUpCameraDebugger>() != null)
                {
                    DestroyImmediate(GetComponent<CloseUpCameraDebugger>());
                }
            }
        }

        // Stays at its default unless one of the branches below fills it.
        CameraState cameraState = new CameraState();

        if ((!Application.isPlaying && _debugMode == DebugMode.CloseUp) ||
            (Application.isPlaying && _state == State.CloseUpCamera))
        {
            CloseUpCameraDebugger dbg = Application.isPlaying ? null : GetComponent<CloseUpCameraDebugger>();

            // While the debugger is idle, the front points are placed from the named start points
            // and preview distances. The authored close-up view is shown, and its rotation and
            // offset from the first front point are captured for runtime use.
            if (!Application.isPlaying && dbg != null && !dbg.isPlaying && _closeUpCameraTransform != null)
            {
                GameObject startPoint = GameObject.Find("StartPoint");
                GameObject startPoint2 = GameObject.Find("StartPointOpponent");
                _carFrontPointGO.transform.position = startPoint.transform.position + Vector3.right * _basePathDistance;
                _carFrontPointGO2.transform.position = startPoint2.transform.position + Vector3.right * (_basePathDistance - _relativePositionDistance);

                cameraState.position = _closeUpCameraTransform.position;
                cameraState.rotation = _closeUpCameraTransform.rotation;

                _closeUpCameraRotation = _closeUpCameraTransform.rotation;
                _closeUpCameraRelativePosition = _closeUpCameraTransform.position - _carFrontPointGO.transform.position;
            }
            else
            {
                if (_closeUpCameraEffect != null)
                {
                    _closeUpCameraEffect.Update();
                    cameraState = _closeUpCameraEffect.cameraState;
                }
            }
        }

        // Snapshots the current pose without sampling, adds preview contributions chosen by mode,
        // then restores the snapshot, because each animator sample re-poses the helpers.
        if (!Application.isPlaying && _debugMode != DebugMode.None && _debugMode != DebugMode.CloseUp)
        {
            Sample oldState = _sampler.sample(0, true);
            Sample sample = oldState;

            if (_debugMode > DebugMode.BasePath)
                sample += _carPathCameraAnimator.sample(_basePathDistance);

            if (_debugMode != DebugMode.Nitro)
                sample += _carNitroCameraAnimator.sample(_nitroDistance);

            cameraState = getCameraState(sample, Quaternion.identity, Vector3.zero);

            _sampler.applySample(oldState);
        }
        else if (Application.isPlaying && _carPathCameraAnimator != null && _carRelativePositionCameraAnimator != null)
        {
            // The finish animator's elapsed time must be updated before it is sampled in the sum
            // below.
            _carFinishCameraAnimator.Update();
            Sample sample = _carPathCameraAnimator.sample() +
                            _carRelativePositionCameraAnimator.sample() +
                            _carNitroCameraAnimator.sample() +
                            _carFinishCameraAnimator.sample();

            // Launch detection. s0 is the camera position pinned while start inertia plays, summed
            // from the same four animators.
            if (_prevBrake == 1.0f && _car1.pelvaLix.brake == 0)
            {
                Vector3 s0 = _carPathCameraAnimator.sample(0).cameraPosition + _carRelativePositionCameraAnimator.sample(0).cameraPosition +
                             _carNitroCameraAnimator.sample(0).cameraPosition + _carFinishCameraAnimator.sample(0).cameraPosition;
                _inertiaOnStart.Start(_car1.frontPoint, s0);
            }

            _prevBrake = _car1.pelvaLix.brake;

            // Blocks new nitro camera activations during launch inertia; the nitro sample above
            // already used last frame's setting.
            _carNitroCameraAnimator.SetEnabled(!_inertiaOnStart.isActive());
            sample = _inertiaOnStart.Update(sample);

            Vector3 cameraShake;
            Quaternion cameraShakeRotation;
            _cameraShaker.Update(out cameraShake, out cameraShakeRotation);

            Vector3 gearsShiftInertia;
            _gearShiftAffector.Update(out gearsShiftInertia);

            // Race camera with shake rotation, shake offset and gear-shift offset applied.
            CameraState raceCameraState = getCameraState(sample, cameraShakeRotation, cameraShake + gearsShiftInertia);
            // Exponential ease normalized to reach 1 at the end: with fade time 0.65, tau is about
            // -1.54, and at t = 0.5 the factor is (1 - e^-0.77)/(1 - e^-1.54), about 0.68. Once
            // the timer reaches the fade time, the pure close-up state is used.
            if (_state == State.CloseUpCamera && _closeUpCameraTime < _closeUpCameraFadeInTime)
            {
                _closeUpCameraTime += Time.deltaTime;
                float t = Mathf.Clamp01(_closeUpCameraTime / _closeUpCameraFadeInTime);
                float tau = -1.0f / _closeUpCameraFadeInTime;
                float factor = (1 - Mathf.Exp(tau * t)) / (1 - Mathf.Exp(tau));
                cameraState.position = Vector3.Lerp(raceCameraState.position, cameraState.position, factor);
                cameraState.rotation = Quaternion.Slerp(raceCameraState.rotation, cameraState.rotation, factor);
            }
            else if (_state == State.RaceCamera)
            {
                cameraState = raceCameraState;
            }
        }

        applyCamera(_camera, cameraState);
    }

    /// <summary>
    /// Requires SetTrackPoints first; the finish clip then waits for the speed limit before
    /// advancing.
    /// </summary>
    public override void
    onPlayerFinish()
    {
        _carFinishCameraAnimator.onFinish();
    }

    /// <summary>
    /// The reported center is not used; finish framing comes from the Finish clip.
    /// </summary>
    public override void
    reportFinishCamera(Vector3 center)
    {

    }

    /// <summary>
    /// car1 must be non-null because the gear-shift affector reads it at construction and Update
    /// reads it every frame; car2 is used only for the relative-position clip. Each animator
    /// constructor samples clips, so the helpers are re-posed here.
    /// </summary>
    public override void
    SetTrackPoints(CarDragRace car1, CarDragRace car2)
    {
        _carPathCameraAnimator = new CarPathCameraAnimator(this, car1);
        _carRelativePositionCameraAnimator = new CarRelativePositionCameraAnimator(this, car1, car2);
        _carNitroCameraAnimator = new CarNitroCameraAnimator(this, car1);
        _carFinishCameraAnimator = new CarFinishCameraAnimator(this, car1);
        _cameraShaker = new CameraShaker(this, car1);
        _gearShiftAffector = new CameraGearShiftAffector(this, car1);
        _car1 = car1;

        enabled = true;
    }

    /// <summary>
    /// Returns to the race state, drops all per-race helpers and stops Update; the start-inertia
    /// helper is kept.
    /// </summary>
    public override void
    FullClear()
    {
        _state = State.RaceCamera;

        _closeUpCameraEffect = null;
        _carPathCameraAnimator = null;
        _carRelativePositionCameraAnimator = null;
        _carNitroCameraAnimator = null;
        _carFinishCameraAnimator = null;
        _cameraShaker = null;
        _gearShiftAffector = null;
        _car1 = null;

        enabled = false;
    }

    /// <summary>
    /// Starts the finish clip immediately, without the speed condition.
    /// </summary>
    public override void
    ShowCrash()
    {
        _carFinishCameraAnimator.OnCrash();
    }

    /// <summary>
    /// Resets the blend timer and switches to close-up. In play mode the runtime bridge is used; in
    /// the editor the effect is created only when a debugger component supplies its bridge.
    /// ScreenFlash may be absent, and the effect checks for null.
    /// </summary>
    public override void NotifyCloseUpCameraRequested(FinishCheckerOnTick finishChecker)
    {
        _closeUpCameraTime = 0f;
        _state = State.CloseUpCamera;
        
        ScreenFlash screenFlash = _camera.GetComponent<ScreenFlash>();

        if (Application.isPlaying)
        {
            _closeUpCameraEffect = new CloseUpCameraEffect(new RuntimeCloseUpCameraDataBridge(finishChecker, this), this, screenFlash);
        }
        else
        {
            CloseUpCameraDebugger dbg = GetComponent<CloseUpCameraDebugger>();

            if (dbg != null)
            {
                _closeUpCameraEffect = new CloseUpCameraEffect(dbg.DebuggerCloseUpCameraDataBridge(), this, screenFlash);
            }
        }
    }
}
