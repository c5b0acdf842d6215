/*
 * Runs a timed attack for a bot as a behavior-tree action. OnStart reads the attack duration and
 * the fire and stop-fire intervals from the agent's bot config and clamps them. If the agent has a
 * target, OnStart also sets _isFiring and puts the state machine into Firing. OnUpdate then moves
 * through HAttackStage once per tick: wait 0.5 s, check whether the target can be attacked, change
 * pose after 0.3 s when needed, then switch the master weapon between StartFire and StopFire until
 * duration has passed. OnEnd and OnPause stop the weapon, and unpausing restarts fire only in the
 * Fire sub-stage.
 */
using UnityEngine;

using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
[TaskDescription("佣兵会进入攻击状态， 持续时间根据fShootingTime 开火时间间隔根据fFireInterval 停火时间间隔fStopFireInterval")]
public class Attack_Lansquent : HCanInterruptAction
{
	/// <summary>
	/// Outer stages, advanced by OnUpdate. A switch through SwitchNextStage restamps
	/// _attackStageTime, so the 0.5 s, 0.3 s and duration checks measure from entry into that
	/// stage.
	/// </summary>
	public enum HAttackStage
	{
		None,
		WaitAttackPose,
        CheckAttackValid,
        ChangeStandAttackPose,
        Attacking,
        FinishAttack
	}
    /// <summary>
    /// Inner burst cycle, used only while the outer stage is Attacking.
    /// </summary>
    public enum HFireStageType
    {
        None,
        Fire,
        StopFire
    }

	/// <summary>
	/// Overwritten in OnStart from fShootingTime unless forceUseDuration is set or there is no
	/// config.
	/// </summary>
	[Tooltip("攻击持续总时间，默认使用AIConfig中所配置")] public float duration = 5.0f;
    [Tooltip("是否强制使用在此配置的持续时间")] public bool forceUseDuration = false;

	/// <summary>
	/// _stageStartTime times the Fire/StopFire cycle; _attackStageTime times the current outer
	/// stage.
	/// </summary>
	float _stageStartTime = 0;
	float _attackStageTime = 0;
	HAttackStage _atkStage = HAttackStage.None;
    HFireStageType _fireStage = HFireStageType.None;
    float _fireInterval = 1.0f, _stopFireInterval = 1.0f;
	/// <summary>
	/// Set only in OnStart when a target exists and cleared in OnEnd; OnUpdate returns Failure
	/// while it is false, so a start without a target ends the task on its first tick.
	/// </summary>
	bool _isFiring = false;

	public void OnAnimStart()
	{
		_aiAgent.StateMech.SetNextState(AI_STATE.Firing);
	}
	public override void OnStart()
	{
        base.OnStart();
		_atkStage = HAttackStage.None;
        _fireStage = HFireStageType.None;

        // A config value below 3 is raised to 3: fShootingTime 2 gives duration 3, and 6 gives 6.
        if (!forceUseDuration && _aiAgent._botAIConfig != null)
        {
            duration = _aiAgent._botAIConfig.fShootingTime;

            if (duration < 3f)
                duration = 3f;
        }
        

        // Intervals come from config whenever it exists, whatever forceUseDuration says; without
        // config the previous values stay, 1 s on the first run.
        if (_aiAgent._botAIConfig != null)
		{
            _fireInterval = _aiAgent._botAIConfig.fFireInterval;
            _stopFireInterval =_aiAgent._botAIConfig.fStopFireInterval;
		}

        // Only the fire interval has a 1 s floor, so a stop-fire interval of 0 resumes fire on the
        // tick after StopFire begins.
        if (_fireInterval < 1.0)
            _fireInterval = 1.0f;

        // Returning here leaves _isFiring false, which makes OnUpdate fail.
        if(_aiAgent.Target == null)
            return;

		_isFiring = true;
        OnAnimStart();

		_stageStartTime = Time.time;
		_attackStageTime = Time.time;
	}
	/// <summary>
	/// A switch to the current stage is ignored so the stage timer is not restarted.
	/// </summary>
	void SwitchNextStage(HAttackStage newStage)
	{
		if(_atkStage == newStage)
			return;
		_atkStage = newStage;
		_attackStageTime = Time.time;
	}

	public override TaskStatus OnUpdate()
	{
		if(!_aiAgent.AcOwner.IsAlived)
			return TaskStatus.Failure;

		if(!_isFiring)
			return TaskStatus.Failure;
				
		#region State Machine
		// Each branch returns Running unless it returns Failure or Success explicitly; the first
		// tick only moves None to WaitAttackPose.
		switch(_atkStage)
		{
		case HAttackStage.None:
			SwitchNextStage(HAttackStage.WaitAttackPose);
			break;
		case HAttackStage.WaitAttackPose:
			if(Time.time - _attackStageTime > 0.5f)
			{
				SwitchNextStage(HAttackStage.CheckAttackValid);
			}
			break;
		case HAttackStage.CheckAttackValid:
			// When the agent needs no attackability check, it goes straight to Attacking.
			if(_aiAgent.NeedCheckAttackable())
            {
                if (_aiAgent.Target == null)
                    return TaskStatus.Failure;

				if(_aiAgent.CanTargetAttackable(_aiAgent.Target.gameObject))
				{
					SwitchNextStage(HAttackStage.Attacking);
				}
				else
				{
					// The shooting pose is dropped first, and ChangeStandAttackPose picks a new
					// one 0.3 s later.
					_aiAgent.StopShootingPose();
					SwitchNextStage(HAttackStage.ChangeStandAttackPose);
				}
			}
			else
			{
				SwitchNextStage(HAttackStage.Attacking);
			}
				
			break;
		case HAttackStage.ChangeStandAttackPose:
			if(Time.time - _attackStageTime > 0.3f)
			{
				// Crouch_L and Crouch_R keep their pose and differ only in the bool passed. None
				// falls back to Stand_Shoot, and any other pose fails the task.
				switch (_aiAgent.GetCurAttackPosPose())
				{
				case EHiddenPoseType.Crouch_L:
					_aiAgent.ChooseShootingPose(EHiddenPoseType.Crouch_L, false);
					SwitchNextStage(HAttackStage.Attacking);
					break;
				case EHiddenPoseType.Crouch_R:
					_aiAgent.ChooseShootingPose(EHiddenPoseType.Crouch_R, true);
					SwitchNextStage(HAttackStage.Attacking);
					break;
				case EHiddenPoseType.None:
					_aiAgent.ChooseShootingPose(EHiddenPoseType.Stand_Shoot, true, true);
					SwitchNextStage(HAttackStage.Attacking);
					break;
				default:
					return TaskStatus.Failure;
				}
			}
			break;
		case HAttackStage.Attacking:
			{
                HWeapon curr = _aiAgent._weaponManager.MasterWeapon;

				// Timed from entry into Attacking, so the whole task lasts about duration plus the
				// 0.5 s wait and any 0.3 s pose change. With duration 5 and no pose change,
				// Success comes about 5.5 s after the first tick.
				if (Time.time - _attackStageTime < duration)
				{
                        if(CheckEventCondition())
                        {
                            return TaskStatus.Failure;
                        }

                        if(!_aiAgent.Target.IsAlived)
                        {
                            return TaskStatus.Failure;
                        }

                        // With _fireInterval 1 and _stopFireInterval 0.5, the weapon fires for
                        // just over 1 s, pauses for just over 0.5 s, then fires again, repeating
                        // until duration runs out.
                        switch (_fireStage)
                        {
                            case HFireStageType.None:
                                _fireStage = HFireStageType.Fire;
                                _stageStartTime = Time.time;
                                startAttack();
                                break;
                            case HFireStageType.Fire:
                                {
                                        if (Time.time - _stageStartTime > _fireInterval)
                                        {
                                            stopAttack();
                                            _stageStartTime = Time.time;
                                            _fireStage = HFireStageType.StopFire;
                                        }
                                }
                                break;
                            case HFireStageType.StopFire:
                                {
                                        if (Time.time - _stageStartTime > _stopFireInterval)
                                        {
                                            startAttack();
                                            _fireStage = HFireStageType.Fire;
                                            _stageStartTime = Time.time;
                                        }
                                }
                                break;
                        }

				}
				else
					_atkStage = HAttackStage.FinishAttack;
			}
			break;
		case HAttackStage.FinishAttack:
			_atkStage = HAttackStage.None;
			return TaskStatus.Success;
		}
		#endregion

		return TaskStatus.Running;
	}

    /// <summary>
    /// Sets the owner's ConfigData.sp to a fixed value before starting fire on the master weapon.
    /// </summary>
    public void startAttack()
    {
        _aiAgent.AcOwner.ConfigData.sp = 100000;
        HWeapon curr = _aiAgent._weaponManager.MasterWeapon;
        curr.StartFire();
    }

    public void stopAttack()
    {
        HWeapon curr = _aiAgent._weaponManager.MasterWeapon;
        curr.StopFire(false);
    }

	/// <summary>
	/// Returns the state machine to Idle and flags an animation reset for executioners. It also
	/// stops the weapon, clears its bot aim point when a weapon exists, and clears _isFiring so a
	/// later OnUpdate fails until OnStart runs again.
	/// </summary>
	public override void OnEnd(){
        base.OnEnd();

        _aiAgent.StateMech.SetNextState(AI_STATE.Idle);

        if(_aiAgent.IsExecutioner)
            _aiAgent.TriggerResetAni = true;

        HWeapon curr = _aiAgent._weaponManager.MasterWeapon;
        if (curr != null)
        {
            curr.StopFire(false);
            curr.SetBotAimPoint(Vector3.zero);
        }

        _isFiring = false;
	}

    /// <summary>
    /// Pausing stops fire. Resuming restarts fire and the Firing state only if the task is firing
    /// and in the Fire sub-stage, so a pause during StopFire resumes silently. _stageStartTime is
    /// not shifted, so paused time counts toward the current interval.
    /// </summary>
    public override void OnPause(bool paused)
    {
        HWeapon curr = _aiAgent._weaponManager.MasterWeapon;
        if (paused)
        {
            curr.StopFire(false);
        }
        else
        {
            if (!_isFiring)
                return;

            if (_fireStage != HFireStageType.Fire)
                return;

            OnAnimStart();
            curr.StartFire();
        }
    }

}
