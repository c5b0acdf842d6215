// Stand-in for Google AdMob (not available here): ads load at once; a rewarded video is blank and reported watched.
using System;

namespace SdkStandIn
{
    public static class AdMob
    {
        public static bool RewardedReady { get; private set; }
        public static bool InterstitialReady { get; private set; }

        public static void LoadRewarded()
        {
            RewardedReady = true;
        }

        public static void LoadInterstitial()
        {
            InterstitialReady = true;
        }

        // Plays the loaded video (blank) to its end; false when none is loaded.
        public static bool ShowRewarded(string placement, Action watched)
        {
            if (!RewardedReady)
            {
                return false;
            }
            RewardedReady = false;
            watched();
            return true;
        }

        public static bool ShowInterstitial()
        {
            if (!InterstitialReady)
            {
                return false;
            }
            InterstitialReady = false;
            return true;
        }
    }
}
