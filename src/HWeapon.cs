/*
 * Runs one gun held by a Pawn. Each LateUpdate, the owner's weapon reloads when it is empty and
 * advances any reload in progress. While firing is on and the fire delay has passed, it casts a
 * ray along the aimer's origin and direction and applies damage, heartbeat changes, sounds and
 * effects for whatever it hit. Setup has an order: Awake loads heartbeat table rows, Init or
 * SetOwner picks an Aimer and a raycast layer mask from the owner's group, and InitWeaponData sets
 * the stats from the config tables and caches the child renderers. StartFire and StopFire flip the
 * firing flags that OnPreFire reads. Reload, OnReload and RecoveyReload share the reload timer and
 * the interrupt flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;


public class HWeapon : MonoBehaviour {

    [Tooltip("枪口位置")]
    public Transform _port;
    [Tooltip("")]
    public Transform _clip;

    [Header("*子弹、弹孔击中特效 音效 飞行特效(在此配置)")]
    public WeaponEffect _weaponEffect;

    [Tooltip("*部位伤害信息(走配置表)")]
    public WeaponAttackInfo _attackInfo;

    public bool isPre;

    [Header("*可配置属性(在此配置)")]
    [Tooltip("子弹嗖的一声的距离")]
    public float _playZipSoundDistance = 1;

    [HideInInspector]
    public float _fireStateDuration = 0.3f;

    public float crosshairStroke = 40;

    [Header("*数值配置部分(走配置表)")]
    [Tooltip("伤害")]
    public float _damage = 20;
    /// <summary>
    /// Multiplier used only by SetWeaponDamage. OnWeaponUpgrade sets it when no WeaponData is
    /// given, to K raised to the power gap and divided by the bullets per shot.
    /// </summary>
    private float _BotWeapondamage = 20;
    [Tooltip("射速")]
    public float _fireRate = 10;
    [Tooltip("射击距离")]
    public float _fireRange = 100;
    [Tooltip("当前填弹时间")]
    public float _reloadTime = 0.5f;
    /// <summary>
    /// Base reload time kept so that SetReloadSpeedFactor scales from it each time, instead of
    /// compounding on _reloadTime.
    /// </summary>
    [Tooltip("填弹时间")]
    public float _dftReloadTime = 0.5f;
    [Tooltip("弹匣容量")]
    public int _ammoPerCharge = 50;
    [Tooltip("弹匣总量")]
    public int _ammoTotalCharge = 50;
    [Tooltip("武器拿出时间")]
    public float _equipTime = 0.5f;
    [Tooltip("每次射击子弹数")]
    public int _bullPerShot = 1;
    public float _reloadFactor = 1;
    [Tooltip("武器类型")]
    public WeaponType _type = WeaponType.Rifle;
    [Tooltip("暴击概率")]
    public float _critProbablity = 0;
    [Tooltip("穿透")]
    public float _pernetrate = 0;
    public int _hitPercent;
    [Tooltip("开启子弹无限")]
    [HideInInspector]
    public bool _NotReduceAmmo;

    [HideInInspector]
    public float armorburstingradius;
    [HideInInspector]
    public float armorburstingDamge;
    [HideInInspector]
    public float armorpiercingDamge;

    [Tooltip("开启子弹穿甲")]
    [HideInInspector]
    public bool StartArmorPiercing = false;
    [Tooltip("开启子弹爆炸")]
    [HideInInspector]
    public bool StartArmorBursting = false;
    [Tooltip("子弹类型")]
    public WeaponBulletType _WeaponBulletType;
    [Tooltip("子弹技能表内编号")]
    [HideInInspector]
    public int BulletSkillID = 0;

    /// <summary>
    /// Per-player weapon data; when it is null, OnWeaponUpgrade takes the stats from _weaponInfo
    /// instead.
    /// </summary>
    protected WeaponData _detail;
    protected bool _isPlayShellSound = true;
    protected int _brustNum = 1;
    protected SkinnedMeshRenderer[] skm;
    protected MeshRenderer[] mr;
    /// <summary>
    /// Holds FireData records, each with a shot direction, a hit position, a network id and a body
    /// part.
    /// </summary>
    protected List<FireData> _shotDataList = new List<FireData>();
    protected Vector3 _botAimPoint;
    protected GameObject _target;
    protected Pawn _targetPawn;
    protected Aimer _aimer;
    protected Laser _laser;
    protected WeaponInfo _weaponInfo;
    protected bool _isFiring = false;
    /// <summary>
    /// Remembers that firing is still wanted across a reload or a StopFire(true), so OnReload can
    /// call StartFire again when the clip is refilled.
    /// </summary>
    protected bool _isWantFire = false;
    protected bool _isReloading = false;
    protected bool _isPlug = false;
    /// <summary>
    /// Set by StartFire, StopFire and Reload so that OnFireStateChange sends exactly one start or
    /// stop notice to the AI agent, then clears it.
    /// </summary>
    protected bool _isFireStateChange = false;
    protected bool _isAiming = false;
    protected bool _CanShowMove = false;
    protected Pawn _owner;
    /// <summary>
    /// Seconds left in the current reload. It counts down in OnReload; RecoveyReload reads it to
    /// tell whether an interrupted reload still has time left.
    /// </summary>
    protected float _currReloadTime = 0;
    protected int _currAmmo = 0;
    protected int _currAmmoTotal = 0;

    protected float _maxFov;
    /// <summary>
    /// Timestamp of the last shot. AIPlayer owners stamp it with realtimeSinceStartup and other
    /// owners with Time.time (see OnPreFire). Reload and HandleBulletShellSound compare it against
    /// realtimeSinceStartup.
    /// </summary>
    protected float _lastShootTime = 0;
    protected float _BoltTime;
    /// <summary>
    /// Minimum seconds between shots. It is copied from _fireRate, so _fireRate acts as a shot
    /// interval and not as shots per second.
    /// </summary>
    protected float _fireDelay;
    protected LayerMask _layermask;
    protected MuzzleFlashAnimate _muzzleFlash;
    protected PVEWeaponManager _weaponManager;

    protected bool _isInit = false;
    protected Vector3 _hitPoint;

    /// <summary>
    /// While true, OnUpdateWeapon stops advancing the reload timer; RecoveyReload clears it when
    /// the reload still has time left.
    /// </summary>
    public bool _ReloadInterrupt = false;

    /// <summary>
    /// Number of steps in the bot sweep in GetBotSweepPosition.
    /// </summary>
    int totalCount = 10;
    /// <summary>
    /// The damage value that every hit calculation in this class reads.
    /// </summary>
    public float WeaponManagerDamage { get { return _damage; } }

    public WeaponData Detail { get { return _detail; } set { _detail = value; } }
    public WeaponInfo WeaponInfo { get { return _weaponInfo; } }
    public float FireDelay { get { return _fireDelay; } }
    public bool IsFiring { get { return _isFiring; } }
    public bool IsReloading { get { return _isReloading; } }
    public bool IsPlug { get { return _isPlug; } }
    Vector3 currentAimingPoint;
    Vector3 origin;
    Vector3 direction;
    public Vector3 HitPoint { get { return _hitPoint; } }
    public bool CanShowMove { get { return _CanShowMove; } }
    public bool IsAiming { get { return _isAiming; } }

    public float CurrReloadTime { get { return _currReloadTime; } }
    public float MaxFov { get { return _maxFov; } }
    public Vector3 Origin { get { return origin; } set { origin = value; } }
    public Vector3 Direction { get { return direction; } set { direction = value; } }
    public Vector3 CurrentAimingPoint { get { return currentAimingPoint; } set { currentAimingPoint = value; } }
    public int CurrAmmo { get { return _currAmmo; } set { _currAmmo = value; } }
    public int CurrAmmoTotal { get { return _currAmmoTotal; } set { _currAmmoTotal = value; } }

    /// <summary>
    /// When set to 1, LateUpdate skips all weapon updates for this instance.
    /// </summary>
    int type;
    public int Type { get { return type; } set { type = value; } }

    /// <summary>
    /// Per-frame driver. It runs after the animation update and only once an owner has been
    /// assigned.
    /// </summary>
    void LateUpdate()
    {
        if (Type == 1)
        {
            return;
        }
        if (_owner != null)
        {
            OnUpdateWeapon();
        }
    }

    /// <summary>
    /// Used for offline-player AI owners. Only they get a fresh BotAimer and the mask of layers 8,
    /// 9 and 10 (256+512+1024 = 1792); any other owner keeps the existing aimer and mask.
    /// </summary>
    public void SetOwner(Pawn owner)
    {
        _owner = owner;
        if (_owner._aiAgent != null)
        {
            if (_owner._aiAgent.IsOfflinePlayer)
            {
                _aimer = new BotAimer();
                _aimer.Init(this);
                _layermask = 1 << 8 | 1 << 9 | 1 << 10;
            }
        }
    }

    /// <summary>
    /// Plays the shell-drop sound once the configured delay after the last shot has passed. Setting
    /// the flag stops further calls until TryToShotTheTarget clears it on the next shot.
    /// </summary>
    void HandleBulletShellSound()
    {
        if (Time.realtimeSinceStartup > _lastShootTime + _weaponEffect.bulletShellSoundDelay)
        {
            _weaponEffect.PlayBulletShellSound();
            _isPlayShellSound = true;
        }
    }

    /// <summary>
    /// Spawns a random tracer prefab from the effect pool at the muzzle, rotated from world forward
    /// toward targetPos, and schedules its return to the pool after the prefab's _destroyTime. It
    /// returns quietly when there are no prefabs or the chosen slot is empty.
    /// </summary>
    protected void GenerateBulletFlyEffect(Vector3 targetPos)
    {
        if (_weaponEffect.bulletFlys == null)
        {
            return;
        }
        if (_weaponEffect.bulletFlys.Length == 0)
        {
            return;
        }
        int random_index = Random.Range(0, _weaponEffect.bulletFlys.Length);
        if (_weaponEffect.bulletFlys[random_index] == null)
        {
            return;
        }
        Vector3 direction = targetPos - _port.position;
        GameObject go = PoolUtils.Spawn(_weaponEffect.bulletFlys[random_index],
        _port.position, Quaternion.FromToRotation(Vector3.forward, direction), EPoolType.Effect);
        BulletFlyEffect effect = go.GetComponent<BulletFlyEffect>();
        effect.SetFlyTrace(_port.position, targetPos);
        PoolUtils.Despawn(go, effect._destroyTime, EPoolType.Effect);
    }

    /// <summary>
    /// Rolls a crit against the sum of the owner's critical percent and the weapon's own chance.
    /// For example, 0.1 + 0.05 gives a 15% chance because Random.value lies in [0,1]. With no owner
    /// there is never a crit.
    /// </summary>
    protected bool IsCritShot()
    {
        if (_owner != null)
        {
            return Random.value < _owner.ConfigData.criticalPercent + _critProbablity;
        }
        return false;
    }

    /// <summary>
    /// Distance and body-part damage multiplier that subclasses supply. The base returns 0, so the
    /// non-trigger and close-hit damage paths deal 0 unless it is overridden.
    /// </summary>
    public virtual float GetHurtInfo(float distance, BodyType bodyType, bool isCrit)
    {
        return 0;
    }

    protected float GetHurtScale(BodyType bodyType, bool isCrit)
    {
        return _attackInfo.GetHurtScale(bodyType, isCrit);
    }

    /// <summary>
    /// _fireDelay starts from the inspector _fireRate until OnWeaponUpgrade or SetFireRate replaces
    /// it.
    /// </summary>
    protected virtual void Awake()
    {
        _fireDelay = _fireRate;
        _CanShowMove = false;
        InitActordata();
    }

    private ActorData _actordata;
    private BattleDataManager _dataManager;
    /// <summary>
    /// Loads pulse table rows with ids 1 to 6 into the value and range pairs for head, chest, limb,
    /// the fourth pair, miss and being hit. OnHit and OnHitPawn later pass these to
    /// HeartBeatingManager.
    /// </summary>
    public void InitActordata()
    {
        _actordata = new ActorData();
        _actordata._headheartb = DAO<PulseVary>.GetById(1).value;
        _actordata._headheartrange = DAO<PulseVary>.GetById(1).range;
        _actordata._chestheartb = DAO<PulseVary>.GetById(2).value;
        _actordata._chestheartrange = DAO<PulseVary>.GetById(2).range;
        _actordata._limbheatb = DAO<PulseVary>.GetById(3).value;
        _actordata._limbheatrange = DAO<PulseVary>.GetById(3).range;
        _actordata._sthheartb = DAO<PulseVary>.GetById(4).value;
        _actordata._sthheartrange = DAO<PulseVary>.GetById(4).range;
        _actordata._missheartb = DAO<PulseVary>.GetById(5).value;
        _actordata._missheartrange = DAO<PulseVary>.GetById(5).range;
        _actordata._hittedheartb = DAO<PulseVary>.GetById(6).value;
        _actordata._hittedheartrange = DAO<PulseVary>.GetById(6).range;
    }

    protected virtual void OnDestroy()
    {
        _weaponEffect.OnDestroy();
    }

    /// <summary>
    /// The order of one shot: OnPreFire checks the gates and stamps the shot time; the state notice
    /// is sent; the shell flag is cleared so the shell sound follows later; sound and muzzle effect
    /// play; the hit is resolved with a fresh crit roll; OnPostFire spends ammo.
    /// </summary>
    protected virtual void TryToShotTheTarget()
    {
        if (OnPreFire())
        {
            OnFireStateChange();

            _isPlayShellSound = false;

            _weaponEffect.PlayShootSound();
            _weaponEffect.OnFireEffect(true);
            OnChecktHit(IsCritShot());

            OnPostFire();
        }
    }


    Collider CloseCollider;

    void OnTriggerEnter(Collider rst)
    {
        TriggerEnter(rst);
    }


    /// <summary>
    /// Takes the shot origin and direction from the aimer and, if an earlier raycast hit stored a
    /// collider, applies a close hit to that stored collider, always as a crit.
    /// </summary>
    public virtual void TriggerEnter(Collider rst)
    {
        Vector3 origin = Vector3.zero;
        Vector3 direction = Vector3.zero;
        _aimer.GetShootOriginAndDirection(ref origin, ref direction);
        if (CloseCollider != null)
        {
            OnCloseHit(CloseCollider, origin, direction, true);
        }

    }

    /// <summary>
    /// Calls dieHidePanel(false) on the UI agent of every living ActionController.
    /// </summary>
    public virtual void GenerateBulletFlyAnimationEffect(Vector3 targetPos, System.Action endFuction)
    {

        List<Pawn> pawns = Pawn.AlivedPawns;
        for (int i = 0; i < pawns.Count; i++)
        {
            if (pawns[i] is ActionController)
            {
                ((ActionController)pawns[i]).SelfUIAgent.dieHidePanel(false);
            }
        }


    }

    /// <summary>
    /// True only when the owner's AI group is Enemy; it needs _owner and its _aiAgent to be set.
    /// </summary>
    public bool IsBotHandle()
    {
        return (_owner._aiAgent._groupId == GROUP_ID.Enemy)
            ;
    }

    /// <summary>
    /// Must run before the weapon fires, because every shot goes through _aimer. Each group gets
    /// its aimer type and the layers its raycasts may hit. For example, LocalPlayer uses bits 9,
    /// 10, 14, 16 and 21. For a group outside these cases, _aimer and _layermask keep their
    /// previous values.
    /// </summary>
    public virtual void Init(Pawn owner, PVEWeaponManager manager)
    {
        _weaponManager = manager;
        _owner = owner;
        switch (owner._aiAgent._groupId)
        {
            case GROUP_ID.LocalPlayer:
                _aimer = new PlayerAimer();
                _layermask = 1 << 9 | 1 << 10 | 1 << 14 | 1 << 16 | 1 << 21;
                break;
            case GROUP_ID.FriendlyForces:
                _aimer = new BotAimer();
                _layermask = 1 << 9 | 1 << 10 | 1 << 14 | 1 << 16;
                break;
            case GROUP_ID.Player:
                _aimer = new PlayerAimer();
                _layermask = 1 << 8 | 1 << 9 | 1 << 10;
                break;
            case GROUP_ID.OfflineTeamPlayer:
                _aimer = new BotAimer();
                _layermask = 1 << 9 | 1 << 10 | 1 << 14;
                break;
            case GROUP_ID.Lansquenet:
                _aimer = new BotAimer();
                _layermask = 1 << 9 | 1 << 10 | 1 << 14;
                break;
            case GROUP_ID.Enemy:
                _aimer = new BotAimer();
                _layermask = 1 << 8 | 1 << 9 | 1 << 10 | 1 << 16 | 1 << 21;
                break;
            case GROUP_ID.OfflinePlayer:
                _aimer = new BotAimer();
                _layermask = 1 << 8 | 1 << 9 | 1 << 10;
                break;
            case GROUP_ID.Executioner:
                _aimer = new ExecutionerAimer();
                _layermask = 1 << 8 | 1 << 9 | 1 << 10 | 1 << 16;
                break;
            default:
                break;
        }

        _aimer.Init(this);

        // Lets OnEnable call OnEquipWeapon, which needs _weaponManager set above.
        _isInit = true;
    }

    /// <summary>
    /// 配置表数据初始化武器
    /// </summary>
    public virtual void InitWeaponData(WeaponInfo info, int level = 0, WeaponData detail = null)
    {
        // Both must be set before OnWeaponUpgrade, which reads _weaponInfo and chooses its branch
        // by whether _detail is null.
        _weaponInfo = info;
        _detail = detail;
        _type = (WeaponType)info.type;
        OnWeaponUpgrade();
        // Runs after the upgrade so the effect gets the configured _fireRate and not the inspector
        // value.
        _weaponEffect.Init(this, GetComponent<AudioSource>(), _fireRate);
        // These cached arrays are needed by OnUpdateWeapon, SetAimState and SkmDisappear, so this
        // method must run before those.
        skm = transform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        mr = transform.gameObject.GetComponentsInChildren<MeshRenderer>();
    }

    /// <summary>
    /// Turns firing on. The shot itself happens on later frames, when OnPreFire lets it through. It
    /// always returns true. The attack-start event carries the owner and target only when a target
    /// pawn is set.
    /// </summary>
    public bool StartFire()
    {
        _isFireStateChange = true;
        _isFiring = true;
        _isWantFire = true;
        _owner._aiAgent.IsFiring = true;
        if (_targetPawn != null)
        {
            EventDispatcher.SendEvent(EventKeys.OnAttackStart.ToString(), _owner, _targetPawn);
        }
        else
        {
            EventDispatcher.SendEvent(EventKeys.OnAttackStart.ToString());
        }

        return _isFiring;
    }

    public virtual void StartAttack()
    {
    }

    /// <summary>
    /// Ends firing and sends the stop notice at once. wantFire = true keeps firing pending, so a
    /// finished reload restarts it.
    /// </summary>
    public void StopFire(bool wantFire = false)
    {
        _isFiring = false;
        _isWantFire = wantFire;
        _weaponEffect.OnFireEffect(false);
        _owner._aiAgent.IsFiring = false;
        _isFireStateChange = true;
        OnFireStateChange();
        if (_targetPawn != null)
        {
            EventDispatcher.SendEvent(EventKeys.OnAttackStop.ToString(), _owner, _targetPawn);
        }
    }

    /// <summary>
    /// Restarts the reload countdown from the current, possibly speed-scaled, reload time.
    /// </summary>
    public void ResetReloadTime()
    {
        _currReloadTime = _reloadTime;
    }

    /// <summary>
    /// Fills the clip at once with no countdown and tells the agent the reload is over. It does not
    /// change _isReloading or the reserve count.
    /// </summary>
    public void FastReload()
    {
        StopFire(false);
        _currAmmo = _ammoPerCharge;
        _owner._aiAgent.OnReloadOver(this);
    }

    /// <summary>
    /// Progress of the bot sweep; Reload resets it to 0.
    /// </summary>
    int sweepCount = 0;

    /// <summary>
    /// 手动所触发填弹
    /// </summary>
    public virtual bool Reload()
    {
        sweepCount = 0;
        if (IsSnipeGun())
        {
            _fireStateDuration = 0.9f;
        }
        else
        {
            _fireStateDuration = 0.3f;
        }
        if (_isReloading || _currAmmo >= _ammoPerCharge || Time.realtimeSinceStartup < _lastShootTime + _fireStateDuration)
        {
            return false;
        }
        _isFiring = false;
        OnFireStateChange();
        _isReloading = true;
        _currReloadTime = _reloadTime;
        _owner._aiAgent.OnReloadStart(this);
        return true;
    }

    /// <summary>
    /// Raycasts up to 1000 units along the aimer's direction. For a hit-trigger collider it returns
    /// the living owner pawn and records the aim point. Otherwise it returns a living Pawn on the
    /// hit object itself, without updating the aim point. It returns null for anything else.
    /// </summary>
    public Pawn GetCurAimed(int layerMask)
    {
        Vector3 origin = Vector3.zero;
        Vector3 direction = Vector3.zero;
        _aimer.GetShootOriginAndDirection(ref origin, ref direction, layerMask);
        RaycastHit rst;
        if (Physics.Raycast(origin, direction, out rst, 1000, layerMask))
        {
            HitTriggerAgent hitTrigger = rst.collider.gameObject.GetComponent<HitTriggerAgent>();
            if (hitTrigger != null)
            {
                if (hitTrigger != null)
                {
                    Pawn pawn = hitTrigger.GetOwnerPawn();
                    if (pawn != null && pawn.IsAlived)
                    {
                        currentAimingPoint = rst.point;
                        return pawn;
                    }
                }
            }
            else
            {
                Pawn pawn = rst.collider.gameObject.GetComponent<Pawn>();
                if (pawn != null && pawn.IsAlived)
                {
                    return pawn;
                }
            }
        }
        return null;
    }

    public Pawn GetCurAimed()
    {
        return GetCurAimed(_layermask);
    }

    /// <summary>
    /// Only a PlayerAimer reports an aim distance; every other aimer gives 0.
    /// </summary>
    public float GetAimDistace()
    {
        if (_aimer is PlayerAimer)
        {
            return _aimer.AimDistance;
        }
        return 0;
    }

    /// <summary>
    /// Damage is set before the hit percent. SetWeaponDamage depends on _BotWeapondamage from
    /// OnWeaponUpgrade having already run.
    /// </summary>
    public void SetBotWeaponParam(int damage, int hitPercent)
    {
        SetWeaponDamage(damage);
        SetBotHitPercent(hitPercent);
    }
    #region execution process

    /// <summary>
    /// Sends a start or stop notice to the AI agent only when a change is pending, so repeated
    /// calls in the same state do nothing.
    /// </summary>
    protected virtual void OnFireStateChange()
    {
        if (_isFireStateChange)
        {
            if (_isFiring)
            {
                _owner.AIAgent.OnStartFire();
            }
            else
            {
                _owner.AIAgent.OnStopFire();
            }
            _isFireStateChange = false;
        }
    }

    /// <summary>
    /// The first enable happens before Init, so equipping is deferred until _isInit is set.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (_isInit)
        {
            OnEquipWeapon();
        }
    }

    protected virtual void OnDisable()
    {
    }

    /// <summary>
    /// Plays the muzzle flash before the raycast, so it appears whether the shot hits or misses.
    /// </summary>
    protected virtual void OnChecktHit(bool isCrit)
    {
        Vector3 origin = Vector3.zero;
        Vector3 direction = Vector3.zero;
        _aimer.GetShootOriginAndDirection(ref origin, ref direction, _layermask);
        _weaponEffect.PlayMuzzleFlash();

        OnRayCastHit(origin, direction, isCrit);
    }

    protected virtual void OnRayCastHit(Vector3 origin, Vector3 direction, bool isCrit)
    {
        RaycastHit rst;
        // The ray starts half a unit along the direction, past the muzzle, and reaches 1000 units.
        // Only the owner-group layers in _layermask count.
        if (Physics.Raycast(origin + direction.normalized / 2, direction, out rst, 1000, _layermask))
        {
            OnHit(rst, origin, direction, isCrit);
            // Stored so that TriggerEnter can later apply a close hit to the same collider.
            CloseCollider = rst.collider;
        }
        else
        {
            // OnMiss scales this by 10 again, so a unit direction puts the tracer end 50 units in
            // front of the muzzle.
            OnMiss(rst, direction * 5);
        }
    }

    protected virtual void OnEquipWeapon()
    {
        _weaponEffect.OnFireEffect(false);
        _weaponManager.OnWeaponEnabled();
    }

    /// <summary>
    /// Cancels any reload in progress and reports it as over, so the agent does not stay in a
    /// reloading state after the weapon is put away.
    /// </summary>
    protected virtual void OnPutdownWeapon()
    {
        _weaponEffect.OnFireEffect(false);
        _isFiring = false;
        if (_isReloading)
        {
            _isReloading = false;
            _owner._aiAgent.OnReloadOver(this);
        }
        _currReloadTime = 0;
    }

    /// <summary>
    /// Per-frame order: a dead owner only stops firing; an empty clip tries to start a reload; a
    /// running, uninterrupted reload is advanced; any ammo allows a shot attempt; the pending shell
    /// sound is checked; then renderers are restored.
    /// </summary>
    protected virtual void OnUpdateWeapon()
    {
        if (!_owner.IsAlived)
        {
            if (_isWantFire || IsFiring)
            {
                StopFire();
            }
            return;
        }
        if (_currAmmo <= 0)
        {
            Reload();
        }

        if (_isReloading && !_ReloadInterrupt)
        {
            OnReload();
        }

        if (_currAmmo > 0)
        {
            TryToShotTheTarget();
        }

        if (!_isPlayShellSound)
        {
            HandleBulletShellSound();
        }

        // While not aiming, any renderer hidden by SkmDisappear is shown again here on the next
        // frame, and so is the owner's mesh. Hiding therefore only lasts while aiming.
        if (skm.Length > 0)
        {
            if (!_isAiming)
            {
                if (!skm[0].enabled || (mr.Length > 0 && !mr[0].enabled))
                {
                    for (int i = 0; i < skm.Length; i++)
                    {
                        skm[i].enabled = true;
                    }
                    if (mr.Length > 0)
                    {
                        for (int j = 0; j < mr.Length; j++)
                        {
                            mr[j].enabled = true;
                        }
                    }
                    _owner.AIAgent.AcOwner.skm.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Gate for one shot. The weapon must be firing and not reloading, with ammo left. A local
    /// player who is not standing is sent to the agent's StartFire instead, and the shot is
    /// skipped. Finally, more than _fireDelay must have passed since the last shot. For example,
    /// with a delay of 0.1 and a last shot at 5.0, 5.05 fails and 5.11 passes and becomes the new
    /// stamp.
    /// </summary>
    protected virtual bool OnPreFire()
    {
        if (!_isFiring)
        {
            return false;
        }

        if (_isReloading)
        {
            return false;
        }

        if (_currAmmo <= 0)
        {
            _weaponEffect.OnFireEffect(false);
            return false;
        }
        if (_owner._aiAgent.IsLocalPlayer)
        {
            if (!_owner._aiAgent.IsStanded())
            {
                _owner._aiAgent.StartFire();
                _weaponEffect.OnFireEffect(false);
                return false;
            }
        }
        // AIPlayer owners time shots on the real clock, which ignores Time.timeScale; every other
        // owner uses scaled game time.
        if (_owner._aiAgent is AIPlayer)
        {
            if (Time.realtimeSinceStartup - _lastShootTime > _fireDelay)
            {
                _lastShootTime = Time.realtimeSinceStartup;
                return true;
            }
        }
        else
        {
            if (Time.time - _lastShootTime > _fireDelay)
            {
                _lastShootTime = Time.time;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Normal bullets cost one round. For AIPlayerBase owners, recoil is shown and no round is
    /// taken during bullet time. Special bullets with a skill id report the skill to the agent as
    /// an AIPlayerBase and take no round. A special type without a skill id falls back to None for
    /// later shots. The agent always gets the new ammo counts.
    /// </summary>
    protected virtual void OnPostFire()
    {
        if (_WeaponBulletType == WeaponBulletType.None)
        {
            if (_owner._aiAgent is AIPlayerBase)
            {
                PVEUIManager.Instance.ShowRecoil();
				if (!BtManager.Instance.isInBt)
				{
					_currAmmo = _currAmmo - 1;
				}
            }
            else
            {
                _currAmmo = _currAmmo - 1;
            }
        }
        else
        {
            if (BulletSkillID != 0)
            {
                if (_owner._aiAgent is AIPlayerBase)
                {
                    PVEUIManager.Instance.ShowRecoil();
                }
                (_owner._aiAgent as AIPlayerBase).OnSkillUsed(BulletSkillID);
            }
            else
            {
                _WeaponBulletType = WeaponBulletType.None;
            }
        }
        _owner._aiAgent.OnFireAmmo(_currAmmo, _currAmmoTotal);
    }

    /// <summary>
    /// Sorts a raycast hit by the collider's layer. Layer 9 goes to OnHitBunker. Layers 8, 14, 16
    /// and 21 go to OnHitPawn. Armor-piercing and bursting bullets go to OnHitPawn on any other
    /// layer too. Everything else counts as a miss. Then it updates the crosshair, tells the aimer
    /// whether a pawn was hit, and spawns a tracer to the hit point.
    /// </summary>
    protected virtual void OnHit(RaycastHit rst, Vector3 origin, Vector3 direction, bool isCrit)
    {
        bool recoverShotState = false;
        int layer = rst.collider.gameObject.layer;
        bool isCloseHit = false;
        var hiti = rst.collider.transform.root.GetComponent<Pawn>();

        // A player's shot on a layer-10 collider whose name contains Bip01 shows the HitEnemyFDY
        // indicator.
        if (rst.collider.name.Contains("Bip01") && layer == 10 && _owner._aiAgent.AcOwner.AIAgent is AIPlayerBase)
        {
            PVEUIManager.Instance.indicator.HitEnemyFDY();
        }

        if (hiti != null)
        {
            // Hoplite pawns hit anywhere but a collider named with Head, and
            // HopliteOnlyBeHitByBomb pawns, also show the HitEnemyFDY indicator for player owners.
            if (hiti.Type == SPawnType.HopliteOnlyBeHitByBomb || (hiti.Type == SPawnType.Hoplite && !rst.collider.name.Contains("Head")))
            {
                if (_owner._aiAgent.AcOwner.AIAgent is AIPlayerBase)
                {
                    PVEUIManager.Instance.indicator.HitEnemyFDY();
                }
            }
        }

        if (layer == 9)
        {
            OnHitBunker(rst, isCrit);
            isCloseHit = true;
        }
        else if (layer == 8 || layer == 14 || layer == 16 || layer == 21)
        {
            _hitPoint = rst.point;
            OnHitPawn(rst, direction, isCrit);
            recoverShotState = true;
            isCloseHit = true;
        }
        else if (_WeaponBulletType == WeaponBulletType.ArmorPiercing || _WeaponBulletType == WeaponBulletType.ArmorBursting)
        {
            _hitPoint = rst.point;
            OnHitPawn(rst, direction, isCrit);
            recoverShotState = true;
            isCloseHit = true;
        }
        else
        {
            // A local player's miss reports to TaskManager, spends a bullet-time bullet if active,
            // applies the miss heartbeat, and marks every living pawn whose agent detects the
            // bullet at the impact point.
            if (_owner._aiAgent.IsLocalPlayer)
            {
                TaskManager.Instance.OnMissKill(null);
                Debug.Log("-----------------PlayerMIss---------------");
                if (BtManager.Instance.isInBt)
                {
                    BtManager.Instance.UseBtBullet();
                }
                HeartBeatingManager.Instance.RadomValueWithRange(_actordata._missheartb, _actordata._missheartrange);
                var playerList = Pawn.AlivedPawns;
                foreach (var item in playerList)
                {
                    if (item.AIAgent.IsFoundBullet(item, rst.point))
                    {
                        Debug.Log(item.name + " found bullet!!!");
                        item.AIAgent.FoundBullet = true;
                    }
                }
            }
            else
            {
                // Random.Range(0, 5) on ints returns 0 to 4, so a bot shot that misses while it
                // has a target plays the zip sound on the local player one time in five.
                if (_targetPawn && UnityEngine.Random.Range(0, 5) == 0)
                {
                    if (ActorManager.Instance.LocalPlayer != null)
                    {
                        (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._playerEffect.PlayZipSound();
                    }
                }
            }
        }

        if (_owner.AIAgent.IsLocalPlayer)
        {
            if (isCloseHit)
            {
                PVEUIManager.Instance.crosshairMng.OnHitTarget();
            }
        }

        // Only pawn hits count as a hit for the aimer; bunker hits and misses both go to
        // OnMissTarget.
        if (recoverShotState)
        {
            _aimer.OnHitTarget();
        }
        else
        {
            _aimer.OnMissTarget();
        }

        GenerateBulletFlyEffect(rst.point);
    }



    /// <summary>
    /// Same sorting as OnHit, for a collider that has no raycast data. Layer 9 only counts as a hit
    /// on the crosshair. Layer 8 is a pawn hit only when it differs from the owner's own layer. No
    /// tracer is spawned.
    /// </summary>
    protected virtual void OnCloseHit(Collider rst, Vector3 origin, Vector3 direction, bool isCrit)
    {
        bool recoverShotState = false;
        int layer = rst.GetComponent<Collider>().gameObject.layer;
        bool isCloseHit = false;
        if (layer == 9)
        {
            isCloseHit = true;
        }
        else if (layer == 14 || layer == 16 || (layer != _owner.gameObject.layer && layer == 8))
        {
            OnHitClosePawn(rst, direction, isCrit);
            recoverShotState = true;
            isCloseHit = true;
        }
        else
        {
            if (!_owner._aiAgent.IsLocalPlayer && _targetPawn && UnityEngine.Random.Range(0, 5) == 0)
            {
                if (ActorManager.Instance.LocalPlayer != null)
                {
                    (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase)._playerEffect.PlayZipSound();
                }
            }
        }
        if (_owner.AIAgent.IsLocalPlayer)
        {
            if (isCloseHit)
            {
                PVEUIManager.Instance.crosshairMng.OnHitTarget();
            }
        }

        if (recoverShotState)
        {
            _aimer.OnHitTarget();
        }
        else
        {
            _aimer.OnMissTarget();
        }
    }

    /// <summary>
    /// Last pawn damaged through OnHitPawn; its HitTransform is set to the struck collider.
    /// </summary>
    protected Pawn finalpawn;

    /// <summary>
    /// Applies damage for a ray hit. Through a HitTriggerAgent, only ActionController or
    /// VehicleController owners are damaged. Same-side targets in PVP are skipped with no effect.
    /// Without a trigger, a Pawn on the collider itself is hit as a Bunker body type.
    /// </summary>
    public virtual void OnHitPawn(RaycastHit hit, Vector3 direction, bool isCrit)
    {
        HitTriggerAgent trigger = hit.collider.gameObject.GetComponent<HitTriggerAgent>();
        Pawn victim = null;
        if (trigger != null)
        {
            victim = trigger.GetOwnerPawn();
            if (victim is ActionController || victim is VehicleController)
            {
                finalpawn = victim;
                finalpawn.HitTransform = hit.collider.gameObject.transform;
                if (GlobalMiscData.Instance.isPVPGame())
                {
                    if (victim.AIAgent.Side == _owner.AIAgent.Side)
                    {
                        return;
                    }
                }

                // The cast truncates toward zero: 25.7 damage becomes 25.
                int damage = (int)WeaponManagerDamage;
                int HeartBeatChange = victim.ConfigData.pulse_off;
                 float BiShaRadio = victim.ConfigData.stoic_hurt; ;
                // The local player's own hits change their heartbeat by the body part struck,
                // offset by the victim's pulse_off.
                if (_owner._aiAgent.IsLocalPlayer)
                {
                    damage = (int)WeaponManagerDamage;
                    switch (trigger.ShootWhichBodytype())
                    {
                        case BodyType.None:
                            HeartBeatingManager.Instance.RadomValueWithRange(_actordata._missheartb, _actordata._missheartrange);
                            break;
                        case BodyType.Head:
                            HeartBeatingManager.Instance.RadomValueWithRange(_actordata._headheartb, _actordata._headheartrange, HeartBeatChange);
                            break;
                        case BodyType.Limb:
                            HeartBeatingManager.Instance.RadomValueWithRange(_actordata._limbheatb, _actordata._limbheatrange, HeartBeatChange);
                            break;
                        case BodyType.Chest:
                            HeartBeatingManager.Instance.RadomValueWithRange(_actordata._chestheartb, _actordata._chestheartrange, HeartBeatChange);
                            break;
                        case BodyType.Shield:
                            break;
                        case BodyType.Barrel:
                            break;
                        case BodyType.Bunker:
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // A player-type victim hit by someone else gets the being-hit heartbeat, but
                    // only after the level's guard time since game start.
                    if (victim._aiAgent is AIPlayerBase)
                    {
                        if ((Time.time - PVELevelManager.Instance.GameStartTime) > PVELevelManager.Instance.Guardtime)
                        {
                            HeartBeatingManager.Instance.RadomValueWithRange(_actordata._hittedheartb, _actordata._hittedheartrange);
                        }
                    }
                }
                // In bullet time, player or offline-player shots kill outright with 9999 when the
                // victim's stoic_hurt is 0, spending a bullet-time bullet. Otherwise damage is
                // scaled by that ratio; for example, 25 × 1.5 gives 37.
                if (_owner._aiAgent.IsLocalPlayer || _owner._aiAgent.IsOfflinePlayer)
                {
                    if (BtManager.Instance.isInBt)
                    {
                        if (BiShaRadio == 0)
                        {
                            damage = 9999;
                            Debug.Log("BiSha");
                            BtManager.Instance.UseBtBullet();

                        }

                        else
                        {
                          damage = (int)(damage * BiShaRadio);
                        
                        }
                    
                    }
                }
                // Special bullet types replace the damage worked out above, including any
                // bullet-time result, with the base damage times their own factor. Bursting also
                // writes Chest into the trigger's bodyType field, and that value stays on the
                // trigger for later hits.
                if (_WeaponBulletType == WeaponBulletType.ArmorBursting)
                {
                    damage = (int)(WeaponManagerDamage * armorburstingDamge);
                    trigger.bodyType = BodyType.Chest;
                }
                else if (_WeaponBulletType == WeaponBulletType.ArmorPiercing)
                {
                    damage = (int)(WeaponManagerDamage * armorpiercingDamge);
                }
                victim.OnHit(_owner, damage, hit.point, direction, trigger.bodyType, hit.collider.gameObject, isCrit);
                // Non-player victims gain energy from the hit: the body-part hurt scale times
                // energy_factor, adjusted for the limb by the trigger.
                if (!(victim._aiAgent is AIPlayerBase))
                {
                    float injuredScale = GetHurtScale(trigger.bodyType, isCrit) * _attackInfo.energy_factor;
                    injuredScale = trigger.GetLimbEnergy(injuredScale);
                    victim._aiAgent.collectEnergy(_owner, injuredScale);
                }
            }
        }
        else
        {
            victim = hit.collider.gameObject.GetComponent<Pawn>();
            // On this path a bullet-time bullet is spent during bullet time for any owner, even if
            // no Pawn is found.
            if (BtManager.Instance.isInBt)
            {
                BtManager.Instance.UseBtBullet();
            }
            if (victim != null)
            {
                finalpawn = victim;
                finalpawn.HitTransform = hit.collider.gameObject.transform;
                // Damage is the subclass multiplier times base damage; objects whose name contains
                // ping take the base damage unchanged.
                int damage = (int)(GetHurtInfo(hit.distance, victim.DefaultBodyType, isCrit) * WeaponManagerDamage);
                if (victim.name.Contains("ping"))
                {
                    damage = (int)WeaponManagerDamage;
                }
                victim.OnHit(_owner, damage, hit.point, direction, BodyType.Bunker, hit.collider.gameObject, isCrit);
            }
        }
    }

    /// <summary>
    /// Close-range form of OnHitPawn. Only ActionController owners are hit through a trigger.
    /// Distance 0 goes to GetHurtInfo, and the collider's position is used as the hit point. It has
    /// no heartbeat, bullet-time or special-bullet handling.
    /// </summary>
    public virtual void OnHitClosePawn(Collider hit, Vector3 direction, bool isCrit)
    {
        HitTriggerAgent trigger = hit.GetComponent<Collider>().gameObject.GetComponent<HitTriggerAgent>();
        Pawn victim = null;
        if (trigger != null)
        {
            victim = trigger.GetOwnerPawn();
            if (victim is ActionController)
            {
                if (GlobalMiscData.Instance.isPVPGame())
                {
                    if (victim.AIAgent.Side == _owner.AIAgent.Side)
                    {
                        return;
                    }
                }

                int damage = (int)(GetHurtInfo(0, trigger.bodyType, isCrit) * WeaponManagerDamage);
                victim.OnHit(_owner, damage, hit.transform.position, direction, trigger.bodyType, hit.GetComponent<Collider>().gameObject, isCrit);
                if (!(victim._aiAgent is AIPlayerBase))
                {
                    float injuredScale = GetHurtScale(trigger.bodyType, isCrit) * _attackInfo.energy_factor;
                    injuredScale = trigger.GetLimbEnergy(injuredScale);
                    victim._aiAgent.collectEnergy(_owner, injuredScale);
                }
            }
        }
        else
        {
            victim = hit.GetComponent<Collider>().gameObject.GetComponent<Pawn>();
            if (victim != null)
            {
                int damage = (int)(GetHurtInfo(0, victim.DefaultBodyType, isCrit) * WeaponManagerDamage);
                victim.OnHit(_owner, damage, hit.transform.position, direction, BodyType.Bunker, hit.GetComponent<Collider>().gameObject, isCrit);
            }
        }
    }

    public virtual void OnHitBunker(RaycastHit hit, bool isCrit)
    {
        HObject hObj = hit.transform.GetComponent<HObject>();
    }

    /// <summary>
    /// Draws the tracer toward a point in front of the muzzle and tells the aimer the shot missed.
    /// </summary>
    protected virtual void OnMiss(RaycastHit rst, Vector3 direction)
    {
        GenerateBulletFlyEffect(_port.position + direction * 10);
        _aimer.OnMissTarget();
    }

    /// <summary>
    /// Advances the reload on unscaled time, so it runs at real speed even when the game is slowed.
    /// Firing is held off every frame until the countdown ends. Then the clip is refilled to full
    /// without touching the reserve count, and firing restarts if it is still wanted, except for
    /// snipers.
    /// </summary>
    protected virtual void OnReload()
    {
        _currReloadTime = _currReloadTime - Time.unscaledDeltaTime;
        _isFiring = false;
        _owner._aiAgent.IsFiring = false;
        if (_currReloadTime <= 0)
        {
            _currAmmo = _ammoPerCharge;

            _isReloading = false;

            if (_isWantFire && _type != WeaponType.Snipe)
            {
                StartFire();
            }

            _owner._aiAgent.OnReloadOver(this);


        }
    }

    protected virtual void OnWeaponUpgrade()
    {
        // The current level's fire value is the reference power that the weapon's power is
        // measured against.
        StageLevel levelData = DAO<StageLevel>.GetById(SectionManager.Instance.CurLevelId);
        if (levelData == null)
        {
            levelData = DAO<StageLevel>.GetById(100101);//新手教程默认使用第一关武器攻击力
        }
        float ET = 0;
        // In reward mode the reference grows by the power-growth step times the reward level's
        // difficulty, read from the player's module status.
        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.RewardMode)
        {
            int ET_ID = UserRoleManager.Instance.GetPlayerModuleStatus(2).int1;
            RewardLevel data01 = DAO<RewardLevel>.GetById(ET_ID);
            ET = levelData.fire + StaticValueManager.Instance.GetStaticValue(StaticType.WeaponPowerGrow) * data01.difficulty;
        }
        else
        {
            ET = levelData.fire;
        }
        float ChangeParamser = 0;
        // No per-player data: stats come from the WeaponInfo row. Damage is not set here. Instead
        // _BotWeapondamage = K^((reference − primary weapon power) / growth) / bullets per shot,
        // which SetWeaponDamage uses later.
        if (_detail == null)
        {
            WeaponData AcqSelfData = UserRoleManager.Instance.userRoleInfo.GetPrimaryWeapon();
            ChangeParamser = (ET - AcqSelfData.power.Value) / StaticValueManager.Instance.GetStaticValue(StaticType.WeaponPowerGrow);
            // Clamped to at least one bullet so the damage division never divides by zero.
            _bullPerShot = Mathf.Max(1, _weaponInfo.buts_per_fire);
            _BotWeapondamage = (float)System.Math.Pow(StaticValueManager.Instance.GetStaticValue(StaticType.K), ChangeParamser) / _bullPerShot;
            _fireRate = _weaponInfo.fire_speed;
            _fireDelay = _fireRate;
            _fireRange = _weaponInfo.fire_range;
            _reloadTime = _weaponInfo.reload_time;
            _dftReloadTime = _reloadTime;
            _critProbablity = _weaponInfo.crit;
            _ammoPerCharge = (int)_weaponInfo.clip;
            // Reserve size is the clip times the reserve factor; for example, a 30-round clip with
            // factor 4 gives 120.
            _ammoTotalCharge = (int)(_weaponInfo.clip * _weaponInfo.talclip_factor);
            _pernetrate = _weaponInfo.penetrate;
            _currAmmo = _ammoPerCharge;
            _currAmmoTotal = _ammoTotalCharge;
            _maxFov = WeaponInfo.sights;
        }
        else
        {
            _bullPerShot = Mathf.Max(1, _weaponInfo.buts_per_fire);
            // Each growth step of power above the level reference multiplies damage by K. For
            // example, Realdamage 100, power 120, reference 100, growth 10 and K 1.1 give 100 ×
            // 1.1² = 121. With a limit of 2 this is clamped to [50, 200], so the result stays 121.
            ChangeParamser = (_detail.power.Value - levelData.fire) / StaticValueManager.Instance.GetStaticValue(StaticType.WeaponPowerGrow);
            float UpperLimit = _detail.Realdamage.Value * StaticValueManager.Instance.GetStaticValue(StaticType.DamageLimit); //上限
            float LowerLimit = _detail.Realdamage.Value / StaticValueManager.Instance.GetStaticValue(StaticType.DamageLimit);  //下限
            float damage = _detail.Realdamage.Value * (float)System.Math.Pow(StaticValueManager.Instance.GetStaticValue(StaticType.K), ChangeParamser) / _bullPerShot;
            _damage = Mathf.Clamp(damage, LowerLimit, UpperLimit);

            _fireRate = _detail.shotsPerSec.Value;
            _fireDelay = _fireRate;
            _fireRange = _detail.range.Value;
            _reloadTime = _detail.reload.Value;
            _dftReloadTime = _reloadTime;
            _critProbablity = _detail.crit.Value;
            _ammoPerCharge = _detail.ammo.Value;
            _pernetrate = _detail.penetrate.Value;
            _currAmmo = _ammoPerCharge;
            _ammoTotalCharge = (int)(_detail.ammo.Value * _weaponInfo.talclip_factor);
            _currAmmoTotal = _ammoTotalCharge;
            _maxFov = _detail.WeaponFov.Value;
        }
    }

    /// <summary>
    /// Resizes the clip and fills it; player agents are told the reload is over so their ammo
    /// display updates. Sniper weapons ignore the call.
    /// </summary>
    public virtual void SetAmmo(int value)
    {
        if (_type == WeaponType.Snipe)
        {
            return;
        }
        _ammoPerCharge = value;
        _currAmmo = _ammoPerCharge;
        if (_owner._aiAgent is AIPlayerBase)
        {
            (_owner._aiAgent as AIPlayerBase).OnReloadOver(this);
        }
    }

    /// <summary>
    /// Keeps the shot delay in step with the new rate, since OnPreFire reads only _fireDelay.
    /// </summary>
    public virtual void SetFireRate(float value)
    {
        _fireRate = value;
        _fireDelay = _fireRate;
    }

    /// <summary>
    /// Scales the given damage by _BotWeapondamage and clamps it to within a factor of DamageLimit.
    /// For example, value 30, multiplier 0.5 and limit 2 give 15, which is inside [15, 60].
    /// </summary>
    public virtual void SetWeaponDamage(int value)
    {
        float UpperLimit = value * StaticValueManager.Instance.GetStaticValue(StaticType.DamageLimit); //上限
        float LowerLimit = value / StaticValueManager.Instance.GetStaticValue(StaticType.DamageLimit);  //下限
        _damage = Mathf.Clamp(value * _BotWeapondamage, LowerLimit,UpperLimit);
    }

    /// <summary>
    /// Scales from the base time, so repeated calls do not compound: 0.5 s × 0.8 gives 0.4 s each
    /// time. The new value applies from the next reload or ResetReloadTime.
    /// </summary>
    public virtual void SetReloadSpeedFactor(float reloadSpeedFactor)
    {
        _reloadTime = _dftReloadTime * reloadSpeedFactor;
        _reloadFactor = reloadSpeedFactor;
    }

    /// <summary>
    /// This one does compound across calls, with a 0.35 s floor: 0.5 × 0.5 gives 0.25, which is
    /// raised to 0.35.
    /// </summary>
    public virtual void SetSwitchSpeedFactor(float switchWeaponFactor)
    {
        _equipTime = _equipTime * switchWeaponFactor;
        if (_equipTime < 0.35f)
        {
            _equipTime = 0.35f;
        }
    }

    /// <summary>
    /// Only non-local-player owners take an aimer hit percent.
    /// </summary>
    public virtual void SetBotHitPercent(int newHitPercent)
    {
        if (!_owner._aiAgent.IsLocalPlayer)
        {
            _aimer.SetHitPercent(newHitPercent);
            _hitPercent = newHitPercent;
        }
    }

    /// <summary>
    /// The target pawn is read from the Pawn component on the target object itself; a target
    /// without one leaves _targetPawn null.
    /// </summary>
    public virtual void SetTarget(GameObject target)
    {
        _target = target;
        if (target != null)
        {
            Pawn pawn = target.GetComponent<Pawn>();
            _targetPawn = pawn;
        }
        else
        {
            _targetPawn = null;
        }
    }

    public virtual void SetLaserRayAimPoint(Vector3 aimPoint)
    {
    }

    public virtual void SetBotAimPoint(Vector3 aimPoint)
    {
        _botAimPoint = aimPoint;
    }

    public virtual Vector3 GetBotAimPoint()
    {
        return _botAimPoint;
    }

    /// <summary>
    /// Picks head, chest or leg with equal chance, falling back to the chest if that part has no
    /// transform. Without a target pawn it returns the origin.
    /// </summary>
    public virtual Vector3 GetPointOnTartgetPawn()
    {
        Transform bp = null;
        if (_targetPawn != null)
        {
            int random = UnityEngine.Random.Range(0, 3);
            if (random == 0)
            {
                bp = _targetPawn.GetPosByBodyPart(BodyPart.HEAD);
            }
            else if (random == 1)
            {
                bp = _targetPawn.GetPosByBodyPart(BodyPart.CHEST);
            }
            else
            {
                bp = _targetPawn.GetPosByBodyPart(BodyPart.LEG);
            }
            if (bp == null)
            {
                bp = _targetPawn.GetPosByBodyPart(BodyPart.CHEST);
            }
            return bp.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 已获得最终编号时的使用的瞄准点(只针对bot)
    /// </summary>
    /// <returns></returns>
    public virtual Vector3 GetBotAimPosition()
    {
        // A stored aim point counts as set when it is more than 0.1 from the origin; closer points
        // are treated as unset.
        if (_botAimPoint.magnitude > 0.1f)
        {
            return _botAimPoint;
        }

        Vector3 botAimPosition = Vector3.zero;
        if (_targetPawn != null)
        {
            Transform bp = _targetPawn.GetPosByBodyPart(BodyPart.HEAD);
            if (bp != null)
            {
                botAimPosition = bp.position;
            }
            else
            {
                // Without a head transform it aims one unit above the target's root.
                botAimPosition = _targetPawn.transform.position;
                botAimPosition.y += 1.0f;
            }
        }
        else
        {
            // With no pawn it aims at the target object, or straight ahead at full range; with a
            // 100 range that is 100 units along the muzzle's forward.
            botAimPosition = _target != null ? _target.transform.position : _port.position + _fireRange * _port.forward;
        }
        return botAimPosition;
    }

    /// <summary>
    /// Moves a bot's aim in steps from a point behind the target toward the target. At sweepCount 0
    /// the result is the start point, and at 5 it is halfway. It returns true while the incremented
    /// count is below 10, so a fresh sweep gives nine trues and then false.
    /// </summary>
    public virtual bool GetBotSweepPosition(out Vector3 realPos)
    {
        if (_botAimPoint.magnitude > 0.1f)
        {
            realPos = _botAimPoint;
        }
        Vector3 botAimPosition = Vector3.zero;
        if (_targetPawn != null)
        {
            botAimPosition = _targetPawn.transform.position;
        }
        else
        {
            botAimPosition = _target != null ? _target.transform.position : _port.position + _fireRange * _port.forward;
        }
        // While the count is at most totalCount, heights are flattened to 0 so the sweep runs
        // along the ground.
        if (sweepCount <= totalCount)
        {
            botAimPosition.y = 0;
        }
        //发射点和目的点做插值，总共分为10段
        Vector3 port = botAimPosition-UnityEngine.Random.Range(6,20)*_port.forward;
        if (sweepCount <= totalCount)
        {
            port.y = 0;
        }
        // Past totalCount the fraction exceeds 1, and Vector3.Lerp clamps it, so the result stays
        // on the target.
        realPos = Vector3.Lerp(port, botAimPosition, (float)sweepCount/totalCount);
        if (sweepCount <= totalCount)
        {
            realPos.y = 0;
        }

        sweepCount++;
        if (sweepCount < totalCount)
        {
            return  true;
        }

        return false;
    }

    /// <summary>
    /// 是否为狙击枪
    /// </summary>
    /// <returns></returns>
    public virtual bool IsSnipeGun()
    {
        return _type == WeaponType.Snipe;
    }

    /// <summary>
    /// 打断换弹后的继续
    /// </summary>
    public virtual void RecoveyReload()
    {
        if (_owner != null)
        {
            if (_owner == ActorManager.Instance.LocalPlayer)
            {
                if (_owner.AIAgent._weaponManager.WeaponChangeState == 1)
                {
                    if(_owner.AIAgent._weaponManager.MasterWeapon.CurrReloadTime > 0)
                    {
                        _owner.AIAgent._weaponManager.MasterWeapon._ReloadInterrupt = false;
                        PVEUIManager.Instance.crosshairMng.ShowReloadIndicator(_owner.AIAgent._weaponManager.MasterWeapon);
                    }
                    
                }
                else
                {
                    if (_owner.AIAgent._weaponManager.SecondWeapon.CurrReloadTime > 0)
                    {
                        _owner.AIAgent._weaponManager.SecondWeapon._ReloadInterrupt = false;
                        PVEUIManager.Instance.crosshairMng.ShowReloadIndicator(_owner.AIAgent._weaponManager.SecondWeapon);
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// Does nothing when the state is unchanged. Closing the scope shows the weapon and owner
    /// meshes again and returns the owner to the Std state.
    /// </summary>
    public void SetAimState(bool isaim)
    {
        if (_isAiming == isaim)
            return;
        _isAiming = isaim;
        if (isaim)//开
        {
            _owner.AIAgent.AniAgent.CrossFade("Layer1.OpenScope", 0.2f);
        }
        else//关
        {
            _owner.AIAgent.AniAgent.CrossFade("Layer1.CloseScope", 0.2f);
            if (skm.Length > 0)
            {
                for (int i = 0; i < skm.Length; i++)
                {
                    skm[i].enabled = true;
                }
            }
            if (mr.Length > 0)
            {
                for (int j = 0; j < mr.Length; j++)
                {
                    mr[j].enabled = true;
                }
            }
            _owner.AIAgent.AcOwner.skm.enabled = true;
            _owner.AIAgent.StateMech.SetNextState(AI_STATE.Std, true);
        }
    }

    /// <summary>
    /// Hides the weapon's skinned meshes if the first is visible, hides all plain meshes, and hides
    /// the owner's mesh. OnUpdateWeapon shows them again on the next frame unless aiming is on.
    /// </summary>
    public void SkmDisappear()
    {
        if (skm.Length > 0)
        {
            if (skm[0].enabled)
            {
                for (int i = 0; i < skm.Length; i++)
                {
                    skm[i].enabled = false;
                }
            }
        }

        if (mr.Length > 0)
        {
            for (int j = 0; j < mr.Length; j++)
            {
                mr[j].enabled = false;
            }
        }
        _owner.AIAgent.AcOwner.skm.enabled = false;
    }

    public void ChangeshowMoveState(bool sth)
    {
        _CanShowMove = sth;
    }
    #endregion

    /// <summary>
    /// Per-shot record holding the shot direction, the hit position, the network id and the body
    /// part of the hit.
    /// </summary>
    protected class FireData
    {
        public Vector3 _shotDirection;
        public Vector3 _hitPos;
        public int _hitNetID;
        public BodyPart _hitPart;

    }
}
