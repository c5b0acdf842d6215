// Stand-in for the Adjust attribution SDK (not available here): records each event and sends nothing.
using System.Collections.Generic;

namespace SdkStandIn
{
    public static class Adjust
    {
        public static readonly List<string> Events = new List<string>();

        public static void TrackEvent(string eventName, string token, string value)
        {
            Events.Add(eventName + " [" + token + "] " + value);
        }

        public static void TrackRevenue(string eventName, string token, double amount, string currency)
        {
            Events.Add(eventName + " [" + token + "] " + amount + " " + currency);
        }
    }
}
