using System.Linq;
using Ixvovik;
using Xunit;

namespace GameTests;

using Assert = Xunit.Assert;

public class ModelTests
{
    static T_PlayerDailyTask TaskRow(int id) { return DAO<T_PlayerDailyTask>.GetInfoWithCondition("player_daily_task", "player_id", 39, "task_id", id); }

    static SysDailyTask Task(int id) { return SystemTaskManager.Instance.GetDailyTask().Find(t => t.serverData.id == id); }

    // Daily task 1 wants three single-mode wins (the event the stage end service sends): two leave it running, the third
    // completes it; claiming pays its 100 gold and marks it claimed, and a second claim pays nothing.
    [Fact]
    public void DailyTaskProgressesCompletesAndPaysItsAwardOnce()
    {
        TestGame.Boot();
        for (int i = 0; i < 2; i++) DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.CompleteSingleMode, 1, null);
        Assert.Equal(1, Task(1).serverData.status);
        Assert.Equal("2/3", Task(1).GetProgressText());
        Assert.False(SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Daily));

        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.CompleteSingleMode, 1, null);
        Assert.True(SystemTaskManager.Instance.CheckHasCompleteTask(TaskMode.Daily));
        SysDailyTask task = Task(1);
        Assert.Equal(2, task.serverData.status);

        int award = task.GetAwards().Single(a => a[0] == 1000)[2];   // 100 gold, doubled on the day's two marked tasks
        task.OnGetAward(null);
        Assert.Equal(3, task.serverData.status);
        Assert.Equal(3, TaskRow(1).Status);
        Assert.Equal(5000 + award, UserRoleManager.Instance.userRoleInfo.srvData.gold);
        task.OnGetAward(null);
        Assert.Equal(5000 + award, DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", 39).Gold);
        Assert.Null(Task(1));
    }

    // A module status row written as the services write it (the piggy bank, Constant.Atm) is what the bank reads back.
    [Fact]
    public void PlayerModuleStatusIsReadBackFromItsRow()
    {
        TestGame.Boot();
        var atm = new PlayerModuleStatus { type = Constant.Atm, int1 = 2, int2 = 42, int3 = 1 };
        module_state.Instance.UpdateModule_State(39, atm, null, null, null);
        T_PlayerMouduleStatus row = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition("player_module_status", "player_id", 39, "type", Constant.Atm);
        Assert.Equal(42, row.Int2);
        Assert.Equal(42, ATMManager.Instance.GetAtmValue());
        Assert.Equal(2, ATMManager.Instance.pms.Level);
        Assert.Equal(1, ATMManager.Instance.pms.State);
    }
}
