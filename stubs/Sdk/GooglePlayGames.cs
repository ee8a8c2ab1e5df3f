// Stand-in for the Google Play Games plugin for Unity (PlayGamesPlatform); sign-in itself is answered by UnityEngine.Social's local user, not signed in.
namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		public static void Activate()
		{
			if (DebugLogEnabled) UnityEngine.Debug.Log("[Play Games Plugin] Activated");
		}
	}
}
