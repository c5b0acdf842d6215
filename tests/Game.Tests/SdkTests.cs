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
}
