/*
 * Sends analytics events through SDK.GAEventKey, building most event keys by appending a stage id,
 * SKU, gift or item name to a base key. EndGameSdkRecord gathers end-of-stage figures: per-skill
 * use counts, invincibility uses not covered by skill 4, the hold-breath count, and an average
 * stage time kept as a running total in PlayerPrefs. Tutorial events are sent at most once per
 * PlayerPrefs flag. Spending events are keyed by the highest stage won rather than the level being
 * played.
 */
using UnityEngine;
using SDK;
using Ixvovik;
public class GAManager
{
    public void EndGameSdkRecord()
    {
        // The current level, used as the suffix for every per-stage key below and for the
        // PlayerPrefs time and tutorial keys.
        int StageId = SectionManager.Instance.CurLevelId;

        // BtManager's total; skill 4 uses are subtracted in the loop so that only the remainder is
        // reported as InvincibleUse.
        int BtUsed = BtManager.Instance.BtUse();

        // Skill ids 1 to 4 each map to their own usage key; any other id is not reported.
        for(int i=0;i<PVEGameManager.Instance.skills.Count;i++)
        {
            if(PVEGameManager.Instance.skills[i].skillId==1)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.APUse+StageId, PVEGameManager.Instance.skills[i].RealUsedCount);
            }
            else if(PVEGameManager.Instance.skills[i].skillId==2)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.BPUse + StageId, PVEGameManager.Instance.skills[i].RealUsedCount);
            }
            else if (PVEGameManager.Instance.skills[i].skillId == 3)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.MedkitUse + StageId, PVEGameManager.Instance.skills[i].RealUsedCount);
            }
            else if (PVEGameManager.Instance.skills[i].skillId == 4)
            {
                SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.InvinciblekitUse + StageId, PVEGameManager.Instance.skills[i].RealUsedCount);
                // For example, a total of 5 with skill 4 used 3 times leaves 2, which is sent
                // below as InvincibleUse.
                BtUsed -= PVEGameManager.Instance.skills[i].RealUsedCount;

            }
        }
        // ClearBtCount runs only when a positive remainder is sent; at zero or below, the
        // BtManager count is left as it is.
        if (BtUsed > 0)
        {
            SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.InvincibleUse + StageId, BtUsed);
            BtManager.Instance.ClearBtCount();
        }
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.HoldBreathUse + StageId,SDK.SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount);

        // Reset after sending so that the next stage reports only its own hold-breath count.
        SDK.SniperSDKMgr.GetInstance().MyGASDK.HoldBreathCount = 0;

        // The running play-time total for this stage across runs, read from PlayerPrefs with 0 as
        // the default.
        float TimeStage = PlayerPrefs.GetFloat("StageTime" + StageId, 0);
        TimeStage += PVELevelManager.Instance.GameTime;
        // Float division: a stored 120 plus 30 of game time over 3 wins gives 50. A win count of 0
        // yields Infinity, or NaN when the total is also 0.
        float AverageTime = (TimeStage) / StageManager.Instance.GetWinCountByStageID(StageId);


        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.AverageEndTime + StageId, AverageTime);

        // Saved after the event is sent, so the next stage end adds to the new total.
        PlayerPrefs.SetFloat("StageTime" + StageId, TimeStage);
        // Sends the stage's tutorial event once, only while the tutorial is still running.
        TutorialStageCheck("Tutorial" + StageId);
    }
    public void ConsumGlod(int gold)
    {
        // Spending is attributed to the highest stage won, not to the level currently being
        // played.
        int StageId = StageManager.Instance.GetMaxStageLevelIdWinned();
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeGold + StageId, gold);
    }
    public void ConsumGem(int gem)
    {
        int StageId = StageManager.Instance.GetMaxStageLevelIdWinned();
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeGold + StageId, gem);
    }
    public void ConsumCoin()
    {
        int StageId = StageManager.Instance.GetMaxStageLevelIdWinned();

        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.ConsumeCoin + StageId, 1);
    }
    public void MaxConsumCoin(string Sku, float coin)
    {
        int StageId = StageManager.Instance.GetMaxStageLevelIdWinned();

        // The key is the base key followed by the stage id and then the SKU, so stage 12 with SKU
        // "pack1" appends "12pack1".
        SDK.GAEventKey.RecordSendEvent(SDK.GAEventKey.FirstConsumeCoin + StageId + Sku, coin);
    }
    public void EPisZero(int StageId)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.UseUpEp, StageId);
    }

    public void WeaponBuy(int purchaseId)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.WeaponBuy + purchaseId, 1);
    }

    public void BuySKU(string Sku, float Coin)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinNum + Sku, Coin);
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinCount + Sku, 1);

    }
    public void ClickSKU(string Sku)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.PurchaseCoinClickCount + Sku, 1);
    }

    public void RewardStart(int StageID, int Count)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.RewardStartCount + StageID, Count);
    }
    public void RewardWin(int StageID, int Count)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.RewardWinCount + StageID, Count);
    }
    public void GiftShow(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftDisplayCount + GiftName, 1);
    }
    public void GiftClick(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftClickCount + GiftName, 1);
    }
    public void GiftBuySucceed(string GiftName)
    {
        SDK.GAEventKey.CalculateSendEvent(SDK.GAEventKey.GiftPurchasedCount + GiftName, 1);
    }
    public void Sign7Day(int Sing7ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.SignSevenDayReward, Sing7ID);
    }
    public void Sign7DayMax(int Sing7LastID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.SignSevenDayLastReward, Sing7LastID);
    }
    public void StageEnter(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.StartCoutDR + ID);
    }
    public void StageWin(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.WinCoutDR + ID);
    }
    public void StageLose(int ID)
    {
        SDK.GAEventKey.SingleSendEvent(SDK.GAEventKey.LoseCoutDR + ID);
    }        
    public void Advertisement(string GAEventName)
    {
        SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
    }
    public void AdvertismentComplete(AdvertisementType adtype)
    {
        // Ad types without a case send nothing.
        switch(adtype)
        {
            case AdvertisementType.MainPageExcitation:
                // Sends through the GAManager held by SniperSDKMgr rather than calling
                // Advertisement on this instance.
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo1Finish);
                break;
            case AdvertisementType.TaskPageExcitation:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo2Finish);
                break;
            case AdvertisementType.EPPop:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo3Finish);
                break;
            case AdvertisementType.TaskPageRandom:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo4Finish);
                break;
            case AdvertisementType.DoubleReward:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo5Finish);
                break;
            case AdvertisementType.StoreExcitationGem:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo6Finish);
                break;
            case AdvertisementType.StoreExcitationGold:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo7Finish);
                break;
            case AdvertisementType.CoinNotEnough:
                SDK.SniperSDKMgr.GetInstance().gaManager.Advertisement(SDK.GAEventKey.RewardVideo8Finish);
                break;
        }
    }
    public void TutorialCheck(string GAEventName)
    {
        // The PlayerPrefs flag under the event's own name makes this fire only once; later calls
        // skip the send.
        if (PlayerPrefs.GetInt(GAEventName, 0) == 0)
        {
            SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
            PlayerPrefs.SetInt(GAEventName, 1);
        }

        // This is logged on every call, even when the event was already sent.
        Ixvovik.Log.D(Ixvovik.Log.Color.lightblue, "@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@" + GAEventName);
    }
    public void TutorialStageCheck(string GAEventName)
    {
        // Besides the once-only flag, this requires the tutorial phase to be below MAX, so no
        // stage tutorial events are sent after the tutorial ends.
        if (PlayerPrefs.GetInt(GAEventName, 0) == 0 && GlobalMiscData.TutorialPhase < TutorialPhase.MAX)
        {
            SDK.GAEventKey.DirectSendEvent(GAEventName, 1);
            PlayerPrefs.SetInt(GAEventName, 1);
        }
    }
    public void UpgradeFaster(string name)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.UpgradePartFaster + name, 1);
    }
    public void TryWeapon(string name)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.WeaponTryOFF + name, 1);
    }
    public void VipGiftClick()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.VIPGiftClick, 1);
    }
    public void CloseADClick()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.CloseAdGiftClick, 1);
    }
    public void CloseADBuy()
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.CloseAdGiftBuy, 1);
    }
    public void StageEnterDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.StartCout + ID, 1);
    }
    public void StageWinDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.WinCout + ID, 1);
    }
    public void StageLoseDay(int ID)
    {
        SDK.GAEventKey.DirectSendEvent(SDK.GAEventKey.LoseCout + ID, 1);
    }
}
