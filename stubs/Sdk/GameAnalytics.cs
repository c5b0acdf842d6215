// Stand-in for the GameAnalytics SDK (not available here): sends nothing.
namespace SdkStandIn
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventId) { }

        public static void NewDesignEvent(string eventId, float value) { }
    }
}
