/*
 * Behavior-tree action for dodging a grenade. OnAwake builds a per-stage time table, OnStart calls
 * SwitchToNextStage with WaitStart, and OnUpdate returns Success on its first tick.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

public class AvoidGrenade : HCanInterruptAction
{
    /// <summary>
    /// Max is the count that sizes stageTimes, so new stages must be placed before it.
    /// </summary>
    public enum EAvoidGrenadeStage
    {
        WaitStart,
        OpenApplyRootMotion,
        PlayDodgeAnim,
        StopDodgeAnim,
        CloseApplyRootMotion,
        Finish,
        Max
    }

    private float[] stageTimes;
    public float duration = 3;

    public override void OnAwake()
    {
        // Seconds per stage, indexed by the enum's integer value: WaitStart 0.2,
        // OpenApplyRootMotion 0.3, PlayDodgeAnim 0.6, StopDodgeAnim 0.3, and zero for the last
        // two.
        stageTimes = new float[(int)EAvoidGrenadeStage.Max];
        stageTimes[(int) EAvoidGrenadeStage.WaitStart] = 0.2f;
        stageTimes[(int) EAvoidGrenadeStage.OpenApplyRootMotion] = 0.3f;
        stageTimes[(int) EAvoidGrenadeStage.PlayDodgeAnim] = 0.6f;
        stageTimes[(int) EAvoidGrenadeStage.StopDodgeAnim] = 0.30f;
        stageTimes[(int) EAvoidGrenadeStage.CloseApplyRootMotion] = 0.0f;
        stageTimes[(int) EAvoidGrenadeStage.Finish] = 0.0f;
    }

    private void SwitchToNextStage(EAvoidGrenadeStage stage)
    {

    }

    public override void OnStart()
    {
        SwitchToNextStage(EAvoidGrenadeStage.WaitStart);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
