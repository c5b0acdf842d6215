/*
 * Base state machine for a skill component. InitWithData copies in table values, Cast starts a
 * cast, and Update advances _state once per frame through PREPARE, CAST, POST and DONE back to
 * NONE, calling virtual hooks that subclasses override. Cooldown is kept as _inCD plus
 * _lastCastTime: Awake starts an initial cooldown, DoCast starts the regular one, and the NONE
 * branch of Update ends both. UI, sound and task reporting run only for local or offline player
 * owners.
 */
using Ixvovik;
using UnityEngine;

/// <summary>
/// 技能流程控制
/// </summary>
public abstract class HSkillRoutine : MonoBehaviour
{
    [Header("*数值配置部分(走配置表)")]
    public int _id;
    public int _itemResId;
    public int _damage = 60;
    public float _damageratio = 1.0f;
    public float _range = 40.0f;
    public float _damageRange = 1.0f;
    public float _prepareDuration = 0.1f;
    public float _initCDTime = 1.0f;
    public float _cdTime = 1.0f;
    public float _duration = 1.0f;
    public int _multiAttack;
    public int _skillType;
    public int _skillAtrribute;
    public int _skillIndex;

    [Header("*根据武器类型切换准星")]
    public WeaponType _type = WeaponType.Rocket;

    [Header("*数值配置部分( 在此配置)")]
    public PreActionType _preAction = PreActionType.NONE;
    public bool _checkSkillRange = false;

    public enum PreActionType
    {
        NONE,
        CROUCH,
        STAND_UP,
    }
    [Header("*判断具体是哪种副武器,程序中指定")]
    public PVEWeaponManager.ItemWeaponType skillWeaponType = PVEWeaponManager.ItemWeaponType.None;

    /// <summary>
    /// Stamped by DoCast; the cooldown, POST duration and remaining-time checks all measure from
    /// it.
    /// </summary>
    protected float _lastCastTime = 0.0f;
    /// <summary>
    /// _inFirstCD marks the cooldown started by Awake, which is measured from _firstInitTime
    /// against _initCDTime instead of from _lastCastTime.
    /// </summary>
    protected bool _inFirstCD = false;
    protected float _firstInitTime = 0.0f;
    /// <summary>
    /// Raw factors from the table row that subclasses read directly, e.g. FreezeTime uses the first
    /// as the time scale and the second as the fire-rate multiplier.
    /// </summary>
    protected float fPlayerSkillFactor;
    protected float fPlayerSkillFactor2;
    public enum State
    {
        NONE = 0,
        PREPARE = 1,
        CAST = 2,
        POST = 3,
        CANCEL = 4,
        DONE = 5,
    };

    /// <summary>
    /// InitWithData resets it directly without running hooks; every other change in this class goes
    /// through SetNextState.
    /// </summary>
    protected State _state = State.NONE;
    protected float _startPrepareTime = 0.0f;

    /// <summary>
    /// CanUse and PrepareCast check this flag, and it is public, so outside code can change it
    /// without touching the timers.
    /// </summary>
    public bool _inCD = false;
    /// <summary>
    /// Prepare time plus post-cast duration, e.g. 0.1 + 1.0 = 1.1 seconds with the defaults.
    /// </summary>
    public float TotalDuration
    {
        get { return _prepareDuration + _duration; }
    }

    public float SkillRange
    {
        get { return _range; }
    }

    public virtual SkillType SType
    {
        get
        {
            return SkillType.NONE;
        }
    }
    /// <summary>
    /// Set by InitWithData and cleared in OnDestroy; PrepareCast, DoCast and the hooks dereference
    /// it, so InitWithData must run before any Cast.
    /// </summary>
    public AIAgent _owner
    {
        get;
        set;
    }

    public bool InCD
    {
        get { return _inCD; }
    }
    protected GameObject _skillTarget = null;//技能目标
    /// <summary>
    /// Filled by Cast(Vector3) and Cast(Transform), and read through DestPosition by skills that
    /// aim at a point.
    /// </summary>
    Vector3 destPosition = Vector3.zero;    //记录一个目标位置，给需要目的地位置的技能用

    public SkillBase _skillBaseData;

    #region Awake, Init

    /// <summary>
    /// Casts a ray from the screen centre, starting 0.1 units out and reaching up to 200 units,
    /// against all layers. On a miss it returns the point 50 units along the ray from its origin.
    /// </summary>
    public static Vector3 GetPlayerAimPostion()
    {
        var camera = PVECameraController.Instance.Core;
        var ray = camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
        Vector3 origin = ray.origin;
        Vector3 direction = ray.direction;
        RaycastHit hitpoint;
        if (!Physics.Raycast(origin + direction * 0.1f, direction, out hitpoint, 200, -1))
        {
            return origin + direction * 50;
        }

        return hitpoint.point;
    }

    /// <summary>
    /// Overwrites the inspector values with one table row and resets the state to NONE without any
    /// hook. _owner is assigned before _damage is computed because CalcSkillDamage reads the
    /// owner's group.
    /// </summary>
    public virtual void InitWithData(AIAgent owner, SkillBase skillBase, float skillPower, int sType)
    {
        _owner = owner;
        _skillBaseData = skillBase;
        _state = State.NONE;

        _damageratio = skillBase.effect;
        _damage = CalcSkillDamage(skillBase, skillPower);
        fPlayerSkillFactor = skillBase.fPlayerSkillFactor;
        fPlayerSkillFactor2 = skillBase.fPlayerSkillFactor2;

        _id = skillBase.id;
        _initCDTime = skillBase.fInitCoolDown;
        _cdTime = skillBase.fCoolDown;
        _itemResId = skillBase.iItemResId;
        _duration = skillBase.fDuration;
        _range = skillBase.fSkillRange;
        _damageRange = skillBase.fSkillDamageRange;
        _skillType = sType;
        _skillAtrribute = skillBase.skill_attribute;
        _multiAttack = skillBase.multiAttack;
    }

    /// <summary>
    /// 计算伤害值
    /// </summary>
    /// <param name="skillBase"></param>
    /// <param name="skillPower">如果不是敌人，无论传入什么值都是1</param>
    /// <returns></returns>
    int CalcSkillDamage(SkillBase skillBase, float skillPower)
    {
        // Only enemies scale with skillPower; every other group uses a power of 1.
        if (_owner._groupId != GROUP_ID.Enemy)
        {
            skillPower = 1;
        }

        if (_owner._groupId == GROUP_ID.LocalPlayer)
        {
            // The local player multiplies, e.g. base 100 × factor 1.5 × 1 = 150. The other groups
            // add the factor, e.g. an enemy with base 50, factor 2 and power 3 gets 50 + 6 = 56.
            // Casting to int truncates any fraction.
            return (int)(skillBase.iPlayerBaseDamage * skillBase.fPlayerSkillFactor * skillPower);
        }
        else if (_owner._groupId == GROUP_ID.Enemy)
        {
            return (int)(skillBase.iEnemyBaseDamage + skillBase.fEnemySkillFactor * skillPower);
        }
        else if (_owner._groupId == GROUP_ID.Lansquenet)
        {
            return (int)(skillBase.iLansquenetBaseDamage + skillBase.fLansquenetSkillFactor * skillPower);
        }
        else if (_owner._groupId == GROUP_ID.OfflinePlayer)
        {
            return (int)(skillBase.iPlayerBaseDamage + skillBase.fPlayerSkillFactor * skillPower);
        }
        else if (_owner._groupId == GROUP_ID.Remote)
        {
            return (int)(skillBase.iPlayerBaseDamage + skillBase.fPlayerSkillFactor * skillPower);
        }
        // Any group not listed above gets a flat 100.
        return 100;
    }

    public virtual void OnDestroy()
    {
        _owner = null;
    }

    /// <summary>
    /// Every skill starts in its initial cooldown when the component wakes. Update reads
    /// _initCDTime when it checks, so a value set later by InitWithData still applies.
    /// </summary>
    public virtual void Awake()
    {
        _firstInitTime = Time.time;
        _inFirstCD = true;
        _inCD = true;
    }
    #endregion
    #region FSM

    protected virtual void OnEnterPrepare()
    {
    }

    protected virtual void OnPrepare()
    {

    }

    protected virtual void OnPost()
    {

    }

    /// <summary>
    /// Shared ending for both finish and cancel: it releases the owner's skill flag and returns to
    /// NONE, where cooldown ticks again. Overrides must call base to keep this.
    /// </summary>
    protected virtual void OnFinish()
    {
        _owner._onSkill = false;
        SetNextState(State.NONE);
    }

    protected virtual void OnCancel()
    {
        _owner._onSkill = false;
        SetNextState(State.NONE);
    }

    /// <summary>
    /// Entering PREPARE runs OnEnterPrepare before _state changes, so the hook still sees the
    /// previous state.
    /// </summary>
    public void SetNextState(State state)
    {
        if (state == State.PREPARE)
        {
            OnEnterPrepare();
        }

        _state = state;
    }

    /// <summary>
    /// Starts cooldown by stamping _lastCastTime and setting _inCD, then reports the cast. Needling
    /// skips OnSkillUsed but still gets the cooldown display.
    /// </summary>
    protected virtual void DoCast()
    {
        EventDispatcher.SendEvent("SkillDoCast", _id);
        _lastCastTime = Time.time;
        _inCD = true;

        if (_owner.IsLocalPlayer)
        {
            (_owner as AIPlayerBase).ShowCoolDown(_id, _cdTime);
            (_owner as AIPlayerBase).HideUseLimit();
            if (_id != (int)SkillType.Needling)
            {
                (_owner as AIPlayerBase).OnSkillUsed(_id);
            }
            PVEGameManager.Instance.DataManager.OnUseSkill();

            if (_owner.IsLocalPlayer)
            {
                TaskEventSkillData data = new TaskEventSkillData();
                data.skillType = SType;
                data.victim = ActorManager.Instance.LocalPlayer;
                TaskManager.Instance.OnUseSkill(data);

                if (GlobalMiscData.Instance.isPVPGame())
                {
                    EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily, (int)SystemTaskEventType.PVP_GAME_TOTAL_SKILL, null, null, null));
                }
                else
                {
                    EventDispatcher.SendEvent("refreshTask", new SystemTaskEvent(TaskMode.Daily, (int)SystemTaskEventType.AT2_SKILL_ALL, null, null, null));
                }

            }


        }
        else if (_owner.IsOfflinePlayer)
        {
            TaskEventSkillData data = new TaskEventSkillData();
            data.skillType = SType;
            data.victim = ActorManager.Instance.LocalPlayer;
            TaskManager.Instance.OnUseSkill(data);

        }

        if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TeamPVE)
        {
            int enemyID = -1;
            if (_skillTarget != null)
            {
                Pawn p = _skillTarget.GetComponent<Pawn>();
                if (p != null)
                {
                    enemyID = p.ConfigData.unitId;
                }
            }
        }


        // A Lightning skill owned by a player agent returns here before any state change, so the
        // state it had when DoCast was called stays set.
        if (_owner is AIPlayerBase && this.SType == SkillType.Lightning)
        {
            return;
        }

        // With zero duration there is no POST phase, and the next Update runs OnFinish directly.
        if (_duration == 0)
        {
            SetNextState(State.DONE);
        }
        else
        {
            SetNextState(State.POST);
        }
    }

    /// <summary>
    /// _startPrepareTime记录技能开始执行的时间，用以计算
    /// 其后，同时 _state 修改为 State.PREPARE
    /// </summary>
    protected virtual void PrepareCast()
    {
        // Cooldown blocks every owner except the client player, who may start preparing while in
        // cooldown.
        if (_inCD && !_owner.IsClientPlayer)
        {
            SetNextState(State.NONE);
            return;
        }

        // Set here and cleared by OnFinish or OnCancel.
        _owner._onSkill = true;
        _startPrepareTime = Time.time;
        SetNextState(State.PREPARE);
    }

    /// <summary>
    /// 是否处于技能范围内
    /// </summary>
    /// <returns></returns>
    public virtual bool IsInSkillRange()
    {
        if (_checkSkillRange && _skillTarget != null)
        {
            // Compares squared lengths to avoid a square root, e.g. a range of 40 allows a squared
            // distance of up to 1600.
            return Vector3.SqrMagnitude(_owner.transform.position - _skillTarget.transform.position) <= _range * _range;
        }

        return true;
    }

    #endregion

    /// <summary>
    /// Advances the state machine one step per frame; NONE is the only state where the cooldown
    /// timers are released.
    /// </summary>
    protected virtual void Update()
    {
        switch (_state)
        {
            case State.NONE:
                // Example: _firstInitTime 10 with _initCDTime 1 frees the skill from time 11 on.
                if (_inFirstCD && Time.time - _firstInitTime >= _initCDTime)
                {
                    _inFirstCD = false;
                    _inCD = false;
                }

                // For the local player's own skills (an AIPlayerBase agent), cooldown ends at once
                // after the initial one, whatever _cdTime is, as PrepareCast lets the client
                // player cast in cooldown. Other owners wait _cdTime since the last cast.
                if (!_inFirstCD && _inCD)
                {
                    ActionController localAC = ActorManager.Instance.LocalPlayer;
                    if (localAC != null)
                    {
                        AIPlayerBase playerAgent = localAC._aiAgent as AIPlayerBase;
                        if (playerAgent == _owner)
                        {

                            _inCD = false;
                            return;
                        }
                    }

                    // Example: a cast at 20 with _cdTime 5 ends cooldown at 25.
                    if (Time.time - _lastCastTime >= _cdTime)
                    {
                        _inCD = false;
                    }
                }
                break;

            case State.PREPARE:
                // The state becomes CAST before OnPrepare runs, so any state set inside OnPrepare
                // replaces CAST.
                SetNextState(State.CAST);
                OnPrepare();
                break;

            case State.CAST:
                // DoCast方法体调用了SetNextState(State.POST)
                DoCast();
                break;

            case State.POST:
                // Duration counts from the cast, not from entering POST; OnPost still runs on the
                // frame that switches to DONE.
                if (Time.time - _lastCastTime >= _duration)
                {
                    SetNextState(State.DONE);
                }
                OnPost();
                break;

            case State.DONE:
                OnFinish();
                break;

            case State.CANCEL:
                OnCancel();
                break;
        }
    }

    public Vector3 DestPosition
    {
        get { return destPosition; }
        set { destPosition = value; }
    }

    /// <summary>
    /// Stores the target on every call. In NONE it starts preparing, in PREPARE it casts at once
    /// without waiting for Update, and in any other state only _skillTarget changes.
    /// </summary>
    public virtual void Cast(GameObject target = null)
    {
        _skillTarget = target;
        switch (_state)
        {
            case State.NONE:


                PrepareCast();
                break;
            case State.PREPARE:

                DoCast();
                break;
        }

    }

    public virtual void Cast(Vector3 destPos)
    {
        DestPosition = destPos;
        // Passes no target, so _skillTarget becomes null and IsInSkillRange then returns true.
        Cast();
    }

    public virtual void Cast(Transform transform)
    {
        // Records the position before casting at the transform's object.
        DestPosition = transform.position;
        Cast(transform.gameObject);
    }

    //立即结束冷却
    public virtual void ClearCD()
    {
        // A stamp far in the past and a zero _cdTime make GetCoolDownRestTime return 0. _cdTime
        // stays 0 for later casts until InitWithData sets it again.
        _lastCastTime = -99;
        _inCD = false;
        _cdTime = 0;
    }

    public virtual void Cancel()
    {
        // Only marks CANCEL; OnCancel runs on the next Update.
        SetNextState(State.CANCEL);

        if (_owner is AIPlayer)
        {
            (_owner as AIPlayer).HideUseLimit();
        }
    }

    /// <summary>
    /// 是否可以施放技能
    /// </summary>
    /// <returns></returns>
    public virtual bool CanUse()
    {
        return !_inCD;
    }

    public float GetCoolDownTime()
    {
        return _cdTime;
    }

    //冷却剩余时间
    public virtual float GetCoolDownRestTime()
    {
        // Example: _cdTime 10, a cast at 100 and a time of 104 leave 6 seconds; from 110 on the
        // result is 0.
        if (Time.time < _lastCastTime + _cdTime)
        {
            return _cdTime - (Time.time - _lastCastTime);
        }

        return 0.0f;
    }

    public virtual bool IsRunning()
    {
        return _state != State.NONE;
    }

    //把冷却时间设置为最大冷却时间
    public virtual void SetInCooldown()
    {
        // Restarts the timer from now but leaves _inCD unchanged, so CanUse only reflects it when
        // _inCD is already true.
        _lastCastTime = Time.time;
    }

    /// <summary>
    /// 设置CD剩余时间
    /// </summary>
    /// <param name="preCDTime"></param>
    public virtual void SetInPreCooldown(float preCDTime)
    {
        _lastCastTime = Time.time;
        // Backdates the cast so that exactly preCDTime is left. For example, at time 50 with
        // _cdTime 10 and preCDTime 3 the stamp becomes 43, and GetCoolDownRestTime returns 3.
        _lastCastTime = _lastCastTime - _cdTime + preCDTime;
        _inCD = true;
    }

    public virtual bool IsCanToggleCrouch()
    {
        return true;
    }
}
