/*
 * Moves the agent to its current bunker. While the target captured at start is alive and in
 * vision, it fires in bursts and walks at moveSpeed; otherwise it moves at its configured speed
 * without firing. OnStart captures the bunker, the target and the normal speed. OnUpdate updates
 * firing and aim angles each tick and returns Success when the nav agent reaches the bunker. OnEnd
 * stops movement and fire, restores the speed and returns to Idle. OnTargetValid is the shared
 * path that drops back from attack-move to plain move.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

[TaskDescription("如果目标在视野内部，则边走边攻击到下一个Bunker，如果目标不在视野内，则不攻击跑步到下一个Bunker")]
[TaskCategory("HFire")]
public class AttackMoveToPos : HAction
{
    [Tooltip("边走边攻击时的移动速度")]
    public float moveSpeed = 1.5f;

    /// <summary>
    /// Only OnStart sets this true, and only after OnMoveStart accepts the bunker; OnUpdate returns
    /// Failure while it is false.
    /// </summary>
    private bool isMoving;
    private bool isAttacking;

    //正在攻击的ac
    private Pawn curAttacking;

    //目标位置
    private Vector3 dstPosition;

    //计时器
    private float timeDelta;

    //是否被打断过
    private bool hasResetPath;

    //上次开火的时间
    private float lastFireTime;
    //上次停止开火的时间
    private float lastStopFireTime;
    //持续开火时间
    public float fireDuration = 1.0f;
    //短暂停火时间
    public float fireInteval = 1.0f;

    private bool isFire;

    /// <summary>
    /// OnStart reads this from ConfigData.speed, and OnTargetValid and OnEnd set it back on the
    /// move agent. If OnStart returns early, the field keeps its earlier value, which is 3 on the
    /// first run.
    /// </summary>
    private float lastMoveSpeed = 3;

	public override void OnStart()
	{
        isMoving = false;
        isAttacking = false;

        if (_aiAgent._curMovBunker == null || !_aiAgent.OnMoveStart(_aiAgent._curMovBunker))
        {
            return;
        }

        lastMoveSpeed = _aiAgent.AcOwner.ConfigData.speed;

        if (_aiAgent.Target != null)
        {
            // When Target is null, curAttacking keeps whatever it held from an earlier run of this
            // task.
            curAttacking = _aiAgent.Target;
        }

        dstPosition = _aiAgent._curMovBunker.GetPosition();
        _aiAgent._botMoveAgent.MoveTo(dstPosition);

        isMoving = true;
        _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
       
    }

	//如果对目标攻击过程中，目标死亡或者丢失
	private void OnTargetValid()
    {
        // This runs on every tick that has no live, visible target. The isAttacking guard means
        // the weapon is stopped only once, but speed, the rotation flag and the Move state are
        // reapplied on each of those ticks.
        if (isAttacking)
        {
            _aiAgent._weaponManager.MasterWeapon.StopFire();
            isAttacking = false;
            isFire = false;
        }
        _aiAgent.AniAgent.needUpdateRotation = false;
        _aiAgent._botMoveAgent.SetMoveSpeed(lastMoveSpeed);    
        _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
    }

    public override TaskStatus OnUpdate()
    {
        if (!isMoving)
        {
            return TaskStatus.Failure;
        }        

        if (curAttacking != null && curAttacking.IsAlived)
        {
            //attack
            float angleH = 0;
            float angleV = 0;

            if (_aiAgent.IsTargetInVision(curAttacking.gameObject, ref angleH, ref angleV))
            {
                // On the first visible tick the agent switches to attack-move: fire starts, speed
                // drops to moveSpeed and the animator starts following the aim angles.
                if (!isAttacking)
                {
                    _aiAgent._weaponManager.MasterWeapon.StartFire();
                    lastFireTime = Time.time;
                    isFire = true;
                    _aiAgent.StateMech.SetNextState(AI_STATE.AttackMove, false);
                    _aiAgent._botMoveAgent.SetMoveSpeed(moveSpeed);
                    isAttacking = true;
                    _aiAgent.AniAgent.needUpdateRotation = true;
                }
                else
                {
                    // Burst cycle: with fireDuration 1 and fireInteval 1, fire started at t=10
                    // stops on the first tick after t=11 and restarts on the first tick after
                    // t=12. The stop sets lastStopFireTime to the current time, so the restart
                    // check in the same tick cannot pass.
                    if (isFire && Time.time - lastFireTime > fireDuration)
                    {
                        _aiAgent._weaponManager.MasterWeapon.StopFire();
                        isFire = false;
                        lastStopFireTime = Time.time;
                    }
                    if (!isFire && Time.time - lastStopFireTime > fireInteval)
                    {
                        _aiAgent._weaponManager.MasterWeapon.StartFire();
                        isFire = true;
                        lastFireTime = Time.time;
                    }

                }

                _aiAgent.AniAgent.AngleHorizontal = angleH;
                _aiAgent.AniAgent.AngleVertical = angleV;
            }
            else
            {
                OnTargetValid();
            }
        }
        else
        {
            //stop attack
            OnTargetValid();
        }
        //move

        if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
        {
            // Arrival is tested after the attack logic, so the final tick still updates fire and
            // aim before OnMoveEnd is told about the bunker.
            _aiAgent.OnMoveEnd(_aiAgent._curMovBunker);

            return TaskStatus.Success;
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        // OnEnd runs on any exit, including the Failure path when the move never started, so
        // StopMove and StopFire are issued unconditionally.
        isMoving = false;
        isAttacking = false;

        _aiAgent.AniAgent.ResetChestRotation();

        _aiAgent._botMoveAgent.StopMove();
        _aiAgent._botMoveAgent.SetMoveSpeed(lastMoveSpeed);
        _aiAgent._weaponManager.MasterWeapon.StopFire();
        _aiAgent.StateMech.SetNextState(AI_STATE.Idle, false);
    }
}
