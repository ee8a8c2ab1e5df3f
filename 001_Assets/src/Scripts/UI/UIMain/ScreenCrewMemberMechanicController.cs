/*
 * Shows and performs the conversion of the player's current car into its transition target.
 * Activation prices the target car, subtracts the refund for the current car's upgrades, fills the
 * cost and consumable labels, and hands before and after stats to the slider controller. The
 * reduced price stays in convPrice, which the upgrade button reuses, so OnUpgradePressed relies on
 * an earlier activation. A successful transition notifies OnTransitionSuccess and refreshes the
 * map, tuning and race-details screens, then closes this screen and resyncs crew icons and car
 * info; a failed one only closes the screen.
 */
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenCrewMemberMechanicController : UIScreenAbstractController 
{
    [Inject]
    private EVTELIX.Settings _settings;
    [Inject]
    private CrewManager _crewManager;
    [Inject]
    private TransitionHelper _transitionHelper;
    [Inject]
    private GameEventManager _gameEventManager;

    [SerializeField]
    private ScreenTransitionCarParametersController parametersController;

    [SerializeField]
    private UILabel labelConversionPrice;

    [SerializeField]
    private UILabel labelTextUpgradesRefund;

    [SerializeField]
    private UILabel labelUpgradesRefund;

    [SerializeField]
    private UILabel labelTotalCost;

    [SerializeField]
    private UILabel labelConsumable1;

    [SerializeField]
    private UILabel labelConsumable2;

    [SerializeField]
    private UILabel labelConsumable3;

    [SerializeField]
    private UILabel labelConsumable4;

    [SerializeField]
    private UILabel labelConsumable5;

    [SerializeField]
    private UILabel labelConsumable6;

    [SerializeField]
    private UILabel labelConsumable7;

    [SerializeField]
    private UILabel labelConsumable8;

    [SerializeField] 
    private ScreenCrewMemberIcon memberIcon;
    
    /// <summary>
    /// Set on each activation and reduced by the refund; this is also the Price handed to
    /// DoTransition.
    /// </summary>
    private Price convPrice;

    public System.Action OnTransitionSuccess;

    private void OnScreenActivated() 
	{
		DependencyInjector.Inject(this);
		convPrice = null;

        // Despite its name, this holds the car the current one converts into, not the player's
        // current car.
        var currentCar = _transitionHelper.GetTransitiveTo(_settings.Profile.PlayerCars.CurrentCar);

        int refund;
        // The price comes from the target car and the refund from the car being converted.
        GetTransitionPrice(currentCar, out convPrice, out refund);

	    labelConversionPrice.text = "$ " + convPrice.Amount;

        // A positive refund is shown as a green deduction; zero or less shows "$ 0" in white.
        if (refund > 0)
	    {
            labelUpgradesRefund.text = "-$ " + refund;
            labelUpgradesRefund.color = new Color(0.5569f, 0.949f, 0.5176f);
            labelTextUpgradesRefund.color = new Color(0.5569f, 0.949f, 0.5176f);
	    }
	    else
	    {
            labelUpgradesRefund.text = "$ 0";
            labelUpgradesRefund.color = Color.white;
            labelTextUpgradesRefund.color = Color.white;
	    }

        // The refund is taken off in place. For example, a 5000 price with a 1200 refund shows "$
        // 3800", and that reduced amount is what the upgrade button checks and charges.
        convPrice.Amount -= refund;
        labelTotalCost.text = "$ " + convPrice.Amount;

        // Each label reads required/owned, such as "2/5" for two kits needed and five held.
        labelConsumable1.text = string.Empty + convPrice.GetConsumable(Consumable.ENGINE_UPGRADE_KIT) + "/" + _settings.Profile.GetConsumable(Consumable.ENGINE_UPGRADE_KIT);
        labelConsumable2.text = string.Empty + convPrice.GetConsumable(Consumable.FORCED_INDUCTION_KIT) + "/" + _settings.Profile.GetConsumable(Consumable.FORCED_INDUCTION_KIT);
        labelConsumable3.text = string.Empty + convPrice.GetConsumable(Consumable.TRANSMISSION_UPGRADE_KIT) + "/" + _settings.Profile.GetConsumable(Consumable.TRANSMISSION_UPGRADE_KIT);
        labelConsumable4.text = string.Empty + convPrice.GetConsumable(Consumable.WEIGHT_REDUCTION_KIT) + "/" + _settings.Profile.GetConsumable(Consumable.WEIGHT_REDUCTION_KIT);
        labelConsumable5.text = string.Empty + convPrice.GetConsumable(Consumable.NITROUS_KIT) + "/" + _settings.Profile.GetConsumable(Consumable.NITROUS_KIT);
        labelConsumable6.text = string.Empty + convPrice.GetConsumable(Consumable.CHASSIS_UPGRADE_KIT) + "/" + _settings.Profile.GetConsumable(Consumable.CHASSIS_UPGRADE_KIT);
        labelConsumable7.text = string.Empty + convPrice.GetConsumable(Consumable.TIRE_PREP) + "/" + _settings.Profile.GetConsumable(Consumable.TIRE_PREP);
        labelConsumable8.text = string.Empty + convPrice.GetConsumable(Consumable.CHIP_TUNING) + "/" + _settings.Profile.GetConsumable(Consumable.CHIP_TUNING);

        // Both maps describe the target car, its current stats and its BestAttributes;
        // SyncParameters receives them as the after and possible values.
        var parametersBefore = new System.Collections.Generic.Dictionary<CarParameter, float>();
        parametersBefore.Add(CarParameter.Power, currentCar.Power);
        parametersBefore.Add(CarParameter.Weight, currentCar.Weight);
        parametersBefore.Add(CarParameter.Grip, currentCar.Grip);

        var parametersAfter = new System.Collections.Generic.Dictionary<CarParameter, float>();
        parametersAfter.Add(CarParameter.Power, currentCar.BestAttributes.Power);
        parametersAfter.Add(CarParameter.Weight, currentCar.BestAttributes.Weight);
        parametersAfter.Add(CarParameter.Grip, currentCar.BestAttributes.Grip);
        
        parametersController.SyncParameters(_settings.Profile.PlayerCars.CurrentCar, parametersBefore, parametersAfter);
    }

    private void GetTransitionPrice(Car carTransitiveTo, out Price price, out int refund) {
        price = _settings.GetTransitionPrice(carTransitiveTo);
        refund = _transitionHelper.GetReturnedAmountOnTransition(_settings.Profile.PlayerCars.CurrentCar);
    }

	private void OnUpgradePressed() {
        // Checked first, so the alert appears before any price logic runs.
        if (!_transitionHelper.IsTransitionAvailable(_settings.Profile.PlayerCars.CurrentCar))
        {
            UIScreenStaticManager.Alert(Localization.instance.Get("errorLabelTransitionNotAvailable"));
            return;
        }

        // The crew speciality is passed only when the mechanic is available but asleep; a short
        // balance alone opens the popup with a null speciality.
        var haveToShowNotEnoughPopup = memberIcon.IsMemberAvailable() && memberIcon.IsMemberSleeps();
	    if (!convPrice.IsEnough(_settings.Profile) || haveToShowNotEnoughPopup)
	    {
            UIScreenStaticManager.ShowNotEnoughPopup(convPrice, _transitionHelper.GetTransitiveTo(_settings.Profile.PlayerCars.CurrentCar), haveToShowNotEnoughPopup ? CrewSpeciality.MECHANIC : (CrewSpeciality?)null,
                DoTransition);
	    }
        else
        {
            DoTransition(convPrice);
        }
    }

    private void DoTransition(Price price)
    {
        // The first callback runs on success; the second runs on failure and only closes this
        // screen.
        _crewManager.Transition(_settings.Profile.PlayerCars.CurrentCar, price, () =>
        {
            if (OnTransitionSuccess != null)
				OnTransitionSuccess();

            // Prepares tied to the converted car are cleared before the other screens refresh.
            _gameEventManager.ClearPrepares(_settings.Profile.PlayerCars.CurrentCar);

            MapPanel mapPanel = FindObjectOfType(typeof (MapPanel)) as MapPanel;
            if (mapPanel != null)
            {
                mapPanel.Refresh();
            }

            ScreenTuningActiveController screenTuningActiveController = FindObjectOfType(typeof(ScreenTuningActiveController)) as ScreenTuningActiveController;
            if (screenTuningActiveController != null)
            {
                screenTuningActiveController.Reset();
            }

            GameEventDetailsScreen raceDetailsScreen = FindObjectOfType(typeof(GameEventDetailsScreen)) as GameEventDetailsScreen;
            if (raceDetailsScreen != null)
            {
                // An open race-details screen is closed and replaced by the main map screen.
                raceDetailsScreen.GetComponent<UIScreen>().Deactivate(() => UIScreenStaticManager.InstantiateScreen("Screen-MapMain"));
            }

            // Crew icons and current-car info are refreshed only after this screen has finished
            // deactivating.
            uiScreen.Deactivate(() =>
            {
                foreach (ScreenCrewMemberIcon memberIcon in FindObjectsOfType(typeof(ScreenCrewMemberIcon)))
                {
                    memberIcon.Refresh();
                }

                foreach (ScreenPlayerCurrentCarInfo buttonCurrentCarInfo in FindObjectsOfType(typeof(ScreenPlayerCurrentCarInfo)))
                {
                    buttonCurrentCarInfo.ReSync();
                }
            });
        }, () =>
        {
            uiScreen.Deactivate(null);
        });
    }
}
