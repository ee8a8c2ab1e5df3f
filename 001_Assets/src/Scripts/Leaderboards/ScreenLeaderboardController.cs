/*
 * Leaderboard screen that fetches rankings for the filters held in static fields, builds one row
 * per entry and fills a separate block with the player's own entry. Activation injects
 * dependencies and calls Refresh, and the filter popup's callback calls Refresh again after the
 * popup may have changed those statics. Refresh fills a missing class or tier from the player's
 * current car and shows the loading screen. A successful response fills the list and hides the
 * loading screen, while a failure closes the screen. Closing clears the class filter, so the next
 * opening starts from the current car.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;
using System.Collections.Generic;
using System;

public class ScreenLeaderboardController : MonoBehaviour {
	[Inject]
	private EVTELIX.Network.Client _client;
	[Inject]
	private UIAssetManager _uiAssetManager;
	[Inject]
	private EVTELIX.Settings _settings;
	[Inject]
	private ErrorHandler _errorHandler;
	[Inject]
	private FlurryAnalytics flurryAnalytics;
	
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
	
	/// <summary>
	/// Applies to one request only, because Refresh clears it right after asking the server.
	/// </summary>
	public static int? filterEventID;
	public static Distance filterDistance = Distance.DISTANCE_1;
	public static CarClassTierKey filterCarClassTierKey;
	private int? _filterCarId;
	
	public UILabel labelDistanceFilter;
	
	public UILabel labelCarClassFilter;
	
	public Transform listContainer;
	
	private UIDraggablePanel _listPanel;
	
	public UILabel labelMinePosition;
	
	public UILabel labelMineName;

	public UILabel labelMineCar;
	
	public UILabel labelMineTime;
	
	public UILabel labelMineCountry;
	
	private void OnScreenActivated()
	{
		DependencyInjector.Inject(this);
		flurryAnalytics.LogEvent(FlurryEvents.Shown_Leaderboards);
		
		
		_listPanel = listContainer.GetComponent<UIDraggablePanel>();

		Refresh();
	}
	
	private void Refresh()
	{
		if (filterCarClassTierKey == null)
		{
			filterCarClassTierKey = new CarClassTierKey();
			filterCarClassTierKey.CarClass = _settings.Profile.PlayerCars.CurrentCar.Class;
			filterCarClassTierKey.Tier = _settings.Profile.PlayerCars.CurrentCar.Tier;
		}
		
		if (!filterCarClassTierKey.__isset.carClass)
		{
			filterCarClassTierKey.CarClass = _settings.Profile.PlayerCars.CurrentCar.Class;
		}
		
		labelDistanceFilter.text = Localization.instance.Get(filterDistance.ToString());
		// Keys combine the class as a number and the tier, such as "CarClass_2" and "CarTier_1".
		labelCarClassFilter.text = Localization.instance.Get("CarClass_" + (int)filterCarClassTierKey.CarClass) + "/" + Localization.instance.Get("CarTier_" + filterCarClassTierKey.Tier);
		_filterCarId = null;
		UIScreenStaticManager.ShowLoadingScreen();
		_errorHandler.Execute(
			delegate(Action<Exception> onFailure)
			{
				// Checked again inside the executed request, so both class and tier are set before
				// the key is sent.
				if (!filterCarClassTierKey.__isset.carClass || !filterCarClassTierKey.__isset.tier)
				{
					filterCarClassTierKey.CarClass = _settings.Profile.PlayerCars.CurrentCar.Class;
					filterCarClassTierKey.Tier = _settings.Profile.PlayerCars.CurrentCar.Tier;
				}
				
				_client.GetLeaderboard(filterEventID, filterDistance, filterCarClassTierKey, _filterCarId,
					OnLeaderboardGetted,
					delegate(Exception exception)
					{
						uiScreen.Deactivate();
						UIScreenStaticManager.HideLoadingScreen();
						onFailure(exception);
					}
				);
				
				filterEventID = null;
			}
		);
			
	}
	
	private void OnLeaderboardGetted(LeaderboardResponse response)
	{
		SyncLeaderboard(response.Leaderboard, response.PlayerEntry);
		
		UIScreenStaticManager.HideLoadingScreen();
	}
	
	private void SyncLeaderboard(List<LeaderboardEntry> list, LeaderboardEntry mineEntry)
	{
		_listPanel.ResetPosition();
		
		// Old rows are hidden at once because Destroy only takes effect at the end of the frame;
		// otherwise they would stay visible alongside the new rows for that frame.
		foreach (Transform child in listContainer)
		{
			child.gameObject.SetActive(false);
			Destroy(child.gameObject);
		}
		
		GameObject prefab = _uiAssetManager.GetPrefab("Element-Leaderboard-Entry");
		
		int i = 0;
		foreach (LeaderboardEntry entry in list)
		{
			// If the server sent no player entry, the first row whose name equals the profile's
			// username is used instead.
			if (mineEntry == null && entry.Name.Equals(_settings.Profile.Username))
			{
				mineEntry = entry;
				
			}
			
			GameObject go = prefab.Instantiate(listContainer);
			
			// Rows are stacked 100 units apart going down, so index 2 sits at y = -200.
			go.transform.localPosition = new Vector3(0, i * -100);
			
			ScreenLeaderboardEntry controller = go.GetComponent<ScreenLeaderboardEntry>();
			
			// Even indexes keep the default background, and odd ones are tinted by the row itself.
			controller.Init(entry, i % 2 == 0);
			
			i++;
		}
		
		// Reset again once the new rows exist, and then the clip range's x is set to 0 while its
		// other components are kept.
		_listPanel.ResetPosition();
		
		UIPanel clippingPanel = _listPanel.GetComponent<UIPanel>();
		Vector4 range = clippingPanel.clipRange;
		range.x = 0;
		clippingPanel.clipRange = range;

		
		if (mineEntry != null)
		{
			// Rank is shown one-based, so a rank of 0 displays "1".
			labelMinePosition.text = (mineEntry.Rank + 1) + "";
			
			labelMineName.text = mineEntry.Name;
			
			EVTELIX.Cars.Car carInstance = _settings.Cars[mineEntry.CarId];
			if (carInstance != null)
			{
				labelMineCar.text = carInstance.ModelName;
			}
			else
			{
				labelMineCar.text = "---";
			}
			
			// A time of zero or less is shown as "---", while 12345 ms shows as "12.345".
			if (mineEntry.TimeInMillis > 0)
			{
				labelMineTime.text = (mineEntry.TimeInMillis / 1000f).ToString("#0.000");
			}
			else
			{
				labelMineTime.text = "---";
			}
			
			labelMineCountry.text = Localization.instance.Get("country_" + mineEntry.CountryId);
		}
		else
		{
			labelMinePosition.text = string.Empty;
			
			labelMineName.text = string.Empty;
			
			labelMineCar.text = string.Empty;
			
			labelMineTime.text = string.Empty;
			
			labelMineCountry.text = string.Empty;
		}
	}
	
	private void CloseLeaderboard()
	{
		// Cleared so that the next Refresh rebuilds the class filter from the current car.
		filterCarClassTierKey = null;
		uiScreen.Deactivate();
	}
	
	private void OpenFilterConfigure()
	{
		// The callback re-runs Refresh, which reads whatever the popup left in the static filters.
		UIScreenStaticManager.InstantiateScreen("Popup-Leaderboard-Filter",null, delegate (UIScreen screen) {	
			Refresh();
		});
	}
	
}
