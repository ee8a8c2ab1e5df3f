using System.Linq;
using EVTELIX.Network.Thrift.Model;
using NUnit.Framework;
using Tests.UI;
using UnityEngine;

namespace Tests.Screens
{
	// The garage: the main screen (switch car, repair the engine), the car list, the viewing cameras and the podium.
	[TestFixture(false)]
	[TestFixture(true)]
	public class GarageScreenTests : ScreensAFixture
	{
		public GarageScreenTests(bool online) : base(online) { }

		GarageEnvironment env;

		/// <summary>
		/// Builds the garage scene and the main and list screen prefabs. Both car card prefabs are
		/// added before Load, so the list can fill itself when it opens.
		/// </summary>
		void Build()
		{
			env = Scene<GarageEnvironment>("GarageEnvironment");
			var main = Prefab("Screen-GarageMain");
			var c = main.AddComponent<GarageMainScreenController>();
			Params(main, UpgradeAttribute.POWER, UpgradeAttribute.WEIGHT);
			CarInfo(main);
			// Each entry is "child name:handler". The order matters: entries 0 and 1 become
			// buttonCarLeft and buttonCarRight below.
			var buttons = new[] { "Button-Left:SwitchToPreviousCar", "Button-Right:SwitchToNextCar", "Button-Repair:RepairEngine", "Button-Shop:OnShopPressed", "Button-Tuning:OnTunePressed" }
				.Select(b => Button(main, b.Split(':')[0], main, b.Split(':')[1]).GetComponent<UIButtonAnimationColorScaleList>()).ToArray();
			Fields(c, "loadingIndicator", Kit.Child(main, "Loading"), "buttonCarLeft", buttons[0], "buttonCarRight", buttons[1], "buttons", buttons,
				"repairRequiringButtons", new[] { Fields(Kit.Widget<UIButtonAnimatedDisabler>(main, "Button-Race"), "widgets", new UIWidget[0]) }, "buttonCarPreview", Kit.Child(main, "Button-Preview"));
			c.crewMechanicButton = Kit.Child(main, "CrewMember-MECHANIC");
			c.crewRacerButton = Kit.Child(main, "CrewMember-RACER");
			Kit.Child(main, "Button-List").AddComponent<UIButtonChangeScreenInGarageIfCarLoaded>().screenPrefab = "Screen-GarageList";
			var list = Prefab("Screen-GarageList");
			var cars = Kit.Widget<GarageCarsList>(list, "Cars");
			cars.target = list;
			list.AddComponent<GarageListController>().carsList = cars;
			var card = Engine.NewPrefab("Element-CarInfo-Filled");
			var p = Kit.Widget<ScreenCarParametersController>(card, "Params");
			p.sliders = new System.Collections.Generic.List<ScreenCarParametersController.SliderData>();
			var tier = Kit.Widget<ScreenClassTierElement>(card, "ClassTier");
			Fields(tier, "labelClass", Label(card, "Class"), "labelTier", Label(card, "Tier"), "coloredWidget", Kit.Widget<UISprite>(card, "Color"));
			Fields(card.AddComponent<GarageCarsListCarInfo>(), "thumbnail", Kit.Widget<UITexture>(card, "Thumb"), "logo", Kit.Widget<UITexture>(card, "Logo"), "parametersPanel", p,
				"classTierElement", tier, "backgroundSelected", Kit.Child(card, "Selected"), "textureFX", Kit.Widget<UITexture>(card, "FX"), "thimbnailUnknown", Kit.Child(card, "Unknown"), "labelCheck", Kit.Child(card, "Check"));
			prefabs.Add(card);
			prefabs.Add(Engine.NewPrefab("Element-CarInfo-Empty"));
			NotEnoughPopups();
			Load();
		}

		/// <summary>
		/// This is null while no car stands on the podium, so the waits below fail their condition
		/// instead of throwing.
		/// </summary>
		string OnPodium => env.CurrentCar == null ? null : env.CurrentCar.name;

		[Test]
		public void SwitchCarsRepairTheEngineAndPickFromTheList()
		{
			Player();
			if (online)
			{
				// Online the player buys a second car so that Button-Right and Button-Left have
				// another car to switch to.
				bool bought = false;
				Client.PurchaseCar(null, 1, "Second", c => bought = true, e => Assert.Fail(e.Message));
				Run(() => bought, "second car");
			}
			// Offline the current car is pinned to the first car, so "first" and the car after it
			// are predictable.
			if (!online) Profile.PlayerCars.CurrentCar = Profile.PlayerCars.First();
			Current.EngineBlown = true;
			// Online the server's record is marked blown too, so the server and the client agree
			// before the repair.
			if (online) { server.State.Users[Profile.Id].Cars.Items.First(x => x.Id == Current.Id).EngineBlown = true; }
			// The screens are built only after the profile holds the blown engine, so the main
			// screen reads it on show.
			Build();
			var main = Show("Screen-GarageMain");
			// Waits for the fade to end as well as the asset, so the presses and asserts that
			// follow meet a settled screen.
			Frames(() => OnPodium == Current.AssetName && env.screenFade.state == ScreenFade.State.None, "car on the podium");
			Assert.AreEqual(Current.Name, Text(main, "Label-CarName"));
			StringAssert.StartsWith(Current.GetActiveUpgradesResult().Power.ToString("0") + " ", Value(main, UpgradeAttribute.POWER));
			Assert.IsTrue(env.blownEngineSign.activeSelf);
			// While the engine is blown the mechanic is offered and the racer is hidden. After the
			// repair the racer returns.
			Assert.IsTrue(main.GetFirstChildByName("CrewMember-MECHANIC").activeSelf);
			Assert.IsFalse(main.GetFirstChildByName("CrewMember-RACER").activeSelf);

			// the podium turns, the camera sways toward its point of interest
			var angle = env.podiumTransform.rotation;
			Engine.RunFrames(20);
			Assert.AreNotEqual(angle, env.podiumTransform.rotation);
			Assert.Less(Vector3.Distance(env.mainCamera.transform.position, env.pointOfInterest.position), 9f);

			var first = Current;
			Press(main, "Button-Right");
			Frames(() => OnPodium == Current.AssetName && env.screenFade.state == ScreenFade.State.None, "next car");
			// This compares references: switching must make another PlayerCar object current, not
			// just show another model.
			Assert.AreNotSame(first, Current);
			Assert.AreEqual(Current.Name, Text(main, "Label-CarName"));
			Assert.IsFalse(env.blownEngineSign.activeSelf);
			Press(main, "Button-Left");
			Frames(() => OnPodium == first.AssetName && env.screenFade.state == ScreenFade.State.None, "previous car");
			Assert.AreSame(first, Current);

			Press(main, "Button-Repair");
			Assert.AreEqual(L("engineRepairConfirm"), Text(Screen("Popup-AbstractConfirm").gameObject, "Message"));
			Send(Screen("Popup-AbstractConfirm").gameObject, "OnOkPressed");
			// Offline the repair also passes through the not-enough popup, which is confirmed
			// here. Online only the confirm popup appears.
			if (!online) Send(Screen("Popup-NotEnoughFundsOrResources").gameObject, "OnConfirmPressed");
			Frames(() => !Current.EngineBlown && env.screenFade.state == ScreenFade.State.None, "repaired");
			Assert.IsFalse(env.blownEngineSign.activeSelf);
			Assert.IsTrue(main.GetFirstChildByName("CrewMember-RACER").activeSelf);
			if (online) Assert.IsFalse(User(Profile).Cars.Items.First(x => x.Id == first.Id).EngineBlown);

			main.GetFirstChildByName("Button-List").SendMessage("OnClick");
			Engine.RunFrames(30);
			var list = Screen("Screen-GarageList").gameObject;
			var cards = list.GetComponentsInChildren<GarageCarsListCarInfo>();
			Assert.AreEqual(Profile.PlayerCars.Count, cards.Length);
			// Exactly one card is marked, the current car's.
			Assert.AreEqual(1, cards.Count(x => x.gameObject.GetFirstChildByName("Selected").activeSelf));
			// The picked card must be another car, or the podium would not change.
			var pick = cards.First(x => x.playerCar != Current);
			// An NGUI press is sent as a down and then an up.
			pick.SendMessage("OnPress", true);
			pick.SendMessage("OnPress", false);
			// The main screen is null while it is being recreated, so it is null-checked before
			// "visible" is read.
			Frames(() => Screen("Screen-GarageMain") != null && Screen("Screen-GarageMain").visible && OnPodium == pick.playerCar.AssetName, "picked");
			Assert.AreSame(pick.playerCar, Current);
		}
	}
}
