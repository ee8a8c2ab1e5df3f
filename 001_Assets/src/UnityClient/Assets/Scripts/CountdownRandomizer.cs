/*
 * Forwards a request to randomize the countdown speed to the assigned drag-race HUD.
 */
using UnityEngine;

public class CountdownRandomizer : MonoBehaviour
{
	[SerializeField]
	private DragRaceHud hud;

	public void RandomizeCountdownSpeed()
	{
		hud.RandomizeCountdownSpeed();
	}
}
