using UnityEngine;
using Ixvovik;

// LevelResult.type of a level task (TaskManager.InitTaskWithStageId picks the Task class by it; BattleIndicator reads 1, 5,
// 13, 21, 28, 29 and 30 as KillAll, a counted task, KillTarget, TimeReached, Execution, Ranklevel and TargetEscape).
public enum TaskType
{
    KillAll = 1, TimLimit, Combo, HeadShot, UseGranade, UseMedkit, KillCertainWeapon, UseSkill,
    KillTarget = 13, BarreExplosion, DestroyVehicle, BombBoom, PlayerDead,
    TimeReached = 21, BossEscape, HpLimit, NoGetAnyHurt, NoMiss, ProtectHostage, ProtectTarget, Execution, Ranklevel,
    TargetEscape, WaveReach, ShootLimb
}

// DailyTask.type of the in-battle challenge the battle reports to SystemTaskManager ("refreshTask").
public enum TaskConditionType
{
    TaskComboHeadshot = 33,
    TaskKillMonsterHeadNum = 34,
    Gve = 38
}

// A level objective, made from one LevelResult row. ctype says what its completion does: 1 wins the level, 2 loses it,
// anything else is a star (with a non-zero task_phase it ends that phase). Subclasses count TaskManager's events.
public abstract class Task
{
    public delegate void EventHandler(TaskEventData eventData);

    protected LevelResult data;
    protected int _count;
    protected bool _complete;

    public bool IsValid { get { return data != null; } }
    public int ID { get { return data != null ? data.id : 0; } }
    public string Description { get { return data != null ? data.desc : string.Empty; } }
    public string Desc_Prompt { get { return data != null ? data.desc_prompt : string.Empty; } }
    public int Param1 { get { return data != null ? data.param1 : 0; } }
    public int Param2 { get { return data != null ? data.param2 : 0; } }
    public int TaskPhase { get { return data != null ? data.task_phase : 0; } }
    public int CompleteCount { get { return _count; } }
    public int Score { get { return data != null ? data.score : 0; } }   // LevelResult.score, earned on completion
    public bool SuccessWhenComplete { get { return data != null && data.ctype == 1; } }
    public bool FailedWhenComplete { get { return data != null && data.ctype == 2; } }
    public virtual bool IsComplete { get { return _complete; } }

    public void InitWithData(LevelResult d)
    {
        data = d;
        _count = 0;
        _complete = false;
    }

    public virtual void Register()
    {
    }

    // The target count of a counting task: param1, at least 1.
    protected int Target { get { return Mathf.Max(1, Param1); } }

    protected static ActionController Player { get { return ActorManager.Instance != null ? ActorManager.Instance.LocalPlayer : null; } }

    protected static bool IsEnemy(UnityEngine.Object o)
    {
        Pawn p = o as Pawn;
        return p != null && p._aiAgent != null && p._aiAgent._groupId == GROUP_ID.Enemy;
    }

    // A kill by the local player (or by an unknown killer).
    internal static bool ByPlayer(TaskEventComboData c)
    {
        return c.killer == null || (c.killer._aiAgent != null && c.killer._aiAgent.IsLocalPlayer);
    }
}

// A task the player must not break (a time, health or weapon limit). As a lose condition it completes when broken; as a
// star it completes when the battle ends unbroken.
public abstract class TaskLimit : Task
{
    protected bool _broken;
    bool _ended;

    public override bool IsComplete { get { return FailedWhenComplete ? _broken : _ended && !_broken; } }

    public override void Register()
    {
        TaskManager.Instance.onGameEnd += e => _ended = true;
    }
}

// A task that completes when its counter reaches param1 (at least 1).
public abstract class TaskCount : Task
{
    public override bool IsComplete { get { return data != null && _count >= Target; } }
}
