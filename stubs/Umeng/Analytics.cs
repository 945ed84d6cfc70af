// Stand-in for the Umeng analytics SDK (Umeng): prints each call and event it receives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    /// <summary>
    /// Each call only prints a line to the console. The Umeng SDK instead records the call and
    /// reports its events to the Umeng analytics service.
    /// </summary>
    public static class Analytics
    {
        private static void Print(string text)
        {
            Console.WriteLine("Umeng " + text);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Print("Start " + appKey + " " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Print("SetLogEnabled " + value);
        }

        public static void Event(string eventId)
        {
            Print("Event " + eventId);
        }

        public static void Event(string eventId, string label)
        {
            Print("Event " + eventId + " " + label);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Print("Event " + eventId + " {" + string.Join(", ", attributes.Select(p => p.Key + "=" + p.Value)) + "}");
        }

        public static void onPause()
        {
            Print("onPause");
        }

        public static void onResume()
        {
            Print("onResume");
        }

        public static void onKillProcess()
        {
            Print("onKillProcess");
        }
    }
}
