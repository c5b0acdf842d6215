using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FrameWork.Commercialization;
using Ixvovik;
using SdkStandIn;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SdkTests
{
    static T_PlayerMoney Money() { return DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39); }

    // The store page's gold tab offers its Recharge packs' gold; a cell starts the purchase with billing; billing answers unpaid,
    // so no money is added.
    [Fact]
    public void UnpaidRechargePurchaseLeavesGoldAndDiamonds()
    {
        TestGame.Boot();
        PageManager.Instance.GoPage("StorePageLS", 0);
        Assert.True(TestGame.RunUntil(() => PageManager.Instance.GetCurPageName() == "StorePageLS", 10));
        StoreItemCell cell = Object.FindObjectOfType<StorePageLS>().COIN.GetComponentsInChildren<StoreItemCell>().Last();
        Assert.Equal("3000", cell._Reward.text);
        cell.OnClick();
        TestGame.Run(0.5f);
        Assert.Equal("buy gold_pack_3 cancelled", Billing.Calls.Last());
        Assert.Equal(5000, Money().Gold);
        Assert.Equal(100, Money().Diamond);
        Assert.Equal(100, UserRoleManager.Instance.userRoleInfo.srvData.diamond);
    }

    // The main menu's video button: the video reports watched and AdvertisingManager pays Advertising row 6 (100 gold, 5 diamonds).
    [Fact]
    public void WatchedRewardedVideoGrantsItsReward()
    {
        TestGame.Boot();
        Object.FindObjectOfType<GameMainPage>().SendMessage("PlayVideo");
        Assert.True(TestGame.RunUntil(() => Money().Gold == 5100, 5));
        Assert.Equal(105, Money().Diamond);
        Assert.Equal(5100, UserRoleManager.Instance.userRoleInfo.srvData.gold);
    }

    // The Advertising rows' types and triggers (0.5) make the code's own rules offer ads at times: the win page's double-reward video
    // (row 10) and the hub's random bonus video (row 9); an interstitial (type 1) loaded after a lost battle (row 5) shows when the hub
    // page opens.
    [Fact]
    public void AdsAreOfferedAtTimes()
    {
        TestGame.Boot();
        var ads = AdvertisingManager.Instance;
        foreach (var type in new[] { AdvertisementType.DoubleReward, AdvertisementType.TaskPageRandom })
        {
            var offered = Enumerable.Range(0, 40).Select(_ => ads.IsRandomVideoAdvertisement(type)).ToList();
            Assert.Contains(true, offered);
            Assert.Contains(false, offered);
        }
        int shown = AdMob.Shown.Count;
        for (int i = 0; i < 40 && AdMob.Shown.Count == shown; i++)
        {
            ads.PlayAdvertisement(AdvertisementType.BattleLose);
            ads.ExcuteInsertAdvertisement();
        }
        Assert.Equal("interstitial", AdMob.Shown.Last());
    }

    // No subscription: NoneCard. A paid month subscription makes the month card current, and the next start picks it
    // from billing's subscriptions.
    [Fact]
    public void VipControllerPicksTheCardOfTheSubscription()
    {
        var subscriptions = (HashSet<string>)typeof(Billing).GetField("subscriptions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        try
        {
            TestGame.Boot();
            Assert.IsType<NoneCard>(VipController.Instance.currentCard);
            Assert.False(VipController.Instance.isVip);

            Billing.PayNextPurchaseForTest();
            VipController.Instance.Subscribe(VipType.Month);
            Assert.True(TestGame.RunUntil(() => VipController.Instance.currentCard is MonthCard, 5));

            TestGame.Boot();
            Assert.IsType<MonthCard>(VipController.Instance.currentCard);
            Assert.True(VipController.Instance.isVip);
        }
        finally
        {
            subscriptions.Clear();   // the subscription belongs to the account, which outlives this test
        }
    }
}
