/*
 * Base behaviour for an AI-driven character, built on a small nested state machine whose
 * transitions call back into the owning agent. Awake finds the weapon and buff managers among
 * child objects and creates the state machine, and Init then attaches the owning ActionController.
 * Skill, fire and hit calls go through those two collaborators. Most hooks are empty virtuals that
 * subclasses override to react to animation, weapon, movement and battle events.
 */
using System;
using UnityEngine;

namespace Ixvovik
{
    public class AIAgent : HObject, HLAgent
    {
        /// <summary>
        /// Holds the current, previous and pending AI_STATE for one agent and notifies that agent
        /// on every transition made through SetNextState.
        /// </summary>
        public class STATE
        {
            public AI_STATE _state;

            public AI_STATE _hostageBornStage;

            /// <summary>
            /// Holds the incoming state only while OnTaskQuit runs, so an override can read
            /// StateNext to see where the agent is heading; at every other time it is
            /// AI_STATE.None.
            /// </summary>
            private AI_STATE _stateNext;

            private AI_STATE _statePre;

            protected AIAgent _aiOwner;

            /// <summary>
            /// While true, SetNextState ignores every request, so the agent stays in its current
            /// state until this is cleared.
            /// </summary>
            public bool LockState
            {
                get;
                set;
            }

            public AI_STATE HostageBornStage
            {
                get
                {
                    return this._hostageBornStage;
                }
                set
                {
                    this._hostageBornStage = value;
                }
            }

            public AI_STATE CurrentState
            {
                get
                {
                    return this._state;
                }
            }

            public AI_STATE StateNext
            {
                get
                {
                    return this._stateNext;
                }
            }

            public AI_STATE StatePre
            {
                get
                {
                    return this._statePre;
                }
            }

            public STATE(AIAgent owner)
            {
                this._aiOwner = owner;
            }

            /// <summary>
            /// Switches state in a fixed order: OnTaskQuit with the old state, then StatePre takes
            /// the old state, then _state takes the new one, then OnTaskEnter with the new state.
            /// Asking for the state the agent is already in does nothing unless replace is true;
            /// with replace the quit and enter hooks run again for that same state, and StatePre
            /// becomes equal to the current state.
            /// </summary>
            public void SetNextState(AI_STATE state, bool replace = false)
            {
                if (this.LockState)
                {
                    return;
                }
                if (!replace && this._state == state)
                {
                    return;
                }
                this._stateNext = state;
                this._aiOwner.OnTaskQuit(this._state);
                this._statePre = this._state;
                this._state = this._stateNext;
                this._stateNext = AI_STATE.None;
                this._aiOwner.OnTaskEnter(this._state);
            }
        }

        public CharSndEffect _sndEffect;

        public bool _hasDeadAni;

        public bool _hasHurtAni = true;

        public bool _hasHeadshotAni;

        public float StandUpTime = 0.3f;

        public float HideTime = 3f;

        [Tooltip("流血特效")]
        public GameObject BleedEffect;

        /// <summary>
        /// Stored and exposed through FoundBullet only; IsFoundBullet computes its answer without
        /// reading or writing this flag.
        /// </summary>
        private bool _foundBullet;

        public bool _onSkill;

        protected bool _isActive;

        protected AIAgent.STATE _stateMech;

        protected ActionController _acOwner;

        public Pawn _target;

        public GROUP_ID _groupId;

        public Pawn _dietarget;

        /// <summary>
        /// The base agent has no bunker and returns null; subclasses that use cover override it.
        /// </summary>
        public virtual Bunker CurrentBunker
        {
            get
            {
                return null;
            }
        }

        public PVEWeaponManager _weaponManager
        {
            get;
            set;
        }

        public BuffManager buffManager
        {
            get;
            set;
        }

        public AniAgent AniAgent
        {
            get;
            set;
        }

        public int Side
        {
            get;
            set;
        }

        public bool FoundBullet
        {
            get
            {
                return this._foundBullet;
            }
            set
            {
                this._foundBullet = value;
            }
        }

        public bool IsFiring
        {
            get;
            set;
        }

        public ActionController AcOwner
        {
            get
            {
                return this._acOwner;
            }
        }

        /// <summary>
        /// Counts every group except Enemy, so Lansquenet, Executioner and the offline groups all
        /// report true here alongside the player groups.
        /// </summary>
        public bool IsPlayer
        {
            get
            {
                return this._groupId != GROUP_ID.Enemy;
            }
        }

        public bool IsLocalPlayer
        {
            get
            {
                return this._groupId == GROUP_ID.LocalPlayer;
            }
        }

        public bool IsLansquenet
        {
            get
            {
                return this._groupId == GROUP_ID.Lansquenet;
            }
        }

        public bool IsClientPlayer
        {
            get
            {
                return this._groupId == GROUP_ID.Player;
            }
        }

        public bool IsTeamOfflinePlayer
        {
            get
            {
                return this._groupId == GROUP_ID.OfflineTeamPlayer;
            }
        }

        public bool IsOfflinePlayer
        {
            get
            {
                return this._groupId == GROUP_ID.OfflinePlayer;
            }
        }

        public bool IsExecutioner
        {
            get
            {
                return this._groupId == GROUP_ID.Executioner;
            }
        }

        public AIAgent.STATE StateMech
        {
            get
            {
                return this._stateMech;
            }
        }

        public Pawn Target
        {
            get
            {
                return this._target;
            }
        }

        public Pawn DieTarget
        {
            get
            {
                return this._dietarget;
            }
        }

        /// <summary>
        /// Reads through _acOwner, so it needs Init to have been given an ActionController first.
        /// </summary>
        public Transform cachedTr
        {
            get
            {
                return this._acOwner.cachedTr;
            }
        }

        /// <summary>
        /// The state machine is created here, so Crouch, Stand, IsStand and IsStanded need Awake to
        /// have run. Both managers come from this object or its children and stay null when none is
        /// found.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            this._weaponManager = base.GetComponentInChildren<PVEWeaponManager>();
            this.buffManager = base.GetComponentInChildren<BuffManager>();
            this._stateMech = new AIAgent.STATE(this);
        }

        /// <summary>
        /// OnBorn runs on each call with true, including repeated ones, and never on deactivation.
        /// </summary>
        public void ActiveAI(bool toActive)
        {
            this._isActive = toActive;
            if (this._isActive)
            {
                this.OnBorn();
            }
        }

        /// <summary>
        /// True when the bot's position is within 6 units of the hit point, boundary included.
        /// Example: bot at (0,0,0) and hit at (3,4,0) gives a distance of 5, so true; a hit at
        /// (6,1,0) is about 6.08 away, so false. A null bot gives false.
        /// </summary>
        public bool IsFoundBullet(Pawn bot, Vector3 hitPos)
        {
            return !(bot == null) && Vector3.Distance(bot.cachedTr.position, hitPos) <= 6f;
        }

        /// <summary>
        /// The owner is cast with 'as', so an owner that is not an ActionController leaves _acOwner
        /// null.
        /// </summary>
        public virtual void Init(HObject owner)
        {
            this._acOwner = (owner as ActionController);
        }

        public virtual void ReloadAmmo()
        {
        }

        /// <summary>
        /// Goes through SetNextState, so the transition hooks fire, and a locked state machine
        /// keeps the agent where it is.
        /// </summary>
        public virtual void Crouch()
        {
            if (this._stateMech.CurrentState != AI_STATE.Hiding)
            {
                this._stateMech.SetNextState(AI_STATE.Hiding, false);
            }
        }

        public virtual void Stand()
        {
            if (this._stateMech.CurrentState != AI_STATE.Std)
            {
                this._stateMech.SetNextState(AI_STATE.Std, false);
            }
        }

        public virtual int GetRandomSkillIndex()
        {
            return 0;
        }

        public virtual int GetRandomSkillID()
        {
            return 0;
        }

        /// <summary>
        /// A dead owner gets 0 without the weapon manager being asked; otherwise the value is
        /// whatever the manager returns for that skill slot.
        /// </summary>
        public virtual float UseSkillByIndex(int skillIndex, GameObject target)
        {
            if (!this._acOwner.IsAlived)
            {
                return 0f;
            }
            return this._weaponManager.UseSkillByIndex(skillIndex, target);
        }

        /// <summary>
        /// Same guard as UseSkillByIndex; the skill type is passed to the weapon manager as its
        /// integer value.
        /// </summary>
        public virtual float UseSkillByType(SkillType skillType, GameObject target)
        {
            if (!this._acOwner.IsAlived)
            {
                return 0f;
            }
            return this._weaponManager.UseSkillByType((int)skillType, target);
        }

        public virtual void Teleport(Bunker bunker)
        {
        }

        public virtual void Reborn()
        {
        }

        public virtual void BeginSlide()
        {
        }

        public virtual void Flip(bool flip)
        {
        }

        public virtual void collectEnergy(Pawn attack, float damage)
        {
        }

        public bool CanUseSkillByType(SkillType skillType)
        {
            return this._weaponManager.CanUseSkillByType(skillType);
        }

        public void StopAllSkill()
        {
            this._weaponManager.StopAllSkill();
        }

        /// <summary>
        /// Skipped when Awake found no PVEWeaponManager; StartFire and StartFireGrab use the same
        /// guard. The grab variant fires the manager's third weapon rather than the master weapon.
        /// </summary>
        public virtual void StopFire()
        {
            if (this._weaponManager != null)
            {
                this._weaponManager.MasterWeapon.StopFire(false);
            }
        }

        public virtual void StartFire()
        {
            if (this._weaponManager != null)
            {
                this._weaponManager.MasterWeapon.StartFire();
            }
        }

        public virtual void StartFireGrab()
        {
            if (this._weaponManager != null)
            {
                this._weaponManager.ThirdWeapon.StartFire();
            }
        }


        public virtual void SetVisible(bool visible)
        {
        }

        /// <summary>
        /// Silently does nothing when there is no sound component or no clip.
        /// </summary>
        public virtual void PlayTipSound(AudioClip ac)
        {
            if (this._sndEffect != null && ac != null)
            {
                this._sndEffect.PlayTipSound(ac);
            }
        }

        public virtual void OnFireAmmo(int curAmmo, int ammoInCharge)
        {
        }

        protected virtual void OnBorn()
        {
        }

        public virtual void OnStartFire()
        {
        }

        public virtual void OnAniOver()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnReloadStart(HWeapon weapon)
        {
        }

        public virtual void OnBoltStart(HWeapon weapon)
        {
        }

        public virtual void OnStopFire()
        {
        }

        public virtual void OnReloadOver(HWeapon weapon)
        {
        }

        public virtual void OnSwitchWeapon()
        {
        }

        public virtual void OnSwitchWeaponStart()
        {
        }

        public virtual void OnWeaponEnabled()
        {
        }

        public virtual void OnSwitchWeaponEnd(bool hasAmmo)
        {
        }

        /// <summary>
        /// Called by STATE.SetNextState after the new state is stored, so CurrentState already
        /// equals the argument.
        /// </summary>
        protected virtual void OnTaskEnter(AI_STATE state)
        {
        }

        /// <summary>
        /// Called by STATE.SetNextState before anything changes, so CurrentState still equals the
        /// argument and StateNext holds the incoming state.
        /// </summary>
        protected virtual void OnTaskQuit(AI_STATE state)
        {
        }

        protected virtual void OnTaskDone(AI_STATE state)
        {
        }

        public virtual void OnBattleFinish(bool isWin = true)
        {
        }

        public virtual bool OnMoveEnd()
        {
            return false;
        }

        public virtual void OnStartMoveAni()
        {
        }

        public virtual bool OnRtateEnd()
        {
            return false;
        }

        public virtual bool OnGoEnd()
        {
            return false;
        }

        public virtual void OnWayPointTrigger(WayPointTriggerType type, WayPoint point, params object[] options)
        {
        }

        public virtual void OnNotifyTakeOff(VehicleType vhType)
        {
        }

        public virtual void OnTakeOffFinish()
        {
        }

        public virtual void OnMoveToDestination()
        {
        }

        public virtual void OnPlayerEvent(AIPlayerBase player, PlayerEvent @event)
        {
        }

        public virtual void EnterBreaking()
        {
        }

        public virtual void ExitBreaking()
        {
        }

        public virtual void OnBotEvent(BotEvent @event)
        {
        }

        /// <summary>
        /// In the base class the damage details are unused; the only reaction is to call OnDie when
        /// the owner is already dead, which happens again for every later hit.
        /// </summary>
        public virtual void OnHit(Pawn attack, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false, StrikeType strick = StrikeType.None, float addStrike = 0f, bool needLockBlood = false)
        {
            if (!this._acOwner.IsAlived)
            {
                this.OnDie(false);
            }
        }

        public virtual void OnDie(bool isSuicide = false)
        {
        }

        public virtual void OnPrepareSkill(SkillType type)
        {
        }

        /// <summary>
        /// Writes the state field directly instead of calling SetNextState, so LockState is
        /// ignored, no OnTaskQuit or OnTaskEnter runs, and StatePre keeps its old value. The
        /// callbacks are not invoked in the base class. StartGrab, StartFloat and RiotAttckHead
        /// below set their states in the same way.
        /// </summary>
        public virtual void RiotAttck(System.Action Attckcallback, System.Action succ = null)
        {
            this.StateMech._state = AI_STATE.RiotAttck;
        }

        public virtual void RiotAttckHead(System.Action Attckcallback, System.Action succ = null, float itme = 0f)
        {
            this.StateMech._state = AI_STATE.RiotAttckHead;
        }

        public virtual void StartGrab(System.Action Attckcallback, System.Action succ = null)
        {
            this.StateMech._state = AI_STATE.StartGrab;
        }

        public virtual void StartFloat(System.Action Attckcallback, System.Action succ = null)
        {
            this.StateMech._state = AI_STATE.StartFloat;
        }

        public virtual void EnterHurtState(System.Action Callback = null)
        {
        }

        public virtual void EnterLimbState(string name, System.Action Callback = null)
        {
        }

        /// <summary>
        /// Turns off every SkinnedMeshRenderer on this object and its active children; Unity's
        /// GetComponentsInChildren skips inactive objects by default, so renderers under inactive
        /// children keep their setting. Render turns the same set back on.
        /// </summary>
        public virtual void UnRender()
        {
            SkinnedMeshRenderer[] componentsInChildren = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                componentsInChildren[i].enabled = false;
            }
        }

        public virtual void Render()
        {
            SkinnedMeshRenderer[] componentsInChildren = base.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                componentsInChildren[i].enabled = true;
            }
        }

        public virtual void UseSkill(SkillBase sk)
        {
        }

        /// <summary>
        /// The base agent allows rockets, grenades and car throws but not CanStrick; subclasses
        /// override these to restrict or grant each action.
        /// </summary>
        public virtual bool CanLaunchRocket()
        {
            return true;
        }

        public virtual bool CanThrowGenade()
        {
            return true;
        }

        public virtual bool CanThrowCar()
        {
            return true;
        }

        public virtual bool CanStrick()
        {
            return false;
        }

        public virtual bool IsRobot()
        {
            return false;
        }

        /// <summary>
        /// Firing counts as standing here, while IsStanded below accepts only Std.
        /// </summary>
        public virtual bool IsStand()
        {
            return this._stateMech.CurrentState == AI_STATE.Std || this._stateMech.CurrentState == AI_STATE.Firing;
        }

        public virtual bool IsStanded()
        {
            return this._stateMech.CurrentState == AI_STATE.Std;
        }
    }
}
