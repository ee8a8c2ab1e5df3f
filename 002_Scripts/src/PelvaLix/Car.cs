using System;
using PelvaLix.Internal;
using UnityEngine;

namespace PelvaLix
{
    /// <summary>
    /// A car of the physics library on a GameObject: its description (CarDesc) pushed to the native car (CarNativeProxy),
    /// and, after each Simulator step, the native body's position and velocity written to the Rigidbody.
    /// </summary>
    public class Car : MonoBehaviour
    {
        [SerializeField]
        private CarDesc m_desc;
        /// <summary>
        /// Scales every tyre's frictionMultiplier when SetCarDesc pushes the tyres.
        /// </summary>
        private float m_wheelsFrictionMultiplier = 1f;
        [NonSerialized]
        private CarNativeProxy m_proxy;
        [NonSerialized]
        private Rigidbody m_body;
        [NonSerialized]
        private IRayTracer m_rayTracer;
        [NonSerialized]
        private Vector3_d m_frontWheelTracePoint;

        internal CarNativeProxy proxy
        {
            get
            {
                // On first use this creates the native car with wheels 0,1 at the front and 2,3 at
                // the rear, and registers it with the Simulator. A description whose gears array
                // is null is not pushed.
                if (m_proxy == null)
                {
                    m_proxy = CarNativeProxy.Create();
                    m_proxy.SetFront(0, 1);
                    m_proxy.SetRear(2, 3);
                    Simulator.instance.Add(this, m_proxy.GetNativePtr());
                    if (m_desc.gearBox.gears != null)
                        SetCarDesc(m_desc, true);
                }
                return m_proxy;
            }
        }

        private Rigidbody body
        {
            get
            {
                // Reuses an existing Rigidbody and adds one only when none is present.
                if (m_body == null)
                    m_body = GetComponent<Rigidbody>();
                if (m_body == null)
                    m_body = gameObject.AddComponent<Rigidbody>();
                return m_body;
            }
        }

        protected virtual void Awake()
        {
            // The native car and the body come to be on first use; make them now.
            m_proxy = proxy;
            m_body = body;
        }

        protected virtual void OnDestroy()
        {
            if (m_proxy == null)
                return;
            // Unregister before freeing, so the simulator never steps a freed native car.
            Simulator.instance.Remove(this, m_proxy.GetNativePtr());
            CarNativeProxy.Destroy(m_proxy);
            m_proxy = null;
        }

        public float rpm
        {
            get { return proxy.currentRPM; }
            set { proxy.currentRPM = value; }
        }

        public int gear
        {
            get { return proxy.gear; }
            set { proxy.gear = value; }
        }

        public int numGears
        {
            get { return proxy.numGears; }
        }

        public double accelerate
        {
            get { return proxy.accel; }
            set { proxy.accel = value; }
        }

        public bool autoClutch
        {
            get { return proxy.autoClutch; }
            set { proxy.autoClutch = value; }
        }

        public float clutch
        {
            get { return proxy.clutch; }
            set { proxy.clutch = value; }
        }

        public float brake
        {
            get { return proxy.brake; }
            set { proxy.brake = value; }
        }

        public bool ignition
        {
            get { return proxy.ignition; }
            set { proxy.ignition = value; }
        }

        public bool useTC
        {
            get { return proxy.useTC; }
            set { proxy.useTC = value; }
        }

        public bool isShifting
        {
            get { return proxy.isShifting; }
        }

        public bool isEngineWorks
        {
            get { return proxy.isEngineWorks; }
        }

        public float engineRevLimiter
        {
            get { return proxy.engineRevLimiter; }
        }

        public float engineIdleRPM
        {
            get { return proxy.engineIdleRPM; }
        }

        public float standingStartRPMDown
        {
            get { return proxy.standingStartRPMDown; }
            set { proxy.standingStartRPMDown = value; }
        }

        public float standingStartRPMUp
        {
            get { return proxy.standingStartRPMUp; }
            set { proxy.standingStartRPMUp = value; }
        }

        public float speedKMH
        {
            // m/s to km/h: 10 m/s gives 36 km/h.
            get { return body.velocity.magnitude * 3.6f; }
        }

        public float speedMPH
        {
            // m/s to mph: 10 m/s gives about 22.4 mph.
            get { return body.velocity.magnitude * 2.2369363f; }
        }

        public float load
        {
            get { return proxy.load; }
        }

        public bool engineTurboCharged
        {
            get { return m_desc.engine.turboCharged; }
        }

        public GearType gearType
        {
            get { return proxy.gearType; }
        }

        /// <summary>Where the front wheel's ground trace starts (physics space); it rises when the front lifts.</summary>
        public Vector3_d frontWheelTracePoint
        {
            get { return m_frontWheelTracePoint; }
        }

        public void GetEngineTurboParams(out float maxPressure, out float pressure, out float blowOff)
        {
            proxy.GetEngineTurboParams(out maxPressure, out pressure, out blowOff);
        }

        public IWheel GetWheel(WheelIndex index)
        {
            // The index is masked to 0..3, so 5 reads wheel 1.
            return proxy.GetWheel((int)index & 3);
        }

        public void GetCarDesc(out CarDesc desc)
        {
            desc = m_desc;
        }

        /// <summary>Keeps the description and pushes it to the native car; reset puts the gearbox back in first.</summary>
        public void SetCarDesc(CarDesc desc, bool reset)
        {
            m_desc = desc;
            CarNativeProxy p = proxy;
            // Null arrays become empty, so counts are 0 and the finalize calls still run.
            float[] gears = desc.gearBox.gears ?? new float[0];
            p.numGears = gears.Length;
            for (int i = 0; i < gears.Length; i++)
                p.SetGearRatio(i + 1, gears[i]);
            p.SetGearRatio(-1, desc.gearBox.gearR);
            p.finaldrive = desc.gearBox.finalDrive;
            p.gearBoxUpLimitRPM = desc.gearBox.gearUpRPM;
            p.gearBoxDownLimitRPM = desc.gearBox.gearDownRPM;
            p.gearShiftingDelay = desc.gearBox.gearShiftingDelay;
            p.standingStartRPMUp = desc.gearBox.standingStartRPMUp;
            p.standingStartRPMDown = desc.gearBox.standingStartRPMDown;

            p.gearType = desc.transmission.gearType;
            p.gearShifting = desc.transmission.gearShiftType;
            p.viscoDiffCoef = desc.transmission.diffLockCoef;
            p.diffLossCoef = desc.transmission.diffLossCoef;
            p.transmissionLossCoef = desc.transmission.transmissionLossCoef;
            p.clutchMaxTorque = desc.transmission.clutchMaxTorque;
            CarDesc.ClutchMapCurveSample[] map = desc.transmission.clutchMapCurveSamples ?? new CarDesc.ClutchMapCurveSample[0];
            p.SetClutchMapCurveNumSamples(map.Length);
            for (int i = 0; i < map.Length; i++)
                p.SetClutchMapCurveSample(i, map[i].clutchPedal, map[i].clutchPedalRemap);
            // Finalize only after every sample is set. The torque curve below follows the same
            // order.
            p.SetClutchMapCurveFinalize();

            p.SetEngineMaxTorque(desc.engine.maxTorque, desc.engine.maxTorqueRPM);
            CarDesc.TorqueCurveSample[] curve = desc.engine.torqueCurveSamples ?? new CarDesc.TorqueCurveSample[0];
            p.SetEngineTorqueCurveNumSamples(curve.Length);
            for (int i = 0; i < curve.Length; i++)
                p.SetEngineTorqueCurveSample(i, curve[i].rpm, curve[i].torque);
            p.SetEngineTorqueCurveFinalize();
            p.engineBrakeTorqueRatio = desc.engine.brakeTorqueRatio;
            p.engineInertiaRatio = desc.engine.inertiaRatio;
            p.engineRevLimiter = desc.engine.revLimiter;
            p.engineIdleRPM = desc.engine.idleRPM;
            p.engineCutRPM = desc.engine.cutRPM;
            p.SetEngineTurboParams(desc.engine.turboCharged ? desc.engine.turboPressure : 0f);
            p.useTC = desc.engine.useTC;

            p.brakeTorque = desc.brakes.maxTorque;
            // Percent to fraction: 60 gives 0.6.
            p.brakeFrontBalance = desc.brakes.frontPercent / 100f;
            p.useABS = desc.brakes.useABS;

            p.SetFrontTyreType(desc.frontTyre.tyreType, desc.frontTyre.width, desc.frontTyre.profile);
            p.SetRearTyreType(desc.rearTyre.tyreType, desc.rearTyre.width, desc.rearTyre.profile);
            // Wheels 0,1 take the front tyre and 2,3 the rear, matching SetFront/SetRear.
            for (int i = 0; i < 4; i++)
            {
                CarDesc.Tyre t = i < 2 ? desc.frontTyre : desc.rearTyre;
                // Disc diameter in inches to metres, halved, plus sidewall (width mm × profile %).
                // For 17", 225 and 45: 0.2159 + 0.1013 ≈ 0.317 m.
                float radius = t.discDiam * 0.5f * 0.0254f + t.width * 0.001f * (t.profile * 0.01f);
                ((WheelNativeProxy)p.GetWheel(i)).SetTyre(radius, t.pressure, t.frictionMultiplier * m_wheelsFrictionMultiplier, t.mass);
            }

            p.frontSuspensionType = desc.frontSuspension.suspType;
            p.rearSuspensionType = desc.rearSuspension.suspType;
            p.frontStabSpringCoef = desc.frontSuspension.stabilizer;
            p.rearStabSpringCoef = desc.rearSuspension.stabilizer;
            p.ackerman = desc.frontSuspension.ackerman;

            p.aeroCx = desc.aero.cx;
            p.aeroSx = desc.aero.sx;
            p.aeroFrontDownforce = desc.aero.frontDownforce;
            p.aeroRearDownforce = desc.aero.rearDownforce;

            if (reset)
                p.ResetTransmission();
        }

        public void SetEngineTorqueCurveSample(int i, float rpm, float torque)
        {
            proxy.SetEngineTorqueCurveSample(i, rpm, torque);
        }

        public void SetEngineTorqueCurveFinalize()
        {
            proxy.SetEngineTorqueCurveFinalize();
        }

        /// <summary>Gives the native body the car's mass, centre of mass and inertia, at the transform's pose, at rest.</summary>
        public void ApplyCarDesc()
        {
            CarDesc.Weight w = m_desc.weight;
            Bounds b = w.bounds;
            RigidBodyDesc rb = new RigidBodyDesc();
            rb.mass = w.mass;
            rb.position = transform.position;
            rb.rotation = transform.rotation;
            rb.boundsMin = b.min;
            rb.boundsMax = b.max;
            rb.centerOfMass = proxy.CalcCenterMassLocalSpace(w.rightPercent, w.calcRightCenterMassFromWheels,
                w.frontPercent, w.calcFrontCenterMassFromWheels, w.upPercent, b);
            rb.inertia = proxy.CalcInertia(w.mass, b.size.x, b.size.y, b.size.z);
            proxy.SetRigidBody(ref rb);
            // The Rigidbody also starts at rest.
            body.velocity = Vector3.zero;
        }

        public void GearUp()
        {
            proxy.GearUp();
        }

        public void SetRayTracer(IRayTracer rayTracer)
        {
            m_rayTracer = rayTracer;
        }

        /// <summary>Before a step: each wheel's ground contact, traced down through the wheel from above.</summary>
        internal void PreStep()
        {
            RigidBodyDesc rb = new RigidBodyDesc();
            proxy.GetRigidBody(ref rb);
            Vector3 size = rb.boundsMax - rb.boundsMin;
            // Degenerate bounds (0.5 m or less) fall back to length 4.2 and half-width 0.8.
            // Otherwise half-width is 40% of width, so 2 m wide gives 0.8.
            float length = size.z > 0.5f ? size.z : 4.2f, halfWidth = size.x > 0.5f ? size.x * 0.4f : 0.8f;
            for (int i = 0; i < 4; i++)
            {
                // Even wheels are on -x and odd on +x. Fronts sit at 83% of length from
                // boundsMin.z and rears at 17%. With min -2.1 and length 4.2: z 1.386 and -1.386.
                Vector3 local = new Vector3((i & 1) == 0 ? -halfWidth : halfWidth, 1f, rb.boundsMin.z + length * (i < 2 ? 0.83f : 0.17f));
                Vector3 top = rb.position + rb.rotation * local;
                Vector3_d p1 = new Vector3_d { x = top.x, y = top.y, z = top.z };
                // Each trace is 2 m straight down in world y from 1 m above the body, in local
                // terms.
                Vector3_d p2 = new Vector3_d { x = top.x, y = top.y - 2.0, z = top.z };
                RayTraceInfo rti;
                // With no ray tracer, every wheel counts as touching ground.
                bool contact = m_rayTracer == null || m_rayTracer.RayTrace(p1, p2, out rti);
                ((WheelNativeProxy)proxy.GetWheel(i)).SetContact(contact);
                // Only wheel 0's trace start is kept.
                if (i == 0)
                    m_frontWheelTracePoint = p1;
            }
        }

        /// <summary>After a step: the native body's position (when it integrates it) and velocity go to the Rigidbody.</summary>
        internal void PostStep()
        {
            RigidBodyDesc rb = new RigidBodyDesc();
            proxy.GetRigidBody(ref rb);
            // Position is copied only when the native side integrates it; velocity is always
            // copied.
            if (proxy.positionIntegration)
                body.position = rb.position;
            body.velocity = rb.velocity;
        }
    }
}
