/*
 * Sends GameAnalytics design events in four ways: as given, as a running total, once per device,
 * or without a value. Callers join a prefix ending in ':' with a stage id, sku or name. The
 * running totals and the once-only flags live in PlayerPrefs under "GA_" plus the full event name.
 * Because the key includes the suffix, each stage or sku keeps its own total and its own flag, and
 * both survive restarts on that device.
 */
using SdkStandIn;
using UnityEngine;

namespace SDK
{
    /// <summary>GameAnalytics event names (a stage id, sku or name is appended) and the ways of sending them.</summary>
    public static class GAEventKey
    {
        /// <summary>
        /// Prefixes ending in ':' need a suffix before sending. UseUpEp, SignSevenDayReward,
        /// SignSevenDayLastReward and the three gift-click names go out as they stand, and the
        /// RewardVideoNFinish names already carry their page.
        /// </summary>
        public const string APUse = "APUse:";
        public const string BPUse = "BPUse:";
        public const string MedkitUse = "MedkitUse:";
        public const string InvinciblekitUse = "InvinciblekitUse:";
        public const string InvincibleUse = "InvincibleUse:";
        public const string HoldBreathUse = "HoldBreathUse:";
        public const string AverageEndTime = "AverageEndTime:";
        public const string ConsumeGold = "ConsumeGold:";
        public const string ConsumeCoin = "ConsumeCoin:";
        public const string FirstConsumeCoin = "FirstConsumeCoin:";
        public const string UseUpEp = "UseUpEp";
        public const string PurchaseCoinNum = "PurchaseCoinNum:";
        public const string PurchaseCoinCount = "PurchaseCoinCount:";
        public const string PurchaseCoinClickCount = "PurchaseCoinClickCount:";
        public const string RewardStartCount = "RewardStartCount:";
        public const string RewardWinCount = "RewardWinCount:";
        public const string GiftDisplayCount = "GiftDisplayCount:";
        public const string GiftClickCount = "GiftClickCount:";
        public const string GiftPurchasedCount = "GiftPurchasedCount:";
        public const string SignSevenDayReward = "SignSevenDayReward";
        public const string SignSevenDayLastReward = "SignSevenDayLastReward";
        public const string StartCout = "StageStart:";
        public const string WinCout = "StageWin:";
        public const string LoseCout = "StageLose:";
        public const string StartCoutDR = "StageStartDaily:";
        public const string WinCoutDR = "StageWinDaily:";
        public const string LoseCoutDR = "StageLoseDaily:";
        public const string RewardVideo1Finish = "RewardVideoFinish:MainPage";
        public const string RewardVideo2Finish = "RewardVideoFinish:TaskPage";
        public const string RewardVideo3Finish = "RewardVideoFinish:EnergyPop";
        public const string RewardVideo4Finish = "RewardVideoFinish:TaskRandom";
        public const string RewardVideo5Finish = "RewardVideoFinish:DoubleReward";
        public const string RewardVideo6Finish = "RewardVideoFinish:StoreGem";
        public const string RewardVideo7Finish = "RewardVideoFinish:StoreGold";
        public const string RewardVideo8Finish = "RewardVideoFinish:CoinNotEnough";
        public const string UpgradePartFaster = "UpgradePartFaster:";
        public const string WeaponTryOFF = "WeaponTry:";
        public const string WeaponBuy = "WeaponBuy:";
        public const string VIPGiftClick = "VipGiftClick";
        public const string CloseAdGiftClick = "CloseAdGiftClick";
        public const string CloseAdGiftBuy = "CloseAdGiftBuy";

        /// <summary>Sends the value as it is.</summary>
        public static void DirectSendEvent(string eventName, float value)
        {
            GameAnalytics.NewDesignEvent(eventName, value);
        }

        /// <summary>Adds the value to the device's running total for the event and sends the total.</summary>
        public static void CalculateSendEvent(string eventName, float value)
        {
            // A missing key reads as 0, so the first call sends the value itself. With 3 stored
            // and value 2, 5 is saved and then sent.
            float total = PlayerPrefs.GetFloat("GA_" + eventName, 0f) + value;
            PlayerPrefs.SetFloat("GA_" + eventName, total);
            // GameAnalytics receives the cumulative total rather than this call's increment.
            GameAnalytics.NewDesignEvent(eventName, total);
        }

        /// <summary>Sends the value the first time only, once per device.</summary>
        public static void RecordSendEvent(string eventName, float value)
        {
            // The flag is 0 until the first call sets it to 1. Later calls with the same name send
            // nothing, whatever their value.
            if (PlayerPrefs.GetInt("GA_" + eventName, 0) == 0)
            {
                // The flag is written before the send, so this event is never sent a second time
                // from this device.
                PlayerPrefs.SetInt("GA_" + eventName, 1);
                GameAnalytics.NewDesignEvent(eventName, value);
            }
        }

        /// <summary>Sends the event without a value.</summary>
        public static void SingleSendEvent(string eventName)
        {
            // Use this for events counted only by occurrence.
            GameAnalytics.NewDesignEvent(eventName);
        }
    }
}
