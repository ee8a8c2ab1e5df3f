/*
 * Filter popup for the leaderboard that shows the current distance and class/tier from
 * ScreenLeaderboardController's statics. The user picks a distance from a radio group and a class
 * through a nested picker, and both are written back only on Confirm. The class key here starts as
 * a clone, and Cancel writes nothing back to the leaderboard's statics. Radio buttons are matched
 * to distances by their object names.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenLeaderboardFilterController : MonoBehaviour {
	[Inject]
	private UIAssetManager _uiAssetManager;
	[Inject]
	private EVTELIX.Settings _settings;
	
	private UIScreen _uiScreen;
	private UIScreen uiScreen
	{
		get
		{
			if (_uiScreen == null)
			{
				_uiScreen = GetComponent<UIScreen>();
			}
			
			return _uiScreen;
		}
	}
	
	
	public UIAnimatedCheckbox[] distanceRadioGroup;
	
	public UILabel labelDistanceFilter;
	
	public UILabel labelCarClassFilter;
	
	private CarClassTierKey _filterCarClass;
	
	private void OnScreenActivated()
	{
		DependencyInjector.Inject(this);
		_filterCarClass = ScreenLeaderboardController.filterCarClassTierKey.Clone();
		// Without a key, one is built from the player's current car.
		if (_filterCarClass == null)
		{
			_filterCarClass = new CarClassTierKey();
			_filterCarClass.CarClass = _settings.Profile.PlayerCars.CurrentCar.Class;
			_filterCarClass.Tier = _settings.Profile.PlayerCars.CurrentCar.Tier;
		}
			
		foreach (UIAnimatedCheckbox radioButton in distanceRadioGroup)
		{
			// Button names are "Button-" plus the enum name, so "Button-DISTANCE_1_2" is checked
			// when the filter is DISTANCE_1_2.
			radioButton.isChecked = radioButton.name.Replace("Button-", string.Empty).Equals(ScreenLeaderboardController.filterDistance.ToString());
		}
		
		labelDistanceFilter.text = Localization.instance.Get(ScreenLeaderboardController.filterDistance.ToString());
		labelCarClassFilter.text = Localization.instance.Get("CarClass_" + (int)_filterCarClass.CarClass) + "/" + Localization.instance.Get("CarTier_" + _filterCarClass.Tier);
	}
	
	private void SetDistance(GameObject go)
	{
		foreach (UIAnimatedCheckbox radioButton in distanceRadioGroup)
		{
			// Exactly one button ends up checked: the one that was clicked.
			radioButton.isChecked = radioButton.gameObject == go;
		}
		
		labelDistanceFilter.text = Localization.instance.Get(go.name.Replace("Button-", string.Empty));
	}
	
	private void OpenChooseClass()
	{
		UIScreen screen = UIScreenStaticManager.InstantiateScreen(_uiAssetManager.GetPrefab("Popup-Leaderboard-Filter-CarClass")).GetComponent<UIScreen>();
		// When the picker closes, its key replaces this popup's key, and any unset class or tier
		// is taken from the current car before the label is redrawn.
		screen.onDeactivated = delegate(UIScreen screenDeactivated) {
			
			_filterCarClass = screenDeactivated.GetComponent<ScreenLeaderboardFilterClassesController>().carClassTierKey;
			if (!_filterCarClass.__isset.carClass)
			{
				_filterCarClass.CarClass = _settings.Profile.PlayerCars.CurrentCar.Class;
			}
			if (!_filterCarClass.__isset.tier)
			{
				_filterCarClass.Tier = _settings.Profile.PlayerCars.CurrentCar.Tier;
			}
			
			labelCarClassFilter.text = Localization.instance.Get("CarClass_" + (int)_filterCarClass.CarClass) + "/" + Localization.instance.Get("CarTier_" + _filterCarClass.Tier);
		
		};
	}
	
	private void OnCancelPressed()
	{
		uiScreen.Deactivate();
	}
	
	private void OnConfirmPressed()
	{
		foreach (UIAnimatedCheckbox radioButton in distanceRadioGroup)
		{
			if (radioButton.isChecked)
			{
				// Strips the whole prefix, so "Button-DISTANCE_1_4" gives "1_4". A name matching
				// none of the four cases leaves the distance unchanged.
				string distanceName = radioButton.name.Replace("Button-DISTANCE_", string.Empty);
				if (distanceName.Equals("1"))
				{
					ScreenLeaderboardController.filterDistance = Distance.DISTANCE_1;
				}
				else if (distanceName.Equals("1_2"))
				{
					ScreenLeaderboardController.filterDistance = Distance.DISTANCE_1_2;
				}
				else if (distanceName.Equals("1_4"))
				{
					ScreenLeaderboardController.filterDistance = Distance.DISTANCE_1_4;
				}
				else if (distanceName.Equals("1_8"))
				{
					ScreenLeaderboardController.filterDistance = Distance.DISTANCE_1_8;
				}
				// Only the first checked button counts.
				break;
			}
		}
		
		if (!_filterCarClass.__isset.carClass)
		{
			_filterCarClass.CarClass = _settings.Profile.PlayerCars.CurrentCar.Class;
		}
		if (!_filterCarClass.__isset.tier)
		{
			_filterCarClass.Tier = _settings.Profile.PlayerCars.CurrentCar.Tier;
		}
		
		// Stored as a clone, so later edits to this popup's key do not reach the leaderboard.
		ScreenLeaderboardController.filterCarClassTierKey = _filterCarClass.Clone();
		
		uiScreen.Deactivate();
	}
	
}
