using System.Linq;
using EVTELIX.Network.Thrift.Model;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The garage, shop and customization scenes: their environment (podium, fading camera, orbit camera), the car prefabs of
	// the car bundles, and the widgets those screens share (car parameter bars, car header, the not-enough popup).
	public abstract class ScreensAFixture : ScreenFixture
	{
		protected ScreensAFixture(bool online) : base(online) { }

		// The scene's environment of type T with its podium, main camera (ScreenFade, orbit mover), its render settings, and the
		// bundles as Initializer prepares them (the decal library too), the cars' bundles downloaded.
		protected T Scene<T>(string name) where T : AbstractGarageEnvironment
		{
			// Each decal shader is registered twice, plain and with "_Shape". Both are found under
			// ShaderLibrary/ and keyed as coreResources/, so these 6 names give 12 entries.
			foreach (var s in new[] { "Decal/ProjectDecalToTexture", "Decal/ProjectDecalToTexturePrev", "Decal/ProjectDecalToTextureNext", "Decal/FinalizePrev", "Decal/FinalizeNext", "Decal/StaticPaintMap" })
				foreach (var n in new[] { s, s + "_Shape" }) Resources.Assets["coreResources/" + n] = Shader.Find("ShaderLibrary/" + n);
			// Each of the six car paints gets its own material on the same shader, keyed under the
			// shared car bundle's Carpaint_ names.
			foreach (var f in new[] { "carbon_gloss", "gloss", "matte", "metallic", "normal", "pearl" }) Resources.Assets["CarsSharedAssetBundle/Carpaint_" + f] = new Material(Shader.Find("Mobile/CarPaintExtended"));
			bool preloaded = false;
			// The asset preload starts only after the resource bundles are prepared and the decal
			// library is initialized. Its callback is the only thing that sets the flag that Run
			// waits on.
			Get<BundleManager>().PrepareResourceBundles(() => { Get<DecalLibrary>().Init(); Get<CarAssetManager>().PreloadAssets(() => preloaded = true); });
			Run(() => preloaded, "car assets");
			// All cars' bundles are registered before the scene is built. Cars with no asset name
			// and cars already registered are skipped.
			foreach (var car in Settings.Cars) CarBundles(car.AssetName);
			T env = null;
			Engine.BuildScene(() =>
			{
				var r = new GameObject("RenderSettings").AddComponent<LocationRenderSettings>();
				r.LightSource1 = new GameObject("Sun").AddComponent<Light>();
				var go = new GameObject(name, typeof(AudioSource));
				env = go.AddComponent<T>();
				env.podiumTransform = Kit.Child(go, "Podium").transform;
				env.pointOfInterest = Kit.Child(go, "POI").transform;
				var cam = Kit.Child(go, "Main Camera");
				env.mainCamera = cam.AddComponent<Camera>();
				env.screenFade = cam.AddComponent<ScreenFade>();
				env.cameraMover = cam.AddComponent<GarageCameraMover>();
				// The orbit mover drives the same camera the environment holds as its main camera.
				env.cameraMover._camera = env.mainCamera;
				// Only a garage environment gets the geometry, the blown-engine sign and the view
				// controller. Other environments, such as the shop's, wire their own controllers
				// after this returns.
				if (env is GarageEnvironment g)
				{
					g.garageGeometry = Kit.Child(go, "Geometry");
					g.blownEngineSign = Kit.Child(go, "BlownEngine");
					g.viewCarController = go.AddComponent<ViewCarController>();
					g.viewCarController.podium = env.podiumTransform;
					g.viewCarController.pointOfInterest = env.pointOfInterest;
					g.viewCarController.cameraMover = env.cameraMover;
				}
			});
			return env;
		}

		// A car's bundles: the garage prefab with its wheels, painted parts, windows and upgrade points; the shared and race parts.
		protected void CarBundles(string asset)
		{
			// An existing "<asset>-garage/<asset>" entry marks the car as built, so repeated calls
			// for the same car, one per Scene call, do nothing.
			if (asset == null || Resources.Assets.ContainsKey(asset + "-garage/" + asset)) return;
			var car = Engine.NewPrefab(asset);
			foreach (var part in new[] { "wheel_fl", "wheel_fr", "wheel_rl", "wheel_rr", "ui_engine", "ui_drivetrain", "ui_forced_ind", "ui_grip", "ui_intake", "ui_nitrous", "ui_weight" })
				Kit.Child(car, part);
			// One AO texture per car is shared by all three painted parts and named after the
			// asset.
			var ao = new Texture2D(2, 2) { name = "AO_" + asset };
			foreach (var part in new[] { "body_main", "body_hood", "body_doors" })
			{
				var m = new Material(Shader.Find("Mobile/CarPaintExtended"));
				m.SetTexture("_AoMap", ao);
				Kit.Child(car, part).AddComponent<MeshRenderer>().sharedMaterials = new[] { m };
			}
			// The glass is half-transparent black.
			var window = new Material(Shader.Find("Mobile/Glass")) { name = "Window", color = new Color(0, 0, 0, 0.5f) };
			Kit.Child(car, "glass").AddComponent<MeshRenderer>().sharedMaterials = new[] { window };
			// Init runs only once the wheels, upgrade points, painted parts and glass are already
			// children of the car.
			car.AddComponent<CarCustomizationApplier>().Init();
			// Only the garage bundle holds the prefab, keyed by the asset name with its CarGarage.
			// The shared and race bundles hold nothing.
			Bundle(asset + "-garage", (asset, car.AddComponent<CarGarage>()));
			Bundle(CarAssetManager.SharedBundleName(asset));
			Bundle(asset + "-race");
		}

		// The car parameter bars (ElementUniversalCarParameters) with one bar per attribute.
		protected static ElementUniversalCarParameters Params(GameObject parent, params UpgradeAttribute[] attributes)
		{
			var p = Kit.Widget<ElementUniversalCarParameters>(parent, "CarParameters");
			// The sliders follow the order of the attributes. Their children are named per
			// attribute, for example "Value-POWER", which is what Value reads.
			Kit.Set(p, "sliders", attributes.Select(a => new ScreenCarParametersController.SliderData
			{
				Attribute = a, labelName = Label(p.gameObject, "Name-" + a), labelValue = Label(p.gameObject, "Value-" + a), sliderNormal = Kit.Child(p.gameObject, "Bar-" + a).transform,
				sliderRed = Kit.Child(p.gameObject, "Red-" + a).transform, sliderGreen = Kit.Child(p.gameObject, "Green-" + a).transform,
			}).ToList());
			return p;
		}

		/// <summary>
		/// Reads the value label that Params made for this attribute.
		/// </summary>
		protected static string Value(GameObject screen, UpgradeAttribute a) { return Text(screen, "Value-" + a); }

		// Changes to a screen as a button's UIButtonAnimatedChangeScreen does, and waits until it is shown.
		protected static GameObject Go(GameObject from, string name)
		{
			UIScreenStaticManager.ChangeScreen(from, name);
			return Shown(name);
		}

		// What a digit-sprite label shows.
		protected static string Digits(GameObject root, string name)
		{
			var c = root.GetFirstChildByName(name).GetComponent<ScreenPremiumAmountLabel>().labelContainer;
			// The digits are the names of the active children in their order, with the icon
			// skipped. For example, active children "1", "2", "5" read as "125".
			return string.Concat(c.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name != "Icon").Select(t => t.name));
		}

		// Popup-NotEnoughFundsOrResources (missing funds, consumables, crew; premium alternative; watch an ad) and Popup-NotEnoughPremium.
		protected void NotEnoughPopups()
		{
			var p = Prefab("Popup-NotEnoughFundsOrResources");
			var c = p.AddComponent<ScreenNotEnoughtFundsOrResourcesController>();
			c.missingFunds = Kit.Child(p, "MissingFunds");
			c.labelMissingFunds = Label(c.missingFunds, "Label-Funds");
			c.missingFundsBackground = Kit.Child(c.missingFunds, "Bg").transform;
			c.missingConsumables = Kit.Child(p, "MissingConsumables");
			c.missingCrewMember = Kit.Child(p, "MissingCrew");
			// The crew entries are always in this order: mechanic, then promoter.
			c.members = new[] { "MECHANIC", "PROMOTER" }.Select(m => Kit.Child(c.missingCrewMember, "CrewMember-" + m)).ToArray();
			c.memberActivationPrice = Amount(c.missingCrewMember, "CrewPrice");
			c.premiumAmount = Amount(p, "Premium");
			c.hideIfOnlyCrewMemberObject = Kit.Child(p, "Title");
			Fields(c, "watchAdButton", Kit.Child(p, "Button-WatchAd"));
			CarInfo(p);
			Prefab("Popup-NotEnoughPremium");
		}

		// The BackOrConfirm panel the customization and upgrade screens hold: back, or confirm/cancel with the price.
		protected static void Panel(GameObject screen)
		{
			var p = Kit.Widget<BackOrConfirmPanelController>(screen, "BackOrConfirm");
			p.buttonBack = Button(p.gameObject, "Button-Back", p.gameObject, "OnBackPressed");
			p.confirmPanel = Kit.Child(p.gameObject, "Confirm");
			p.buttonConfirm = Button(p.confirmPanel, "Button-Confirm", p.gameObject, "OnConfirmPressed");
			// The confirm button's disabler has no widgets to fade.
			Fields(p.buttonConfirm.AddComponent<UIButtonAnimatedDisabler>(), "widgets", new UIWidget[0]);
			p.buttonCancel = Button(p.confirmPanel, "Button-Cancel", p.gameObject, "OnCancelPressed");
			p.pricesPanel = Kit.Child(p.gameObject, "Prices");
			foreach (var n in new[] { "priceNormalObject", "pricePremiumObject", "priceBothObject" })
			{
				var e = Kit.Widget<BackOrConfirmPriceElement>(p.pricesPanel, n);
				e.labelPriceNormal = Label(e.gameObject, n + "-Amount");
				e.labelPricePremium = Amount(e.gameObject, n + "-Premium");
				// Each price element is set into the panel's field of the same name.
				Kit.Set(p, n, e);
			}
		}

		// The car header: logo, name and model, transition button.
		protected static ScreenPlayerCurrentCarInfo CarInfo(GameObject parent)
		{
			var info = Kit.Widget<ScreenPlayerCurrentCarInfo>(parent, "CarInfo");
			info.labelCarName = Label(info.gameObject, "Label-CarName");
			info.labelCarModelName = Label(info.gameObject, "Label-Model");
			info.buttonTransition = Kit.Child(info.gameObject, "Button-Transition");
			return info;
		}
	}
}
