/*
 * Behavior task that picks one of all players at random and turns the agent to match that player's
 * rotation. OnStart rebuilds the candidate list from every player and draws an index. OnUpdate
 * steps the rotation each tick and, once within rotationEpsilon degrees, marks the task complete
 * so that the following update returns Success.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;
using BehaviorDesigner.Runtime;
using Ixvovik;
using System.Collections.Generic;

/// <summary>
/// 在多个TargetRecttransform中随机一个，转向它 
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("在多个TargetRecttransform中随机一个，转向它")]
public class RandomRotateToPlayer : HAction
{
    [Tooltip("转向速度")]
    public float step = 20;
    [Tooltip("转向的最小角度偏差")]
    public float rotationEpsilon = 0.5f;
    private List<Transform> _playerTransformList = new List<Transform>();
    private Transform _toTarget;

    private bool _isCompleted;

    public override void OnStart()
    {
        _playerTransformList.Clear();
        List<ActionController> players = ActorManager.Instance.GetEnemyBysID(GROUP_ID.AllPlayers);
        if (players != null)
        {
            foreach (ActionController player in players)
            {
                _playerTransformList.Add(player.transform);
            }
        }

        if (_playerTransformList.Count != 0)
        {
            // The integer overload excludes the upper bound, so with three players the index is 0,
            // 1 or 2.
            int index = Random.Range(0, _playerTransformList.Count);
            _toTarget = _playerTransformList[index];
            _isCompleted = false;
        }
        else
        {
            // With no players there is nothing to turn to, so the first update succeeds.
            _isCompleted = true;
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (_isCompleted)
        {
            return TaskStatus.Success;
        }

        // The goal is the target's own orientation, not the direction toward it, reached in steps
        // of at most step degrees per update.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, _toTarget.rotation, step);

        if (Quaternion.Angle(transform.rotation, _toTarget.rotation) < rotationEpsilon)
        {
            _isCompleted = true;
        }

        return TaskStatus.Running;
    }
}
