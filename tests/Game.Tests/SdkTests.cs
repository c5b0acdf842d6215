using System.Collections.Generic;
using System.Linq;
using SdkStandIn;
using Ixvovik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SdkTests
{
    static T_PlayerMoney Money() { return DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39); }

    // The main menu's video button: the video reports watched and AdvertisingManager pays Advertising row 6 (100 gold, 5 diamonds);
    // the reward pop-up (the prefab NewAchievementsPopPage) shows the amounts and its OK closes it.
    [Fact]
    public void WatchedRewardedVideoGrantsItsReward()
    {
        TestGame.Boot();
        Object.FindObjectOfType<GameMainPage>().SendMessage("PlayVideo");
        Assert.True(TestGame.RunUntil(() => Money().Gold == 5100, 5));
        Assert.Equal(105, Money().Diamond);
        Assert.Equal(5100, UserRoleManager.Instance.userRoleInfo.srvData.gold);
        TestGame.Run(0.2f);
        var reward = Object.FindObjectOfType<AchievementsPopPage>();
        Assert.Equal(new[] { "100", "5" }, reward._rtItems.GetComponentsInChildren<VipRewardsItemWidget>().Select(w => w._lbNum.Text));
        reward.OnClickOk();
        TestGame.Run(0.5f);
        Assert.Null(Object.FindObjectOfType<AchievementsPopPage>());
    }

    // After a won stage (the win sets PassTask) the hub page offers the bonus video at times (Advertising row 9, trigger 0.5): its pop-up
    // shows the amount, the video pays it and the reward pop-up follows.
    [Fact]
    public void HubOffersTheBonusVideoAfterAWin()
    {
        TestGame.Boot();
        VideoRandomPopPage offer = null;
        for (int i = 0; i < 30 && offer == null; i++)
        {
            AdvertisingManager.Instance.PassTask = true;
            PageManager.Instance.GoPage(i % 2 == 0 ? "WeaponDisplayPage" : "GameMainPage");
            TestGame.Run(0.5f);
            offer = Object.FindObjectOfType<VideoRandomPopPage>();
        }
        Assert.NotNull(offer);
        Advertising row = DAO<Advertising>.GetById(9);
        bool gold = offer.CoinNum.transform.parent.gameObject.activeSelf;
        Text shown = gold ? offer.CoinNum : offer.DimNum;
        Assert.True(shown.gameObject.activeInHierarchy);
        Assert.Equal((gold ? row.gold : row.gem).ToString(), shown.text);
        offer.PlayVideo();
        TestGame.Run(1f);
        Assert.Equal(gold ? 5000 + row.gold : 5000, Money().Gold);
        Assert.Equal(gold ? 100 : 100 + row.gem, Money().Diamond);
        Assert.NotNull(Object.FindObjectOfType<AchievementsPopPage>());
    }

    // The Advertising rows' types and triggers (0.5) make the code's own rules offer ads at times: the win page's double-reward video
    // (row 10); an interstitial (type 1) loaded after a lost battle (row 5) shows, and is logged, when the hub page opens.
    [Fact]
    public void AdsAreOfferedAtTimes()
    {
        TestGame.Boot();
        var ads = AdvertisingManager.Instance;
        var offered = Enumerable.Range(0, 40).Select(_ => ads.IsRandomVideoAdvertisement(AdvertisementType.DoubleReward)).ToList();
        Assert.Contains(true, offered);
        Assert.Contains(false, offered);
        var log = new List<string>();
        void Record(string text, string stack, LogType type) => log.Add(text);
        Application.logMessageReceived += Record;
        for (int i = 0; i < 40 && !log.Contains("SDK: interstitial shown"); i++)
        {
            ads.PlayAdvertisement(AdvertisementType.BattleLose);
            ads.ExcuteInsertAdvertisement();
        }
        Application.logMessageReceived -= Record;
        Assert.Contains("SDK: interstitial shown", log);
    }
}
