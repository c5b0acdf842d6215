/*
 * Summon skill that, after a short delay, spawns spider objects on a circle around the owner, each
 * carrying this skill's damage and radius. PrepareCast aborts to NONE while on cooldown; otherwise
 * it plays the summon effect and the attack animation. DoCast plays the hit sound and schedules
 * FireNeedling 0.3 seconds later. OnCancel starts the cooldown and destroys the one spider
 * reference it holds.
 */
using System;
using Ixvovik;
using UnityEngine;

public class FireSpiderEX : HSkillRoutine
{
    public override SkillType SType
    {
        get
        {
            return SkillType.Needling;
        }
    }

    public GameObject _summonEffect;

    /// <summary>
    /// Holds only the most recently spawned spider, since FireNeedling overwrites it on each loop
    /// iteration; OnCancel removes only this one.
    /// </summary>
    private GameObject _needling;

    private Vector3 _targetPosition;

	private bool _drawLine;

    public int _maxCount = 5;

    public float _bornRaduis = 5;

    public override void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        base.InitWithData(owner, skillBase, skillPower, sType);
    }

    protected override void OnPrepare()
    {
        base.OnPrepare();
    }

    protected override void OnCancel()
    {
        base.OnCancel();
        _lastCastTime = Time.time;
        _inCD = true;
        if (_needling != null)
        {
            _needling.SetActive(false);
            Destroy(_needling);
            _needling = null;
        }
    }

    protected override void PrepareCast()
    {
        base.PrepareCast();
        if (_inCD)
        {
            SetNextState(HSkillRoutine.State.NONE);
        }
        else
        {
            if (_summonEffect != null)
            {
                // The pooled effect is returned to the pool after 2 seconds.
                GameObject go = PoolUtils.Spawn(_summonEffect, _owner.AcOwner.transform.position, Quaternion.identity, EPoolType.Effect) as GameObject;
                PoolUtils.Despawn(go, 2f, EPoolType.Effect);
            }
            (_owner as AIBehaviorAgent).AniAgent.CrossFade("Base.Attack.1", 0.1f);
        }
    }

    protected override void OnFinish()
    {
        base.OnFinish();
    }

    protected override void DoCast()
    {
        base.DoCast();
		_drawLine = false;
        (_owner as AIBehaviorAgent).BSndEffect.PlayHit();
        Invoke("FireNeedling", 0.3f);
    }
    
    private void FireNeedling()
    {
        for (int i = 0; i < _maxCount; i++)
        {
            _needling = Instantiate(ResManager.GetInstance().Load("Item/SpiderEX")) as GameObject;
            Vector3 pos = Vector3.forward * _bornRaduis;
            // Integer Random.Range excludes its upper bound, so the angle is a whole degree from 0
            // to 359; at 90 degrees a forward offset of radius 5 becomes (5, 0, 0).
            pos = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0) * pos;
            _needling.transform.position = pos + _owner.AcOwner.transform.position;
            SpiderController controller = _needling.GetComponent<SpiderController>();
            controller.Init(this._id);
            controller._damage = this._damage;
            controller._damageRadius = this._damageRange;
            controller._acOwner = _owner.AcOwner;
            ExPawn pawn = _needling.GetComponent<ExPawn>();
            pawn.InitWithData(null);
        }
    }
}
