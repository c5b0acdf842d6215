using System.Linq;
using SdkStandIn;
using Ixvovik;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class SdkTests
{
    static T_PlayerMoney Money() { return DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39); }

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
        bool shown = false;
        for (int i = 0; i < 40 && !shown; i++)
        {
            ads.PlayAdvertisement(AdvertisementType.BattleLose);
            bool loaded = AdMob.InterstitialReady;
            ads.ExcuteInsertAdvertisement();
            shown = loaded && !AdMob.InterstitialReady;   // the loaded interstitial was shown
        }
        Assert.True(shown);
    }
}
