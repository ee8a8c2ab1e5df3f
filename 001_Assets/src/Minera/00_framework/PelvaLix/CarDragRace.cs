/*
 * Race-side wrapper around the PELVALIXCar physics component: Awake injects settings, finds the
 * physics and sound components and installs a ray tracer that treats the ground as the y = 0
 * plane. Init applies race customization and sound. SetNitroData stores a normal and a boosted
 * torque curve, which ApplyNitro swaps into the engine. The start, accelerate, stop and brake
 * calls drive the physics through accelerate, clutch, autoClutch and gear.
 * UpdateAccelarationAndTractionControl is fed a fixed tick number and adjusts traction control and
 * throttle, and can stop the engine, only while autoClutch is on.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class CarDragRace : MonoBehaviour
{
	/// <summary>
	/// Filled by DependencyInjector in Awake; only CalcNitroBonus reads it.
	/// </summary>
	[Inject]
	private EVTELIX.Settings settings;
	
	public bool isPlayerCar { get; private set; }

	[SerializeField] private GameObject _geometry;
	public GameObject geometry
	{
		get
		{
			return _geometry;
		}
	}
	
	[SerializeField] private Transform _locatorWheelFL;
	[SerializeField] private Transform _locatorWheelFR;
	[SerializeField] private Transform _locatorWheelRL;
	[SerializeField] private Transform _locatorWheelRR;
	
	[SerializeField] private Transform _locatorFrontPoint;
	public float frontPointOffset;
	
	/// <summary>
	/// Temporary world position the car is moved to while ApplyCarDesc runs.
	/// </summary>
	public Vector3 PelvaLixPosition;
	
	[NonSerialized] public List<GameObject> Lights;
	
	/// <summary>
	/// Stays -1 until setNitroAnimationRelativeTime is called.
	/// </summary>
	private float _nitroAnimationRelativeTime = -1;
	
	private bool _isNitroActive;
	private float _nitroTime;

	private PELVALIXCar _pelvalix;
	private CarSound _carSound;
	
	private GameObject _crashSmoke;

	private SmokeOnStart[] _carSmoke;

	/// <summary>
	/// Both curves stay null until SetNitroData runs; the backup holds the torque samples captured
	/// then, the other holds those samples plus the bonus.
	/// </summary>
	private PelvaLix.CarDesc.TorqueCurveSample[] _nitroCurve;
	private PelvaLix.CarDesc.TorqueCurveSample[] _nitroCurveBackup;
	/// <summary>
	/// Set in GearUp and reused as the throttle on every tick while the physics reports shifting.
	/// </summary>
	private double _shiftingAccelCoef;
	/// <summary>
	/// Driven-wheel slip above this value turns traction control on.
	/// </summary>
	private double _tcToleranceLevel = 6;
	private double _wsAmount;

	public bool _isUsingTC = false;
	/// <summary>
	/// 0 means no shutdown is pending; otherwise it holds the fixed tick after which the engine is
	/// killed.
	/// </summary>
	private int _forceEngineShutdownTime = 0;
	/// <summary>
	/// Negative until the first started tick records the front wheel trace height as the baseline.
	/// </summary>
	private double _wheelBaseY = -1;

	public PELVALIXCar pelvaLix {
		get {
			return _pelvalix;
		}
	}
	public CarSound Sound {
		get {
			return _carSound;
		}
	}
	
	public Transform frontPoint
	{
		get
		{
			return _locatorFrontPoint;
		}
		
		set
		{
			_locatorFrontPoint = value;
		}
	}
	
	public Transform wheelFL
	{
		get
		{
			return _locatorWheelFL;
		}
		
		set
		{
			_locatorWheelFL = value;
		}
	}
	
	public Transform wheelFR
	{
		get
		{
			return _locatorWheelFR;
		}
		
		set
		{
			_locatorWheelFR = value;
		}
	}
	
	public Transform wheelRL
	{
		get
		{
			return _locatorWheelRL;
		}
		
		set
		{
			_locatorWheelRL = value;
		}
	}
	
	public Transform wheelRR
	{
		get
		{
			return _locatorWheelRR;
		}
		
		set
		{
			_locatorWheelRR = value;
		}
	} 
	
	void Awake()
	{
		DependencyInjector.Inject(this);
		
		_pelvalix = GetComponent<PELVALIXCar>();
		// Every wheel ray trace is answered by FastRayTracer, which hits only the flat y = 0
		// plane.
		_pelvalix.SetRayTracer (new FastRayTracer ());
		
		_carSound = GetComponent<CarSound>();
	}

	void Start()
	{
		// Uses world positions at Start, e.g. front point x 12 and car x 10 give an offset of 2.
		frontPointOffset = frontPoint.position.x - transform.position.x;
    }

	public void Init(string carName, CarCustomizationData customData)
	{
		name = carName;

		// Race mode is set before applying customization, so applyAll runs in that mode.
		GetComponent<CarCustomizationApplier>().setRaceMode();
		GetComponent<CarCustomizationApplier>().applyAll(customData);

		InitWheelSpin();

		GetComponent<CarSound>().Init();
	}

	private void InitWheelSpin()
	{
		// Only the right-side wheels get a WheelSpin component.
		_locatorWheelFR.gameObject.AddComponent<WheelSpin>();
		_locatorWheelRR.gameObject.AddComponent<WheelSpin>();
	}

	public void ApplyUpgrades(EVTELIX.PlayerCars.PlayerCar playerCar)
	{
		// With no player car or no active upgrades, the current description and nitro are left
		// unchanged.
		if (playerCar == null || playerCar.ActiveUpgrades == null)
			return;

		CarUpgradesApplier upgradesApplier = new CarUpgradesApplier();

		EVTELIX.Upgrades.UpgradeInfluence influence = playerCar.CalculateActiveUpgradesInfluence();

		// The upgraded description is finalized before SetNitroData, so the nitro snapshot
		// includes the upgraded torque curve.
		_pelvalix.SetCarDesc(upgradesApplier.ApplyUpgrades(influence, _pelvalix), true);
		_pelvalix.SetEngineTorqueCurveFinalize();

		// Nitro!
		SetNitroData(influence.NitroTorqueRating, influence.NitroDuration);
	}

	public void UnloadCustomizationResources()
	{
		GetComponent<CarCustomizationApplier>().UnloadResources();
	}

	public void Crash()
	{
		// Activates the hood smoke holder; LateUpdate then keeps its child animation looping.
		GameObject temp = gameObject.GetFirstChildByName("smoke_hood_ptr");
		
		if(temp == null)
			return;
		
		temp.SetActive(true);
		
		_crashSmoke = temp.GetFirstChildByName("smoke_hood");
	}

	private PelvaLix.CarDesc.TorqueCurveSample[] ApplyNitroUpgrade(float nitroBonus, PelvaLix.CarDesc.TorqueCurveSample[] curve)
	{
		// Builds a new array and leaves the input curve unchanged, e.g. sample (3000 rpm, 200)
		// with bonus 30 becomes (3000 rpm, 230).
		PelvaLix.CarDesc.TorqueCurveSample[] nitroUpgradedCurveSample = new PelvaLix.CarDesc.TorqueCurveSample[curve.Length];

		for (int i = 0; i < curve.Length; i++)
		{
			PelvaLix.CarDesc.TorqueCurveSample newSample = new PelvaLix.CarDesc.TorqueCurveSample();
			newSample.rpm = curve[i].rpm;
			newSample.torque = curve[i].torque + nitroBonus;
			nitroUpgradedCurveSample [i] = newSample;
		}

		return nitroUpgradedCurveSample;
	}

	public float CalcNitroBonus(float nitroShot)
	{ 
		// Rounds up nitroShot times (1.4 + displacement / 6), with displacement taken from the
		// profile's current car rather than from this instance; e.g. displacement 3 and shot 10
		// give ceil(19) = 19.
		return Mathf.Ceil(nitroShot * (1.4f + settings.Profile.PlayerCars.CurrentCar.StockCar.Displacement / 6.0f));
	}

	public void SetNitroData(float nitroBonus, float nitroDurationInSeconds)
    {
        PelvaLix.CarDesc carDesc;
        _pelvalix.GetCarDesc(out carDesc);
        _nitroCurveBackup = carDesc.engine.torqueCurveSamples;
        _nitroCurve = ApplyNitroUpgrade(nitroBonus, _nitroCurveBackup);
        _nitroTime = nitroDurationInSeconds;
    }

	public void ApplyNitro(bool start)
	{
		if (_nitroCurve != null && _nitroCurveBackup != null)
		{
			// Sample i is written to engine index i, and the curve is finalized once after all
			// writes. The active flag is set even when no curves exist.
			PelvaLix.CarDesc.TorqueCurveSample[] nitroSampleSelectedCurve = start ? _nitroCurve : _nitroCurveBackup;
			
			for (int i = 0; i < nitroSampleSelectedCurve.Length; i++)
			{
				_pelvalix.SetEngineTorqueCurveSample(i, nitroSampleSelectedCurve[i].rpm, nitroSampleSelectedCurve[i].torque);
			}
			
			_pelvalix.SetEngineTorqueCurveFinalize();
		}
		
		_isNitroActive = start;
	}
	
	public float GetNitroTime()
	{
		return _nitroTime;
	}
	
	public bool IsTurboChargeActive()
	{
		return _isNitroActive;
	}
	
	public void setFrontPoint(Transform frontPoint)
	{
		_locatorFrontPoint = frontPoint;
	}
		
	public bool CarStarted()
	{
		// Treated as "started": StartEngine clears autoClutch and StartAcceleration sets it.
		return _pelvalix.autoClutch;
	}
	
	public void setWheelsLocators(Transform locatorWheelFL, Transform locatorWheelFR, Transform locatorWheelRL, Transform locatorWheelRR)
	{
		wheelFL = locatorWheelFL;
		wheelFR = locatorWheelFR;
		wheelRL = locatorWheelRL;
		wheelRR = locatorWheelRR;
	}
	
	public void setNitroAnimationRelativeTime(float time)
	{
		_nitroAnimationRelativeTime = time;
	}
	
	public float getNitroRelativeTime()
	{
		return _nitroAnimationRelativeTime;
	}
	
	public void notifyAsPlayerCar() 
	{
		isPlayerCar = true;
		_carSound.masterVolume = 1;
		
		//enable Wind effect for the player car.
		GameObject windGO = gameObject.GetFirstChildByName("VfxWind");
		if (windGO != null)
			windGO.GetComponent<VfxWind>().Enable();
	}

	public void enableSmokeOnStartEffect()
	{
		_carSmoke = GetComponentsInChildren<SmokeOnStart> ();
	}

	public void ApplyCarDesc()
	{
		var tempPos = transform.position;
		// The physics description is applied while the car sits at PelvaLixPosition, then the
		// original position is restored.
		transform.position = PelvaLixPosition;

		_pelvalix.ApplyCarDesc ();
		transform.position = tempPos;
	}
	
	void LateUpdate()
	{
		// Apply the engine sound when present.
		_carSound.LateTick ();

		// Apply smoke relative position when present.
		if (_carSmoke != null)
		{
			// Entries whose objects were destroyed are skipped.
			foreach (var smokeOnStart in _carSmoke.Where(smokeOnStart => smokeOnStart != null))
			{
				smokeOnStart.LateTick();
			}
		}
		
		// Apply crash smoke when present.
		if(_crashSmoke != null && !_crashSmoke.animation.isPlaying)
		{
			_crashSmoke.animation.CrossFade("smoke_hood_repeat");
		}
	}

	public void StartEngine()
	{
		enableSmokeOnStartEffect ();
		pelvaLix.GetComponent<CarSound> ().PlayStarterSound ();
		
		// With autoClutch off, CarStarted is false, so the traction update does nothing until
		// StartAcceleration.
		pelvaLix.accelerate = 0;
		pelvaLix.autoClutch = false;
		pelvaLix.clutch = 1f;
	}

	public void StartAcceleration()
	{
		// we don't want to rev up too fast. Here we are compensating for the standing start ability and just making sure that we're not revving down because we're shifting right away.
		pelvaLix.standingStartRPMDown = (float)Math.Min(pelvaLix.rpm, pelvaLix.engineRevLimiter - 400 - 500); // assumes we shifted down from top rpm range.
		pelvaLix.standingStartRPMUp = (float)Math.Min(pelvaLix.rpm + 400, pelvaLix.engineRevLimiter - 500); // assumes we shifted down from top rpm range.
		pelvaLix.accelerate = 1.0;
		pelvaLix.autoClutch = true;
		pelvaLix.clutch = 0.0f;
	}

	/// <summary>Tells the car to stop accelerating.
	/// Use this only at the end of a race.</summary>
	public void StopAcceleration()
	{
		// Clearing autoClutch also makes CarStarted false, which stops the per-tick traction
		// update.
		pelvaLix.gear = 0;
		pelvaLix.accelerate = 0;
		pelvaLix.autoClutch = false;	
	}

	public void Brake()
	{
		StopAcceleration();
		pelvaLix.clutch = 1f;
		pelvaLix.gear = 1;
		pelvaLix.brake = 1f;
	}

	public void SetStartPosition(Transform trans)
	{
        transform.rotation = trans.rotation;
		// Moves the car so its front point's x lands on the target x, e.g. target 100, car 10,
		// front 12 gives 98. Height and depth are copied from the target.
		transform.position = new Vector3(trans.position.x + transform.position.x - frontPoint.position.x, trans.position.y, trans.position.z);
	}

	/// <summary>
	/// Fade car sound.
	/// </summary>
	public void FadeSound()
	{
		_carSound.fadeIn = true;
	}

	public void KillLights()
	{
		if(Lights != null)
			Lights.ForEach(l => l.SetActive(false));
	}

    public void GearUp() 
	{
		_pelvalix.GearUp();
		// E.g. rpm 6000 with limiter 7500 gives 0.8 - 0.11 = 0.69 throttle while shifting.
		_shiftingAccelCoef = _pelvalix.rpm / _pelvalix.engineRevLimiter - 0.11f;
		_pelvalix.accelerate = _shiftingAccelCoef;
	}

	public void UpdateAccelarationAndTractionControl(int fixedTick)
	{
		if(!CarStarted())
		{
			return;
		}

		// Both flags are reset each tick before the slip check below decides them again.
		_pelvalix.useTC = false;
		_pelvalix.autoClutch = true;
		_isUsingTC = false;
		PelvaLix.IWheel wheelA; 
		PelvaLix.IWheel wheelB;
		
		// Front-wheel drive checks the front wheels; every other gear type checks the rear wheels.
		if (_pelvalix.gearType == PelvaLix.GearType.FrontWheelDrive)
		{
			wheelA = _pelvalix.GetWheel(PelvaLix.WheelIndex.FrontRight);
			wheelB = _pelvalix.GetWheel(PelvaLix.WheelIndex.FrontLeft);	
		}
		else
		{
			wheelA = _pelvalix.GetWheel(PelvaLix.WheelIndex.RearRight);
			wheelB = _pelvalix.GetWheel(PelvaLix.WheelIndex.RearLeft);
		}
		
		// Slip is the larger absolute w - w0 of the two driven wheels.
		_wsAmount = Math.Max(Mathf.Abs((float)(wheelA.w - wheelA.w0)), Mathf.Abs((float)(wheelB.w - wheelB.w0)));
		
		if(_wsAmount > _tcToleranceLevel)
		{
			_pelvalix.useTC = true;
			_isUsingTC = true;
		}
		else
		{
			_pelvalix.useTC = false;
			// Full throttle is only forced when not slipping; with traction control on, the
			// current accelerate value is kept.
			_pelvalix.accelerate = 1;
		}
		
		// Shifting overrides throttle with the GearUp coefficient and cancels any pending
		// shutdown.
		if(_pelvalix.isShifting)
		{
			_pelvalix.autoClutch = true;
			_pelvalix.accelerate = _shiftingAccelCoef;
			_forceEngineShutdownTime = 0;
		}
		else if(_pelvalix.gear > 1 && _pelvalix.clutch > 0.1 && _pelvalix.useTC == false)
		{
			// The first qualifying tick sets a deadline 40 ticks ahead, e.g. tick 100 gives 140,
			// and the engine stops on a later qualifying tick past it, such as 141. The deadline
			// stays pending until a shifting tick or the shutdown clears it.
			if(_forceEngineShutdownTime == 0)
			{
				Debug.Log("Triggering engine shutdown sequence");
				_forceEngineShutdownTime = fixedTick + 40;
			}
			else if(_forceEngineShutdownTime < fixedTick)
			{
				//if sliding and a gear is engaged (2nd or higher), kill the engine.
				_pelvalix.autoClutch = false;
				_pelvalix.brake = 0.2f;
				// Ignition off with autoClutch off also makes CarStarted false, so later updates
				// return early.
				_pelvalix.ignition = false;
				_forceEngineShutdownTime = 0;
			}
		}

		if(_wheelBaseY < 0)
		{
			_wheelBaseY = _pelvalix.frontWheelTracePoint.y;
        }
		else
		{
			// If the front trace point rises so that baseline / current drops below 0.9, throttle
			// is scaled by p / 0.9, e.g. baseline 0.5, current 0.625, p 0.8, throttle times 0.889.
			double p = _wheelBaseY / _pelvalix.frontWheelTracePoint.y;
			
			if(p < 0.9)
			{
				_pelvalix.accelerate *= p / 0.9;
			}
		}
    }

	private class FastRayTracer : PelvaLix.IRayTracer
	{
		public FastRayTracer()
		{
			// Template hit with an upward normal; RayTrace copies it and fills in only the target.
			_rti.material = null;
			_rti.normal.x = 0;
			_rti.normal.y = 1;
			_rti.normal.z = 0;
			_rti.target.x = 0;
			_rti.target.y = 0;
			_rti.target.z = 0;
		}

		bool PelvaLix.IRayTracer.RayTrace(PelvaLix.Vector3_d p1, PelvaLix.Vector3_d p2, out PelvaLix.RayTraceInfo rti)
		{
			rti = _rti;
			rti.material = null;

			//We have two vertices p1 and p2. Find a y = 0 plane contact.

			double y1 = p1.y;
			double y2 = p2.y;
			double yd = y1 - y2;

			// A nearly horizontal segment is reported as no hit.
			if(Math.Abs(yd) < float.Epsilon)
			{
				return false; // segment is in the same Y level.
			}

			// f = y1 / (y1 - y2) is the fraction along p1 to p2 where y reaches 0, e.g. y1 2 and
			// y2 -2 give 0.5, the midpoint; outside 0 to 1, the plane is not between the
			// endpoints.
			double f = y1 / yd;

			if(f < 0 || f > 1)
			{
				return false; // No intersection.
			}

			double f1 = 1 - f;
			rti.target.x = f1 * p1.x + f * p2.x;
			rti.target.y = f1 * p1.y + f * p2.y;
			rti.target.z = f1 * p1.z + f * p2.z;
			
			return true;
		}

		private PelvaLix.RayTraceInfo _rti;
	}
}
