/*
 * Adds completion and identity helpers for achievements, along with an equality comparer. Both
 * treat an achievement's key as its type plus its optional value.
 */
using System.Collections.Generic;
using EVTELIX.Network.Thrift.Model;

public static class AchievementExtension
{
	public static bool IsCompleted(this Achievement achievement)
	{
		// An achievement with neither progress field set counts as completed.
		return (!achievement.__isset.progress && !achievement.__isset.maxProgress) ||
			achievement.Progress >= achievement.MaxProgress;
	}
		
	public static bool IsNewAndCompleted(this Achievement achievement)
	{
		return achievement.IsNew && IsCompleted(achievement);
	}

	public static string Prefix(this Achievement a)
	{
		return a.Type + (a.__isset.value ? "-" + a.Value : string.Empty);
	}
}

public class AchievementComparer : EqualityComparer<Achievement>
{
	public override bool Equals(Achievement l, Achievement r)
	{
		return (l.Type == r.Type) && (l.__isset.value == r.__isset.value) && (!l.__isset.value || l.Value == r.Value);
	}

	/// <summary>
	/// XORs the value into the type code only when it is set, which matches Equals, since that
	/// compares values only when both sides have one.
	/// </summary>
	public override int GetHashCode(Achievement a)
	{
		int code = (int)a.Type;
		if (a.__isset.value)
		{
			code ^= a.Value;
		}
		return code.GetHashCode();
	}
}
