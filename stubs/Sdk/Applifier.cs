// Stand-in for the Applifier Impact (video ads) Unity plugin: there is never a campaign to show.
using System;

public static class ApplifierImpactMobile
{
	public static bool canShowCampaigns() { return false; }

	public static bool canShowImpact() { return false; }

	// No video ever completes, so the delegate is never called.
	public static void setVideoCompletedDelegate(Action<string, bool> onVideoCompleted) { }

	public static bool showImpact(string rewardItemKey) { return false; }
}
