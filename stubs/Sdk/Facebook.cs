// Stand-in for the Facebook SDK's share dialog (not available here): records each share and posts nothing.
using System.Collections.Generic;

namespace SdkStandIn
{
    public static class Facebook
    {
        public static readonly List<string> Shares = new List<string>();

        public static void Share(string url)
        {
            Shares.Add(url);
        }
    }
}
