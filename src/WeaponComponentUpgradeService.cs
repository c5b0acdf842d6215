/*
 * Handles two client requests against local tables and returns each result through
 * DataManager.handleData with an "ec" code and, on success, a "sync" object. One request upgrades
 * one of six parts of a player weapon and the other raises the star level of a weapon or skill
 * card by consuming matching copies. Both services are lazily created singletons reached through
 * Instance. A part upgrade runs in two steps: WeaponComponentUpgrade charges the cost, then either
 * calls WeaponComponentUpgradeCompletet directly or, when the part row has a positive time, passes
 * the work to WeaponPartUpgradeManager.Upgrade. The completion step raises the stored part level.
 */
using UnityEngine;
using Ixvovik;
using LitJson;
using System;
using System.Collections.Generic;


/**
 * 武器零件改造
 *
 * CostType:  0 金币，1 钻石，2、3 花费钻石完成改造
 */
public class WeaponComponentUpgradeService {

	private static WeaponComponentUpgradeService _instance =null;

    public WeaponComponentUpgradeService()
    {

    }

    /// <summary>
    /// Creates the shared instance on the first read and returns that same object on every later
    /// read.
    /// </summary>
    public static WeaponComponentUpgradeService Instance
    {
        get
        {
            if (_instance == null)
                _instance = new WeaponComponentUpgradeService();
            return _instance;
        }
    }

/////////////////////////////////////////////// 改造（开始）///////////////////////////////////////////////////


    public void WeaponComponentUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        // Every early exit sends only an "ec" code through handleData, with no sync. Only the path
        // that reaches the end sends the money row together with ec 0.
        JsonData data = new JsonData();
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);  // 角色id
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);    // 武器id
        string part = string.Empty;
        requestParam.TryGetValue("part", out part);    // 零件类别
        string cost_type = string.Empty;
        requestParam.TryGetValue("CostType", out cost_type);    // 消耗类型

        // 过滤
        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(part) || string.IsNullOrEmpty(cost_type))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // Convert.ToInt32 throws a FormatException on non-numeric text, so a malformed parameter
        // escapes as an exception instead of returning an error code.
        int playerId = Convert.ToInt32(pid);
        int playerWeaponId = Convert.ToInt32(id);
        int partOrder = Convert.ToInt32(part);
        int costType = Convert.ToInt32(cost_type);

        // 判断是否已领取的武器
        T_PlayerWeapon pw_entity = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", playerWeaponId });

        // id
        int upgardeId = 0;
        // If the weapon row is missing, or the part is not 0 to 5, upgardeId stays 0, and the
        // part-table lookup below runs with id 0.
        if (pw_entity != null)
        {
            // The part-table id packs the weapon, the part and the next level. For example,
            // weaponId 12, part 3 and lvPrecise 2 give 12*100 + 3*10 + 2 + 1 = 1233.
            // WeaponComponentUpgradeCompletet rebuilds the same id after it raises the level.
            switch (partOrder)
            {
                case 0:
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvCrit + 1;
                    break;
                case 1:
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvRof + 1;
                    break;
                case 2:
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvAmmo + 1;
                    break;
                case 3:
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvPrecise + 1;
                    break;
                case 4:
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvPenetrate + 1;
                    break;
                case 5:
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvRecoil + 1;
                    break;
            }
        }

        // Reads the part row for the next level, which supplies cost_gold, cost_gem, time and
        // Level.
        WeaponPartInfo wpi_entity = DAO<WeaponPartInfo>.GetInfoWithCondition("WeaponPartInfo", new object[] { "id", upgardeId });
        if (wpi_entity == null)
        {
            data["ec"] = 401;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        // Stops with ec 405 when the target row's Level is 6 or more, so nothing is charged.
        if (wpi_entity.Level >= 6)
        {
            data["ec"] = 405;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // The money row is keyed by player_id, while the weapon row above is keyed by the weapon's
        // own row id.
        T_PlayerMoney pm_entity = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", new object[] { "player_id", playerId });

        if (pm_entity == null && pw_entity == null)
        {
            data["ec"] = 401;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        WeaponData pwd_entity;
        // weaponDict is keyed by the player weapon id. The two paid branches below need an entry
        // there and return 401 without one.
        StorageManager.Instance.weaponDict.TryGetValue(playerWeaponId, out pwd_entity);

        // CostType 0 pays with gold and 1 with diamonds, both from the part row. CostType 2 and 3
        // pay a diamond amount taken from the request's NeedJewel. Any other value skips every
        // branch but still reaches the sync and the daily-task count below.
        if (costType == 0)   // 金币
        {
            // The price is subtracted on the loaded money row before the balance test, so the row
            // is already lowered when ec 104 is returned.
            pm_entity.Gold -= wpi_entity.cost_gold;
            if (pm_entity.Gold < 0)
            {
                data["ec"] = 104;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
            if (pwd_entity != null)
            {
                // A time of zero or less finishes the part right away through the completion
                // method. A positive time goes to WeaponPartUpgradeManager.Upgrade instead.
                if (wpi_entity.time <= 0)
                {
                    Dictionary<string, string> paramUpgadeCompletet = new Dictionary<string, string>();
                    paramUpgadeCompletet.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id + "");
                    paramUpgadeCompletet.Add("id", id);
                    paramUpgadeCompletet.Add("part", partOrder.ToString());
                    WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(requestParam, (jsonData) => { });
                }
                else
                {
                    // The same manager call appears in the diamond branch and the CostType 2
                    // branch, each with a 0 argument and an empty callback.
                    WeaponPartUpgradeManager.Instance.Upgrade(playerWeaponId, partOrder, 0, () => { });
                }
            }
            else
            {
                data["ec"] = 401;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
        }
        else if (costType == 1)   // 钻石
        {
            // Same order as the gold branch: subtract cost_gem first, then return ec 105 if the
            // diamond balance went negative.
            pm_entity.Diamond -= wpi_entity.cost_gem;
            if (pm_entity.Diamond < 0)
            {
                data["ec"] = 105;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
            if (pwd_entity != null)
            {
                if (wpi_entity.time <= 0)
                {
                    Dictionary<string, string> paramUpgadeCompletet = new Dictionary<string, string>();
                    paramUpgadeCompletet.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id + "");
                    paramUpgadeCompletet.Add("id", id);
                    paramUpgadeCompletet.Add("part", partOrder.ToString());
                    // Completion here passes the freshly built map, whose pid comes from
                    // UserRoleManager's current role and not from the request.
                    WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(paramUpgadeCompletet, (jsonData) => { });
                }
                else
                {
                    WeaponPartUpgradeManager.Instance.Upgrade(playerWeaponId, partOrder, 0, () => { });
                }
            }
            else
            {
                data["ec"] = 401;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
        }
        else if (costType == 2)
        {
            // Marks the current part row complete in WeaponPartUpgradeManager before the diamonds
            // are taken and before the completion call.
            WeaponPartUpgradeManager.Instance.SetCompleteUpgrade(wpi_entity.id);
            string NeedJewel = string.Empty;
            requestParam.TryGetValue("NeedJewel", out NeedJewel);    // 所需钻石
            int NeedJewelInt = Convert.ToInt32(NeedJewel);
            // The deducted amount comes from the NeedJewel request parameter, not from the part
            // row. An empty value converts to 0 through Convert.ToInt32.
            pm_entity.Diamond -= NeedJewelInt;
            Dictionary<string, string> paramUpgadeCompletet = new Dictionary<string, string>();
            paramUpgadeCompletet.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id + "");
            paramUpgadeCompletet.Add("id", id);
            paramUpgadeCompletet.Add("part", partOrder.ToString());
            // CostType 2 still branches on the row's time, while CostType 3 below always calls the
            // completion method.
            if (wpi_entity.time <= 0)
            {
                WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(requestParam, (jsonData) => { });
            }
            else
            {
                WeaponPartUpgradeManager.Instance.Upgrade(playerWeaponId, partOrder, 0, () => { });
            }
        }
        else if (costType == 3)
        {
            // Same steps as CostType 2, except that the completion method is called whatever the
            // part row's time.
            WeaponPartUpgradeManager.Instance.SetCompleteUpgrade(wpi_entity.id);
            string NeedJewel = string.Empty;
            requestParam.TryGetValue("NeedJewel", out NeedJewel);    // 所需钻石
            int NeedJewelInt = Convert.ToInt32(NeedJewel);
            pm_entity.Diamond -= NeedJewelInt;
            Dictionary<string, string> paramUpgadeCompletet = new Dictionary<string, string>();
            paramUpgadeCompletet.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id + "");
            paramUpgadeCompletet.Add("id", id);
            paramUpgadeCompletet.Add("part", partOrder.ToString());
            WeaponComponentUpgradeService.Instance.WeaponComponentUpgradeCompletet(requestParam, (jsonData) => { });
        }

        // 组装sync
        JsonData sync = new JsonData();
        // Only the money row goes into the update list. The weapon row is synced by the completion
        // method's own response, and the delete object is created but never attached.
        JsonData update = new JsonData();
        JsonData delete = new JsonData();

        JsonData pmSync = new JsonData();
        pmSync["tbl"] = Constant.tbl_player_money;
        // pm_entity.ToString() supplies the row data as the entity class formats it.
        pmSync["data"] = pm_entity.ToString();

        update.Add(pmSync);
        sync["update"] = update;
        data["sync"] = sync;
        data["ec"] = 0;

        // Adds one WeaponUpgrade step to the daily tasks. Its callback sends
        // UIEventKeyDef.UI_DailyTask_Red.
        DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.WeaponUpgrade, 1, (jason) =>
        {
            EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
        });

        // The caller's succ receives the result of this call; the completion calls above are given
        // empty callbacks.
        DataManager.Instance.handleData(data, true, false, succ);
    }
/////////////////////////////////////////////// 改造（结束）///////////////////////////////////////////////////

/////////////////////////////////////////////// 改造完成（开始）///////////////////////////////////////////////////

    public void WeaponComponentUpgradeCompletet(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        // Completes a part upgrade by raising the stored level of one part. It only needs pid, id
        // and part, so it can be called both from WeaponComponentUpgrade and on its own.
        JsonData data = new JsonData();
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);  // 角色id
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);    // 武器id
        string part = string.Empty;
        requestParam.TryGetValue("part", out part);    // 零件部件

        // 过滤
        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(part))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // pid is required by the check above but is not used further in this method.
        int playerId = Convert.ToInt32(pid);
        int playerWeaponId = Convert.ToInt32(id);
        int partOrder = Convert.ToInt32(part);

        // 判断是否已领取的武器
        T_PlayerWeapon pw_entity = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", playerWeaponId });
        // Unlike the start method, a missing weapon row stops here with ec 401 before any id is
        // computed.
        if (pw_entity == null)
        {
            data["ec"] = 401;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // partLv stays 0 for a part outside 0 to 5, so such a request passes the level cap check
        // and syncs the unchanged row.
        int partLv = 0;

        // id
        int upgardeId = 0;
        if (pw_entity != null)
        {
            // Each case raises the level first and then builds the id without the +1. This yields
            // the same id the start method looked up, for example lvPrecise 2 becomes 3, giving
            // 12*100 + 30 + 3 = 1233.
            switch (partOrder)
            {
                case 0:     //	暴击
                    pw_entity.lvCrit++;
                    partLv = pw_entity.lvCrit;
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvCrit;
                    break;
                case 1:  //  射速
                    pw_entity.lvRof++;
                    partLv = pw_entity.lvRof;
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvRof;
                    break;
                case 2:    //  弹量
                    pw_entity.lvAmmo++;
                    partLv = pw_entity.lvAmmo;
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvAmmo;
                    break;
                case 3:    //	精准
                    pw_entity.lvPrecise++;
                    partLv = pw_entity.lvPrecise;
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvPrecise;
                    break;
                case 4:    //    穿透
                    pw_entity.lvPenetrate++;
                    partLv = pw_entity.lvPenetrate;
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvPenetrate;
                    break;
                case 5:    //    后座
                    pw_entity.lvRecoil++;
                    partLv = pw_entity.lvRecoil;
                    upgardeId = pw_entity.weaponId * 100 + partOrder * 10 + pw_entity.lvRecoil;
                    break;
            }
        }

        // Marks that packed id complete in the upgrade manager whatever the cap check below
        // decides.
        WeaponPartUpgradeManager.Instance.SetCompleteUpgrade(upgardeId);


        // The level has already been raised in memory, so a part reaching 7 returns ec 405 and
        // sends no weapon sync.
        if (partLv >= 7)
        {
            data["ec"] = 405;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // 组装sync
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        JsonData delete = new JsonData();

        // The weapon row, with its new part level, is the only entry in the update list.
        JsonData pwSync = new JsonData();
        pwSync["tbl"] = Constant.tbl_player_weapon;
        pwSync["data"] = pw_entity.ToString();

        update.Add(pwSync);
        sync["update"] = update;
        data["sync"] = sync;
        data["ec"] = 0;
        DataManager.Instance.handleData(data, true, false, succ);
    }
/////////////////////////////////////////////// 改造完成（结束）///////////////////////////////////////////////////


}



/**
 * 武器升星 
 */
public class WeaponStarUpgradeService
{
	/// <summary>
	/// Backing field for Instance, set on its first read.
	/// </summary>
	private static WeaponStarUpgradeService _instance =null;

	public WeaponStarUpgradeService()
	{
	}

	public static WeaponStarUpgradeService Instance
	{
		get
		{
			if (_instance == null)
				_instance = new WeaponStarUpgradeService();
			return _instance;
		}
	}
	
	/**
     *  处理武器升星
     */

    public void weaponStarUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
	{	
		// Params: id is the target row id, weapon_type is 0 for a player weapon or 1 for a skill
		// card, and consume lists the row ids to use up. Steps run in this order: validate,
		// gather, total experience, charge gold, promote, then build the sync.
		JsonData data = new JsonData();
		string id = string.Empty;
		requestParam.TryGetValue("id", out id);
        string consume = string.Empty;
        requestParam.TryGetValue("consume", out consume);
		string weapon_type = string.Empty;
		requestParam.TryGetValue ("weapon_type", out weapon_type);
		
		// The three parameters are checked with ToolUtil.isEmpty. int.Parse below throws on
		// non-numeric text.
		if(ToolUtil.isEmpty(id)|| ToolUtil.isEmpty(consume)|| ToolUtil.isEmpty(weapon_type)){                        
                data["ec"] = 10000;
				DataManager.Instance.handleData(data,true,false, succ);
				return;
		}            
		
        int idInt = int.Parse(id);
		int weaponType = int.Parse (weapon_type);
	    // consume is split into a map by ToolUtil.SplitByEquals. Only its keys, parsed as row ids
	    // in getWeaponList, are used; its values are ignored.
	    Dictionary<string, string> paraMap=ToolUtil.SplitByEquals(consume);
		T_PlayerWeapon pw_entity = null;
		T_PlayerSkill pse_entity=null;
		int pid=0;//玩家id
		int wid=0;//武器或技能id
		int star=0;//武器或技能星级
		// A weapon_type other than 0 or 1 loads neither row and ends with ec 401 below.
		if(weaponType==0)
		{
			pw_entity = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", idInt });
		}
		else if(weaponType==1)
		{
			pse_entity = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", new object[] { "id", idInt });
		}
	
		if (pw_entity == null&&pse_entity==null) {
				data["ec"] = 401;
				DataManager.Instance.handleData(data,true,false, succ);
				return;
		}

		// pid, wid and star come from whichever row was loaded. wid is the weapon id for weapons
		// and the skill id for skill cards.
		if(weaponType==0)
		{
			pid=pw_entity.playerId;
			wid=pw_entity.weaponId;
			star=pw_entity.star;
		}
		else if(weaponType==1)
		{
			pid=pse_entity.playerId;
			wid=pse_entity.skillId;
			star=pse_entity.star;
		}
		// For skill cards, the weapon limits come from the WeaponInfo row named by the skill's
		// SkillBase weaponId.
		WeaponInfo wi_entity = DAO<WeaponInfo>.GetById(weaponType == 1 ? DAO<SkillBase>.GetById(wid).weaponId : wid);
		
		if(wi_entity == null)
		{
			data["ec"] = 10000;
			DataManager.Instance.handleData(data,true,false, succ);
			return;
		}
		
		// ec 407 when the current star already meets the weapon's star_max. The lowered cap from
		// decrease_Maxstar is only applied during promotion.
		if (wi_entity!= null && star >= wi_entity.star_max)
		{
			data["ec"] = 407;
			DataManager.Instance.handleData(data,true,false, succ);
			return;
		}
		//获取提供的经验的武器列表
		 List<T_PlayerWeapon> weaponlist = new List<T_PlayerWeapon> ();
		 List<T_PlayerSkill> skilllist = new List<T_PlayerSkill> ();
		 // Fills only the list that matches weaponType. Ids whose rows are missing are skipped,
		 // and the count check below catches that.
		 getWeaponList(paraMap, weaponlist,skilllist, weaponType);
		//验证
		if (weaponType == 0) {
			// ec 408 if any consumed id did not resolve to a row. For example, three ids with two
			// rows found gives 2 < 3.
			if (weaponlist.Count < paraMap.Count) {
				data["ec"] = 408;
				DataManager.Instance.handleData(data,true,false, succ);
				return;
			}
			//判断基座武器和消耗武器是否是同一把武器
			foreach (T_PlayerWeapon per in weaponlist) {
				// Every consumed weapon must share the target's weaponId and belong to the same
				// player, otherwise ec 410.
				if (per.weaponId!=wid||per.playerId!=pid) {
					data["ec"] = 410;
					DataManager.Instance.handleData(data,true,false, succ);
					return;
				}
			}
		} else {
			// Same two checks as the weapon branch, applied to skill cards and their skillId.
			if (skilllist.Count < paraMap.Count) {
				data["ec"] = 408;
				DataManager.Instance.handleData(data,true,false, succ);
				return;
			}
            //判断基座武器和消耗武器是否是同一把武器
            foreach (T_PlayerSkill per in skilllist) {
                if (per.skillId!=wid||per.playerId!=pid) {
                    data["ec"] = 410;
                    DataManager.Instance.handleData(data,true,false, succ);
                    return;
                }
            }
		}
			
        //计算获取的经验值
        int addExp=computeWeaponProvideExp(weaponlist,skilllist, weaponType);

		//获取金币
		int gold= addExp*100/2;
		// The gold price is addExp*100/2, so 30 experience costs 1500 gold. The check runs before
		// any change, so a shortfall (ec 104) leaves the target row as it was.
		T_PlayerMoney pm_entity = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, new object[] { "player_id", pid });
		if (gold > pm_entity.Gold) {
			 data["ec"] = 104;
			DataManager.Instance.handleData(data,true,false, succ);
			return;
		}
		//执行升星升级
        weaponPromoteUpgrade(pw_entity,addExp, pse_entity,weaponType);
        //扣除金币
		int leftGold = pm_entity.Gold - gold;
		// Gold is taken only after weaponPromoteUpgrade has updated the target row's star and
		// starExp.
		pm_entity.Gold = leftGold;

        data["ec"] = 0;
        // The returned object already holds the target row under "update" and, when any were
        // consumed, the used rows under "delete".
        JsonData dataMap = getWeaponStarPromoteSyncMap(pw_entity, pse_entity,weaponlist, skilllist,weaponType);
        JsonData syncMap = new JsonData();
        syncMap["tbl"] = Constant.tbl_player_money;
        syncMap["data"] = pm_entity.ToString();
        // The money row is appended to the same update array, so one sync carries both the target
        // row and the new balance.
        JsonData tmpUpdate = dataMap["update"];
        tmpUpdate.Add(syncMap);

		data["sync"] = dataMap;


        DataManager.Instance.handleData(data,true,false, succ);
        return;
	}


    /// <summary>
    /// 封装同步map
    /// </summary>
    /// <param name="pwe"></param>
    /// <param name="weaponlist"></param>
    /// <returns></returns>
    private JsonData getWeaponStarPromoteSyncMap(T_PlayerWeapon pwe,T_PlayerSkill pse, List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int type)
    {
        //封装上行数据
        JsonData dataMap = new JsonData();
        // deleteMap starts as an untyped JsonData and becomes an array only when a first entry is
        // added.
        JsonData updateMap = new JsonData();
        JsonData deleteMap = new JsonData();
        // Only the list matching type is used. Any type other than 0 or 1 returns an empty update
        // list.
        if (type == 0)
        {
            //记录武器数据同步
            JsonData weaponSyncMap = new JsonData();
            weaponSyncMap["tbl"] = Constant.tbl_player_weapon;
            weaponSyncMap["data"] = pwe.ToString();
            updateMap.Add(weaponSyncMap);

            // Each consumed row is listed under delete with the same table name as the target.
            if (weaponlist.Count > 0)
            {
                foreach (T_PlayerWeapon per in weaponlist)
                {
                    JsonData dwsyncMap = new JsonData();
                    dwsyncMap["tbl"] = Constant.tbl_player_weapon;
                    dwsyncMap["data"] = per.ToString();
                    deleteMap.Add(dwsyncMap);
                }
            }
        }
        else if (type == 1)//1为技能卡
        {
            //记录技能卡数据同步
            JsonData skillSyncMap = new JsonData();
            skillSyncMap["tbl"] = Constant.tbl_player_skill;
            skillSyncMap["data"] = pse.ToString();
            updateMap.Add(skillSyncMap);
            if (skilllist.Count > 0)
            {
                foreach (T_PlayerSkill per in skilllist)
                {
                    JsonData dsSyncMap = new JsonData();
                    dsSyncMap["tbl"] = Constant.tbl_player_skill;
                    dsSyncMap["data"] = per.ToString();
                    deleteMap.Add(dsSyncMap);
                }
            }
        }
        dataMap["update"] = updateMap;
        // Checks whether deleteMap holds entries by round-tripping it through JSON into a list.
        // "delete" is set only when that list has at least one item.
        List<JsonData> deleteList = JsonMapper.ToObject<List<JsonData>>(deleteMap.ToJson());
        if (deleteList != null && deleteList.Count > 0)
        {
            dataMap["delete"] = deleteMap;
        }
        return dataMap;
    }
    /// <summary>
    /// 获取提供的武器列表
    /// </summary>
    /// <param name="paraMap"></param>
    /// <param name="weaponlist"></param>
    /// <returns></returns>
    private void getWeaponList(Dictionary<string, string> paraMap, List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int weaponType)
    {
        // Each key is parsed as a row id, and rows are loaded from player_weapon or player_skill
        // according to weaponType.
        foreach (KeyValuePair<string, string> pair  in paraMap)
        {
            int pwidInt = int.Parse(pair.Key);
            if (weaponType == 0)
            {
                T_PlayerWeapon per  = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", new object[] { "id", pwidInt });
                // A missing row is skipped silently, which leaves the list shorter than the map
                // for the caller's count check.
                if (per != null)
                {
                    weaponlist.Add(per);
                }
            }
            else if (weaponType == 1)
            {
                T_PlayerSkill pse = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", new object[] { "id", pwidInt });
                if (pse != null)
                {
                    skilllist.Add(pse);
                }
            }
        }
    }
    /// <summary>
    /// 计算提供的经验值,根据星级和评级
    /// </summary>
    /// <param name="weaponlist"></param>
    /// <returns></returns>
    private int computeWeaponProvideExp(List<T_PlayerWeapon> weaponlist, List<T_PlayerSkill> skilllist, int weaponType)
    {
        // Returns 0 for an empty list. Otherwise each consumed row adds its own star's star_exp
        // times its appraisal's appraise_ratio, truncated per row.
        int addExp = 0;

        if (weaponType == 0)
        {
            if (weaponlist == null || weaponlist.Count == 0)
            {
                return addExp;
            }
            foreach (T_PlayerWeapon wp in weaponlist)
            {
                //提供经验值
                int star_exp = DAO<WeaponStar>.GetInfoWithCondition("WeaponStar", new object[] { "id", wp.star }).star_exp;
                // For example, a row at star 2 with star_exp 20 and appraise_ratio 1.5 adds
                // (int)30.0 = 30.
                float appraise_ratio = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", wp.appraise }).appraise_ratio;
                addExp += (int)(star_exp * appraise_ratio);
            }
        }
        else if (weaponType == 1)
        {
            if (skilllist == null || skilllist.Count == 0)
            {
                return addExp;
            }
            foreach (T_PlayerSkill skill in skilllist)
            {
                //提供经验值
                int star_exp = DAO<WeaponStar>.GetInfoWithCondition("WeaponStar", new object[] { "id", skill.star }).star_exp;
                float appraise_ratio = DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", skill.appraise }).appraise_ratio;
                addExp += (int)(star_exp * appraise_ratio);
            }
        }
        return addExp;
    }
	
	
	/**
     * 升星升级处理
     * @return
     */
    private int weaponPromoteUpgrade(T_PlayerWeapon pw_entity,int addExp, T_PlayerSkill pse,int type)
	{
        //获取武器原来经验，星级
        int exp = 0;
		// Works on the target row in place and leaves the saving to the sync built by the caller.
		// The int return value is always 0 and the caller ignores it.
		int star=0;
		int weaponid=0;

		float ratio = 0f;
		int decrease_star=0;
		WeaponAppraise wa_entity=null;
		// The appraisal row comes from the target's own appraise value and sets both the
		// experience ratio and decrease_Maxstar.
		if (type == 0)
		{
			wa_entity =  DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", pw_entity.appraise });
			exp=pw_entity.starExp ;
			star = pw_entity.star;
			weaponid=pw_entity.weaponId;
		}
		else if (type == 1)
		{
			wa_entity =  DAO<WeaponAppraise>.GetInfoWithCondition("WeaponAppraise", new object[] { "id", pse.appraise });
			exp=pse.starExp ;
			star=pse.star ;
		    weaponid=pse.skillId;
		}

		// With no appraisal row, ratio stays 0 and no star cap reduction applies.
		if (wa_entity != null)
		{
		    ratio = wa_entity.appraise_ratio;
	    	decrease_star = wa_entity.decrease_Maxstar;
		}
		//最大星级
        int star_max = DAO<WeaponInfo>.GetById (weaponid).star_max - decrease_star;
        // The effective cap is WeaponInfo star_max minus decrease_Maxstar, looked up by weaponid,
        // which holds the skill id for skill cards. The first threshold comes from the WeaponStar
        // row at the current star.
        WeaponStar ws_entity =DAO<WeaponStar>.GetById(star);

        // The threshold is promote_exp scaled by the appraisal ratio and truncated, for example 50
        // * 1.2 = 60.
        int promoteExp = (int)(ws_entity.promote_exp * ratio);

		// The new experience is added to the experience left over from earlier upgrades.
		exp += addExp;
		int addStar = 0;
		//有可能连升2级甚至多级
		while (exp >= promoteExp) {
			// Each pass spends one threshold and gains one star, so large experience can give
			// several stars. For example, star 2 with exp 110 and threshold 60 leaves 50; if star
			// 3's threshold is 96, the loop stops at star 3 with 50 left.
			exp -= promoteExp;
			addStar++;
            //升级完成
            if (star + addStar >= star_max)
			{
				// At the effective cap, leftover experience is dropped and starExp is stored as 0.
				exp = 0;
				break;
			}
            // The next threshold comes from the WeaponStar row of the newly reached star.
            ws_entity = DAO<WeaponStar>.GetById(star + addStar);
            promoteExp = (int)(ws_entity.promote_exp * ratio);
        }
		// Writes the final star and leftover experience back to whichever entity type was
		// promoted.
		if (type==0) {
			pw_entity.star=star + addStar;
			pw_entity.starExp=exp;
		} else if (type==1) {
			pse.star=star + addStar;
			pse.starExp=exp;
		}
		return 0;
	}
}
