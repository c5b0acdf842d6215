using UnityEngine;
using Ixvovik;

// The level tasks TaskManager makes by LevelResult.type (see TaskType). param1 is the target count, seconds, percent or
// grade; counting tasks show their count through CompleteCount.

// Kill param1 enemies; with param1 0, every enemy once the waves have all spawned.
public class TaskKillAll : Task
{
    public override bool IsComplete
    {
        get
        {
            if (data == null) return false;
            if (Param1 > 0) return _count >= Param1;
            return TaskLevel.Instance != null && TaskLevel.Instance.IsFinishSpawn && !Pawn.AlivedPawns.Exists(p => p != null && p.IsAlived && IsEnemy(p));
        }
    }
    public override void Register() { TaskManager.Instance.onKill += e => { if (e != null && IsEnemy(e.victim)) _count++; }; }
}

// Win within param1 seconds (the remaining time is shown).
public class TaskTimeLimit : TaskLimit
{
    float _start;
    public override void Register()
    {
        base.Register();
        _start = Time.time;
        TaskManager.Instance.onUpdate += e => _broken |= TaskTimer.Tick(_start, Param1);
    }
}

// Survive param1 seconds (the remaining time is shown). TaskType.NoMiss makes this task too.
public class TaskTimeReached : Task
{
    float _start;
    public override void Register()
    {
        _start = Time.time;
        TaskManager.Instance.onUpdate += e => _complete |= TaskTimer.Tick(_start, Param1);
    }
}

static class TaskTimer
{
    // Shows the time left of a countdown that began at start; true once it has run out.
    public static bool Tick(float start, int seconds)
    {
        float left = seconds - (Time.time - start);
        if (PVEUIManager.Instance != null) PVEUIManager.Instance.SetTimeText(Mathf.Max(0f, left));
        return left <= 0f;
    }
}

// Reach a kill combo of param1.
public class TaskCombo : TaskCount
{
    public override void Register()
    {
        TaskManager.Instance.onComboKill += e =>
        {
            TaskEventComboData c = e as TaskEventComboData;
            if (c != null && ByPlayer(c) && c.comboLevel > _count) _count = c.comboLevel;
        };
    }
}

// param1 headshots by the player.
public class TaskHeadshot : TaskCount
{
    public override void Register() { TaskManager.Instance.onHeadshoot += e => _count++; }
}

// param1 limb shots by the player.
public class TaskShootLimb : TaskCount
{
    public override void Register() { TaskManager.Instance.onLimbaShoot += e => _count++; }
}

// Use the Focus skill param1 times.
public class TaskUseFocus : TaskCount
{
    public override void Register()
    {
        TaskManager.Instance.onUseSkill += e =>
        {
            TaskEventSkillData s = e as TaskEventSkillData;
            ActionController ac = e != null ? e.victim as ActionController : null;
            if (s != null && s.skillType == SkillType.Focus && ac != null && ac._aiAgent != null && ac._aiAgent.IsLocalPlayer) _count++;
        };
    }
}

// Kill param1 targets (units tagged unit_target).
public class TaskKillTarget : TaskCount
{
    public override void Register()
    {
        TaskManager.Instance.onKill += e =>
        {
            Pawn p = e != null ? e.victim as Pawn : null;
            if (p != null && p.gameObject.CompareTag(Tags.unit_target)) _count++;
        };
    }
}

// Blow up param1 barrels.
public class TaskBarrelExplosion : TaskCount
{
    public override void Register() { TaskManager.Instance.onKill += e => { if (e is TaskEventBarrelData) _count++; }; }
}

// Destroy param1 vehicles.
public class TaskDestroyVehicle : TaskCount
{
    public override void Register() { TaskManager.Instance.onKill += e => { if (e != null && e.victim is VehicleController) _count++; }; }
}

// param1 bombs went off (a bomber reached its way point).
public class TaskBombboom : TaskCount
{
    public override void Register() { TaskManager.Instance.onBombBoom += e => _count++; }
}

// param1 targets escaped.
public class TaskTargetEscape : TaskCount
{
    public override void Register() { TaskManager.Instance.onTargetEscape += e => _count++; }
}

// The boss escaped.
public class TaskBossEscape : TaskCount
{
    public override void Register() { TaskManager.Instance.onBossEscape += e => _count++; }
}

// param1 executions (the count is shown on the battle indicator).
public class TaskExecute : TaskCount
{
    public override void Register()
    {
        TaskManager.Instance.onExecute += e =>
        {
            _count++;
            if (PVEUIManager.Instance != null) PVEUIManager.Instance.indicator.SetExcuteNUm(_count);
        };
    }
}

// Reach battle grade param1 (1..5 = B..SSS); the count is the best grade.
public class TaskBattleRank : TaskCount
{
    public override void Register()
    {
        TaskManager.Instance.onRanklevel += e =>
        {
            TaskEventRankLevel r = e as TaskEventRankLevel;
            if (r != null && r.Ranklevel > _count) _count = r.Ranklevel;
        };
    }
}

// The waves reach event param1.
public class TaskWaveReached : Task
{
    public override bool IsComplete { get { return data != null && TaskLevel.Instance != null && TaskLevel.Instance.CurEventID >= Target; } }
}

// The local player is dead (a revival undoes it; CompleteCount counts the revivals).
public class TaskPlayerDead : Task
{
    public override bool IsComplete { get { return Player != null && !Player.IsAlived; } }
    public void OnRevival() { _count++; }
}

// Keep the player's health at or above param1 percent.
public class TaskHpLimit : TaskLimit
{
    public override void Register()
    {
        base.Register();
        TaskManager.Instance.onUpdate += e => _broken |= Player != null && Player.IsInLowHealth(Param1 / 100f);
    }
}

// Use no skill, only the weapon (TaskType.NoGetAnyHurt).
public class TaskOnlyUseWeapon : TaskLimit
{
    public override void Register()
    {
        base.Register();
        TaskManager.Instance.onUseSkill += e =>
        {
            ActionController ac = e != null ? e.victim as ActionController : null;
            if (ac != null && ac._aiAgent != null && ac._aiAgent.IsLocalPlayer) _broken = true;
        };
    }
}

// Let no ally (a pawn neither enemy nor the player) die.
public class TaskProtect : TaskLimit
{
    public override void Register()
    {
        base.Register();
        TaskManager.Instance.onKill += e =>
        {
            Pawn p = e != null ? e.victim as Pawn : null;
            if (p != null && !IsEnemy(p) && (p._aiAgent == null || !p._aiAgent.IsLocalPlayer)) _broken = true;
        };
    }
}
