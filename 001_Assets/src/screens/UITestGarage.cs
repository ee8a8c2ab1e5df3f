/*
 * UI tests for the Garage scene. Each test loads the scene in offline mode, presses named
 * elements, then waits for scenes, screens or car models under Geometry/CarRotationPivot. Init is
 * a plain SetUp method that enables offline mode and resolves Settings, so tests can read and
 * change settings.Profile before loading. The asserted asset names depend on the offline profile's
 * cars: subaru_sti_2011 is current at load, golf_gti and subaru_brz lie to its right, and
 * alfa_gt_v6 is reached from the list. GarageCarAppeared is a wait condition that polls the garage
 * controller until it can show the detailed car view.
 */
using System.Collections;
using System.Linq;

using EVTELIX;
using static EVTELIX.Cars;
using static EVTELIX.PlayerCars;

using NUnit.Framework;

using UnityEngine;

public class UITestGarage : UITest {
	OfflineModeManager offlineModeManager;
	Settings settings;
	
	[SetUp]
	public void Init() {
		offlineModeManager = DependencyInjector.Resolve<OfflineModeManager>();
		offlineModeManager.EnableOfflineMode();
		settings = DependencyInjector.Resolve<Settings>();
	}

	[Test]
	public IEnumerable CarNameIsDisplayedCorrectlyInTheGarageHeader() {
		yield return StartCoroutine(LoadScene("Garage"));

		// The header is checked right after the load with no wait, so the label must already be
		// filled when LoadScene finishes.
		Assert.That(LabelText("Label-Car-Name"), Is.EqualTo("subaru_sti_2011"));
	}

	[Test]
	public IEnumerable ViewCarOpenedWhenCarIsPressed() {
		yield return StartCoroutine(LoadScene("Garage"));
		// Waiting for the model under the pivot puts the car in place before Button-ViewCar is
		// clicked.
		yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Geometry/CarRotationPivot/subaru_sti_2011")));

		Click("Button-ViewCar");

		yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-Garage-ViewCar")));
	}

	[Test]
	public IEnumerable CarSwitchedWhenArrowPressed() {
		yield return StartCoroutine(LoadScene("Garage"));

		yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-GarageMain")));
		yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Geometry/CarRotationPivot/subaru_sti_2011")));
		// Switching right from subaru_sti_2011 gives golf_gti, then subaru_brz, and switching left
		// returns to golf_gti. Each switch is expected to change the profile's CurrentCar as well
		// as the model shown.
		Assert.That(settings.Profile.PlayerCars.CurrentCar.AssetName, Is.EqualTo("subaru_sti_2011"));

		Press("Button-Switch-Right");
		yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Geometry/CarRotationPivot/golf_gti")));
		Assert.That(settings.Profile.PlayerCars.CurrentCar.AssetName, Is.EqualTo("golf_gti"));

		Press("Button-Switch-Right");
		yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Geometry/CarRotationPivot/subaru_brz")));
		Assert.That(settings.Profile.PlayerCars.CurrentCar.AssetName, Is.EqualTo("subaru_brz"));

		Press("Button-Switch-Left");
		yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Geometry/CarRotationPivot/golf_gti")));
		Assert.That(settings.Profile.PlayerCars.CurrentCar.AssetName, Is.EqualTo("golf_gti"));

	}

	[Test]
	public IEnumerable ShopSceneIsOpenedWhenShopButtonIsPressed() {
		yield return StartCoroutine(LoadScene("Garage"));

        Press("Button-Shop");
		yield return StartCoroutine(WaitFor(new SceneLoaded("Shop")));
	}

	[Test]
	public IEnumerable CustomizationSceneIsOpenedWhenCustomizationButtonIsPressed() {
		yield return StartCoroutine(LoadScene("Garage"));

		Press("Button-Customize");
		yield return StartCoroutine(WaitFor(new SceneLoaded("Customization")));
	}

	[Test]
	public IEnumerable MapSceneIsOpenedWhenRaceButtonIsPressed() {
		yield return StartCoroutine(LoadScene("Garage"));

		Press("Button-Race");
		yield return StartCoroutine(WaitFor(new SceneLoaded("Map")));
	}

	[Test]
	public IEnumerable ListIsOpenedWhenListButtonIsPressed() {
        yield return StartCoroutine(LoadScene("Garage"));

        yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-GarageMain")));
        var garageController = (GarageMainScreenController)FindObjectOfType(typeof(GarageMainScreenController));
        // Button-List is pressed only after the controller reports that the detailed car view can
        // be shown.
        yield return StartCoroutine(WaitFor(new GarageCarAppeared(garageController)));
		Press("Button-List");
		yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-GarageList")));

		Press("Button-Back");
		yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-GarageMain")));
	}

	[Test]
	public IEnumerable CarSwitchedWhenCarThumbnailPressedInTheList() {
		// CurrentCar is reset to the first car. The test then presses the first object that
		// FindObjectsOfType returns, held in lastListItem, and expects CurrentCar to become
		// alfa_gt_v6.
		settings.Profile.PlayerCars.CurrentCar = settings.Profile.PlayerCars.First();

		yield return StartCoroutine(LoadScene("Garage"));
        var garageController = FindObjectOfType(typeof(GarageMainScreenController)) as GarageMainScreenController;
        yield return StartCoroutine(WaitFor(new GarageCarAppeared(garageController)));
		Press("Button-List");
		yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-GarageList")));

		var lastListItem = FindObjectsOfType(typeof(GarageCarsListCarInfo)).First() as GarageCarsListCarInfo;
		Press(lastListItem);

		yield return StartCoroutine(WaitFor(new ScreenAppeared("Screen-GarageMain")));
		yield return StartCoroutine(WaitFor(new ObjectAtPathAppeared("Geometry/CarRotationPivot/alfa_gt_v6")));
		Assert.That(settings.Profile.PlayerCars.CurrentCar.AssetName, Is.EqualTo("alfa_gt_v6"));
	}

    [Test]
    public IEnumerable CarWithBlownEngineCanBeRepaired() {
        // A blown engine is expected to show the mechanic button instead of the racer button and
        // to disable the Upgrade, Tuning and Customize colliders.
        settings.Profile.PlayerCars.CurrentCar.EngineBlown = true;
        yield return StartCoroutine(LoadScene("Garage"));

        var controller = FindObjectOfType(typeof(GarageMainScreenController)) as GarageMainScreenController;

		Assert.True(controller.crewMechanicButton.activeSelf);
		Assert.False(controller.crewRacerButton.activeSelf);

		Assert.False(GameObject.Find("Button-Upgrade").collider.enabled);
		Assert.False(GameObject.Find("Button-Tuning").collider.enabled);
		Assert.False(GameObject.Find("Button-Customize").collider.enabled);

        Press(controller.crewMechanicButton);

        // Repair goes through a confirm popup and then a NotEnoughFundsOrResources popup. After
        // that popup closes, the test expects the mechanic button hidden, the racer button shown
        // and the three buttons enabled again.
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-AbstractConfirm")));
        Press("Button-Ok");
        
        yield return StartCoroutine(WaitFor(new ScreenAppeared("Popup-NotEnoughFundsOrResources")));
        Press("Button-Ok");
        
        yield return StartCoroutine(WaitFor(new ScreenDisappeared("Popup-NotEnoughFundsOrResources")));

        Assert.False(controller.crewMechanicButton.activeSelf);
        Assert.True(controller.crewRacerButton.activeSelf);

        Assert.True(GameObject.Find("Button-Upgrade").collider.enabled);
        Assert.True(GameObject.Find("Button-Tuning").collider.enabled);
        Assert.True(GameObject.Find("Button-Customize").collider.enabled);
    }

	/// <summary>
	/// Wait condition for WaitFor: Satisfied reads canShowDetailedCarView from the stored
	/// controller on each check. The controller passed in must not be null, since every check
	/// dereferences it.
	/// </summary>
	protected class GarageCarAppeared : Condition
	{
		GarageMainScreenController _param;

		public GarageCarAppeared(GarageMainScreenController param_)
		{
			_param = param_;
		}

		public override bool Satisfied()
		{
			return _param.canShowDetailedCarView;
		}
	}
}
