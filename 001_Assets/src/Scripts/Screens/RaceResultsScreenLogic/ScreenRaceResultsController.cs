/*
 * Drives the race results screen. On activation it picks a layout from the loaded scene name: a
 * single-player layout, or a two-car layout with player and opponent views. It then warns about
 * awards that could not all be granted. In two-car races the first sub panel shows alone, and when
 * the screen is shown a coroutine swaps in the second panel two seconds later, only then making
 * the buttons usable. The activated and shown flags make each entry point do its work once per
 * instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenRaceResultsController : AbstractResultScreenController
{

	/// <summary>
	/// Init sets this false when buttons are held back during the first sub panel; it becomes true
	/// once a layout has its back button assigned.
	/// </summary>
	public bool ButtonsCanInteract { get; private set; }

	protected override void OnActivated()
	{
		// A repeated activation returns here, so panels, views and award messages are set up only
		// once.
		if (activated)
		{
			return;
		}

		activated = true;

		if (IsAloneRace())
		{
			this.InitAlone();
		}
		else
		{
			this.Init();
		}

		// Only one warning is raised. A pending blueprint item takes priority over consumable
		// overflow, and only the first overflow entry is reported.
		if (Race.PlayerStatistics.WonSomething)
		{
			if (Race.PlayerStatistics.PendingBlueprintItems.Count > 0)
			{
				UIScreenStaticManager.Ticker(Localization.instance.Get("errorAwardsInventoryFull"));
			}
			else if (Race.PlayerStatistics.OverflowConsumables.Count > 0)
			{
				var overflow = Race.PlayerStatistics.OverflowConsumables.First();
				var message = Localization.instance.Get("errorAwardsConsumablesOverflow");
				// {1} gets the overflow amount with no decimals, e.g. 3 becomes "3". {2} gets the
				// localized name from the key Item-Consumable_<key>-name.
				message = message.Replace("{1}", overflow.Value.ToString("0"));
				message = message.Replace("{2}", Localization.instance.Get("Item-Consumable_" + overflow.Key + "-name"));
				UIScreenStaticManager.Alert(message);
			}
		}
	}

	private bool IsAloneRace()
	{
		// The scenes RaceTuningAlone and RaceTutorial count as races without an opponent; every
		// other scene uses the two-car layout.
		return Application.loadedLevelName.Equals("RaceTuningAlone") || Application.loadedLevelName.Equals("RaceTutorial");
	}

	private void Init()
	{
		this.ConfigureSubPanels();

		// The clan id is passed only for clan members, so the view hides its clan logo otherwise.
		DataViewPlayer.Init(Race.PlayerStatistics.Winner,
			Race.PlayerStatistics.PlayerName,
			Race.PlayerStatistics.PlayerCar,
			Race.PlayerStatistics.TimeEnd, (this.settings.Profile.IsClanMember ? (int?)this.settings.Profile.Clan : null),
			false, Race.PlayerStatistics.RaceDistance, Race.PlayerStatistics.RaceRecord);

		if (DataViewOpponent != null)
		{
			// The opponent view gets no clan, and it gets DISTANCE_0 with no record, so its best
			// time stays 0 and no improvement comparison is drawn.
			DataViewOpponent.Init(!Race.PlayerStatistics.Winner,
				TwoCarRace.OpponentStatistics.PlayerName,
				TwoCarRace.OpponentStatistics.PlayerCar,
				TwoCarRace.OpponentStatistics.TimeEnd,
				null,
				true, Distance.DISTANCE_0, null);
		}

		LabelRoadLength.text = Localization.instance.Get("Icon_" + Race.PlayerStatistics.RaceDistance);

		this.ConfigureFacebookButton();
		this.ConfigureStatsButton();
		this.ConfigureRCButton();
		this.ConfigureLastTwoButtons();

		// With the flag on, the listed buttons are disabled and no back button is set.
		// ChangeRaceResultScreen sets both once the second panel appears.
		if (DisableButtonsWhileFirstSubPanel)
		{
			ButtonsCanInteract = false;

			foreach (UIButtonAnimatedDisabler buttonAnimatedDisabler in DisablingButtonsList)
			{
				buttonAnimatedDisabler.SetEnabled(false);
			}
		}
		else
		{
			ButtonsCanInteract = true;
			uiScreen.backButton = MapButtonDisabler.gameObject;
		}
	}

	private void InitAlone()
	{
		this.ConfigureSubPanelsAlone();

		LabelRoadLength.text = Localization.instance.Get("Icon_" + Race.PlayerStatistics.RaceDistance);

		this.ConfigureFacebookButton();
		this.ConfigureStatsButton();
		this.ConfigureRCButton();
		this.ConfigureLastTwoButtons();

		ButtonsCanInteract = true;
		uiScreen.backButton = MapButtonDisabler.gameObject;
	}

	protected override void OnShown()
	{
		if (shown)
		{
			return;
		}

		shown = true;

		// Alone races already show their only panel from InitAlone, so no panel swap is scheduled.
		if (!IsAloneRace())
		{
			StartCoroutine(this.ChangeRaceResultScreen());
		}
	}

	private void ConfigureSubPanels()
	{
		SubPanelFirst.gameObject.SetActive(true);
		SubPanelFirst.Init();
		SubPanelFirst.ShowInstant();

		SubPanelSecond.gameObject.SetActive(true);
		SubPanelSecond.Init();
		SubPanelSecond.HideInstant();

		if (SubPanelAlone != null)
		{
			SubPanelAlone.gameObject.SetActive(false);
		}
	}

	private void ConfigureSubPanelsAlone()
	{
		SubPanelFirst.gameObject.SetActive(false);

		// With a dedicated alone panel, both player views and the second panel are hidden.
		if (SubPanelAlone != null)
		{
			DataViewPlayer.gameObject.SetActive(false);
			DataViewOpponent.gameObject.SetActive(false);

			SubPanelSecond.gameObject.SetActive(false);

			SubPanelAlone.gameObject.SetActive(true);
			SubPanelAlone.Init();
			SubPanelAlone.ShowInstant();
		}
		else
		{
			// Without an alone panel, the second panel serves as the result panel, and the player
			// view is filled as in Init.
			SubPanelSecond.gameObject.SetActive(true);
			SubPanelSecond.Init();
			SubPanelSecond.ShowInstant();

			DataViewPlayer.Init(Race.PlayerStatistics.Winner,
				Race.PlayerStatistics.PlayerName,
				Race.PlayerStatistics.PlayerCar,
				Race.PlayerStatistics.TimeEnd, (this.settings.Profile.IsClanMember ? (int?)this.settings.Profile.Clan : null),
				false, Race.PlayerStatistics.RaceDistance, Race.PlayerStatistics.RaceRecord);
		}
	}

	private IEnumerator ChangeRaceResultScreen()
	{
		// Keeps the first panel on screen for two seconds before it animates out.
		yield return new WaitForSeconds(2f);

		SubPanelFirst.HideAnimated();
		SubPanelSecond.ShowAnimated();

		// The buttons are configured again after the swap and only then made usable.
		this.ConfigureFacebookButton();
		this.ConfigureStatsButton();
		this.ConfigureRCButton();
		this.ConfigureLastTwoButtons();

		ButtonsCanInteract = true;
		uiScreen.backButton = MapButtonDisabler.gameObject;
	}

	private void OnAwardsPressed()
	{
		uiScreen.AnimateHide(OnHided);
	}

	/// <summary>
	/// Runs after the hide animation ends. The awards screen is created, and once its creation
	/// callback fires this screen animates back in.
	/// </summary>
	private void OnHided()
	{
		UIScreenStaticManager.InstantiateScreen<UIScreen>("Screen-RaceResults-Awards", null, delegate(UIScreen screen)
		{
			uiScreen.AnimateShow();
		});
	}

	/// <summary>
	/// When true, two-car races keep the listed buttons disabled until the second sub panel is
	/// shown.
	/// </summary>
	[SerializeField] bool DisableButtonsWhileFirstSubPanel = true;

	[SerializeField]
	private UILabel LabelRoadLength;

	[SerializeField]
	private ScreenRaceResultsPlayerData DataViewPlayer;

	[SerializeField]
	private ScreenRaceResultsPlayerData DataViewOpponent;

	[SerializeField]
	private ScreenRaceResultsSubPanel SubPanelFirst;

	[SerializeField]
	private ScreenRaceResultsSubPanel SubPanelSecond;

	[SerializeField]
	private ScreenRaceResultsSubPanel SubPanelAlone;

	[SerializeField]
	private List<UIButtonAnimatedDisabler> DisablingButtonsList;

	/// <summary>
	/// Guards for OnActivated and OnShown. Nothing here resets them.
	/// </summary>
	private bool activated = false;

	private bool shown = false;
}
