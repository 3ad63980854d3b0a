using System;

/// <summary>
/// The current time and conversions to and from Unix milliseconds.
/// </summary>
public static class DateManager
{
    private static readonly DateTime s_unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime Now { get { return DateTime.Now; } }

    /// <summary>
    /// Unspecified times count as local, as in DateTime.ToUniversalTime.
    /// </summary>
    public static double DateTimeToUnixTimestampMilliseconds(DateTime a_dateTime)
    {
        long ticks = a_dateTime.ToUniversalTime().Ticks - s_unixEpoch.Ticks;
        // Whole milliseconds are divided as integers, so they come out exact.
        return ticks / TimeSpan.TicksPerMillisecond + (double)(ticks % TimeSpan.TicksPerMillisecond) / TimeSpan.TicksPerMillisecond;
    }

    /// <summary>
    /// Returns local time, the kind Convert.ToDateTime gives, so a time read that way comes back equal.
    /// </summary>
    public static DateTime UnixTimeStampMillisecondsToDateTime(double a_timestamp)
    {
        // Whole and fractional milliseconds are turned into ticks apart, so whole values stay exact.
        double wholeMilliseconds = Math.Floor(a_timestamp);
        long ticks = (long)wholeMilliseconds * TimeSpan.TicksPerMillisecond
            + (long)Math.Round((a_timestamp - wholeMilliseconds) * TimeSpan.TicksPerMillisecond);
        return new DateTime(s_unixEpoch.Ticks + ticks, DateTimeKind.Utc).ToLocalTime();
    }
}
