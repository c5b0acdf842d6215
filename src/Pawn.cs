// Base of every battle actor (ActionController, BombPawn, vehicles, targets): data, hp, strike bar, hits, death and the alive list.
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;

public class Pawn : HObject
{
    public static List<Pawn> AlivedPawns = new List<Pawn>();

    public AIAgent _aiAgent;
    public UIAgent _uiAgent;
    public Collider[] _colliders;
    public HAttribute _hitPoint;
    public HAttribute _strickPoint;
    public float _defaultHitPoint = 1f;
    public SPawnType Type;
    public BodyType DefaultBodyType = BodyType.Chest;
    public Transform HitTransform { get; set; }
    public ActorData ConfigData { get; set; }
    public bool IsStricked { get; protected set; }
    public bool IsDead { get; private set; }

    bool _invincible;
    float _invincibleUntil;

    public virtual AIAgent AIAgent { get { return _aiAgent; } }
    public UIAgent SelfUIAgent { get { return _uiAgent; } }
    public Transform cachedTr { get { return transform; } }
    public bool IsAlived { get { return !IsDead && _hitPoint != null && _hitPoint.Value > 0; } }

    protected override void Awake()
    {
        base.Awake();
    }

    protected virtual void LoadData()
    {
    }

    public virtual void InitWithData(ActorData data)
    {
        ConfigData = data ?? new ActorData { hp = 1 };
        float hp = Mathf.Max(1, ConfigData.hp);
        if (_hitPoint == null) _hitPoint = new HAttribute();
        _hitPoint.Init(0, hp, hp, hp);
        _defaultHitPoint = hp;
        if (_strickPoint == null) _strickPoint = new HAttribute();
        _strickPoint.Init(0, Mathf.Max(1, ConfigData.st), 0, 0);
        IsStricked = false;
        IsDead = false;
        LoadData();
    }

    public virtual void Spawn()
    {
        IsDead = false;
        if (!AlivedPawns.Contains(this)) AlivedPawns.Add(this);
    }

    public bool IsInLowHealth(float percent)
    {
        return _hitPoint != null && _hitPoint.Value < _hitPoint.Max * percent;
    }

    public void SetInvincible(bool on, float duration)
    {
        _invincible = on;
        _invincibleUntil = Time.time + duration;
    }

    public bool IsInvincible { get { return _invincible && Time.time < _invincibleUntil; } }

    /// <summary>Multiplier of the victim's data for the body part hit (BotBase heatBeHit, chestBeHit, limbBeHit, shieldBeHit); 1 when unset.</summary>
    public float BodyDamageScale(BodyType type)
    {
        if (ConfigData == null) return 1f;
        float s;
        switch (type)
        {
            case BodyType.Head: s = ConfigData.heatBeHit; break;
            case BodyType.Chest: s = ConfigData.chestBeHit; break;
            case BodyType.Limb: s = ConfigData.limbBeHit; break;
            case BodyType.Shield: s = ConfigData.shieldBeHit; break;
            default: s = 1f; break;
        }
        return s > 0 ? s : 1f;
    }

    /// <summary>Applies a hit's damage: weapon damage times the body part's scale, less what the pawn resists; returns the hp lost.</summary>
    public virtual float TakeDamage(Pawn attacker, float damage, BodyType type = BodyType.None, bool isCrit = false)
    {
        if (!IsAlived || damage <= 0) return 0;
        float before = _hitPoint.Value;
        HPChange(-GetImmunedDamage(damage * BodyDamageScale(type)));
        return before - _hitPoint.Value;
    }

    public virtual void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        TakeDamage(targ, damage, type, isCrit);
    }

    /// <summary>A finishing blow: the hit as above, then death if the pawn still lives.</summary>
    public void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type, GameObject hitPart, bool isCrit = false, bool isKill = false)
    {
        OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
        if (isKill && IsAlived) killSelf();
    }

    /// <summary>Damage with no weapon (a scripted blow): the pawn is its own attacker.</summary>
    public void OnHit(float damage)
    {
        OnHit(this, damage, cachedTr.position, -cachedTr.forward);
    }

    public virtual float TakeStrike(Pawn targ, float damage, StrikeType strick = StrikeType.None)
    {
        if (damage <= 0 || _strickPoint == null) return 0;
        float v = StrickChange(damage);
        if (!IsStricked && v >= _strickPoint.Max) IsStricked = true;
        return v;
    }

    public virtual float StrickChange(float offset)
    {
        return _strickPoint == null ? 0 : _strickPoint.AddOffset(offset);
    }

    public virtual int GetImmunedDamage(float damage)
    {
        return (int)damage;
    }

    public virtual float HPChangePercent(float percent)
    {
        return HPChange(-_hitPoint.Max * percent);
    }

    /// <summary>Adds offset to hp (clamped to 0..max; losses ignored while invincible); a pawn reaching 0 dies.</summary>
    public virtual float HPChange(float offset)
    {
        if (_hitPoint == null) return 0;
        if (offset < 0 && (IsInvincible || IsDead)) return _hitPoint.Value;
        float v = _hitPoint.AddOffset(offset);
        if (v <= 0) Die(false);
        return v;
    }

    public virtual void killSelf()
    {
        if (_hitPoint != null) _hitPoint.Value = 0;
        Die(true);
    }

    public virtual void Bomb()
    {
        killSelf();
    }

    /// <summary>Once: leaves AlivedPawns, tells the level (wave bookkeeping) and, for a suicide, the agent.</summary>
    void Die(bool suicide)
    {
        if (IsDead) return;
        IsDead = true;
        AlivedPawns.Remove(this);
        if (TaskLevel.Instance != null) TaskLevel.Instance.OnAIDead(gameObject);
        if (suicide && _aiAgent != null) _aiAgent.OnDie(true);
    }

    public virtual Transform GetPosByBodyPart(BodyPart part)
    {
        return cachedTr;
    }

    public virtual Transform HoldPoints(WeaponHoldType type)
    {
        return cachedTr;
    }
}
