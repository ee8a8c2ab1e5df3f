/*
 * Enables child AudioSources while the player's race runs and disables them once the player
 * controller reports it ended. The sources are touched only when that state flips.
 */
using UnityEngine;
public class EnvironmentSoundGroup : MonoBehaviour
{
	[Inject]
	private EnvironmentManager environmentManager;
	private RaceEnvironment raceEnv;
	private bool isEnded;
	private void Start()
	{
		this.Inject();
		this.raceEnv = this.environmentManager.GetRaceEnvironment();
	}
	private void Update()
	{
		// isEnded starts false, so this acts as change detection and nothing happens until the
		// ended state differs.
		if (this.raceEnv != null && this.raceEnv.playerController != null && this.isEnded != this.raceEnv.playerController.IsEnded())
		{
			this.isEnded = this.raceEnv.playerController.IsEnded();
			AudioSource[] componentsInChildren = base.GetComponentsInChildren<AudioSource>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				AudioSource audioSource = componentsInChildren[i];
				audioSource.enabled = !this.isEnded;
			}
		}
	}
}
