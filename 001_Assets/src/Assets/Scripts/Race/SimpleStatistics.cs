/*
 * Records gear shifts and nitro windows during a drag race as SwitchData entries, with positions
 * stored as fractions of the race distance. UpdateStatistics is driven with the car's position on
 * each update. The nitro entry's index is kept so its length can be filled in when nitro stops or
 * the car finishes.
 */
using System.Collections.Generic;
using EVTELIX;
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public class SimpleStatistics : MonoBehaviour
{
	[Inject] protected EVTELIX.Settings settings;

	protected float RaceDistanceInMeters;
	protected CarDragRace DragRaceCar;
	private bool nitroOn;
	private int lastGear;
	private int nitroIndex;
	private float startTime;
	private float nitroStartPos;

	public string PlayerName { get; private set; }

	public Distance RaceDistance 
	{
		get { return RaceDistanceInMeters.RoundUp(); }
	}

	public List<SwitchData> SwitchDataList { get; private set; }

	public virtual void Awake()
	{
		DependencyInjector.Inject(this);
	}

	public void Init(CarDragRace playerCar, string playerName)
	{
		PlayerName = playerName;
		DragRaceCar = playerCar;
		SwitchDataList = new List<SwitchData>();
	}

	public virtual void FullReset()
	{
	    DragRaceCar = null;
		Reset();
	}

	public virtual void Reset()
	{
	    // Starting at gear 1 means the first entry is written on the first change away from it.
	    lastGear = 1;
		nitroOn = false;
		// GetTime counts from here, so times are relative to the last Reset, which CarStart
		// performs.
		startTime = Time.time;
		nitroStartPos = 0;
		SwitchDataList.Clear();
	}

	public virtual void CarStart(float distanceInMeters)
	{
		Reset();
		RaceDistanceInMeters = distanceInMeters;
	}

	public void CarFinish()
	{
		if (nitroOn)
			SwitchDataList[nitroIndex].lengthPercents = 1f - SwitchDataList[nitroIndex].relativePosition;
	}

	protected float GetTime()
	{
		return Time.time - startTime;
	}

	protected float GetSpeed(PelvaLix.Car pelvaLix)
	{
		return Options.IsMetric ? pelvaLix.speedKMH : pelvaLix.speedMPH;
	}

	protected SwitchData GetNitroSwitchData(PelvaLix.Car pelvaLix, float playerPos)
	{
		return new SwitchData(playerPos / RaceDistanceInMeters, 0f, GetTime(), GetSpeed(pelvaLix), Mathf.CeilToInt(pelvaLix.rpm));
	}

	protected SwitchData GetGearSwitchData(PelvaLix.Car pelvaLix, float playerPos, Grade grade)
	{
		return new SwitchData(playerPos / RaceDistanceInMeters, GetTime(), GetSpeed(pelvaLix), Mathf.CeilToInt(pelvaLix.rpm), grade);
	}

	public void UpdateStatistics(float playerPos, Grade grade, bool carFinished)
	{
		// Gear changes after the finish are ignored, but nitro transitions are still tracked.
		if (!carFinished && lastGear != DragRaceCar.pelvaLix.gear)
		{
			lastGear = DragRaceCar.pelvaLix.gear;

			SwitchData switchData = GetGearSwitchData(DragRaceCar.pelvaLix, playerPos, grade);
			SwitchDataList.Add(switchData);
		}

		if (nitroOn != DragRaceCar.IsTurboChargeActive())
			UpdatePlayerNitro(playerPos);
	}

	private void UpdatePlayerNitro(float playerPos)
	{
		nitroOn = DragRaceCar.IsTurboChargeActive();

		if (nitroOn)
		{
			nitroStartPos = playerPos;
			nitroIndex = SwitchDataList.Count;

			SwitchData switchData = GetNitroSwitchData(DragRaceCar.pelvaLix, playerPos);
			SwitchDataList.Add(switchData);
		}
		else
		{
			// Length is a fraction of the race: on at 100 m and off at 200 m in a 400 m race gives
			// 0.25.
			SwitchDataList[nitroIndex].lengthPercents = (playerPos - nitroStartPos) / RaceDistanceInMeters;
		}
	}
}
