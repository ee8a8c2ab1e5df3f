using UnityEngine;

// The wind streaks around a race car: hidden until CarDragRace.notifyAsPlayerCar enables them on the player's car.
public class VfxWind : MonoBehaviour
{
	private bool _enabled;

	void Awake()
	{
		SetEffectsActive(_enabled);
	}

	public void Enable()
	{
		_enabled = true;
		SetEffectsActive(true);
	}

	private void SetEffectsActive(bool active)
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive(active);
	}
}
