// A bot's agent for its behaviour tree: target, attack positions of its spawn point, shooting poses, hurt flags and the player-event timers its tasks read.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace Ixvovik
{
    public class AIBehaviorAgent : AIAgent
    {
        /// <summary>
        /// May be null: OnPlayerEvent then uses a default config, InitBot starts no periodic
        /// timers, and CanSeekAttackBunker throttles nothing.
        /// </summary>
        public BotAIConfig _botAIConfig;
        public GameObject _BlinkEffect;
        public GameObject _patrolPoints, _fleePoints, _routePoints;
        public GestureType _gestureType;
        public ESkillType _curSkillType;
        public Vector3 specialAP;
        /// <summary>
        /// Index, within the spawn point's first attack set, of the last position
        /// ChooseSuitableAttackPos handed out; -1 means none yet, so the next scan starts at 0.
        /// </summary>
        public int CurrentPositionIndex = -1;
        /// <summary>
        /// InitBot clears all of these; OnHit sets BeHit and at most one of the three part flags,
        /// so a hit with BodyType.None leaves all three false.
        /// </summary>
        public bool WarningTriger, TriggerResetAni, BeHit, IsHeadshot, IsChestshot, IsLimbashot;

        /// <summary>
        /// Source of the attack positions: only its first attackPositionSets entry is used.
        /// </summary>
        public SpawnPoint spawnPos { get; set; }
        /// <summary>
        /// The position reserved for the current move; it may equal _curAtkBunker, which is why the
        /// release paths compare the two.
        /// </summary>
        public WayPoint _curMovBunker { get; set; }
        public AIAttackPosition _curAtkBunker { get; set; }
        /// <summary>
        /// Indexed directly by (int)HAIEventFlag, so the flag value is the slot.
        /// </summary>
        public HEventTimer[] _evtTimers { get; private set; }
        // The bot's mover, sound and tree, on its own object (made when the prefab has none).
        public BotSndEffect BSndEffect { get { return _snd != null ? _snd : (_snd = Need<BotSndEffect>()); } }
        /// <summary>
        /// Cached after the first lookup; Need returns the existing component or adds one.
        /// </summary>
        public BotMovement _botMoveAgent { get { return _move != null ? _move : (_move = Need<BotMovement>()); } }
        public BehaviorTree CurBt { get { return _bt != null ? _bt : (_bt = Need<BehaviorTree>()); } }

        BotMovement _move;
        BotSndEffect _snd;
        /// <summary>
        /// StopBT reads these fields rather than the properties, so stopping a bot never adds a
        /// component.
        /// </summary>
        BehaviorTree _bt;
        EHiddenPoseType _shootingPose, _handPose;
        CheckWeaponHandType _handCheck;
        /// <summary>
        /// Starts at float.MinValue so the first CanSeekAttackBunker call passes whatever the
        /// interval is.
        /// </summary>
        float _lastSeekTime = float.MinValue;

        protected override void Awake()
        {
            base.Awake();
            // Sized so every flag up to PlayerTrigerWarning has a slot; each slot gets a fresh
            // timer, so later code indexes without null checks.
            _evtTimers = new HEventTimer[(int)HAIEventFlag.PlayerTrigerWarning + 1];
            for (int i = 0; i < _evtTimers.Length; i++) _evtTimers[i] = new HEventTimer();
        }

        T Need<T>() where T : Component { return GetComponent<T>() ?? gameObject.AddComponent<T>(); }

        /// <summary>Makes the bot ready to run (ArenaLevel.Spawn, after its config): owner, speed, skill type, a clean state and its periodic timers; the tree runs from OnBorn (or its own Start).</summary>
        public void InitBot()
        {
            // Binds the ActionController on this object when no owner is set yet; the rest of
            // setup needs its ConfigData.
            if (_acOwner == null) Init(GetComponent<ActionController>());
            if (_acOwner != null && _acOwner.ConfigData != null)
            {
                _botMoveAgent.defaultSpeed = _acOwner.ConfigData.speed;
                _botMoveAgent.SetMoveSpeed(_acOwner.ConfigData.speed);
                var skills = _acOwner.ConfigData.skills;
                // Only the first configured skill decides the type; a missing or empty list gives
                // ESkillType.None.
                _curSkillType = skills != null && skills.Count > 0 ? (ESkillType)skills[0].skillType : ESkillType.None;
                // The bot's weapons from its data (BotBase iMainWeaponResId), once, in its hand.
                if (_weaponManager != null && _weaponManager.MasterWeapon == null && _acOwner.ConfigData.botWeaponIds != null)
                {
                    // Weapons go to the right-hand hold point, or to the bot's own transform when
                    // there is none.
                    _weaponManager.Init(_acOwner, _acOwner.HoldPoints(WeaponHoldType.Right_Hand) ?? transform);
                    // Ids of 0 or below are skipped, so unused slots in botWeaponIds create
                    // nothing.
                    foreach (int id in _acOwner.ConfigData.botWeaponIds) if (id > 0) _weaponManager.CreateWeapon(id);
                    _weaponManager.EnableMaster();
                }
            }
            // Clears targets, positions, flags and pose, so a reused bot starts with none of its
            // previous state.
            _target = null;
            _dietarget = null;
            _curMovBunker = null;
            _curAtkBunker = null;
            CurrentPositionIndex = -1;
            WarningTriger = TriggerResetAni = BeHit = IsHeadshot = IsChestshot = IsLimbashot = false;
            _shootingPose = EHiddenPoseType.None;
            // Every timer is stopped first, so player-event timers armed before this call cannot
            // fire; only the three periodic ones restart.
            foreach (var t in _evtTimers) t.Stop();
            if (_botAIConfig != null)
            {
                _evtTimers[(int)HAIEventFlag.CycleUseSkill].Start(_botAIConfig.fFirstUseSkillInterval, _botAIConfig.fCycleUseSkillInterval);
                // Grenade and rocket timers get the same interval for both arguments, while the
                // skill timer has its own first value.
                _evtTimers[(int)HAIEventFlag.ActiveThrowGrenade].Start(_botAIConfig.fThrowGrenadeInterval, _botAIConfig.fThrowGrenadeInterval);
                _evtTimers[(int)HAIEventFlag.ActiveLaunchRocket].Start(_botAIConfig.fLaunchRocketInterval, _botAIConfig.fLaunchRocketInterval);
            }
        }

        protected override void OnBorn()
        {
            base.OnBorn();
            // CurBt adds a BehaviorTree if the prefab has none, so a born bot always gets a
            // running tree.
            CurBt.EnableBehavior();
        }

        public void StopBT()
        {
            if (_bt != null) _bt.DisableBehavior();
            if (_move != null) _move.StopMove();
            // StopFire is only reached when a master weapon exists.
            if (_weaponManager != null && _weaponManager.MasterWeapon != null) StopFire();
        }

        /// <summary>
        /// The battle ending only stops the bot; its position reservations stay set.
        /// </summary>
        public override void OnBattleFinish(bool isWin = true) { StopBT(); }

        public override void OnDie(bool isSuicide = false)
        {
            // The tree stops first, then both the move and attack reservations are released, so
            // other bots can take the positions before the state changes to Dead.
            StopBT();
            OnCancleWillOccupyBunker();
            Release(_curAtkBunker);
            _curAtkBunker = null;
            StateMech.SetNextState(AI_STATE.Dead);
        }

        public override void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
        {
            // The flags are set before the damage and the base hit run, so the tree sees the body
            // part of this hit on its next tick.
            BeHit = true;
            IsHeadshot = type == BodyType.Head;
            IsChestshot = type == BodyType.Chest;
            IsLimbashot = type == BodyType.Limb;
            if (_acOwner != null) _acOwner.TakeDamage(attack, damage, type, isCrit);
            base.OnHit(attack, damage, hitPoint, hitDir, type, hitPart, isCrit, strick, addStrike, needLockBlood);
        }

        public override void EnterHurtState(System.Action Callback = null)
        {
            StateMech.SetNextState(AI_STATE.Hit, true);
            // The callback runs 0.5 s later on this object's coroutine; if the object is
            // deactivated first, Unity stops the coroutine and the callback does not run.
            if (Callback != null) StartCoroutine(After(0.5f, Callback));
        }

        static IEnumerator After(float seconds, System.Action action)
        {
            yield return new WaitForSeconds(seconds);
            action();
        }

        // Player events arm the matching timer after the bot's reaction time, with the bot's probability (BotAIConfig).
        public override void OnPlayerEvent(AIPlayerBase player, PlayerEvent @event)
        {
            // Without a config, the default BotAIConfig values decide the reaction times and
            // probabilities.
            var c = _botAIConfig ?? new BotAIConfig();
            switch (@event)
            {
                case PlayerEvent.AimingStart: Arm(HAIEventFlag.AvoidAim, c.fAvoidAimingReactionTime, c.fAvoidAimingProbability); break;
                case PlayerEvent.AimingEnd: _evtTimers[(int)HAIEventFlag.AvoidAim].Stop(); break;
                case PlayerEvent.StartShootting:
                // Starting to shoot and a shooting sound arm the same AvoidShooting timer.
                case PlayerEvent.ShootingSound: Arm(HAIEventFlag.AvoidShooting, c.fAvoidShootReactionTime, c.fAvoidShootProbability); break;
                case PlayerEvent.ThrowGrenade: Arm(HAIEventFlag.AvoidGrenade, c.fAvoidGrenadeReactionTime, c.fAvoidGrenadeProbability); break;
                case PlayerEvent.LaunchRocket: Arm(HAIEventFlag.AvoidRocket, c.fAvoidRocketReactionTime, c.fAvoidRocketProbability); break;
                // With a delay of 0 and probability 1, Random.value (at most 1) always passes, so
                // these flags arm at once unless one is already pending.
                case PlayerEvent.Crouch: Arm(HAIEventFlag.PlayerCrouching, 0f, 1f); break;
                case PlayerEvent.Stand: _evtTimers[(int)HAIEventFlag.PlayerCrouching].Stop(); break;
                case PlayerEvent.OrderLansquenetAttack: Arm(HAIEventFlag.OrderLansquenetAttack, 0f, 1f); break;
                case PlayerEvent.EndLansquenetAttack: Arm(HAIEventFlag.EndLansquenetAttack, 0f, 1f); break;
                case PlayerEvent.InHealth1: Arm(HAIEventFlag.InHealth1, 0f, 1f); break;
                case PlayerEvent.InHealth2: Arm(HAIEventFlag.InHealth2, 0f, 1f); break;
                case PlayerEvent.InHealth3: Arm(HAIEventFlag.InHealth3, 0f, 1f); break;
                case PlayerEvent.LansquenetSwitchSkillWeapon: Arm(HAIEventFlag.OrderLansquenetSwitchSkillWeapon, 0f, 1f); break;
                case PlayerEvent.TrigerWarning: Arm(HAIEventFlag.PlayerTrigerWarning, 0f, 1f); break;
            }
        }

        void Arm(HAIEventFlag flag, float delay, float probability)
        {
            var t = _evtTimers[(int)flag];
            // A pending timer is left alone, so repeated events during the reaction time neither
            // restart nor extend the delay. Example: with probability 0.3, an event arms only when
            // Random.value comes out at 0.3 or below.
            if (!t.isWillTrigger() && Random.value <= probability) t.Start(delay);
        }

        public bool CheckEventIsTrigger(HAIEventFlag flag)
        {
            var t = _evtTimers[(int)flag];
            return t != null && t.IsTrigger;
        }

        /// <summary>Boss events may cancel a skill of this bot's own set (its weapon manager can stop it).</summary>
        public bool CheckSkillCanInterrupt(int skillID)
        {
            // True only when the weapon manager holds a skill with this exact id.
            return _weaponManager != null && _weaponManager._skills.Exists(s => s != null && s._id == skillID);
        }

        // Targets
        public void SetTarget(Pawn target)
        {
            _target = target;
            // Also aims the master weapon at the target's GameObject, or clears its target for
            // null; SetTargetOnlySetPawn skips this step.
            if (_weaponManager != null && _weaponManager.MasterWeapon != null)
                _weaponManager.MasterWeapon.SetTarget(target != null ? target.gameObject : null);
        }

        public void SetTargetOnlySetPawn(Pawn target) { _target = target; }

        public bool HasTarget() { return _target != null; }

        public Pawn GetNearnestPawnByType(SPawnType type)
        {
            return Nearest(p => p.Type == type);
        }

        /// <summary>A player-side bot (mercenary) seeks the nearest living enemy; an enemy seeks the local player.</summary>
        public Pawn SeekEnemy()
        {
            // A bot that is not player-side always gets the local player, whatever the distance.
            if (!IsPlayer) return ActorManager.Instance.LocalPlayer;
            return Nearest(p => p.AIAgent != null && p.AIAgent._groupId == GROUP_ID.Enemy);
        }

        Pawn Nearest(System.Predicate<Pawn> match)
        {
            Pawn best = null;
            float bestDist = float.MaxValue;
            Vector3 from = transform.position;
            foreach (var p in Pawn.AlivedPawns)
            {
                // Skips nulls, the dead, the bot's own pawn and any pawn the predicate rejects.
                if (p == null || !p.IsAlived || p == _acOwner || !match(p)) continue;
                // Squared distance keeps the same order as distance without a square root.
                float d = (p.transform.position - from).sqrMagnitude;
                if (d < bestDist) { bestDist = d; best = p; }
            }
            return best;
        }

        public bool IsTargetInVision(GameObject target, ref float angleH, ref float angleV)
        {
            if (target == null) return false;
            Vector3 to = target.transform.position - transform.position;
            // Rotates the offset into the bot's local frame, so +z is ahead and +x is right.
            // Example: local (1, 0, 1) gives angleH 45 and angleV 0, which is visible; local (0,
            // 0, -1) gives angleH 180, which is not.
            Vector3 local = Quaternion.Inverse(transform.rotation) * to;
            angleH = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
            angleV = Mathf.Atan2(local.y, new Vector2(local.x, local.z).magnitude) * Mathf.Rad2Deg;
            // The vision cone is ±90° horizontally and ±60° vertically; both angles are written
            // even when the result is false.
            return Mathf.Abs(angleH) <= 90f && Mathf.Abs(angleV) <= 60f;
        }

        // Shooting poses: a bot in a cover position must step out of it before it can hit its target.
        public bool NeedCheckAttackable() { return _curAtkBunker != null && _curAtkBunker.hidePoseType != EHiddenPoseType.None; }

        public bool CanTargetAttackable(GameObject target)
        {
            // An inactive target never counts. In a cover with a hide pose, the bot must first
            // have chosen a shooting pose with ChooseShootingPose.
            return target != null && target.activeInHierarchy && (!NeedCheckAttackable() || _shootingPose != EHiddenPoseType.None);
        }

        public void ChooseShootingPose(EHiddenPoseType pose, bool rightHand, bool stand = false)
        {
            _shootingPose = pose;
            UpdateWeaponHand(CheckWeaponHandType.StartShooting, pose);
        }

        public void StopShootingPose() { _shootingPose = EHiddenPoseType.None; }

        public EHiddenPoseType GetCurAttackPosPose() { return _curAtkBunker != null ? _curAtkBunker.hidePoseType : EHiddenPoseType.None; }

        public void UpdateWeaponHand(CheckWeaponHandType check, EHiddenPoseType pose) { _handCheck = check; _handPose = pose; }

        public virtual void OnStartAim() { }
        public virtual void OnEndAim() { }

        /// <summary>Starts the master weapon's reload; returns its time, 0 when no reload started.</summary>
        public float Reload()
        {
            HWeapon w = _weaponManager != null ? _weaponManager.MasterWeapon : null;
            // Gives 0 when there is no master weapon or when its Reload refuses, so callers can
            // treat 0 as no wait.
            return w != null && w.Reload() ? w._reloadTime : 0f;
        }

        // Attack positions: the first set of the spawn point, taken one after another and reserved while used.
        public GameObject[] GetAllAttackPoints()
        {
            var sets = spawnPos != null ? spawnPos.attackPositionSets : null;
            // Gives an empty array rather than null when there is no spawn point, no set or no
            // positions.
            return sets != null && sets.Length > 0 && sets[0].attackPositions != null ? sets[0].attackPositions : new GameObject[0];
        }

        List<AIAttackPosition> FreePositions()
        {
            var list = new List<AIAttackPosition>();
            foreach (var go in GetAllAttackPoints())
            {
                var p = go != null ? go.GetComponent<AIAttackPosition>() : null;
                // Free means not reserved, or already held by this bot as its attack position.
                if (p != null && (!p.WillBeUsed || p == _curAtkBunker)) list.Add(p);
            }
            return list;
        }

        AIAttackPosition NearestFree(Vector3 to, AIAttackPosition except)
        {
            AIAttackPosition best = null;
            float bestDist = float.MaxValue;
            foreach (var p in FreePositions())
            {
                float d = (p.GetPosition() - to).sqrMagnitude;
                // except is never returned, even when it is the nearest.
                if (p != except && d < bestDist) { bestDist = d; best = p; }
            }
            return best;
        }

        public Vector3 GetLastAttackPoint()
        {
            var all = GetAllAttackPoints();
            // Falls back to the bot's own position when the set is empty.
            return all.Length > 0 ? all[all.Length - 1].transform.position : transform.position;
        }

        public bool CanSeekAttackBunker()
        {
            float interval = _botAIConfig != null ? _botAIConfig.fSeekAttackBunkerInterval : 0f;
            // Gives true at most once per interval and records the time only on success. Example:
            // with interval 5 and last success at 10, a call at 13 gives false and one at 15 gives
            // true.
            if (Time.time - _lastSeekTime < interval) return false;
            _lastSeekTime = Time.time;
            return true;
        }

        public AIAttackPosition ChooseSuitableAttackPos(bool findNearestWhenLastLayer)
        {
            var all = GetAllAttackPoints();
            // Scans forward from the last index and returns the first unreserved position,
            // advancing the index. Example: index -1, slot 0 reserved, slot 1 free gives slot 1
            // and index 1. Nothing is reserved here; OnWillOccupyBunker does that.
            for (int i = CurrentPositionIndex + 1; i < all.Length; i++)
            {
                var p = all[i] != null ? all[i].GetComponent<AIAttackPosition>() : null;
                if (p != null && !p.WillBeUsed) { CurrentPositionIndex = i; return p; }
            }
            if (!findNearestWhenLastLayer) return null;
            // With no position left ahead, gives the free position nearest the target (or the
            // bot), other than the current one; the index does not change.
            return NearestFree(_target != null ? _target.transform.position : transform.position, _curAtkBunker);
        }

        public AIAttackPosition GetRetreatBunker()
        {
            AIAttackPosition best = null;
            // Starts at -1 so any position, even one at distance 0, can win; the farthest free one
            // from the target is the retreat.
            float bestDist = -1f;
            Vector3 from = _target != null ? _target.transform.position : transform.position;
            foreach (var p in FreePositions())
            {
                float d = (p.GetPosition() - from).sqrMagnitude;
                if (p != _curAtkBunker && d > bestDist) { bestDist = d; best = p; }
            }
            return best;
        }

        public AIAttackPosition GetAvoidGrenadeBunker() { return NearestFree(transform.position, _curAtkBunker); }

        /// <summary>
        /// Vector3.zero means no special position is set.
        /// </summary>
        public AIAttackPosition ChooseSpecialPos() { return specialAP == Vector3.zero ? null : NearestFree(specialAP, null); }

        public bool OnWillOccupyBunker(AIAttackPosition pos)
        {
            // Refuses a position that is reserved unless this bot already holds it for its move or
            // its attack.
            if (pos == null || (pos.WillBeUsed && pos != _curMovBunker && pos != _curAtkBunker)) return false;
            // Frees the previous move reservation unless it is the attack position still held. A
            // plain WayPoint casts to null, and Release ignores null.
            if (_curMovBunker != pos && _curMovBunker != _curAtkBunker) Release(_curMovBunker as AIAttackPosition);
            pos.WillBeUsed = true;
            _curMovBunker = pos;
            return true;
        }

        public void OnCancleWillOccupyBunker()
        {
            // The attack position stays reserved; only a separate move target is freed.
            if (_curMovBunker != _curAtkBunker) Release(_curMovBunker as AIAttackPosition);
            _curMovBunker = null;
        }

        static void Release(AIAttackPosition p) { if (p != null) p.WillBeUsed = false; }

        /// <summary>Leaving the current cover for point: frees the cover unless it is the point itself.</summary>
        public bool OnMoveStart(WayPoint point)
        {
            if (point == null || _acOwner == null || !_acOwner.IsAlived) return false;
            // Moving anywhere other than the current cover frees it for other bots; staying on it
            // keeps it.
            if (_curAtkBunker != null && _curAtkBunker != point) { Release(_curAtkBunker); _curAtkBunker = null; }
            _shootingPose = EHiddenPoseType.None;
            return true;
        }

        public bool OnMoveEnd(WayPoint point)
        {
            _botMoveAgent.StopMove();
            var pos = point as AIAttackPosition;
            // Only an attack position becomes the held cover; a plain waypoint gives false and
            // leaves _curAtkBunker as it was.
            if (pos != null) _curAtkBunker = pos;
            return pos != null;
        }

        public void OnCancelMove()
        {
            _botMoveAgent.StopMove();
            OnCancleWillOccupyBunker();
        }

        public void OnPathMoveEnd()
        {
            _botMoveAgent.StopMove();
            // A finished path returns the state machine to Idle.
            StateMech.SetNextState(AI_STATE.Idle);
        }

        /// <summary>The bot got away: it stops, leaves the battle and counts as gone for its wave.</summary>
        public void OnRetreatSuccess()
        {
            StopBT();
            OnCancleWillOccupyBunker();
            Release(_curAtkBunker);
            if (_acOwner == null) return;
            // Removing the pawn from AlivedPawns keeps target searches from picking it; TaskLevel
            // counts it as dead for its wave before the object is deactivated.
            Pawn.AlivedPawns.Remove(_acOwner);
            if (TaskLevel.Instance != null) TaskLevel.Instance.OnAIDead(_acOwner.gameObject);
            _acOwner.gameObject.SetActive(false);
        }

        // Route objects the tree would hold as shared variables (scene objects wired on the bot's prefab).
        public SharedGameObject GetPatrolPoints() { return new SharedGameObject { Value = _patrolPoints }; }
        public GameObject GetFleePoints() { return _fleePoints; }
        public GameObject GetRoutePoints() { return _routePoints; }
    }
}
