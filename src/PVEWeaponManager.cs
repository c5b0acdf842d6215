/*
 * Holds a pawn's weapons in three slots and its skill routines, and animates weapon swaps as a
 * timed state machine. Weapons are spawned from the pool by weapon info id and placed into the
 * first empty slot. SwitchWeapon starts the sequence, and Update then steps it through
 * ReadyPutDown, PutDown, Equip and, for slot 1, Act before returning to None. Timers use unscaled
 * time, so a changed time scale does not slow the swap. WeaponChangeState chooses the target slot
 * and is only set from outside. Init must run first, because weapon and skill setup read _owner.
 */
using Ixvovik;
using System.Collections.Generic;
using UnityEngine;

public class PVEWeaponManager : MonoBehaviour
{
	/// <summary>
	/// Set by Init. Used for AIAgent callbacks, hand hold points and skill initialisation.
	/// </summary>
	[HideInInspector]
	public Pawn _owner;

	private Transform _handPoint;

	private Transform _lefthandPoint;

	private Transform _backPoint;

	/// <summary>
	/// Cast to int and used as an index into _itemMap and _weaponSkillsMap.
	/// </summary>
	private PVEWeaponManager.ItemWeaponType _lastItemType;

	/// <summary>
	/// Current step of the swap. None means no swap is in progress.
	/// </summary>
	private PVEWeaponManager.SwitchPhase _phase;

	/// <summary>
	/// The three swap timers are re-armed each time ReadyPutDown expires: 0.2 s put-down, 0.2 s
	/// equip and 0.5 s after-equip.
	/// </summary>
	private float _equipWeaponTimer;

	private float _putDownWeaponTimer;

	private float _afterEquipTimer;

	/// <summary>
	/// SwitchWeapon sets this to 0, so ReadyPutDown ends on the next frame.
	/// </summary>
	private float _readyPutDownTimer;

	/// <summary>
	/// Set in PutDown when the target is slot 1, and consumed once when Equip finishes.
	/// </summary>
	private bool playOpenAnimation;

	/// <summary>
	/// Slots indexed by HandType: 0 master, 1 second, 2 third. AddWeapon fills them in that order.
	/// </summary>
	private HWeapon[] _weaponMap = new HWeapon[3];

	/// <summary>
	/// Routines created by InitBotSkill, InitPlayerSkill and AddPlayerSkill. Every id, type and
	/// index lookup below searches only this list.
	/// </summary>
	public List<HSkillRoutine> _skills = new List<HSkillRoutine>();

	private GameObject[] _itemMap = new GameObject[7];

	public List<HSkillRoutine> weaponSkills = new List<HSkillRoutine>();

	/// <summary>
	/// Indexed by LastItemType in ShowWeaponSkill, but by slot index (0 or 1) in
	/// checkIsPlayingClosingAnimation.
	/// </summary>
	public GameObject[] _weaponSkillsMap = new GameObject[7];

	/// <summary>
	/// Kept apart from _skills, so tutorial routines are never found by the lookup or cast methods.
	/// </summary>
	public List<HSkillRoutine> tutorial_skills = new List<HSkillRoutine>();

	/// <summary>
	/// 1 targets slot 0 and 2 targets slot 1. With any other value CurrentWeapon returns null,
	/// while getCurrentWeaponSkillIndex still returns 1.
	/// </summary>
	private int weaponChangeState = 1;

	public HWeapon MasterWeapon
	{
		get
		{
			return this._weaponMap[0];
		}
	}

	public HWeapon SecondWeapon
	{
		get
		{
			return this._weaponMap[1];
		}
	}

	public HWeapon ThirdWeapon
	{
		get
		{
			return this._weaponMap[2];
		}
	}

	public int WeaponChangeState
	{
		get
		{
			return this.weaponChangeState;
		}
		set
		{
			this.weaponChangeState = value;
		}
	}

	public List<HSkillRoutine> WeaponSkills
	{
		get
		{
			return this.weaponSkills;
		}
		set
		{
			this.weaponSkills = value;
		}
	}

	//返回当前手持的武器
	public HWeapon CurrentWeapon()
	{
		// For example, state 2 returns the second slot. Neither state ever returns the third slot.
		if (this.WeaponChangeState == 1)
		{
			return this._weaponMap[0];
		}
		else if (this.WeaponChangeState == 2)
		{
			return this._weaponMap[1];
		}
		return null;
	}

	public List<HSkillRoutine> SkillList
	{
		get
		{
			return this._skills;
		}
	}

	public PVEWeaponManager.ItemWeaponType LastItemType
	{
		get
		{
			return this._lastItemType;
		}
		set
		{
			this._lastItemType = value;
		}
	}

	public PVEWeaponManager.SwitchPhase Phase
	{
		get
		{
			return this._phase;
		}
		set
		{
			this._phase = value;
		}
	}

	/// <summary>
	/// The weapon is reparented, zeroed and deactivated before the slot check. If all three slots
	/// are taken, it stays as an inactive child that no slot references.
	/// </summary>
	private void AddWeapon(HWeapon newWeapon)
	{
		newWeapon.transform.SetParent(base.transform, false);
		newWeapon.transform.localPosition = Vector3.zero;
		newWeapon.transform.localEulerAngles = Vector3.zero;
		newWeapon.gameObject.SetActive(false);
		if (this._weaponMap[0] == null)
		{
			this._weaponMap[0] = newWeapon;
			return;
		}
		if (this._weaponMap[1] == null)
		{
			this._weaponMap[1] = newWeapon;
			return;
		}
		if (this._weaponMap[2] != null)
		{
			Assert.Be(false, "weaponManager's gun is full, can't add more gun", new object[0]);
			return;
		}
		this._weaponMap[2] = newWeapon;
	}

	protected void Update()
	{
		// Each case returns after handling its phase, so at most one phase advances per frame.
		switch (this.Phase)
		{
		case PVEWeaponManager.SwitchPhase.ReadyPutDown:
			this._readyPutDownTimer -= Time.unscaledDeltaTime;
			if (this._readyPutDownTimer < 0f)
			{
				// The timers are re-armed here rather than in SwitchWeapon, so every swap starts
				// with fresh durations.
				this._putDownWeaponTimer = 0.2f;
				this._equipWeaponTimer = 0.2f;
				this._afterEquipTimer = 0.5f; //武器切换后需要对武器进行的操作
				this.Phase = PVEWeaponManager.SwitchPhase.PutDown;
				this._owner.AIAgent.OnSwitchWeaponStart();
			}
			return;
		case PVEWeaponManager.SwitchPhase.PutDown:
			this._putDownWeaponTimer -= Time.unscaledDeltaTime;
			if (this._putDownWeaponTimer < 0f)
			{
				// Slots are reparented when the put-down ends, about 0.2 s after it starts.
				this.DoSwitchWeaponLogic();
				this.Phase = PVEWeaponManager.SwitchPhase.Equip;
				//切右手武器，需要播放武器打开动画
				if(this.WeaponChangeState == 2)
				{
					playOpenAnimation = true;
				}
			}
			return;
		case PVEWeaponManager.SwitchPhase.Equip:
			this._equipWeaponTimer -= Time.unscaledDeltaTime;
			if (this._equipWeaponTimer <= 0f)
			{
				//播放武器打开动画
				if(playOpenAnimation)
				{
					playerWeaponSkillPreAnimation();
					playOpenAnimation = false;
				}
				// A switch to slot 0 finishes at None. A switch to slot 1 continues into Act for
				// the 0.5 s after-equip wait.
				if (this.WeaponChangeState == 1) //切左轮
				{
					this.Phase = PVEWeaponManager.SwitchPhase.None;
				}
				else //切右手武器
				{
					this.Phase = PVEWeaponManager.SwitchPhase.Act;
				}
				// The ammo flag always comes from slot 0, whichever slot was equipped, so slot 0
				// must be filled.
				this._owner.AIAgent.OnSwitchWeaponEnd(this._weaponMap[0].CurrAmmo > 0);

			}
			return;
		case PVEWeaponManager.SwitchPhase.Act:
			// While the state is 1 during Act, the timer does not count down and the phase stays
			// Act.
			if (this.WeaponChangeState == 1)
			{
				return;
			}
			this._afterEquipTimer -= Time.unscaledDeltaTime;
			if (this._afterEquipTimer <= 0f)
			{
				int skillIndex = getCurrentWeaponSkillIndex();
				Animation anim = this._weaponMap[skillIndex].GetComponent<Animation>();
				this.Phase = PVEWeaponManager.SwitchPhase.None;
			}
			return;
		default:
			break;
		}
	}

	public int getCurrentWeaponSkillIndex()
	{
		//左轮手枪下标为0， 右手武器下标为1
		if (weaponChangeState == 1)
		{
			// Maps the state onto the HandType slot index: state 1 gives 0, and every other value
			// gives 1.
			return (int)HandType.Master;
		}
		return (int)HandType.Second;
	}

	public void DoSwitchWeaponLogic()
	{
		// Both branches touch slots 0 and 1, so both must be filled. In state 1, EnableMaster then
		// also activates slot 1 under the manager's own transform. In the other state, slot 0 is
		// moved to the manager but left active.
		int skillIndex = getCurrentWeaponSkillIndex();
		if (this.WeaponChangeState == 1)
		{
			this._weaponMap[skillIndex].gameObject.SetActive(true);
			this._weaponMap[skillIndex].transform.SetParent(this._handPoint, false);

			//将除主武器以外的武器挂在背上
			this._weaponMap[(int)HandType.Second].transform.SetParent(base.gameObject.transform, false);
			this.EnableMaster();
		}
		else
		{
			this._weaponMap[(int)HandType.Master].transform.SetParent(base.gameObject.transform, false);
			this._weaponMap[skillIndex].gameObject.SetActive(true);
			this._weaponMap[skillIndex].transform.SetParent(this._handPoint, false);
		}
	}

	public bool checkIsPlayingClosingAnimation()
	{
		// Returns true while the clip named "open" plays on the panel object at the current slot
		// index. That object must exist and carry an Animation component.
		int skillIndex = getCurrentWeaponSkillIndex();
		Animation anim = this._weaponSkillsMap[skillIndex].GetComponent<Animation>();
		if (anim.IsPlaying("open"))
		{
			return true;
		}
		return false;
	}

	//切枪播放武器打开动画
	public void playerWeaponSkillPreAnimation()
	{
		// Called from Update once per switch to slot 1, when the Equip timer runs out.
		int skillIndex = getCurrentWeaponSkillIndex();

		if (this.WeaponChangeState == 2)
		{
			Animation anim = this._weaponMap[skillIndex].GetComponent<Animation>();
		}
	}

	/// <summary>
	/// Replaces the master weapon with a fixed weapon info id and parents it under the given
	/// vehicle instead of the manager.
	/// </summary>
	public void ChangeToChaseWeapon(Transform vehicle)
	{
		//替换主武器
		int weaponInfoId = 701003;
		this._weaponMap[0].gameObject.SetActive(false);
		UnityEngine.Object.Destroy(this._weaponMap[0].gameObject);
		// Clearing slot 0 first makes the two-slot AddWeapon overload put the new weapon back into
		// slot 0.
		this._weaponMap[0] = null;
		WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById(weaponInfoId);
		Assert.Be(!(weaponInfo == null), "can't find weaponinfo data with id {0}", new object[] { weaponInfoId });
		// The path is BattleGunPreViewPath followed by "weapon_" and the prefab name. For example,
		// prefab name "ak" gives BattleGunPreViewPath + "weapon_ak".
		string prefabpath = string.Format(Constant.BattleGunPreViewPath + "weapon_{0}", weaponInfo.prefab_name);
		GameObject weaponTemplate = PoolUtils.Spawn(prefabpath, EPoolType.Default); //PoolUtils 取对象池
		Assert.Be(weaponTemplate != null, "can't create prefab with path {0}", new object[]
		{
			prefabpath
		});
		HWeapon weapon = weaponTemplate.GetComponent<HWeapon>();
		weapon.Init(this._owner, this);
		weapon.InitWeaponData(weaponInfo, 0, null);
		this.AddWeapon(weapon, vehicle);
	}

	/// <summary>
	/// Unlike the other overload, this one does not deactivate the weapon and never uses the third
	/// slot.
	/// </summary>
	private void AddWeapon(HWeapon newWeapon, Transform parent)
	{
		newWeapon.transform.SetParent(parent, false);
		newWeapon.transform.localPosition = Vector3.zero;
		newWeapon.transform.localEulerAngles = Vector3.zero;
		if (this._weaponMap[0] == null)
		{
			this._weaponMap[0] = newWeapon;
			return;
		}
		if (this._weaponMap[1] == null)
		{
			this._weaponMap[1] = newWeapon;
			return;
		}
		Assert.Be(false, "weaponManager's gun is full, can't add more gun", new object[0]);
	}

	public void CreateWeapon(int weaponInfoId)
	{
		WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById(weaponInfoId);
		Assert.Be(!(weaponInfo == null), "can't find weaponinfo data with id {0}", new object[]
		{
			weaponInfoId
		});
		string prefabpath = string.Format(Constant.BattleGunPreViewPath + "weapon_{0}", weaponInfo.prefab_name);
		GameObject weaponTemplate = PoolUtils.Spawn(prefabpath, EPoolType.Default);
		Assert.Be(weaponTemplate != null, "can't create prefab with path {0}", new object[]
		{
			prefabpath
		});
		HWeapon weapon = weaponTemplate.GetComponent<HWeapon>();
		weapon.Init(this._owner, this);
		weapon.InitWeaponData(weaponInfo, 0, null);
		// Weapons made here get null detail data, unlike CreateWeaponByDetail.
		this.AddWeapon(weapon);
	}

	//生成武器预设
	public HWeapon CreateWeaponByDetail(WeaponData data)
	{
		WeaponInfo weaponInfo = DAO<WeaponInfo>.GetById(data.props.weapon_id);
		Assert.Be(!(weaponInfo == null), "can't find weaponinfo data with id {0}", new object[]
		{
			data.props.weapon_id
		});
		string prefabpath = string.Format(Constant.BattleGunPreViewPath + "weapon_{0}", weaponInfo.prefab_name);
		GameObject weaponTemplate = PoolUtils.Spawn(prefabpath, EPoolType.Default);
		Assert.Be(weaponTemplate != null, "can't create prefab with path {0} ", new object[]
		{
			prefabpath
		});
		HWeapon weapon = weaponTemplate.GetComponent<HWeapon>();
		// Part models are built onto the spawned object from the detail data. This is the only
		// creation path that passes detail data on to InitWeaponData.
		StorageManager.Instance.weaponModleController.LoadBattleWaponPartModel(weaponInfo.id, weaponTemplate, data);
		weapon.Init(this._owner, this);
		weapon.InitWeaponData(weaponInfo, 0, data);
		this.AddWeapon(weapon);
		return weapon;
	}

	public void SetPlayerAndLansWeaponParam(float reloadSpeedFactor)
	{
		// Applies the factor to every filled slot, the third one included.
		for (int i = 0; i < this._weaponMap.Length; i++)
		{
			if (this._weaponMap[i] != null)
			{
				this._weaponMap[i].SetReloadSpeedFactor(reloadSpeedFactor);
			}
		}
	}

	public void OnWeaponEnabled()
	{
		this._owner.AIAgent.OnWeaponEnabled();
	}

	public void Init(Pawn owner, Transform defaultHandPoint)
	{
		// The two-argument overload leaves _lefthandPoint and _backPoint unset.
		this._owner = owner;
		this._handPoint = defaultHandPoint;
	}

	public void Init(Pawn owner, Transform defaultHandPoint, Transform defaultBackPoint)
	{
		this._owner = owner;
		this._handPoint = defaultHandPoint;
		this._backPoint = defaultBackPoint;
	}

	public void Init(Pawn owner, Transform defaultHandPoint, Transform defultLeftHandPoint, Transform defaultBackPoint)
	{
		this._owner = owner;
		this._handPoint = defaultHandPoint;
		this._lefthandPoint = defultLeftHandPoint;
		this._backPoint = defaultBackPoint;
	}

	public void EnableMaster()
	{
		// Slot 0 goes to the hand while slot 1 stays active under the manager. The item at
		// LastItemType is hidden whenever either slot is filled.
		if (this._weaponMap[0] != null)
		{
			this._weaponMap[0].gameObject.SetActive(true);
			this._weaponMap[0].transform.SetParent(this._handPoint, false);
			if (this._itemMap[(int)this.LastItemType] != null)
			{
				this._itemMap[(int)this.LastItemType].SetActive(false);
			}
		}
		if (this._weaponMap[1] != null)
		{
			this._weaponMap[1].gameObject.SetActive(true);
			this._weaponMap[1].transform.SetParent(base.transform, false);
			if (this._itemMap[(int)this.LastItemType] != null)
			{
				this._itemMap[(int)this.LastItemType].SetActive(false);
			}
		}
	}

	public void ResetWeaponOwner(Pawn owner, float hitRate)
	{
		// Slot 2 is not updated. hitRate is scaled and truncated to a percent, for example 0.756
		// becomes 75.
		if (this._weaponMap[0] != null)
		{
			this._weaponMap[0].SetOwner(owner);
			this._weaponMap[0].SetBotHitPercent((int)(hitRate * 100f));
		}
		if (this._weaponMap[1] != null)
		{
			this._weaponMap[1].SetOwner(owner);
			this._weaponMap[1].SetBotHitPercent((int)(hitRate * 100f));
		}
	}

	public bool SwitchWeapon()
	{
		bool ret = false;
		// CanSwitchWeapon always returns true, so a switch always starts. Calling this again
		// mid-swap restarts from ReadyPutDown.
		if (!ret && !this.CanSwitchWeapon())
		{
			return false;
		}

		if (this.WeaponChangeState == 2)
		{
			this._readyPutDownTimer = 0f;
		}
		else
		{
			this._readyPutDownTimer = 0f;
		}
		this.Phase = PVEWeaponManager.SwitchPhase.ReadyPutDown;
		return true;
	}

	public bool CanSwitchWeapon()
	{
		return true;
	}

	public void ShowMasterWeapon()
	{
		// Throws if slot 0 is empty.
		this._weaponMap[0].gameObject.SetActive(true);
	}

	// 显示右手武器的武器面板
	public void ShowWeaponSkill()
	{
		// Shows the panel at LastItemType if one is stored there. It is never hidden here.
		if (this._weaponSkillsMap[(int)this.LastItemType] != null)
		{
			this._weaponSkillsMap[(int)this.LastItemType].SetActive(true);
		}
		return;
	}

	//把主武器挂到左手或右手
	public void SwitchHand(bool isRightHand)
	{
		if (this.MasterWeapon == null)
		{
			return;
		}
		Transform handTransform;
		handTransform = this._owner.HoldPoints(isRightHand ? WeaponHoldType.Right_Hand : WeaponHoldType.Left_Hand);
		// Only a hold point that exists and differs from the current one is applied. The new hand
		// point is also used by later swaps and EnableMaster.
		if (handTransform != null && handTransform != this._handPoint)
		{
			this._handPoint = handTransform;
			this._weaponMap[0].transform.SetParent(this._handPoint, false);
		}
	}

	public bool IsSwitchingWeapon()
	{
		// True from SwitchWeapon until the sequence returns to None.
		return this.Phase != PVEWeaponManager.SwitchPhase.None;
	}

	//初始化怪物特殊攻击
	public void InitBotSkill(List<EquipSkill> botSkills, float skillPower)
	{
		// The list is replaced, not appended to. Entries with skillId 0 or no SkillBase row are
		// skipped, yet _skillIndex stores the position in botSkills. For example, if botSkills[0]
		// is skipped, the first routine gets _skillIndex 1 at list position 0.
		this._skills = new List<HSkillRoutine>();
		for (int i = 0; i < botSkills.Count; i++)
		{
			if (botSkills[i].skillId != 0)
			{
				SkillBase sb = DAO<SkillBase>.GetById(botSkills[i].skillId);
				Assert.Be(sb != null, "can't find id {0} in SkillBase table", new object[] { botSkills[i].skillId });
				if (sb != null)
				{
					HSkillRoutine skillRoutine = this.CreateSkillById(sb, skillPower, 0f, botSkills[i].skillType);
					this._skills.Add(skillRoutine);
					skillRoutine._skillIndex = i;
				}
			}
		}
	}

	//初始化玩家技能
	public void InitPlayerSkill(List<SkillBase> playerSkills, int skillPower, float minusSkillCDFactor = 0f)
	{
		// Replaces the list, and each routine's _skillIndex equals its list position.
		this._skills = new List<HSkillRoutine>();
		for (int i = 0; i < playerSkills.Count; i++)
		{
			HSkillRoutine skillRoutine = this.CreateSkillById(playerSkills[i], skillPower, minusSkillCDFactor, 0);
			this._skills.Add(skillRoutine);
			skillRoutine._skillIndex = i;
		}
	}

	public void AddPlayerSkill(SkillBase sb, int skillPower, float minusSkillCDFactor = 0f)
	{
		HSkillRoutine skillRoutine = this.CreateSkillById(sb, skillPower, minusSkillCDFactor, 0);
		this._skills.Add(skillRoutine);
		// Set after Add, so with three skills already present the new one gets index 3.
		skillRoutine._skillIndex = this._skills.Count - 1;
	}

	public void AddTutorialSkill(SkillBase sb, int skillPower, float minusSkillCDFactor = 0f)
	{
		HSkillRoutine skillRoutine = this.CreateSkillById(sb, skillPower, minusSkillCDFactor, 0);
		this.tutorial_skills.Add(skillRoutine);
	}

	// 生成新的技能
	public HSkillRoutine CreateSkillById(SkillBase sb, float skillPower, float minusSkillCDFactor = 0f, int type = 0)
	{
		// The prefab path is "Prefabs/Skill/" plus szPrefab. If spawning fails, null is returned
		// and callers that dereference the result will throw.
		GameObject skillObject = PoolUtils.Spawn(string.Format("Prefabs/Skill/{0}", sb.szPrefab), EPoolType.Unit);
		if (skillObject != null)
		{
			skillObject.transform.SetParent(base.transform, false);
			HSkillRoutine skill = skillObject.GetComponent<HSkillRoutine>();
			skill.InitWithData(this._owner.AIAgent, sb, skillPower, type);
			// Shortens the cooldown by the factor, for example 10 s with 0.2 becomes 8 s.
			skill._cdTime *= (1f - minusSkillCDFactor);
			return skill;
		}
		return null;
	}

	public float GetSkillRangeByIndex(int skillIndex)
	{
		// Out-of-range indexes give 0. GetSkillRange below has no bounds check and reads _range
		// instead of SkillRange.
		if (skillIndex < 0 || skillIndex > this._skills.Count - 1)
		{
			return 0f;
		}
		return this._skills[skillIndex].SkillRange;
	}

	public float GetSkillRange(int skillIndex)
	{
		if (null == this._skills[skillIndex])
		{
			return 0f;
		}
		return this._skills[skillIndex]._range;
	}

	public int GetSkillId(int skillIndex)
	{
		if (null == this._skills[skillIndex])
		{
			return 0;
		}
		return this._skills[skillIndex]._id;
	}

	public bool HasSkill(int skillId)
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (null != this._skills[i] && this._skills[i]._id == skillId)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsInSkillState()
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			// Assumes every list entry is non-null.
			if (this._skills[i].IsRunning())
			{
				return true;
			}
		}
		return false;
	}

	public void StopAllSkill()
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			HSkillRoutine skill = this._skills[i];
			if (null != skill && skill.IsRunning())
			{
				this._skills[i].Cancel();
			}
		}
	}

	public void StopSkillByIndex(int skillIndex)
	{
		// Only the upper bound is checked.
		if (skillIndex >= this._skills.Count)
		{
			return;
		}
		this._skills[skillIndex].Cancel();
	}

	public void StopSkillById(int skillId)
	{
		// Cancels every skill with the id, whereas the Use methods stop at the first match.
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (this._skills[i]._id == skillId)
			{
				this._skills[i].Cancel();
			}
		}
	}

	public void ShowMedkitEffect(ActionController target)
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			// Each skill with id 1106 is cast to Medkit, so that id must belong to a Medkit
			// routine or the cast throws.
			if (this._skills[i]._id == 1106)
			{
				((Medkit)this._skills[i]).OnMedicKit(target, true);
			}
		}
	}

	//使用技能
	public float UseSkillById(int skillId, GameObject target = null)
	{
		Debug.Log("玩家使用技能");
		// The target argument is not passed on. The first matching skill is cast with a null
		// target, and its TotalDuration is returned, or 0 if none match.
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (this._skills[i]._id == skillId)
			{
				this._skills[i].Cast((GameObject)null);
				return this._skills[i].TotalDuration;
			}
		}
		return 0f;
	}

	//使用技能并设置target
	public float UseSkillByIdAndSetTarget(int skillId, GameObject target)
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (this._skills[i]._id == skillId)
			{
				this._skills[i].Cast(target);
				return this._skills[i].TotalDuration;
			}
		}
		return 0f;
	}

	public float UseSkillByType(int skillType, GameObject target)
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (this._skills[i]._skillType == skillType)
			{
				this._skills[i].Cast(target);
				return this._skills[i].TotalDuration;
			}
		}
		return 0f;
	}

	public void ResetSkillParam(int skillIndex, float preDuration, float duration)
	{
		// No bounds check. Sets both the preparation and the main duration.
		this._skills[skillIndex]._prepareDuration = preDuration;
		this._skills[skillIndex]._duration = duration;
	}

	public void ResetSkillParam(int skillType, float preDuration)
	{
		// Only the first skill of that type is changed, and only its preparation duration.
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (this._skills[i]._skillType == skillType)
			{
				this._skills[i]._prepareDuration = preDuration;
				break;
			}
		}
	}

	public float UseSkillByIndex(int skillIndex, GameObject target)
	{
		// Casts at the target's position, so target must be non-null.
		if (skillIndex < this._skills.Count)
		{
			this._skills[skillIndex].Cast(target.transform.position);
			return this._skills[skillIndex].TotalDuration;
		}
		return 0f;
	}

	public void ClearAllSkillCD()
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			this._skills[i].ClearCD();
		}
	}

	public bool CanUseSkillByType(SkillType skillType)
	{
		for (int i = 0; i < this._skills.Count; i++)
		{
			// The first skill of the type decides the answer, even if a later one could be used.
			if (this._skills[i].SType == skillType)
			{
				return this._skills[i].CanUse();
			}
		}
		return false;
	}

	public bool CanUseSkillById(int skillId)
	{
		// A dead owner can use no skill.
		if (this._owner.IsAlived)
		{
			for (int i = 0; i < this._skills.Count; i++)
			{
				if (this._skills[i]._id == skillId)
				{
					return this._skills[i].CanUse();
				}
			}
		}
		return false;
	}

	public bool CanUseSkillByIndex(int skillIndex)
	{
		return skillIndex < this._skills.Count && this._skills[skillIndex].CanUse();
	}

	public void UseOnReadySkill()
	{
		// Recasts the first running skill by looking it up again by id, so with duplicate ids the
		// earliest one is cast.
		for (int i = 0; i < this._skills.Count; i++)
		{
			if (this._skills[i].IsRunning())
			{
				this.UseSkillById(this._skills[i]._id, null);
				break;
			}
		}
	}

	//两把枪蓄力，属于技能
	public void useAllSkill(Ixvovik.AIAgent agent)
	{
		// Ignores this instance and acts on the local player's weapon manager, and only when the
		// agent is the local player.
		if (agent.IsLocalPlayer)
		{
			AIPlayerBase playerBase = ((object)ActorManager.Instance.LocalPlayer._aiAgent as AIPlayerBase);
			PVEWeaponManager weaponManager = playerBase._weaponManager;
			weaponManager.UseOnReadySkill();
		}
	}

	//武器枚举
	public enum HandType
	{
		/// <summary>
		/// Values double as indexes into _weaponMap.
		/// </summary>
		Master,
		Second,
		Third
	}

	//武器类型枚举
	public enum ItemWeaponType
	{
		FireBazooka,
		IceBazooka,
		LightBazooka,
		FireLightning,
		IceLightning,
		LightLightning,
		None = 7,
	}

	public enum SwitchPhase //切换枪的动画过程
	{
		/// <summary>
		/// The swap moves through these in declaration order, except that a switch to slot 0 goes
		/// straight from Equip to None.
		/// </summary>
		None,
		ReadyPutDown, //角色抬手，准备收枪
		PutDown, //收枪
		Equip, //装备新枪
		Act //切换武器结束前的操作
	}
}
