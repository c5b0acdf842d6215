/*
 * Melee variant of the attack-position move. It runs the base reservation and path start, then
 * also keeps the MeleeAttackPoint found on the blackboard object. Each update fails and cancels
 * the move when that point or the local player is missing. Otherwise it restores a zeroed NavMesh
 * speed while in Move and defers to the base arrival check.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;
using UnityEngine.AI;

public class MoveToAttackPos_zombie : MoveToAttackPos
{
    private float currCycleStartTime;
    public float refreshAttackPointCycle = 2.0f;
    protected MeleeAgent _aiMelee;
    protected MeleeAttackPoint _meleeAckPoint;
    protected NavMeshAgent _navAgent;

    public override void OnAwake()
    {
        base.OnAwake();
        _navAgent = _aiAgent._botMoveAgent.NavAgent;
        _aiMelee = _aiAgent as MeleeAgent;
    }

    public override void OnStart()
    {
        base.OnStart();

        // 第一次找到的位置
        if(attackPos != null)
        if(attackPos.Value != null)
        {
            _meleeAckPoint =  attackPos.Value.GetComponent<MeleeAttackPoint>();
        }
        currCycleStartTime = Time.time;
    }
 
    public bool OnUpdateBegin()
    {
        if (_meleeAckPoint == null || ActorManager.Instance.LocalPlayer == null)
            return false;
        return true;
    }
    public override TaskStatus OnUpdate()
    {
        if (!OnUpdateBegin())
        {
            _aiMelee.OnCancelMove();
            return TaskStatus.Failure;
        }
        // Once per refreshAttackPointCycle seconds, one update returns Running before the arrival
        // check and starts the next cycle.
        if (Time.time - currCycleStartTime > refreshAttackPointCycle)
        {
            currCycleStartTime = Time.time;
            return TaskStatus.Running;
        }
        // A speed of 0 during Move would leave the agent standing, so the mover's default speed is
        // put back.
        if (_aiAgent._botMoveAgent.NavAgent.speed == 0 && _aiAgent.StateMech.CurrentState == AI_STATE.Move)
        {
            _aiAgent._botMoveAgent.NavAgent.speed = _aiAgent._botMoveAgent.defaultSpeed;
        }

        return base.OnUpdate();
    }
}
