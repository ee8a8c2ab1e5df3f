/*
 * All instances share the clip and asset name that setupStarterSound takes from a CarGarage; a
 * click plays the clip, if one is set, at this instance's volume.
 */
using UnityEngine;

public class StarterSound : MonoBehaviour
{
	private static AudioClip _starterSound;
	public float volume = 1f;
	
	public static string assetName
	{
		get;
		private set;
	}
	
	public static void setupStarterSound( CarGarage car )
	{
		assetName = car.name;
		_starterSound = car.starterSound;
	}
	
	void OnClick()
	{
		if( _starterSound != null )
		{
			UndestroyableSound.PlaySound( _starterSound, volume );
		}
	}
}
