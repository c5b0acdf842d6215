using UnityEngine;
using Ixvovik;

/// <summary>
/// Self-destruct skill for a bomb actor. At init it copies damage, plus a radius scaled by the
/// actor's fSkillPowerFactor, into the actor's BombActionController; a range of 3 with a factor of
/// 0.5 gives a radius of 4.5. It always reports itself in range and is usable whenever it is off
/// cooldown and not running.
/// </summary>
public class ZombieSkill_bomb : HSkillRoutine {
    private BombActionController _bombController;

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType) {
        base.InitWithData(owner, skillBase, skillPower, sType);

        _bombController = owner.AcOwner as BombActionController;
        _bombController._damage = _damage;
        _bombController._damageRadius = _damageRange * (1 + owner.AcOwner.ConfigData.fSkillPowerFactor);
    }

    public override bool IsCanToggleCrouch() {
        return false;
    }

    public override bool CanUse() {
        return !_inCD && !IsRunning();
    }

    public override bool IsInSkillRange() {
        return true;
    }

    /// <summary>
    /// The destination is ignored.
    /// </summary>
    public override void Cast(Vector3 destPos) {
        if (CanUse()) {
            // When the skill can be used, it is cast with no target.
            Cast((GameObject)null);
            return;
        }
    }

    protected override void Update() {
        base.Update();
    }
}
