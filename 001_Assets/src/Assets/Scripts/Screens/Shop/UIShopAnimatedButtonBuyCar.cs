/*
 * Runs the shop's buy button. A press, accepted only while no car is loading, sets a busy flag and
 * looks up the car being shown. It then either explains why the car can't be bought, opens a
 * not-enough-funds popup, or opens the rename popup that completes the purchase. Update mirrors
 * the busy flag in the button's look and input. The flag is cleared only when the flow ends: after
 * a lock alert, on cancel in the funds popup, or when the rename popup deactivates.
 */
using System.Linq;
using UnityEngine;

public class UIShopAnimatedButtonBuyCar : MonoBehaviour
{
	[Inject] EVTELIX.Settings _settings;
	[Inject] UIAssetManager _uiAssetManager;
	[Inject] PurchaseManager purchaseManager;
	public ShopMainScreen shopMainScreen;
	
	bool _buyingInProcess;

	UIButtonAnimationColorScaleList _anim;
	public UIWidget[] elements;
	Color[] _colors;

	void Start()
	{
		// Injection is done here, so the injected fields are usable only after Start.
		DependencyInjector.Inject(this);

		_anim = GetComponent<UIButtonAnimationColorScaleList>();
		// Original widget colors are captured once so they can be restored after greying.
		_colors = new Color[elements.Length];
		for (var i = 0; i < elements.Length; i++)
			_colors[i] = elements[i].color;
	}
	
	void Update ()
	{	
		// Acts only on transitions: the animation component's enabled state serves as the record
		// of whether the button is already greyed.
		if(_buyingInProcess && _anim.enabled)
		{
			_anim.enabled = false;
            collider.enabled = false;
            foreach (var widget in elements)
            	widget.color = Color.grey;
		}
		else if(!_buyingInProcess && !_anim.enabled)
		{
			_anim.enabled = true;
			collider.enabled = true;
			for (var i = 0; i < elements.Length; i++)
				elements[i].color = _colors[i];
		}
	}

	EVTELIX.Cars.Car _car;

	void OnPressAnimated()
	{
		if (!shopMainScreen.CarCanBeSwitched || !shopMainScreen.CanPreview)
            return;
		
		_buyingInProcess = true;

		// First throws if no car has the shown id.
		_car = _settings.Cars.First(c=>c.Id == shopMainScreen.CurrentShownCarId);

        if (!purchaseManager.IsPurchasable(_car))
        {
            // The two lock flags choose between four messages: license only, achievement level
            // only, both (shown with AlertLeft), or an unknown reason when neither explains why
            // the car isn't purchasable.
            var isLocked = !_settings.Profile.Locks.IsUnlocked(_car);
            var achievementLocked = purchaseManager.IsPurchaseForbiddenByAchievementLevel(_car);
            if (isLocked && !achievementLocked)
            {
                var msg = Localization.instance.Get("errorLabelItemLockedByLicense");
                // Placeholders {1} and {2} are filled with the localized class and tier of the
                // car.
                msg = msg.Replace("{1}", Localization.instance.Get("CarClass_" + _car.ClassId));
                msg = msg.Replace("{2}", Localization.instance.Get("CarTier_" + _car.Tier));
                UIScreenStaticManager.Alert(msg);
            }
            else if (!isLocked && achievementLocked)
            {
                // The indexer requires the car id to be present in the achievement unlock table.
                var lvl = _settings.Config.CarsUnlocksByAchievementLevels[_car.Id];
                var msg = Localization.instance.Get("errorLabelItemLockedByAchievement");
                msg = msg.Replace("{1}", lvl.ToString("0"));
                UIScreenStaticManager.Alert(msg);
            }
            else if (isLocked && achievementLocked)
            {
                var reasonLicense = Localization.instance.Get("errorReasonDriverLicense");
                reasonLicense = reasonLicense.Replace("{1}", Localization.instance.Get("CarClass_" + _car.ClassId));
                reasonLicense = reasonLicense.Replace("{2}", Localization.instance.Get("CarTier_" + _car.Tier));
                var lvl = _settings.Config.CarsUnlocksByAchievementLevels[_car.Id];
                var reasonAchiv = Localization.instance.Get("errorReasonAchievementLevel");
                reasonAchiv = reasonAchiv.Replace("{1}", lvl.ToString("0"));
                var msg = Localization.instance.Get("errorLabelCarLocked2Reasons");
                msg = msg.Replace("{1}", reasonLicense);
                msg = msg.Replace("{2}", reasonAchiv);
                UIScreenStaticManager.AlertLeft(msg);
            }
            else
            {
                UIScreenStaticManager.Alert(Localization.instance.Get("errorLabelItemLockedUnknownReason"));
            }

            // A locked car ends the flow here, so the button is re-enabled on the next Update.
            _buyingInProcess = false;
            return;
        }
				
		var price = _settings.GetPurchasePrice(_car);

        if (price.IsEnough(_settings.Profile))
        {
        	DoBuyCar(price);
        }
        else
        {
        	var popup = UIScreenStaticManager.InstantiateScreen("Popup-NotEnoughFundsOrResources", 
                screen => screen.gameObject.GetFirstChildrenByType<ScreenPlayerCurrentCarInfo>().Sync(_car));
        	var ctrl = popup.GetComponent<ScreenNotEnoughtFundsOrResourcesController>();
        	// DoBuyCar is passed on so the popup can continue the purchase; its last callback
        	// clears the busy flag.
        	ctrl.Init(price, _car, null, DoBuyCar, ()=>{_buyingInProcess = false;});

		}
	}

    void DoBuyCar(EVTELIX.Network.Thrift.Model.Price price)
	{
        // The rename popup receives the car and price; the busy flag stays set until that popup
        // deactivates.
        var screen = UIScreenStaticManager.InstantiateScreen<ScreenCarRenameController>(_uiAssetManager.GetPrefab("Popup-CarRename"));
        screen.car = _car;
        screen.price = price;
        screen.uiScreen.onDeactivated = _ => _buyingInProcess = false;
	}
}
