/// <summary>
/// Enters the bomb-planting state and stays Running until the shared duration, read from
/// duration.Value on each tick, has elapsed, then returns Success. OnEnd is empty, so the state
/// machine stays in FixBomb until another task changes it.
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("安放炸弹，播放安放炸弹动画")]
[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
public class FixBomb : HAction
{
    public BehaviorDesigner.Runtime.SharedFloat duration;
    private float startTime;

    public override void OnStart()
    {
        startTime = UnityEngine.Time.time;

        _aiAgent.StateMech.SetNextState(AI_STATE.FixBomb, false);
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (UnityEngine.Time.time - startTime < duration.Value)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }
        else
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
    }

    public override void OnEnd()
    {

    }
}
