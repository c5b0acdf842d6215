// Stand-in for OneSignal push notifications (not available here): sends nothing.
namespace SdkStandIn
{
    public static class OneSignal
    {
        public static void PostNotification(string language, string text, long delaySeconds) { }
    }
}
