/*
 * Base for movement strategies. A PVEMoveAgent is bound through Init, then Start begins a move,
 * Update advances it each frame and Stop cancels it; the base versions of these do nothing.
 * curMoveState starts at UnMoving, and IsMoving reports any other state.
 */
using UnityEngine;

public class Mover
{
    public enum MoveState
    {
        MoveState_PreMoving,
        MoveState_Moving,
        MoveState_PostMoving,
        MoveState_Crouch, 
        MoveState_UnMoving,
    }

    protected PVEMoveAgent _moveAgent;

    [HideInInspector]
    protected MoveState curMoveState = MoveState.MoveState_UnMoving;

    public Mover()
    {
    }

    public MoveState CurMoveState
    {
        get
        {
            return curMoveState;
        }
    }

    public virtual void Init(PVEMoveAgent agent)
    {
        _moveAgent = agent;
    }

    public virtual bool IsMoving()
    {
        return (curMoveState != MoveState.MoveState_UnMoving);
    }

	public virtual MoveState GetMoveState(){
		return curMoveState;
	}
	
	public virtual void Start(PVEMoveAgent.MoveInfo info)
	{
	}
	
    public virtual void Update()
    {

    }

    public virtual void Stop()
    {
    }


}
