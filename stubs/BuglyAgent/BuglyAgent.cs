// Stand-in for the Bugly crash reporting SDK (BuglyAgent): prints each call it receives.
using System;

public static class BuglyAgent
{
    public static void ConfigDebugMode(bool enable)
    {
        Console.WriteLine("BuglyAgent ConfigDebugMode " + enable);
    }

    public static void InitWithAppId(string appId)
    {
        Console.WriteLine("BuglyAgent InitWithAppId " + appId);
    }

    public static void EnableExceptionHandler()
    {
        Console.WriteLine("BuglyAgent EnableExceptionHandler");
    }
}
