/*
 * Casts a skill by id through the weapon manager. OnStart checks that the skill is usable and that
 * there is a target, calls UseSkillById, takes its return value as duration and sets isAttacking.
 * OnUpdate succeeds at once if nothing was cast. It fails if the target dies, the event condition
 * fires or the target leaves range, and succeeds once duration has elapsed. Range checks are
 * turned off when the target's agent is an AIPlayer.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
[TaskDescription("在当前AI配置了该id的技能的前提条件下，释放指定技能表中指定id的技能，会检测技能的释放条件，以及目标是否在距离内。")]
public class CastSkill : HCanInterruptAction
{
    [Tooltip("要释放的技能的id")]
    public int skillId;
    [Tooltip("是否需要检测目标距离,如果不检测则checkRange不生效")]
    public bool isCheckRange = false;
    [Tooltip("技能只有当目标在该距离内时才会释放")]
    public float checkRange = 2.0f;
    [Tooltip("检测目标在距离内的最小时间间隔")]
    public float checkInterval = 0.5f;
    [HideInInspector]
    public float duration = 1.0f;

    private float startTime;
    private GameObject target;
    private Pawn targetPawn;
    private float lastCheckTime;
    private bool isAttacking = false;
    /// <summary>
    /// Only OnStart sets this, and only to false; nothing sets it back to true, so once an AIPlayer
    /// target has been seen, later runs on this instance also skip range checks.
    /// </summary>
    private bool needCheckRange = true;

    public override void OnStart()
    {
        isAttacking = false;
        // Returning here leaves isAttacking false, so OnUpdate returns Success on its first tick.
        if (!_aiAgent._weaponManager.CanUseSkillById(skillId))
        {
            return;
        }
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle);

        if (_aiAgent.Target == null)
            return;
        target = _aiAgent.Target.gameObject;
        targetPawn = _aiAgent.Target;

        if (target == null)
            return;
        // The skill's own length, returned by UseSkillById, replaces the hidden default of 1 s.
        duration = _aiAgent._weaponManager.UseSkillById(skillId, target);
        startTime = Time.time;

        isAttacking = true;

        if(targetPawn !=null && targetPawn.AIAgent != null && targetPawn.AIAgent is AIPlayer)
        {
            needCheckRange = false;
        }

        
    }

    /// <summary>
    /// Returns true only when isCheckRange is set, checkInterval has passed since the last check,
    /// and the squared distance exceeds checkRange squared. Between checks it returns false. With
    /// checkRange 2 the limit is 4, so a target 2.5 away (6.25) fails the task.
    /// </summary>
    private bool IsOutOfCheckRange(GameObject target)
    {
        if (!needCheckRange)
        {
            return false;
        }
        if (target == null)
        {
            return true;
        }
        //距离检测.
        if (isCheckRange && Time.time - lastCheckTime > checkInterval)
        {
            lastCheckTime = Time.time;
            var dis = Vector3.SqrMagnitude(target.transform.position - transform.position);
            if (dis > checkRange * checkRange)
            {
                return true;
            }
        }

        return false;
    }

    public override TaskStatus OnUpdate()
    {
        if (!isAttacking)
            return TaskStatus.Success;
        // 添加目标死亡判定
        if (!targetPawn.IsAlived)
            return TaskStatus.Failure;

        // Elapsed time is tested before the event condition and range, so once time is up the task
        // succeeds even if those would fail it.
        if (Time.time - startTime >= duration)
            return TaskStatus.Success;


        if (CheckEventCondition())
        {
            return TaskStatus.Failure;
        }

        if (IsOutOfCheckRange(target))
            return TaskStatus.Failure;

        return TaskStatus.Running;
    }
    public override void OnEnd()
    {
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle);
    }
}
