// Stand-in for the GameAnalytics SDK (not available here): records each design event and sends nothing.
using System.Collections.Generic;

namespace SdkStandIn
{
    public static class GameAnalytics
    {
        public static readonly List<string> Events = new List<string>();

        public static void NewDesignEvent(string eventId)
        {
            Events.Add(eventId);
        }

        public static void NewDesignEvent(string eventId, float value)
        {
            Events.Add(eventId + "=" + value);
        }
    }
}
