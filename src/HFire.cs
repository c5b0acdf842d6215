/*
 * Behavior tree actions for AI aiming and shooting. HCanInterruptAction checks the node's event
 * flags against the agent. The aiming and attack nodes poll that check each update and fail early
 * when an interrupting event fires. Aiming holds an aim state for a set time and adds sniper laser
 * and indicator effects. Attack and Attack_Assault step through a stage machine: pose wait,
 * validity check, pose change, then timed fire and pause bursts. AttackUntilReload fires until the
 * weapon reloads, and in every node OnStart resets the stages and timers, OnUpdate advances them
 * and OnEnd stops the master weapon.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

/// <summary>
/// 检查触发事件之一是否会打断该节点的正常运行
/// </summary>
public class HCanInterruptAction : HAction
{
	[Tooltip("该节点将会被哪些事件打断")]
	public HAIEventFlag[] evtFlags;

    /// <summary>
    /// 是否有事件能打断该行为
    /// </summary>
    /// <returns></returns>
	public virtual bool CheckEventCondition()
	{
		// Returns true at the first flag the agent reports as triggered. A null array, an empty
		// array or a null agent gives false.
		if (evtFlags!=null) 
		{
			for(int i=0;i<evtFlags.Length;i++)
			{
				if (_aiAgent!=null && _aiAgent.CheckEventIsTrigger (evtFlags[i])) 
				{
					return true;
				}
			}
		}
		return false;
	}
}

/// <summary>
/// 检查触发BOSS事件之一是否会打断该节点的正常运行
/// </summary>
public class HCanInterruptAction_Boss : HCanInterruptAction
{
    [Tooltip("该节点将会被哪些事件打断")]
    public HAIEventFlag_Boss[] bossFlags;

    private BossAgent _aiBoss;

    /// <summary>
    /// Only agents that are a BossAgent are checked. Any other agent, a null bossFlags array or no
    /// triggered flag gives false. The cast is stored in _aiBoss again on every call.
    /// </summary>
    public virtual bool CheckBossEventCondition()
    {
        if (_aiAgent is BossAgent)
        {
            _aiBoss = _aiAgent as BossAgent;
            if (bossFlags != null)
            {
                for (int i = 0; i < bossFlags.Length; i++)
                {
                    if (_aiBoss != null && _aiBoss.CheckBossEventIsTrigger(bossFlags[i]))
                    {
                        //监视打断行为的bossFlags
                        Ixvovik.Log.D("{0} interrupt with the flag {1} {2}", _aiAgent, this, bossFlags[i]);
                        return true;
                    }
                }
            }
        }
        return false;
    }
}

/// <summary>
/// 人质被困在掩体内，劝说！
/// </summary>
public class HHostageInterruptIdle : HCanInterruptAction
{
    /// <summary>
    /// Nearest executioner-type pawn, looked up once in OnStart. If none is found it stays null,
    /// and OnUpdate then returns Running for as long as the node runs.
    /// </summary>
    private Pawn _executers;
    public override void OnStart()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Hosetage_squat_idle, false);
        //获得屠夫
        _executers = _aiAgent.GetNearnestPawnByType(SPawnType.Executioner);
    }

    /// <summary>
    /// Succeeds only when an executioner was found, that pawn is no longer alive, and the config's
    /// fCanRetreat is exactly 1.
    /// </summary>
    public override TaskStatus OnUpdate()
    {
        //屠夫 死亡
        if (_executers != null && !_executers.IsAlived && _aiAgent._botAIConfig.fCanRetreat == 1)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }
}

[TaskDescription("AI会进入瞄准状态，持续时间根据AIConfig fAimmingTime决定")]
[TaskCategory("HFire")]
public class Aiming : HCanInterruptAction
{
    private float startTime;
    /// <summary>
    /// Default of 3 seconds, used only when the agent has no _botAIConfig. Otherwise fAimmingTime
    /// replaces it on each start.
    /// </summary>
    private float duration = 3f;	//瞄准持续时间

	/// <summary>
	/// Set only when the master weapon is a sniper gun. OnEnd uses it to decide whether laser and
	/// indicator cleanup is needed.
	/// </summary>
	private Weapon_Snipe snipe;

    public override void OnStart()
    {
        base.OnStart();

		if(this._aiAgent._botAIConfig != null)
		{
			this.duration = this._aiAgent._botAIConfig.fAimmingTime;
		}

        startTime = Time.time;

        _aiAgent.StateMech.SetNextState(AI_STATE.Aim, false);
        _aiAgent.OnStartAim();

		if(this._aiAgent._weaponManager.MasterWeapon && this._aiAgent._weaponManager.MasterWeapon.IsSnipeGun())
		{
			// Integer Random.Range excludes its upper bound, so index is 1 or 2 and the clip is
			// "Base.Aim.Aim1" or "Base.Aim.Aim2".
			int index = UnityEngine.Random.Range (1, 3);
			this._aiAgent.AniAgent.CrossFade ("Base.Aim.Aim" + index, 0.1f);

			this.snipe = this._aiAgent._weaponManager.MasterWeapon as Weapon_Snipe;

			this.snipe.setLaserRayVisible (true);
			PVEUIManager.Instance.indicator.damageFromIndicator.ShowDirect ();
			// The sniper aim sound plays only for agents in the Enemy group. The laser and
			// indicator are shown for any sniper.
			if (_aiAgent._groupId == Ixvovik.GROUP_ID.Enemy) 
			{
				SceneSoundEffectManager.Instance.PlaySceneSEBySoundType (SceneSoundEffect.SniperAimSE);
			}
		}
    }

    public override TaskStatus OnUpdate()
    {
        // The timeout is checked before interrupts, so once duration has passed the node succeeds
        // even if an interrupting event fired in the same update.
        if (Time.time - startTime >= duration)
        {
            return TaskStatus.Success;
        }

		if(this.CheckEventCondition())
		{
			return TaskStatus.Failure;
		}
		return TaskStatus.Running;
    }
    public override void OnEnd()
    {
		// OnEndAim runs on every end. Laser and indicator cleanup run only if a sniper was stored,
		// and the indicator step also needs a live PVEUIManager instance.
		this._aiAgent.OnEndAim();
		if(this.snipe != null)
		{
			this.snipe.setLaserRayVisible (false);
			if (PVEUIManager.Instance != null) 
			{
				PVEUIManager.Instance.indicator.damageFromIndicator.HideAll (this._aiAgent.AcOwner);
			}
		}
    }
}

[TaskDescription("AI会进入攻击状态， 持续时间根据fShootingTime 开火时间间隔根据fFireInterval 停火时间间隔fStopFireInterval")]
[TaskCategory("HFire")]
public class Attack : HCanInterruptAction
{
    /// <summary>
    /// 攻击阶段
    /// </summary>
    public enum HAttackStage
    {
        None,
        WaitAttackPose,
        CheckAttackValid,
        ChangeStandAttackPose,
        Attacking,
        FinishAttack,
    }

    /// <summary>
    /// 开火模式下的小阶段
    /// </summary>
    public enum HFireStageType
    {
        None,
        Fire,
        StopFire
    }

	[Tooltip("是否强制使用在此配置的持续时间")]
	public bool forceUseDuration = false;

    /// <summary>
    /// Start time of the current fire or pause sub-stage. It is compared with _fireInterval or
    /// _stopFireInterval.
    /// </summary>
    private float _stageStartTime;//子阶段计时
    /// <summary>
    /// Time the current major stage was entered, set by SwitchNextStage. In Attacking it measures
    /// elapsed time against duration.
    /// </summary>
    private float _attackStageTime;//整个大阶段计时
    private HAttackStage _atkStage; //大阶段
    private HFireStageType _fireStage; //子阶段
    [Tooltip("攻击持续总时间，默认使用AIConfig中所配置")]
    public float duration = 5f;
    private float _fireInterval = 1f;
    private float _stopFireInterval = 1f;

    /// <summary>
    /// True only after OnStart found a target. While false, OnUpdate returns Failure at once.
    /// </summary>
    private bool _isFiring = false;

    /// <summary>
    /// 每个attack节点调用一次，配合每个attack节点动画状态使用
    /// </summary>
    public void OnAnimStart()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Firing, false);
    }

    /// <summary>
    /// 开始执行
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();
        _atkStage = HAttackStage.None;
        _fireStage = HFireStageType.None;

		// Unless forceUseDuration is set, the config's fShootingTime replaces duration, with a
		// floor of 3 seconds. For example, fShootingTime 2 gives 3 and 6 stays 6.
		if (!this.forceUseDuration && this._aiAgent._botAIConfig != null) 
		{
			this.duration = this._aiAgent._botAIConfig.fShootingTime;

			if (this.duration < 3f) 
			{
				this.duration = 3f;
			}
		}

        if (_aiAgent._botAIConfig != null)
        {
            this._fireInterval = _aiAgent._botAIConfig.fFireInterval;
            // The StopFire pause is the config's fStopFireInterval, as the node's description says.
            this._stopFireInterval = _aiAgent._botAIConfig.fStopFireInterval;
        }

        // The fire burst is clamped to at least 1 second whether or not a config was read. For
        // example, fFireInterval 0.4 becomes 1.
        if (this._fireInterval < 1f)
        {
            this._fireInterval = 1f;
        }

        // With no target, _isFiring stays false, so the first OnUpdate fails without firing.
        if (this._aiAgent.Target == null)
        {
            return;
        }
        _isFiring = true;
        OnAnimStart();

        _stageStartTime= Time.time;
        _attackStageTime = Time.time;
    }

    /// <summary>
    /// 切换到下一个大阶段
    /// </summary>
    /// <param name="newStage"></param>
    private void SwitchNextStage(HAttackStage newStage)
    {
        // Re-entering the current stage is ignored so its timer is not restarted. Direct writes to
        // _atkStage elsewhere skip this timer reset.
        if (_atkStage == newStage)
        {
            return;
        }
        _atkStage = newStage;
        _attackStageTime = Time.time;
    }

    /// <summary>
    /// 更新:每聿执行
    /// </summary>
    /// <returns></returns>
    public override TaskStatus OnUpdate()
    {
        if (!_aiAgent.AcOwner.IsAlived)
        {
            return TaskStatus.Failure;
        }
        if (!_isFiring)
        {
            return TaskStatus.Failure;
        }
        // Flow: None, then WaitAttackPose for 0.5 s, then CheckAttackValid. From there it goes to
        // ChangeStandAttackPose or straight to Attacking, and finally FinishAttack returns
        // Success. Each transition costs at least one update.
        switch (_atkStage)
        {
            case HAttackStage.None:
                SwitchNextStage(HAttackStage.WaitAttackPose);
                break;
            case HAttackStage.WaitAttackPose:
                {
                    // The node fails when no local player exists, even though the player's
                    // controller is not used further here.
                    ActionController playerCtrler = Ixvovik.ActorManager.Instance.LocalPlayer;
                    if (playerCtrler == null)
                    {
                        return TaskStatus.Failure;
                    }

                    AIPlayerBase ai = playerCtrler._aiAgent as AIPlayerBase;

					if(Time.time - _attackStageTime > 0.5f)
                    {
						this.SwitchNextStage(HAttackStage.CheckAttackValid);
                    }
                }
                break;
            case HAttackStage.CheckAttackValid:
                //	当前已经在掩体状态
                {
                    // NeedCheckAttackable decides whether a pose change is needed first. When it
                    // is false, firing starts in the current pose.
                    if (_aiAgent.NeedCheckAttackable())
                    {
                        if (_aiAgent.Target == null)
                        {
                            return TaskStatus.Failure;
                        }
                        SwitchNextStage(HAttackStage.ChangeStandAttackPose);
                    }
                    else
                    {
                        SwitchNextStage(HAttackStage.Attacking);
                    }
                }
                break;
            case HAttackStage.ChangeStandAttackPose:
                // Both Hoplite types take the standing pose at once, with no 0.1 s delay.
                if(_aiAgent.AcOwner.Type == SPawnType.Hoplite || _aiAgent.AcOwner.Type == SPawnType.HopliteOnlyBeHitByBomb)
                {
                    //目前重装兵只支持站着攻击
                    _aiAgent.ChooseShootingPose(EHiddenPoseType.Stand_Shoot,true,true);
					this._aiAgent.AniAgent.AttackPose = (int) AttackPoseType.Stand;
                    SwitchNextStage(HAttackStage.Attacking);
                }
                else if (Time.time - _attackStageTime > 0.1f)
                {
					//从掩体中出来，要选择一种新的攻击姿态
					int poseIdx = UnityEngine.Random.Range (0, 3);
					// Integer Random.Range(0, 3) yields 0, 1 or 2, giving a left crouch, a right
					// crouch or a stand, each about one time in three.
					if(poseIdx == 0)
					{
						_aiAgent.ChooseShootingPose(EHiddenPoseType.Crouch_L,false,false);
						this._aiAgent.AniAgent.AttackPose = (int) AttackPoseType.Left;
						SwitchNextStage(HAttackStage.Attacking);
					}
					else if(poseIdx == 1)
					{
						_aiAgent.ChooseShootingPose(EHiddenPoseType.Crouch_R,true,false);
						this._aiAgent.AniAgent.AttackPose = (int) AttackPoseType.Right;
						SwitchNextStage(HAttackStage.Attacking);
					}
					else
					{
						_aiAgent.ChooseShootingPose(EHiddenPoseType.Stand_Shoot,true,true);
						this._aiAgent.AniAgent.AttackPose = (int) AttackPoseType.Stand;
						SwitchNextStage(HAttackStage.Attacking);
					}
                }
                break;
            case HAttackStage.Attacking:
                //处于攻击过程
                {
                    HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;

                    // Attack time counts from entering Attacking, not from OnStart. With duration
                    // 3, FinishAttack is set about 3 s after the pose change, and Success is
                    // returned on the next update.
                    if (Time.time - _attackStageTime < duration)
                    {
                        if(this.CheckEventCondition())
                        {
                            return TaskStatus.Failure;
                        }

						// A dead target ends the node with Failure rather than Success.
						if(!this._aiAgent.Target.IsAlived)
						{
							return TaskStatus.Failure;
						}
                            
                        //处于开火小阶段
                        switch (_fireStage)
                        {
                            // Fire and pause alternate. With _fireInterval 1 and _stopFireInterval
                            // 0.5, the weapon fires about 1 s, pauses about 0.5 s and fires again,
                            // until duration runs out.
                            case HFireStageType.None:
                                _fireStage = HFireStageType.Fire;
                                _stageStartTime = Time.time;
                                startAttack();
                                break;
                            case HFireStageType.Fire:
                                //处于开火子阶段
                                if ((Time.time - _stageStartTime) > _fireInterval)
                                {
                                    stopAttack();
                                    _stageStartTime = Time.time;
                                    _fireStage = HFireStageType.StopFire;
                                }
                                break;
                            case HFireStageType.StopFire: //停火间隔
                                if ((Time.time - _stageStartTime) > _stopFireInterval)
                                {
                                    startAttack();
                                    _fireStage = HFireStageType.Fire;
                                    _stageStartTime = Time.time;
                                }
                                break;
                            default: break;
                        }
                    }
                    else
                    {
                        // Assigned directly, so the stage timer is not reset. The Success return
                        // happens on the following update.
                        _atkStage = HAttackStage.FinishAttack;
                    }
                }
                break;
            case HAttackStage.FinishAttack:
                // The stage goes back to None before Success is returned.
                _atkStage = HAttackStage.None;
                return TaskStatus.Success;
            default: break;
        }
        return TaskStatus.Running;
    }

    public void startAttack()
    {
		// The owner's ConfigData.sp is set to 100000 at the start of every burst, before the
		// weapon starts firing.
		this._aiAgent.AcOwner.ConfigData.sp = 100000;
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        weapon.StartFire();
    }

    public void stopAttack()
    {
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        weapon.StopFire();
    }

    /// <summary>
    /// 执行完毕
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();

        // Executioner agents get TriggerResetAni set when the node ends, whatever the result.
        if (_aiAgent.IsExecutioner)
        {
            _aiAgent.TriggerResetAni = true;
        }
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        // Stops fire and zeroes both aim points. Clearing _isFiring afterwards makes any further
        // OnUpdate fail until OnStart runs again.
        if (weapon != null)
        {
            weapon.StopFire();
            weapon.SetBotAimPoint(Vector3.zero);
            weapon.SetLaserRayAimPoint(Vector3.zero);
        }

        _isFiring = false;
    }

	/// <summary>
	/// On resume, fire restarts only if the node was in a Fire burst. Stage timers use Time.time,
	/// so time spent paused counts toward the current burst, pause and duration.
	/// </summary>
	public override void OnPause (bool paused)
	{
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;

		if (paused)
        {
            weapon.StopFire();
        }
        else if (_isFiring && _fireStage == HFireStageType.Fire)
        {
            OnAnimStart();
            weapon.StartFire();
        }
	}
    
}

/// <summary>
/// AI瞄准直到弹药耗尽
/// </summary>
[TaskDescription("攻击直到武器需要Reload")]
[TaskCategory("HFire")]
public class AttackUntilReload : HCanInterruptAction
{
    /// <summary>
    /// 状态阶段
    /// </summary>
    public enum EAttackStage
    {
        None,
        WaitAttackPose,
        Attacking,
        FinishAttack,
    }

    private bool isFiring = false;
    private EAttackStage curStage;
    /// <summary>
    /// Seconds spent in curStage, built up from Time.deltaTime in OnUpdate and set back to zero by
    /// SwitchStage.
    /// </summary>
    private float stageTotalTime;

    private void SwitchStage(EAttackStage stage)
    {
        curStage = stage;
        stageTotalTime = 0;
    }

    private void OnAnimStart()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Firing, false);
    }

    private void OnAnimEnd()
    {
        
    }

    public override void OnStart()
    {
        curStage = EAttackStage.None;

        // With no target, curStage stays None and isFiring false, so the first OnUpdate returns
        // Failure.
        if (_aiAgent.Target == null)
        {
            return;
        }
        isFiring = true;
        OnAnimStart();
        SwitchStage(EAttackStage.WaitAttackPose);
    }

    public override TaskStatus OnUpdate()
    {
        if (!_aiAgent.AcOwner.IsAlived)
            return TaskStatus.Failure;

        if (!isFiring)
            return TaskStatus.Failure;

        // Interrupts are checked in every stage, before any stage logic or timing runs.
        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }

        stageTotalTime += Time.deltaTime;

        HWeapon mWeapon = _aiAgent._weaponManager.MasterWeapon;
       
        switch (curStage)
        {
            case EAttackStage.WaitAttackPose:
                // After 0.5 s of pose wait, fire starts once and stays on until OnEnd. No fire or
                // pause cycling happens here.
                if (stageTotalTime > 0.5f)
                {
                    mWeapon.StartFire();
                    SwitchStage(EAttackStage.Attacking);
                }
                break;
            case EAttackStage.Attacking:
                {
                    if(!_aiAgent.Target.IsAlived)
                    {
                        return TaskStatus.Failure;
                    }
                    // Success comes the first update the weapon reports IsReloading. The weapon is
                    // not stopped here; OnEnd stops it.
                    if (mWeapon.IsReloading)
                    {
                        return TaskStatus.Success;
                    }
                }
                break;
        }


        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        OnAnimEnd();
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        // StopFire is called only if this run actually started, so a start with no target leaves
        // the weapon alone.
        if (isFiring)
        {
            weapon.StopFire();
        }
        isFiring = false;
    }
}

/// <summary>
/// Same stage machine and fire and pause cycle as Attack. Here the pose change plays a shot
/// animation from the current attack bunker, and a reload inside a behaviour-tree context ends the
/// attack early.
/// </summary>
[TaskDescription("AI会进入攻击状态， 持续时间根据fShootingTime 开火时间间隔根据fFireInterval 停火时间间隔fStopFireInterval")]
[TaskCategory("HFire")]
public class Attack_Assault : HCanInterruptAction
{
    /// <summary>
    /// 攻击阶段
    /// </summary>
    public enum HAttackStage
    {
        None,
        WaitAttackPose,
        CheckAttackValid,
        ChangeStandAttackPose,
        Attacking,
        FinishAttack,
    }

    /// <summary>
    /// 开火模式下的小阶段
    /// </summary>
    public enum HFireStageType
    {
        None,
        Fire,
        StopFire
    }

	[Tooltip("是否强制使用在此配置的持续时间")]
	public bool forceUseDuration = false;

    private float _stageStartTime;//子阶段计时
    private float _attackStageTime;//整个大阶段计时
    private HAttackStage _atkStage; //大阶段
    private HFireStageType _fireStage; //子阶段
    [Tooltip("攻击持续总时间，默认使用AIConfig中所配置")]
    public float duration = 5f;
    private float _fireInterval = 1f;
    private float _stopFireInterval = 1f;

    private bool _isFiring = false;
    /// <summary>
    /// Time the bunker shot animation was started in ChangeStandAttackPose.
    /// </summary>
    private float _aimST;

    /// <summary>
    /// 每个attack节点调用一次，配合每个attack节点动画状态使用
    /// </summary>
    public void OnAnimStart()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Firing, false);
    }

    /// <summary>
    /// 开始执行
    /// </summary>
    public override void OnStart()
    {
        base.OnStart();
        _atkStage = HAttackStage.None;
        _fireStage = HFireStageType.None;

		// Same rules as Attack: fShootingTime overrides duration unless forced, with a floor of 3
		// seconds.
		if (!this.forceUseDuration && this._aiAgent._botAIConfig != null)
        {
            this.duration = this._aiAgent._botAIConfig.fShootingTime;

			if (this.duration < 3f)
			{
				this.duration = 3f;
			}
        }

        if (_aiAgent._botAIConfig != null)
        {
            this._fireInterval = _aiAgent._botAIConfig.fFireInterval;
            // The config's StopFire pause here as well.
            this._stopFireInterval = _aiAgent._botAIConfig.fStopFireInterval;
        }

        // Fire burst length is clamped to at least 1 second.
        if (this._fireInterval < 1)
        {
            this._fireInterval = 1;
        }

        if (this._aiAgent.Target == null)
        {
            return;
        }
        _isFiring = true;
        OnAnimStart();

        _stageStartTime = Time.time;
        _attackStageTime = Time.time;
    }

    /// <summary>
    /// 切换到下一个大阶段
    /// </summary>
    /// <param name="newStage"></param>
    private void SwitchNextStage(HAttackStage newStage)
    {
        if (_atkStage == newStage)
        {
            return;
        }
        _atkStage = newStage;
        _attackStageTime = Time.time;
    }

    /// <summary>
    /// 更新:每聿执行
    /// </summary>
    /// <returns></returns>
    public override TaskStatus OnUpdate()
    {
        if (!_aiAgent.AcOwner.IsAlived)
        {
            return TaskStatus.Failure;
        }
        if (!_isFiring)
        {
            return TaskStatus.Failure;
        }
        switch (_atkStage)
        {
            case HAttackStage.None:
                SwitchNextStage(HAttackStage.WaitAttackPose);
                break;
            case HAttackStage.WaitAttackPose:
                {
                    ActionController playerCtrler = Ixvovik.ActorManager.Instance.LocalPlayer;
                    if (playerCtrler == null)
                    {
                        return TaskStatus.Failure;
                    }

                    AIPlayerBase ai = playerCtrler._aiAgent as AIPlayerBase;

                    if (Time.time - _attackStageTime > 0.5f)
                    {
                        this.SwitchNextStage(HAttackStage.CheckAttackValid);
                    }
                }
                break;
            case HAttackStage.CheckAttackValid:
                //	当前已经在掩体状态
                {
                    if (_aiAgent.NeedCheckAttackable())
                    {
                        if (_aiAgent.Target == null)
                        {
                            return TaskStatus.Failure;
                        }
                        SwitchNextStage(HAttackStage.ChangeStandAttackPose);
                    }
                    else
                    {
                        SwitchNextStage(HAttackStage.Attacking);
                    }
                }
                break;
            case HAttackStage.ChangeStandAttackPose:
                //攻击姿态表现:
                //1.located 表现
                if (Time.time - _attackStageTime > 0.1f)
                {
                    if (_aiAgent._curAtkBunker)
                    {
                        var st = _aiAgent._curAtkBunker.hidePoseType;
                        string aniname = String.Empty;
                        // For a Crouch pose, one of two clips is chosen at even odds:
                        // "Base.Shot.Crouch" when the random value exceeds 0.5, otherwise
                        // "Base.Shot.Crouch1".
                        if (st == EHiddenPoseType.Crouch)
                        {
                            string shot = string.Format("Base.Shot.{0}", st);
                            aniname = UnityEngine.Random.Range(0f, 1f) > 0.5f ? shot : shot + "1";
                        }
                        else
                        {
                            aniname = string.Format("Base.Shot.{0}", st);
                        }
                        _aiAgent.AniAgent.CrossFade(aniname, 0.1f);
                        _aimST = Time.time;
                        _aiAgent.UpdateWeaponHand(Ixvovik.CheckWeaponHandType.StartShooting, _aiAgent._curAtkBunker.hidePoseType);
                    }
                    SwitchNextStage(HAttackStage.Attacking);
                }
                break;
            case HAttackStage.Attacking:
                //处于攻击过程
                {
                    HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;

                    // When the weapon is reloading and BtManager.Instance.isInBt is true,
                    // FinishAttack is set, but the rest of this update still runs. Success is
                    // returned on the next update.
                    if (this._aiAgent._weaponManager.MasterWeapon.IsReloading
                        && BtManager.Instance.isInBt)
                    {
                        _atkStage = HAttackStage.FinishAttack;
                    }

                    // Attack time counts from entering Attacking. When it passes duration the node
                    // finishes, and Success is returned on the following update.
                    if (Time.time - _attackStageTime < duration)
                    {
                        if (this.CheckEventCondition())
                        {
                            return TaskStatus.Failure;
                        }

                        if (!this._aiAgent.Target.IsAlived)
                        {
                            return TaskStatus.Failure;
                        }

                        //处于开火小阶段
                        switch (_fireStage)
                        {
                            // Same Fire and StopFire alternation as Attack, timed by _fireInterval
                            // and _stopFireInterval from the config.
                            case HFireStageType.None:
                                _fireStage = HFireStageType.Fire;
                                _stageStartTime = Time.time;

                                startAttack();
                                break;
                            case HFireStageType.Fire:
                                //处于开火子阶段
                                if ((Time.time - _stageStartTime) > _fireInterval)
                                {
                                    stopAttack();
                                    _stageStartTime = Time.time;
                                    _fireStage = HFireStageType.StopFire;
                                }
                                break;
                            case HFireStageType.StopFire: //停火间隔
                                if ((Time.time - _stageStartTime) > _stopFireInterval)
                                {
                                    startAttack();
                                    _fireStage = HFireStageType.Fire;
                                    _stageStartTime = Time.time;
                                }
                                break;
                            default: break;
                        }
                    }
                    else
                    {
                        _atkStage = HAttackStage.FinishAttack;
                    }
                }
                break;
            case HAttackStage.FinishAttack:
                _atkStage = HAttackStage.None;
                return TaskStatus.Success;
            default: break;
        }
        return TaskStatus.Running;
    }

    public void startAttack()
    {
        // The owner's ConfigData.sp is set to 100000 before every burst, as in Attack.
        this._aiAgent.AcOwner.ConfigData.sp = 100000;
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        weapon.StartFire();
    }

    public void stopAttack()
    {
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        weapon.StopFire();
    }

    /// <summary>
    /// 执行完毕
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();

        // Cleanup matches Attack: executioners get TriggerResetAni, the weapon is stopped and its
        // aim points zeroed, and _isFiring is cleared.
        if (_aiAgent.IsExecutioner)
        {
            _aiAgent.TriggerResetAni = true;
        }
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;
        if (weapon != null)
        {
            weapon.StopFire();
            weapon.SetBotAimPoint(Vector3.zero);
            weapon.SetLaserRayAimPoint(Vector3.zero);
        }

        _isFiring = false;
    }

    /// <summary>
    /// Resuming restarts fire only during a Fire burst. Paused time still counts toward the
    /// Time.time based timers.
    /// </summary>
    public override void OnPause(bool paused)
    {
        HWeapon weapon = _aiAgent._weaponManager.MasterWeapon;

        if (paused)
        {
            weapon.StopFire();
        }
        else if (_isFiring && _fireStage == HFireStageType.Fire)
        {
            OnAnimStart();
            weapon.StartFire();
        }
    }

}
