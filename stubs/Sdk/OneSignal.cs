// Stand-in for OneSignal push notifications (not available here): records each notification and sends nothing.
using System.Collections.Generic;

namespace SdkStandIn
{
    public static class OneSignal
    {
        public static readonly List<string> Notifications = new List<string>();

        public static void PostNotification(string language, string text, long delaySeconds)
        {
            Notifications.Add(language + " +" + delaySeconds + "s: " + text);
        }
    }
}
