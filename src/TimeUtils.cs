using System;

public static class TimeUtils
{
    /// <summary>
    /// Unix seconds.
    /// </summary>
    public static long ConvertDataTimeToLong(DateTime time)
    {
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }

    /// <summary>
    /// The seconds from a Unix stamp until now.
    /// </summary>
    public static long SecondsSince(long stamp)
    {
        return DateTimeOffset.Now.ToUnixTimeSeconds() - stamp;
    }

    /// <summary>
    /// Seconds as hh:mm:ss.
    /// </summary>
    public static string getTime(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }
}
