/*
 * Screen that lets the promoter crew member create a special event for the current car. On
 * activation it builds one ScreenPromoterEvent button per entry of a fixed list of event types,
 * lays them out in a grid of four per row, and selects the first. SelectEvent updates the
 * description label and the action button. Pressing create checks availability again, goes through
 * a popup while the promoter sleeps, then asks CrewManager to create the event and refreshes any
 * MapPanel.
 */
using System;
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using EventType = EVTELIX.Network.Thrift.Model.EventType;

public class ScreenCrewMemberPromoterController : UIScreenAbstractController
{
    [Inject]
    private Settings _settings;

	[Inject]
	private UIAssetManager _uiAssetManager;

	[Inject]
	private CrewManager crewManager;

	[SerializeField]
	private ScreenCrewMemberIcon memberIcon;

	[SerializeField]
	private Transform listContainerTransform;

	[SerializeField]
	private UIDraggablePanel draggablePanel;

	[SerializeField]
	private UILabel labelActionDescription;

	[SerializeField]
	private UIButtonAnimatedDisabler buttonActionDisabler;

	private List<ScreenPromoterEvent> _eventButtons;

	/// <summary>
	/// The order here is the on-screen order and decides which button is selected first.
	/// </summary>
	private static readonly EventType[] _possibleEventTypes = new EventType[]
	{
		EventType.CLAN_F2F,
		EventType.CONSUMABLE_CHASSIS_UPG_KIT,
		EventType.CONSUMABLE_CHIP_TUNING,
		EventType.CONSUMABLE_ENGINE_UPG_KIT,
		EventType.CONSUMABLE_FORCED_INDUCTION_KIT,
		EventType.CONSUMABLE_NITROUS_KIT,
		EventType.CONSUMABLE_TIRE_PREP,
		EventType.CONSUMABLE_TRANSMISSION_UPG_KIT,
		EventType.CONSUMABLE_WEIGHT_REDUCTION_KIT
	};

	private EventType _selectedEventType = EventType.CLAN_F2F;

	protected override void OnActivated()
	{
		this.draggablePanel.enabled = false;
		this._eventButtons = new List<ScreenPromoterEvent>();
		GameObject prefab = this._uiAssetManager.GetPrefab("Element-PromoterEvent");
		EventType[] possibleEventTypes = ScreenCrewMemberPromoterController._possibleEventTypes;
		for (int i = 0; i < possibleEventTypes.Length; i++)
		{
			EventType initEventType = possibleEventTypes[i];
			GameObject gameObject = prefab.Instantiate(this.listContainerTransform);
			ScreenPromoterEvent component = gameObject.GetComponent<ScreenPromoterEvent>();
			component.Init(this, initEventType, this.IsPromoterEventAvailable(initEventType));
			this._eventButtons.Add(component);
		}
		Vector3 localPosition = Vector3.zero;
		// The row count sets the top y. Nine types give ceil(9 / 4) = 3 rows, so the grid starts
		// at 250 and dragging is enabled; one row starts at 0 and two rows at 140.
		int num = Mathf.CeilToInt((float)this._eventButtons.Count / 4f);
		float num2;
		if (num <= 1)
		{
			num2 = 0f;
		}
		else if (num == 2)
		{
			num2 = 140f;
		}
		else
		{
			num2 = 250f;
			this.draggablePanel.enabled = true;
		}
		int num3 = 0;
		using (List<ScreenPromoterEvent>.Enumerator enumerator = this._eventButtons.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ScreenPromoterEvent screenPromoterEvent = enumerator.Current;
				// For example, index 5 lands in row 1, column 1: x = -345 + 230 = -115, y = top -
				// 280.
				int num4 = Mathf.FloorToInt((float)num3 / 4f);
				int num5 = num3 % 4;
				localPosition.x = -345f + (float)num5 * 230f;
				localPosition.y = num2 + (float)num4 * -280f;
				screenPromoterEvent.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
				screenPromoterEvent.transform.localPosition = localPosition;
				num3++;
			}
		}
		this.buttonActionDisabler.SetEnabled(true);
		this.SelectEvent(this._eventButtons[0]);
	}

	/// <summary>
	/// Requires a promoter who exists, the promoter unlock, and the unlock for the event's group.
	/// CLAN_F2F is only available when the car already has that event in the completed state; any
	/// other type is only available when the car has no event of that type yet.
	/// </summary>
	private bool IsPromoterEventAvailable(EventType eventType)
	{
		if (this._settings.Profile.GetCrewMember(CrewSpeciality.PROMOTER) == null)
		{
			return false;
		}
		if (!this._settings.Profile.Locks.IsUnlocked(UnlockableContent.CREW_PROMOTER))
		{
			return false;
		}
		if (eventType == EventType.CLAN_F2F && !this._settings.Profile.Locks.IsUnlocked(UnlockableContent.EVENT_GROUP_DAILY))
		{
			return false;
		}
		if (eventType != EventType.CLAN_F2F && !this._settings.Profile.Locks.IsUnlocked(UnlockableContent.EVENT_GROUP_CONSUMABLE))
		{
			return false;
		}
		if (eventType == EventType.CLAN_F2F)
		{
			using (IEnumerator<GameEvent> enumerator = this._settings.Profile.PlayerCars.CurrentCar.Events.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					GameEvent current = enumerator.Current;
					if (current.Type == eventType)
					{
						return current.State == EventState.COMPLETED;
					}
				}
			}
			return false;
		}
		using (IEnumerator<GameEvent> enumerator2 = this._settings.Profile.PlayerCars.CurrentCar.Events.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				if (enumerator2.Current.Type == eventType)
				{
					return false;
				}
			}
		}
		return true;
	}

	public void SelectEvent(ScreenPromoterEvent eventButton)
	{
		this._selectedEventType = eventButton.eventType;
        foreach (var screenPromoterEvent in _eventButtons)
		{
            screenPromoterEvent.selected = (screenPromoterEvent.eventType == this._selectedEventType);
		}
		if (eventButton.AvailableForCreating)
		{
			this.labelActionDescription.text = "Create " + eventButton.eventName;
		}
		else
		{
			this.labelActionDescription.text = Localization.instance.Get("labelNoSpecialEventsAvailable");
		}
		this.buttonActionDisabler.SetEnabled(eventButton.AvailableForCreating);
	}

	private void OnCreateEventPressed()
	{
		if (!this.IsPromoterEventAvailable(this._selectedEventType))
		{
			return;
		}
		// A sleeping promoter goes through the not-enough popup, which is given DoCreateEvent as
		// its callback; an awake promoter creates the event at once with an empty Price.
		if (this.memberIcon.IsMemberAvailable())
		{
			if (this.memberIcon.IsMemberSleeps())
			{
				UIScreenStaticManager.ShowNotEnoughPopup(new Price(), this._settings.Profile.PlayerCars.CurrentCar.StockCar, CrewSpeciality.PROMOTER, new Action<Price>(this.DoCreateEvent), null);
			}
			else
			{
				this.DoCreateEvent(new Price());
			}
		}
		else
		{
			UIScreenStaticManager.Alert(Localization.instance.Get("errorLabelCrewMemberNotAvailable"));
		}
	}

	private void DoCreateEvent(Price price)
	{
		// On success the map is refreshed and the screen closed, and all crew icons are refreshed
		// only after deactivation; on failure only the map is refreshed.
		this.crewManager.UseCrewPromoter(this._settings.Profile, this._settings.Profile.PlayerCars.CurrentCar, price, this._selectedEventType, delegate
		{
			MapPanel mapPanel = FindObjectOfType(typeof(MapPanel)) as MapPanel;
			if (mapPanel != null)
			{
				mapPanel.Refresh();
			}
			base.uiScreen.Deactivate(delegate
			{
                ScreenCrewMemberIcon.RefreshAll();
			});
		}, delegate
		{
			MapPanel mapPanel = FindObjectOfType(typeof(MapPanel)) as MapPanel;
			if (mapPanel != null)
			{
				mapPanel.Refresh();
			}
		});
	}
}
