/*
 * Condition task that steps through the owner's configured WaveEventIDs in order. It succeeds once
 * for each entry whose ID matches the level's current event.
 */
using UnityEngine;
using Ixvovik;
using BehaviorDesigner.Runtime.Tasks;

[TaskDescription("")]
[TaskCategory("HFire")]
public class LansquenetMoveEvent : HAction
{
    /// <summary>
    /// Index of the next WaveEventIDs entry to match. It advances by one per success, so each entry
    /// can succeed once. For example, with IDs [5, 8], event 5 succeeds and moves to 8.
    /// </summary>
    private int CurMovePhase = 0;
    public override void OnStart()
    {

    }

    public override TaskStatus OnUpdate()
    {

        // Once CurMovePhase reaches the array length, or the array is empty, every update fails.
        if (_aiAgent.AcOwner.ConfigData.WaveEventIDs.Length > 0 && CurMovePhase < _aiAgent.AcOwner.ConfigData.WaveEventIDs.Length)
        {
            if (_aiAgent.AcOwner.ConfigData.WaveEventIDs[CurMovePhase].WaveEventID == TaskLevel.Instance.CurEventID)
            {
                CurMovePhase += 1;
                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }
        return TaskStatus.Failure;
    }
}
