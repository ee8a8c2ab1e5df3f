/*
 * Fills one racer's result row: name, finish time, car info and clan logo. When the stored best
 * time beats this run, the time label shows a coloured old-to-new comparison. The winner's time is
 * drawn larger.
 */
using UnityEngine;

public class ScreenRaceResultsPlayerData : MonoBehaviour
{
	public void Init(bool isWinner, string playerName, 
		EVTELIX.PlayerCars.PlayerCar playerCar, 
		float? raceTime, int? clanID, bool isOpponent,
		EVTELIX.Network.Thrift.Model.Distance raceDistance = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_0, EVTELIX.Network.Thrift.Model.PlayerCarRecords record = null)
	{
		this.labelName.text = playerName;

		// A null or non-positive time means there is no finish time and shows -.---.
		if (raceTime != null && raceTime.Value > 0)
		{
			float bestTime = 0;
			if (raceDistance != EVTELIX.Network.Thrift.Model.Distance.DISTANCE_0 && record != null)
			{
				bestTime = EVTELIX.Upgrades.FromFixedFloat(record.BestTime);
			}

			// bestTime stays 0 without a distance or record, which makes the difference negative.
			// Example: best 10.500 and run 10.250 differ by 0.25, so the label shows the old time
			// in grey, an arrow and the new time in green.
			if (bestTime - raceTime.Value >= 0.001f)
			{
				this.labelBestTime.gameObject.SetActive(true);
				this.labelTime.text = "[767676]" + bestTime.ToString("0.000") + "[fafafa] -> [00ff00]" + raceTime.Value.ToString("0.000");
				this.labelTime.color = Color.green;
			}
			else
			{
				this.labelTime.text = raceTime.Value.ToString("0.000");
			}
		}
		else
		{
			this.labelTime.text = "-.---";
		}

		this.labelTime.transform.localScale = isWinner ? new Vector3(60, 60, 0) : new Vector3(40, 40, 0);

		this.carInfo.Init(playerCar, isOpponent);

		if (this.clanLogo != null)
		{
			if (clanID != null)
			{
				// The sprite name is built from the id, e.g. 7 gives logo7-small.
				this.clanLogo.spriteName = "logo" + clanID.Value + "-small";
			}
			else
			{
				//no clan tag 
				this.clanLogo.gameObject.SetActive(false);
			}
		}
	}

	[SerializeField]
	private UISprite clanLogo;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelTime;

	[SerializeField]
	private UILabel labelBestTime;

	[SerializeField]
	private ScreenRaceResultsCarInfo carInfo;
}
