/*
 * Decides whether a crew member is still cooling down by measuring the time since its last use
 * against server time.
 */
using System;
using EVTELIX.Network.Thrift.Model;

public static class CrewMemberExtension
{
    /// <summary>
    /// Sleeping while fewer seconds have passed than the cooldown; for example, 100 seconds after
    /// use with a 300-second cooldown.
    /// </summary>
    public static bool IsSleeping(this CrewMember crewMember, DateTime currentServerTime)
    {
        return crewMember.GetTimeSinceLastUsage(currentServerTime).TotalSeconds < crewMember.CooldownInSeconds;
    }

    public static TimeSpan GetTimeSinceLastUsage(this CrewMember crewMember, DateTime currentServerTime)
    {
        return currentServerTime - DateUtils.FromUnixTimestamp(crewMember.LastUseTime);
    }
}
