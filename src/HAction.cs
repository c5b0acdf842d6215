// The game's BehaviorDesigner action base: finds the bot's AIBehaviorAgent on awake, as HConditional does.
using BehaviorDesigner.Runtime.Tasks;
using Ixvovik;

public class HAction : Action
{
    protected AIBehaviorAgent _aiAgent;

    public override void OnAwake() { _aiAgent = transform.GetComponentInChildren<AIBehaviorAgent>(); }
    public override void OnStart() { }
    public override TaskStatus OnUpdate() { return TaskStatus.Success; }
    public override void OnEnd() { }
    public override void OnPause(bool paused) { }
}
