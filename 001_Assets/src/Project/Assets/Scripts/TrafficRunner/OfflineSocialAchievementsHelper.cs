/*
 * Achievement helper that reports successful activation at once, doing nothing else.
 */
using System;

public class OfflineSocialAchievementsHelper : SocialAchievementsHelper
{
	public override void Activate(Action<bool> callback)
	{
		callback(true);
	}
}
