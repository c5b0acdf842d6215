/*
 * Triggers BtManager's Adrenaline for a living AIPlayer owner when the cast lands, unless isInBt
 * is already set, and shows an effect that is destroyed two seconds later. For a local-player
 * owner, the duration is fixed at 2.9 seconds, OnPrepare calls UseSkill and shows the UI mask, and
 * OnFinish hides the mask before the base returns to NONE.
 */
using UnityEngine;
using Ixvovik;
using System.Collections.Generic;
/// <summary>
/// 绝对无敌
/// </summary>
public class Stoic_Skill : HSkillRoutine {

    List<ActionController> _targets = new List<ActionController>();
    List<GameObject> _effects = new List<GameObject>();
    float PreSecond = 0.5f;
    public override SkillType SType
    {
        // Reports the Cure type, the same as Medkit.
        get
        {
            return SkillType.Cure;
        }
    }
    public GameObject CureEffect;
    bool isCure = false;
    float lasttime;

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);

        if (_owner.IsLocalPlayer)
        {
            // Replaces the table duration that base just loaded.
            _duration = 2.9f;
        }
    }

    protected override void OnPrepare()
    {
        base.OnPrepare();
        if (_owner.IsLocalPlayer)
        {
            (_owner as AIPlayer).UseSkill(_skillBaseData);
            PVEUIManager.Instance.Mask.gameObject.SetActive(true);
        }
    }
    protected override void DoCast()
    {
        base.DoCast();

        if (_owner.IsLocalPlayer)
        {
            _owner._sndEffect.PlayUseBT();
        }

        ActionController ac = _owner.AcOwner;
        if (ac.IsAlived && ac._aiAgent is AIPlayer)
        {
            // Skipped while isInBt is set, so a running state is not triggered again; no effect is
            // spawned in that case.
            if (!BtManager.Instance.isInBt)
            {
                OnStoicSkill(ac);
            }
            lasttime = Time.time;
        }
        Invoke("DespawnEffect", 2f);
    }
    protected override void Update()
    {
        base.Update();

        if (BtManager.Instance.isInBt)
        {
            isCure = false;
        }
    }

    public void OnStoicSkill(ActionController ac, bool onlyEffect = false)
    {
        if (!onlyEffect)
        {
            BtManager.Instance.Adrenaline();
        }
        GameObject effect = GameObject.Instantiate(CureEffect);
        effect.transform.position = ac.gameObject.transform.position;
        effect.transform.SetParent(ac.gameObject.transform);
        _effects.Add(effect);
        _targets.Add(ac);

    }

    private void DespawnEffect()
    {
        for (int i = 0; i < _effects.Count; i++)
        {
            GameObject.Destroy(_effects[i]);
        }
        _effects.Clear();
    }

    protected override void OnCancel()
    {
        base.OnCancel();
    }

    protected override void OnFinish()
    {
        // Runs for every owner, though only a local-player owner showed the mask.
        PVEUIManager.Instance.Mask.gameObject.SetActive(false);
        base.OnFinish();
    }
}
