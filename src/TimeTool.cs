using System;

/// <summary>
/// Unix timestamps in seconds. A DateTime without a kind is taken as local time, and timestamps
/// come back as local time.
/// </summary>
public static class TimeTool
{
    public static long DateTimeToTimestamp(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    public static DateTime TimestampToDateTime(string timestamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(long.Parse(timestamp)).LocalDateTime;
    }
}
