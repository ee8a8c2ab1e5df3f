/*
 * Runs the results screen shown after the engine stalls or blows, in two stages. Activation fills
 * the player data and optional opponent data, sets the road length label, configures the result
 * buttons, and shows the first sub-panel while hiding the second. Once the screen is shown, a
 * coroutine waits two seconds, swaps the panels with animation, reconfigures the buttons and
 * unlocks interaction. Unless DisableButtonsWhileFirstSubPanel is cleared, ButtonsCanInteract and
 * the back button stay off until that swap.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;

public class ScreenEngineBlownController : AbstractResultScreenController
{
	[Inject] private MaintenanceCalculator Maintenance;

	[SerializeField] private UILabel LabelRoadLength;
	[SerializeField] private bool DisableButtonsWhileFirstSubPanel = true;
	[SerializeField] private ScreenRaceResultsPlayerData DataViewPlayer;
	[SerializeField] private ScreenRaceResultsPlayerData DataViewOpponent;
	[SerializeField] private ScreenRaceResultsSubPanel SubPanelFirst;
	[SerializeField] private ScreenRaceResultsSubPanel SubPanelSecond;
	[SerializeField] private List<UIButtonAnimatedDisabler> DisablingButtonsList;
	public bool ButtonsCanInteract { get; private set; }

	protected override void OnActivated()
	{
		// Back navigation stays off during the first stage and is set to the map button once
		// buttons are allowed.
		uiScreen.backButton = null;
		
		ConfigureSubPanels();

		DataViewPlayer.Init(
			Race.PlayerStatistics.Winner, 
			Race.PlayerStatistics.PlayerName, 
			Race.PlayerStatistics.PlayerCar,
			Race.PlayerStatistics.TimeEnd,
			settings.Profile.IsClanMember ? settings.Profile.Clan : (int?) null,
			false
			);

		// The opponent view is optional; when present it is filled from the TwoCarRace opponent,
		// with the win flag inverted from the player's.
		if (DataViewOpponent != null)
		{
			DataViewOpponent.Init(
				!Race.PlayerStatistics.Winner, 
				TwoCarRace.OpponentStatistics.PlayerName, 
				TwoCarRace.OpponentStatistics.PlayerCar,
				TwoCarRace.OpponentStatistics.TimeEnd,
				null,
				true);
		}

		LabelRoadLength.text = Localization.instance.Get("Icon_" + Race.PlayerStatistics.RaceDistance);

		DisableFacebookButton();
		ConfigureStatsButton();
		DisableRCButton();
		ConfigureLastTwoButtons();
		
		if (DisableButtonsWhileFirstSubPanel)
		{
			ButtonsCanInteract = false;
			
			foreach(UIButtonAnimatedDisabler button in DisablingButtonsList)
			{
				button.SetEnabled(false);
			}
		}
		else
		{
			ButtonsCanInteract = true;
			uiScreen.backButton = MapButtonDisabler.gameObject;
		}
		
		// A stall reuses this layout by pointing every UILocalize named Label-YouWin at the stall
		// text key.
		if (Race.PlayerStatistics.EngineStalled)
		{
			var icList = gameObject.GetAllChildrenByType<UILocalize>().Where(c => c.name.Equals("Label-YouWin"));
			foreach(UILocalize c in icList)
			{
				c.key = "labelEngineStalled";
			}		
		}
	}

	protected override void OnShown()
	{		
		// The two-second timer starts on show rather than on activation, so the first panel stays
		// visible for the full delay.
		StartCoroutine(ChangeRaceResultScreen());
	}

	private void ConfigureSubPanels()
	{
		SubPanelFirst.gameObject.SetActive(true);
		SubPanelFirst.Init();
		SubPanelFirst.ShowInstant();
		
		SubPanelSecond.gameObject.SetActive(true);				
		SubPanelSecond.Init();
		SubPanelSecond.HideInstant();
	}

	private IEnumerator ChangeRaceResultScreen()
	{
		yield return new WaitForSeconds(2f);

		SubPanelFirst.HideAnimated();
		SubPanelSecond.ShowAnimated();
		
		// The buttons are configured again after the panel swap, before interaction is unlocked.
		DisableFacebookButton();
		ConfigureStatsButton();
		DisableRCButton();
		ConfigureLastTwoButtons();
		
		ButtonsCanInteract = true;
		uiScreen.backButton = MapButtonDisabler.gameObject;
	}
}
