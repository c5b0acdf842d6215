/*
 * Cure skill that refills the owner's sp by the skill's _damage, capped at totalSp. It also
 * attaches a cure effect to the owner, which is destroyed two seconds later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class EnergyKit : HSkillRoutine
{
    public GameObject CureEffect;
    private List<GameObject> _effects = new List<GameObject>();

    public override SkillType SType
    {
        get
        {
            return SkillType.Cure;
        }
    }

    protected override void DoCast()
    {
        base.DoCast();
        if (_owner.IsLocalPlayer)
            _owner._sndEffect.PlayUseMedic();
        ActionController ac = _owner.AcOwner;
        OnEnergyKit(ac);
        // Invoke finds the method by its name string, so renaming DespawnEffect silently stops the
        // cleanup.
        Invoke("DespawnEffect", 2f);
    }

    public void OnEnergyKit(ActionController ac)
    {
        // The value is clamped to the maximum: sp 80 plus 30 with totalSp 100 ends at 100.
        ac.ConfigData.sp += _damage;
        if (ac.ConfigData.sp > ac.ConfigData.totalSp) {
            ac.ConfigData.sp = ac.ConfigData.totalSp;
        }

        GameObject effect = Object.Instantiate(CureEffect);
        effect.transform.position = ac.gameObject.transform.position;
        effect.transform.SetParent(ac.gameObject.transform);
        _effects.Add(effect);
    }

    private void DespawnEffect()
    {
        for (int i = 0; i < _effects.Count; i++)
        {
            Object.Destroy(_effects[i]);
        }
        _effects.Clear();
    }
}
