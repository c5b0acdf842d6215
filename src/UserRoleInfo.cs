/*
 * Holds the local player's role: server data, base stats from the ActorLevel table, equipment
 * levels and the weapon in use. Init stores the server data and rebuilds roleAttr; AddExp later
 * raises the level and swaps only the level-based hp and defense, leaving other contributions in
 * place. Battle power is base attack plus 50 per equipment level, the rate CompareWithEquipment
 * also uses. Weapon lookups read StorageManager's weapon dictionary, except in the shooting
 * tutorial and the target range.
 */
using UnityEngine;
using System.Collections.Generic;
using Ixvovik;
using System;

/// <summary>
/// Weapon and headshot count kept for a target-range session, from the first GetPrimaryWeapon call
/// in that mode until ClearTempWeapon.
/// </summary>
public class TempWeaponData{
	public WeaponData TempWeapondata;
	public int Headshot;
}

public class UserRoleInfo : RoleBase {
	public static readonly float moveSpeedBaseValue = 5.0f;

	public UserRoleSrvData srvData
	{
		get;
		private set;
	}
	private TempWeaponData _tempWeapondata;
	public TempWeaponData TargetRangeTempWapon{
		get{ return _tempWeapondata;}
	}

	public T_Player playerTable {
		get;
		private set;
	}
	public string pName {
		get;
		set;
	}
	/// <summary>
	/// ActorLevel row for the current level; UpdateRoleBaseInfo subtracts its hp and def before
	/// adding the new row's, so it must match what was last added to roleAttr.
	/// </summary>
	private ActorLevel userRoleBaseInfo = null;

	/// <summary>
	/// Key and value are both the medal id; AddNewMedall ignores an id already present.
	/// </summary>
	private Dictionary<int, int> newMedallArray = new Dictionary<int, int>();
	public Dictionary<int, int> NewMedallArray{
		get { return newMedallArray;}
	}
	public Action<int> DaliyTaskModelHitEnemy;
	public void Init(UserRoleSrvData srvData)
	{
		this.srvData = srvData;
		roleType = RoleType.Player;
		// A fresh RoleAttribute on every Init, so a rebuild from new server data never stacks on
		// earlier values.
		roleAttr = new RoleAttribute ();

		userRoleBaseInfo = null;
		ReCalcRoleInfo ();
	}

	public void AddNewMedall(int id){
		if (!newMedallArray.ContainsKey (id)) {
			newMedallArray.Add (id, id);
		}
	}
	public void setPlayerTable(T_Player _player){
		playerTable = _player;
	}
	public float GetMoveSpeedWithSpeedFactor(float sf)
	{
		// For sf 0.2 the result is 5 * 1.2 = 6; a factor of -1 gives zero.
		return (moveSpeedBaseValue*(1+sf));
	}
		
	/// <summary>
	/// Each loop step reads the ActorUpgrade row for the level reached so far. It stops at the
	/// first missing row or the first row whose exp is above the total exp. The number of
	/// rows passed is added to lv, then the base hp and def are switched to the new level.
	/// </summary>
	public void AddExp(int exp)
	{
		srvData.exp += exp;

		// Example: at lv 3 with a total of 250 exp, row 3 needs 200 and row 4 needs 400, so cnt
		// ends at 1 and lv becomes 4; row n holds the total exp needed to leave level n.
		int cnt = 0;
		while (true)
		{
			var info = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", srvData.lv + cnt);
			if (null == info)
				break;

			if (srvData.exp < info.exp)
				break;

			cnt++;
		}
		srvData.lv += cnt;

		// Must follow the lv change, since it reads the ActorLevel row for the new lv.
		UpdateRoleBaseInfo();
	}


	/// <summary>
	/// 获取升级到level等级,需要的经验总值
	/// </summary>
	/// <returns>The need exp by lv.</returns>
	/// <param name="lv">Lv.</param>
	public static int GetNeedExpByLv(int lv){
		// Level 1 needs no exp; higher levels read row lv - 1, matching the rows AddExp walks, and
		// a missing row gives 0.
		if (lv == 1) {
			return 0;
		}

		var levelUPData = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", lv - 1);
		if (null == levelUPData) {
			return 0;
		}
			
		return levelUPData.exp;
	}

	/// <summary>
	/// 获取玩家当前等级经验百分比
	/// </summary>
	/// <returns>百分比</returns>
	/// <param name="lv">等级</param>
	/// <param name="exp">历史经验</param>
	public static float GetLvProgress(int lv, int exp){
		// Example: lv 3 reads row 3; with 400 there and a total exp of 250 the progress is 0.625,
		// measured from zero rather than from the start of the level.
		int nextNeedExp = GetNeedExpByLv (lv + 1);
		return (float)exp / (float)nextNeedExp;
	}
	public int GetRoleFire()
	{
		// Power of the primary weapon, or 0 when no primary is set (id 0).
		return (0 == srvData.primary)?0:StorageManager.Instance.weaponDict [srvData.primary].power.Value;
	}

	public int GetRolePrimaryFire(){
		if (0 == srvData.primary) {
			return 0;
		}
		return StorageManager.Instance.weaponDict [srvData.primary].power.Value;
	}
	public float GetRolePrimaryChapterid(){
		return StorageManager.Instance.weaponDict [srvData.primary].weaponInfo.chapter_id;
	}
		
	public bool GetRolePrimaryPartFull(){
		int partCount = 0;
		// Counts widget slots from index 1 on whose level is below 5; the primary counts as full
		// when none is.
		for (int i = 1; i < StorageManager.Instance.weaponDict [srvData.primary].props.widgets.Length; i++) {
			if (StorageManager.Instance.weaponDict [srvData.primary].props.widgets [i] < 5) {
				partCount += 1;
			}
		}
		if (partCount == 0) {
			return true;
		} else {
			return false;
		}
	}

	public int GetMaxEp(){
		// VIP members with a card use its energyMax; everyone else uses the static EnergyMax
		// value.
		if (FrameWork.Commercialization.VipController.Instance.currentCard!=null&& FrameWork.Commercialization.VipController.Instance.isVip) {
			return (int)FrameWork.Commercialization.VipController.Instance.currentCard.energyMax;
		} else {
			return (int)StaticValueManager.Instance.GetStaticValue (StaticType.EnergyMax);
		}
	}

	public WeaponData GetPrimaryWeapon()
	{
		WeaponData data = null;
		// The tutorial shot uses weapon 102022 and adds it to the weapon dictionary if missing, so
		// later lookups by id find it.
		if (GlobalMiscData.TutorialPhase == TutorialPhase.TutorialShoot) {
			data = WeaponData.GetTutorialWeaponData (102022);
			if (!StorageManager.Instance.weaponDict.ContainsKey (102022)) {
				StorageManager.Instance.weaponDict.Add (data.weaponInfo.id, data);
			}
		} else if (GlobalMiscData.Instance._gameMode == GlobalMiscData.GameMode.TargetRange) {
			// Created once and reused until ClearTempWeapon resets the cache.
			if (_tempWeapondata == null) {
				data = WeaponData.GetTargetRangeWeaponData ();
				_tempWeapondata = new TempWeaponData ();
				_tempWeapondata.TempWeapondata = data;
			} else {
				data = _tempWeapondata.TempWeapondata;
			}
		}else {
			// Normal play: the weapon for the primary id, or null if the dictionary has no entry.
			StorageManager.Instance.weaponDict.TryGetValue (srvData.primary, out data);
		}
		return data;
	}
	public void SetHeadShoot(int headshoot){
		// Headshots are recorded, and the daily task callback fires, only while a target-range
		// weapon is cached.
		if (_tempWeapondata != null) {
			_tempWeapondata.Headshot = headshoot;

			if (DaliyTaskModelHitEnemy != null) {
				DaliyTaskModelHitEnemy.Invoke (headshoot);
			}
		}
	}
	public void ClearTempWeapon(){
		if (_tempWeapondata != null) {
			_tempWeapondata = null;
		}
	}

	/// <summary>
	/// 获取当前出战战术道具数量
	/// </summary>
	/// <returns>出战战术道具数量</returns>
	public int GetPrimarySkillCount()
	{
		PropInfo info = null;
		StorageManager.Instance.consumableDict.TryGetValue(srvData.primarySkill, out info);
		if (info != null) {
			return info.count;
		}
		return 0;
	}

	/// <summary>
	/// 获取当前备用战术道具数量
	/// </summary>
	/// <returns>备用战术道具数量</returns>
	public int GetSecondarySkillCount()
	{
		PropInfo info = null;
		StorageManager.Instance.consumableDict.TryGetValue(srvData.secondarySkill, out info);
		if (info != null) {
			return info.count;
		}
		return 0;
	}

	public bool IsAchievementsFinish()
	{
		// Reads the player id through UserRoleManager rather than this instance; true when at
		// least one achievement row has status 2.
		List<Dictionary<string, object>> rstList = DataStore.Instance.Query("select * from player_achivement where player_id=? and status=2 order by status desc", UserRoleManager.Instance.userRoleInfo.srvData.id);
		if (rstList != null &&
			rstList.Count > 0) {
			return true;
		}
		return false;
	}

	public  float GetLvProgress()
	{
        // Below level 1 the numerator is zero exp; otherwise exp comes from the manager's current
        // role.
        if (srvData.lv >= 1)
        {
            var exp = UserRoleManager.Instance.userRoleInfo.srvData.exp;
            int nextNeedExp = GetNeedExpByLv(srvData.lv + 1);
            return (float)exp / (float)nextNeedExp;
        }
        else
        {
            var exp = 0;
            int nextNeedExp = GetNeedExpByLv(srvData.lv + 1);
            return (float)exp / (float)nextNeedExp;
        }
	}

	public override void UpgradeEquipment (EquipmentType t, int toLv){
		// Equipment slots are stored at index type - 1, so EquipmentType values start at 1.
		var currInfo = GetEquipmentLevelInfo (t, srvData.equips[(int)t-1]);
		var toInfo = GetEquipmentLevelInfo (t, toLv);
		srvData.equips[(int)t-1] = toLv;
		roleAttr.battlePower = CalcBattlePower ();
	}

	public RoleAttribute CompareWithEquipment(EquipmentType t, int fromLv, int toLv){
		var attr = new RoleAttribute ();
		var fromInfo = GetEquipmentLevelInfo (t, fromLv);
		var toInfo = GetEquipmentLevelInfo (t, toLv);
		// Each stat is the difference between the two level rows, so a downgrade gives negative
		// values.
		attr.maxHp = toInfo.hp - fromInfo.hp;
		attr.defense = toInfo.def - fromInfo.def;
		attr.critRate = toInfo.crit - fromInfo.crit;
		attr.reloadSpeedFactor = toInfo.reload_speed - fromInfo.reload_speed;
		attr.propCdFactor = toInfo.prop_cold - fromInfo.prop_cold;
		attr.propStrength = toInfo.prop_strength - fromInfo.prop_strength;
		attr.moveSpeedFactor = toInfo.move_speed - fromInfo.move_speed;
		attr.hitRate = toInfo.hit_ratio - fromInfo.hit_ratio;
		attr.hurtAvoid = toInfo.hurt_avoid - fromInfo.hurt_avoid;
		attr.atkInterval = toInfo.atk_interval - fromInfo.atk_interval;

		// Example: going from level 2 to 5 adds 150.
		attr.battlePower = (toLv - fromLv) * 50;
		return attr;
	}

	protected override float CalcBattlePower ()
	{
		float power = 0.0f;

		// Needs userRoleBaseInfo set, which Init does through ReCalcRoleInfo. Example: atk 100 and
		// equipment levels 2 and 3 give 100 + 250 = 350.
		power = userRoleBaseInfo.atk;
		for (int i = 0; i < srvData.equips.Length; i++) {
			power += srvData.equips[i] * 50;
		}

		return power;
	}

	private void UpdateRoleBaseInfo(){
		if (userRoleBaseInfo != null) {
			roleAttr.maxHp -= userRoleBaseInfo.hp;
			roleAttr.defense -= userRoleBaseInfo.def;
		}

		userRoleBaseInfo =  DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", srvData.lv);
		roleAttr.maxHp += userRoleBaseInfo.hp;
		roleAttr.defense += userRoleBaseInfo.def;
	}

	private void ReCalcRoleInfo(){
		// Clears roleAttr first, so the level base is added to zeroed stats.
		roleAttr.ResetData ();

		userRoleBaseInfo =  DAO<ActorLevel>.GetInfoWithCondition("ActorLevel", "lv", srvData.lv);
		roleAttr.maxHp += userRoleBaseInfo.hp;
		roleAttr.defense += userRoleBaseInfo.def;
	
		for (int i = 0; i < srvData.equips.Length; i++) {
			var info = GetEquipmentLevelInfo ((EquipmentType)(i+1), srvData.equips [i]);
		}
		roleAttr.battlePower = CalcBattlePower ();
	}
}
