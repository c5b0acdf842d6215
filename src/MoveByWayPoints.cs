/*
 * Behavior task that walks the agent along the waypoints of a patrol Route and can be interrupted.
 * OnStart takes the route from the agent's patrol points, heads for waypoint 0 and picks speed and
 * AI state from the route mode. OnUpdate waits for each arrival, fires that waypoint's triggers
 * and then picks the next index. When looping it goes back and forth along the list; otherwise it
 * ends the path at the last point. OnPause stops and resumes the NavMesh agent, and OnEnd resets
 * the index and direction for the next run.
 */
using UnityEngine;
using BehaviorDesigner;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using TooltipAttribute = UnityEngine.TooltipAttribute;

/// <summary>
/// 根据ShareObject的WayPoints 数组，按点逐个移动
/// </summary>
[TaskCategory("HFire")]
[TaskDescription("根据ShareObject的Route中配置的waypoints 数组，按点逐个移动")]
public class MoveByWayPoints : HCanInterruptAction
{
    [Tooltip("黑板变量 路由对象")]
    public SharedGameObject routeObject;

    [Tooltip("是否循环移动")]
    public bool loop;

    [Tooltip("移动速度")]
    public float speed = 3.5f;

    /// <summary>
    /// 转向角速度
    /// </summary>
    [Tooltip("转向角速度")]
    public float angularSpeed = 360.0f;

    [Tooltip("是否使用原本的速度")]
    public bool isUseNavMeshSpeed;
    private bool isMoving = false;
    private Route route;
    private WayPoint[] waypoints;
    private int waypointIndex = -1;
    /// <summary>
    /// Direction of travel: true walks toward higher indices and false toward lower ones. It starts
    /// false and is flipped at index 0 before the first step, so the first move is from 0 to 1.
    /// </summary>
    private bool flag;
    public override void OnStart()
    {
        isMoving = false;

        // The inspector value is replaced by the agent's patrol points on every start.
        routeObject = (SharedGameObject)_aiAgent.GetPatrolPoints();

        // With no route object or no Route component, isMoving stays false and OnUpdate fails.
        if (routeObject == null || routeObject.Value == null)
        {
            return;
        }

        route = routeObject.Value.GetComponent<Route>();

        if (route == null)
        {
            return;
        }

        BotMovement movement = _aiAgent._botMoveAgent;
        movement.SetAngleSpeed(angularSpeed);

        // Positions come from PathWayPoints, while the arrival triggers in OnUpdate are read from
        // route.wayPoints at the same index.
        waypoints = route.PathWayPoints;

        waypointIndex = 0;
        Vector3 pos = TryToGetPoint();
        movement.MoveTo(pos);

        isMoving = true;

        // 追逃到巡逻点路径为随意移动模式， 巡逻道具波次模式为Move状态
        int routeMode = _aiAgent._botAIConfig.fRouteMode;
        // Mode 0 uses ConfigData.speed with the RandomWalk state and mode 1 uses speed2 with the
        // Move state. Any other value makes no SetMoveSpeed call and leaves the AI state
        // unchanged.
        switch (routeMode)
        {
            case 0:
                {
                    speed = _aiAgent.AcOwner.ConfigData.speed;
                    movement.SetMoveSpeed(speed);
                    _aiAgent.StateMech.SetNextState(AI_STATE.RandomWalk, false);
                    break;
                }
            case 1:
                {
                    speed = _aiAgent.AcOwner.ConfigData.speed2;
                    movement.SetMoveSpeed(speed);
                    _aiAgent.StateMech.SetNextState(AI_STATE.Move, false);
                    break;
                }
            default:
                break;
        }
    }

    private Vector3 TryToGetPoint()
    {
        // A null slot yields Vector3.zero, which sends the agent toward the world origin.
        WayPoint waypoint = waypoints[waypointIndex];
        if (waypoint != null)
        {
            return waypoint.GetPosition();
        }
        return Vector3.zero;
    }
    public override TaskStatus OnUpdate()
    {
        // Interrupt check: either the base event condition together with a '1' at position 2 of
        // fHandleEvent, or the warning trigger, stops movement and ends the task with Success.
        if ((CheckEventCondition() && _aiAgent._botAIConfig.fHandleEvent[2] == '1') || _aiAgent.WarningTriger)
        {       //追逃类发现敌人时打断
            _aiAgent._botMoveAgent.StopMove();
            return TaskStatus.Success;
        }
        else
        {
            if (!isMoving)
            {
                return TaskStatus.Failure;
            }

            if (_aiAgent._botMoveAgent.IsNavAgentMoveEnd())
            {

                WayPointTrigger[] waypointTriggers = route.wayPoints[waypointIndex].GetComponents<WayPointTrigger>();

                if (waypointTriggers != null)
                {

                    for (int i = 0; i < waypointTriggers.Length; ++i)
                    {
                        waypointTriggers[i].OnTrigger(route.wayPoints[waypointIndex].GetComponent<WayPoint>(), _aiAgent.gameObject);
                    }
                }

                // Trace with three waypoints and loop on: arrivals visit 0, 1, 2, 1, 0, 1 and so
                // on, because the direction flips at both ends. With loop off, the run ends on the
                // first arrival at index 2.
                if (waypointIndex == waypoints.Length - 1)
                {
                    if (loop == false)
                    {
                        //到终点则销毁
                        if (_aiAgent.AcOwner.Type == SPawnType.Politicians || _aiAgent.AcOwner.Type == SPawnType.Commander || _aiAgent.AcOwner.Type == SPawnType.People || _aiAgent.AcOwner.Type == SPawnType.Assault)
                        {
                            // Politicians, Commander, People and Assault spawns report a
                            // successful retreat; all other types report the end of the patrol
                            // path through OnPathMoveEnd.
                            _aiAgent.OnRetreatSuccess();
                        }
                        else
                        // 巡逻怪
                        {
                            _aiAgent.OnPathMoveEnd();
                        }
                        return TaskStatus.Success;
                    }
                    else
                    {
                        flag = !flag;
                    }
                }
                else if (waypointIndex == 0)
                {
                    flag = !flag;
                }

                if (flag == true)
                {
                    waypointIndex++;
                }
                else
                {
                    waypointIndex--;
                }

                //PatrolMove 巡逻怪模式中，所知最大拐点数量与预制体内拐点数量可能不一致，避免超出范围
                if (_aiAgent._botMoveAgent.NavAgent.enabled && waypointIndex <= waypoints.Length - 1 && waypointIndex >= 0)
                {
                    Vector3 pos = TryToGetPoint();
                    _aiAgent._botMoveAgent.MoveTo(pos);
                }
            }
        }

        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
        // Resetting here makes the next run start again at waypoint 0, moving forward.
        waypointIndex = 0;
        flag = false;
        isMoving = false;
    }

    public override void OnPause(bool paused)
    {
        if (!isMoving)
            return;

        if (paused)
        {
            // If the agent is already disabled, there is nothing to pause.
            if (!_aiAgent._botMoveAgent.NavAgent.enabled)
                return;
            _aiAgent._botMoveAgent.NavAgent.enabled = false;
        }
        else
        {
            // Resuming re-enables the agent and sends it again toward the current waypoint.
            _aiAgent._botMoveAgent.NavAgent.enabled = true;
            Vector3 pos = TryToGetPoint();
            _aiAgent._botMoveAgent.MoveTo(pos);
        }
    }
}
