using System;
using SdkStandIn;
using UnityEngine;

namespace SDK
{
    /// <summary>AdMob rewarded videos and interstitials as the game calls them.</summary>
    public class AdmobSDK
    {
        public void loadADRewardVideo()
        {
            AdMob.LoadRewarded();
        }

        public bool rewardVideoEnable()
        {
            return AdMob.RewardedReady;
        }

        /// <summary>Plays a rewarded video; watched is called on the next frame. The next video is loaded after it.</summary>
        public void ShowVideo(Action watched, AdvertisementType type)
        {
            bool shown = AdMob.ShowRewarded(type.ToString(), () => SDKCallbacks.Later(() =>
            {
                if (watched != null)
                {
                    watched();
                }
            }));
            Debug.Log(shown ? "SDK: rewarded video watched: " + type : "SDK: no rewarded video loaded");
            AdMob.LoadRewarded();
        }

        public void loadADInterstitialVideo()
        {
            AdMob.LoadInterstitial();
        }

        public void ShowInterstitial()
        {
            Debug.Log(AdMob.ShowInterstitial() ? "SDK: interstitial shown" : "SDK: no interstitial loaded");
        }
    }
}
