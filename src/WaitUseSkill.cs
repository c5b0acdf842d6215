/*
 * Waits a configured delay and then uses one skill, stepped each update through the phases None,
 * WaitStart, UseSkill, SkillUpdate and Finish, at most one phase change per frame. OnStart picks
 * the wait, puts the agent into Hiding and resolves the skill; reaching Finish yields success.
 * Frame time is capped at six seconds, after which the task fails, and bunker-aimed skills fail
 * when no bunker can be found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

[TaskCategory("HFire")]
public class WaitUseSkill : HAction {
    public enum UseSkillState {
        None,
        WaitStart,
        UseSkill,
        SkillUpdate,
        Finish,
    }

    /// <summary>
    /// Values are cast straight to SkillType when checked and used, so their order must match
    /// SkillType's values.
    /// </summary>
    public enum UseSkillType {
        None,
        Grenade,        // 手雷
        Cure,           // 医药箱
        Rocket,         // 火箭筒
        Engineer,       // 工程包
        Poison,         // 毒气瓶
        LightBall,      // 光弹枪
        PoisonWater,    // 火神红水
        DoubleRocket    // 双火箭      
    }

    public enum WaitTimeType {
        None,
        FirstUseSkill,  // 使用第一次技能的等待时间                       
    }

    public UseSkillType skillType;
    public WaitTimeType waitTimeType;
         
    /// <summary>
    /// Optional bunker to aim at; when empty the local player's current bunker is used.
    /// </summary>
    public SharedGameObject targetBunker;

	/// <summary>
	/// Overwritten in OnStart for both waitTimeType values.
	/// </summary>
	public float duration = 3.0f;
    private float startTime;

    private UseSkillState _currentUseSkillState;
    private UseSkillType _currentSkillType;

    private float _currentStateStartTime;
    private float _currentStateDuration;

    /// <summary>
    /// Frame time summed since start; passing 6 seconds fails the task and resets this to zero.
    /// </summary>
    private float _totalDeltaTime;

    /// <summary>
    /// Re-entering the current phase is ignored, so its start time is not restarted.
    /// </summary>
    private void SwitchNextState(UseSkillState nextState, float nextDuration) {
        if (_currentUseSkillState == nextState) {
            return;
        }

        _currentUseSkillState = nextState;
        _currentStateDuration = nextDuration;
        _currentStateStartTime = Time.time;
    }
    
    // 找到一个有效的掩体可以用来当做目标掩体     
    private GameObject GetValidTargetBunker() {
        // The shared bunker wins when set; else the local player's agent, as AIPlayerBase,
        // supplies CurrentBunker; with no local player the result is null.
        if (targetBunker != null && targetBunker.Value != null) {
            return targetBunker.Value;
        } else if (ActorManager.Instance.LocalPlayer != null) {
            return (ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase).CurrentBunker.gameObject;
        }

        return null;
    }

    private UseSkillType GetValidSkillType() {
        // With skillType at None the agent's current skill is mapped; only grenade, rocket, poison
        // gas and double rocket skills match, all others give None.
        if (skillType == UseSkillType.None) {
            switch (_aiAgent._curSkillType) {
                case ESkillType.GrenadeSkill:
                    return UseSkillType.Grenade;
                case ESkillType.RocketSkill:
                    return UseSkillType.Rocket;
                case ESkillType.PoisonGasBottleSkill:
                    return UseSkillType.Poison;
                case ESkillType.DoubleRocketSkill:
                    return UseSkillType.DoubleRocket;
                case ESkillType.None:   // 无技能，直接死亡
                case ESkillType.MedicalSkill: // 医药箱，只能boss和平民尝试使用
                case ESkillType.HealthWaterSkill: // 远距离治疗，只能boss和平民尝试使用
                case ESkillType.EngineerKitSkill: // 工程工具包，普通情况下占着不用就行                
                default:
                    return UseSkillType.None;
            }
        } 

        return skillType;
    }

    public override void OnStart() {
        base.OnStart();

        // 根据情况确定等待时间
        if (waitTimeType == WaitTimeType.None) {
            duration = 0;
        } else if (waitTimeType == WaitTimeType.FirstUseSkill) {
            duration = _aiAgent._botAIConfig.fFirstUseSkillInterval;
        }
        startTime = Time.time;
        _aiAgent.StateMech.SetNextState(AI_STATE.Hiding);

        // Resetting to None restarts the phases from the beginning on each run.
        _currentUseSkillState = UseSkillState.None;
        _currentSkillType = GetValidSkillType();
        _totalDeltaTime = 0;
    }

    public override void OnEnd() {
        base.OnEnd();
        _currentUseSkillState = UseSkillState.None;
    }

    public override TaskStatus OnUpdate() {
        _totalDeltaTime += Time.deltaTime;
        // At 60 frames per second the limit is hit after about 360 updates.
        if (_totalDeltaTime > 6) {
            _totalDeltaTime = 0f;
            return TaskStatus.Failure;
        }

        base.OnUpdate();

        switch (_currentUseSkillState) {
            case UseSkillState.None:
                SwitchNextState(UseSkillState.WaitStart, duration);
                break;
            case UseSkillState.WaitStart:
                // With duration 2 and the wait starting at t=5, the skill is first attempted on
                // the update after t=7.
                if (Time.time - _currentStateStartTime > _currentStateDuration) {
                    SwitchNextState(UseSkillState.UseSkill, 0f);
                }
                break;
            case UseSkillState.UseSkill:                
                // With no skill resolved the task reaches Finish and succeeds on the next update;
                // no skill case runs for None.
                if (_currentSkillType == UseSkillType.None) {
                    SwitchNextState(UseSkillState.Finish, 0f);
                }

                // Availability is checked with _currentSkillType, the same skill that is
                // used. While the skill is unavailable, the task stays here and
                // retries every frame until the time limit.
                if (_aiAgent.CanUseSkillByType((SkillType)_currentSkillType)) {
                    switch (_currentSkillType) {
                        case UseSkillType.Grenade:
                        case UseSkillType.Poison:
                            // Grenade and poison target the bunker; without one the task fails
                            // immediately.
                            GameObject it = GetValidTargetBunker();
                            if (it != null) {
                                float skillDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, it);
                                SwitchNextState(UseSkillState.SkillUpdate, skillDuration);
                            } else {
                                return TaskStatus.Failure;
                            }
                            break;
                        case UseSkillType.Cure:
                            // Healing takes no target and keeps the agent in Hiding.
                            float curDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, null);
                            _aiAgent.StateMech.SetNextState(AI_STATE.Hiding);
                            SwitchNextState(UseSkillState.SkillUpdate, curDuration);
                            break;
                        case UseSkillType.Rocket:
                        case UseSkillType.DoubleRocket:
                            GameObject ao = GetValidTargetBunker();
                            if (ao != null) {
                                float rocketDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, ao);
                                // Rockets switch the agent to Aim while the skill plays.
                                _aiAgent.StateMech.SetNextState(AI_STATE.Aim);
                                SwitchNextState(UseSkillState.SkillUpdate, rocketDuration);
                            } else {
                                return TaskStatus.Failure;
                            }
                            break;
                        case UseSkillType.LightBall:
                        case UseSkillType.PoisonWater:
                            // Light ball and poison water aim at the agent's current target
                            // instead of a bunker.
                            float targetDuration = _aiAgent.UseSkillByType((SkillType)_currentSkillType, _aiAgent.Target.gameObject);
                            SwitchNextState(UseSkillState.SkillUpdate, targetDuration);
                            break;
                    }
                }
                break;
            case UseSkillState.SkillUpdate:
                // Each use returns its own duration, so Finish comes that many seconds after use.
                if (Time.time - _currentStateStartTime > _currentStateDuration) {
                    SwitchNextState(UseSkillState.Finish, 0f);
                }
                break;
            case UseSkillState.Finish:
                return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }
}
