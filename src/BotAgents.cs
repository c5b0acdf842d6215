// The bot agents that tasks and skills tell apart by type, and the boss's overhead UI.
using UnityEngine;
using Ixvovik;

public class BotAgent : AIBehaviorAgent { }

public class BotAgent_Fly : AIBehaviorAgent { }

public class MeleeAgent : AIBehaviorAgent
{
    public MeleeAttackPoint CurrMeleeAttackPoint { get; set; }
}

/// <summary>A boss: its strike bar filling up knocks it down (Breaking), and the event waits for the tree's check.</summary>
public class BossAgent : AIBehaviorAgent
{
    /// <summary>
    /// Set to Breaking by EnterBreaking or to Death by OnHit. The tree reads it through
    /// CheckBossEventIsTrigger.
    /// </summary>
    public HAIEventFlag_Boss BossEvent { get; set; }
    /// <summary>
    /// Stops repeated hits while stricken from entering breaking again, until ExitBreaking clears
    /// it.
    /// </summary>
    bool _breaking;

    /// <summary>
    /// None never matches, so asking for None is false even when BossEvent is None.
    /// </summary>
    public bool CheckBossEventIsTrigger(HAIEventFlag_Boss flag) { return flag != HAIEventFlag_Boss.None && BossEvent == flag; }

    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
    {
        base.OnHit(attack, damage, hitPoint, hitDir, type, hitPart, isCrit, strick, addStrike, needLockBlood);
        // Death is checked before the strike bar, so a killing hit sets Death even when the boss
        // is stricken.
        if (_acOwner == null) return;
        if (!_acOwner.IsAlived) BossEvent = HAIEventFlag_Boss.Death;
        else if (_acOwner.IsStricked && !_breaking) EnterBreaking();
    }

    public override void EnterBreaking()
    {
        _breaking = true;
        BossEvent = HAIEventFlag_Boss.Breaking;
    }

    public override void ExitBreaking()
    {
        // Clearing the guard lets a later strike knock the boss down again.
        _breaking = false;
        StateMech.SetNextState(AI_STATE.ExitBreaking);
    }
}

public class BossAgent_Ball : BossAgent { }

public class AIBoss_Worm : BossAgent
{
    public AIAttackPosition CurrBossAttackPoint { get; set; }
    public bool HasBroken { get; private set; }

    public override void EnterBreaking()
    {
        base.EnterBreaking();
        // HasBroken stays true after ExitBreaking. It records that the worm has been knocked down
        // at least once.
        HasBroken = true;
    }
}

public class AIBoss_Eye : BossAgent
{
    public GameObject _dieEffect;

    public void PlayDieEffect()
    {
        // Nothing happens when no effect object is assigned.
        if (_dieEffect != null) _dieEffect.SetActive(true);
    }
}

public class BossBattleInforUIAgent : UIAgent
{
    public void SetBreakTime(bool show, float time) { }
}
