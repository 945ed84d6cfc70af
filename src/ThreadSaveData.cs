using System.Collections.Generic;
using System.Timers;

/// <summary>
/// Calls the handler every ms milliseconds on a timer thread, for as long as the program runs.
/// </summary>
public static class ThreadSaveData
{
    private static readonly List<Timer> timers = new List<Timer>();

    public static void loop(ElapsedEventHandler handler, int ms)
    {
        Timer timer = new Timer(ms);
        timer.Elapsed += handler;
        timer.Start();
        lock (timers)
        {
            timers.Add(timer);
        }
    }
}
