/*
 * Temporarily multiplies both weapons' damage by the skill's _damage and restores the saved base
 * values on finish.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class DamageAdd : HSkillRoutine
{
    float Mdamage;
    float Sdamage;
    protected override void DoCast()
    {
        base.DoCast();
        if (_owner.IsLocalPlayer)
            _owner._sndEffect.PlayUseMedic();
        ActionController ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            AddDamange(ac);
        }
    }
    void AddDamange(ActionController ac, bool onlyEffect = false)
    {
        // Base values are saved before scaling; for example, a master damage of 20 with _damage
        // 1.5 becomes 30, and OnFinish writes 20 back.
        Mdamage = ac.AIAgent._weaponManager.MasterWeapon._damage;
        Sdamage = ac.AIAgent._weaponManager.SecondWeapon._damage;
        ac.AIAgent._weaponManager.MasterWeapon._damage *= this._damage;
        ac.AIAgent._weaponManager.SecondWeapon._damage *= this._damage;
    }
    protected override void Update()
    {
        base.Update();       
    }
    protected override void OnFinish()
    {
        base.OnFinish();
        ActionController ac = _owner.AcOwner ;
        // Restores from the snapshot rather than dividing, so any damage changes made to the
        // weapons in between are overwritten.
        ac.AIAgent._weaponManager.MasterWeapon._damage = this.Mdamage;
        ac.AIAgent._weaponManager.SecondWeapon._damage = this.Sdamage;
        Mdamage = 0;
        Sdamage = 0;
    }
}
