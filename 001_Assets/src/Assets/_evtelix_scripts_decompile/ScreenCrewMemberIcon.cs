/*
 * Shows one crew member slot and its sleep state. The member property fetches the profile's member
 * of the configured speciality and caches it, treating a locked member as null. Refresh clears
 * that cache, fetches again and sets up the slot. Update shows the remaining cooldown each frame
 * while the member sleeps, and RefreshAll refreshes every icon in the scene.
 */
using System;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class ScreenCrewMemberIcon : MonoBehaviour
{
    [Inject]
    private Settings _settings;

    private CrewMember _member;

	public CrewSpeciality speciality = CrewSpeciality.RACER;

	public GameObject sleepObject;

	public UILabel labelSleepLeft;

	private CrewMember member
	{
		get
		{
			if (this._member == null && this._settings != null && this._settings.Profile != null)
			{
				this._member = this._settings.Profile.GetCrewMember(this.speciality);
				if (!this._settings.Profile.Locks.IsCrewMemberUnlocked(this._member))
				{
					this._member = null;
				}
			}
			return this._member;
		}
	}

	private void Start()
	{
		DependencyInjector.Inject(this);
		this.Refresh();
	}

    /// <returns>true if member was changed, otherwise false</returns>
    public bool Refresh()
	{
		CrewMember crewMember = this._member;
		this._member = null;
		// Compares the old cached member with a freshly fetched one. A slot that had no member
		// before never reports a change, even if a member is found now.
		bool flag = crewMember != null && !crewMember.Equals(this.member);
		if (this.member == null)
		{
			UnlockableButton component = base.GetComponent<UnlockableButton>();
			if (component != null)
			{
				// With no member, any UnlockableButton on the same object is forced to stay
				// locked.
				component.neverUnlock = true;
				component.LockCheck();
			}
			this.sleepObject.SetActive(true);
			this.labelSleepLeft.text = Localization.instance.Get("errorLabelUnavailable");
		}
		else
		{
			this.sleepObject.SetActive(true);
			this.labelSleepLeft.text = string.Empty;
		}
		return flag;
	}

	public bool IsMemberAvailable()
	{
		return this.member != null;
	}

	public bool IsMemberSleeps()
	{
		return this.member == null || CrewMemberExtension.IsSleeping(this.member, this._settings.CurrentServerTime);
	}

	private TimeSpan GetSleepTimeLeft()
	{
		// Remaining time is the member's cooldown minus the time since its last use, measured
		// against server time; without a member a very large span is returned.
		return (this.member == null) ? TimeSpan.FromSeconds(2.147483647E+09) : (TimeSpan.FromSeconds((double)this.member.CooldownInSeconds) - CrewMemberExtension.GetTimeSinceLastUsage(this.member, this._settings.CurrentServerTime));
	}

	private void Update()
	{
		if (this.member == null)
		{
			return;
		}
		this.sleepObject.SetActive(this.IsMemberSleeps());
		if (this.sleepObject.activeSelf)
		{
			this.labelSleepLeft.text = DateUtils.FormatHMS(this.GetSleepTimeLeft());
		}
	}

	public static bool RefreshAll()
	{
		bool result = false;
		foreach (object obj in FindObjectsOfType(typeof(ScreenCrewMemberIcon)))
		{
			ScreenCrewMemberIcon screenCrewMemberIcon = (ScreenCrewMemberIcon)obj;
			if (screenCrewMemberIcon.Refresh())
			{
				result = true;
			}
		}
		return result;
	}
}
