/*
 * Drives a screen that confirms buying a car and lets the player rename it first. Setting car or
 * price, and activating the screen, each call Init, which fills the car info panel and the name
 * input only once both values are set and the screen is active. Each button animation records the
 * pressed button's name, and the cancel and confirm handlers act only when that name matches.
 * Confirm checks the typed name, records funds and per-class car counts, then hands the purchase
 * to PurchaseManager. On success it logs an analytics event with before-and-after values and loads
 * the Garage scene; on failure it closes the screen.
 */
using System;
using EVTELIX;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using ThriftPlayerCar = EVTELIX.Network.Thrift.Model.PlayerCar;
using PlayerCar = EVTELIX.PlayerCars.PlayerCar;
using System.Collections.Generic;

public class ScreenCarRenameController : MonoBehaviour
{
	[Inject] private Settings _settings;

	[Inject] private PurchaseManager _purchaseManager;

    [Inject] private FlurryEvents flurryEvents;

    [Inject] private FlurryAnalytics flurryAnalytics;

	public UIButtonAnimationColorScaleList[] buttons;

	private Car _car;

	public Car car
	{
		get { return _car; }
		set
		{
			_car = value;
			// Init does nothing until price is also set and the screen is active.
			Init();
		}
	}

	private Price _price;

	public Price price
	{
		get { return _price; }
		set
		{
			_price = value;
			Init();
		}
	}

	public UIScreen uiScreen
	{
		get { return gameObject.GetComponent<UIScreen>(); }
	}

	private ScreenPlayerCurrentCarInfo _carInfoPanel;

	private ScreenPlayerCurrentCarInfo carInfoPanel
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

	public UILabel inputLabel;

	private string _pressedButton = string.Empty;

	void OnScreenActivated()
	{
		DependencyInjector.Inject(this);

		Init();

		foreach (var button in buttons)
		{
			// Each button stores its own name here when its animation starts, so OnCancelPressed
			// and OnConfirmPressed can tell which button fired.
			button.OnAnimationStarted = o =>
			{
				_pressedButton = o.name;
			};
		}
	}

	private void Init()
	{
		if (car != null && price != null && uiScreen.activated)
		{
			carInfoPanel.Sync(car);
			inputLabel.text = car.ModelName;
		}
	}

	private void OnCancelPressed()
	{
		if (!_pressedButton.Equals("Button-Cancel"))
		{
			return;
		}
        
		uiScreen.Deactivate();
	}

	private void OnConfirmPressed()
	{
		if (!_pressedButton.Equals("Button-Confirm")) {
            return;
        }

        // An unchanged name buys the car with a null name. An edited name must be 3 to 30
        // characters inclusive and match PATTERN_PLAYER_CAR_NAME, so both "ab" and a 31-character
        // name raise the length alert.
        if (inputLabel.text.Equals(car.ModelName)) {
			Purchase(null); 
		} else {
			if (inputLabel.text.Length >= 3 && inputLabel.text.Length <= 30)
			{
				if (System.Text.RegularExpressions.Regex.IsMatch(inputLabel.text, networkConstants.PATTERN_PLAYER_CAR_NAME, System.Text.RegularExpressions.RegexOptions.Singleline)) {
                    Purchase(inputLabel.text);
                } else {
                    UIScreenStaticManager.Alert(Localization.instance.Get("labelCarNameInvalidCharacters"));
                }
			} else {
				UIScreenStaticManager.Alert(Localization.instance.Get("labelCarNameInvalidLength"));
			}
		}
		
		_pressedButton = String.Empty;
	}

    private bool _purchasing;

    private int _cashBefore;

    private int _cashPremiumBefore;

    private Dictionary<int, int> _carsCountByClass;

    private void Purchase(string newCarName)
	{
        // While _purchasing is true, calls return at once; only this method sets it.
        if (_purchasing) {
            return;
        }

        _purchasing = true;

        _cashBefore = _settings.Profile.Funds;
        _cashPremiumBefore = _settings.Profile.PremiumFunds;

        // Counts owned cars per ClassId before buying, so the event can report the garage as it
        // was before the purchase; owned ClassIds 1, 1 and 3 give {1: 2, 3: 1}.
        _carsCountByClass = new Dictionary<int, int>();
        var playerCars = _settings.Profile.PlayerCars;
        foreach (PlayerCar playerCar in playerCars)
        {
            if (!_carsCountByClass.ContainsKey(playerCar.ClassId))
            {
                _carsCountByClass.Add(playerCar.ClassId, 0);
            }

            _carsCountByClass[playerCar.ClassId]++;
        }

		_purchaseManager.PurchaseCar(car, newCarName, price, OnPurchaseSuccess, OnPurchaseFailure);
	}

    private void OnPurchaseSuccess(PlayerCar playerCar)
	{
        // The bought car becomes the current car before the event is built. Funds are read again
        // here, after the purchase, to pair with the values recorded in Purchase.
        _settings.Profile.PlayerCars.CurrentCar = playerCar;

        List<string> eventParams = new List<string>();
        eventParams.Add("cashBeforeGroup:" + flurryEvents.GetCashGroup(_cashBefore));
        eventParams.Add("cashAfterGroup:" + flurryEvents.GetCashGroup(_settings.Profile.Funds));
        eventParams.Add("cashPremiumBeforeGroup:" + flurryEvents.GetCashGroup(_cashPremiumBefore));
        eventParams.Add("cashPremiumAfterGroup:" + flurryEvents.GetCashGroup(_settings.Profile.PremiumFunds));
        foreach (KeyValuePair<int, int> kv in _carsCountByClass)
        {
            eventParams.Add("carsCountBeforeByClass_" + kv.Key + ":" + kv.Value);
        }
        eventParams.Add("careerStage:" + _settings.Profile.CareerStage);
        eventParams.Add("boughtCarAssetName:" + playerCar.AssetName);
        eventParams.Add("boughtCarModelName:" + playerCar.ModelName);

        flurryAnalytics.LogEvent(FlurryEvents.User_Bought_New_Car, eventParams.ToArray(), false);

        UIScreenStaticManager.LoadScene("Garage");
	}

    private void OnPurchaseFailure()
    {
        uiScreen.Deactivate();
    }
}
