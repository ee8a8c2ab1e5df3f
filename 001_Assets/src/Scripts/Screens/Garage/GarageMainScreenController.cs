/*
 * Runs the garage main screen. It shows the current car and lets the player step through owned
 * cars while a loading indicator slides in and out. When the engine is blown it swaps the crew
 * buttons and disables buttons that need a working engine. It also sends menu buttons to other
 * scenes or screens. Each press handler checks the name that OnButtonPressed stored when a listed
 * button's animation started. OnCarLoaded ends every car load: it allows switching again, updates
 * through the client, loads events and sets isInit, which the upgrade and tuning handlers require.
 */
using EVTELIX;
using EVTELIX.Network;
using EVTELIX.Network.Thrift.Model;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using System;
using System.Linq;
using UnityEngine;

public class GarageMainScreenController : MonoBehaviour
{
    private const float loadingIndicatorAnimTime = 0.3f;
    /// <summary>
    /// Off-screen start point for the loading indicator. LoadCarWithIndicator multiplies it by +1
    /// or -1 to choose the side.
    /// </summary>
    private static readonly Vector3 loadingIndicatorRightPosition = new Vector3(1500, 0, 0);

    [Inject]
    EnvironmentManager _garageManager;

    [Inject]
    Settings _settings;

    [Inject]
    CrewManager _crewManager;
    [Inject]
    Client _client;
    [Inject]
    GameEventManager _gameEventManager;
    [Inject]
    FlurryAnalytics flurryAnalytics;

   
    [SerializeField]
    private GameObject loadingIndicator;

    [SerializeField]
    UIButtonAnimationColorScaleList buttonCarLeft;

    [SerializeField]
    UIButtonAnimationColorScaleList buttonCarRight;

    [SerializeField]
    GameObject buttonCarPreview;

    /// <summary>
    /// Looked up among the children on first use and cached. A null result is looked up again on
    /// the next access.
    /// </summary>
    ElementUniversalCarParameters CarParametersPanel
    {
        get
        {
            if (carParametersPanel == null)
            {
                carParametersPanel = gameObject.GetFirstChildrenByType<ElementUniversalCarParameters>();
            }
            return carParametersPanel;
        }
    }

    ElementUniversalCarParameters carParametersPanel;

    public GameObject crewMechanicButton;
    public GameObject crewRacerButton;

    [SerializeField]
    UIButtonAnimatedDisabler[] repairRequiringButtons;

    ScreenPlayerCurrentCarInfo carInfoPanel
    {
        get
        {
            if (_carInfoPanel == null)
            {
                _carInfoPanel = gameObject.GetFirstChildrenByType<ScreenPlayerCurrentCarInfo>();
            }
            return _carInfoPanel;
        }
    }
    ScreenPlayerCurrentCarInfo _carInfoPanel;

    /// <summary>
    /// False while a car is loading. It blocks both switch methods until OnCarLoaded sets it again.
    /// </summary>
    bool _canShowDetailedCarView = false;

    public bool canShowDetailedCarView
    {
        get
        {
            return _canShowDetailedCarView;
        }
    }

    [SerializeField]
    UIButtonAnimationColorScaleList[] buttons;
    string _pressedButtonName;
    private bool isInit;

    void Awake()
    {
        // Injection runs in Awake so the injected fields are set before Start uses them.
        DependencyInjector.Inject(this);
    }

    void Start()
    {
        ShopMainScreen.BrandFilter = null;
        foreach (UIButtonAnimationColorScaleList button in buttons)
        {
            button.OnAnimationStarted = OnButtonPressed;
        }

        // Turns the automatic car view back on; GarageFreeViewCameraController turns it off in its
        // Start.
        _garageManager.GetEnvironment<GarageEnvironment>().viewCarController.enabled = true;

        PlayerCar car = _garageManager.GetGarageEnvironment().CurrentPlayerCar;
        // With no car shown yet, the car is loaded and finished through OnCarLoaded with a zero
        // position, which skips the indicator slide. Otherwise the car is already there, so the
        // indicator is parked off to the right and the screen is ready at once.
        if (car == null)
        {
            LoadCurrentCar(() => OnCarLoaded(Vector3.zero));
        }
        else
        {
            loadingIndicator.transform.localPosition = loadingIndicatorRightPosition;
            CarParametersPanel.Sync(_settings.Profile.PlayerCars.CurrentCar);
            ShowCarSwitchButtons();

            _canShowDetailedCarView = true;
            isInit = true;
        }

        ShowCrewMembers();

    }

    void OnButtonPressed(GameObject buttonGO)
    {
        _pressedButtonName = buttonGO.name;
    }

    void OnScreenActivated()
    {
        flurryAnalytics.LogEvent(FlurryEvents.Shown_Garage);
        // Set on every activation, and the assignment replaces any earlier handler. The parameters
        // panel resyncs when the car info panel finishes a transition.
        carInfoPanel.onTransitioned = delegate
            {
                CarParametersPanel.Sync(_settings.Profile.PlayerCars.CurrentCar);
            };
	}

    void StartLoadingAnimation(Vector3 position)
    {
        loadingIndicator.transform.localPosition = position;
        loadingIndicator.SetActive(true);
        // DontRequireReceiver stops Unity from logging an error when no component handles
        // OnActivate.
        loadingIndicator.SendMessage("OnActivate", true, SendMessageOptions.DontRequireReceiver);

		// Slides the indicator from the given side to the centre over 0.3 seconds.
		TweenPosition.Begin(loadingIndicator, loadingIndicatorAnimTime, Vector3.zero);
    }

    void OnCarLoaded(Vector3 position)
    {
        // A zero position marks the first load from Start, where no slide was started. Otherwise
        // the indicator jumps to the centre and slides out. After SwitchToNextCar it came in from
        // +1500 and leaves toward -1500.
        if (loadingIndicator != null && position != Vector3.zero)
        {
            loadingIndicator.transform.localPosition = Vector3.zero;
            loadingIndicator.SendMessage("OnActivate", false, SendMessageOptions.DontRequireReceiver);
            TweenPosition.Begin(loadingIndicator, loadingIndicatorAnimTime, position);
        }

        _canShowDetailedCarView = true;
        ShowCarSwitchButtons();

        // The loading screen is hidden on both the success and the failure path. isInit is set as
        // soon as this call returns.
        new Updater().Update(_client,
                                  () =>
            _gameEventManager.LoadEvents(_settings.Profile.PlayerCars.CurrentCar,
                                         () =>
            {
                if (UIScreenStaticManager.IsLoadingScreenVisible())
                    UIScreenStaticManager.HideLoadingScreen();
            })
            ,
            exception =>
            {
                if (UIScreenStaticManager.IsLoadingScreenVisible())
                    UIScreenStaticManager.HideLoadingScreen();
            });

        isInit = true;
    }

    void SwitchToPreviousCar()
    {
        if (!_canShowDetailedCarView)
        {
            return;
        }

        // The selection changes in the profile first, so LoadCurrentCar syncs and shows the newly
        // selected car.
        _settings.Profile.PlayerCars.SelectPreviousCar();
        LoadCarWithIndicator(false);
    }

    void SwitchToNextCar()
    {
        if (!_canShowDetailedCarView)
        {
            return;
        }

        _settings.Profile.PlayerCars.SelectNextCar();
        LoadCarWithIndicator(true);
    }

    void LoadCarWithIndicator(bool animFromRight)
    {
        ShowCrewMembers();

        // Blocking switches and hiding the arrows until OnCarLoaded keeps a second switch from
        // starting during a load.
        _canShowDetailedCarView = false;
		HideCarSwitchButtons();

        // For the next car the indicator enters from the right and leaves to the left; the
        // previous car mirrors this.
        int sign = animFromRight ? 1 : -1;
        StartLoadingAnimation((float)sign * loadingIndicatorRightPosition);
        LoadCurrentCar(() => OnCarLoaded((float)(-sign) * loadingIndicatorRightPosition));
    }

    void ShowCrewMembers()
    {
        // A blown engine shows the mechanic button instead of the racer button and disables every
        // button in repairRequiringButtons.
        bool isEngineBlown = _settings.Profile.PlayerCars.CurrentCar.EngineBlown;
        crewMechanicButton.SetActive(isEngineBlown);
        crewRacerButton.SetActive(!isEngineBlown);

        repairRequiringButtons.ToList().ForEach(b => b.SetEnabled(!isEngineBlown));
    }

    void RepairEngine()
    {
        Localization localization = Localization.instance;
        UIScreenStaticManager.Confirm(localization.Get("engineRepairConfirm"),
                                      localization.Get("engineRepairConfirmYes"),
                                      localization.Get("engineRepairConfirmNo"),
                                      () =>
            {
                CrewMember mechanic = _settings.Profile.GetCrewMember(CrewSpeciality.MECHANIC);
                // The same new Price goes to the popup when the mechanic is sleeping, or straight
                // to the repair otherwise.
                Price price = new Price();

                if (mechanic.IsSleeping(_settings.CurrentServerTime))
                {
                    UIScreenStaticManager.ShowNotEnoughPopup(price,
                                                             _settings.Profile.PlayerCars.CurrentCar.StockCar,
                                                             CrewSpeciality.MECHANIC,
                                                             RepairEngine,
                                                             () => { });
                }
                else
                {
                    RepairEngine(price);
                }
            });
    }

    void RepairEngine(Price price)
    {
        _crewManager.RepairEngine(_settings.Profile, _settings.Profile.PlayerCars.CurrentCar, price,
                                  () =>
            {
                // After the repair the car reloads with the indicator entering from the right,
                // which also refreshes the crew buttons.
                LoadCarWithIndicator(true);
            });
    }

    void LoadCurrentCar(Action callback)
    {
        // Both panels are synced before the car is shown. The callback runs once the environment
        // manager has shown the car.
        CarParametersPanel.Sync(_settings.Profile.PlayerCars.CurrentCar);
        carInfoPanel.Sync(_settings.Profile.PlayerCars.CurrentCar);

        _garageManager.GetEnvironment<GarageEnvironment>().Show();
        _garageManager.ShowPlayerCar(_settings.Profile.PlayerCars.CurrentCar, callback);
    }

    void HideCarSwitchButtons()
    {
        if (buttonCarLeft != null)
        {
            buttonCarLeft.Hide();
        }
        if (buttonCarRight != null)
        {
            buttonCarRight.Hide();
        }
        if (buttonCarPreview != null)
        {
            buttonCarPreview.SetActive(false);
        }
    }

    void ShowCarSwitchButtons()
    {
        // Returns early if injection has not set _settings.
        if(_settings == null) {return;}

        // The arrows appear only when there is more than one car; the preview button is shown
        // either way.
        if (_settings.Profile.PlayerCars.Count > 1)
        {
            if (buttonCarLeft != null)
            {
                buttonCarLeft.Show();
            }
            if (buttonCarRight != null)
            {
                buttonCarRight.Show();
            }
        }
        else
        {
            if (buttonCarLeft != null)
            {
                buttonCarLeft.Hide();
            }
            if (buttonCarRight != null)
            {
                buttonCarRight.Hide();
            }
        }
        if (buttonCarPreview != null)
        {
            buttonCarPreview.SetActive(true);
        }
    }
    void OnBackPressed()
    {
        // The name check ties each handler to its own button, so only the last pressed button's
        // handler acts.
        if(!_pressedButtonName.Equals("Button-Back")){ return;}

        UIScreenStaticManager.LoadScene("Map");
    }

    void OnRacePressed()
	{
        // Race loads the same Map scene as Back.
        if (!_pressedButtonName.Equals("Button-Race")) { return; }

		UIScreenStaticManager.LoadScene("Map");
	}

    void OnShopPressed()
    {
        if(!_pressedButtonName.Equals("Button-Shop")){ return;}

        UIScreenStaticManager.LoadScene("Shop");
    }

    void OnCustomizePressed()
    {
        if(!_pressedButtonName.Equals("Button-Customize")){ return; }

        UIScreenStaticManager.LoadScene("Customization");
    }

    void OnUpgradePressed()
    {
        // Upgrade and tuning also wait for isInit, so they do nothing until the first car is
        // ready.
        if (!_pressedButtonName.Equals("Button-Upgrade") || !isInit) { return; }

        UIScreenStaticManager.ChangeScreen(gameObject, "Screen-Upgrades-3D");
    }

	void OnTunePressed()
	{
        if (!_pressedButtonName.Equals("Button-Tuning") || !isInit) { return; }

		// Unlike upgrade, tuning shows the loading screen first and passes false to ChangeScreen.
		UIScreenStaticManager.ShowLoadingScreen();
		
		UIScreenStaticManager.ChangeScreen(gameObject, "Screen-Tuning", false);
	}
}
