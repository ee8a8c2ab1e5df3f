/*
 * Fills in the player stats screen each time it is activated. Without the CAR_CLASS_S_STREET_RACER
 * unlock, only the no-license panel is shown and nothing else is filled in. Otherwise it shows the
 * player's name and highest driver license, and for clan members the clan rank, clan logo and
 * progress toward the next rank. Rank data comes from settings.Config.ClanRanks; points and rank
 * come from the profile.
 */
using System.Linq;
using Car = EVTELIX.Cars.Car;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenStatsController : UIScreenAbstractController	
{
	[Inject] EVTELIX.Settings settings;

	[SerializeField] GameObject objectClubNo;
	[SerializeField] GameObject objectClubYes;
	[SerializeField] GameObject objectStatsLicense;
	[SerializeField] GameObject objectStatsNoLicense;
	[SerializeField] UILabel labelPlayerName;
    [SerializeField] ScreenClassTierElement playerClassTierElement;
	[SerializeField] UILabel labelPlayerClubRank;
	[SerializeField] Transform objectClubsIconsContainer;
	[SerializeField] UILabel labelPlayerClubProgress;
	[SerializeField] Transform transformPlayerClubProgressSlider;

	void OnScreenActivated()
	{
	    // Early return: the license and clan widgets are left untouched while the unlock is
	    // missing.
	    if (!settings.Profile.Locks.IsUnlocked(UnlockableContent.CAR_CLASS_S_STREET_RACER))
	    {
	        objectStatsLicense.SetActive(false);
            objectStatsNoLicense.SetActive(true);
            return;
	    }
        
        objectStatsLicense.SetActive(true);
        objectStatsNoLicense.SetActive(false);

        labelPlayerName.text = settings.Profile.Username;

        InitDriverLicense();

		objectClubNo.SetActive(!settings.Profile.IsClanMember);
		objectClubYes.SetActive(settings.Profile.IsClanMember);

		if(settings.Profile.IsClanMember)
		{
			labelPlayerClubRank.text = Localization.instance.Get("Clan_" + settings.Profile.Clan + "_Rank_" + settings.Profile.ClanRank);
			
			// Each child of the icon container is named "Icon-Logo-" plus a clan number. Only the
			// child whose stripped name equals the clan formatted with "0" stays active, so clan 3
			// shows "Icon-Logo-3" and hides the rest.
			foreach(Transform card in objectClubsIconsContainer)
			{
				var go = card.gameObject;
				var cardID = card.name.Replace("Icon-Logo-", string.Empty);
				go.SetActive(cardID.Equals(settings.Profile.Clan.ToString("0")));
			}
			
			var playerPoints = settings.Profile.ClanPoints;
			// First throws if no configured rank equals the profile's ClanRank, so the table must
			// contain the player's current rank. FirstOrDefault below allows a missing next rank,
			// which hides the progress bar at the top rank.
			var currentRank  = (settings.Config.ClanRanks != null)
                ? settings.Config.ClanRanks.First(r => r.Rank == settings.Profile.ClanRank)
                : null;

			var nextRank     = (settings.Config.ClanRanks != null)
                ? settings.Config.ClanRanks.FirstOrDefault(r => r.Rank == settings.Profile.ClanRank + 1)
                : null;

			transformPlayerClubProgressSlider.parent.gameObject.SetActive(nextRank != null);

			if (currentRank != null && nextRank != null)
			{
                var nextRankPoints = nextRank.Points;
				labelPlayerClubProgress.text = playerPoints + "/" + nextRankPoints;
				// Progress is measured from the current rank's threshold. With current 100, next
				// 300 and 200 points, the call gets 100 over a span of 0 to 200, while the label
				// reads "200/300".
				var value = MathfUtils.ToPercentClamp01(playerPoints - currentRank.Points, 0f, nextRankPoints - currentRank.Points);
				// The bar's full width is 370 units. A value of 0.5 gives an x scale of 185; the
				// height stays 65.
				transformPlayerClubProgressSlider.localScale = new Vector3(value * 370f, 65f, 1f);
			}

		    if (settings.Config.ClanRanks == null)
		    {
                throw new System.Exception("settings.Config.ClanRanks is NULL");
		    }
	    }
	}

	private void InitDriverLicense()
	{
        // With no license, the tier element is shown empty instead of keeping stale data.
        var maxDriverLicense = settings.Profile.GetMaxDriverLicense();
        if (maxDriverLicense != null)
            playerClassTierElement.Init(maxDriverLicense.CarClass, maxDriverLicense.Tier);
        else
            playerClassTierElement.InitEmpty();
    }
}
