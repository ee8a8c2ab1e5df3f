// Stand-in for the native PelvaLix car-physics library: one car and its plain model of driving straight (engine, clutch, gearbox, tyres, drag)
using System;
using UnityEngine;

namespace PelvaLix.Internal
{
	/// <summary>An axle: the wheels it holds (indices), its tyres and suspension.</summary>
	class NativeAxle
	{
		public int tyre, susp, left, right;
		public float width = 205f, profile = 55f, stab;
	}

	/// <summary>A wheel: spin (w), free-rolling spin (w0), ground contact and tyre build.</summary>
	class NativeWheel
	{
		public float w, w0, skid, radius = 0.31f, mass = 20f, friction = 1f, pressure = 2f;
		public bool contact = true;
	}

	/// <summary>A ground material (the library's default asphalt).</summary>
	class NativeMaterial
	{
		public float rollFric = 0.013f, bumpMin, bumpMax, bumpScale, friction = 1f;
		public int type;
	}

	/// <summary>
	/// The car along one line (its forward, kept in the align plane): engine (torque curve, idle, limiter, turbo, TC),
	/// clutch and gearbox (stick or slip), driven tyres (stick or spin, grip from type, size and load), drag and downforce.
	/// Each step is split into integrationSteps sub-steps of explicit Euler; nothing depends on anything but the inputs.
	/// </summary>
	class NativeCar
	{
		const double G = 9.81, AIR = 1.225, RPM = 30.0 / Math.PI;
		static readonly double[] TyreGrip = { 1.2, 1.25, 1.15, 1.3, 0.95 }; // native tyre codes 0..4, 3 = drag

		public bool active = true, simple, posIntegration, ignition = true, stalled, autoClutch, abs, tc, useAlign;
		public int steps = 10, gear = 1, numGears, gearType = 2, gearShifting;
		public double accel, we, ww, v, a, s, turbo, blowOff, torque, load, shiftLeft;
		public float starter, cutRPM, starterMaxRPM = 1200f, idleRPM = 900f, steer, clutch = 1f, brake, handBrake, finalDrive = 3.7f,
			upRPM = 6000f, downRPM = 2500f, ssDown, ssUp, clutchMaxTorque = 600f, shiftDelay = 0.3f, ebRatio = 0.1f, inertiaRatio = 1f,
			revLimiter = 7000f, brakeTorque = 3000f, brakeFront = 0.6f, visco, diffLoss, transLoss, ackerman, cx, sx, downF, downR,
			maxTurbo, maxTorque = 300f, maxTorqueRPM = 4500f;
		public float[] ratios = new float[17]; // gear + 1: reverse, neutral, 1..15
		public float[] curveRpm = new float[0], curveTor = new float[0], newRpm = new float[0], newTor = new float[0];
		public float[] mapIn = new float[0], mapOut = new float[0], newIn = new float[0], newOut = new float[0];
		public NativeAxle[] axles = { new NativeAxle { right = 1 }, new NativeAxle { left = 2, right = 3 }, new NativeAxle(), new NativeAxle() };
		public NativeWheel[] wheels = { new NativeWheel(), new NativeWheel(), new NativeWheel(), new NativeWheel() };
		public RigidBodyDesc body;
		public Plane alignPlane;
		public TrailerJoint trailer;
		public Matrix4x4 wheelMatrix;
		public Vector3 forceDt;
		bool clutchLock, tyreLock = true, limiter, engaging;
		Vector3 dir = Vector3.forward;
		double wheelBase, frontShare, cmHeight;

		public NativeCar()
		{
			body.mass = 1200f;
			body.rotation = Quaternion.identity;
			body.boundsMin = new Vector3(-0.9f, 0f, -2.1f);
			body.boundsMax = new Vector3(0.9f, 1.4f, 2.1f);
			body.centerOfMass = new Vector3(0f, 0.5f, 0.1f);
			we = idleRPM / RPM;
			Geometry();
		}

		public double Rpm { get { return we * RPM; } set { we = Math.Max(0, value) / RPM; clutchLock = false; } }

		public bool EngineWorks { get { return ignition && !stalled; } }

		public bool Shifting { get { return shiftLeft > 0 || engaging; } } // until the clutch holds the new gear

		static double Clamp(double x, double lo, double hi) { return x < lo ? lo : x > hi ? hi : x; }

		static double Lerp(float[] xs, float[] ys, double x)
		{
			if (x <= xs[0]) return ys[0];
			for (int i = 1; i < xs.Length; i++)
				if (x <= xs[i]) return ys[i - 1] + (ys[i] - ys[i - 1]) * (x - xs[i - 1]) / Math.Max(xs[i] - xs[i - 1], 1e-6);
			return ys[ys.Length - 1];
		}

		/// <summary>Full-throttle torque (N·m) at an RPM: the curve's samples, or a plain shape around maxTorque when there are none.</summary>
		public double CurveTorque(double rpm)
		{
			if (curveRpm.Length > 0) return Lerp(curveRpm, curveTor, rpm);
			double peak = Math.Max(maxTorqueRPM, 1);
			return maxTorque * (rpm < peak ? 0.35 + 0.65 * Math.Max(rpm, 0) / peak : Math.Max(0.3, 1 - 0.4 * (rpm - peak) / Math.Max(revLimiter - peak, 1)));
		}

		public void FinalizeCurve()
		{
			curveRpm = (float[])newRpm.Clone();
			curveTor = (float[])newTor.Clone();
			for (int i = 0; i < curveTor.Length; i++)
				if (i == 0 || curveTor[i] > maxTorque) { maxTorque = curveTor[i]; maxTorqueRPM = curveRpm[i]; }
		}

		public void FinalizeMap()
		{
			mapIn = (float[])newIn.Clone();
			mapOut = (float[])newOut.Clone();
		}

		public void GearUp()
		{
			if (gear >= numGears) return;
			gear++;
			shiftLeft = shiftDelay;
			engaging = true;
		}

		public void GearDown()
		{
			if (gear <= -1) return;
			gear--;
			shiftLeft = shiftDelay;
			engaging = true;
		}

		public void SetBody(ref RigidBodyDesc desc)
		{
			body = desc;
			Geometry();
			s = 0;
			v = Vector3.Dot(desc.velocity, dir);
			ww = v / DrivenRadius();
			tyreLock = true;
			clutchLock = false;
		}

		public void GetBody(ref RigidBodyDesc desc)
		{
			desc = body;
			desc.position = body.position + dir * (float)s;
			desc.velocity = dir * (float)v;
		}

		void Geometry()
		{
			Vector3 f = body.rotation * Vector3.forward;
			if (useAlign)
			{
				Vector3 n = alignPlane.normal;
				f -= n * Vector3.Dot(f, n);
				if (f.sqrMagnitude < 1e-6f) f = Vector3.Cross(Vector3.up, n);
			}
			else f.y = 0f;
			dir = f.sqrMagnitude > 1e-6f ? f.normalized : Vector3.forward;
			double len = body.boundsMax.z - body.boundsMin.z;
			if (len < 0.5) len = 4.2;
			double front = body.boundsMin.z + 0.83 * len, rear = body.boundsMin.z + 0.17 * len;
			wheelBase = front - rear;
			frontShare = Clamp((body.centerOfMass.z - rear) / wheelBase, 0.2, 0.8);
			cmHeight = Clamp(body.centerOfMass.y - body.boundsMin.y, 0.2, 1.5);
		}

		bool FrontDriven { get { return gearType == 1 || gearType >= 3; } }

		bool RearDriven { get { return gearType >= 2; } }

		double DrivenRadius() { return wheels[axles[FrontDriven && !RearDriven ? 0 : 1].left].radius; }

		/// <summary>Friction force (N) an axle's tyres can hold under a load: type, width, profile, tyre friction, contact, load sensitivity.</summary>
		double Grip(NativeAxle ax, double load)
		{
			double mu = TyreGrip[Math.Min(Math.Max(ax.tyre, 0), TyreGrip.Length - 1)] * Math.Pow(ax.width / 205.0, 0.25)
				* Math.Pow(55.0 / Math.Max(ax.profile, 20f), 0.05) * Math.Pow(4000.0 / Math.Max(load / 2, 500), 0.08);
			NativeWheel l = wheels[ax.left], r = wheels[ax.right];
			return mu * load * 0.5 * ((l.contact ? l.friction : 0) + (r.contact ? r.friction : 0));
		}

		double Inertia(NativeAxle ax) { return 0.6 * (wheels[ax.left].mass * Sq(wheels[ax.left].radius) + wheels[ax.right].mass * Sq(wheels[ax.right].radius)); }

		static double Sq(double x) { return x * x; }

		double EngineTorque(double h, double tcLimit)
		{
			double rpm = Rpm, peak = Math.Max(maxTorque, 1);
			double thr = Clamp(accel, 0, 1);
			double resume = cutRPM > 0 && cutRPM < revLimiter ? cutRPM : revLimiter - 250;
			limiter = rpm >= revLimiter || (limiter && rpm > resume);
			if (limiter || shiftLeft > 0) thr = 0;
			if (EngineWorks && rpm < idleRPM) thr = Math.Max(thr, Math.Min(1, (idleRPM - rpm) / 150));
			if (maxTurbo > 0)
			{
				double target = maxTurbo * thr * Math.Min(1, rpm / Math.Max(maxTorqueRPM, 1));
				if (target < turbo - 0.3 * maxTurbo) blowOff = turbo;
				turbo += (target - turbo) * Math.Min(1, h / 0.6);
				blowOff *= Math.Max(0, 1 - h / 0.3);
			}
			double full = CurveTorque(rpm) * (maxTurbo > 0 ? (1 + turbo) / (1 + maxTurbo) : 1);
			if (full > 0) thr = Math.Min(thr, tcLimit / full); // traction control: no more torque than the tyres hold
			double fric = (ebRatio > 0 ? ebRatio : 0.05) * peak * Clamp(rpm / revLimiter, 0.05, 1);
			double t = EngineWorks ? thr * full - (1 - thr) * fric : -fric;
			if (starter > 0 && rpm < starterMaxRPM) t += starter * 0.3 * peak;
			load = EngineWorks ? thr : 0;
			torque = t;
			return t;
		}

		float AutoClutch(double h, double ratio)
		{
			if (ratio == 0) return shiftLeft > 0 ? clutch : 1f;
			double lo = gear == 1 && ssDown > 0 ? ssDown : idleRPM * 1.1, hi = gear == 1 && ssUp > lo ? ssUp : lo + 400;
			if (Math.Abs(ratio * ww) * RPM >= lo) return (float)Math.Max(0, clutch - h * 8);
			return (float)(1 - Clamp((Rpm - lo) / (hi - lo), 0, 1));
		}

		/// <summary>One 50 Hz step of the car, in integrationSteps sub-steps.</summary>
		public void Step(double dt)
		{
			if (!active) return;
			Geometry();
			int n = Math.Max(1, steps);
			double v0 = v;
			for (int i = 0; i < n; i++) Sub(dt / n);
			forceDt = dir * (float)(body.mass * (v - v0));
			bool fd = FrontDriven, rd = RearDriven;
			for (int i = 0; i < 4; i++)
			{
				NativeWheel wh = wheels[i];
				bool driven = (fd && (i == axles[0].left || i == axles[0].right)) || (rd && (i == axles[1].left || i == axles[1].right));
				wh.w0 = (float)(v / wh.radius);
				wh.w = driven ? (float)ww : wh.w0;
				wh.skid = wh.contact ? (float)Clamp(Math.Abs(wh.w - wh.w0) * wh.radius / 8, 0, 1) : 0f;
			}
		}

		void Sub(double h)
		{
			bool fd = FrontDriven, rd = RearDriven;
			double m = Math.Max(body.mass, 1f), r = DrivenRadius(), ru = wheels[axles[fd && !rd ? 1 : 0].left].radius;
			double vv = v * v / 771.6; // downforce inputs are newtons at 100 km/h
			double shift = m * a * cmHeight / wheelBase;
			double nf = Math.Max(0, m * G * frontShare - shift + downF * vv), nr = Math.Max(0, m * G * (1 - frontShare) + shift + downR * vv);
			double fs = (fd ? Grip(axles[0], nf) : 0) + (rd ? Grip(axles[1], nr) : 0);
			double fk = fs * (0.9 - 0.2 * Clamp(Math.Abs(ww * r - v) / 10, 0, 1)); // a spinning tyre holds less, the more it spins
			double iw = 0.5 + (fd ? Inertia(axles[0]) : 0) + (rd ? Inertia(axles[1]) : 0);
			double iu = (fd ? 0 : Inertia(axles[0])) + (rd ? 0 : Inertia(axles[1]));
			double ie = 0.18 * (inertiaRatio > 0 ? inertiaRatio : 1);
			double mc = m + iu / (ru * ru);

			if (shiftLeft > 0) shiftLeft -= h;
			else if (engaging)
			{
				shiftLeft -= h; // the clutch takes the new gear: shifting until it holds (at most a second)
				engaging = !clutchLock && gear != 0 && shiftLeft > -1;
			}
			double ratio = shiftLeft > 0 || gear == 0 || gear + 1 >= ratios.Length || gear < -1 ? 0 : ratios[gear + 1] * finalDrive;
			if (gearShifting == 1 && shiftLeft <= 0 && gear >= 1 && Rpm > upRPM && upRPM > 0 && gear < numGears) GearUp();
			if (autoClutch) clutch = AutoClutch(h, ratio);
			double cap = ratio == 0 ? 0 : (1 - Clamp(mapIn.Length > 0 ? Lerp(mapIn, mapOut, clutch) : clutch, 0, 1)) * clutchMaxTorque;
			double eta = Clamp((1 - transLoss) * (1 - diffLoss), 0.5, 1);
			double tcLimit = tc && !tyreLock && ratio != 0 ? 0.7 * fk * r / Math.Abs(ratio * eta) : double.MaxValue;
			double te = EngineTorque(h, tcLimit);
			if (autoClutch) cap = Math.Min(cap, tcLimit);

			double bt = Clamp(brake, 0, 1) * brakeTorque, hb = Clamp(handBrake, 0, 1) * brakeTorque;
			double bDriven = (fd ? bt * brakeFront : 0) + (rd ? bt * (1 - brakeFront) + hb : 0);
			double bFree = bt + hb - bDriven;
			double tb = Math.Sign(ww) * bDriven;
			double fres = Math.Sign(v) * (0.5 * AIR * cx * sx * v * v + 0.013 * m * G + bFree / ru);

			bool cl = clutchLock && cap > 0, tl = tyreLock && fs > 0;
			double sc = Math.Sign(we - ratio * ww), st = Math.Sign(ww * r - v);
			double ae = 0, aw = 0, av = 0, tcl = 0, f = 0;
			for (int it = 0; it < 3; it++)
			{
				if (cl && tl)
				{
					av = (te * ratio * eta / r - tb / r - fres) / (mc + (iw + ie * ratio * ratio) / (r * r));
					aw = av / r; ae = aw * ratio; tcl = te - ie * ae; f = mc * av + fres;
				}
				else if (cl)
				{
					f = fk * st;
					aw = (te * ratio * eta - tb - f * r) / (iw + ie * ratio * ratio); ae = aw * ratio; tcl = te - ie * ae; av = (f - fres) / mc;
				}
				else if (tl)
				{
					tcl = cap * sc; ae = (te - tcl) / ie;
					av = (tcl * ratio * eta / r - tb / r - fres) / (mc + iw / (r * r)); aw = av / r; f = mc * av + fres;
				}
				else
				{
					tcl = cap * sc; f = fk * st;
					ae = (te - tcl) / ie; aw = (tcl * ratio * eta - tb - f * r) / iw; av = (f - fres) / mc;
				}
				if (cl && Math.Abs(tcl) > cap) { cl = false; sc = Math.Sign(tcl); continue; }
				if (tl && Math.Abs(f) > fs) { tl = false; st = Math.Sign(f); continue; }
				break;
			}

			double dc = we - ratio * ww, dtyre = ww * r - v, vOld = v;
			we += ae * h; ww += aw * h; v += av * h;
			if (vOld * v < 0 && Math.Abs(te * ratio) < Math.Abs(fres * r)) v = 0;
			if (tl) ww = v / r;
			if (cl) we = ratio * ww;
			if (!cl && cap > 0 && (dc * (we - ratio * ww) < 0 || we == ratio * ww))
			{
				double iside = iw + (tl ? mc * r * r : 0);
				ww = (ie * ratio * we + iside * ww) / (ie * ratio * ratio + iside);
				we = ratio * ww;
				if (tl) v = ww * r;
				cl = true;
			}
			if (!tl && fs > 0 && (dtyre * (ww * r - v) < 0 || ww * r == v))
			{
				double iside = iw + (cl ? ie * ratio * ratio : 0);
				v = (iside / r * ww + mc * v) / (iside / (r * r) + mc);
				ww = v / r;
				if (cl) we = ratio * ww;
				tl = true;
			}
			if (we < 0 && !cl) we = 0;
			clutchLock = cl;
			tyreLock = tl;
			a = (v - vOld) / h;
			if (posIntegration) s += v * h;
			if (Rpm < idleRPM * 0.35) stalled = true;
			else if (stalled && ignition && Rpm > idleRPM * 0.6) stalled = false;
		}
	}
}
