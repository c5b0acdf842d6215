using Ixvovik;
using LitJson;
using UnityEngine;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class ManagerTests
{
    static int Gold() { return DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39).Gold; }

    static int Count(int propId)
    {
        var row = DAO<T_PlayerConsumable>.GetInfoWithCondition("player_consumable", "player_id", 39, "prop_id", propId);
        return row == null ? 0 : row.Count;
    }

    // The shipped player has won 100101: 100102 is open, 100103 waits for 100102. A win written as the end service writes
    // it (a player_stage_level row with status 1) opens the next stage through the table's event.
    [Fact]
    public void AWonStageUnlocksTheNextAndAnUnwonOneKeepsItLocked()
    {
        TestGame.Boot();
        StageManager stages = StageManager.Instance;
        Assert.True(stages.IsStageLevelWin(100101));
        Assert.False(stages.IsStageLevelLocked(100102));
        Assert.True(stages.IsStageLevelLocked(100103));

        var win = JsonMapper.ToObject("{\"ec\":0,\"sync\":{\"update\":[{\"tbl\":\"player_stage_level\",\"data\":\"39|100102|1|{\\\"1\\\":1}|1|150|0|1|0\"}]}}");
        DataManager.Instance.handleData(win, true, false, null);
        Assert.True(stages.IsStageLevelWin(100102));
        Assert.False(stages.IsStageLevelLocked(100103));
    }

    // Too little gold: the shop service answers 104, handleData shows its error pop-up and nothing changes; too few diamonds for
    // an upgrade likewise.
    [Fact]
    public void PurchaseOrUpgradeWithTooLittleMoneyFailsWithTheCodeAndChangesNothing()
    {
        TestGame.Boot();
        int failed = 0;
        StoreManager.Instance.ReqPurchaseGoodswithCount(3001, 60, false, (int)PriceType.Gold, a => Assert.Fail("bought"), (ec, msg) => failed = ec);
        Assert.Equal(StoreManager.GoldNotEnough, failed);
        Assert.Equal(5000, Gold());
        Assert.Equal(5, Count(3001));
        Assert.Contains(Object.FindObjectsOfType<SimplePopPage>(), p => p.contentLabel.Text == Localization.Instance.GetText("104"));

        // A weapon part upgrade for 5 diamonds with 3 left: the upgrade service answers 105 and the diamonds stay.
        var three = JsonMapper.ToObject("{\"ec\":0,\"sync\":{\"update\":[{\"tbl\":\"player_money\",\"data\":\"39|5000|3|0|0\"}]}}");
        DataManager.Instance.handleData(three, true, false, null);
        var upgrade = new System.Collections.Generic.Dictionary<string, string> { { "pid", "39" }, { "id", "1" }, { "part", "3" }, { "CostType", "1" } };
        WeaponComponentUpgradeService.Instance.WeaponComponentUpgrade(upgrade, a => Assert.Fail("upgraded"));
        Assert.Equal(3, DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39).Diamond);
        Assert.Contains(Object.FindObjectsOfType<SimplePopPage>(), p => p.contentLabel.Text == Localization.Instance.GetText("105"));
    }
}
