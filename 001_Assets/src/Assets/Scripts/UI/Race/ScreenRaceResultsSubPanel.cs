/*
 * Fills a race-results sub-panel with the player's result line, prize money, maintenance charge
 * and split-by-split statistics compared against the opponent, and fades the panel's UIPanels in
 * or out. Init must run first: it injects dependencies, reads the static race statistics, sets the
 * awards and maintenance buttons, fills the money labels and stat rows, and finally moves layout
 * blocks according to which of those two buttons ended up visible. The show and hide methods only
 * change the alpha of the UIPanels collected under this object. FillMoneys and
 * ProcessMaintenanceButton both look up the maintenance cost under the same localized key.
 */
using System.Collections.Generic;
using System.Linq;
using EVTELIX;
using UnityEngine;

// ReSharper disable once CheckNamespace

[RequireComponent(typeof(UIPanel))]
public class ScreenRaceResultsSubPanel : MonoBehaviour
{
    // Dependency injections
    [Inject] private MaintenanceCalculator Maintenance;
    /// <summary>
    /// Read in Init only, to pass the profile's clan to the player data view when the profile is a
    /// clan member.
    /// </summary>
    [Inject] private EVTELIX.Settings ManagerSettings;

    // Data Views
    [SerializeField] ScreenRaceResultsPlayerData DataViewPlayer;
    [SerializeField] GameObject winMarkGO;
    [SerializeField] UILabel labelPrizeRace;
    [SerializeField] GameObject prizeX2GO;
    [SerializeField] UILabel labelPrizeSkill;
    [SerializeField] UILabel labelPrizePayout;
    [SerializeField] GameObject payoutX2GO;
    [SerializeField] UILabel labelPrizeTotal;
    [SerializeField] GameObject buttonAwards;
    [SerializeField] GameObject maintenanceButton;
    [SerializeField] ScreenRaceResultsPlayerStats statsPlayer;
    [SerializeField] ScreenRaceResultsPlayerStats statsOpponent;

    // UI behaviour
    [SerializeField] float duration = 0.3f; // tween duration (sec)
    /// <summary>
    /// Each transform here has its local x offset by ShiftBlocks when the awards or maintenance
    /// button is hidden.
    /// </summary>
    [SerializeField] List<Transform> ObjectsToShift;
    /// <summary>
    /// Added to x when the awards button is hidden, or together with ShiftDistance2 in vertical
    /// mode when both buttons are hidden.
    /// </summary>
    [SerializeField] float ShiftDistance1 = -92; // shift distance for each block after this
    [SerializeField] float ShiftDistance2 = -92; // shift distance for each block after this

    [SerializeField] bool ShowAwardsButton = true;
    [SerializeField] bool ShiftVertical = false;

    #region Caching

    /// <summary>
    /// Filled on first access of uiPanels and reused afterwards, so panels created under this
    /// object later are not included.
    /// </summary>
    List<UIPanel> _uiPanels;

    List<UIPanel> uiPanels
    {
        get
        {
            if (_uiPanels == null)
                _uiPanels = gameObject.GetRecoursivelyAllObjectsByType<UIPanel>();
            return _uiPanels;
        }
    }

    #endregion Caching

	FullPlayerStatistics PlayerStatistics { get; set; }

	FullStatistics OpponentStatistics { get; set; }

	#region Public API

	public void ShowInstant()
	{
		SetUIPanelsAlpha(1);
	}

	/// <summary>
	/// Alpha is forced to 0 before tweening, so the fade always starts from fully hidden even if
	/// the panel was already visible.
	/// </summary>
	public void ShowAnimated()
	{
		AnimateUIPanelsAlpha(0, 1);
	}
	
	public void HideInstant()
	{
		SetUIPanelsAlpha(0);
	}
	
	public void HideAnimated()
	{
		AnimateUIPanelsAlpha(1, 0);
	}
	
	public void Init()
	{
        // Must come before the data steps, because ManagerSettings and Maintenance are read by the
        // player view setup, ProcessMaintenanceButton and FillMoneys.
        DependencyInjector.Inject(this);
        #region Data

        PlayerStatistics = Race.PlayerStatistics;
        OpponentStatistics = TwoCarRace.OpponentStatistics;
		// Without player statistics nothing is filled and ShiftBlocks is skipped, so every view
		// keeps its previous state and position.
		if (PlayerStatistics == null)
            return;
		
        if (DataViewPlayer != null)
            DataViewPlayer.Init(
                Race.PlayerStatistics.Winner,
                Race.PlayerStatistics.PlayerName,
                Race.PlayerStatistics.PlayerCar,
                Race.PlayerStatistics.TimeEnd,
                ManagerSettings.Profile.IsClanMember ? (int?)ManagerSettings.Profile.Clan : null,
                false,
                Race.PlayerStatistics.RaceDistance,
                Race.PlayerStatistics.RaceRecord
            );

        if (winMarkGO != null)
            winMarkGO.SetActive(PlayerStatistics.Winner);

        // Both buttons are processed before ShiftBlocks because their returned visibility decides
        // how far the blocks move.
        var awardsVisible = ProcessAwardsButton();
        var maintVisible = ProcessMaintenanceButton();

        FillMoneys();
        FillStatistics();

        #endregion Data

        #region Shift Blocks
        ShiftBlocks(awardsVisible, maintVisible);
		#endregion Shift Blocks
	}


	#endregion Public API

	#region Inner logic

	#region UIPanel alpha

	private void SetUIPanelsAlpha(float alpha)
	{
		foreach (var uiPanel in uiPanels)
		{
			uiPanel.alpha = alpha;
		}
	}

	/// <summary>
	/// The start alpha is applied immediately to every panel, then one tween per panel runs for
	/// duration seconds; the finish callback destroys the object it is handed.
	/// </summary>
	private void AnimateUIPanelsAlpha(float fromAlpha, float toAlpha)
	{
		SetUIPanelsAlpha(fromAlpha);

		foreach (var uiPanel in uiPanels)
		{
			TweenAlpha tween = TweenAlpha.Begin(uiPanel.gameObject, duration, toAlpha);
			tween.onFinished = o => Destroy(o);
		}
	}

	#endregion UIPanel alpha

	#region Awards

	/// <summary>
	/// Returns true only when the awards button exists and is left active. It is hidden when
	/// nothing was won or ShowAwardsButton is off. Highlighting stays enabled until the static
	/// AwardsButtonPressed flag is set. It pulses red when overflow consumables or pending
	/// blueprint items are waiting, and blue otherwise.
	/// </summary>
	private bool ProcessAwardsButton()
	{
		if (buttonAwards != null)
		{
			if (!PlayerStatistics.WonSomething || !ShowAwardsButton)
			{
				buttonAwards.SetActive(false);
				return false;
			}

			buttonAwards.SetActive(true);

			ButtonHighlighter bt = buttonAwards.GetComponent<ButtonHighlighter>();

			if (!AbstractResultScreenController.AwardsButtonPressed && PlayerStatistics.WonSomething)
			{
				// The button was just activated above, so this always enables highlighting.
				bt.HighlightingEnabled = buttonAwards.activeSelf;

				bool showUnclaimed = PlayerStatistics.OverflowConsumables.Count > 0 || PlayerStatistics.PendingBlueprintItems.Count > 0;

				bt.ColorForTween = showUnclaimed ? Color.red : Color.blue;
			}
			else
			{
				bt.HighlightingEnabled = false;
			}

			return buttonAwards.activeSelf;
		}
		return false;
	}

	#endregion Awards

	#region Maintenance

	/// <summary>
	/// Shows the button only when the cost stored under the localized key is above zero and the
	/// button exists; a cost of 150 gives the label "-$ 150". Returns whether the button is shown.
	/// </summary>
	private bool ProcessMaintenanceButton()
	{
		string maintString = Localization.instance.Get("maintenance8");
		if (Maintenance.Maintenances != null && Maintenance.Maintenances.Count > 0 &&
			Maintenance.Maintenances.ContainsKey(maintString) && Maintenance.Maintenances[maintString] > 0 &&
			maintenanceButton != null)
		{
			maintenanceButton.SetActive(true);
			maintenanceButton.GetFirstChildrenByType<UILabel>().text = "-$ " + Maintenance.Maintenances[maintString];
			return true;
		}
		if (maintenanceButton != null)
		{
			maintenanceButton.SetActive(false);
		}

		return false;
	}

	#endregion Maintenance

	#region Statistics

	/// <summary>
	/// With awards present, the total is funds, doubled when the manager was used, plus skill funds
	/// where set, minus maintenance. For example, funds 500, skill 100, manager used, maintenance
	/// 150 gives 1000 + 100 - 150 = 950.
	/// </summary>
	private void FillMoneys()
	{
		var awards = PlayerStatistics.Awards;

		// With no awards, the three prize rows are hidden and the total shows a placeholder
		// instead of a number.
		if (awards == null)
		{
			// No awards, probably 2-nd visit screen after rejoin.
			if (labelPrizeRace != null)
				labelPrizeRace.transform.parent.gameObject.SetActive(false);
			if (labelPrizeSkill != null)
				labelPrizeSkill.transform.parent.gameObject.SetActive(false);
			if (labelPrizePayout != null)
				labelPrizePayout.transform.parent.gameObject.SetActive(false);
			if (labelPrizeTotal != null)
				labelPrizeTotal.text = "$ -.-";
			return;
		}

		int totalPrize = 0;
		int maintCost = 0;

		// Unlike the button, the subtraction below does not require the cost to be positive; any
		// stored value is taken.
		string maintString = Localization.instance.Get("maintenance8");
		if (Maintenance.Maintenances != null && Maintenance.Maintenances.Count > 0 && Maintenance.Maintenances.ContainsKey(maintString))
			maintCost = Maintenance.Maintenances[maintString];
		
		// Whether skillFunds has been set picks the layout: the race and skill rows when it is
		// set, otherwise the single payout row.
		if (awards.__isset.skillFunds)
		{
			// It comes from Race or Tournament race.
			if (labelPrizeRace != null)
				labelPrizeRace.transform.parent.gameObject.SetActive(true);
			if (labelPrizeSkill != null)
				labelPrizeSkill.transform.parent.gameObject.SetActive(true);
			if (labelPrizePayout != null)
				labelPrizePayout.transform.parent.gameObject.SetActive(false);

			if (labelPrizeRace != null)
				labelPrizeRace.text = "$ " + awards.Funds + (prizeX2GO == null ? PlayerStatistics.IsManagerUsed ? " x2" : string.Empty : string.Empty);
			if (labelPrizeSkill != null)
				labelPrizeSkill.text = "$ " + awards.SkillFunds;

			if (PlayerStatistics.IsManagerUsed)
				totalPrize += awards.Funds * 2 + awards.SkillFunds;
			else
				totalPrize += awards.Funds + awards.SkillFunds;

			totalPrize -= maintCost;

			if (labelPrizeTotal != null)
				labelPrizeTotal.text = "$ " + totalPrize;
			
			if (prizeX2GO != null)
				prizeX2GO.SetActive(PlayerStatistics.IsManagerUsed);
		}
		else
		{
			// It comes from Tournament.
			if (labelPrizeRace != null)
				labelPrizeRace.transform.parent.gameObject.SetActive(false);
			if (labelPrizeSkill != null)
				labelPrizeSkill.transform.parent.gameObject.SetActive(false);
			if (labelPrizePayout != null)
			{
				labelPrizePayout.transform.parent.gameObject.SetActive(true);
				labelPrizePayout.text = "$ " + awards.Funds + (payoutX2GO == null ? PlayerStatistics.IsManagerUsed ? " x2" : string.Empty : string.Empty); 
			}
			
			if (PlayerStatistics.IsManagerUsed)
				totalPrize += awards.Funds * 2;
			else
				totalPrize += awards.Funds;
			
			totalPrize -= maintCost;

			if (labelPrizeTotal != null)
				labelPrizeTotal.text = "$ " + totalPrize;

			if (payoutX2GO != null)
				payoutX2GO.SetActive(PlayerStatistics.IsManagerUsed);
		}
	}

	/// <summary>
	/// Every stat uses -1 to mean "no value". Each player and opponent value is paired with a flag
	/// saying whether that side did better.
	/// </summary>
	private void FillStatistics()
	{
        if (PlayerStatistics == null)
        {
            if (statsPlayer != null)
                statsPlayer.Init(-1, false, -1, false, -1, false, -1, false, -1, false, -1, false, -1, false, EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1);
            if (statsOpponent != null)
                statsOpponent.Init(-1, false, -1, false, -1, false, -1, false, -1, false, -1, false, -1, false, EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1);
            return;
        }

		// A zero time counts as missing. Top speed is also treated as missing when it is below
		// 0.01.
		float player60 = !MathfUtils.IsZero(PlayerStatistics.Time60) ? PlayerStatistics.Time60 : -1f;
		float player100 = !MathfUtils.IsZero(PlayerStatistics.Time100) ? PlayerStatistics.Time100 : -1f;
		float playerTopSpeed = !MathfUtils.IsZero(PlayerStatistics.TopSpeed)
			? (PlayerStatistics.TopSpeed >= 0.01f ? PlayerStatistics.TopSpeed : -1f)
			: -1f;
		
		// The three split columns depend on the race length. A 1/4 race uses 60ft, 330ft and 1/8,
		// and a 1/8 race uses 60ft, 165ft and 330ft. Distances not listed keep the 1/8, 1/4 and
		// 1/2 defaults. Enum names are the keys into DistanceData.
		string distString8 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8.ToString();
		string distString4 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4.ToString();
		string distString2 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2.ToString();
		switch (PlayerStatistics.RaceDistance)
		{
		case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1:
			distString8 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString();
			distString4 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4.ToString();
			distString2 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2.ToString();
			break;
		case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_2:
			distString8 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString();
			distString4 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8.ToString();
			distString2 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4.ToString();
			break;
		case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_4:
			distString8 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString();
			distString4 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_330FT.ToString();
			distString2 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8.ToString();
			break;
		case EVTELIX.Network.Thrift.Model.Distance.DISTANCE_1_8:
			distString8 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_60FT.ToString();
			distString4 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_165FT.ToString();
			distString2 = EVTELIX.Network.Thrift.Model.Distance.DISTANCE_330FT.ToString();
			break;
		}

		var playerData = PlayerStatistics.DistanceData;
		// A missing key or a zero time both become -1.
		float player8dist = playerData.ContainsKey(distString8) ? playerData[distString8].time : -1f;
		player8dist = MathfUtils.IsZero(player8dist) ? -1f : player8dist;
		float player4dist = playerData.ContainsKey(distString4) ? playerData[distString4].time : -1f;
		player4dist = MathfUtils.IsZero(player4dist) ? -1f : player4dist;
		float player2dist = playerData.ContainsKey(distString2) ? playerData[distString2].time : -1f;
		player2dist = MathfUtils.IsZero(player2dist) ? -1f : player2dist;
		
		float playerReaction = PlayerStatistics.ReactionTime;

		// These stay at -1 when there is no opponent, so the player's time flags then compare
		// against -1 and come out false, while a valid top speed still counts as a success.
		float opp60 = -1f;
		float opp100 = -1f;
		float oppTopSpeed = -1f;
		float opp8dist = -1f;
		float opp4dist = -1f;
		float opp2dist = -1f;
		float oppReaction = -1f;

		if (OpponentStatistics != null)
		{
			opp60 = !MathfUtils.IsZero(OpponentStatistics.Time60) ? OpponentStatistics.Time60 : -1f;
			opp100 = !MathfUtils.IsZero(OpponentStatistics.Time100) ? OpponentStatistics.Time100 : -1f;
			oppTopSpeed = !MathfUtils.IsZero(OpponentStatistics.TopSpeed)
				? (OpponentStatistics.TopSpeed >= 0.01f ? OpponentStatistics.TopSpeed : -1f)
				: -1f;

			var oppData = OpponentStatistics.DistanceData;
			opp8dist = oppData.ContainsKey(distString8) ? oppData[distString8].time : -1f;
			opp8dist = MathfUtils.IsZero(opp8dist) ? -1f : opp8dist;
			opp4dist = oppData.ContainsKey(distString4) ? oppData[distString4].time : -1f;
			opp4dist = MathfUtils.IsZero(opp4dist) ? -1f : opp4dist;
			opp2dist = oppData.ContainsKey(distString2) ? oppData[distString2].time : -1f;
			opp2dist = MathfUtils.IsZero(opp2dist) ? -1f : opp2dist;

			oppReaction = OpponentStatistics.ReactionTime;
		}

		// The player wins ties and the opponent's flags use strict comparisons, so equal valid
		// values mark only the player. If the player is at 5.2 s and the opponent at 5.4 s,
		// success60 is true and success60opp is false. If the player's value is -1 and the
		// opponent has 5.4, neither side is marked.
		bool success60 = player60 >= 0f && player60 <= opp60;
		bool success100 = player100 >= 0f && player100 <= opp100;
		bool successTopSpeed = playerTopSpeed >= 0f && playerTopSpeed >= oppTopSpeed;
		bool success8dist = player8dist >= 0f && player8dist <= opp8dist;
		bool success4dist = player4dist >= 0f && player4dist <= opp4dist;
		bool success2dist = player2dist >= 0f && player2dist <= opp2dist;
		// Reaction time has no missing-value guard and is compared directly.
		bool successReaction = playerReaction <= oppReaction;

		// Fill player stats.
		if (statsPlayer != null)
			statsPlayer.Init(player60, success60, player100, success100, playerTopSpeed, successTopSpeed, player8dist, success8dist,
					player4dist, success4dist, player2dist, success2dist, playerReaction, successReaction, PlayerStatistics.RaceDistance);

		// Fill opponent stats.
		if (statsOpponent != null)
		{
			// Each opponent flag requires a valid opponent value, so a missing opponent stat is
			// never marked as a success.
			bool success60opp = opp60 >= 0f && player60 > opp60;
			bool success100opp = opp100 >= 0f && player100 > opp100;
			bool successTopSpeedOpp = oppTopSpeed >= 0 && playerTopSpeed < oppTopSpeed;
			bool success8distOpp = opp8dist >= 0 && player8dist > opp8dist;
			bool success4distOpp = opp4dist >= 0 && player4dist > opp4dist;
			bool success2distOpp = opp2dist >= 0 && player2dist > opp2dist;
			bool successReactionOpp = oppReaction < playerReaction;

			statsOpponent.Init(opp60, success60opp, opp100, success100opp, oppTopSpeed, successTopSpeedOpp, opp8dist, success8distOpp,
				opp4dist, success4distOpp, opp2dist, success2distOpp, oppReaction, successReactionOpp, PlayerStatistics.RaceDistance);
		}
	}

	#endregion Statistics

    #region Shift Blocks

    /// <summary>
    /// Nothing moves when both buttons are visible. Otherwise each block's current x is offset. In
    /// horizontal mode, each hidden button adds its own distance; with awards hidden and
    /// maintenance shown, that is ShiftDistance1, for example -92. In vertical mode, both distances
    /// are added only when both buttons are hidden.
    /// </summary>
    private void ShiftBlocks(bool haveAwards, bool haveMaintenance)
    {
		if (haveAwards && haveMaintenance)
			return;
		
        foreach (var block in ObjectsToShift)
        {
			Vector3 pos = block.localPosition;
			
			if (ShiftVertical)
			{
				if(!haveAwards && !haveMaintenance)
					pos.x = pos.x + ShiftDistance1 + ShiftDistance2;
			}
			else
			{
				if (!haveAwards)
					pos.x = pos.x + ShiftDistance1;
				if (!haveMaintenance)
					pos.x = pos.x + ShiftDistance2;
			}
			
			// Offsets are added to the current position, so each further call to Init moves the
			// blocks again.
			block.localPosition = pos;
        }
    }

    #endregion Shift Blocks

	#endregion Inner logic
}
