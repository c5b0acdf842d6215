/*
 * Walks the agent through an ordered waypoint list with a NavMeshAgent. Start enables the agent
 * and targets the first point. In Moving state each Update waits for the path, and an intermediate
 * point counts as reached within 1 unit, which fires its WayPointTrigger components and targets
 * the next point. The last point must be within 0.01 before the agent is disabled and the move
 * agent is told the move ended.
 */
using UnityEngine;
using System.Collections.Generic;

public class BunkerPathMover : Mover
{
	GameObject _destWayPoint;
	int _wayPointIndex;
	
	/// <summary>
	/// Progress is kept in this field rather than the base curMoveState, so CurMoveState and
	/// IsMoving from Mover stay UnMoving for this mover.
	/// </summary>
	MoveState _currentMoveState;
    private UnityEngine.AI.NavMeshAgent _navMesh;
	
    public Route movePath;
    List<WayPoint> wayPoints;

    private float moveSpeed = 3f;
    private float moveRotateSpeed = 360f;


    public override void Init(PVEMoveAgent agent)
    {
        base.Init(agent);
        _navMesh = _moveAgent.GetComponent<UnityEngine.AI.NavMeshAgent>();
        _navMesh.enabled = false;
    }

    public override void Start(PVEMoveAgent.MoveInfo info)
    {
        // Without waypoints nothing is enabled and the state is left unchanged.
        if (info.wayPoints == null || info.wayPoints.Count == 0)
        {
            Debug.Log("there is no way points to move");
            return;
        }
		
        _navMesh.speed = info.MoveSpeed;
        _navMesh.enabled = true;
        base.Start(info);
		wayPoints = info.wayPoints;

		OnPreMove();
    }

    public override void Stop()
    {
        if (null != _navMesh)
        {
            _navMesh.enabled = false;
        }
    }

    void OnPreMove()
	{
        _currentMoveState = MoveState.MoveState_Moving;
		_moveAgent.Owner.StateMech.SetNextState(AI_STATE.Move, false);

		_wayPointIndex = 0;
		_destWayPoint = wayPoints[_wayPointIndex].gameObject;
        _navMesh.SetDestination(_destWayPoint.transform.position);
	}

	void OnMoveEnd()
	{

        _currentMoveState = MoveState.MoveState_UnMoving;
        // This is the same list object that came in through info, so clearing it empties the
        // caller's list too.
        wayPoints.Clear();
        wayPoints = null;

        _navMesh.enabled = false;
        _moveAgent.OnMoveEnd();
	}

	void OnReachPathNode()
	{
		WayPointTrigger[] __WPTrigger = wayPoints[_wayPointIndex].GetComponents<WayPointTrigger>();
		
		if (__WPTrigger != null)
		{
			for (int i=0; i<__WPTrigger.Length; i++)
				__WPTrigger[i].OnTrigger(wayPoints[_wayPointIndex], _moveAgent.gameObject);
		}
		
		_wayPointIndex ++;
		
		_destWayPoint = wayPoints[_wayPointIndex].gameObject;
		
        // The tighter stopping distance applies from the second leg on; the first leg uses the
        // agent's own setting.
        _navMesh.SetDestination(_destWayPoint.transform.position); _navMesh.stoppingDistance = 0.01f;
	}

	void UpdatePreMoving()
	{
       
    }

	void UpdateMoving()
	{
        if (!_navMesh.isActiveAndEnabled || _navMesh.pathPending) return;
        CameraRotate();
        if (_wayPointIndex == wayPoints.Count - 1)
		{
            if (_navMesh.remainingDistance > 0.01f) return;

			OnMoveEnd();
		}
		else
		{
            if (_navMesh.remainingDistance > 1f) return;

			OnReachPathNode();
		}
	}
    private void CameraRotate()
    {
        PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.gameObject.transform.eulerAngles.y, 0);
    }

    void UpdatePostMoving()
	{
		 
	}

	public override void Update()
	{
		switch (_currentMoveState)
		{
			case MoveState.MoveState_PreMoving:
				UpdatePreMoving();
				break;
			case MoveState.MoveState_Moving:
				UpdateMoving();
				break;
			case MoveState.MoveState_PostMoving:
				UpdatePostMoving();
				break;
			default: break;
		}
	}
}
