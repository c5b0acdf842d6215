/*
 * Moves the agent left or right along a row of waypoints with a NavMeshAgent and finishes at the
 * end index that the direction picks. A fresh move starts from the opposite end. If the owning
 * AIPlayerBase is already on a route, the current leg is kept and reversed only when the direction
 * flips. IsBunkerMoving marks the route from Start until OnMoveEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class BunkerRouteMover : Mover
{


    GameObject _destWayPoint;
	
	MoveState _currentMoveState;
    private UnityEngine.AI.NavMeshAgent _navMesh;
    /// <summary>
    /// nowIndex is the point last reached and nextIndex the current destination; both are kept
    /// between moves so that a restart can continue the leg.
    /// </summary>
    private int nowIndex;
    private int nextIndex; 
    private int targetIndex;
    private bool isRightMove;
    /// <summary>
    /// True when Start found the player already on a route; the saved indices are then reused
    /// instead of starting at an end.
    /// </summary>
    private bool isMovingPre;

	List<WayPoint> wayPoints;
    private PVEMoveAgent.MoveDirectionType directionType;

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
        if (info.wayPoints == null || info.wayPoints.Count == 0)
        {
            Debug.Log("there is no way points to move");
            return;
        }
        // IsBunkerMoving is read before it is set, so a Start during an ongoing route counts as a
        // continuation; other owners always start fresh.
        if(_moveAgent.Owner is AIPlayerBase)
        {
            AIPlayerBase player = _moveAgent.Owner as AIPlayerBase;
            isMovingPre = player.IsBunkerMoving;
            player.IsBunkerMoving = true;
        }
        else
        {
            isMovingPre = false;
        }
        directionType = info.MoveDirection;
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
            if (_navMesh.isActiveAndEnabled)
            {
                _navMesh.ResetPath();
                _navMesh.Stop();
            }
            _navMesh.enabled = false;
        }
    }

    void OnPreMove()
	{
        _currentMoveState = MoveState.MoveState_Moving;
		_moveAgent.Owner.StateMech.SetNextState(AI_STATE.Move, false);
        if (directionType == PVEMoveAgent.MoveDirectionType.LEFT)
        {
            targetIndex = 0;
        }
        else
        {
            targetIndex = wayPoints.Count -1;
        }
        if (!isMovingPre)
        {
            if (directionType == PVEMoveAgent.MoveDirectionType.LEFT)
            {
                nowIndex = wayPoints.Count - 1;

                // Clamping keeps nextIndex valid for a one-point list, where it equals targetIndex
                // and the move ends on arrival.
                nextIndex = Mathf.Max(nowIndex - 1, 0);
            }
            else
            {
                nowIndex = 0;

                nextIndex = Mathf.Min(nowIndex + 1, wayPoints.Count - 1);
            }
        }
        else
        {
            // isTempLeft is true for RIGHT, and a mismatch with the previous direction reverses
            // the leg. Example: moving right from 2 to 3, a LEFT start swaps to now 3, next 2.
            var isTempLeft = directionType == PVEMoveAgent.MoveDirectionType.RIGHT;
            if (isRightMove != isTempLeft)
            {
               int tempIndex = nowIndex;
                nowIndex = nextIndex;
                nextIndex = tempIndex;
            }

        }
        isRightMove = (directionType == PVEMoveAgent.MoveDirectionType.RIGHT); 
        _destWayPoint = wayPoints[nextIndex].gameObject;  
        _navMesh.SetDestination(_destWayPoint.transform.position);
        _navMesh.angularSpeed = 3600;
    }

    void OnMoveEnd()
	{

        _currentMoveState = MoveState.MoveState_UnMoving;
        // The list is the one passed in through info, so the caller's list is emptied too.
        wayPoints.Clear();
        wayPoints = null;

        _navMesh.enabled = false;
        _moveAgent.OnMoveEnd();
        isMovingPre = false;
        if (_moveAgent.Owner is AIPlayerBase)
        {
            AIPlayerBase player = _moveAgent.Owner as AIPlayerBase;
            player.IsBunkerMoving = false;
        }
    }

    void OnReachPathNode()
	{

        nowIndex = nextIndex;
		if( isRightMove)
        {
            nextIndex ++;
        }
        else
        {
            nextIndex --;
        }

        // Indices below zero or above Count fall back to targetIndex.
        if (nextIndex < 0 || nextIndex > wayPoints.Count)
            nextIndex = targetIndex;
        

        _destWayPoint = wayPoints[nextIndex].gameObject;
		
        _navMesh.SetDestination(_destWayPoint.transform.position); _navMesh.stoppingDistance = 0.01f;
	}

	void UpdatePreMoving()
	{
       
    }

	void UpdateMoving()
	{
        if (!_navMesh.isActiveAndEnabled || _navMesh.pathPending) return;




		// Only the final leg needs 0.01 precision; intermediate points count as reached within 1
		// unit.
		if (nextIndex == targetIndex)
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
