/*
 * Grants a temporary ammo boost. On cast it records both weapons' current and reserve ammo, then
 * sets the master weapon to 999 of each with ammo use suppressed and shows 999/999 in the UI. On
 * finish it puts the recorded counts back and refreshes the UI from the current weapon. The four
 * count fields carry the saved values from DoCast to OnFinish, so OnFinish depends on DoCast
 * having run first.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// 弹药包
/// </summary>
public class AmmoBox : HSkillRoutine
{
    int MCurAmmo;
    int SCurAmmo;
    int MTotalAmmo;
    int STotalAmmo;
    protected override void DoCast()
    {
        base.DoCast();
        // The use sound plays only for the local player, but the ammo change below applies to any
        // owner that is alive.
        if (_owner.IsLocalPlayer)
            _owner._sndEffect.PlayUseMedic();
        ActionController ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            AddAmmo(ac);
        }
    }
    /// <summary>
    /// 添加弹药
    /// </summary>
    /// <param name="ac"></param>
    /// <param name="onlyEffect"></param>
    void AddAmmo(ActionController ac, bool onlyEffect = false)
    {
        ac.AIAgent._weaponManager.MasterWeapon._NotReduceAmmo = true;
        // The snapshot is taken before the 999 overwrite so OnFinish can restore the real counts;
        // reading after the overwrite would save 999 instead.
        MCurAmmo = ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo;
        MTotalAmmo = ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal;
        SCurAmmo = ac.AIAgent._weaponManager.SecondWeapon.CurrAmmo;
        STotalAmmo = ac.AIAgent._weaponManager.SecondWeapon.CurrAmmoTotal;
        PVEUIManager.Instance.OnFireAmmo(999, 999);
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo = 999;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal = 999;
    }
    protected override void OnFinish()
    {
        base.OnFinish();
        ActionController ac = _owner.AcOwner;
        ac.AIAgent._weaponManager.MasterWeapon._NotReduceAmmo = false;
        ac.AIAgent._weaponManager.SecondWeapon._NotReduceAmmo = false;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmo = this.MCurAmmo;
        ac.AIAgent._weaponManager.SecondWeapon.CurrAmmo = this.SCurAmmo;
        ac.AIAgent._weaponManager.MasterWeapon.CurrAmmoTotal = this.MTotalAmmo;
        ac.AIAgent._weaponManager.SecondWeapon.CurrAmmoTotal = this.STotalAmmo;
        PVEUIManager.Instance.OnFireAmmo(ac.AIAgent._weaponManager.CurrentWeapon().CurrAmmo, ac.AIAgent._weaponManager.CurrentWeapon().CurrAmmoTotal);
        // Zeroing the snapshot after restoring leaves the fields empty for the next cast.
        MCurAmmo = 0;
        SCurAmmo = 0;
        MTotalAmmo = 0;
        STotalAmmo = 0;       
    }
}
