/*
 * Action that makes the AI target the first living pawn of a chosen type, then waits duraion
 * seconds. After the wait it succeeds unless the agent's current target exists and is dead.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

[TaskCategory("HFire")]
public class SeekSpecifiedBot : HCanInterruptAction
{
    [Tooltip("寻敌时间，单位为s")]
    public float duraion = 1;

    public SPawnType specifieldType;

    private Pawn _target;
    private float _startTime;

    public override void OnStart()
    {
        _startTime = Time.time;
        // Takes the first match in AlivedPawns order and stops. If no pawn matches, the agent's
        // existing target is left unchanged.
        foreach (Pawn pawn in Pawn.AlivedPawns)
        {
            if (pawn.Type == specifieldType)
            { 
                _aiAgent.SetTarget(pawn);
                break;
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (Time.time - _startTime < duraion)
        {
            return TaskStatus.Running;
        }
        // Only a non-null dead target fails, so a null target still yields Success.
        if (_aiAgent.Target != null && !_aiAgent.Target.IsAlived)
            return TaskStatus.Failure;
        return TaskStatus.Success;
    }
}
