/*
 * Exposes a native car simulation object to managed code through a handle held in m_ptr. Create
 * obtains the handle from CX_CreateCar, and Destroy releases it and zeroes the field, so the other
 * members act on a live car only between those two calls. A proxy built with the public
 * constructor holds IntPtr.Zero. Apart from the handle accessor and the private converters, each
 * property and method forwards m_ptr and its arguments to one NativeAPI function and keeps no
 * managed copy, so reads reflect the native state at the moment of the call. Tyre and gear type
 * enums pass through private translation tables in both directions, while the other enums use
 * plain integer casts.
 */
using System;
using UnityEngine;

namespace PelvaLix.Internal
{
    class CarNativeProxy
    {
        /// <summary>
        /// Native car handle and the first argument of every NativeAPI call here. It is zero until
        /// Create assigns it and zero again after Destroy.
        /// </summary>
        private IntPtr m_ptr;

        /// <summary>
        /// Leaves m_ptr at IntPtr.Zero, so only Create attaches a native car.
        /// </summary>
        public CarNativeProxy()
        {
        }

        public static CarNativeProxy Create()
        {
            // The object initializer can set the private field because it runs inside the class.
            return new CarNativeProxy() { m_ptr = NativeAPI.CX_CreateCar() };
        }

        /// <summary>
        /// p must not be null, because its field is read directly. Zeroing the field after the
        /// native call makes GetNativePtr report zero afterwards, but the proxy object itself stays
        /// usable and would then pass zero to NativeAPI.
        /// </summary>
        public static void Destroy(CarNativeProxy p)
        {
            NativeAPI.CX_DestroyCar(p.m_ptr);
            p.m_ptr = System.IntPtr.Zero;
        }

        /// <summary>
        /// Returns the raw handle unchanged; the result is zero before Create or after Destroy.
        /// </summary>
        public IntPtr GetNativePtr()
        {
            return m_ptr;
        }

        public bool active
        {
            get { return NativeAPI.CX_CarGetActive(m_ptr); }
            set { NativeAPI.CX_CarSetActive(m_ptr, value); }
        }

        /// <summary>
        /// The step count goes to native code unchecked, and zero or negative values are not
        /// filtered in this wrapper.
        /// </summary>
        public int integrationSteps
        {
            get { return NativeAPI.CX_CarGetIntegrationSteps(m_ptr); }
            set { NativeAPI.CX_CarSetIntegrationSteps(m_ptr, value); }
        }

        public bool simpleMode
        {
            get { return NativeAPI.CX_CarGetSimModeSimple(m_ptr); }
            set { NativeAPI.CX_CarSetSimModeSimple(m_ptr, value); }
        }

        public bool positionIntegration
        {
            get { return NativeAPI.CX_CarGetPositionIntegration(m_ptr); }
            set { NativeAPI.CX_CarSetPositionIntegration(m_ptr, value); }
        }

        /// <summary>
        /// right_plane is a by-value parameter, so ref gives native code the address of this
        /// method's copy, and native writes never reach the caller's Plane. use_plane travels as a
        /// separate flag.
        /// </summary>
        public void SetAlignPlane(Plane right_plane, bool use_plane)
        {
            NativeAPI.CX_CarSetAlignPlane(m_ptr, ref right_plane, use_plane);
        }

        public float starter
        {
            get { return NativeAPI.CX_CarGetStarter(m_ptr); }
            set { NativeAPI.CX_CarSetStarter(m_ptr, value); }
        }

        public bool ignition
        {
            get { return NativeAPI.CX_CarGetIgnition(m_ptr); }
            set { NativeAPI.CX_CarSetIgnition(m_ptr, value); }
        }

        public void ShutdownEngine()
        {
            NativeAPI.CX_CarShutdownEngine(m_ptr);
        }

        public float engineCutRPM
        {
            get { return NativeAPI.CX_CarGetEngineCutRPM(m_ptr); }
            set { NativeAPI.CX_CarSetEngineCutRPM(m_ptr, value); }
        }
        public float starterMaxRPM
        {
            get { return NativeAPI.CX_CarGetStarterMaxRPM(m_ptr); }
            set { NativeAPI.CX_CarSetStarterMaxRPM(m_ptr, value); }
        }
        public bool isEngineWorks
        {
            get { return NativeAPI.CX_CarIsEngineWorks(m_ptr); }
        }
        public float engineIdleRPM
        {
            get { return NativeAPI.CX_CarGetEngineIdleRPM(m_ptr); }
            set { NativeAPI.CX_CarSetEngineIdleRPM(m_ptr, value); }
        }

        public float steerAngle
        {
            get { return NativeAPI.CX_CarGetSteerAngle(m_ptr); }
            set { NativeAPI.CX_CarSetSteerAngle(m_ptr, value); }
        }

        /// <summary>
        /// Unlike the other driver inputs, acceleration is carried as double on both get and set.
        /// </summary>
        public double accel
        {
            get { return NativeAPI.CX_CarGetAccel(m_ptr); }
            set { NativeAPI.CX_CarSetAccel(m_ptr, value); }
        }

        public float clutch
        {
            get { return NativeAPI.CX_CarGetClutch(m_ptr); }
            set { NativeAPI.CX_CarSetClutch(m_ptr, value); }
        }

        public bool autoClutch
        {
            get { return NativeAPI.CX_CarGetAutoClutch(m_ptr); }
            set { NativeAPI.CX_CarSetAutoClutch(m_ptr, value); }
        }

        /// <summary>
        /// The gear number is forwarded unchecked, and no range test against numGears happens here.
        /// </summary>
        public int gear
        {
            get { return NativeAPI.CX_CarGetGear(m_ptr); }
            set { NativeAPI.CX_CarSetGear(m_ptr, value); }
        }

        public bool isShifting
        {
            get { return NativeAPI.CX_CarIsShifting(m_ptr); }
        }

        public float brake
        {
            get { return NativeAPI.CX_CarGetBrake(m_ptr); }
            set { NativeAPI.CX_CarSetBrake(m_ptr, value); }
        }

        public float handBrake
        {
            get { return NativeAPI.CX_CarGetHandBrake(m_ptr); }
            set { NativeAPI.CX_CarSetHandBrake(m_ptr, value); }
        }

        /// <summary>
        /// Writable as well as readable, so callers can set the engine speed directly in native
        /// state.
        /// </summary>
        public float currentRPM
        {
            get { return NativeAPI.CX_CarGetRPM(m_ptr); }
            set { NativeAPI.CX_CarSetRPM(m_ptr, value); }
        }

        public float finaldrive
        {
            get { return NativeAPI.CX_CarGetFinaldrive(m_ptr); }
            set { NativeAPI.CX_CarSetFinaldrive(m_ptr, value); }
        }

        public int numGears
        {
            get { return NativeAPI.CX_CarGetNumGears(m_ptr); }
            set { NativeAPI.CX_CarSetNumGears(m_ptr, value); }
        }

        public float gearBoxUpLimitRPM
        {
            get { return NativeAPI.CX_CarGetGearBoxUpLimitRPM(m_ptr); }
            set { NativeAPI.CX_CarSetGearBoxUpLimitRPM(m_ptr, value); }
        }

        public float gearBoxDownLimitRPM
        {
            get { return NativeAPI.CX_CarGetGearBoxDownLimitRPM(m_ptr); }
            set { NativeAPI.CX_CarSetGearBoxDownLimitRPM(m_ptr, value); }
        }

        public float standingStartRPMDown
        {
            get { return NativeAPI.CX_CarGetStandingStartRPMDown(m_ptr); }
            set { NativeAPI.CX_CarSetStandingStartRPMDown(m_ptr, value); }
        }

        public float standingStartRPMUp
        {
            get { return NativeAPI.CX_CarGetStandingStartRPMUp(m_ptr); }
            set { NativeAPI.CX_CarSetStandingStartRPMUp(m_ptr, value); }
        }

        /// <summary>
        /// This property and the acceleration and moment values after it are getter-only outputs
        /// read from the native car.
        /// </summary>
        public float load
        {
            get { return NativeAPI.CX_CarGetLoad(m_ptr); }
        }

        public float longAccel
        {
            get { return NativeAPI.CX_CarGetLongAccel(m_ptr); }
        }

        public float sideAccel
        {
            get { return NativeAPI.CX_CarGetSideAccel(m_ptr); }
        }

        public float vertAccel
        {
            get { return NativeAPI.CX_CarGetVertAccel(m_ptr); }
        }

        public float angAccel
        {
            get { return NativeAPI.CX_CarGetAngAccel(m_ptr); }
        }

        public float steerAlignMom
        {
            get { return NativeAPI.CX_CarGetSteerAlignMom(m_ptr); }
        }

        /// <summary>
        /// One stabilizer coefficient per axle group, matching the front, rear, rear1 and rear2
        /// groups used by the tyre, suspension and SetFront/SetRear members.
        /// </summary>
        public float frontStabSpringCoef
        {
            get { return NativeAPI.CX_CarGetFrontStabSpringCoef(m_ptr); }
            set { NativeAPI.CX_CarSetFrontStabSpringCoef(m_ptr, value); }
        }

        public float rearStabSpringCoef
        {
            get { return NativeAPI.CX_CarGetRearStabSpringCoef(m_ptr); }
            set { NativeAPI.CX_CarSetRearStabSpringCoef(m_ptr, value); }
        }

        public float rear1StabSpringCoef
        {
            get { return NativeAPI.CX_CarGetRear1StabSpringCoef(m_ptr); }
            set { NativeAPI.CX_CarSetRear1StabSpringCoef(m_ptr, value); }
        }

        public float rear2StabSpringCoef
        {
            get { return NativeAPI.CX_CarGetRear2StabSpringCoef(m_ptr); }
            set { NativeAPI.CX_CarSetRear2StabSpringCoef(m_ptr, value); }
        }

        /// <summary>
        /// Translated through Int2GearType and GearType2Int instead of a cast. The native side
        /// therefore sees 0, 2 or 3 for the three mapped drive types, whatever their declared enum
        /// numbers are.
        /// </summary>
        public GearType gearType
        {
            get { return Int2GearType(NativeAPI.CX_CarGetGearType(m_ptr)); }
            set { NativeAPI.CX_CarSetGearType(m_ptr, GearType2Int(value)); }
        }

        public float clutchMaxTorque
        {
            get { return NativeAPI.CX_CarGetClutchMaxTorque(m_ptr); }
            set { NativeAPI.CX_CarSetClutchMaxTorque(m_ptr, value); }
        }

        /// <summary>
        /// The clutch map is handed over as a count call, indexed sample calls and a finalize call.
        /// These are separate native entries, and this wrapper neither enforces their order nor
        /// checks i against the count.
        /// </summary>
        public void SetClutchMapCurveNumSamples(int nsamples)
        {
            NativeAPI.CX_CarSetClutchMapCurveNumSamples(m_ptr, nsamples);
        }

        public void SetClutchMapCurveSample(int i, float x, float y)
        {
            NativeAPI.CX_CarSetClutchMapCurveSample(m_ptr, i, x, y);
        }

        public void SetClutchMapCurveFinalize()
        {
            NativeAPI.CX_CarSetClutchMapCurveFinalize(m_ptr);
        }

        /// <summary>
        /// Plain casts in both directions, so GearShiftType's declared numbers are exactly what
        /// native code receives and returns.
        /// </summary>
        public GearShiftType gearShifting
        {
            get { return (GearShiftType)NativeAPI.CX_CarGetGearShifting(m_ptr); }
            set { NativeAPI.CX_CarSetGearShifting(m_ptr, (int)value); }
        }

        public float gearShiftingDelay
        {
            get { return NativeAPI.CX_CarGetGearShiftingDelay(m_ptr); }
            set { NativeAPI.CX_CarSetGearShiftingDelay(m_ptr, value); }
        }

        /// <summary>
        /// The type goes through TyreType2Int, while width and prof pass unchanged. For example,
        /// SetFrontTyreType(TyreType.Snow, w, p) sends 4 as the type code.
        /// </summary>
        public void SetFrontTyreType(TyreType type, float width, float prof)
        {
            NativeAPI.CX_CarSetFrontTyreType(m_ptr, TyreType2Int(type), width, prof);
        }

        public void SetRearTyreType(TyreType type, float width, float prof)
        {
            NativeAPI.CX_CarSetRearTyreType(m_ptr, TyreType2Int(type), width, prof);
        }

        public void SetRear1TyreType(TyreType type, float width, float prof)
        {
            NativeAPI.CX_CarSetRear1TyreType(m_ptr, TyreType2Int(type), width, prof);
        }

        public void SetRear2TyreType(TyreType type, float width, float prof)
        {
            NativeAPI.CX_CarSetRear2TyreType(m_ptr, TyreType2Int(type), width, prof);
        }

        /// <summary>
        /// The tyre getters run the native int through Int2TyreType, so a native 2 reads back as
        /// AllSeason. Width and profile are only readable here and change through the Set*TyreType
        /// methods.
        /// </summary>
        public TyreType frontTyreType
        {
            get { return Int2TyreType(NativeAPI.CX_CarGetFrontTyreType(m_ptr)); }
        }
        public float frontTyreProfile
        {
            get { return NativeAPI.CX_CarGetFrontTyreProfile(m_ptr); }
        }
        public float frontTyreWidth
        {
            get { return NativeAPI.CX_CarGetFrontTyreWidth(m_ptr); }
        }
        public TyreType rearTyreType
        {
            get { return Int2TyreType(NativeAPI.CX_CarGetRearTyreType(m_ptr)); }
        }
        public float rearTyreProfile
        {
            get { return NativeAPI.CX_CarGetRearTyreProfile(m_ptr); }
        }
        public float rearTyreWidth
        {
            get { return NativeAPI.CX_CarGetRearTyreWidth(m_ptr); }
        }
        public TyreType rear1TyreType
        {
            get { return Int2TyreType(NativeAPI.CX_CarGetRear1TyreType(m_ptr)); }
        }
        public float rear1TyreProfile
        {
            get { return NativeAPI.CX_CarGetRear1TyreProfile(m_ptr); }
        }
        public float rear1TyreWidth
        {
            get { return NativeAPI.CX_CarGetRear1TyreWidth(m_ptr); }
        }
        public TyreType rear2TyreType
        {
            get { return Int2TyreType(NativeAPI.CX_CarGetRear2TyreType(m_ptr)); }
        }
        public float rear2TyreProfile
        {
            get { return NativeAPI.CX_CarGetRear2TyreProfile(m_ptr); }
        }
        public float rear2TyreWidth
        {
            get { return NativeAPI.CX_CarGetRear2TyreWidth(m_ptr); }
        }
        /// <summary>
        /// Suspension types use direct integer casts, unlike the tyre and gear types.
        /// </summary>
        public SuspensionType frontSuspensionType
        {
            get { return (SuspensionType)NativeAPI.CX_CarGetFrontSuspensionType(m_ptr); }
            set { NativeAPI.CX_CarSetFrontSuspensionType(m_ptr, (int)value); }
        }

        public SuspensionType rearSuspensionType
        {
            get { return (SuspensionType)NativeAPI.CX_CarGetRearSuspensionType(m_ptr); }
            set { NativeAPI.CX_CarSetRearSuspensionType(m_ptr, (int)value); }
        }

        public SuspensionType rear1SuspensionType
        {
            get { return (SuspensionType)NativeAPI.CX_CarGetRear1SuspensionType(m_ptr); }
            set { NativeAPI.CX_CarSetRear1SuspensionType(m_ptr, (int)value); }
        }

        public SuspensionType rear2SuspensionType
        {
            get { return (SuspensionType)NativeAPI.CX_CarGetRear2SuspensionType(m_ptr); }
            set { NativeAPI.CX_CarSetRear2SuspensionType(m_ptr, (int)value); }
        }

        public bool useABS
        {
            get { return NativeAPI.CX_CarGetABS(m_ptr); }
            set { NativeAPI.CX_CarSetABS(m_ptr, value); }
        }

        public bool useTC
        {
            get { return NativeAPI.CX_CarGetTC(m_ptr); }
            set { NativeAPI.CX_CarSetTC(m_ptr, value); }
        }

        public float engineBrakeTorqueRatio
        {
            get { return NativeAPI.CX_CarGetEngineBrakeTorqueRatio(m_ptr); }
            set { NativeAPI.CX_CarSetEngineBrakeTorqueRatio(m_ptr, value); }
        }

        public float engineInertiaRatio
        {
            get { return NativeAPI.CX_CarGetEngineInertiaRatio(m_ptr); }
            set { NativeAPI.CX_CarSetEngineInertiaRatio(m_ptr, value); }
        }

        public float engineRevLimiter
        {
            get { return NativeAPI.CX_CarGetEngineRevLimiter(m_ptr); }
            set { NativeAPI.CX_CarSetEngineRevLimiter(m_ptr, value); }
        }

        /// <summary>
        /// Only the maximum pressure is settable. GetEngineTurboParams returns it together with the
        /// current pressure and the blow-off value from native state.
        /// </summary>
        public void SetEngineTurboParams(float maxTurboPressure)
        {
            NativeAPI.CX_CarSetEngineTurboParams(m_ptr, maxTurboPressure);
        }

        public void GetEngineTurboParams(out float maxTurboPressure, out float curTurboPressure, out float blowOff)
        {
            NativeAPI.CX_CarGetEngineTurboParams(m_ptr, out maxTurboPressure, out curTurboPressure, out blowOff);
        }

        /// <summary>
        /// The curves are evaluated at the caller's rpm argument, and the results come back only
        /// through the three out parameters.
        /// </summary>
        public void GetDynoGraphAtRPM(float rpm, out float torq, out float hp, out float whp)
        {
            NativeAPI.CX_CarGetDynoGraphAtRPM(m_ptr, rpm, out torq, out hp, out whp);
        }

        public void SetEngineMaxTorque(float tor, float rpm)
        {
            NativeAPI.CX_CarSetEngineMaxTorque(m_ptr, tor, rpm);
        }

        /// <summary>
        /// Uses the same three-step pattern as the clutch map: a count, indexed rpm/torque samples,
        /// then finalize. Indices are not checked here.
        /// </summary>
        public void SetEngineTorqueCurveNumSamples(int nsamples)
        {
            NativeAPI.CX_CarSetEngineTorqueCurveNumSamples(m_ptr, nsamples);
        }

        public void SetEngineTorqueCurveSample(int i, float rpm, float tor)
        {
            NativeAPI.CX_CarSetEngineTorqueCurveSample(m_ptr, i, rpm, tor);
        }

        public void SetEngineTorqueCurveFinalize()
        {
            NativeAPI.CX_CarSetEngineTorqueCurveFinalize(m_ptr);
        }

        /// <summary>
        /// engineMaxTorque and engineRPMAtMaxTorque have no setters; SetEngineMaxTorque writes both
        /// values in one call.
        /// </summary>
        public float engineMaxTorque
        {
            get { return NativeAPI.CX_CarGetEngineMaxTorque(m_ptr); }
        }

        public float engineRPMAtMaxTorque
        {
            get { return NativeAPI.CX_CarGetEngineRPMAtMaxTorque(m_ptr); }
        }

        public float engineCurTorque
        {
            get { return NativeAPI.CX_CarGetEngineCurTorque(m_ptr); }
        }

        public float engineCurPower
        {
            get { return NativeAPI.CX_CarGetEngineCurPower(m_ptr); }
        }

        public float engineCurWHP
        {
            get { return NativeAPI.CX_CarGetEngineCurWHP(m_ptr); }
        }

        public float brakeTorque
        {
            get { return NativeAPI.CX_CarGetBrakeTorque(m_ptr); }
            set { NativeAPI.CX_CarSetBrakeTorque(m_ptr, value); }
        }

        public float brakeFrontBalance
        {
            get { return NativeAPI.CX_CarGetBrakeFrontBalance(m_ptr); }
            set { NativeAPI.CX_CarSetBrakeFrontBalance(m_ptr, value); }
        }

        public float viscoDiffCoef
        {
            get { return NativeAPI.CX_CarGetViscoDiffCoef(m_ptr); }
            set { NativeAPI.CX_CarSetViscoDiffCoef(m_ptr, value); }
        }

        public float diffLossCoef
        {
            get { return NativeAPI.CX_CarGetDiffLoss(m_ptr); }
            set { NativeAPI.CX_CarSetDiffLoss(m_ptr, value); }
        }

        public float transmissionLossCoef
        {
            get { return NativeAPI.CX_CarGetTransmissionLoss(m_ptr); }
            set { NativeAPI.CX_CarSetTransmissionLoss(m_ptr, value); }
        }

        public float ackerman
        {
            get { return NativeAPI.CX_CarGetAckerman(m_ptr); }
            set { NativeAPI.CX_CarSetAckerman(m_ptr, value); }
        }

        public float aeroCx
        {
            get { return NativeAPI.CX_CarGetAeroCx(m_ptr); }
            set { NativeAPI.CX_CarSetAeroCx(m_ptr, value); }
        }

        public float aeroSx
        {
            get { return NativeAPI.CX_CarGetAeroSx(m_ptr); }
            set { NativeAPI.CX_CarSetAeroSx(m_ptr, value); }
        }

        public float aeroFrontDownforce
        {
            get { return NativeAPI.CX_CarGetAeroFrontDownforce(m_ptr); }
            set { NativeAPI.CX_CarSetAeroFrontDownforce(m_ptr, value); }
        }

        public float aeroRearDownforce
        {
            get { return NativeAPI.CX_CarGetAeroRearDownforce(m_ptr); }
            set { NativeAPI.CX_CarSetAeroRearDownforce(m_ptr, value); }
        }

        /// <summary>
        /// Each call builds a new WheelNativeProxy around the handle that native code returns for
        /// index i. No range check is done here, and nothing is cached between calls.
        /// </summary>
        public IWheel GetWheel(int i)
        {
            return new WheelNativeProxy(NativeAPI.CX_CarGetWheel(m_ptr, i));
        }

        public void SetRigidBody(ref RigidBodyDesc desc)
        {
            NativeAPI.CX_CarSetRigidBody(m_ptr, ref desc);
        }

        /// <summary>
        /// desc is passed by ref, so the caller supplies the storage that native code fills, and
        /// fields it does not write keep the caller's values.
        /// </summary>
        public void GetRigidBody(ref RigidBodyDesc desc)
        {
            NativeAPI.CX_CarGetRigidBody(m_ptr, ref desc);
        }

        public Inertia CalcInertia(float mass, float car_width, float car_height,
            float car_length)
        {
            // The out local receives the native result, which is then returned by value.
            Inertia ine;
            NativeAPI.CX_CarCalcInertia(m_ptr, mass, car_width, car_height, car_length,
                out ine);
            return ine;
        }

        public Vector3 CalcCenterMassLocalSpace(float right_percent,
            bool calc_right_cm_from_wheels, float front_percent, 
            bool calc_front_cm_from_wheels, float top_percent, Bounds bounds)
        {
            Vector3 ret;
            // Bounds.min and Bounds.max are properties, and C# cannot pass a property by ref, so
            // they are copied into locals first.
            Vector3 bounds_min = bounds.min;
            Vector3 bounds_max = bounds.max;
            NativeAPI.CX_CarCalcCenterMassLocalSpace(m_ptr, right_percent, 
                calc_right_cm_from_wheels, front_percent, calc_front_cm_from_wheels, 
                top_percent, ref bounds_min, ref bounds_max, out ret);
            return ret;
        }

        /// <summary>
        /// joint is a by-value copy, so the ref exposes only this method's copy to native code.
        /// </summary>
        public void SetTrailerJoint(TrailerJoint joint)
        {
            NativeAPI.CX_CarSetTrailerJoint(m_ptr, ref joint);
        }

        /// <summary>
        /// Both vectors are written by native code through the out parameters.
        /// </summary>
        public void GetTotals(out Vector3 Fdt, out Vector3 MFdt)
        {
            NativeAPI.CX_CarGetTotals(m_ptr, out Fdt, out MFdt);
        }

        /// <summary>
        /// mat is a by-value parameter, so native code receives a pointer to the local copy, and
        /// the caller's matrix is never changed.
        /// </summary>
        public void UpdateWheels(Matrix4x4 mat)
        {
            NativeAPI.CX_CarUpdateWheels(m_ptr, ref mat);
        }

        public void ResetTransmission()
        {
            NativeAPI.CX_CarResetTransmission(m_ptr);
        }

        public void GearUp()
        {
            NativeAPI.CX_CarGearUp(m_ptr);
        }

        public void GearDown()
        {
            NativeAPI.CX_CarGearDown(m_ptr);
        }

        /// <summary>
        /// The gear index num is forwarded unchecked for both the setter and GetGearRatio.
        /// </summary>
        public void SetGearRatio(int num, float val)
        {
            NativeAPI.CX_CarSetGearRatio(m_ptr, num, val);
        }

        public float GetGearRatio(int num)
        {
            return NativeAPI.CX_CarGetGearRatio(m_ptr, num);
        }

        /// <summary>
        /// Each axle group stores a left/right int pair in native state. The four setters mirror
        /// the four out-parameter getters below.
        /// </summary>
        public void SetFront(int left, int right)
        {
            NativeAPI.CX_CarSetFront(m_ptr, left, right);
        }
        public void SetRear(int left, int right)
        {
            NativeAPI.CX_CarSetRear(m_ptr, left, right);
        }
        public void SetRear1(int left, int right)
        {
            NativeAPI.CX_CarSetRear1(m_ptr, left, right);
        }
        public void SetRear2(int left, int right)
        {
            NativeAPI.CX_CarSetRear2(m_ptr, left, right);
        }

        public void GetFront(out int left, out int right)
        {
            NativeAPI.CX_CarGetFront(m_ptr, out left, out right);
        }
        public void GetRear(out int left, out int right)
        {
            NativeAPI.CX_CarGetRear(m_ptr, out left, out right);
        }
        public void GetRear1(out int left, out int right)
        {
            NativeAPI.CX_CarGetRear1(m_ptr, out left, out right);
        }
        public void GetRear2(out int left, out int right)
        {
            NativeAPI.CX_CarGetRear2(m_ptr, out left, out right);
        }

        /// <summary>
        /// Maps the three listed tyre types to fixed native codes and casts every other value
        /// directly. Drag becomes 3 whatever its declared number is, while a type outside the
        /// switch is sent as its own declared number.
        /// </summary>
        private int TyreType2Int(TyreType tyreType)
        {
            switch (tyreType)
            {
                case TyreType.Drag: return (3);
                case TyreType.Snow: return (4);
                case TyreType.AllSeason: return (2);
            }

            return ((int)tyreType);
        }

        /// <summary>
        /// Inverse of TyreType2Int: 2, 3 and 4 become AllSeason, Drag and Snow. Any other int is
        /// cast straight to TyreType, so a native 0 yields the member declared as 0, or an unnamed
        /// enum value if none is.
        /// </summary>
        private TyreType Int2TyreType(int i)
        {
            switch (i)
            {
                case 2: return (TyreType.AllSeason);
                case 3: return (TyreType.Drag);
                case 4: return (TyreType.Snow);
            }

            return ((TyreType)i);
        }
        /// <summary>
        /// Native 0, 2 and 3 map to GEAR_0WD, GEAR_RWD and GEAR_4WD. The value 1 and any other int
        /// fall through to a direct cast.
        /// </summary>
        private GearType Int2GearType(int i)
        {
            switch (i)
            {
                case 0: return (GearType.GEAR_0WD);
                case 2: return (GearType.GEAR_RWD);
                case 3: return (GearType.GEAR_4WD);
            }

            return ((GearType)i);
        }
        /// <summary>
        /// Inverse of Int2GearType for the three listed drive types. For example, GEAR_RWD is sent
        /// as 2, and a native 2 comes back as GEAR_RWD. Other members are sent as their declared
        /// numbers.
        /// </summary>
        private int GearType2Int(GearType gearType)
        {
            switch (gearType)
            {
                case GearType.GEAR_0WD:  return (0);
                case GearType.GEAR_RWD:  return (2);
                case GearType.GEAR_4WD:  return (3);
            }

            return ((int)gearType);
        }
    }
}
