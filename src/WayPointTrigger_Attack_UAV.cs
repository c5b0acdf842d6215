/*
 * On arrival the helicopter stops, takes its attack points and enters a loop driven by Update.
 * Every seekAttackPointInterval seconds it flies to a random attack point unless still travelling.
 * Every attackInterval seconds it fires, falling back to the way point's AttackTarget when it has
 * no live target.
 */
using UnityEngine;
using Ixvovik;

//直升机攻击路径点
public class WayPointTrigger_Attack_UAV : WayPointTrigger
{
    public float attackInterval = 1f;//攻击间隔
    public float seekAttackPointInterval = 5f;//寻找攻击点的时间间隔

    private Helicopter uav;
    private HelicopterMoveAgent uavMoveAgent;

    private bool start;
    private float startTime;
    private int AttackTarget;

    private Vector3[] attackPoints;
    private bool isMovingToAttackPoint = false;
    private float lastSeekAttackTime;

    public override bool OnTrigger(WayPoint wayPoint, GameObject sender)
    {
        uav = sender.GetComponent<Helicopter>();
        uavMoveAgent = sender.GetComponent<HelicopterMoveAgent>();

        uavMoveAgent.StopMove();
        attackPoints = uavMoveAgent.GetAttackPoints();

        start = true;
        startTime = Time.time;
        AttackTarget = wayPoint.AttackTarget;

        return true;
    }

    protected override void Update()
    {
        if (!start || uavMoveAgent == null || uavMoveAgent.dead)
            return;

        // lastSeekAttackTime starts at 0, so the first seek happens on the first Update once game
        // time passes seekAttackPointInterval. Complete clears isMovingToAttackPoint when the move
        // ends.
        if (start && (Time.time - lastSeekAttackTime >= seekAttackPointInterval) && !isMovingToAttackPoint)
        {
            SeekAttackPoint();
        }

        if (start && (Time.time - startTime >= attackInterval))
        {
            Attack();
        }
    }

    void Attack()
    {
        if(uav.Target == null || !uav.Target.IsAlived)
            uav.SetTarget(AttackTarget);

        uav.StartFire();
        startTime = Time.time;

        PVEUIManager.Instance.ShowAIState(AIState.Attack, uav.Target);
    }

    //寻找攻击点
    private void SeekAttackPoint()
    {
        uavMoveAgent.StopMove();
        // Random.Range with ints excludes the upper bound, so the index stays within attackPoints
        // when the array has at least one entry.
        int index = Random.Range(0, attackPoints.Length);
        var target = attackPoints[index];
        isMovingToAttackPoint = true;
        lastSeekAttackTime = Time.time;
        uavMoveAgent.MoveTo(target, 3, Complete);
    }

    private void Complete()
    {
        isMovingToAttackPoint = false;
    }
}
