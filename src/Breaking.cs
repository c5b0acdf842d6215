/// <summary>
/// Boss进入击倒状态
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("Boss进入击倒状态")]
[BehaviorDesigner.Runtime.Tasks.TaskCategory("HFire")]
public class Breaking : HAction
{
    private float startTime = 1;
    private float duration = 1;
    private BreakState bState;

    public override void OnStart()
    {
        base.OnStart();
        bState = BreakState.Enter;
        startTime = UnityEngine.Time.time;
        // Both timer fields are overwritten here, so their initial values never matter. The
        // duration comes from the owner's strick config, and the boss UI is shown the same value.
        duration = _aiAgent.AcOwner.ConfigData.strick.sDuration;

        BossBattleInforUIAgent boss = _aiAgent.AcOwner.SelfUIAgent as BossBattleInforUIAgent;
        boss.SetBreakTime(true, duration);

        _aiAgent.StateMech.SetNextState(AI_STATE.EnterBreaking, false);
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // With an sDuration of 5 started at t=20, the task stays Running until t=25 and then calls
        // ExitBreaking.
        if (UnityEngine.Time.time - startTime < duration)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }
        else
        {
            // OnStart resets bState to Enter, so ExitBreaking is called once per run even if the
            // task is ticked again after the duration.
            switch (bState)
            {
                case BreakState.Enter:
                    bState = BreakState.Exit;
                    _aiAgent.ExitBreaking();
                    break;
                case BreakState.Exit:
                    break;
                default:
                    break;
            }

            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
    }
}
