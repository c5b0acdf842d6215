/*
 * Picks the next attack position in the spawn point's first set and tries to claim it. The task
 * returns Success only if OnWillOccupyBunker accepted the position, and OnEnd clears the flag so
 * each run starts unclaimed.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;
public class SeekPointOneByOne : HAction
{
    private bool _isFindBunker = false;
    public override void OnStart()
    {
        AIAttackPosition nextBunker = null;
        AttackPositionSet attackPosSet = _aiAgent.spawnPos.attackPositionSets[0];
        int pointCount = attackPosSet.attackPositions.Length;
        // The index stops at the last slot: with 4 positions, index 2 becomes 3, and index 3 stays
        // 3, so the last position is picked again.
        if (_aiAgent.CurrentPositionIndex < pointCount - 1)
        {
            _aiAgent.CurrentPositionIndex += 1;
        }
        nextBunker = attackPosSet.attackPositions[_aiAgent.CurrentPositionIndex].GetComponent<AIAttackPosition>();
        if (nextBunker != null)
        {
            if (_aiAgent.OnWillOccupyBunker(nextBunker))
            {
                _isFindBunker = true;
                _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
            }
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_isFindBunker)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
	}

    public override void OnEnd()
    {
        _isFindBunker = false;
    }
}
