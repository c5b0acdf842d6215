/*
 * Sends the agent to the next route point, cycling through the route root's children in order. It
 * returns Success on the first update without waiting for arrival. currentIndex persists across
 * runs, so with 3 children successive runs go to points 0, 1, 2, 0.
 */
using Ixvovik;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

public class SeekRoutePointOneByOne : HAction
{
    private int currentIndex;

    GameObject root;
    Transform targetPoint;

    public override void OnStart()
    {
        root = _aiAgent.GetRoutePoints();

        targetPoint = root.transform.GetChild(currentIndex);
        currentIndex = (currentIndex + 1) % root.transform.childCount;

        _aiAgent._botMoveAgent.MoveTo(targetPoint.position);
    }

    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    public override void OnEnd()
    {

    }
}
