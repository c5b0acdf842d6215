// Stand-in for Google Play Billing, Play Games sign-in with its cloud snapshot, and the Play Store app (not available here): purchases answer unpaid, sign-in is local, the snapshot is a file.
using System;
using System.Collections.Generic;
using System.IO;

namespace SdkStandIn
{
    public static class Billing
    {
        public static readonly List<string> Calls = new List<string>();
        static readonly HashSet<string> subscriptions = new HashSet<string>();
        static bool payNext;

        // Tests only: the next purchase or subscription is paid instead of cancelled.
        public static void PayNextPurchaseForTest()
        {
            payNext = true;
        }

        public static void Purchase(string sku, bool subscription, Action paid, Action cancelled)
        {
            bool pay = payNext;
            payNext = false;
            Calls.Add((subscription ? "subscribe " : "buy ") + sku + (pay ? " paid" : " cancelled"));
            if (!pay)
            {
                cancelled();
                return;
            }
            if (subscription)
            {
                subscriptions.Add(sku);
            }
            paid();
        }

        public static bool HasSubscription(string sku)
        {
            return sku != null && subscriptions.Contains(sku);
        }
    }

    public static class PlayGames
    {
        public const string LocalPlayerId = "local-player";
        const string SnapshotFile = "cloud_snapshot.json";

        public static string PlayerId { get; private set; }
        public static bool SignedIn { get { return PlayerId != null; } }

        public static void SignIn()
        {
            PlayerId = LocalPlayerId;
        }

        public static void SaveSnapshot(string folder, string data)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, SnapshotFile), data);
        }

        // The saved data, or "" when nothing was saved yet.
        public static string LoadSnapshot(string folder)
        {
            string path = Path.Combine(folder, SnapshotFile);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }

    public static class PlayStore
    {
        public static readonly List<string> Calls = new List<string>();

        public static void OpenAppPage()
        {
            Calls.Add("open app page");
        }

        public static void ComposeEmail()
        {
            Calls.Add("compose email");
        }
    }
}
