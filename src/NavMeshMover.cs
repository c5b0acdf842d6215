/*
 * Sends the agent to one destination with a NavMeshAgent. Update keeps the camera's base yaw on
 * the agent's heading and ends the move once the remaining distance is within the stopping
 * distance. MoveEnd disables the agent before reporting to the move agent.
 */
using UnityEngine;
public class NavMeshMover : Mover
{
    private UnityEngine.AI.NavMeshAgent navMeshAgent;
    private Vector3 destination;
   
    public override void Init(PVEMoveAgent agent)
    {
        base.Init(agent);

        navMeshAgent = agent.GetComponent<UnityEngine.AI.NavMeshAgent>();
        navMeshAgent.enabled = false;

        destination = new Vector3();
    }

    protected void SetNaveMeshDestination(Vector3 Destination)
    {
        destination = Destination;
    }

    public override void Start(PVEMoveAgent.MoveInfo info)
    {
        navMeshAgent.speed = info.MoveSpeed;
        curMoveState = MoveState.MoveState_Moving;
        navMeshAgent.enabled = true;
        SetNaveMeshDestination(info.destPos);
        navMeshAgent.SetDestination(destination);
    }

    public override void Update()
    {


        // A disabled agent means no move is active, so Update does nothing after MoveEnd.
        if (!navMeshAgent.enabled)
            return;
        CameraRotate();
        if (navMeshAgent.pathPending)
            return;

        if (navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
        {
            MoveEnd();
        }
    }
    private void CameraRotate()
    {
        PVECameraController.Instance.SetBaseCameraRotation(_moveAgent.gameObject.transform.eulerAngles.y, 0);
    }

    public void MoveEnd()
    {
        Stop();
        _moveAgent.OnMoveEnd();
    }


    public override void Stop()
    {
        if (!navMeshAgent.enabled)
            return;
        curMoveState = MoveState.MoveState_UnMoving;
        navMeshAgent.Stop();
        navMeshAgent.enabled = false;
    }
}
