/*
 * One button in the promoter event grid. Init stores the owning controller, the event type and its
 * availability, and sets the name from localization keyed by the type name. It shows only the
 * child icon whose name is Icon- plus that type name and tints unavailable buttons grey. Clicks go
 * back to the controller's SelectEvent, which sets selected on every button.
 */
using System;
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;
using EventType = EVTELIX.Network.Thrift.Model.EventType;

public class ScreenPromoterEvent : MonoBehaviour
{
    [SerializeField]
    private GameObject backgroundSelected;

    [SerializeField]
	private UIWidget iconCircle;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private Transform iconsContainerTransform;

	private ScreenCrewMemberPromoterController _controller;

	private bool _selected;

	private EventType _eventType;

	private bool _availableForCreating;

	public EventType eventType
	{
		get
		{
			return this._eventType;
		}
	}

	public bool AvailableForCreating
	{
		get
		{
			return this._availableForCreating;
		}
	}

	public string eventName
	{
		get
		{
			// Returns the localized label text, so the controller's Create description uses the
			// displayed name.
			return this.labelName.text;
		}
	}

	public void Init(ScreenCrewMemberPromoterController controller, EventType initEventType, bool available)
	{
		this._controller = controller;
		this._eventType = initEventType;
		this._availableForCreating = available;
		this.labelName.text = Localization.instance.Get(this._eventType.ToString());
		foreach (Transform transform in this.iconsContainerTransform)
		{
			transform.gameObject.SetActive(transform.name.Replace("Icon-", string.Empty).Equals(this._eventType.ToString()));
		}
		if (!this.AvailableForCreating)
		{
			List<UIWidget> allChildrenByType = base.gameObject.GetAllChildrenByType<UIWidget>();
			using (List<UIWidget>.Enumerator enumerator2 = allChildrenByType.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					UIWidget uiwidget = enumerator2.Current;
					uiwidget.color = Color.grey;
				}
			}
		}
	}

	public bool selected
	{
		get
		{
			return this._selected;
		}
		set
		{
			this._selected = value;
			this.backgroundSelected.SetActive(this._selected);
			if (this.AvailableForCreating)
			{
				// Only available buttons change their circle tint, so unavailable ones keep their
				// grey; the selected background still toggles for all buttons.
				this.iconCircle.color = ((!this._selected) ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white);
			}
		}
	}

	private void OnClick()
	{
		this._controller.SelectEvent(this);
	}
}
