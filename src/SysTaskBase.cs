// The player's system tasks (daily, main and the one shown in a battle) built from a task row and its table row, and the progress row they read.
using System.Collections.Generic;
using Ixvovik;

/// <summary>A player_daily_task / player_main_task row: param2 is the progress, param3 marks a
/// doubled award, status 1 running, 2 complete, 3 award claimed.</summary>
public class TaskServerData
{
    public int id;
    public int param1;
    public int param2;
    public int param3;
    public int status;

    public TaskServerData(int id, int param1, int param2, int param3, int status)
    {
        this.id = id; this.param1 = param1; this.param2 = param2; this.param3 = param3; this.status = status;
    }
}

public abstract class SysTaskBase
{
    public TaskServerData serverData;
    public MissionPage ParentPage;

    protected abstract string Desc { get; }
    protected abstract int Target { get; }
    protected abstract int[] AwardColumns { get; }

    public virtual int GetDailyTaskID() { return serverData.id; }
    public string GetTitle() { return Localization.Instance.GetText(Desc); }
    public string GetExDesc() { return Localization.Instance.GetText(Desc); }

    /// <summary>"progress/target", e.g. "3/5"; progress is capped at the target.</summary>
    public string GetProgressText()
    {
        return System.Math.Min(serverData.param2, Target) + "/" + Target;
    }

    /// <summary>Each award as {item id, rev id, count}; counts double when param3 is set.</summary>
    public List<int[]> GetAwards()
    {
        List<int[]> list = new List<int[]>();
        int[] c = AwardColumns;
        int times = serverData.param3 != 0 ? 2 : 1;
        for (int i = 0; i + 2 < c.Length; i += 3)
        {
            if (c[i] != 0) list.Add(new int[] { c[i], c[i + 1], c[i + 2] * times });
        }
        return list;
    }

    public virtual void OnGoTo() { }
    public virtual void OnGetAward(object options) { }
    public virtual void OnDestroy() { }
}

public class SysDailyTask : SysTaskBase
{
    protected DailyTask table;

    protected override string Desc { get { return table.desc; } }
    protected override int Target { get { return table.param2; } }
    protected override int[] AwardColumns
    {
        get { return new int[] { table.item1_id, table.item1_rev_id, table.item1_num, table.item2_id, table.item2_rev_id, table.item2_num, table.item3_id, table.item3_rev_id, table.item3_num }; }
    }

    public virtual void OnCreate(DailyTask table, TaskServerData data)
    {
        this.table = table;
        serverData = data;
    }

    /// <summary>Claims a complete task's award through DailyTaskService (status 2 to 3, the items
    /// go to the player), then refreshes the mission page.</summary>
    public override void OnGetAward(object options)
    {
        if (serverData.status != (int)GameDefine.TaskStatus.COMPLETE)
        {
            return;
        }
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("TaskId", serverData.id.ToString());
        dic.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        DailyTaskService.Instance.GetDailyAward(dic, json =>
        {
            serverData.status = 3;
            if (ParentPage != null) ParentPage.RefreshPage();
        });
    }

    public override void OnGoTo()
    {
        if (ParentPage != null) ParentPage.Close();
    }
}

public class SysMainTask : SysTaskBase
{
    protected MainTask table;

    protected override string Desc { get { return table.desc; } }
    protected override int Target { get { return table.param2; } }
    protected override int[] AwardColumns
    {
        get { return new int[] { table.item1_id, table.item1_rev_id, table.item1_num, table.item2_id, table.item2_rev_id, table.item2_num, table.item3_id, table.item3_rev_id, table.item3_num }; }
    }

    public void OnCreate(MainTask table, TaskServerData data)
    {
        this.table = table;
        serverData = data;
    }
}

/// <summary>The daily task shown in a battle: it counts the battle's task events of its table type
/// (SystemTaskManager "refreshTask") until OnDestroy.</summary>
public class SysShowInGameTask : SysDailyTask
{
    private int _type;

    public int Progress { get; private set; }

    public override void OnCreate(DailyTask table, TaskServerData data)
    {
        base.OnCreate(table, data);
        Progress = data.param2;
        _type = table.type;
        SystemTaskManager.Instance.RegisterEventHandler(TaskMode.Daily, _type, OnTaskEvent);
    }

    public override void OnDestroy()
    {
        SystemTaskManager.Instance.UnRegisterEventHandler(TaskMode.Daily, _type, OnTaskEvent);
    }

    protected virtual void OnTaskEvent(SystemTaskEvent e)
    {
        Progress += e.param1 is int ? (int)e.param1 : 1;
    }
}

public class TaskChallengeMultiKill : SysShowInGameTask { }

public class TaskChallengeHeadshot : SysShowInGameTask { }

public class TaskChallengeKill : SysShowInGameTask { }

public class TaskUseItem : SysShowInGameTask { }
