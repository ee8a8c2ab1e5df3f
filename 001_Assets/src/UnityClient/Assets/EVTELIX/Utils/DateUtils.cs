/*
 * Converts between Unix seconds and local DateTime through a UTC epoch, and formats durations as
 * hours, minutes and seconds.
 */
using System;

// Server times are Unix timestamps in seconds.
public static class DateUtils
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime FromUnixTimestamp(int timestamp)
    {
        return Epoch.AddSeconds(timestamp).ToLocalTime();
    }

    public static int ToUnixTimestamp(this DateTime dateTime)
    {
        return (int)(dateTime.ToUniversalTime() - Epoch).TotalSeconds;
    }

    public static string FormatHMS(TimeSpan time)
    {
        // Hours do not wrap at 24: 26 h 5 min 3 s prints as 26:05:03.
        return string.Format("{0}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }
}
