using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EVTELIX;
using NUnit.Framework;
using PelvaLix;
using Tests.Core;
using Tests.UI;
using UnityEngine;

namespace Tests.Race
{
    // Each test: the core fixture's fresh engine and folders, the race assets the bundles would hold registered where the
    // game loads them (the car, the tracks, the race UI), the player's scene table, offline mode as the game turns it on.
    public abstract class RaceFixture : CoreFixture
    {
        protected const string CarName = "alfa_gt_v6";

        [SetUp]
        public void RaceAssets()
        {
            // Console logging is off during races. ClearAssets prints the engine's exceptions when
            // a test fails.
            Engine.LogToConsole = false;
            CarShaders();
            var car = Car(CarName);
            // The car is registered under both paths the game loads it from.
            Resources.Assets[CarName + "-race/" + CarName] = car;
            Resources.Assets["Generated/CarDragRace/" + CarName] = car.gameObject;
            foreach (string track in new[] { "RaceTown", "RaceDragstrip" })
                Resources.Assets[track + "/" + track] = Track(track);
            foreach (var prefab in new[] { HudPrefab(), FinishPoint(), Prefabs.Screen("Screen-RaceResults"), Prefabs.Screen("Screen-RaceResults-EngineBlown"), Prefabs.Screen("Screen-RaceDriverStats"), Prefabs.Screen("Popup-BackInRace") })
                Resources.Assets["UIAssetBundleRace/" + prefab.name] = prefab;
            Player.Install(true);
            Offline();
            // First throws InvalidOperationException when the player owns no car with this asset
            // name.
            Settings.Profile.PlayerCars.CurrentCar = Settings.Profile.PlayerCars.First(c => c.AssetName == CarName);
            // The offline opponent is built from the player's own stock car, so both race the same
            // car unless a test changes it.
            Get<GameEventManager>().offlineOpponentCar = Get<OfflineModeManager>().CreatePlayerCar(Settings.Profile.PlayerCars.CurrentCar.StockCar);
        }

        [TearDown]
        public void ClearAssets()
        {
            // These statics outlive the test. Clearing them lets the next race use its own event
            // and the car's details.
            RaceTuning.testDistance = null;
            RaceTuning.testOpponentGame = null;
            RaceTuning.testCarDetails = null;
            if (TestContext.CurrentContext.Result.Outcome.Status == NUnit.Framework.Interfaces.TestStatus.Failed)
                foreach (var e in Engine.Exceptions) TestContext.Out.WriteLine(e);
            Resources.Assets.Clear();
            Engine.LogToConsole = true;
            DiffuseCubemapGenerator.setCubemapSize(0);
            SpecularCubemapGenerator.setCubemapSize(0);
            // timeScale is global and outlives the scene.
            Time.timeScale = 1f;
        }

        // ---- running a race ----

        protected static T Race<T>() where T : global::Race { return UnityEngine.Object.FindObjectOfType(typeof(T)) as T; }
        /// <summary>
        /// Looked up on every access. It is null until the race scene is loaded, so Controller, Hud
        /// and PlayerCar throw before then.
        /// </summary>
        protected static RaceEnvironment Env => UnityEngine.Object.FindObjectOfType(typeof(RaceEnvironment)) as RaceEnvironment;
        protected static PlayerController Controller => Env.playerController;
        protected static DragRaceHud Hud => Env.hud;
        protected static CarDragRace PlayerCar => Env.playerCar;
        protected static FullPlayerStatistics Stats => global::Race.PlayerStatistics;

        // The event the map would start: a training race over the distance (a reaction race, in the opponent's car, when asked).
        protected static GameEvent Event(EVTELIX.Network.Thrift.Model.Distance distance = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4, bool reaction = false, bool opponentCar = false)
        {
            var ev = new GameEvent(new EVTELIX.Network.Thrift.Model.Event { Id = -100, Type = EVTELIX.Network.Thrift.Model.EventType.TRAINING, State = EVTELIX.Network.Thrift.Model.EventState.ASSIGNED, Distance = distance, IsReactionEnabled = reaction, UseOpponentCar = opponentCar, RaceCount = 2 });
            return Get<GameEventManager>().CurrentEvent = ev;
        }

        // Loads the race scene and runs it until the cars stand at the start and the player may press the accelerator.
        protected static void LoadRace(string scene)
        {
            Application.LoadLevel(scene);
            // Env is checked first because Controller dereferences it.
            Run(() => Env != null && Env.playerCar != null && Controller.FirstAccelCallback != null, "race ready in " + scene);
        }

        protected static HudElement3D Button(string field) { return Kit.Field<HudElement3D>(Hud, field); }

        // The finger on a HUD button: down now, held while hold is true.
        protected static void Touch(string button, bool hold = false)
        {
            // fakeTouch is a single press. fakeHold keeps the button down. A touch without hold
            // leaves an earlier hold in place.
            Button(button).fakeTouch = true;
            if (hold) Button(button).fakeHold = true;
        }
        protected static void Release(string button) { Button(button).fakeHold = false; }

        protected static int PhysicsTick => Race<global::Race>().RacePhysics.tick;

        // Revs before the start as a player watching the tacho: held above, lifted below the optimal launch rpm (times coef).
        protected static void RevAndLaunch(float coef = 0.85f)
        {
            Touch("_accel", true);
            Run(() =>
            {
                // Bang-bang on the tacho. With OptimalLaunchRpm 4000 and coef 0.85, the
                // accelerator is lifted above 3400 rpm and pressed again below it.
                float rpm = PlayerCar.pelvaLix.rpm, target = Controller.OptimalLaunchRpm * coef;
                // "!= true" also catches the null that DriveToFinish leaves in fakeHold.
                if (rpm > target) Release("_accel"); else if (Button("_accel").fakeHold != true) Touch("_accel", true);
                return PlayerCar.CarStarted();
            }, "launch");
        }

        // A whole race as the player drives it: rev, launch, shift at the optimal points, to the finish.
        protected static void Drive(float shiftCoef = 1f, Func<bool> nitroNow = null)
        {
            RevAndLaunch();
            DriveToFinish(shiftCoef, nitroNow);
        }

        protected static bool Shown(string screen) { return Screen(screen) != null && Screen(screen).gameObject.activeInHierarchy && Screen(screen).visible; }

        // Shifts up each gear when the rpm reaches the optimal shift point times coef (per gear when given), to the finish.
        protected static void DriveToFinish(float shiftCoef = 1f, Func<bool> nitroNow = null, float[] gearCoefs = null)
        {
            // points[g] is read as the shift point while the car is in gear g.
            float[] points = Kit.Field<float[]>(Controller, "launchAndShiftPoints");
            // The gear last shifted from, so each gear gets one press even while the rpm stays
            // above its point before the shift lands.
            int pressed = 0;
            Run(() =>
            {
                var car = PlayerCar.pelvaLix;
                // Gear g uses gearCoefs[g - 1] and falls back to shiftCoef past the array. Top
                // gear is never shifted.
                if (!Controller.IsEnded() && pressed != car.gear && !car.isShifting && car.gear < car.numGears && car.gear < points.Length && car.rpm >= points[car.gear] * (gearCoefs != null && car.gear <= gearCoefs.Length ? gearCoefs[car.gear - 1] : shiftCoef))
                {
                    pressed = car.gear;
                    Touch("_gearUp");
                }
                // Polled every frame, and touched for as long as it returns true.
                if (nitroNow != null && nitroNow()) Touch("_nitro");
                return Controller.IsEnded();
            }, "finish");
            // Every button is released and its hold cleared, so the next race starts with no
            // finger down.
            foreach (var b in Hud.GetComponentsInChildren<HudElement3D>()) { b.fakeTouch = false; b.fakeHold = null; }
        }

        // ---- the assets ----

        static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var child = Prefabs.Child(parent, name);
            foreach (Type t in components) child.AddComponent(t);
            return child;
        }

        // The decal shaders (coreResources) and the car paints (CarsSharedAssetBundle) where the game loads them.
        public static void CarShaders()
        {
            foreach (var s in new[] { "Decal/ProjectDecalToTexture", "Decal/ProjectDecalToTexturePrev", "Decal/ProjectDecalToTextureNext", "Decal/FinalizePrev", "Decal/FinalizeNext", "Decal/StaticPaintMap" })
                foreach (var n in new[] { s, s + "_Shape" }) Resources.Assets["coreResources/" + n] = Shader.Find("ShaderLibrary/" + n);
            foreach (var f in new[] { "carbon_gloss", "gloss", "matte", "metallic", "normal", "pearl" }) Resources.Assets["CarsSharedAssetBundle/Carpaint_" + f] = Paint("Carpaint_" + f);
        }

        public static UnityEngine.Material Paint(string name)
        {
            var m = new UnityEngine.Material(Shader.Find("Mobile/CarPaintExtended")) { name = name };
            m.SetColor("_SpecularColor", Color.white); m.SetFloat("_SpecularPower", 8);
            m.SetFloat("_ReflectionFactor", 0.5f); m.SetFloat("_ReflectionAmplifier", 2); m.SetFloat("_FresnelFactor", 0.25f);
            m.SetTexture("_DiffuseCubeMap", null); m.SetTexture("_SpecularCubeMap", null); m.SetFloat("_FresnelFactorAdd", 0); m.SetFloat("_FresnelFactorMul", 0);
            return m;
        }

        static MeshRenderer Mesh(GameObject parent, string name)
        {
            var r = Child(parent, name).AddComponent<MeshRenderer>();
            r.sharedMaterial = new UnityEngine.Material((Shader)null);
            return r;
        }

        static Animation Clip(GameObject go, string name, float length)
        {
            var a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
            a.clip = new AnimationClip { name = name, length = length };
            var state = a[name];
            return a;
        }

        // The race car prefab: body, wheel locators (PELVALIXCar.wheels in WheelIndex order), front point, sound, paint.
        public static CarDragRace Car(string name, float torqueScale = 1f)
        {
            var go = Engine.NewPrefab(name);
            go.AddComponent<Rigidbody>();
            var physics = go.AddComponent<PELVALIXCar>();
            // Slots 0 to 3 are wheel_fl, wheel_fr, wheel_rl, wheel_rr. Slots 4 to 7 are their
            // sensors in the same order.
            var wheels = new Transform[8];
            string[] names = { "wheel_fl", "wheel_fr", "wheel_rl", "wheel_rr" };
            for (int i = 0; i < 4; i++)
            {
                var w = Child(go, names[i]);
                wheels[i + 4] = Child(w, "ws_" + names[i]).transform; // the wheel sensor at its wheel, where the server's car details put it
                // Even indices are on the left and the first two are at the front. For example, i
                // = 3 (wheel_rr) is at (0.75, 0.32, -1.3).
                w.transform.localPosition = new Vector3(i % 2 == 0 ? -0.75f : 0.75f, 0.32f, i < 2 ? 1.3f : -1.3f);
                wheels[i] = w.transform;
            }
            physics.wheels = wheels;
            Kit.Set(physics, "m_desc", Desc(torqueScale));
            var sound = go.AddComponent<CarSound>();
            // RangeRPM is a private nested type, so its empty list is built through reflection.
            Kit.Set(sound, "_ranges", Activator.CreateInstance(typeof(List<>).MakeGenericType(typeof(CarSound).GetNestedType("RangeRPM", BindingFlags.NonPublic))));
            var body = Child(go, "carbody");
            var main = Mesh(body, "main");
            Mesh(body, "glass").sharedMaterial = new UnityEngine.Material(Shader.Find("Mobile/Glass")) { name = "Window", color = new Color(0.2f, 0.2f, 0.2f, 0.5f) };
            main.sharedMaterial = Paint(name + "_main");
            main.sharedMaterial.SetTexture("_AoMap", new Texture2D(2, 2) { name = "AO_" + name });
            go.AddComponent<CarCustomizationApplier>().Init();
            var front = Child(go, "front_point");
            front.transform.localPosition = new Vector3(0f, 0.5f, 2.2f);
            var car = go.AddComponent<CarDragRace>();
            // Found by name, so it must match the "carbody" child created above.
            Kit.Set(car, "_geometry", go.transform.Find("carbody").gameObject);
            Kit.Set(car, "_locatorWheelFL", wheels[0]);
            Kit.Set(car, "_locatorWheelFR", wheels[1]);
            Kit.Set(car, "_locatorWheelRL", wheels[2]);
            Kit.Set(car, "_locatorWheelRR", wheels[3]);
            Kit.Set(car, "_locatorFrontPoint", front.transform);
            return car;
        }

        // A rear-driven 1400 kg coupé with a 320 N·m peak at 4500 rpm, five gears.
        public static CarDesc Desc(float torqueScale = 1f)
        {
            var d = new CarDesc();
            d.weight.mass = 1400f;
            d.weight.frontPercent = 55;
            d.weight.upPercent = 35;
            d.weight.rightPercent = 50;
            d.weight.bounds = new Bounds(new Vector3(0f, 0.7f, 0f), new Vector3(1.8f, 1.4f, 4.4f));
            d.transmission.gearType = GearType.GEAR_RWD;
            d.transmission.gearShiftType = GearShiftType.Push;
            d.transmission.clutchMaxTorque = 700f;
            d.transmission.transmissionLossCoef = 0.1f;
            d.transmission.clutchMapCurveSamples = new CarDesc.ClutchMapCurveSample[0];
            d.gearBox.finalDrive = 3.9f;
            d.gearBox.gearR = 3f;
            d.gearBox.gears = new[] { 3.5f, 2.1f, 1.5f, 1.15f, 0.92f };
            d.gearBox.gearUpRPM = 6500f;
            d.gearBox.gearDownRPM = 2500f;
            d.gearBox.gearShiftingDelay = 0.25f;
            d.gearBox.standingStartRPMUp = 4000f;
            d.gearBox.standingStartRPMDown = 3000f;
            d.engine.maxTorque = 320f * torqueScale;
            d.engine.maxTorqueRPM = 4500f;
            d.engine.brakeTorqueRatio = 0.1f;
            d.engine.inertiaRatio = 1f;
            d.engine.revLimiter = 7000f;
            d.engine.idleRPM = 900f;
            d.engine.cutRPM = 6800f;
            // Paired by index, so both arrays must keep the same length. The 320 peak matches
            // maxTorque.
            float[] rpm = { 1000f, 2500f, 4500f, 6000f, 7000f }, tq = { 200f, 280f, 320f, 300f, 250f };
            d.engine.torqueCurveSamples = rpm.Select((r, i) => new CarDesc.TorqueCurveSample { rpm = r, torque = tq[i] * torqueScale }).ToArray();
            d.brakes.maxTorque = 3000f;
            d.brakes.frontPercent = 60;
            d.frontTyre = d.rearTyre = new CarDesc.Tyre { tyreType = TyreType.AllSeason, width = 225f, profile = 45f, discDiam = 17f, pressure = 2.2f, frictionMultiplier = 1f, mass = 20f };
            d.aero.cx = 0.32f;
            d.aero.sx = 2.1f;
            return d;
        }

        // The track prefab: its camera (with the fade), the two start points facing +x, cut scenes, race camera, close-up trigger.
        static RaceEnvironment Track(string name)
        {
            var go = Engine.NewPrefab(name);
            var env = go.AddComponent<RaceEnvironment>();
            go.AddComponent<LocationRenderSettings>().cubemapSize = 2;
            var camera = Child(go, "MainCamera", typeof(Camera), typeof(ScreenFade));
            env.mainCamera = camera.GetComponent<Camera>();
            camera.tag = "MainCamera";
            env.startPoint = Child(go, "StartPoint").transform;
            env.startPointOpponent = Child(go, "StartPointOpponent").transform;
            // The start points are 4 m apart along z. A yaw of 90° turns both to face +x.
            env.startPoint.position = new Vector3(10f, 0f, -2f);
            env.startPointOpponent.position = new Vector3(10f, 0f, 2f);
            env.startPoint.rotation = env.startPointOpponent.rotation = Quaternion.Euler(0f, 90f, 0f);
            var cut = Child(go, "CutScene");
            // Short clips make the cut scenes end quickly.
            Clip(cut, "start_1", 0.2f);
            env.startCutSceneController = cut.AddComponent<CutSceneController>();
            var flyover = Child(go, "Flyover");
            Clip(flyover, "flyover_1", 0.2f);
            env.flyoverSceneController = flyover.AddComponent<CutSceneCameraFlyover>();
            env.cameraController = Child(go, "RaceCamera").AddComponent<DragRaceCameraController>();
            env.closeupCameraTrigger = Child(go, "CloseUp").AddComponent<CloseUpCameraTrigger>();
            return env;
        }

        static GameObject FinishPoint()
        {
            var go = Engine.NewPrefab("FinishPoint");
            go.AddComponent<FinishCheckerOnTick>();
            go.AddComponent<BoxCollider>().enabled = false;
            return go;
        }

        // The HUD prefab: its panel (with the appear animation), the HUD camera, and the HUD with every element it drives.
        static GameObject HudPrefab()
        {
            var root = Engine.NewPrefab("HUD");
            root.AddComponent<UIPanel>();
            Clip(root, "HUD_appear_Animation", 0.1f);
            Child(root, "HudCamera", typeof(Camera));
            var go = Child(root, "DragRaceHud");
            var hud = go.AddComponent<DragRaceHud>();
            // Every HUD field, public or not, gets an object named after the field, which Button
            // looks up (for example "_accel"). Fields of other types stay null.
            foreach (var f in typeof(DragRaceHud).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                Type t = f.FieldType;
                if (t == typeof(HudElement3D))
                {
                    var e = Child(go, f.Name).AddComponent<HudElement3D>();
                    e.animationElement = Clip(e.gameObject, "action", 1f);
                    Mesh(e.gameObject, "mesh");
                    f.SetValue(hud, e);
                }
                else if (t == typeof(Animation))
                {
                    var a = Child(go, f.Name, typeof(Animation)).GetComponent<Animation>();
                    foreach (string clip in new[] { "Good_shift", "Perfect_shift", "Over_rev", "Disqualified", "EngineStalled", "EngineBlown", "Good_launch", "Perfect_launch", "Nitro_vignette", "Crash_vignette" })
                        a[clip].clip.length = 1f;
                    f.SetValue(hud, a);
                }
                else if (t == typeof(MeshRenderer)) f.SetValue(hud, Mesh(go, f.Name));
                else if (t == typeof(MeshRenderer[])) f.SetValue(hud, Enumerable.Range(0, 7).Select(i => Mesh(go, f.Name + i)).ToArray());
                else if (t == typeof(UILabel) || t == typeof(UISprite)) f.SetValue(hud, Child(go, f.Name, t).GetComponent(t));
                else if (t == typeof(Texture[])) f.SetValue(hud, Enumerable.Range(0, 10).Select(i => (Texture)new Texture2D(2, 2) { name = "digit" + i }).ToArray());
            }
            var markup = Mesh(go, "OptimalShift");
            markup.sharedMaterial.SetTexture("_MaskTex", new Texture2D(64, 2));
            hud.optimalShiftMarkup = markup.gameObject.AddComponent<OptimalShiftScript>();
            var digits = Child(Kit.Field<HudElement3D>(hud, "_tachometer").gameObject, "Tacho_digits");
            for (int i = 7; i <= 12; i++) Child(digits, "Digits" + i).SetActive(false);
            Clip(Child(go, "Semaphore"), "countdown", 3f);
            Clip(Child(go, "SemaphoreUnderground"), "countdown", 3f);
            return root;
        }
    }
}
