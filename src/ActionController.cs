/*
 * Drives one actor in battle. On Awake it gathers the HLAgent components on its GameObject into a
 * type-keyed table, resolves the move, AI, animation, effect and UI agents, builds the speed and
 * hit-point attributes and binds the hit-trigger colliders to itself. Incoming damage goes through
 * TakeStrike and OnHit, which filter it or forward it to the AI agent. HPChange then pushes the
 * result to the UI agent, the HUD and the ShowHP event. Skill items sit in a map keyed by skill
 * id: LoadData rebuilds it for the local player, and the pickup, tutorial and consume methods edit
 * it. Outline and x-ray switches are set on shader floats of the second child's
 * SkinnedMeshRenderer.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Ixvovik;

/// <summary>
/// This is the action controller deals with all agents and UI controling,
/// its a simple MVC pattern does all actor's job,
/// it has a data component and a bunch of agents to implete various functionality
/// </summary>
////////////////////////////////////////////////////////////////
public class ActionController : Pawn
{
	//////////////////////////////////////////////////////
	/////////////////////AGENTS//////////////////////////////
	public MoveAgent _moveAgent { get; set; }
	public GameObject beHit;
	public AniAgent _aniAgent { get; set; }
	public HAttribute _speed;
	public Transform _spine;
	/// <summary>
	/// 最后一次击杀特殊目标的时间 比如头部射击
	/// </summary>
	public float LastKillTime;

	public bool lastisheadshoot;

	public float HP;

	public float _moveSpeed = 5f;

	protected Ixvovik.MMEffectAgent _effectAgent;

	public Ixvovik.MMEffectAgent EffectAgent { get { return _effectAgent; } }
	public RagdollAgent _ragdollAgent { get; set; }
	private bool _isSpawned;
	public bool IsSpawned { get { return _isSpawned; } }
	public Transform _hand;
	public Transform _leftHand;
	public Transform _head;
	public Transform Chest { get { return _spine; } }

	private float _spineAngle;
	public Transform _SniperAimingPoint1;
	public Transform _SniperAimingPoint2;
	public Transform _back;
	public SkinnedMeshRenderer skm;
	public Transform skillPoint;
	/// <summary>
	/// Maps a type to an agent. GetAgent also adds base-type keys it resolves, so one agent can sit
	/// under several keys.
	/// </summary>
	private Dictionary<System.Type, HLAgent> _agentDic = new Dictionary<System.Type, HLAgent>();
	/// <summary>
	/// Keyed by skill id. Dictionary.Add throws on a repeated id, so every add path here needs an
	/// id that is not yet present.
	/// </summary>
	private Dictionary<int, EquipSkill> skillItemMap = new Dictionary<int, EquipSkill>();

	public override AIAgent AIAgent { get { return _aiAgent; } }


	public float _spineAngleMin = -20;
	public float _spineAngleMax = 20;
	public bool UpdateSpine { get; set; }
	/// <summary>
	/// Resolves in three steps: the exact type key, then the first stored agent assignable to T,
	/// then a search of this object and its children when T derives from Component. Hits from the
	/// last two steps are cached under typeof(T), and a miss returns null.
	/// </summary>
	private T GetAgent<T>() where T : HLAgent
	{
		if (_agentDic.ContainsKey(typeof(T)))
			return (T)_agentDic[typeof(T)];
		foreach (KeyValuePair<System.Type, HLAgent> kvp in _agentDic)
		{
			if (kvp.Value is T)
			{
				_agentDic.Add(typeof(T), kvp.Value);
				return (T)kvp.Value;
			}
		}

		if (typeof(T).IsSubclassOf(typeof(Component)))
		{
			object obj = GetComponentInChildren(typeof(T));
			if (obj != null)
			{
				_agentDic.Add(typeof(T), (HLAgent)obj);
				return (T)(HLAgent)obj;
			}
		}
		return default(T);
	}
	/// <summary>
	/// Init data
	/// </summary>
	protected override void Awake()
	{
		// InitBodyPart runs after InitAgent, so its hit-trigger colliders replace the _colliders
		// array that InitAgent filled from GetComponents.
		base.Awake();
		InitAgent();
		InitAttribute();
		InitBodyPart();
		// Removed again in OnDestroy so the dispatcher does not call into a destroyed actor.
		EventDispatcher.RegEvent("Battle_EnemyEnableXray", EnemyXrayEffect);
	}


	/// <summary>
	/// Load all com config data
	/// </summary>
	protected override void LoadData()
	{
		base.LoadData();
		// The map is cleared for every actor, but only a local player with a skills list gets it
		// refilled.
		skillItemMap.Clear();
		if (ConfigData.skills != null && _aiAgent != null)
		{
			if (_aiAgent.IsLocalPlayer) ReEquipSkill(ConfigData.skills);
		}
	}

	/// <summary>
	/// options[0] must be a boxed int. A value of 1 turns x-ray on, and any other value turns it
	/// off.
	/// </summary>
	private object[] EnemyXrayEffect(bool needCallBack, params object[] options)
	{
		if ((int)options[0] == 1)
		{
			SelfXray(1);
		}
		else
		{
			SelfXray(0);
		}

		return null;
	}
	/// <summary>
	/// Affects enemies only. It writes the value into _Xray on each material whose shader is the
	/// enemy outline shader, and returns without change when the second child or its renderer is
	/// missing. Reading materials gives this renderer its own instances, so other actors sharing
	/// the asset are not touched.
	/// </summary>
	public void SelfXray(int a)//开启事件
	{
		if (_aiAgent._groupId == GROUP_ID.Enemy)
		{
			if (transform.childCount < 2) { return; }
			Transform QieRu = transform.GetChild(1);
			if (QieRu == null)
			{
				return;
			}
			SkinnedMeshRenderer Qie = QieRu.GetComponent<SkinnedMeshRenderer>();
			if (Qie == null)
			{
				return;
			}
			for (int i = 0; i < Qie.materials.Length; i++)
			{
				Material Meterial = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials[i];
				if (Meterial.shader.name == "Swy/Enemy-Outline-Xray")
				{
					Meterial.SetFloat("_Xray", a);
				}
			}
		}
	}

	/// <summary>
	/// Uses the same lookup as SelfXray but sets _switch to 0, which removes the outline from this
	/// enemy.
	/// </summary>
	public void DeadCancleOutline()
	{
		if (_aiAgent._groupId == GROUP_ID.Enemy)
		{
			if (transform.childCount < 2) { return; }
			Transform QieRu = transform.GetChild(1);
			if (QieRu == null)
			{
				return;
			}
			SkinnedMeshRenderer Qie = QieRu.GetComponent<SkinnedMeshRenderer>();
			if (Qie == null)
			{
				return;
			}
			for (int i = 0; i < Qie.materials.Length; i++)
			{
				Material Meterial = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials[i];
				if (Meterial.shader.name == "Swy/Enemy-Outline-Xray")
				{
					Meterial.SetFloat("_switch", 0);
				}
			}
		}
	}
	/// <summary>
	/// Unlike SelfXray, this applies to any group. It always clears _Xray on the outline materials.
	/// Then 0 or 3 turns _switch off, 1 sets a red outline and turns it on, and 2 sets a green one
	/// and turns it on. Any other value leaves color and switch as they were.
	/// </summary>
	public void SelfBlurEffect(float a)//开启事件
	{

		if (transform.childCount <= 1) { return; }
		Transform QieRu = transform.GetChild(1);
		if (QieRu == null)
		{
			return;
		}
		SkinnedMeshRenderer Qie = QieRu.GetComponent<SkinnedMeshRenderer>();
		if (Qie == null)
		{
			return;
		}
		for (int i = 0; i < Qie.materials.Length; i++)
		{
			Material Meterial = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials[i];
			if (Meterial.shader.name == "Swy/Enemy-Outline-Xray")
			{
				Meterial.SetFloat("_Xray", 0);//勾边专用 幻影娃娃
				if (a == 0)
				{
					Meterial.SetFloat("_switch", a);
				}//防止影响其他同屏怪物为0的话会影响其他怪物勾边，以至于影响所有同屏怪物
				else if (a == 1)
				{
					Meterial.SetColor("_OutLineColor", new Color(147 / 255f, 0f, 4 / 255f, 1));//红色
					Meterial.SetFloat("_switch", 1);
				}
				else if (a == 2)
				{
					Meterial.SetColor("_OutLineColor", new Color(0, 148 / 255f, 13 / 255f, 1));//绿色
					Meterial.SetFloat("_switch", 1);
				}
				else if (a == 3)
				{
					Meterial.SetFloat("_switch", 0);
				}
			}
		}
	}
	/// <summary>
	/// Skipped while the GameObject is inactive. For Color 0 through 3 it sets _switch to 0 on the
	/// outline materials, and any other value changes nothing.
	/// </summary>
	public void WaitScendLater(int Color)
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (transform.childCount <= 1) { return; }
		Transform QieRu = transform.GetChild(1);
		if (QieRu == null)
		{
			return;
		}
		SkinnedMeshRenderer Qie = QieRu.GetComponent<SkinnedMeshRenderer>();
		if (Qie == null)
		{
			return;
		}
		for (int i = 0; i < Qie.materials.Length; i++)
		{
			Material Meterial = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials[i];
			if (Meterial.shader.name == "Swy/Enemy-Outline-Xray")
			{
				if (Color == 0)
				{
					Meterial.SetFloat("_switch", 0);
				}
				else if (Color == 1)
				{
					Meterial.SetFloat("_switch", 0);
				}
				else if (Color == 2)
				{
					Meterial.SetFloat("_switch", 0);
				}
				else if (Color == 3)
				{
					Meterial.SetFloat("_switch", 0);
				}
			}
		}

	}

	/// <summary>
	/// Assigns the material that ResUtil picks for path and num to the renderer on the child named
	/// Body. Setting material replaces only the renderer's first material slot.
	/// </summary>
	public void RandomMaterial(string path, int num)
	{

		SkinnedMeshRenderer rand = transform.FindChild("Body").GetComponent<SkinnedMeshRenderer>();
		if (rand)
		{
			rand.material = ResUtil.GetRandomMatByModles(path, num);
		}
	}

	/// <summary>
	/// Same as RandomMaterial, but asks ResUtil for one specific material by path and num.
	/// </summary>
	public void SetMaterial(string path, int num)
	{

		SkinnedMeshRenderer rand = transform.FindChild("Body").GetComponent<SkinnedMeshRenderer>();
		if (rand)
		{
			rand.material = ResUtil.GetOneMatByModles(path, num);
		}
	}

	/// <summary>
	/// Rebuilds from scratch, so the map ends up holding exactly the given list. A repeated skillId
	/// in the list throws.
	/// </summary>
	private void ReEquipSkill(List<EquipSkill> ess)
	{
		skillItemMap.Clear();
		for (int i = 0; i < ess.Count; i++)
		{
			skillItemMap.Add(ess[i].skillId, ess[i]);
		}
	}

	/// <summary>
	/// Returns the live map, so edits made by callers change this actor's skills.
	/// </summary>
	public Dictionary<int, EquipSkill> SkillMap
	{
		get
		{
			return skillItemMap;
		}
	}

	public override void InitWithData(ActorData data)
	{
		base.InitWithData(data);

		if (_aiAgent != null && _aniAgent != null)
		{
			_aiAgent.AniAgent = _aniAgent;
		}
	}

	/// <summary>
	/// Each HitTriggerAgent in the hierarchy gets this pawn as owner, and its Collider is stored at
	/// the same index. This keeps _colliders aligned with the trigger agents. Assert flags a
	/// trigger that has no Collider.
	/// </summary>
	private void InitBodyPart()
	{
		HitTriggerAgent[] colliders = GetComponentsInChildren<HitTriggerAgent>();
		_colliders = new Collider[colliders.Length];
		for (int i = 0; i < _colliders.Length; i++)
		{
			colliders[i].SetOwnerPawn(this);
			_colliders[i] = colliders[i].GetComponent<Collider>();
			Assert.Be(_colliders[i] != null, "some bone declar HitTrggerAgent but not have Collider");
		}
	}

	/// <summary>
	/// Every HLAgent on this GameObject is stored under its concrete type, so two agents of the
	/// same concrete type make Add throw. GetAgent then finds the named agents even when they are
	/// subclasses.
	/// </summary>
	private void InitAgent()
	{
		HObject[] agents = GetComponents<HObject>();
		for (int i = 0; i < agents.Length; i++)
		{
			if (agents[i] is HLAgent)
				_agentDic.Add(agents[i].GetType(), (HLAgent)agents[i]);
		}
		_colliders = GetComponents<Collider>();
		_moveAgent = GetAgent<MoveAgent>();
		_aiAgent = GetAgent<AIAgent>();
		_aniAgent = GetAgent<AniAgent>();
		_effectAgent = GetAgent<Ixvovik.MMEffectAgent>();
		_autoPhysical = GetComponent<AutoPhysical>();
		//play animation
		if (_aiAgent != null) _aiAgent.Init(this);

		if (_aniAgent != null) _aniAgent.Init(this);

		_uiAgent = GetComponent<UIAgent>();

		// The UI agent is set up only when a PVEUIManager exists, and it uses that manager's
		// RectTransform as its canvas.
		if (null != _uiAgent && null != PVEUIManager.Instance)
		{
			_uiAgent.CanvasTransfrom = PVEUIManager.Instance.GetComponent<RectTransform>();
			_uiAgent.Init(this);
		}
	}

	private void InitAttribute()
	{
		_hitPoint = new HAttribute();
		_speed = new HAttribute();
		// _speed may range from -10000 to 10000 and both starts at and resets to _moveSpeed.
		// _hitPoint is created with min and max at zero.
		_speed.Init(-10000, 10000, _moveSpeed, _moveSpeed);
		_ragdollAgent = GetComponent<RagdollAgent>();
	}
	private void Update()
	{
	}

	void OnDestroy()
	{
		EventDispatcher.UnRegEvent("Battle_EnemyEnableXray", EnemyXrayEffect);
	}

	/// <summary>
	/// Damage counts only when the strike type matches the configured strike type. For example, a
	/// configured sType of 2 hit by a strike of type 1 passes 0 damage to the base.
	/// </summary>
	public override float TakeStrike(Pawn targ, float damage, StrikeType strick = StrikeType.None)
	{
		if ((int)strick != ConfigData.strick.sType)
		{
			damage = 0;
		}
		return base.TakeStrike(targ, damage, strick);
	}

	/// <summary>
	/// Hits from non-player attackers are ignored during the guard time after game start, when the
	/// current wave index is in range and that wave uses the global hit rate.
	/// </summary>
	public override void OnHit(Pawn targ, float damage, Vector3 hitPoint, Vector3 hitDir, BodyType type = BodyType.None, GameObject hitPart = null, bool isCrit = false)
	{
		//guard
		if (TaskLevel.Instance.CurEventID <= TaskLevel.Instance._waves.Length - 1 && TaskLevel.Instance._waves[TaskLevel.Instance.CurEventID].UseGlobalHitRate
			&& !(targ.AIAgent is AIPlayer) && Time.time - PVELevelManager.Instance.GameStartTime <= PVELevelManager.Instance.Guardtime)
			return;


		// This pawn type takes damage only from a BombPawnCtrl. Any other hit just sets BeHit on
		// its AI agent.
		if (Type == SPawnType.HopliteOnlyBeHitByBomb && targ is BombPawnCtrl == false)
		{
			(this._aiAgent as AIBehaviorAgent).BeHit = true;
			return;
		}

		StrikeType sType = StrikeType.None;
		float sValue = 0f;
		var targAI = targ._aiAgent;
		// For a player attacker with weapon skills, the first skill sets the strike type, and the
		// strike value is ConsumeSp/100 times the skill factor. ConsumeSp is an int, so the
		// division truncates: 250 gives 2 before the factor is applied. ConsumeSp is then zeroed,
		// so only this hit uses it.
		if (targAI is AIPlayerBase)
		{
			if (targ._aiAgent._weaponManager.weaponSkills.Count > 0)
			{
				HSkillRoutine skill = targ._aiAgent._weaponManager.weaponSkills[0];
				sType = (StrikeType)skill._skillBaseData.skill_attribute;
				sValue = targ.ConfigData.ConsumeSp / 100 * skill._skillBaseData.skill_attribute_factor;
				targ.ConfigData.ConsumeSp = 0;
			}

			// Damage is truncated to int before it reaches the AI agent.
			_aiAgent.OnHit(targ, (int)damage, hitPoint, hitDir, type, hitPart, isCrit, sType, sValue);
		}
		else
		{
			// Non-player attackers always pass StrikeType.None with a strike value of 0.
			_aiAgent.OnHit(targ, (int)damage, hitPoint, hitDir, type, hitPart, isCrit, sType, sValue);
		}
	}

	/// <summary>
	/// On the animation over notify
	/// </summary>
	public void OnAniOver()
	{
		_aiAgent.OnAniOver();
	}

	public void OnAmmoOver()
	{
		_aiAgent.ReloadAmmo();
	}

	/// <summary>
	/// A known id calls Pick and refreshes the local HUD. An unknown id creates a new EquipSkill,
	/// adds it to both the map and ConfigData.skills, rebuilds the item UI and hands the DAO skill
	/// to the weapon manager.
	/// </summary>
	public void PickedUpSkill(int skillId, int count = 1)
	{
		EquipSkill equipSkill = null;
		if (skillItemMap.TryGetValue(skillId, out equipSkill))
		{
			equipSkill.Pick();
			if (_aiAgent.IsLocalPlayer)
			{
				//update UI manager
				PVEUIManager.Instance.UpdateItems(equipSkill, ItemOpType.Pickup);
			}
		}
		else
		{
			equipSkill = new EquipSkill(-1, skillId, 0, 1);
			skillItemMap.Add(skillId, equipSkill);
			ConfigData.skills.Add(equipSkill);
			PVEUIManager.Instance.InitItems(ConfigData.skills);

			SkillBase nextS = DAO<SkillBase>.GetById(skillId);
			_aiAgent._weaponManager.AddPlayerSkill(nextS, ConfigData.propStrength, ConfigData.propCdFactor);
		}
	}

	/// <summary>
	/// Always creates a new entry, so an id already in the map makes Add throw. Unlike
	/// PickedUpSkill, it does not rebuild the item UI.
	/// </summary>
	public void TutorialUpSkill(int skillId, int count = 1)
	{
		EquipSkill equipSkill = null;
		equipSkill = new EquipSkill(-1, skillId, 1, 0);
		skillItemMap.Add(skillId, equipSkill);
		ConfigData.skills.Add(equipSkill);

		SkillBase nextS = DAO<SkillBase>.GetById(skillId);
		_aiAgent._weaponManager.AddPlayerSkill(nextS, ConfigData.propStrength, ConfigData.propCdFactor);
	}

	/// <summary>
	/// Unknown ids are ignored. For the local player, a use also refreshes the HUD and starts the
	/// IE heal coroutine.
	/// </summary>
	public void ConsumeSkill(int skillId, int count = 1)
	{
		EquipSkill equipSkill = null;
		if (skillItemMap.TryGetValue(skillId, out equipSkill))
		{
			equipSkill.Consume();
			if (_aiAgent.IsLocalPlayer)
			{
				PVEUIManager.Instance.UpdateItems(equipSkill, ItemOpType.Consume);
				StartCoroutine(IE());
			}
		}
	}

	/// <summary>
	/// Heals 20% of ConfigData.hp once a second for five ticks, capping at ConfigData.hp and
	/// reporting each step to the HUD. With hp 500, scale 1 and 200 current, the ticks reach 300,
	/// 400, 500, 500 and 500.
	/// </summary>
	IEnumerator IE()
	{
		int a = 0;
		while (a < 5)
		{
			_hitPoint.Value += ConfigData.hp * 0.2f;
			if(_hitPoint.Value> ConfigData.hp)
			{
				_hitPoint.Value = ConfigData.hp;
			}
			PVEUIManager.Instance.OnPlayerHpChange(_hitPoint.Value, ConfigData.hp, 0);
			yield return new WaitForSeconds(1f);
			a++;
		}
	}

	public override void killSelf()
	{
		base.killSelf();
	}

	#region Agent API
	/// <summary>
	/// Runs once, and later calls return early. Every HLAgent is initialized with this pawn again,
	/// including the AI and animation agents already initialized in Awake, and only then is the AI
	/// activated.
	/// </summary>
	public override void Spawn()
	{
		if (_isSpawned)
			return;
		base.Spawn();
		HObject[] agents = GetComponents<HObject>();
		for (int i = 0; i < agents.Length; i++)
		{
			if (agents[i] is HLAgent)
				(agents[i] as HLAgent).Init(this);
		}
		_isSpawned = true;
		if (_aiAgent != null)
		{
			_aiAgent.ActiveAI(true);
		}
	}
	/// <summary>
	/// Reborn myself, return base skill agent owner
	/// </summary>
	public void ReBorn()
	{
		_aiAgent.Reborn();
	}

	/// <summary>
	/// UpAnd the down the specified direction.
	/// </summary>
	/// <param name="direction">Direction.</param>
	public void UpAndDown(float direction)
	{
		_spineAngle = direction;
	}

	/// <summary>
	/// When an Animator poses the spine each frame before LateUpdate, the bend of -_spineAngle
	/// degrees about local forward is layered on that pose rather than building up.
	/// </summary>
	public void LateUpdate()
	{
		if (_spine != null && UpdateSpine)
		{
			_spine.localRotation = _spine.localRotation *
										  Quaternion.AngleAxis(-_spineAngle, Vector3.forward);
		}
	}

	/// <summary>
	/// Falls back to one unit above the root when no head bone is assigned.
	/// </summary>
	public Vector3 GetHeadPostion()
	{
		if (_head == null)
			return cachedTr.position + Vector3.up;
		else
			return _head.position;
	}

	/// <summary>
	/// CHEST and LEG both map to the spine, and unlisted parts get the root transform. A bone field
	/// left unassigned is returned as null.
	/// </summary>
	public override Transform GetPosByBodyPart(BodyPart part)
	{
		switch (part)
		{
			case BodyPart.HEAD:
				return _head;
			case BodyPart.CHEST:
			case BodyPart.LEG:
				return _spine;
			case BodyPart.AIMING_POINT1:
				return _SniperAimingPoint1;
			case BodyPart.AIMING_POINT2:
				return _SniperAimingPoint2;
			default:
				return cachedTr;
		}
	}

	public AutoPhysical _autoPhysical { get; set; }
	public object[] Send(string msgName, params object[] attach)
	{

		return null;
	}

	/// <summary>
	/// Null when the AI target is missing or is not an ActionController.
	/// </summary>
	public ActionController TargetAC
	{
		get
		{
			if(_aiAgent.Target != null && _aiAgent.Target is ActionController){
				return _aiAgent.Target as ActionController;
			}
			return null;
		}
	}

	public void SetActive(bool ret)
	{
		gameObject.SetActive(ret);
	}

	public override Transform HoldPoints(WeaponHoldType type)
	{
		// Every hold type other than Right_Hand maps to the left hand.
		return type == WeaponHoldType.Right_Hand ? _hand : _leftHand;
	}

	/// <summary>
	/// Removes a fraction of max HP. With Max 1000 and percent 0.1 it calls HPChange(-100).
	/// AIPlayer actors also report the loss to the HUD.
	/// </summary>
	public override float HPChangePercent(float percent)
	{
		float num = _hitPoint.Max * percent;
		float ret = HPChange(-num);
		if (_aiAgent != null && _aiAgent is AIPlayer)
		{
			PVEUIManager.Instance.OnPlayerHpChange(_hitPoint.Value, ConfigData.hp, - (int)num);
		}
		return ret;
	}

	/// <summary>
	/// The base result drives the world HP bar as a fraction of _defaultHitPoint, the friend
	/// indicator for objects on the player layer and the ShowHP event for the local player. It also
	/// turns off nav mesh movement once HP is zero or less.
	/// </summary>
	public override float HPChange(float offset)
	{
		float num = base.HPChange(offset);
		if (_aiAgent != null && _uiAgent != null)
		{
			_uiAgent.UpdateHPProgress(num / _defaultHitPoint);
			if (this.gameObject.layer == LayerMask.NameToLayer("player"))
			{
				PVEUIManager.Instance.indicator.SetFrendPro(num / _defaultHitPoint);
			}
		}

		if (_aiAgent != null && _aiAgent.IsLocalPlayer)
		{
			EventDispatcher.SendEvent("ShowHP", new object[] { _hitPoint });
		}
		if (num <= 0 && _moveAgent)
		{
			_moveAgent.EnableNavMesh(false);
		}
		return num;
	}

	/// <summary>
	/// A zero offset goes straight to the base without touching the break bar.
	/// </summary>
	public override float StrickChange(float offset)
	{
		if (offset == 0) return base.StrickChange(offset);
		float num = base.StrickChange(offset);
		if (_aiAgent != null && _uiAgent != null)
		{
			float sp = num / _strickPoint.Max;
			_uiAgent.UpdateBreakProgress(sp);
		}
		return num;
	}

	/// <summary>
	/// While stricked, damage passes whole. Otherwise it is scaled by damagePercent and truncated,
	/// so 55 at 0.5 gives 27.
	/// </summary>
	public override int GetImmunedDamage(float damage)
	{
		if (IsStricked) return (int)damage;
		return (int)(damage * ConfigData.damagePercent);
	}
	#endregion
}
