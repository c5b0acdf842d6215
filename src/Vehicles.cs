// Battle vehicles: the animated vehicle body, the vehicle pawn (hp from VehicleInfo/VehicleBase), its turret weapons, the helicopter's agent and flight.
using System;
using System.Collections.Generic;
using UnityEngine;
using Ixvovik;

public class Vehicle : HObject
{
    protected AniAgent _aniAgent;
    protected VehicleType _vehicleType;
    public VehicleType VehicleType { get { return _vehicleType; } }

    protected override void Awake()
    {
        base.Awake();
        // An AniAgent already on the object is reused, otherwise one is added, so subclasses can
        // use _aniAgent after base.Awake.
        _aniAgent = GetComponent<AniAgent>() ?? gameObject.AddComponent<AniAgent>();
    }

    /// <summary>
    /// Both do nothing here. Subclasses supply the motion.
    /// </summary>
    public virtual void PlayMove() { }
    public virtual void PlayPause() { }
}

public class VehicleController : Pawn
{
    public VehicleInfo Info { get; private set; }
    public bool IsFiring { get; private set; }

    /// <summary>hp = (VehicleBase iBaseHP + iGrowHP * (level - 1)) * VehicleInfo.fHealthFactor, level = iLevel + incLevel.</summary>
    public void InitWithData(ActorData data, VehicleInfo info, int incLevel)
    {
        Info = info;
        // The level is at least 1, so the growth term is never negative. For example, iLevel 3
        // with incLevel -5 gives level 1, not -2.
        int level = Mathf.Max(1, info.iLevel + incLevel);
        VehicleBase vb = DAO<VehicleBase>.GetById(info.iAttrType);
        // Without a VehicleBase row, hp and armor keep whatever data already held, but level and
        // name are still set.
        if (vb != null)
        {
            // A factor of 0 or less counts as 1. For example, base 1000, grow 50, level 3 and
            // factor 1.5 give (1000 + 50*2) * 1.5 = 1650, truncated to int.
            float factor = info.fHealthFactor > 0 ? info.fHealthFactor : 1f;
            data.hp = (int)((vb.iBaseHP + vb.iGrowHP * (level - 1)) * factor);
            // Armor grows per level like hp but takes no health factor.
            data.armor = vb.iBaseArmor + vb.iGrowArmor * (level - 1);
        }
        data.level = level;
        data.name = info.szDisplayName;
        // The filled data then goes to the one-argument InitWithData.
        InitWithData(data);
    }

    public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
    {
        base.OnHit(targ, damage, hitPoint, hitDir, type, hitPart, isCrit);
        // Life is checked after the base handling of the hit. OnDead runs on every hit taken while
        // not alive, so overrides must tolerate repeat calls.
        if (!IsAlived) OnDead();
    }

    public virtual void OnDead()
    {
        StopFire();
    }

    public void StartFire() { IsFiring = true; }
    public void StopFire() { IsFiring = false; }
}

public class VehicleWeapon : MonoBehaviour
{
    protected VehicleController _vehicle;
    public bool NeedAim = true;
    protected bool _onAim;
    protected float _lastRotateTime;

    protected virtual void Start()
    {
        // The vehicle is looked up once at Start. If none is found, _vehicle stays null and
        // UpdatePart never runs.
        _vehicle = GetComponentInParent<VehicleController>();
    }

    void Update()
    {
        // Parts update only while their vehicle is alive.
        if (_vehicle != null && _vehicle.IsAlived) UpdatePart();
    }

    public virtual void UpdatePart() { }
}

public class Helicopter : AIAgent
{
    /// <summary>Targets the first live actor of the given group (GROUP_ID value), else the local player.</summary>
    public void SetTarget(int group)
    {
        List<ActionController> list;
        // The int is cast straight to GROUP_ID. A group with no entry, or with no live actor,
        // falls back to the local player.
        if (ActorManager.Instance.AllActorsDict.TryGetValue((GROUP_ID)group, out list))
        {
            foreach (ActionController ac in list)
            {
                // The first live actor in list order wins.
                if (ac != null && ac.IsAlived) { _target = ac; return; }
            }
        }
        _target = ActorManager.Instance.LocalPlayer;
    }
}

public class HelicopterMoveAgent : MonoBehaviour
{
    public Transform[] attackPoints = new Transform[0];
    public bool dead;
    public bool Paused { get; private set; }
    Vector3? _dest;
    float _speed;
    Action _onArrive;

    public Vector3[] GetAttackPoints()
    {
        // With no attack points set, the helicopter's own position is the single point.
        if (attackPoints.Length == 0) return new[] { transform.position };
        Vector3[] pts = new Vector3[attackPoints.Length];
        for (int i = 0; i < pts.Length; i++) pts[i] = attackPoints[i].position;
        return pts;
    }

    /// <summary>
    /// This replaces any earlier move, and the earlier onArrive is dropped without being called.
    /// </summary>
    public void MoveTo(Vector3 dest, float speed, Action onArrive)
    {
        _dest = dest;
        _speed = speed;
        _onArrive = onArrive;
    }

    public void StopMove() { _dest = null; _onArrive = null; }
    public void Pause() { Paused = true; }
    public void Resume() { Paused = false; }

    void Update()
    {
        // Being dead or paused freezes the motion but keeps the destination, so Resume carries on
        // from where it stopped.
        if (dead || Paused || _dest == null) return;
        // MoveTowards never overshoots. For example, at speed 10 and a 0.1 s frame it steps 1
        // unit, or lands exactly on the destination when nearer.
        transform.position = Vector3.MoveTowards(transform.position, _dest.Value, _speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, _dest.Value) < 0.01f)
        {
            // The callback is taken and the state cleared before invoking, so the callback can
            // call MoveTo to chain the next leg without StopMove wiping it.
            Action a = _onArrive;
            StopMove();
            if (a != null) a();
        }
    }
}
