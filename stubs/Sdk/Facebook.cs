// Stand-in for the Facebook SDK's share dialog (not available here): posts nothing.
namespace SdkStandIn
{
    public static class Facebook
    {
        public static void Share(string url) { }
    }
}
