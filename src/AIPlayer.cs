// The local player's agent: stands, hides and moves between bunkers, takes hits (hp bar), dies, and tells the bots what the player does.
using UnityEngine;
using Ixvovik;

/// <summary>
/// Awake caches the move agent, a fresh move record, the effect component and the battle camera,
/// and these are shared by every later step. State changes go through _stateMech.SetNextState, and
/// OnTaskEnter reacts to each entered state with its animation, camera field of view and bot
/// notice. A move runs as FindPathToPos filling _moveInfo, then the Move state starting the move
/// agent, then OnMoveEnd applying the bunker and returning to Hiding. Standing, crouching, starting
/// fire and opening the scope are broadcast to every live bot and the level through
/// SendPlayerEventToAI.
/// </summary>
public class AIPlayer : AIPlayerBase
{
    public Transform TargetForward;

    protected override void Awake()
    {
        base.Awake();
        // Marks this agent's pawn as the local player's group, as opposed to the bots' groups.
        _groupId = GROUP_ID.LocalPlayer;
        _moveAgent = GetComponent<PVEMoveAgent>();
        _moveInfo = new PVEMoveAgent.MoveInfo();
        _playerEffect = GetComponent<PlayerEffect>();
        // The camera is read once here, so if PVECameraController.Instance is null at this point,
        // the camera steps in OnTaskEnter and StartRote are skipped for this agent's whole life.
        _cameraController = PVECameraController.Instance;
    }

    /// <summary>Spawned (GameRoutine.StartGame): the weapons and skill items of the player's data, once, in his hand and on the battle screen.</summary>
    protected override void OnBorn()
    {
        base.OnBorn();
        ActorData data = _acOwner.ConfigData;
        // Returns early when a master weapon already exists, which keeps a second OnBorn from
        // creating the weapons twice; it also returns when there is no config or weapon list.
        if (_weaponManager.MasterWeapon != null || data == null || data.playerWeapons == null) return;
        // Weapons are held at the right-hand hold point, or on the agent's own transform when the
        // actor has none.
        _weaponManager.Init(_acOwner, _acOwner.HoldPoints(WeaponHoldType.Right_Hand) ?? transform);
        foreach (WeaponData w in data.playerWeapons) if (w != null) _weaponManager.CreateWeaponByDetail(w);
        _weaponManager.SetPlayerAndLansWeaponParam(data.reloadSpeedFactor);
        _weaponManager.EnableMaster();
        if (data.skills != null)
            _weaponManager.InitPlayerSkill(data.skills.ConvertAll(s => DAO<SkillBase>.GetById(s.skillId)), data.propStrength, data.propCdFactor);
        // With no battle UI the weapons and skills still exist, but nothing is drawn for them.
        if (PVEUIManager.Instance == null) return;
        PVEUIManager.Instance.InitWeapons(_weaponManager.MasterWeapon);
        PVEUIManager.Instance.crosshairMng.ChangeWeaponCrosshair(_weaponManager.MasterWeapon);
        PVEUIManager.Instance.InitItems(data.skills);
    }

    /// <summary>The reload button (or an empty magazine, ActionController.OnAmmoOver): the weapon in hand reloads.</summary>
    public override void ReloadAmmo()
    {
        // Does nothing when there is no weapon manager or no current weapon.
        HWeapon w = _weaponManager != null ? _weaponManager.CurrentWeapon() : null;
        if (w != null) w.Reload();
    }

    public override void OnReloadOver(HWeapon weapon)
    {
        // The flag is true in any state other than Std (hiding, moving or dead).
        if (PVEUIManager.Instance != null) PVEUIManager.Instance.OnCurrentWeaponReloadOver(weapon, _stateMech.CurrentState != AI_STATE.Std);
    }

    /// <summary>
    /// Null until Awake has created the move record, and null while no bunker has been applied.
    /// </summary>
    public override Bunker CurrentBunker { get { return _moveInfo != null ? _moveInfo.curBunker : null; } }

    public bool IsInSwitchBunker()
    {
        // Counts as switching while the agent or its move agent is moving, or while CanSwithBunker
        // refuses.
        return IsMoving() || _moveAgent.IsMoving || !CanSwithBunker();
    }

    protected override void OnTaskEnter(AI_STATE state)
    {
        switch (state)
        {
            case AI_STATE.Std:
                // Stand time is stamped here, when the Std state is entered.
                _startStandTIme = Time.time;
                if (AniAgent != null) AniAgent.CrossFade("Base.Stand.Default", 0.1f);
                if (_cameraController != null) _cameraController.ChangeFOV(_cameraController.StandFOV, true, 1);
                SendPlayerEventToAI(PlayerEvent.Stand);
                break;
            case AI_STATE.Hiding:
                // Stops the master weapon firing before crouching, so it doesn't keep firing from
                // cover.
                if (_weaponManager != null && _weaponManager.MasterWeapon != null && _weaponManager.MasterWeapon.IsFiring) StopFire();
                if (AniAgent != null) AniAgent.CrossFade("Base.Crouch.Default", 0.1f);
                if (_cameraController != null) _cameraController.ChangeFOV(_cameraController.DefaultFOV, true, 1);
                SendPlayerEventToAI(PlayerEvent.Crouch);
                break;
            case AI_STATE.Move:
                // Starts the path only if the move agent is idle, so re-entering Move doesn't
                // restart a walk already under way.
                if (!_moveAgent.IsMoving) _moveAgent.StartMove(_moveInfo);
                break;
            case AI_STATE.Dead:
                if (AniAgent != null) AniAgent.CrossFade("Base.Dead", 0.1f);
                break;
        }
    }

    public override void OnFireAmmo(int cur, int total)
    {
        if (PVEUIManager.Instance != null) PVEUIManager.Instance.OnFireAmmo(cur, total);
    }

    public override void OnStartFire() { SendPlayerEventToAI(PlayerEvent.StartShootting); }

    /// <summary>A hit lowers hp by the damage (times the body part's scale), shows it on the hp bar, then the base turns zero hp into death.</summary>
    public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
    {
        // In god mode or when already dead, no damage is taken and base.OnHit is not called.
        if (god || !_acOwner.IsAlived) return;
        float lost = _acOwner.TakeDamage(attack, damage, type, isCrit);
        // The hp bar gets the current hp, the configured maximum and the loss as a negative int.
        // The cast truncates, so a loss of 25.7 shows as -25.
        if (lost > 0 && PVEUIManager.Instance != null)
            PVEUIManager.Instance.OnPlayerHpChange(_acOwner._hitPoint.Value, _acOwner.ConfigData.hp, -(int)lost);
        base.OnHit(attack, damage, hitPoint, hitDir, type, hitPart, isCrit, strick, addStrike, needLockBlood);
    }

    public override void OnDie(bool isSuicide = false)
    {
        // Guard against dying twice.
        if (_stateMech.CurrentState == AI_STATE.Dead) return;
        if (_weaponManager != null && _weaponManager.MasterWeapon != null) _weaponManager.MasterWeapon.StopFire(false);
        _moveAgent.StopMove(true);
        _stateMech.SetNextState(AI_STATE.Dead, false);
    }

    public override bool OnMoveEnd()
    {
        // The bunker chosen in FindPathToPos is applied on arrival, then the agent hides in it.
        if (_moveInfo.curBunker != null) ApplyBunker(_moveInfo.curBunker);
        _stateMech.SetNextState(AI_STATE.Hiding, true);
        return true;
    }

    /// <summary>The level tells the player to advance: on to the right-hand bunker, if any.</summary>
    public void OnNotifyMove()
    {
        // Only advances from a bunker that has a right-hand neighbour.
        if (_moveInfo.curBunker != null && _moveInfo.curBunker._rightBunker != null) GoRightBunker();
    }

    public override void GotoBunker0(Bunker bunker)
    {
        // Arrives at the first bunker directly, skipping the Move state.
        Teleport(bunker);
        _stateMech.SetNextState(AI_STATE.Hiding, true);
    }

    public override void FindPathToPos(Vector3 dest, Bunker appliedBunker)
    {
        _moveInfo.destPos = dest;
        _moveInfo.curBunker = appliedBunker;
        // The Move state's entry in OnTaskEnter passes this record to the move agent.
        _moveInfo.type = PVEMoveAgent.MoveType.NAVMESH;
        _stateMech.SetNextState(AI_STATE.Move, true);
    }

    /// <summary>Scope opened: the player aims from where it stands.</summary>
    public void StartRote()
    {
        // Stamps the camera with the time aiming began.
        if (_cameraController != null) _cameraController.playerAimingTime = Time.time;
        SendPlayerEventToAI(PlayerEvent.AimingStart);
    }

    public void StopShowRate() { }

    /// <summary>Every live pawn's agent and the level hear the player's action.</summary>
    protected void SendPlayerEventToAI(PlayerEvent evt)
    {
        // Iterates over a copy, so a handler that changes AlivedPawns doesn't disturb the loop.
        Pawn[] pawns = Pawn.AlivedPawns.ToArray();
        for (int i = 0; i < pawns.Length; i++)
        {
            // Skips null pawns, pawns without an agent, and this agent itself.
            if (pawns[i] != null && pawns[i].AIAgent != null && pawns[i].AIAgent != this) pawns[i].AIAgent.OnPlayerEvent(this, evt);
        }
        // The level hears the event after all the pawns.
        if (TaskLevel.Instance != null) TaskLevel.Instance.OnPlayerEvent(this, evt);
    }
}
