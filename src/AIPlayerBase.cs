/*
 * Agent base that turns fire, skill and bunker requests into calls on the weapon manager, state
 * machine, move agent and camera controller. Firing picks the master or second weapon from
 * WeaponChangeState, where 1 means the master weapon. Skill calls either trigger a skill that is
 * already readied or request one by a fixed id. Bunker moves set _moveInfo.curBunker before
 * resizing the camera field, and request the Move state last. Many virtual hooks are empty here
 * and act only where a subclass overrides them.
 */
using UnityEngine;

public class AIPlayerBase : Ixvovik.AIAgent
{
	public enum AnimationName
	{
		hero_Idle_loop,
		hero_MovUp_loop,
		hero_MovBend_loop,
		hero_DownIdle_loop,        
		hero_Roll,
		hero_Aid_loop,
		hero_RifleShot,

		hero_GrePre,
		hero_GreThrow,

		hero_ReloadDown_loop,		
		hero_GunChangeDown,
        hero_Win,
		hero_Dead
	};

    [HideInInspector]
    public bool god = false;

	public CameraProperty cameraProperty;
	public PVEMoveAgent.MoveInfo _moveInfo = null;
	public PlayerEffect _playerEffect = null;

	protected PVEMoveAgent _moveAgent = null;
	protected bool _isStanded = false;
	public bool IsBunkerMoving = false;
	protected GameObject _lastAimed = null;
    /// <summary>
    /// False while the move agent is sliding or turning during a bunker move. StartFire checks it
    /// before it interrupts a Move state.
    /// </summary>
    public bool CanSwithBunker()
    {
        if (_moveAgent.IsSliding)
            return false;
        if (_moveAgent.IsBunkerMoveTurning)
            return false;
        return true;
    }
	/// <summary>
	/// Stops whichever weapon is active. A WeaponChangeState of 1 means the master weapon and any
	/// other value means the second weapon, the same rule StartFire uses.
	/// </summary>
	public override void StopFire ()
	{
		if(_weaponManager.WeaponChangeState == 1)
		{
			_weaponManager.MasterWeapon.StopFire(false);
		}
		else
		{
			_weaponManager.SecondWeapon.StopFire(false);
		}
	}	

	public PVECameraController _cameraController;

	protected float _startStandTIme;

	/// <summary>
	/// The camera is resized, with the flag true, only for the local player and only when a camera
	/// controller is set. GoLeftBunker and GoRightBunker pass false instead.
	/// </summary>
	public void ApplyBunker(Bunker bunker)
	{
		_moveInfo.curBunker = bunker;

		
		if (_cameraController!=null && IsLocalPlayer)
		{			
	 		_cameraController.SetFieldSize(bunker, true);
		}
	}
	
    public void ThrowGrenade()
    {
        // When a skill is already readied (_onSkill), that skill is used instead of requesting
        // skill 1001.
        if (_onSkill)
        {
           
            _weaponManager.UseOnReadySkill();
        }
        else
        {
            _weaponManager.UseSkillById(1001);
        }
    }

    public void LanchRocket()
    {
        if (_onSkill)
        {
            _weaponManager.UseOnReadySkill();
        }
        else
        {
            _weaponManager.UseSkillById(1002);
        }
    }

    public void UseMedkit()
    {
        
        _weaponManager.UseSkillById(1003);
    }


    public void ShowUseLmit(float limitTime)
    {
        PVEUIManager.Instance.ShowUseLimit(limitTime);
    }

    public void ShowCoolDown(int skillId, float cd)
    {
        PVEUIManager.Instance.ShowCoolDown(skillId, cd);

    }

    public void OnSkillUsed(int skillId)
    {
        _acOwner.ConsumeSkill(skillId, 1);
    }

    public void HideUseLimit()
    {
        PVEUIManager.Instance.HideUseLimit();
        
    }

	
	public bool IsMoving()
	{
		return _stateMech.CurrentState == AI_STATE.Move;
	}

	public bool isMovinging()
	{
		return _stateMech.CurrentState == AI_STATE.Moveing;
	}

	public AI_STATE Whatstate()
	{
		return _stateMech.CurrentState;
	}

    public virtual void LockedByGrenade(GameObject projecile) {
	}

    public virtual void LockedByHighDamage()
    {
	}
    
	public virtual void LockedByHighDamageDelay()
    {
    }

    public virtual void LockedByMissile(GameObject missile)
    {
    }

    public virtual void LockedByMove(GameObject projecile)
    {
    }

    public virtual void DestroySelf()
    {
    }

    /// <summary>
    /// Returns the 2D determinant of (v1_x, v1_y) and (v2_x, v2_y). For example, Det(1,0,0,1) = 1*1
    /// - 0*0 = 1, and swapping the two vectors flips the sign.
    /// </summary>
    public float Det(float v1_x, float v1_y, float v2_x, float v2_y)
    {
        return (v1_x * v2_y - v1_y * v2_x);
    }

    /// <summary>
    /// Returns a code from 0 to 3 for the enemy's position relative to the camera view, with the
    /// aim point raised 1.8 above the enemy. If the normalized difference has a larger y than x,
    /// the result is 3 or 2 by the sign of y. Otherwise it is 1 or 0 by the sign of the x/z
    /// determinant.
    /// </summary>
    int GetEnmeyDirection(GameObject enemy)
    {
        Vector3 targetPos = enemy.transform.position;
        targetPos.y += 1.8f;

        Vector3 dh = PVECameraController.Instance.transform.forward.normalized;

        Vector3 dx = targetPos - PVECameraController.Instance.transform.position.normalized;

        Vector3 dhandx = (dh - dx).normalized;

        if (Mathf.Abs(dhandx.x) < Mathf.Abs(dhandx.y))
        {
            return dhandx.y >= 0f ? 3 : 2;
        }
        return Det(dx.x, dx.z, dh.x, dh.z) > 0f ? 1 : 0;

    }


    /// <summary>
    /// Order matters. curBunker is moved to its left neighbour before SetFieldSize, so the camera
    /// is sized for the destination. The Move state is requested only after _moveInfo is fully
    /// filled in.
    /// </summary>
    public virtual void GoLeftBunker()
    {
        _moveInfo.MoveDirection = PVEMoveAgent.MoveDirectionType.LEFT;

        _moveInfo.curBunker = _moveInfo.curBunker._leftBunker;

        _cameraController.SetFieldSize(_moveInfo.curBunker,false);

        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER;

        StateMech.SetNextState(AI_STATE.Move,true);
    }

    public virtual void GoRightBunker()
    {

        _moveInfo.MoveDirection = PVEMoveAgent.MoveDirectionType.RIGHT;

        _moveInfo.curBunker = _moveInfo.curBunker._rightBunker;

        _cameraController.SetFieldSize(_moveInfo.curBunker, false);

        _moveInfo.type = PVEMoveAgent.MoveType.BUNKER;
      

        StateMech.SetNextState(AI_STATE.Move,true);
    }

	/// <summary>
	/// Each call advances one step. A reloading master weapon blocks everything. Hiding, or a Move
	/// that CanSwithBunker allows, only switches to Std, so a later call in Std starts the active
	/// weapon. Any other case reaches the final log.
	/// </summary>
	public override void StartFire ()
	{
       
		if(_weaponManager.MasterWeapon.IsReloading)
		{			
			return;
		}
		
		if(_stateMech._state == AI_STATE.Hiding)
		{
			_stateMech.SetNextState (AI_STATE.Std, false);
		}
		else if( _stateMech._state == AI_STATE.Move && CanSwithBunker())
		{
			_moveAgent.StopMove(false);
			_stateMech.SetNextState (AI_STATE.Std, false);
		}
		else if(_stateMech._state == AI_STATE.Std && !_weaponManager.MasterWeapon.IsFiring)
		{		
			Debug.LogError("==========is Firing==========");
			if(_weaponManager.WeaponChangeState == 1)
			{
				_weaponManager.MasterWeapon.StartFire();
			}
			else
			{
				_weaponManager.SecondWeapon.StartFire();
			}
		}
		else
		{
			Debug.LogError("==========final return==========");
		}
	}

	public override void StartFireGrab () 
	{
        if (_weaponManager != null && _stateMech._state == AI_STATE.Std)
        {
            _weaponManager.ThirdWeapon.gameObject.SetActive(true);
            _weaponManager.ThirdWeapon.enabled = true;
            _weaponManager.ThirdWeapon.StartFire();
        }
	}

    public virtual void GotoBunker0(Bunker bunker)
    {
	}

	public virtual void FindPathToPos(Vector3 dest, Bunker appliedBunker)
    {
	}

	public virtual Pawn GetCurrentAimed()
	{
		return null;
	}

    ///换枪
    public virtual bool SwichWeapon()
    {
        // A dead owner or a switch already in progress makes this return false without starting
        // another switch.
        if (!_acOwner.IsAlived || _weaponManager.IsSwitchingWeapon()) return false;

        return _weaponManager.SwitchWeapon();
    }

    ///停止移动
	public virtual void StopMove()
	{
		_moveAgent.StopMove (false);
	}
	
	/// <summary>
	/// Yaw comes from bunker.PlayerYaw while pitch and roll are kept. StopMove(true) is used here,
	/// unlike the false passed elsewhere.
	/// </summary>
	public override void Teleport(Bunker bunker)
	{
		_moveInfo.curBunker = bunker;

		cachedTr.position = bunker.transform.position;
		cachedTr.eulerAngles = new Vector3(cachedTr.eulerAngles.x, bunker.PlayerYaw, cachedTr.eulerAngles.z);

		ApplyBunker(bunker);
		
		_moveAgent.StopMove(true);
	}
}
