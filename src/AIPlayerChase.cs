/*
 * Adds an escape chase mode to AIPlayer. While chaseStatus is Normal, task entry and ammo updates
 * defer to the base class. ProceedToChaseBattal stops movement, switches to Escape and requests
 * Aim. After that, both overrides play "Base.Chase.Default" and entering a task also sets the
 * chase camera FOV.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPlayerChase : AIPlayer 
{
	public enum ChaseStatus
	{
		Normal,
		Escape,
	};


	private ChaseStatus chaseStatus = ChaseStatus.Normal;

	public float Escape_FOV = 40;
	

	protected override void OnTaskEnter (AI_STATE state)
	{
		if(chaseStatus == ChaseStatus.Normal)
		{
			base.OnTaskEnter (state);
		}
		else
		{
			// Reached only when the status is not Normal, so Escape_FOV is the value used. The
			// crosshair is hidden unless the current weapon reports IsSnipeGun.
			_cameraController.ChangeFOV(chaseStatus==ChaseStatus.Escape? Escape_FOV: _cameraController.StandFOV, true, 1);
			
			AniAgent.CrossFade("Base.Chase.Default", 0.1f);
			
			if(!_weaponManager.CurrentWeapon().IsSnipeGun())
			{
				PVEUIManager.Instance.crosshairMng.SetDefaultCrossfireEnable (false);
			}

			SendPlayerEventToAI(PlayerEvent.Stand);
		
			_startStandTIme = Time.time;
		}
	}
	
	public override void OnFireAmmo (int cur, int total)
	{
		if(chaseStatus == ChaseStatus.Normal)
		{
			base.OnFireAmmo (cur, total);
		}
		else
		{
			PVEUIManager.Instance.OnFireAmmo(cur, total);

			AniAgent.CrossFade("Base.Chase.Default", 0.1f);
		}
	}

    /// <summary>
    /// Moves through every waypoint of the current bunker's Route, in array order, as a BUNKER_PATH
    /// move.
    /// </summary>
    public void  RunAwayToTank()
    {
        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER_PATH;

        List<WayPoint> list = new List<WayPoint>();

        GameObject[] waypoints = _moveInfo.curBunker.Route.GetComponent<Route>().wayPoints;
        for (int i = 0; i < waypoints.Length; ++i)
        {
            list.Add(waypoints[i].GetComponent<WayPoint>());
        }

        _moveInfo.wayPoints = list;

        _moveAgent.StartMove(_moveInfo);
        
    }

    public void ProceedToChaseBattal()
    {
        StopMove();
        chaseStatus = ChaseStatus.Escape;
        StateMech.SetNextState(AI_STATE.Aim, false);
 
        PVEUIManager.Instance.ShowBattleControl();//aim ui
    }

    public bool IsChasing()
    {
        return  chaseStatus == ChaseStatus.Escape;
    }


}
