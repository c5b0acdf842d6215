// Stand-in for the Adjust attribution SDK (not available here): sends nothing.
namespace SdkStandIn
{
    public static class Adjust
    {
        public static void TrackEvent(string eventName, string token, string value) { }

        public static void TrackRevenue(string eventName, string token, double amount, string currency) { }
    }
}
