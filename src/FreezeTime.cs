/*
 * Slows the game clock and scales the owner's weapon fire rates for the skill's duration, then
 * restores both. DoCast saves both weapons' rates and multiplies them by fPlayerSkillFactor2. It
 * sets the time scale to fPlayerSkillFactor and moves the owner's animators to unscaled time.
 * OnFinish puts back the saved rates and a scale of 1.
 */
using UnityEngine;
using Ixvovik;

public class FreezeTime : HSkillRoutine
{
    private float MfireRate;
    private float SfireRate;
    protected override void DoCast()
    {
        base.DoCast();
        if (_owner.IsLocalPlayer) _owner._sndEffect.PlayUseMedic();

        ActionController ac = _owner.AcOwner;
        if (ac.IsAlived)
        {
            _owner._onSkill = false;
            TimeFreeze(ac);
        }
    }

    void TimeFreeze(ActionController ac, bool onlyEffect = false)
    {
        MfireRate = ac.AIAgent._weaponManager.MasterWeapon._fireRate;
        SfireRate = ac.AIAgent._weaponManager.SecondWeapon._fireRate;

        ac.AIAgent._weaponManager.MasterWeapon._fireRate = ac.AIAgent._weaponManager.MasterWeapon._fireRate * fPlayerSkillFactor2;
        ac.AIAgent._weaponManager.SecondWeapon._fireRate = ac.AIAgent._weaponManager.SecondWeapon._fireRate * fPlayerSkillFactor2;

        // Only a normal scale is replaced, e.g. a factor of 0.5 halves game speed; a scale already
        // changed elsewhere is left as it is.
        if (Time.timeScale == 1.0f)
        {
            Time.timeScale = fPlayerSkillFactor;
        }

        Animator[] ani = ac.GetComponentsInChildren<Animator>();
        for (int i = 0; i < ani.Length;++i)
        {
            // Unscaled time keeps the owner's animations at full speed while the rest of the scene
            // slows.
            ani[i].updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    protected override void Update()
    {
        base.Update();
    }

    protected override void OnFinish()
    {
        base.OnFinish();
        if (Time.timeScale != 1.0f)
        {
            Time.timeScale = 1.0f;
        }
        ActionController ac = _owner.AcOwner;
        ac.AIAgent._weaponManager.MasterWeapon._fireRate = MfireRate;
        ac.AIAgent._weaponManager.SecondWeapon._fireRate = SfireRate;
        MfireRate = 0.0f;
        SfireRate = 0.0f;
    }
}
