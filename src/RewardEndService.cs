/*
 * Settles the end of a reward-mode stage from a client-style request dictionary and builds the
 * response envelope that DataManager.handleData receives. stageEnd checks the required fields and
 * that the player owns enough of each used prop. On a win it pays gold and experience, records
 * stars and score, and applies random drops and the stage's six award strings through
 * modifyDropItemNum, which changes rows held in per-table dictionaries. getStageEndSyncData then
 * turns those rows into "update"/"delete" sync entries, and AtmAward updates the ATM module status
 * before the response goes out. On a loss only the kill bonus is paid and the used props are
 * deducted.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using UnityEngine;

/// <summary>
/// Stateless apart from the lazily created shared instance; every call to stageEnd builds its own
/// dictionaries and passes them down to the helper methods.
/// </summary>
public class RewardEndService
{
	//关卡结束动画结束时使用数据及相关操作
	private static System.Action<LitJson.JsonData> _endSceneFromStartSceneCallBack = null;
	private static System.Action<LitJson.JsonData> _endSceneFromResuneBattleSceneCallBack = null;
	private static System.Action<LitJson.JsonData> _storySceneEnd4FromStartSceneCallBack = null;
	private static System.Action<LitJson.JsonData> _storySceneEnd4FromResumeBattleSceneCallBack = null;
	private static System.Action<LitJson.JsonData> _storySceneEnd35FromStartSceneCallBack = null;
	private static System.Action<LitJson.JsonData> _storySceneEnd35FromResumeBattleSceneCallBack = null;
	private static System.Action<LitJson.JsonData> _whiteAnimationOverCallBack = null;
	private static System.Action<LitJson.JsonData> _storySceneEnd65CallBack = null;
	
	/// <summary>
	/// Backing field for Instance, created on first read.
	/// </summary>
	private static RewardEndService _instance = null;

	/// <summary>
	/// Lazily creates the single instance on first access and returns the same object afterwards.
	/// </summary>
	public static RewardEndService Instance {
		get {
			if (_instance == null) {
				_instance = new RewardEndService();
			}
			return _instance;
		}
	}

	/// <summary>
	/// 关卡结束，上传数据
	/// 	数据库
	/// 		1. 金钱数量 player_money--已改
	/// 		2. 道具数量 player_consumable--已改
	/// 		3. 材料数量 player_material--已改
	/// 		4. 碎片数量 player_fragment--已改
	/// 		5. 武器数量 player_weapon--已改
	/// 		6. 技能数量 player_skill--已改
	/// 		7. 武将经验 player--已改
	/// 		8. 提升关卡星级和最高分数 player_stage_level--已改
	///     9. 通关减少1次挑战次数---已改
	///     10.练功房boss,战旗boss进度解锁表 -- 改
	/// 	redis
	/// 		1. 男武将人数 sys--已改
	/// 		2. 女武将人数 sys--已改
	/// 		3. 击杀数量 sys--无改
	/// 	更新成就
	/// 		1. 爆头击杀 achieve_headshot--改
	/// 		2. 击杀敌人 achieve_kill_enemy--改
	/// 		3. 完成日常任务 achieve_finish_dailytask--无改
	/// 		4. pve通关 achieve_complete_pve_level--改
	/// 	已经掉落的道具
	/// 		1. 掉落道具 根据ai的pkgid计算
	/// </summary>
	/// <param name="customData">Custom data.</param>
	/// <param name="succ">Succ.</param>
	/// <param name="fail">Fail.</param>
	/// <param name="sysFail">Sys fail.</param>
	public void stageEnd (Dictionary<string, string> requestParam, System.Action<LitJson.JsonData> succ, 
	                             System.Action<int> fail = null, System.Action<int> sysFail = null)
	{
		// Response envelope: "ec" carries the result code (0 on success), "data" the awards and
		// "sync" the table rows to persist; every early return sends it with only "ec" set.
		JsonData jdUp = new JsonData ();
#region  取出请求数据并校验

		// TryGetValue leaves a field null when its key is absent; score, hs, kills, killgem, fid
		// and props are not in the required check, and Convert.ToInt32 turns a null string into 0
		// for the ones converted later.
		string lvId;
		requestParam.TryGetValue ("id", out lvId);
		string win;
		requestParam.TryGetValue ("win", out win);	
		string resultStr;
		requestParam.TryGetValue ("result", out resultStr);
		string scoreStr;
		requestParam.TryGetValue ("score", out scoreStr);
		string hsStr;
		requestParam.TryGetValue ("hs", out hsStr);
		string pid;
		requestParam.TryGetValue ("pid", out pid);
		string killsStr;
		requestParam.TryGetValue ("kills", out killsStr);
		string killgemStr;
		requestParam.TryGetValue ("killgem", out killgemStr);
		string fid;
		requestParam.TryGetValue ("fid", out fid);
		string propsUsedStr;
		requestParam.TryGetValue ("props", out propsUsedStr);
		string killAward;
		requestParam.TryGetValue ("killAward", out killAward);
		string shootChestKill;
		requestParam.TryGetValue ("chestkill", out shootChestKill);
		string limbaKill;
		requestParam.TryGetValue ("limbakill", out limbaKill);
		string killedThingsStr;
		requestParam.TryGetValue ("mk1", out killedThingsStr);
		string holdBreathStr;
		requestParam.TryGetValue ("HoldBreath", out holdBreathStr);
		// Any missing or empty required field ends the call with code 10000 before any row is
		// read.
		if (string.IsNullOrEmpty (lvId) || string.IsNullOrEmpty (win) || string.IsNullOrEmpty (resultStr)
		    || string.IsNullOrEmpty (pid) || string.IsNullOrEmpty (killAward) || string.IsNullOrEmpty (killedThingsStr)
			|| string.IsNullOrEmpty (shootChestKill) || string.IsNullOrEmpty(limbaKill) || string.IsNullOrEmpty(holdBreathStr)) {
			jdUp ["ec"] = 10000;
			DataManager.Instance.handleData (jdUp, true, false, succ);
			return;
		}

		// Convert.ToInt32 throws on a non-numeric pid; a numeric id with no player row returns
		// code 2.
		int playerId = System.Convert.ToInt32 (pid);
		T_Player pl = DAO<T_Player>.GetInfoWithCondition("player", new object[]{"id",playerId});
		if (pl == null) {
			jdUp ["ec"] = 2;
			DataManager.Instance.handleData (jdUp, true, false, succ);
			return;
		}

		// The five dictionaries collect every row changed during settlement, keyed by prop id
		// string (weapons and skills by their generated row id), so repeated awards of one item
		// update a single row and getStageEndSyncData can emit each row once.
		T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", new object[]{"player_id",playerId});
		Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable>();
		Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial>();
		Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment>();
		Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon>();
		Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill>();
		#endregion
		//客户端无关卡表 不校验玩家是否持有该关卡

		//当前已解锁的最后一个普通关卡id
		int maxWonStageLevelId = StageManager.Instance.GetMaxStageLevelIdWinned();
		//1.1使用道具校验
		Dictionary<string, string> propsDic = ToolUtil.SplitByEquals(resultStr);
		// Both strings go through ToolUtil.SplitByEquals into key/value pairs; each result value
		// is further split by splitByOr into an int list.
		Dictionary<string, string> killAwardDic = ToolUtil.SplitByEquals(killAward);
		Dictionary<string, List<int>> finalDic = new Dictionary<string, List<int>>();
		// Each list must hold at least three ints, because index 2 is read as the star flag when
		// stars are counted and stored.
		foreach (string key in propsDic.Keys) {
			string val;
			propsDic.TryGetValue(key, out val);
			List<int> PropList = ToolUtil.splitByOr(val);
			finalDic.Add(key, PropList);
		}
			
		// The stage row used for rewards (gold base, exp, award strings, series, ATM amounts) is
		// the last unlocked level of the newest unlocked chapter; the request's id is only checked
		// for presence.
		int currChapter = StageManager.Instance.GetNewestChapterUnLocked();
		int lastLevelId = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(currChapter, ChapterType.Normal).id;
		Ixvovik.StageLevel csl = DAO<Ixvovik.StageLevel>.GetInfoWithCondition("StageLevel", 
		                                                             new object[]{"id", lastLevelId});
		//当前关卡所使用的道具集合
		Dictionary<string, string> currStageUsePropsDic = new Dictionary<string, string>();
		//key为道具id, value为数量
		List<string> propIdList = new List<string>();
		// Each props value is split on '|' and its first part is the used count; int.Parse throws
		// on a non-numeric count, and ids with a count of 0 are left out of both the check and the
		// later deduction.
		if (!ToolUtil.isEmpty(propsUsedStr)) {
			Dictionary<string, string> upds = ToolUtil.SplitByEquals(propsUsedStr);
			foreach (string updk in upds.Keys) {
				string updv = upds [updk];
				string[] updvs = updv.Split('|');
				if (int.Parse(updvs[0]) > 0) {//对于数量为0的道具不加入结束关卡时校验的集合中
					currStageUsePropsDic.Add(updk, updvs[0]);
					propIdList.Add(updk);
				}
			}
			if(currStageUsePropsDic.Count > 0) {
				Dictionary<string, T_PlayerConsumable> consumeRequestDic = new Dictionary<string, T_PlayerConsumable>();
				// Loads the player's consumable rows for the used ids into a local dictionary used
				// only for the count check; the deduction further down reads them again into
				// consumeDic.
				List<T_PlayerConsumable> consumeRequest = DAO<Ixvovik.T_PlayerConsumable>.GetInfosWithSql("select * " + 
				                                                                                    "from player_consumable " + 
				                                                                                    "where player_id="+playerId+
				                                                                                    " and prop_id in ("+JoinNumericIds(propIdList)+")");
				foreach(T_PlayerConsumable item in consumeRequest) {
					consumeRequestDic.Add(item.Prop_id.ToString(), item);
				}
				// Code 702 ends the call when checkNumEnough reports that the owned counts do not
				// cover the used counts.
				if(!ServiceUtil.Instance.checkNumEnough(currStageUsePropsDic, consumeRequestDic)) {
					jdUp ["ec"] = 702;
					DataManager.Instance.handleData (jdUp, true, false, succ);
					return;
				}
			}
		}

		// 1 takes the win branch and 0 the loss branch; any other value matches neither, so no
		// response is handed to handleData.
		int win1 = System.Convert.ToInt32 (win);
		if (win1 == 1) { //胜利
			List<T_PlayerAchivement> achievementList = new List<T_PlayerAchivement>();

			//成功通关
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.CompleteRewardMode, 1, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});

			JsonData awardsData = new JsonData();
			JsonData syncData = new JsonData();

#region 评星计算
			// The star and score record is the one for the highest won stage id taken earlier, not
			// for the stage row csl.
			T_PlayerStageLevel psl = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, 
			                                          new object[]{"player_id", playerId, "stage_level_id", maxWonStageLevelId});
			PlayerModuleStatus pms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.levelMoudle);
			// Base gold is scaled by the clearing factor of the RewardLevel row named by the level
			// module's int1 and truncated by the int cast, e.g. 101 × 1.5 = 151.5 becomes 151;
			// with no such row the base is 0, which also makes every kill bonus 0.
			int goldBase = csl.gold_base;
			RewardLevel pmsTb = DAO<RewardLevel>.GetInfoWithCondition("RewardLevel", 
			                                                                   new object[]{"id", pms.int1});
			if(pmsTb!=null){
				goldBase = (int)(goldBase*pmsTb.clearing);
			}else{
				goldBase = 0;
			}
			int KillAddGold = 0;
			// The kill bonus uses the scaled base, so it grows with the RewardLevel factor.
			JsonData killAwardsData = CalculateKillAward (killAwardDic, out KillAddGold, goldBase);
			int starcount = 0;
			// starcount is the number of result entries whose third value is 1.
			foreach (string key in finalDic.Keys) {
				List<int> val;
				finalDic.TryGetValue(key, out val);
				if(val[2] == 1){
					starcount +=1;
				}
			}
			// A missing hs value converts to 0 headshots.
			int hs = System.Convert.ToInt32 (hsStr);
#endregion

			//计算杀敌奖励，如果有杀敌奖励，杀敌奖励的魔石加到金钱里面
			int gold = goldBase + KillAddGold;
			// 存放各种货币变化
			if (gold > 0) {
				// Gold and kill bonus are credited once as a single sum and reported under id
				// 900001; a total of 0 adds nothing to the awards.
				pm.addGold (gold, true);
				JsonData goldAward = new JsonData ();
				goldAward ["id"] = 900001;
				goldAward ["count"] = gold;
				awardsData.Add (goldAward);
			}
			//关卡设置为已通关
			psl.Status = 1;

			//stars可能为null
			if(string.IsNullOrEmpty(psl.Stars)){
				// With no stored stars, the current flags are stored as a JSON object of key to
				// flag.
				JsonData nowStarData = getStarJsonData(finalDic);
				psl.Stars = nowStarData.ToJson();
			} else {
				// Otherwise the stored JSON is parsed back into key to int and its 1s are counted;
				// the new flags replace it when starcount is at least that count, so a tie also
				// overwrites, e.g. stored {"a":1,"b":0} is replaced by a new run with one star.
				int nowcount = 0;
				string db_stars = psl.Stars;
				Dictionary<string, int> db_star_dic =LitJson.JsonMapper.ToObject<Dictionary<string, int>> (db_stars);
				foreach(string key in db_star_dic.Keys){
					int val;
					db_star_dic.TryGetValue(key,out val);
					if(val == 1){
						nowcount += 1;
					}
				}	
				if(starcount >= nowcount) {
					JsonData nowStarData = getStarJsonData(finalDic);
					psl.Stars = nowStarData.ToJson();
				}
			}
			//当前关卡的分数高于记录就保存
			int NowScore = System.Convert.ToInt32(scoreStr);
			// The stored score only ever rises: a lower or equal score leaves it unchanged.
			if(NowScore > psl.Score) {
				psl.Score = NowScore;
			}

#region 经验推倒
			// Stage experience is reported under id 1003 only when the stage grants a positive
			// amount.
			if (csl.exp > 0) {
				JsonData expData = new JsonData();
				expData["id"] = 1003;
				expData["count"] = csl.exp;
				awardsData.Add(expData);
				
				// preLevel must be read before addExp, which can raise pl.Level and also collects
				// achievement rows into achievementList.
				int preLevel = pl.Level;   //pre_level
				int level = pl.addExp(csl.exp,achievementList);   //cur_level
				if (level > 0) {
					//钻石
					pl.addEPByDaimond();
					int afterLevel = pl.Level;
					int totalAwardDaiond = 0;
					// A level-up pays the ActorUpgrade reward of each level gained, e.g. going
					// from 4 to 6 sums the rows with ids 5 and 6; a negative return from addExp
					// ends the call with code 5.
					for(int i=preLevel +1 ; i < afterLevel + 1 ; i++){
						ActorUpgrade act = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade",
						                                                          new object[]{"id", i});
						totalAwardDaiond += act.reward;
					}
					pm.adddDiamond(totalAwardDaiond);
				} else if (level < 0) {
					jdUp["ec"] = 5;
					DataManager.Instance.handleData (jdUp, true, false, succ);
					return;
				}
			}
#endregion

#region 更新道具数量
			//道具数量更新
			int killgem = System.Convert.ToInt32 (killgemStr);
			//部分情况下，如果不存在记录需要新建

			if (currStageUsePropsDic != null && currStageUsePropsDic.Count > 0) {
				//预先读出来的道具集合
				List<string> loadPropIdList = new List<string>();
				// consumeDic is still empty at this point, so every used prop id is loaded here
				// and becomes the row that later drops and awards add to.
				foreach(string key in propIdList) {
					if (!consumeDic.ContainsKey(key)) {
						loadPropIdList.Add(key);
					}
				}
				List<T_PlayerConsumable> consumeRequest = DAO<Ixvovik.T_PlayerConsumable>.GetInfosWithSql("select * " + 
				                                                                                    "from player_consumable " + 
				                                                                                    "where player_id="+playerId+
				                                                                                    " and prop_id in("+JoinNumericIds(loadPropIdList)+")");
				foreach(T_PlayerConsumable item in consumeRequest) {
					consumeDic.Add(item.Prop_id.ToString(), item);
				}

				// The used counts are subtracted before drops and awards run, so a consumable that
				// is used and also won ends at the net count in a single row.
				ServiceUtil.Instance.minusConsumabe(currStageUsePropsDic, consumeDic);
			} 
#endregion

			//找出所击杀的怪的掉落包id
			List<int> pkgIdList = DropDataManager.Instance.GetAllBeKilledAiPkgId();
			// Each loot item from the killed AI packages gets a random count from getRateInRange
			// between its min and max.
			if (pkgIdList != null && pkgIdList.Count > 0) {
				//根据包id得到所有包中所有物品的数量
				List<LootItem> mlis = ServiceUtil.Instance.getpkgLootitem(pkgIdList);

				//min和max之间获取一个随机数
				for (int i = 0; i < mlis.Count; i ++) {
					LootItem item = mlis[i];
					int num = 0;
					num = ToolUtil.getRateInRange(item.min, item.max);
					int[] propsChange = new int[3] { item.item_id, num, item.item_rev_id };

					JsonData propChangeJsonData = new JsonData();
					propChangeJsonData["id"] = item.item_id;
					propChangeJsonData["count"] = num;
					propChangeJsonData["rev"] = item.item_rev_id;

					// Builds an "id;rate;count" string with rate 0; it is passed with random
					// false, so the drop is never skipped and the rate part is not read.
					string propStr = item.item_id + ";0;" + num;

					// The returned JSON is not used here; the award entry built just above also
					// carries the loot item's rev id.
					modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, propStr, playerId, false, pl, pm);
					
					awardsData.Add(propChangeJsonData);
				}
			}

			// Stage awards run after drops so they add onto the same cached rows.
			stageEndAward(csl, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, playerId, awardsData, killgem, pl, pm);
			
			// Success code and message are set here, but the envelope is only sent after AtmAward
			// finishes.
			jdUp["ec"] = 0;
			jdUp["em"] = string.Empty;
			JsonData jsonData = new JsonData();
			jsonData["awards"] = awardsData;
			jsonData["killAwards"] = killAwardsData;
			jdUp["data"] = jsonData;
			
			// The sync payload is built after every row change above, including drops and awards,
			// so it reflects the final counts.
			T_PlayerForce pf = DAO<T_PlayerForce>.GetInfoWithCondition(Constant.tbl_player_force, 
			                                                          new object[]{"player_id", playerId});
			JsonData syncJDMerged = getStageEndSyncData(pl, pm, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pf);

			//更新成就
			int series_id = csl.series_id;
			
			// The PvE series achievement advances only when an achievement row exists for this
			// series and the series check in ServiceUtil returns true.
			Achivement at1 = DAO<Achivement>.GetInfoWithCondition("Achivement", new object[]{"type", Constant.achieve_to_pve_level, "param2", series_id});
			if (at1 != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(playerId, series_id)) {
				ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, series_id, playerId, achievementList);
			}

			int killAchive = Convert.ToInt32(killsStr);
			// mk1 is a comma-separated list of ints whose largest entry is used as the combo
			// count, e.g. "3,7,2" gives 7; a non-numeric entry throws.
			string[] killthings = killedThingsStr.Split(',');
			int maxCombo = 0;
			for (int i = 0; i < killthings.Length; i ++) {
				int t_i = Convert.ToInt32(killthings[i]);
				if (maxCombo < t_i) {
					maxCombo = t_i;
				}
			}
			int shootChestKillC = Convert.ToInt32(shootChestKill);
			int shootLimbaKillC = Convert.ToInt32(limbaKill);
			int holdBreathCount = Convert.ToInt32(holdBreathStr);

			// Headshot and kill achievements add the raw counts from the request; achievement rows
			// touched here are collected in achievementList.
			ServiceUtil.Instance.updateAchivement(Constant.achieve_headshot, hs, 0, playerId, achievementList);
			ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, killAchive, 0, playerId, achievementList);

			// Each daily task gets the matching count from the request, and every callback only
			// raises the same red-dot UI event.
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.KillEnemy,killAchive, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.SingleLevelShootKill,killAchive, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.HeadShootEnemy, hs, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Combo, maxCombo, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.ChestKill, shootChestKillC, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.LimbaKill, shootLimbaKillC, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.HoldBreath, holdBreathCount, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
			});

			// Empty decoration and lansq dictionaries are passed, so only the weapons and skills
			// gained in this settlement feed the item achievements.
			Dictionary<string, T_PlayerDecoration> npdDic = new Dictionary<string, T_PlayerDecoration>();
			Dictionary<string, T_PlayerLansq> npqDic = new Dictionary<string, T_PlayerLansq>();
			ServiceUtil.Instance.updateItemRelatedAchive(weaponDic, skillDic, npdDic, npqDic, playerId, achievementList);

			//成就同步
			foreach (T_PlayerAchivement pa in achievementList) {
				// Runs after all achievement updates so every changed achievement row in
				// achievementList is added to the sync payload.
				ServiceUtil.Instance.addPlayerAchiveToSync(pa, syncJDMerged);
			}

			jdUp["sync"] = syncJDMerged;

			
			// Reports the win to the SDK's analytics manager with the highest won stage id.
			SDK.SniperSDKMgr.GetInstance().gaManager.RewardWin(maxWonStageLevelId,1);


			// The advertisement and the response are sent from AtmAward's callback, so no response
			// goes out unless the module-state update calls back.
			AtmAward(csl,()=>{
				//广告
				AdvertisingManager.Instance.PlayAdvertisement(AdvertisementType.RewardPass);
				DataManager.Instance.handleData (jdUp, true, false, succ);
			});

			
		} else if (win1 == 0) { //失败
			// A loss uses the unscaled gold_base as the kill bonus base. Only the kill bonus is
			// paid, reported under id 1000; the money row and the used props, which are spent,
			// are synced.
			int gold = csl.gold_base;
			// The loss branch still deducts the used props checked earlier, but pays no stage
			// gold, experience, stars or drops.
			int KillAddGold = 0;
			JsonData killAwardsData = CalculateKillAward (killAwardDic, out KillAddGold, gold);
			// The kill bonus is credited even when it is 0, and it is still reported as an award
			// entry.
			pm.addGold (KillAddGold, true);
			JsonData awardItem1 = new JsonData();
			awardItem1["id"] = 1000;
			awardItem1["count"] = KillAddGold;
			JsonData awards = new JsonData();
			awards.Add(awardItem1);

			JsonData resultData = new JsonData();
			resultData["awards"] = awards;
			resultData["killAwards"] = killAwardsData;

			// Only the money row is placed in the update list; each used prop's deduction is
			// appended to the same sync object below.
			JsonData moneyDic = new JsonData();

			JsonData moneyDataUf = new JsonData();
			moneyDataUf["tbl"] = Constant.tbl_player_money;
			moneyDataUf["data"] = pm.ToString();
			moneyDic.Add(moneyDataUf); 

			JsonData updateData = new JsonData();
			updateData["update"] = moneyDic;
			foreach (KeyValuePair<string, string> used in currStageUsePropsDic) {
				// Each used prop is deducted through minusConsume with its count (the value) and
				// prop id (the key), and the returned row is merged into the sync data.
				ServiceUtil.Instance.addMinusConsumeToSync(ServiceUtil.Instance.minusConsume(playerId, System.Convert.ToInt32(used.Value), System.Convert.ToInt32(used.Key)), updateData);
			}
				
			// Unlike the win branch, the loss response is sent at once without the ATM update.
			jdUp["ec"] = 0;
			jdUp["em"] = string.Empty;
			jdUp["data"] = resultData;
			jdUp["sync"] = updateData;
			DataManager.Instance.handleData (jdUp, true, false, succ);

		}
	}

	/// <summary>
	/// 只保留数字形式的道具id并用逗号连接
	/// </summary>
	private static string JoinNumericIds(List<string> ids)
	{
		// Keeps only entries that parse as int and writes each back from the parsed number, so "
		// 12" and "012" both become "12" and a non-numeric entry is dropped; the result is a
		// comma-joined list with no trailing comma.
		List<string> safeIds = new List<string>();
		foreach (string id in ids) {
			int num;
			if (int.TryParse(id, out num)) {
				safeIds.Add(num.ToString());
			}
		}
		return string.Join(",", safeIds.ToArray());
	}

	/// <summary>
	/// 表示上传数据的拼接方法
	/// </summary>
	/// <returns>The stage end sync data.</returns>
	/// <param name="pl">Pl.</param>
	/// <param name="pme">Pme.</param>
	/// <param name="consumeDic">Consume dic.</param>
	/// <param name="materialDic">Material dic.</param>
	/// <param name="fragmentDic">Fragment dic.</param>
	/// <param name="weaponDic">Weapon dic.</param>
	/// <param name="skillDic">Skill dic.</param>
	/// <param name="psl">Psl.</param>
	/// <param name="pf">Pf.</param>
	private JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial>materialDic,
		Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, 
		T_PlayerStageLevel psl, T_PlayerForce pf)
	{
		// Builds {"update": [...], "delete": [...]} where each entry is {"tbl": table name,
		// "data": row.ToString()}.
		JsonData mergedUpdate = new JsonData();
		JsonData threeUpdate = new JsonData();
		JsonData deleteDatas = new JsonData();

		// The player row is always the first update entry; the money row follows only when it
		// exists.
		JsonData playerJson = new JsonData();
		playerJson["tbl"] = Constant.tbl_player;
		playerJson["data"] = pl.ToString();
		threeUpdate.Add(playerJson);

		if (pme != null) {
			JsonData pmeJson = new JsonData();
			pmeJson["tbl"] = Constant.tbl_player_money;
			pmeJson["data"] = pme.ToString();
			threeUpdate.Add(pmeJson);
		}

		// Consumable, material and fragment rows with a positive count are updated, and rows at 0
		// or below are put in the delete list.
		if (consumeDic.Count > 0) {
			foreach(KeyValuePair<string, T_PlayerConsumable> item in consumeDic) {
				T_PlayerConsumable ps = item.Value;
				JsonData consumableSync = new JsonData();
				consumableSync["tbl"] = Constant.tbl_player_consumable;
				consumableSync["data"] = ps.ToString();
				if (ps.Count > 0) {
					threeUpdate.Add(consumableSync);
				} else {
					deleteDatas.Add(consumableSync);
				}
			}
		}

		if (materialDic.Count > 0) {
			foreach(KeyValuePair<string, T_PlayerMaterial> item in materialDic) {
				T_PlayerMaterial ps = item.Value;
				JsonData clDataJD = new JsonData();
				clDataJD["tbl"] = Constant.tbl_player_material;
				clDataJD["data"] = ps.ToString();
				if (ps.Count > 0) {
					threeUpdate.Add(clDataJD);
				} else {
					deleteDatas.Add(clDataJD);
				}
			}
		}

		if (fragmentDic.Count > 0) {
			foreach(KeyValuePair<string, T_PlayerFragment> item in fragmentDic) {
				T_PlayerFragment ps = item.Value;
				JsonData gmDataJD = new JsonData();
				gmDataJD["tbl"] = Constant.tbl_player_fragment;
				gmDataJD["data"] = ps.ToString();
				if (ps.Count > 0) {
					threeUpdate.Add(gmDataJD);
				} else {
					deleteDatas.Add(gmDataJD);
				}
			}
		}

		// Weapon and skill rows are always updated, whatever their state.
		if (weaponDic.Count > 0) {
			foreach(KeyValuePair<string, T_PlayerWeapon> item in weaponDic) {
				T_PlayerWeapon ps = item.Value;
				JsonData sqDataJD = new JsonData();
				sqDataJD["tbl"] = Constant.tbl_player_weapon;
				sqDataJD["data"] = ps.ToString();
				threeUpdate.Add(sqDataJD);
			}
		}

		if (skillDic.Count > 0) {
			foreach(KeyValuePair<string, T_PlayerSkill> item in skillDic) {
				T_PlayerSkill psk = item.Value;
				JsonData skSqJD = new JsonData();
				skSqJD["tbl"] = Constant.tbl_player_skill;
				skSqJD["data"] = psk.ToString();
				threeUpdate.Add(skSqJD);
			}
		}

		//已用完的技能道具从阵容中卸下
		if (consumeDic.Count > 0) {
			// A skill slot in the force row is cleared only when its consumable is among the rows
			// changed in this settlement and its count is exactly 0; this must run before the
			// force row is serialized.
			T_PlayerConsumable ptc = null;
			if (consumeDic.TryGetValue(pf.Primaryskill.ToString(), out ptc) &&  ptc.Count == 0) {
				pf.Primaryskill = 0;
			}
			if (consumeDic.TryGetValue(pf.Secondaryskill.ToString(), out ptc) &&  ptc.Count == 0) {
				pf.Secondaryskill = 0;
			}
			if (consumeDic.TryGetValue(pf.TertiarySkill.ToString(), out ptc) &&  ptc.Count == 0) {
				pf.TertiarySkill = 0;
			}
		}

		JsonData prData2 = new JsonData();
		prData2["tbl"] = Constant.tbl_player_force;
		prData2["data"] = pf.ToString();
		threeUpdate.Add(prData2);

		mergedUpdate["update"] = threeUpdate;
		// The delete key is added only when ToJson of the delete list returns a non-empty string.
		string dDataStr = deleteDatas.ToJson();
		if (dDataStr.Length > 0) {
			mergedUpdate["delete"] = deleteDatas;
		}
		return mergedUpdate;
	}


	/// <summary>
	/// 保存星级评定的道具顺序信息
	/// </summary>
	/// <returns>The star json data.</returns>
	/// <param name="finalDic">Final dic.</param>
	public JsonData getStarJsonData(Dictionary<string, List<int>> finalDic)
	{
		// Maps each result key to its third value, e.g. {"1":[5,0,1],"2":[3,0,0]} becomes
		// {"1":1,"2":0}; this is the shape stageEnd later parses back as key to int.
		LitJson.JsonData jd = new LitJson.JsonData();
		foreach(string key in finalDic.Keys){
			List<int> val;
			finalDic.TryGetValue(key, out val);
			jd[key] = val[2];
		}
		return jd;
	}


	/// <summary>
	/// 根据关卡通关奖励，更新玩家结束关卡时各个表相关道具的数量，并设置在jdUp中
	/// </summary>
	/// <param name="sl">Sl.</param>
	/// <param name="consumeDic">Consume dic.</param>
	/// <param name="materialDic">Material dic.</param>
	/// <param name="fragmentDic">Fragment dic.</param>
	/// <param name="weaponDic">Weapon dic.</param>
	/// <param name="skillDic">Skill dic.</param>
	/// <param name="playerId">Player id.</param>
	/// <param name="awards">分数奖励，额外的道具奖励和经验.</param>
	public void stageEndAward(Ixvovik.StageLevel sl, Dictionary<string, T_PlayerConsumable> consumeDic, 
	                                 Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,
	                                 Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, int playerId, LitJson.JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
	{
		//该关卡的额外道具奖励集合
		string extAward1 = sl.award_s1;
		// Each of the six award strings goes through modifyDropItemNum with its chance applied;
		// awards that are skipped or have an unknown prop id return null and are left out, and the
		// rest are appended in order s1 to s6.
		string extAward2 = sl.award_s2;
		string extAward3 = sl.award_s3;

		string extAward4 = sl.award_s4;
		string extAward5 = sl.award_s5;//炸弹魔
		string extAward6 = sl.award_s6;//蘑菇头（战旗）
		
		// Every award string must have the form "id;rate;count", since modifyDropItemNum splits it
		// on ';' and reads parts 0, 1 and 2.
		LitJson.JsonData award1Log = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, 
		                                               extAward1, playerId, true, p, pm);
		LitJson.JsonData award2Log = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, 
		                                               extAward2, playerId, true, p, pm);
		LitJson.JsonData award3Log = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, 
		                                               extAward3, playerId, true, p, pm);
		if (award1Log != null) {
			awardsData.Add(award1Log);
		}
		if (award2Log != null) {
			awardsData.Add(award2Log);
		}
		if (award3Log != null) {
			awardsData.Add(award3Log);
		}

		LitJson.JsonData awards4Log = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, 
		                                                extAward4, playerId, true, p, pm);
		if(awards4Log != null){
			awardsData.Add(awards4Log);
		}
		
		JsonData award5Log = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, extAward5, playerId, 
		                                                  true, p, pm);
		if (award5Log != null) {
			awardsData.Add(award5Log);
		}
		
		LitJson.JsonData award6Log = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, 
		                                              extAward6, playerId, true, p, pm);
		if (award6Log != null) {
			awardsData.Add(award6Log);
		}
	}

	/// <summary>
	/// 根据少量的掉落数据,modify各个道具表,以及放入awardsData session
	/// </summary>
	/// <param name="consumeDic">Consume dic.</param>
	/// <param name="materialDic">Material dic.</param>
	/// <param name="fragmentDic">Fragment dic.</param>
	/// <param name="weaponDic">Weapon dic.</param>
	/// <param name="skillDic">Skill dic.</param>
	/// <param name="award1">Award1.</param>
	/// <param name="playerId">Player id.</param>
	/// <param name="random">If set to <c>true</c> random.</param>
	/// <param name="p">P.</param>
	/// <param name="plm">Plm.</param>
	public LitJson.JsonData modifyDropItemNum(Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic,
                                 Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic,
                                 Dictionary<string, T_PlayerSkill> skillDic, string award1, int playerId, bool random, T_Player p, T_PlayerMoney plm){
		
		// Returns an award entry with id, rev and count, or null when nothing was granted; the row
		// changes go into the passed dictionaries or money and player rows, and the caller decides
		// what to sync.
		LitJson.JsonData jd = new LitJson.JsonData();
		string[] awardstring = award1.Split (';');
		// An id with no Props row returns null before the count or rate is parsed.
		int propsId = System.Convert.ToInt32(awardstring[0]);
		Props propsTb = null;
		propsTb = Ixvovik.DAO<Ixvovik.Props>.GetInfoWithCondition("Props",new object[]{"id",propsId});
		if(propsTb == null){
			return null;
		}

		int num = System.Convert.ToInt32(awardstring[2]);
		int type = propsTb.type;
		
		//防止客户端伪造概率
		if (random) {
			// The rate is parsed with the invariant culture and compared with a fresh draw in [0,
			// 1): the award is skipped when the draw is at least the rate, so 0.3 passes about 30%
			// of the time, 1 or more always passes and 0 or less never does.
			float rate = System.Convert.ToSingle(awardstring[1], System.Globalization.CultureInfo.InvariantCulture);
			System.Random ran = new System.Random();
			double num1 = ran.NextDouble();
			if (num1 >= rate) {
				return null;
			}
		}

		// Types 3, 4 and 5 add the count to the consumable, fragment and material rows
		// respectively, following the same three steps.
		if (type == 3) {
			//id
			jd["id"] = propsId;
			jd["rev"] = 0;
			// Looks in the dictionary first, so a row already changed in this settlement is
			// reused; otherwise it loads the stored row, or creates a new one with just the
			// awarded count.
			T_PlayerConsumable ptc = null;
			if (consumeDic.ContainsKey(awardstring[0])) {
				consumeDic.TryGetValue(awardstring[0], out ptc);
			} else {
				ptc = Ixvovik.DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable,new object[]{"player_id",playerId,"prop_id",propsId});	
			}

			if (ptc != null) {
				ptc.Count = ptc.Count + num;
			} else {
				ptc = new T_PlayerConsumable();
				ptc.Player_id = playerId;
				ptc.Prop_id = propsId;
				ptc.Count = num;
			}
			// The row is added to the dictionary only when it was not there, so later awards of
			// the same id find it and the sync step emits it once.
			if (!consumeDic.ContainsKey(awardstring[0])) {
				consumeDic.Add(awardstring[0], ptc);
			}
		} else if (type == 4) {
			//id
			jd["id"] = propsId;
			jd["rev"] = 0;

			T_PlayerFragment ptg = null;
			if (fragmentDic.ContainsKey(awardstring[0])) {
				fragmentDic.TryGetValue(awardstring[0], out ptg);
			} else {
				ptg = Ixvovik.DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment,new object[]{"player_id",playerId,"prop_id",propsId});
			}

			if (ptg != null) {
				ptg.Count = ptg.Count + num;
			} else {
				ptg = new T_PlayerFragment();
				ptg.Player_id = playerId;
				ptg.Prop_id = propsId;
				ptg.Count = num;
			}
			if (!fragmentDic.ContainsKey(awardstring[0])) {
				fragmentDic.Add(awardstring[0], ptg);
			}
		} else if (type == 5) {
			//id
			jd["id"] = propsId;
			jd["rev"] = 0;

			T_PlayerMaterial ptm = null;
			if (materialDic.ContainsKey(awardstring[0])) {
				materialDic.TryGetValue(awardstring[0], out ptm);
			} else {
				ptm = Ixvovik.DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material,new object[]{"player_id",playerId,"prop_id",propsId});
			}

			if (ptm != null) {
				ptm.Count = ptm.Count + num;
			} else {
				ptm = new T_PlayerMaterial();
				ptm.Player_id = playerId;
				ptm.Prop_id = propsId;
				ptm.Count = num;
			}
			if (!materialDic.ContainsKey(awardstring[0])) {
				materialDic.Add(awardstring[0], ptm);
			}
		} else if (type == Constant.random_widget || type == Constant.random_equipment) {
			//获取道具的颜色
			int color = propsTb.color;
			//获取随机id
			//color根据props表的颜色获取
			int propsIdTem = getRandomId(type, color);
			// getRandomId picks a prop of the same color; when none exists, nothing is granted and
			// null is returned.
			if (propsIdTem == -1) {
				return null;
			}
			//id
			jd["id"] = propsIdTem;
			jd["rev"] = 0;
			
			T_PlayerMaterial ptm = null;
			// The chosen random id, not the award's own id, is the material row key and the id
			// reported in the entry.
			if (materialDic.ContainsKey(propsIdTem.ToString())) { 
				materialDic.TryGetValue(propsIdTem.ToString(), out ptm);
			} else {
				ptm = Ixvovik.DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material,new object[]{"player_id",playerId,"prop_id",propsIdTem});
			}

			if (ptm != null) {
				ptm.Count = ptm.Count + num;
			} else {
				ptm = new T_PlayerMaterial();
				ptm.Player_id = playerId;
				ptm.Prop_id = propsIdTem;
				ptm.Count = num;
			}
			if (!materialDic.ContainsKey(propsIdTem.ToString())) { 
				materialDic.Add(propsIdTem.ToString(), ptm);
			}
		} else if (type == Constant.random_weapon_from_lootItem) {
			
			// Only the first loot item returned for this prop id is used; an empty list grants
			// nothing and returns an entry holding only the count.
			List<LootItem> lootListItem = ServiceUtil.Instance.getRateLootitem(propsId);
			if (lootListItem.Count > 0) {
				LootItem loot = lootListItem[0];

				//id
				int newPropsId = loot.item_id;
				int rev = loot.item_rev_id;

				jd["id"] = newPropsId;
				jd["rev"] = rev;

				//物品类型如果是武水技物品
				Props finalPropsTb = null;
				// A loot item whose final prop id has no Props row returns null even though id and
				// rev are already set.
				finalPropsTb = Ixvovik.DAO<Ixvovik.Props>.GetInfoWithCondition("Props",new object[]{"id",newPropsId});
				if (finalPropsTb == null) {
					return null;
				}
				int finalPropsType = finalPropsTb.type;

				//如果是武器类型
				if (finalPropsType == 1) {
					// A weapon needs its PropsRev row; num separate weapon rows are generated and
					// keyed by their own ids, so num 3 adds three entries.
					PropsRev propsRevTb = null;
					propsRevTb = Ixvovik.DAO<Ixvovik.PropsRev>.GetInfoWithCondition("PropsRev", new object[]{"id", rev});
					if (propsRevTb == null) {
						return null;
					}
					for (int i = 0; i < num; i++) {
						T_PlayerWeapon ptw = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev(playerId, newPropsId, propsRevTb);
						weaponDic.Add(System.Convert.ToString(ptw.id), ptw);
					}
				} else if (finalPropsType == 12) {//技能类型
					// Skills follow the same path as weapons; final types other than 1 and 12
					// change no row and only produce the award entry.
					PropsRev propsRevTb = null;
					propsRevTb = Ixvovik.DAO<Ixvovik.PropsRev>.GetInfoWithCondition("PropsRev", new object[]{"id", rev});
					if (propsRevTb == null) {
						return null;
					}
					for (int i = 0; i < num; i++) {
						T_PlayerSkill ptw = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev(playerId, newPropsId, propsRevTb);
						skillDic.Add(System.Convert.ToString(ptw.id), ptw);
					}
				}
			}
			
		} else if (type == 0) {
			//金钱和钻石
			if (propsId == 1000) {
				// Type 0 adds straight to gold, diamonds or ep on the shared money and player
				// rows, which the sync step then writes out.
				plm.Gold = plm.Gold + num;
			} else if (propsId == 1001) {
				plm.Diamond = plm.Diamond + num;
			} else if (propsId == 1011) {//爱心泪滴--经验球
				p.ep = p.ep + num;
			}
			jd["id"] = propsId;
			jd["rev"] = 0;
		} 
		
		// Every non-null entry gets its count; a type not handled above returns an entry with only
		// the count.
		jd["count"] = num;
		return jd;
	}

	/// <summary>
	/// 根据随机类型和颜色随机获取物品的id
	/// </summary>
	/// <returns>The random identifier.</returns>
	/// <param name="type">Type.</param>
	/// <param name="color">Color.</param>
	public int getRandomId(int type, int color) {
		
		// -1 marks that no prop of the requested type and color exists.
		int id = -1;

		List<Props> ps = getRandomPropsByTypeAndColor(type, color);
		if (ps == null || ps.Count == 0) {
			return id;
		}
		System.Random r = new System.Random();
		// Next(Count) draws an index from 0 to Count−1 with equal chance for each candidate.
		int index = r.Next(ps.Count);
		return ps[index].id;

	}
	/// <summary>
	/// 根据类型和颜色筛选道具
	/// </summary>
	/// <returns>The random property by type and color.</returns>
	/// <param name="type">Type.</param>
	/// <param name="color">Color.</param>
	public List<Props> getRandomPropsByTypeAndColor(int type, int color) {
		// Scans the whole Props table; a type that is neither random equipment nor random widget
		// matches no branch and yields an empty list.
		List<Props> plist = new List<Props>();
		int thisType = -1;
		int endType = -1;
		int searchType = -1;

		//因为没有实在的验，怒，斌的值，所以使用范围替换
		if (type == Constant.random_equipment) {
			// Both random types look for Props of type 5 of the given color: equipment takes sub
			// types 1 to 5 and widgets any sub type from 6 up, since endType is not checked for
			// widgets.
			thisType = 1;
			endType = 5;
			searchType = 5;
		} else if (type == Constant.random_widget) {
			thisType = 6;
			endType = 5;
			searchType = 5;
		}

		List<Props> datatable = Ixvovik.DAO<Ixvovik.Props>.GetAllInfos("Props");
		foreach (Props item in datatable) {
			if (type == Constant.random_widget) {
				if (item.type == searchType && item.sub_type >= thisType && item.color == color) {
					plist.Add(item);
				}
			}else if(type == Constant.random_equipment){
				if (item.type == searchType && item.sub_type >= thisType && item.sub_type <= endType && item.color == color) {
					plist.Add(item);
				}
			}
		}
		return plist;
	}

	/// <summary>
	/// 根据上传数据，计算时杀敌奖励
	/// </summary>
	/// <param name="KillAward">杀敌丶杀Boss丶连续击杀加倍的数量列表.</param>
	/// <param name="KillAddGold">杀敌奖励的魔石总数（杀敌奖励火花直接加在金钱上）.</param>
	/// <param name="goldBase">基本评分.</param>
	/// @return  JsonData
	private JsonData CalculateKillAward(Dictionary<string, string> KillAward, out int KillAddGold, int goldBase) {
		// The bonus per entry is round(log base K2 of (num × K1 + 1) × K3 × goldBase), using the
		// Clearing row with the entry's id; e.g. K1 1, K2 2, K3 0.5, num 3 and goldBase 100 give
		// log2(4) = 2, so 2 × 0.5 × 100 = 100.
		KillAddGold = 0;
		JsonData jonDepict = new JsonData();
		// Keys and values must be numeric, because Convert.ToInt32 throws on any other text.
		foreach (var pair in KillAward) {
			int id = System.Convert.ToInt32(pair.Key);
			int num = System.Convert.ToInt32(pair.Value);
			JsonData jon3 = new JsonData();
			Clearing cl = DAO<Clearing>.GetById(id);
			int add3 = 0;
			// Entries with a count of 0 add nothing and are left out of the returned list.
			if (num != 0) {//最高奖励只有一个火花
				// For ids 5 and 6 a count of exactly 1 is also skipped, so those pay only from a
				// count of 2 upward.
				if(id == 6 || id == 5){
					if( num != 1){
						add3 = Mathf.RoundToInt ((float)(System.Math.Log(((num * cl.K1)+1), cl.K2) * cl.K3 * goldBase));
						KillAddGold += add3;
						jon3["id"] = id;
						jon3["count"] = add3;
						jonDepict.Add(jon3);
					}
				}else{
					add3 = Mathf.RoundToInt ((float)(System.Math.Log(((num * cl.K1)+1), cl.K2) * cl.K3 * goldBase));
					KillAddGold += add3;
					jon3["id"] = id;
					jon3["count"] = add3;
					jonDepict.Add(jon3);
				}
			}
		}
		// Returns one {"id","count"} entry per paid bonus; the total is passed back through
		// KillAddGold.
		return jonDepict;
	}

	/// <summary>
	/// 随机添加炸弹魔，关卡结束时执行
	/// </summary>
	/// <param name="sl">Sl.</param>
	/// <param name="CallBack">动画执行完毕后，执行的操作</param>
	private void AtmAward(Ixvovik.StageLevel sl,System.Action CallBack)
	{
		// Gold per run is the stage's ATM gold, and gem per run is twice its ATM gem.
		int GoldAwrad = sl.atm_gold;
		int GemAwrad = sl.atm_gem*2;
		
		// The cap comes from the newest unlocked chapter, looked up by id and then by 100 plus
		// that id when the first lookup finds nothing.
		int curCha = StageManager.Instance.GetNewestChapterUnLocked();
		Chapter Cha = DAO<Chapter>.GetById(curCha);
		if (Cha == null)
			Cha = DAO<Chapter>.GetById(100 + curCha);

		// Int_3 to Int_6 are always sent as "0"; Int_1 and Int_2 carry the new gold and gem
		// totals.
		Dictionary<string, string> data = new Dictionary<string, string>();
		PlayerModuleStatus pAtm = UserRoleManager.Instance.GetPlayerModuleStatus (Constant.Atm);
		data.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
		data.Add ("type", Constant.Atm.ToString());

		data.Add ("Int_3", "0");
		data.Add ("Int_4", "0");
		data.Add ("Int_5", "0");
		data.Add ("Int_6", "0");

		//----------炸弹魔和高级炸弹魔的金魔石计算方式不同。
		int num = 1;
		//默认的炸弹魔
		if(ATMManager.Instance._AtmType == ATMManager.AtmType.Advanced)//高级炸弹魔
		{
			// The advanced ATM type doubles both the amount added and the cap.
			num = 2;
		}

		// Without a module status row both totals are sent as 0.
		if (pAtm != null ) {
			// Gold is capped, e.g. stored 80, stage gold 30 and cap 100 give 110, which is capped
			// to 100; with the advanced type the same run adds 60 against a cap of 200, giving
			// 140.
			int CurGold = pAtm.int1 + GoldAwrad*num;
			if(CurGold >= Cha.atm_gold_max*num){
				pAtm.int1 = Cha.atm_gold_max*num;
			}else{
				pAtm.int1+=GoldAwrad*num;
			}

			// Gem uses the same cap rule against atm_gem_max times the multiplier.
			int CurGem = pAtm.int2 + GemAwrad*num;
			if(CurGem>=Cha.atm_gem_max*num){
				pAtm.int2 = Cha.atm_gem_max*num;
			}else{
				pAtm.int2+=GemAwrad*num;
			}
			if(pAtm.int2>=Cha.atm_gem_max*num){
				pAtm.int2=Cha.atm_gem_max*num;
			}

			// The capped totals are written into both the module row and the request.
			data.Add ("Int_1", pAtm.int1.ToString());
			data.Add ("Int_2", pAtm.int2.ToString());

		} else {
			data.Add ("Int_1", "0");
			data.Add ("Int_2", "0");
		}

		// CallBack runs only when UpdateModule_State invokes this handler; stageEnd relies on that
		// to send its win response.
		module_state.Instance.UpdateModule_State(data,(JsonData date)=>{
			if(CallBack != null){
				CallBack.Invoke();
			}
		},null,null);
	}
}
