/*
 * Heals the owner by a share of its maximum HP at cast and then about once per second for
 * _duration, spawning an effect each time. DoCast heals only a living AIPlayer owner and starts
 * the tick, and Update repeats the heal while isCure holds. DespawnEffect, invoked two seconds
 * after the cast, destroys the effects collected up to then.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;

/// <summary>
/// 治疗
/// </summary>
public class Medkit : HSkillRoutine {
    public GameObject CureEffect;

    bool isCure = false;
    float lasttime;

    float endtime;
    private List<ActionController> _targets = new List<ActionController>();
    List<GameObject> _effects = new List<GameObject>();
    float PreSecond = 1f;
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
        {
            _owner._sndEffect.PlayUseMedic();
        }


        ActionController ac = _owner.AcOwner;
        if (ac.IsAlived && ac._aiAgent is AIPlayer)
        {
            OnMedicKit(ac);
            isCure = true;
            PVEUIManager.Instance.OnPlayerHpChange(ac._hitPoint.Value, ac.ConfigData.hp, _damage);
            lasttime = Time.time;
            // endtime marks the cast, and healing stops once more than _duration has passed since
            // it.
            endtime = Time.time;

        }
        Invoke("DespawnEffect", 2f);
    }

    protected override void Update()
    {
        base.Update();
        ActionController ac = _owner.AcOwner;
        if (_owner.AcOwner.IsAlived && isCure)
        {
            // Ticks depend on frame timing, so a duration of 5 gives the cast heal plus about five
            // more.
            if (Time.time - lasttime >= PreSecond)
            {
                lasttime = Time.time;
                OnMedicKit(_owner.AcOwner);
                if (_owner.AcOwner._aiAgent is AIPlayer)
                {
                    PVEUIManager.Instance.OnPlayerHpChange(ac._hitPoint.Value, ac.ConfigData.hp, _damage);
                }
            }
            if (Time.time - endtime > _duration)
            {
                isCure = false;
            }

        }
    }

    public void OnMedicKit(ActionController ac, bool onlyEffect = false)
    {
        if (!onlyEffect)
        {
            // Heals a share of max HP, e.g. 1000 HP at ratio 0.05 gives 50 per heal.
            ac.HPChange(ac.ConfigData.hp * _damageratio);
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


}
