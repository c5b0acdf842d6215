/*
 * Forwards Adjust tracking through one shared wrapper. AdjustEventKey holds the event names with
 * their tokens and sends every event through a single AdjustSDK instance. That instance's virtual
 * methods pass the event on to Adjust's event or revenue tracking.
 */
using SdkStandIn;

namespace SDK
{
    /// <summary>Adjust tracking on Android; AdjustSDKIOS overrides it with the iOS native calls.</summary>
    public class AdjustSDK
    {
        /// <summary>
        /// Only the event name, token, amount and currency reach Adjust's revenue call.
        /// </summary>
        public virtual void TracePay(string eventName, string token, double value, string currencyName, string EventValue)
        {
            Adjust.TrackRevenue(eventName, token, value, currencyName);
        }

        public virtual void TraceEvent(string eventName, string token, string value)
        {
            Adjust.TrackEvent(eventName, token, value);
        }
    }

    /// <summary>Adjust event names with their tokens, and the sending that AdjustManager uses.</summary>
    public static class AdjustEventKey
    {
        /// <summary>
        /// Created on first use of AdjustEventKey and typed as the base AdjustSDK, so both static
        /// sends run the two methods above.
        /// </summary>
        private static readonly AdjustSDK sdk = new AdjustSDK();

        /// <summary>
        /// The constants come in pairs, an event name followed by its token. Pass both members of
        /// one pair to the same call, because the token is what Adjust matches the event by.
        /// </summary>
        public const string iap = "iap";
        public const string iapToken = "token-iap";
        public const string iapevent = "iap_event";
        public const string iapeventToken = "token-iap-event";
        public const string iapuser = "iap_user";
        public const string iapuserToken = "token-iap-user";
        public const string LaunchEvent = "launch_event";
        public const string LaunchEventToken = "token-launch-event";
        public const string LaunchUser = "launch_user";
        public const string LaunchUserToken = "token-launch-user";
        public const string Tutorials = "tutorials";
        public const string TutorialsToken = "token-tutorials";
        public const string Login3DaysEvent = "login_3_days";
        public const string Login3DaysEventToken = "token-login-3-days";
        public const string RewardVideo = "reward_video";
        public const string RewardVideoToken = "token-reward-video";
        public const string RewardVideoUser = "reward_video_user";
        public const string RewardVideoUserToken = "token-reward-video-user";
        public const string ShareFB = "share_fb";
        public const string ShareFBToken = "token-share-fb";

        /// <summary>
        /// Meant for plain counted events; use PaySendEvent for purchases, so the amount and
        /// currency are recorded as revenue.
        /// </summary>
        public static void DirectSendEvent(string eventName, string token, string value)
        {
            sdk.TraceEvent(eventName, token, value);
        }

        public static void PaySendEvent(string eventName, string token, double value, string currencyName, string EventValue)
        {
            sdk.TracePay(eventName, token, value, currencyName, EventValue);
        }
    }
}
