// Stand-in for the native PelvaLix car-physics library: its CX_ entry points, as a managed class over NativeCar (handles are table indices)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PelvaLix.Internal
{
	public static class NativeAPI
	{
		// Handle 0 is null, 1 the default ground material; a car takes one handle and its four wheels the next four.
		static readonly List<object> s_objects = new List<object> { null, new NativeMaterial() };

		static IntPtr Add(object o) { s_objects.Add(o); return (IntPtr)(s_objects.Count - 1); }
		static NativeCar C(IntPtr p) { return (NativeCar)s_objects[(int)p]; }
		static NativeWheel W(IntPtr p) { return (NativeWheel)s_objects[(int)p]; }
		static NativeMaterial M(IntPtr p) { return (NativeMaterial)s_objects[(int)p]; }
		static NativeAxle Ax(IntPtr p, int i) { return C(p).axles[i]; }

		// Simulator: the cars stepped together.
		public static IntPtr CX_CreateSimulator() { return Add(new List<NativeCar>()); }
		public static void CX_SimulatorAddCar(IntPtr sim, IntPtr car) { ((List<NativeCar>)s_objects[(int)sim]).Add(C(car)); }
		public static void CX_SimulatorRemoveCar(IntPtr sim, IntPtr car) { ((List<NativeCar>)s_objects[(int)sim]).Remove(C(car)); }
		public static void CX_SimulatorStep(IntPtr sim, float dt) { foreach (NativeCar c in (List<NativeCar>)s_objects[(int)sim]) c.Step(dt); }

		// Car lifecycle and modes.
		public static IntPtr CX_CreateCar()
		{
			NativeCar c = new NativeCar();
			IntPtr p = Add(c);
			foreach (NativeWheel w in c.wheels) Add(w);
			return p;
		}
		public static void CX_DestroyCar(IntPtr p) { for (int i = 0; i < 5; i++) s_objects[(int)p + i] = null; }
		public static bool CX_CarGetActive(IntPtr p) { return C(p).active; }
		public static void CX_CarSetActive(IntPtr p, bool v) { C(p).active = v; }
		public static int CX_CarGetIntegrationSteps(IntPtr p) { return C(p).steps; }
		public static void CX_CarSetIntegrationSteps(IntPtr p, int v) { C(p).steps = v; }
		public static bool CX_CarGetSimModeSimple(IntPtr p) { return C(p).simple; }
		public static void CX_CarSetSimModeSimple(IntPtr p, bool v) { C(p).simple = v; }
		public static bool CX_CarGetPositionIntegration(IntPtr p) { return C(p).posIntegration; }
		public static void CX_CarSetPositionIntegration(IntPtr p, bool v) { C(p).posIntegration = v; }
		public static void CX_CarSetAlignPlane(IntPtr p, ref Plane plane, bool use) { C(p).alignPlane = plane; C(p).useAlign = use; }

		// Engine.
		public static float CX_CarGetStarter(IntPtr p) { return C(p).starter; }
		public static void CX_CarSetStarter(IntPtr p, float v) { C(p).starter = v; }
		public static bool CX_CarGetIgnition(IntPtr p) { return C(p).ignition; }
		public static void CX_CarSetIgnition(IntPtr p, bool v) { C(p).ignition = v; }
		public static void CX_CarShutdownEngine(IntPtr p) { C(p).ignition = false; C(p).stalled = true; }
		public static float CX_CarGetEngineCutRPM(IntPtr p) { return C(p).cutRPM; }
		public static void CX_CarSetEngineCutRPM(IntPtr p, float v) { C(p).cutRPM = v; }
		public static float CX_CarGetStarterMaxRPM(IntPtr p) { return C(p).starterMaxRPM; }
		public static void CX_CarSetStarterMaxRPM(IntPtr p, float v) { C(p).starterMaxRPM = v; }
		public static bool CX_CarIsEngineWorks(IntPtr p) { return C(p).EngineWorks; }
		public static float CX_CarGetEngineIdleRPM(IntPtr p) { return C(p).idleRPM; }
		public static void CX_CarSetEngineIdleRPM(IntPtr p, float v) { C(p).idleRPM = v; }
		public static float CX_CarGetRPM(IntPtr p) { return (float)C(p).Rpm; }
		public static void CX_CarSetRPM(IntPtr p, float v) { C(p).Rpm = v; }
		public static float CX_CarGetEngineBrakeTorqueRatio(IntPtr p) { return C(p).ebRatio; }
		public static void CX_CarSetEngineBrakeTorqueRatio(IntPtr p, float v) { C(p).ebRatio = v; }
		public static float CX_CarGetEngineInertiaRatio(IntPtr p) { return C(p).inertiaRatio; }
		public static void CX_CarSetEngineInertiaRatio(IntPtr p, float v) { C(p).inertiaRatio = v; }
		public static float CX_CarGetEngineRevLimiter(IntPtr p) { return C(p).revLimiter; }
		public static void CX_CarSetEngineRevLimiter(IntPtr p, float v) { C(p).revLimiter = v; }
		public static void CX_CarSetEngineTurboParams(IntPtr p, float max) { C(p).maxTurbo = max; }
		public static void CX_CarGetEngineTurboParams(IntPtr p, out float max, out float cur, out float blowOff)
		{
			max = C(p).maxTurbo; cur = (float)C(p).turbo; blowOff = (float)C(p).blowOff;
		}
		public static void CX_CarGetDynoGraphAtRPM(IntPtr p, float rpm, out float torq, out float hp, out float whp)
		{
			NativeCar c = C(p);
			torq = (float)c.CurveTorque(rpm);
			hp = torq * rpm / 7120.9f; // N·m × rpm → metric hp
			whp = hp * (1 - c.transLoss) * (1 - c.diffLoss);
		}
		public static void CX_CarSetEngineMaxTorque(IntPtr p, float tor, float rpm) { C(p).maxTorque = tor; C(p).maxTorqueRPM = rpm; }
		public static void CX_CarSetEngineTorqueCurveNumSamples(IntPtr p, int n) { Array.Resize(ref C(p).newRpm, n); Array.Resize(ref C(p).newTor, n); }
		public static void CX_CarSetEngineTorqueCurveSample(IntPtr p, int i, float rpm, float tor) { C(p).newRpm[i] = rpm; C(p).newTor[i] = tor; }
		public static void CX_CarSetEngineTorqueCurveFinalize(IntPtr p) { C(p).FinalizeCurve(); }
		public static float CX_CarGetEngineMaxTorque(IntPtr p) { return C(p).maxTorque; }
		public static float CX_CarGetEngineRPMAtMaxTorque(IntPtr p) { return C(p).maxTorqueRPM; }
		public static float CX_CarGetEngineCurTorque(IntPtr p) { return (float)C(p).torque; }
		public static float CX_CarGetEngineCurPower(IntPtr p) { return (float)(C(p).torque * C(p).Rpm / 7120.9); }
		public static float CX_CarGetEngineCurWHP(IntPtr p) { return CX_CarGetEngineCurPower(p) * (1 - C(p).transLoss) * (1 - C(p).diffLoss); }
		public static float CX_CarGetLoad(IntPtr p) { return (float)C(p).load; }

		// Controls.
		public static float CX_CarGetSteerAngle(IntPtr p) { return C(p).steer; }
		public static void CX_CarSetSteerAngle(IntPtr p, float v) { C(p).steer = v; }
		public static double CX_CarGetAccel(IntPtr p) { return C(p).accel; }
		public static void CX_CarSetAccel(IntPtr p, double v) { C(p).accel = v; }
		public static float CX_CarGetClutch(IntPtr p) { return C(p).clutch; }
		public static void CX_CarSetClutch(IntPtr p, float v) { C(p).clutch = v; }
		public static bool CX_CarGetAutoClutch(IntPtr p) { return C(p).autoClutch; }
		public static void CX_CarSetAutoClutch(IntPtr p, bool v) { C(p).autoClutch = v; }
		public static float CX_CarGetBrake(IntPtr p) { return C(p).brake; }
		public static void CX_CarSetBrake(IntPtr p, float v) { C(p).brake = v; }
		public static float CX_CarGetHandBrake(IntPtr p) { return C(p).handBrake; }
		public static void CX_CarSetHandBrake(IntPtr p, float v) { C(p).handBrake = v; }
		public static bool CX_CarGetABS(IntPtr p) { return C(p).abs; }
		public static void CX_CarSetABS(IntPtr p, bool v) { C(p).abs = v; }
		public static bool CX_CarGetTC(IntPtr p) { return C(p).tc; }
		public static void CX_CarSetTC(IntPtr p, bool v) { C(p).tc = v; }

		// Gearbox and transmission.
		public static int CX_CarGetGear(IntPtr p) { return C(p).gear; }
		public static void CX_CarSetGear(IntPtr p, int v) { C(p).gear = v; }
		public static bool CX_CarIsShifting(IntPtr p) { return C(p).Shifting; }
		public static void CX_CarGearUp(IntPtr p) { C(p).GearUp(); }
		public static void CX_CarGearDown(IntPtr p) { C(p).GearDown(); }
		public static void CX_CarResetTransmission(IntPtr p) { C(p).gear = 1; C(p).shiftLeft = 0; }
		public static void CX_CarSetGearRatio(IntPtr p, int num, float v) { C(p).ratios[num + 1] = v; }
		public static float CX_CarGetGearRatio(IntPtr p, int num) { return C(p).ratios[num + 1]; }
		public static float CX_CarGetFinaldrive(IntPtr p) { return C(p).finalDrive; }
		public static void CX_CarSetFinaldrive(IntPtr p, float v) { C(p).finalDrive = v; }
		public static int CX_CarGetNumGears(IntPtr p) { return C(p).numGears; }
		public static void CX_CarSetNumGears(IntPtr p, int v) { C(p).numGears = v; }
		public static float CX_CarGetGearBoxUpLimitRPM(IntPtr p) { return C(p).upRPM; }
		public static void CX_CarSetGearBoxUpLimitRPM(IntPtr p, float v) { C(p).upRPM = v; }
		public static float CX_CarGetGearBoxDownLimitRPM(IntPtr p) { return C(p).downRPM; }
		public static void CX_CarSetGearBoxDownLimitRPM(IntPtr p, float v) { C(p).downRPM = v; }
		public static float CX_CarGetStandingStartRPMDown(IntPtr p) { return C(p).ssDown; }
		public static void CX_CarSetStandingStartRPMDown(IntPtr p, float v) { C(p).ssDown = v; }
		public static float CX_CarGetStandingStartRPMUp(IntPtr p) { return C(p).ssUp; }
		public static void CX_CarSetStandingStartRPMUp(IntPtr p, float v) { C(p).ssUp = v; }
		public static int CX_CarGetGearType(IntPtr p) { return C(p).gearType; }
		public static void CX_CarSetGearType(IntPtr p, int v) { C(p).gearType = v; }
		public static int CX_CarGetGearShifting(IntPtr p) { return C(p).gearShifting; }
		public static void CX_CarSetGearShifting(IntPtr p, int v) { C(p).gearShifting = v; }
		public static float CX_CarGetGearShiftingDelay(IntPtr p) { return C(p).shiftDelay; }
		public static void CX_CarSetGearShiftingDelay(IntPtr p, float v) { C(p).shiftDelay = v; }
		public static float CX_CarGetClutchMaxTorque(IntPtr p) { return C(p).clutchMaxTorque; }
		public static void CX_CarSetClutchMaxTorque(IntPtr p, float v) { C(p).clutchMaxTorque = v; }
		public static void CX_CarSetClutchMapCurveNumSamples(IntPtr p, int n) { Array.Resize(ref C(p).newIn, n); Array.Resize(ref C(p).newOut, n); }
		public static void CX_CarSetClutchMapCurveSample(IntPtr p, int i, float x, float y) { C(p).newIn[i] = x; C(p).newOut[i] = y; }
		public static void CX_CarSetClutchMapCurveFinalize(IntPtr p) { C(p).FinalizeMap(); }
		public static float CX_CarGetViscoDiffCoef(IntPtr p) { return C(p).visco; }
		public static void CX_CarSetViscoDiffCoef(IntPtr p, float v) { C(p).visco = v; }
		public static float CX_CarGetDiffLoss(IntPtr p) { return C(p).diffLoss; }
		public static void CX_CarSetDiffLoss(IntPtr p, float v) { C(p).diffLoss = v; }
		public static float CX_CarGetTransmissionLoss(IntPtr p) { return C(p).transLoss; }
		public static void CX_CarSetTransmissionLoss(IntPtr p, float v) { C(p).transLoss = v; }

		// Brakes, aero, steering.
		public static float CX_CarGetBrakeTorque(IntPtr p) { return C(p).brakeTorque; }
		public static void CX_CarSetBrakeTorque(IntPtr p, float v) { C(p).brakeTorque = v; }
		public static float CX_CarGetBrakeFrontBalance(IntPtr p) { return C(p).brakeFront; }
		public static void CX_CarSetBrakeFrontBalance(IntPtr p, float v) { C(p).brakeFront = v; }
		public static float CX_CarGetAckerman(IntPtr p) { return C(p).ackerman; }
		public static void CX_CarSetAckerman(IntPtr p, float v) { C(p).ackerman = v; }
		public static float CX_CarGetAeroCx(IntPtr p) { return C(p).cx; }
		public static void CX_CarSetAeroCx(IntPtr p, float v) { C(p).cx = v; }
		public static float CX_CarGetAeroSx(IntPtr p) { return C(p).sx; }
		public static void CX_CarSetAeroSx(IntPtr p, float v) { C(p).sx = v; }
		public static float CX_CarGetAeroFrontDownforce(IntPtr p) { return C(p).downF; }
		public static void CX_CarSetAeroFrontDownforce(IntPtr p, float v) { C(p).downF = v; }
		public static float CX_CarGetAeroRearDownforce(IntPtr p) { return C(p).downR; }
		public static void CX_CarSetAeroRearDownforce(IntPtr p, float v) { C(p).downR = v; }

		// Motion read-outs.
		public static float CX_CarGetLongAccel(IntPtr p) { return (float)C(p).a; }
		public static float CX_CarGetSideAccel(IntPtr p) { return 0f; }
		public static float CX_CarGetVertAccel(IntPtr p) { return 0f; }
		public static float CX_CarGetAngAccel(IntPtr p) { return 0f; }
		public static float CX_CarGetSteerAlignMom(IntPtr p) { return 0f; }
		public static void CX_CarGetTotals(IntPtr p, out Vector3 fdt, out Vector3 mfdt) { fdt = C(p).forceDt; mfdt = Vector3.zero; }

		// Axles: wheel pairs, stabilisers, suspension, tyres (index 0 front, 1 rear, 2 rear1, 3 rear2).
		public static void CX_CarSetFront(IntPtr p, int l, int r) { Ax(p, 0).left = l; Ax(p, 0).right = r; }
		public static void CX_CarSetRear(IntPtr p, int l, int r) { Ax(p, 1).left = l; Ax(p, 1).right = r; }
		public static void CX_CarSetRear1(IntPtr p, int l, int r) { Ax(p, 2).left = l; Ax(p, 2).right = r; }
		public static void CX_CarSetRear2(IntPtr p, int l, int r) { Ax(p, 3).left = l; Ax(p, 3).right = r; }
		public static void CX_CarGetFront(IntPtr p, out int l, out int r) { l = Ax(p, 0).left; r = Ax(p, 0).right; }
		public static void CX_CarGetRear(IntPtr p, out int l, out int r) { l = Ax(p, 1).left; r = Ax(p, 1).right; }
		public static void CX_CarGetRear1(IntPtr p, out int l, out int r) { l = Ax(p, 2).left; r = Ax(p, 2).right; }
		public static void CX_CarGetRear2(IntPtr p, out int l, out int r) { l = Ax(p, 3).left; r = Ax(p, 3).right; }
		public static float CX_CarGetFrontStabSpringCoef(IntPtr p) { return Ax(p, 0).stab; }
		public static void CX_CarSetFrontStabSpringCoef(IntPtr p, float v) { Ax(p, 0).stab = v; }
		public static float CX_CarGetRearStabSpringCoef(IntPtr p) { return Ax(p, 1).stab; }
		public static void CX_CarSetRearStabSpringCoef(IntPtr p, float v) { Ax(p, 1).stab = v; }
		public static float CX_CarGetRear1StabSpringCoef(IntPtr p) { return Ax(p, 2).stab; }
		public static void CX_CarSetRear1StabSpringCoef(IntPtr p, float v) { Ax(p, 2).stab = v; }
		public static float CX_CarGetRear2StabSpringCoef(IntPtr p) { return Ax(p, 3).stab; }
		public static void CX_CarSetRear2StabSpringCoef(IntPtr p, float v) { Ax(p, 3).stab = v; }
		public static int CX_CarGetFrontSuspensionType(IntPtr p) { return Ax(p, 0).susp; }
		public static void CX_CarSetFrontSuspensionType(IntPtr p, int v) { Ax(p, 0).susp = v; }
		public static int CX_CarGetRearSuspensionType(IntPtr p) { return Ax(p, 1).susp; }
		public static void CX_CarSetRearSuspensionType(IntPtr p, int v) { Ax(p, 1).susp = v; }
		public static int CX_CarGetRear1SuspensionType(IntPtr p) { return Ax(p, 2).susp; }
		public static void CX_CarSetRear1SuspensionType(IntPtr p, int v) { Ax(p, 2).susp = v; }
		public static int CX_CarGetRear2SuspensionType(IntPtr p) { return Ax(p, 3).susp; }
		public static void CX_CarSetRear2SuspensionType(IntPtr p, int v) { Ax(p, 3).susp = v; }
		static void Tyre(IntPtr p, int i, int type, float width, float prof) { Ax(p, i).tyre = type; Ax(p, i).width = width; Ax(p, i).profile = prof; }
		public static void CX_CarSetFrontTyreType(IntPtr p, int type, float width, float prof) { Tyre(p, 0, type, width, prof); }
		public static void CX_CarSetRearTyreType(IntPtr p, int type, float width, float prof) { Tyre(p, 1, type, width, prof); }
		public static void CX_CarSetRear1TyreType(IntPtr p, int type, float width, float prof) { Tyre(p, 2, type, width, prof); }
		public static void CX_CarSetRear2TyreType(IntPtr p, int type, float width, float prof) { Tyre(p, 3, type, width, prof); }
		public static int CX_CarGetFrontTyreType(IntPtr p) { return Ax(p, 0).tyre; }
		public static float CX_CarGetFrontTyreProfile(IntPtr p) { return Ax(p, 0).profile; }
		public static float CX_CarGetFrontTyreWidth(IntPtr p) { return Ax(p, 0).width; }
		public static int CX_CarGetRearTyreType(IntPtr p) { return Ax(p, 1).tyre; }
		public static float CX_CarGetRearTyreProfile(IntPtr p) { return Ax(p, 1).profile; }
		public static float CX_CarGetRearTyreWidth(IntPtr p) { return Ax(p, 1).width; }
		public static int CX_CarGetRear1TyreType(IntPtr p) { return Ax(p, 2).tyre; }
		public static float CX_CarGetRear1TyreProfile(IntPtr p) { return Ax(p, 2).profile; }
		public static float CX_CarGetRear1TyreWidth(IntPtr p) { return Ax(p, 2).width; }
		public static int CX_CarGetRear2TyreType(IntPtr p) { return Ax(p, 3).tyre; }
		public static float CX_CarGetRear2TyreProfile(IntPtr p) { return Ax(p, 3).profile; }
		public static float CX_CarGetRear2TyreWidth(IntPtr p) { return Ax(p, 3).width; }

		// Body.
		public static void CX_CarSetRigidBody(IntPtr p, ref RigidBodyDesc desc) { C(p).SetBody(ref desc); }
		public static void CX_CarGetRigidBody(IntPtr p, ref RigidBodyDesc desc) { C(p).GetBody(ref desc); }
		public static void CX_CarCalcInertia(IntPtr p, float mass, float w, float h, float l, out Inertia ine)
		{
			ine.x = mass / 12f * (h * h + l * l); ine.y = mass / 12f * (w * w + l * l); ine.z = mass / 12f * (w * w + h * h);
		}
		public static void CX_CarCalcCenterMassLocalSpace(IntPtr p, float right, bool rightFromWheels, float front, bool frontFromWheels,
			float top, ref Vector3 min, ref Vector3 max, out Vector3 ret)
		{
			// Percentages of the bounds; "from wheels" puts that axis between the wheels (the middle of the bounds).
			Vector3 size = max - min;
			ret = new Vector3(min.x + size.x * (rightFromWheels ? 0.5f : right / 100f), min.y + size.y * top / 100f,
				min.z + size.z * (frontFromWheels ? 0.5f : front / 100f));
		}
		public static void CX_CarSetTrailerJoint(IntPtr p, ref TrailerJoint joint) { C(p).trailer = joint; }
		public static void CX_CarUpdateWheels(IntPtr p, ref Matrix4x4 mat) { C(p).wheelMatrix = mat; }

		// Wheels.
		public static IntPtr CX_CarGetWheel(IntPtr p, int i) { return p + 1 + (i & 3); }
		public static float CX_WheelGetW(IntPtr w) { return W(w).w; }
		public static float CX_WheelGetW0(IntPtr w) { return W(w).w0; }
		public static float CX_WheelGetSkidVolume(IntPtr w) { return W(w).skid; }
		public static void CX_WheelSetContact(IntPtr w, bool contact) { W(w).contact = contact; }
		public static void CX_WheelSetTyre(IntPtr w, float radius, float pressure, float friction, float mass)
		{
			NativeWheel wh = W(w);
			wh.radius = radius > 0.1f ? radius : 0.31f; wh.pressure = pressure; wh.friction = friction > 0 ? friction : 1f; wh.mass = mass > 0 ? mass : 20f;
		}

		// Ground materials.
		public static float CX_MaterialGetWheelRollFric(IntPtr m) { return M(m).rollFric; }
		public static float CX_MaterialGetBumpMin(IntPtr m) { return M(m).bumpMin; }
		public static float CX_MaterialGetBumpMax(IntPtr m) { return M(m).bumpMax; }
		public static float CX_MaterialGetBumpScale(IntPtr m) { return M(m).bumpScale; }
		public static float CX_MaterialGetFrictionMultiplier(IntPtr m) { return M(m).friction; }
		public static int CX_MaterialGetType(IntPtr m) { return M(m).type; }
	}
}
