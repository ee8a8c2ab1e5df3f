/*
 * Fills one leaderboard row from an entry. It shows the one-based rank, the name, the car model
 * (or "---" when the car lookup gives null), the time in seconds with three decimals, and the
 * country name. Rows at odd indexes get a gray background.
 */
using UnityEngine;
using EVTELIX.Network.Thrift.Model;

public class ScreenLeaderboardEntry : MonoBehaviour {
	[Inject]
	private EVTELIX.Settings _settings;
	
	public UIWidget background;
	
	public UILabel labelPosition;
	
	public UILabel labelName;
	
	public UILabel labelCar;
	
	public UILabel labelTime;
	
	public UILabel labelCountry;
	
	private static readonly Color _notEventColor = new Color(0.365f, 0.365f, 0.365f);
	
	public void Init(LeaderboardEntry entry, bool even)
	{
		DependencyInjector.Inject(this);
		
		if (!even)
		{
			background.color = _notEventColor;
		}
		
		labelPosition.text = (entry.Rank + 1) + "";
		
		labelName.text = entry.Name;
		
		EVTELIX.Cars.Car carInstance = _settings.Cars[entry.CarId];
		if (carInstance != null)
		{
			labelCar.text = carInstance.ModelName;
		}
		else
		{
			labelCar.text = "---";
		}
		
		// Unlike the player's own block, a time of 0 here shows as "0.000" rather than "---".
		labelTime.text = (entry.TimeInMillis / 1000f).ToString("#0.000");
		
		labelCountry.text = Localization.instance.Get("country_" + entry.CountryId);
	}

}
