/*
 * Switches the master weapon to armor-bursting bullets while the equipped skill has charges,
 * copying the skill's range and damage ratio onto the weapon. Update re-reads the charge count
 * every frame; once it reaches zero, Update clears the bullet skill id, reverts the bullet type
 * and deactivates this object.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 破甲子弹
/// </summary>
public class ArmorBursting : HSkillRoutine
{
    int SkillCount;
    ActionController ac;
    EquipSkill skill;
    protected override void DoCast()
    {
        EventDispatcher.SendEvent("Battle_EnemyEnableXray",0);
        base.DoCast();
        if (_owner.IsLocalPlayer)
        {
            _owner._sndEffect.PlayUseBullet();
            // The skill entry is looked up only for a local player; otherwise SkillCount stays 0,
            // so SwitchBullet changes nothing and the next Update deactivates the object.
            _owner.AcOwner.SkillMap.TryGetValue(_id, out skill);
            if (skill!=null)
            SkillCount = skill.Count;
        }
        ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            SwitchBullet(ac);
        }
    }
    protected override void Update()
    {
        base.Update();
        if (skill != null)
            SkillCount = skill.Count;
        // ac is null until DoCast runs, which keeps this from firing before the first cast.
        if (SkillCount <= 0 && ac != null)
        {
            ac.AIAgent._weaponManager.MasterWeapon.BulletSkillID = 0;
            BulletDeplete(ac);
            this.gameObject.SetActive(false);
        }
    }
    void BulletDeplete(ActionController ac, bool onlyEffect = false)
    {
        if (SkillCount <= 0)
        {
            if (ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType == WeaponBulletType.ArmorBursting)
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;
        }
    }
    void SwitchBullet(ActionController ac, bool onlyEffect = false)
    {
        if (SkillCount > 0)
        {
            // Casting again while already armor-bursting sets the bullets back to None, so
            // repeated casts toggle the bullet type.
            if (ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType != WeaponBulletType.ArmorBursting)
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.ArmorBursting;
                ac.AIAgent._weaponManager.MasterWeapon.armorburstingradius = this._damageRange;
                ac.AIAgent._weaponManager.MasterWeapon.armorburstingDamge = this._damageratio;
            }
            else
            {
                ac.AIAgent._weaponManager.MasterWeapon._WeaponBulletType = WeaponBulletType.None;
            }
        }
    }
}
