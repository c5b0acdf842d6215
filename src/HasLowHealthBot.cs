/*
 * Checks once at start whether any alive pawn is under lowHeathPercent health, then holds that
 * result for duration seconds before reporting it.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using Ixvovik;

[TaskCategory("HFire")]
[TaskDescription("是否有血量低于lowHeathPercent的敌人")]
public class HasLowHealthBot : HConditional {
	[Tooltip("该判断持续的时间")]
    public float duration = 1.0f;
	[Tooltip("低血量百分比")]
    public float lowHeathPercent = 0.9f;

    bool isFindTarget = false;
    float startTime = 0.0f;

    public override void OnStart() {
        startTime = Time.time;
        isFindTarget = false;
        // All alive pawns are scanned, this agent's own included, stopping at the first match.
        for(int i = 0, size = Pawn.AlivedPawns.Count; i < size; i++) {
            Pawn pawn = Pawn.AlivedPawns[i];
            if(pawn.IsInLowHealth(lowHeathPercent)) {
                isFindTarget = true;
                break;
            }
        }
                
    }

    public override TaskStatus OnUpdate() {
        // With duration 1, a task started at t=10 runs until t=11, then succeeds or fails.
        if(Time.time - startTime < duration) {
            return TaskStatus.Running;
        }

        if(isFindTarget) {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
