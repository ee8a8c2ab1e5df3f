/*
 * Base for AI drivers: Init must run before Car or GearUp, because both read the CarDragRace
 * component it caches; subclasses override FixedTick and one SetRaceData overload.
 */
using EVTELIX.Network.Thrift.Model;
using UnityEngine;

public abstract class AiController : MonoBehaviour
{
	protected CarDragRace CarDr;
	
	protected PELVALIXCar Car
	{
		get { return CarDr.pelvaLix; }
	}

	protected void Init()
	{
		CarDr = GetComponent<CarDragRace>();
	}
	
	protected void GearUp()
	{
		CarDr.GearUp();
		CarDr.Sound.PlayGearSound();
	}

	public virtual void FixedTick(int tick){}

	public virtual void SetRaceData(RaceDetails data)
	{
	}
	
	public virtual void SetRaceData(float[] data, Distance dist)
	{
	}
}
