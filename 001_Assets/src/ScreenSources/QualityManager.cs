using UnityEngine;

// Picks the texture and paint map resolution for the device's screen (Initializer calls Init at every scene start).
public static class QualityManager
{
	public static bool useHalfResolutionTextures;
	public static int paintMapSize = 1024;

	public static void Init()
	{
		useHalfResolutionTextures = Mathf.Max(Screen.width, Screen.height) < 1024;
		paintMapSize = useHalfResolutionTextures ? 512 : 1024;
	}
}
