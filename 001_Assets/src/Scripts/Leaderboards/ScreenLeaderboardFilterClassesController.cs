/*
 * Car-class picker popup for the leaderboard filter. It starts from the leaderboard's current
 * class key, records the class the user selects and closes, and the opener reads the result
 * through carClassTierKey once this screen is deactivated.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenLeaderboardFilterClassesController : ClassesListListener {
	public ScreenShopFilterClassesList classesList;
	
	private CarClassTierKey _carClassTierKey;
	public CarClassTierKey carClassTierKey
	{
		get
		{
			return _carClassTierKey;
		}
	}
	
	private void OnScreenActivated()
	{
		DependencyInjector.Inject(this);
		// This is the same key object the leaderboard holds, so closing without a choice hands it
		// back unchanged.
		_carClassTierKey = ScreenLeaderboardController.filterCarClassTierKey;
		classesList.Init(true, false, true);
		UIScreenStaticManager.HideLoadingScreen();
	}
	
	public override void SelectClass (CarClassTierKey classTierKey, bool notDownloaded)
	{
		_carClassTierKey = classTierKey;
		
		uiScreen.Deactivate();

	}

}
