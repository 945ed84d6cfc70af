// Stand-in for the EventDispatch library and the EventMsg namespace: the global dispatcher prints
// each event it gets, as no listener of it is here.
using System;

namespace EventMsg
{
    /// <summary>
    /// Marks the namespace, which the scripts only import.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace EventDispatch
{
    public class Event
    {
        public Event(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }
        public object Value { get; set; }
    }

    public class EventDispatcher
    {
        private static readonly EventDispatcher global = new EventDispatcher();

        public static EventDispatcher GlobalDispatcher()
        {
            return global;
        }

        public void DispatchEvent(Event e)
        {
            Console.WriteLine("EventDispatch " + e.Type + (e.Value != null ? " " + e.Value : ""));
        }
    }
}
