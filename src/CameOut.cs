/// <summary>
/// Handles the worm boss coming out: on start the boss is moved to its current attack point, made
/// invincible for 3 seconds and switched to the CameOut state. The task then returns Success after
/// duration, which is fixed at 1 second. The AIBoss_Worm cast happens once in OnAwake, and every
/// later step uses that reference.
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
public class CameOut : HAction
{
    protected AIBoss_Worm bossAI;

    private float startTime = 1;
    private float duration = 1;

    public override void OnAwake()
    {
        base.OnAwake();
        bossAI = _aiAgent as AIBoss_Worm;
    }

    public override void OnStart()
    {
        base.OnStart();
        startTime = UnityEngine.Time.time;

        bossAI.AcOwner.transform.position = bossAI.CurrBossAttackPoint.GetPosition();
        bossAI.AcOwner.SetInvincible(true, 3f);
                
        bossAI.StateMech.SetNextState(AI_STATE.CameOut, false);
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (UnityEngine.Time.time - startTime < duration)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }
        else
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
    }
}
