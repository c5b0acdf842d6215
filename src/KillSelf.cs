/// <summary>
/// 自爆类使用
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("自爆类使用")]
[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
public class KillSelf : HAction
{
    /// <summary>
    /// When true, the agent enters Firing and the kill waits duration seconds; when false, the kill
    /// happens on the first update.
    /// </summary>
    public bool attackAni;
    private float _attackStageTime;
    public float duration = 0.2f;
    
    public override void OnStart()
    {
        if (attackAni)
        {
            _aiAgent.StateMech.SetNextState(AI_STATE.Firing, false);
            _attackStageTime = UnityEngine.Time.time;
        }
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // The base result is ignored.
        base.OnUpdate();

        if (_aiAgent == null)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
        }

        if (attackAni && UnityEngine.Time.time - _attackStageTime < duration)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }

        // An agent already in FloatDeath is not killed again, but the task still returns Success.
        if (_aiAgent.StateMech._state != AI_STATE.FloatDeath)
        {
            _aiAgent.AcOwner.killSelf();
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
}
