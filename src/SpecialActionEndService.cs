/*
 * Settles the end of a stage for one player from string request fields. It checks the required
 * fields, the player and any items the player used. On a win it pays the scaled base gold, kill
 * gold, experience with level-up diamonds, enemy drops and the six stage awards. On a loss it pays
 * kill gold and spends the used items. All drops go into per-kind dictionaries keyed by prop id,
 * so each record is changed once and then turned into the sync payload. Replies go through
 * DataManager.handleData; on a win this happens only after the ATM module-state update calls back.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;
using UnityEngine;

/// <summary>
/// The instance holds no fields. Every player record a call touches is loaded inside stageEnd and
/// passed down as arguments and dictionaries.
/// </summary>
public class SpecialActionEndService
{
	public SpecialActionEndService ()
	{
	}

	/// <summary>
	/// Creates the single instance on the first read; later reads return the same object.
	/// </summary>
	public static SpecialActionEndService Instance {
		get {
			if (_instance == null)
				_instance = new SpecialActionEndService ();
			return _instance;
		}
	}

	private static SpecialActionEndService _instance = null;

	/// <summary>
	/// Shared across calls, so the chance rolls in modifyDropItemNum draw from one sequence.
	/// getRandomId creates its own generator instead.
	/// </summary>
	private static System.Random dropRandom = new System.Random ();

	/// <summary>
	/// Every reply, error codes included, goes to succ; fail and sysFail are not called here. Codes
	/// set here are 10000 for a missing required field, 2 for an unknown player, 702 when the used
	/// items fail the count check, 5 when adding experience returns a negative value, and 0 for
	/// success.
	/// </summary>
	public void stageEnd (Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData returnData = new JsonData ();
		string stageId; 
		requestParam.TryGetValue ("id", out stageId);
		string win; 
		requestParam.TryGetValue ("win", out win);
		string normalResult; 
		requestParam.TryGetValue ("result", out normalResult);
		string normalScore; 
		requestParam.TryGetValue ("score", out normalScore);
		string headShot; 
		requestParam.TryGetValue ("hs", out headShot);
		string pid; 
		requestParam.TryGetValue ("pid", out pid);
		string kc, killgems, killtotal;
		requestParam.TryGetValue ("kills", out killtotal);
		requestParam.TryGetValue ("killgem", out killgems);
		requestParam.TryGetValue ("fid", out kc);
		string props; 
		requestParam.TryGetValue ("props", out props);
		string killAward;
		requestParam.TryGetValue ("killAward", out killAward);
		string comboAward;
		requestParam.TryGetValue ("mk1", out comboAward);
		string chestKill;
		requestParam.TryGetValue ("chestkill", out chestKill);
		string limbaKill;
		requestParam.TryGetValue ("limbakill", out limbaKill);
		string holdBreath;
		requestParam.TryGetValue ("HoldBreath", out holdBreath);

		// Only these nine keys are required. Score, hs, kills and killgem may be absent, and
		// Convert.ToInt32 turns a missing (null) one into 0 where it is converted later.
		if (string.IsNullOrEmpty (stageId)
		    || string.IsNullOrEmpty (win)
		    || string.IsNullOrEmpty (normalResult)
		    || string.IsNullOrEmpty (pid)
		    || string.IsNullOrEmpty (killAward)
		    || string.IsNullOrEmpty (comboAward)
		    || string.IsNullOrEmpty (chestKill)
		    || string.IsNullOrEmpty (limbaKill)
		    || string.IsNullOrEmpty (holdBreath)) { 
			returnData ["ec"] = 10000;
			DataManager.Instance.handleData (returnData, true, false, succ, null);
			return;
		}
		int player_id = System.Convert.ToInt32 (pid);
		T_Player player = DAO<T_Player>.GetInfoWithCondition ("player", new object[]{ "id",player_id });
		if (player == null) {
			returnData ["ec"] = 2;
			DataManager.Instance.handleData (returnData, true, false, succ, null);
			return;
		}
		T_PlayerMoney pm = DAO<T_PlayerMoney>.GetInfoWithCondition ("player_money", new object[]{ "player_id",player_id });
		Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable> ();
		Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial> ();
		Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment> ();
		Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon> ();
		Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill> ();
		int stageLevelId = System.Convert.ToInt32 (stageId);
		Dictionary<string, string> normalStarDic = ToolUtil.SplitByEquals (normalResult);
		// Each killAward pair maps a kill type to a kill count; CalculateKillAward parses both as
		// ints.
		Dictionary<string, string> killAwardDic = ToolUtil.SplitByEquals (killAward); 
		Dictionary<string, List<int>> resultDic = new Dictionary<string, List<int>> ();
		// Each result value is split by splitByOr into a list of ints. Element 2 of that list is
		// read as the star flag, both here and in getStarJsonData.
		foreach (string activiStarId in normalStarDic.Keys) {
			string starTargetValueStr;
			normalStarDic.TryGetValue (activiStarId, out starTargetValueStr);
			List<int> starRangeList = ToolUtil.splitByOr (starTargetValueStr);
			resultDic.Add (activiStarId, starRangeList); 
		}
		StageLevel sl = DAO<StageLevel>.GetInfoWithCondition ("StageLevel", new object[]{ "id",stageLevelId });
		//消耗制式道具判定
		Dictionary<string, string> consumeItemDic = new Dictionary<string, string> ();
		List<string>  consumeItemIdLists = new List<string> ();
		// Each props pair maps a prop id to a '|'-separated value whose first field is the number
		// used. For example, 2001=3|1 records 3 of prop 2001, while counts of 0 or less are
		// ignored.
		if (!ToolUtil.isEmpty (props)) {
			Dictionary<string, string> propsDic = ToolUtil.SplitByEquals (props); 
			foreach (string propsId in propsDic.Keys) {
				string propsN = propsDic [propsId];
				string[] propsUsage = propsN.Split ('|');
				if (int.Parse (propsUsage [0]) > 0) {
					consumeItemDic.Add (propsId, propsUsage [0]);
					consumeItemIdLists.Add (propsId);
				}
			}
			// The used items are loaded from player_consumable and keyed by prop id string. This
			// lets checkNumEnough compare each requested count against the owned row.
			if (consumeItemDic.Count > 0) {
				Dictionary<string, T_PlayerConsumable> consumableDic = new Dictionary<string, T_PlayerConsumable> ();
				List<T_PlayerConsumable>  playerSelfItemLists = DAO<T_PlayerConsumable>.GetInfosWithSql ("select * from player_consumable where player_id=" + player_id + " and prop_id in ("
					+ joinNumericIds (consumeItemIdLists) + ")");
				foreach (T_PlayerConsumable v in playerSelfItemLists) {
					consumableDic.Add (v.Prop_id.ToString (), v);
				}
				if (!ServiceUtil.Instance.checkNumEnough (consumeItemDic, consumableDic)) {
					returnData ["ec"] = 702;
					DataManager.Instance.handleData (returnData, true, false, succ, null);
					return;
				}
			}
		}
		// Only 1 and 0 are handled; any other win value sends no reply at all.
		int winFlag = System.Convert.ToInt32 (win);
		if (winFlag == 1) {
			List<T_PlayerAchivement> playerAchieveUpdateLists = new List<T_PlayerAchivement> ();
			JsonData awardsData = new JsonData ();
			//获取stage_id玩家的通关进度
			T_PlayerGveStage psl = DAO<T_PlayerGveStage>.GetInfoWithCondition (Constant.tbl_gve_level, new object[]{ "player_id",player_id,"stage_id",stageLevelId });
			PlayerModuleStatus pms = UserRoleManager.Instance.GetPlayerModuleStatus (Constant.levelMoudle);
			int goldBase = sl.gold_base;
			// A positive clear count means the stage was cleared before, so the base is scaled by
			// the repeat rate and truncated by the int cast. For example, gold_base 100 with rate
			// 0.35 gives 35. The count is raised only after this check, so the first clear keeps
			// the full base.
			if (psl.Count > 0) {
				float iscaled = StaticValueManager.Instance.GetStaticValue (StaticType.RepeatPassLevelAwardRate);
				goldBase = (int)(goldBase * iscaled);
			}
			psl.Count = psl.Count + 1;
			int KillAddGold = 0;
			// Kill gold is worked out from the possibly scaled base, so repeat clears also shrink
			// kill rewards.
			JsonData killAwardData = CalculateKillAward (killAwardDic, out KillAddGold, goldBase);

			//Achive by pass level
			int totalStar = 0;
			int headShotTemp = 0;
			int totalAwardGold = goldBase;
			foreach (string starValue in resultDic.Keys) {
				List<int> starNum;
				resultDic.TryGetValue (starValue, out starNum);
				if (starNum [2] == 1)
					totalStar += 1;
			}
			int headShotValue = System.Convert.ToInt32 (headShot);
			totalAwardGold = totalAwardGold + KillAddGold;
			// Base and kill gold go out as one award entry with id 900001, and only when their sum
			// is positive.
			if (totalAwardGold > 0) {
				pm.addGold (totalAwardGold, true);
				JsonData pv = new JsonData ();
				pv ["id"] = 900001;
				pv ["count"] = totalAwardGold;
				awardsData.Add (pv);
			}
			int scoreValue = System.Convert.ToInt32 (normalScore);
			// Only a higher score replaces the stored best score.
			if (scoreValue + headShotTemp > psl.Score)
				psl.Score = scoreValue + headShotTemp;
			if (sl.exp > 0) {
				JsonData exData = new JsonData ();
				exData ["id"] = 1003;
				exData ["count"] = sl.exp;
				awardsData.Add (exData);
				int beforeLevel = player.Level;
				// A positive result is treated as a level-up, and each level crossed pays its
				// ActorUpgrade reward in diamonds. For example, going from level 3 to 5 sums the
				// rewards of rows 4 and 5.
				int result1 = player.addExp (sl.exp, playerAchieveUpdateLists);
				if (result1 > 0) {
					player.addEPByDaimond ();
					int level = player.Level;
					int sumDiamond = 0;
					for (int i = beforeLevel + 1; i < level + 1; i++) {
						Ixvovik.ActorUpgrade au = DAO<Ixvovik.ActorUpgrade>.GetInfoWithCondition ("ActorUpgrade", new object[]{ "id",i });
						sumDiamond += au.reward;
					}
					pm.adddDiamond (sumDiamond);
				}
				// A negative result stops with code 5 and a reply that carries no sync data.
				if (result1 < 0) {
					returnData ["ec"] = 5;
					DataManager.Instance.handleData (returnData, true, false, succ, null);
					return;
				}
			}


			int chestGemsCount = System.Convert.ToInt32 (killgems);
			// The used items go into consumeDic before any drop is merged. A later drop of the
			// same consumable then adds onto the row whose count was just lowered, instead of onto
			// a fresh copy from the database. Ids already in consumeDic are skipped so no row is
			// loaded twice.
			if (consumeItemDic != null && consumeItemDic.Count > 0) {
				List<string> queryIds = new List<string> ();
				foreach (string id in consumeItemIdLists) {
					if (!consumeDic.ContainsKey (id)) {
						queryIds.Add (id);
					}
				}
				List<T_PlayerConsumable> playerConsumeItemLists = DAO<T_PlayerConsumable>.GetInfosWithSql ("select * from player_consumable where player_id=" + player_id + " and prop_id in("
					+ joinNumericIds (queryIds) + ")");
				foreach (T_PlayerConsumable v in playerConsumeItemLists) {
					consumeDic.Add (v.Prop_id.ToString (), v); 
				}
				ServiceUtil.Instance.minusConsumabe (consumeItemDic, consumeDic); 
			}
			//bekill
			List<int> pkgIds = DropDataManager.Instance.GetAllBeKilledAiPkgId ();
			if (pkgIds != null && pkgIds.Count > 0) {
				List<LootItem> beKilledLootitemLists = ServiceUtil.Instance.getpkgLootitem (pkgIds);
				for (int i = 0; i < beKilledLootitemLists.Count; i++) {
					LootItem item = beKilledLootitemLists [i];
					//计算次数
					int count = 0;
					count = ToolUtil.getRateInRange (item.min, item.max);
					int [] itemArray = new int[3]{ item.item_id,count,item.item_rev_id };
					JsonData beKillItemData = new JsonData ();
					beKillItemData ["id"] = item.item_id;
					beKillItemData ["count"] = count;
					beKillItemData ["rev"] = item.item_rev_id;
					// The drop is encoded as id;0;count and passed with random set to false. The 0
					// chance field is therefore never rolled, and the drop applies whenever the
					// prop exists.
					string beKillItemStr = item.item_id + ";0;" + count;
					modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, beKillItemStr, player_id, false, player, pm);
					awardsData.Add (beKillItemData);
				}
			}
			// The six stage awards are rolled after the enemy drops, and each hit is appended to
			// the same awards list.
			stageEndAward (sl, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, player_id, awardsData, chestGemsCount, player, pm); 
			returnData ["ec"] = 0;
			returnData ["em"] = string.Empty;
			JsonData returnObj = new JsonData ();
			returnObj ["awards"] = awardsData;
			returnObj ["killAwards"] = killAwardData;
			returnData ["data"] = returnObj;
			T_PlayerForce pf = DAO<T_PlayerForce>.GetInfoWithCondition (Constant.tbl_player_force, new object[]{ "player_id",player_id });
			// The sync snapshot is built from every record changed so far; achievement rows are
			// added to it further down.
			JsonData syncData = getStageEndSyncData (player, pm, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pf);
			int stageSeries = sl.series_id;
			Achivement achiveContentInfo = DAO<Achivement>.GetInfoWithCondition ("Achivement", new object[]{ "type",Constant.achieve_to_pve_level,"param2", stageSeries });
			// The series achievement is updated only when the Achivement table has a row for this
			// series and the three-star check for the series passes.
			if (achiveContentInfo != null) {
				if (ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive (player_id, stageSeries)) {
					ServiceUtil.Instance.updateAchivement (Constant.achieve_to_pve_level, 1, stageSeries, player_id, playerAchieveUpdateLists);
				}
			}
			int killsTotalValue = 0;
			killsTotalValue = System.Convert.ToInt32 (killtotal);
			// mk1 is a comma-separated list of combo values, and only the largest is reported. For
			// example, 3,7,5 reports 7 to the combo task.
			string[] comboAwardArr = comboAward.Split (',');
			int maxComboAward = 0;
			for (int k = 0; k < comboAwardArr.Length; k++) {
				int comboAwardVal = System.Convert.ToInt32 (comboAwardArr [k]);
				if (maxComboAward < comboAwardVal)
					maxComboAward = comboAwardVal;
			}
			int chestKillCount = System.Convert.ToInt32 (chestKill);
			int limbaKillCount = System.Convert.ToInt32 (limbaKill);
			int holdBreathCount = System.Convert.ToInt32 (holdBreath);
			//achive update notice
			ServiceUtil.Instance.updateAchivement (Constant.achieve_headshot, headShotValue, 0, player_id, playerAchieveUpdateLists);
			ServiceUtil.Instance.updateAchivement (Constant.achieve_kill_enemy, killsTotalValue, 0, player_id, playerAchieveUpdateLists);
			//DailyTaskUpdate
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.KillEnemy, killsTotalValue, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.SingleLevelShootKill, killsTotalValue, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.HeadShootEnemy, headShotValue, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.Combo, maxComboAward, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.ChestKill, chestKillCount, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.LimbaKill, limbaKillCount, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			DailyTaskService.Instance.UpdateDailyTaskService (DailyTaskType.HoldBreath, holdBreathCount, (LitJson.JsonData jason) => {
				EventDispatcher.SendEvent (UIEventKeyDef.UI_DailyTask_Red);
			});
			// The decoration and lansq dictionaries are passed empty, so only the weapons and
			// skills dropped in this call feed the item achievements.
			Dictionary<string, T_PlayerDecoration> updatedDecorations = new Dictionary<string, T_PlayerDecoration> ();
			Dictionary<string, T_PlayerLansq> updatedLansqDic = new Dictionary<string, T_PlayerLansq> ();
			ServiceUtil.Instance.updateItemRelatedAchive (weaponDic, skillDic, updatedDecorations, updatedLansqDic, player_id, playerAchieveUpdateLists);
			foreach (T_PlayerAchivement playerAchievement in playerAchieveUpdateLists) {
				ServiceUtil.Instance.addPlayerAchiveToSync (playerAchievement, syncData);
			}
			returnData ["sync"] = syncData;
			// The reply is sent only from the ATM callback, after the advertisement starts, so the
			// caller waits for the module-state update.
			AtmAward (sl, delegate {
				AdvertisingManager.Instance.PlayAdvertisement (AdvertisementType.BlackPass);
				DataManager.Instance.handleData (returnData, true, false, succ, null);
			});
		} else if (winFlag == 0) {//fail
			// On a loss the base is never scaled and only kill gold is paid, reported under id
			// 1000. The sync holds player_money and the used items, which are spent.
			int goldBase = sl.gold_base;
			int addGold = 0;
			JsonData sendMessage = CalculateKillAward (killAwardDic, out addGold, goldBase);
			pm.addGold (addGold, true);
			JsonData gData = new JsonData ();
			gData ["id"] = 1000;
			gData ["count"] = addGold;
			JsonData awardsData = new JsonData ();
			awardsData.Add (gData);
			JsonData returnObj = new JsonData ();
			returnObj ["awards"] = awardsData;
			returnObj ["killAwards"] = sendMessage;

			JsonData pmData = new JsonData ();
			JsonData pmInstance = new JsonData ();
			pmData ["tbl"] = Constant.tbl_player_money;
			pmData ["data"] = pm.ToString ();
			pmInstance.Add (pmData);
			JsonData syncData = new JsonData ();
			syncData ["update"] = pmInstance;
			// Entries map prop id to used count as strings, so both are converted back for
			// minusConsume. Its result is folded into the sync by addMinusConsumeToSync.
			foreach (KeyValuePair<string, string> used in consumeItemDic) {
				ServiceUtil.Instance.addMinusConsumeToSync (ServiceUtil.Instance.minusConsume (player_id, Convert.ToInt32 (used.Value), Convert.ToInt32 (used.Key)), syncData);
			}
			returnData ["ec"] = 0;
			returnData ["em"] = string.Empty;
			returnData ["data"] = returnObj;
			returnData ["sync"] = syncData;
			DataManager.Instance.handleData (returnData, true, false, succ, null);
		}
	}

	/// <summary>
	/// Keeps only the ids that parse as int and rewrites them in plain form, so the SQL list holds
	/// only digits and commas. For example, [12, x, 007] gives 12,7. An empty list, or one with no
	/// numeric ids, gives an empty string.
	/// </summary>
	private static string joinNumericIds (List<string> ids)
	{
		List<string> numericIds = new List<string> ();
		foreach (string id in ids) {
			int value;
			if (int.TryParse (id, out value))
				numericIds.Add (value.ToString ());
		}
		return string.Join (",", numericIds.ToArray ());
	}

	/// <summary>
	/// Builds the client sync. Player, stage progress, money and force rows go under update.
	/// Consumable, material and fragment rows go under update when their count is positive and
	/// under delete otherwise, while weapons and skills are always updates. The stage progress and
	/// force records are serialized without a null check, so both must be present.
	/// </summary>
	private JsonData getStageEndSyncData (T_Player pl, T_PlayerMoney pme, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, 
	                                       Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, 
	                                       T_PlayerGveStage psl, T_PlayerForce pfInstance)
	{
		JsonData syncData = new JsonData ();
		JsonData updateData = new JsonData ();
		JsonData deleteData = new JsonData ();
		JsonData playerInfo = new JsonData ();
		playerInfo ["tbl"] = Constant.tbl_player;
		playerInfo ["data"] = pl.ToString ();
		updateData.Add (playerInfo);
		JsonData playerStageInfo = new JsonData ();
		playerStageInfo ["tbl"] = Constant.tbl_gve_level;
		playerStageInfo ["data"] = psl.ToString ();
		updateData.Add (playerStageInfo);
		if (pme != null) {
			JsonData playerMInfo = new JsonData ();
			playerMInfo ["tbl"] = Constant.tbl_player_money;
			playerMInfo ["data"] = pme.ToString ();
			updateData.Add (playerMInfo);
		}
		if (consumeDic.Count > 0) {
			foreach (KeyValuePair<string, T_PlayerConsumable> keyValue in consumeDic) {
				T_PlayerConsumable pc = keyValue.Value;
				JsonData consumeData = new JsonData ();
				consumeData ["tbl"] = Constant.tbl_player_consumable;
				consumeData ["data"] = pc.ToString ();
				if (pc.Count > 0)
					updateData.Add (consumeData);
				else
					deleteData.Add (consumeData);
			}
		}
		if (materialDic.Count > 0) {
			foreach (KeyValuePair<string, T_PlayerMaterial> keyValue in materialDic) {
				T_PlayerMaterial pm = keyValue.Value;
				JsonData materialData = new JsonData ();
				materialData ["tbl"] = Constant.tbl_player_material;
				materialData ["data"] = pm.ToString ();
				if (pm.Count > 0)
					updateData.Add (materialData);
				else
					deleteData.Add (materialData);
			}
		}
		if (fragmentDic.Count > 0) {
			foreach (KeyValuePair<string, T_PlayerFragment> keyValue in fragmentDic) {
				T_PlayerFragment pf = keyValue.Value;
				JsonData fragmentData = new JsonData ();
				fragmentData ["tbl"] = Constant.tbl_player_fragment;
				fragmentData ["data"] = pf.ToString ();
				if (pf.Count > 0)
					updateData.Add (fragmentData);
				else
					deleteData.Add (fragmentData);
			}
		}
		if (weaponDic.Count > 0) {
			foreach (KeyValuePair<string, T_PlayerWeapon> keyValue in weaponDic) {
				T_PlayerWeapon pw = keyValue.Value;
				JsonData weaponData = new JsonData ();
				weaponData ["tbl"] = Constant.tbl_player_weapon;
				weaponData ["data"] = pw.ToString ();
				updateData.Add (weaponData);
			}
		}
		if (skillDic.Count > 0) {
			foreach (KeyValuePair<string, T_PlayerSkill> keyValue in skillDic) {
				T_PlayerSkill ps = keyValue.Value;
				JsonData skillData = new JsonData ();
				skillData ["tbl"] = Constant.tbl_player_skill;
				skillData ["data"] = ps.ToString ();
				updateData.Add (skillData);
			}
		}

		// A force skill slot that points to a consumable whose count is now 0 is set to 0 before
		// the record is serialized, so the synced force row no longer refers to it.
		if (consumeDic.Count > 0) {
			T_PlayerConsumable temp = new T_PlayerConsumable ();
			if (consumeDic.TryGetValue (pfInstance.Primaryskill.ToString (), out temp) && temp.Count == 0)
				pfInstance.Primaryskill = 0;
			if (consumeDic.TryGetValue (pfInstance.Secondaryskill.ToString (), out temp) && temp.Count == 0)
				pfInstance.Secondaryskill = 0;
			if (consumeDic.TryGetValue (pfInstance.TertiarySkill.ToString (), out temp) && temp.Count == 0)
				pfInstance.TertiarySkill = 0;
		}
		JsonData playerForceInfo = new JsonData ();
		playerForceInfo ["tbl"] = Constant.tbl_player_force;
		playerForceInfo ["data"] = pfInstance.ToString ();
		updateData.Add (playerForceInfo);
		syncData ["update"] = updateData;
		// delete is attached only when the serialized delete list is not empty.
		string deleteStr = deleteData.ToJson ();
		if (deleteStr.Length > 0)
			syncData ["delete"] = deleteData;
		return syncData;
	}

	/// <summary>
	/// Maps each result id to element 2 of its int list, the same index that stageEnd counts as a
	/// star.
	/// </summary>
	public JsonData getStarJsonData (Dictionary<string, List<int>> finalDic)
	{
		JsonData starData = new JsonData ();
		foreach (string zId in finalDic.Keys) {
			List<int> resultList;
			finalDic.TryGetValue (zId, out resultList);
			starData [zId] = resultList [2];
		}
		return starData;
	}

	/// <summary>
	/// Rolls the six award strings in order. A roll that misses, an unknown prop or a failed random
	/// pick yields null and is left out of awardsData.
	/// </summary>
	public void stageEndAward (StageLevel sl, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,
	                           Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, int playerId, JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
	{
		string award1 = sl.award_s1;
		string award2 = sl.award_s2;
		string award3 = sl.award_s3;
		string award4 = sl.award_s4;
		string award5 = sl.award_s5;
		string award6 = sl.award_s6;
		JsonData awardItem1 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId, true, p, pm);
		JsonData awardItem2 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2, playerId, true, p, pm);
		JsonData awardItem3 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3, playerId, true, p, pm);
		if (awardItem1 != null)
			awardsData.Add (awardItem1);
		if (awardItem2 != null)
			awardsData.Add (awardItem2);
		if (awardItem3 != null)
			awardsData.Add (awardItem3);
		JsonData awardItem4 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4, playerId, true, p, pm);
		if (awardItem4 != null)
			awardsData.Add (awardItem4);
		JsonData awardItem5 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5, playerId, true, p, pm);
		if (awardItem5 != null)
			awardsData.Add (awardItem5);
		JsonData awardItem6 = modifyDropItemNum (consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6, playerId, true, p, pm);
		if (awardItem6 != null)
			awardsData.Add (awardItem6);
	}

	/// <summary>
	/// Applies one drop string of the form id;chance;count to the matching in-memory record and
	/// returns an entry with id, rev and count. It returns null when the prop is unknown, the roll
	/// misses, a random pick finds nothing or a loot prop is missing. A record is looked up first
	/// in the dictionary, then in the database, and created with the dropped count only when
	/// neither has it, so repeated drops of one prop build up on a single record.
	/// </summary>
	public JsonData modifyDropItemNum (Dictionary<string,T_PlayerConsumable> consumeDic, Dictionary<string,T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic,
	                                   Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, string award1, int playerId, bool random, T_Player p, T_PlayerMoney plm)
	{
		JsonData returnValue = new JsonData ();
		string[] reward = award1.Split (';');
		int id = System.Convert.ToInt32 (reward [0]);
		Props props = DAO<Props>.GetInfoWithCondition ("Props", new object[]{ "id",id });
		if (props == null) {
			return null;
		}
		int count = System.Convert.ToInt32 (reward [2]);
		int type = props.type;
		// The chance field is parsed with the invariant culture, so a dot decimal works in any
		// locale. NextDouble lies in [0,1), so a chance of 0.25 succeeds on a quarter of rolls, 1
		// always succeeds and 0 never does.
		if (random) {
			float propChange = System.Convert.ToSingle (reward [1], System.Globalization.CultureInfo.InvariantCulture);
			System.Random rd2 = dropRandom;
			double randomValue = rd2.NextDouble ();
			if (randomValue >= propChange) {
				return null;
			}
		}
		// Prop type 3 goes to consumables, 4 to fragments and 5 to materials, each keyed by the
		// raw id string from the drop.
		if (type == 3) {
			returnValue ["id"] = id;
			returnValue ["rev"] = 0;
			T_PlayerConsumable pc = null;
			if (consumeDic.ContainsKey (reward [0])) {
				consumeDic.TryGetValue (reward [0], out pc);
			} else {
				pc = DAO<T_PlayerConsumable>.GetInfoWithCondition (Constant.tbl_player_consumable, new object[]{ "player_id",playerId,"prop_id",id });
			}
			if (pc != null) {
				pc.Count = pc.Count + count;
			} else {
				pc = new T_PlayerConsumable (); 
				pc.Player_id = playerId;
				pc.Prop_id = id;
				pc.Count = count;
			}
			// The record is added only when it came from the database or was just created, because
			// a dictionary hit is already stored.
			if (!consumeDic.ContainsKey (reward [0]))
				consumeDic.Add (reward [0], pc);
		} else if (type == 4) {
			returnValue ["id"] = id;
			returnValue ["rev"] = 0;
			T_PlayerFragment pf = null;
			if (fragmentDic.ContainsKey (reward [0])) {
				fragmentDic.TryGetValue (reward [0], out pf);
			} else {
				pf = DAO<T_PlayerFragment>.GetInfoWithCondition (Constant.tbl_player_fragment, new object[]{ "player_id",playerId,"prop_id",id });
			}
			if (pf != null) {
				pf.Count = pf.Count + count;
			} else {
				pf = new T_PlayerFragment (); 
				pf.Player_id = playerId;
				pf.Prop_id = id;
				pf.Count = count;
			}
			if (!fragmentDic.ContainsKey (reward [0]))
				fragmentDic.Add (reward [0], pf);
		} else if (type == 5) {
			returnValue ["id"] = id;
			returnValue ["rev"] = 0;
			T_PlayerMaterial junkdata = null;
			if (materialDic.ContainsKey (reward [0])) {
				materialDic.TryGetValue (reward [0], out junkdata);
			} else {
				junkdata = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, new object[]{ "player_id",playerId,"prop_id",id });
			}
			if (junkdata != null) {
				junkdata.Count = junkdata.Count + count;
			} else {
				junkdata = new T_PlayerMaterial (); 
				junkdata.Player_id = playerId;
				junkdata.Prop_id = id;
				junkdata.Count = count;
			}
			if (!materialDic.ContainsKey (reward [0]))
				materialDic.Add (reward [0], junkdata);
		} else if (type == Constant.random_widget || type == Constant.random_equipment) {
			int color = props.color;
			int realId = getRandomId (type, color);
			if (realId == -1) {
				return null;
			}
			returnValue ["id"] = realId;
			returnValue ["rev"] = 0;
			T_PlayerMaterial junkTemp = null;
			if (materialDic.ContainsKey (realId.ToString ())) {
				materialDic.TryGetValue (realId.ToString (), out junkTemp);
			} else {
				junkTemp = DAO<T_PlayerMaterial>.GetInfoWithCondition (Constant.tbl_player_material, new object[]{ "player_id",playerId,"prop_id",realId });
			}
			if (junkTemp != null) {
				junkTemp.Count = junkTemp.Count + count;
			} else {
				junkTemp = new T_PlayerMaterial (); 
				junkTemp.Player_id = playerId;
				junkTemp.Prop_id = realId;
				junkTemp.Count = count;
			}
			if (!materialDic.ContainsKey (realId.ToString ()))
				materialDic.Add (realId.ToString (), junkTemp);
		} else if (type == Constant.random_weapon_from_lootItem) {
			List<LootItem> lootitems = ServiceUtil.Instance.getRateLootitem (id);
			if (lootitems.Count > 0) {
				LootItem lootItem = lootitems [0];
				int lootItemId = lootItem.item_id;
				int lootItemRevId = lootItem.item_rev_id;
				returnValue ["id"] = lootItemId;
				returnValue ["rev"] = lootItemRevId;
				Props loorprop = DAO<Props>.GetInfoWithCondition ("Props", new object[]{ "id",lootItemId });
				if (loorprop == null) {
					return null;
				}
				int p_type = loorprop.type;
				if (p_type == 1) {
					PropsRev pr = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", new object[]{ "id",lootItemRevId });
					if (pr == null) {
						return null;
					}
					for (int i = 0; i < count; i++) {
						T_PlayerWeapon pw = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev (playerId, lootItemId, pr);
						weaponDic.Add (System.Convert.ToString (pw.id), pw);
					}
				} else if (p_type == 12) {
					PropsRev pr = DAO<PropsRev>.GetInfoWithCondition ("PropsRev", new object[]{ "id",lootItemRevId });
					if (pr == null) {
						return null;
					}
					for (int i = 0; i < count; i++) {
						T_PlayerSkill sw = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev (playerId, lootItemId, pr);
						skillDic.Add (System.Convert.ToString (sw.id), sw);
					}
				}
			}
		} else if (type == 0) {
			if (id == 1000) {
				plm.Gold = plm.Gold + count;
			} else if (id == 1001) {
				plm.Diamond = plm.Diamond + count;
			} else if (id == 1011) {
				p.ep = p.ep + count;
			}
			returnValue ["id"] = id;
			returnValue ["rev"] = 0;
		}

		// count is set for every type that reaches this point, so an unhandled type returns an
		// entry holding only count.
		returnValue ["count"] = count;
		return returnValue;
	}

	/// <summary>
	/// Picks one candidate uniformly at random, or returns -1 when no prop matches the type and
	/// color.
	/// </summary>
	public int getRandomId (int type, int color)
	{
		int id = -1;
		List<Props> propsAva = getRandomPropsByTypeAndColor (type, color);
		if (propsAva == null || propsAva.Count == 0) {
			return id;
		}
		// Uses a new generator on each call rather than the shared dropRandom.
		System.Random ran = new System.Random ();
		int idx = ran.Next (propsAva.Count);
		return propsAva [idx].id;
	}

	/// <summary>
	/// Equipment takes type 5 props with sub_type 1 to 5. Widgets take type 5 props with sub_type 6
	/// or more, since the upper bound is not applied to them. Color must match exactly, and any
	/// other type yields an empty list after scanning the whole Props table.
	/// </summary>
	public List<Props> getRandomPropsByTypeAndColor (int type, int color)
	{
		List<Props> retProps = new List<Props> ();
		int subValMin = -1;
		int subValMax = -1;
		int realType = -1;
		if (type == Constant.random_equipment) {
			subValMin = 1;
			subValMax = 5;
			realType = 5;
		} else if (type == Constant.random_widget) {
			subValMin = 6;
			subValMax = 5;
			realType = 5;
		}
		List<Props> propsList = DAO<Props>.GetAllInfos ("Props");
		foreach (Props p in propsList) {
			if (type == Constant.random_widget) {
				if (p.type == realType && p.sub_type >= subValMin && p.color == color) {
					retProps.Add (p);	
				}							
			} else if (type == Constant.random_equipment) {
				if (p.type == realType && p.sub_type >= subValMin && p.sub_type <= subValMax && p.color == color) {
					retProps.Add (p);	
				}
			}
		}
		return retProps;
	}

	/// <summary>
	/// For each kill type and count, gold is round(log base K2 of (count*K1+1) * K3 * goldBase),
	/// using that type's Clearing row. For example, K1 1, K2 2, K3 0.1, count 3 and base 100 give
	/// log2(4)=2, so 20 gold. A count of 0 is skipped, and types 5 and 6 also skip a count of 1.
	/// KillAddGold gets the sum, and the returned list holds one id/count entry per paid type.
	/// </summary>
	private JsonData CalculateKillAward (Dictionary<string, string> KillAward, out int KillAddGold, int goldBase)
	{
		KillAddGold = 0;
		JsonData killAwardData = new JsonData ();
		foreach (KeyValuePair<string, string> pair in KillAward) {
			int killType = System.Convert.ToInt32 (pair.Key);
			int num = System.Convert.ToInt32 (pair.Value);
			JsonData killData = new JsonData ();
			Clearing clear = DAO<Clearing>.GetById (killType);
			int Gold = 0;
			if (num != 0) {
				if (killType == 6 || killType == 5) {
					if (num != 1) {
						Gold = Mathf.RoundToInt ((float)(Math.Log ((double)(num * clear.K1 + 1), clear.K2) * clear.K3 * goldBase));
						KillAddGold = KillAddGold + Gold;
						killData ["id"] = killType;
						killData ["count"] = Gold;
						killAwardData.Add (killData);
					}
				} else {
					Gold = Mathf.RoundToInt ((float)(Math.Log ((double)(num * clear.K1 + 1), clear.K2) * clear.K3 * goldBase));
					KillAddGold = KillAddGold + Gold;
					killData ["id"] = killType;
					killData ["count"] = Gold;
					killAwardData.Add (killData);
				}
			}
		}
		return killAwardData;
	}

	/// <summary>
	/// Raises the ATM gold and gem totals in the ATM module state by this stage's yield, capped per
	/// chapter. It then sends the whole state row and runs CallBack when the update answers.
	/// </summary>
	private void AtmAward (StageLevel sl, Action CallBack)
	{
		int atmGold = sl.atm_gold;
		int atmGem = sl.atm_gem;
		// The stage's gem yield is doubled before the ATM type factor is applied.
		atmGem = atmGem * 2;
		int curChapter = StageManager.Instance.GetNewestChapterUnLocked ();
		Chapter chapter = DAO<Chapter>.GetById (curChapter);
		// If the newest unlocked chapter id has no row, the id plus 100 is tried.
		if (chapter == null)
			chapter = DAO<Chapter>.GetById (100 + curChapter);
		Dictionary<string, string> param = new Dictionary<string, string> ();
		PlayerModuleStatus pms = UserRoleManager.Instance.GetPlayerModuleStatus (Constant.Atm);
		//创建模块状态记录 
		param.Add ("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString ());
		param.Add ("type", Constant.Atm.ToString ());
		param.Add ("Int_3", "0");
		param.Add ("Int_4", "0");
		param.Add ("Int_5", "0");
		param.Add ("Int_6", "0");
		// Advanced ATM doubles both the yield per clear and the caps. For example, atm_gem 5 under
		// Advanced adds 5*2*2=20 gems.
		int atmType = 1;
		if (ATMManager.Instance._AtmType == ATMManager.AtmType.Advanced)
			atmType = 2;

		if (pms != null) {
			int atmTempGoldTotal = pms.int1 + atmGold * atmType;

			// A total that would reach the cap is set to the cap. For example, int1 80, atmGold
			// 30, normal type and cap 100 give 100 instead of 110.
			if (atmTempGoldTotal >= chapter.atm_gold_max * atmType) {
				pms.int1 = chapter.atm_gold_max * atmType;
			} else
				pms.int1 += atmGold * atmType;

			int atmTempGemTotal = pms.int2 + atmGem * atmType;
			if (atmTempGemTotal >= chapter.atm_gem_max * atmType) {
				pms.int2 = chapter.atm_gem_max * atmType;
			} else
				pms.int2 += atmGem * atmType;

			if (pms.int2 >= chapter.atm_gem_max * atmType) {
				pms.int2 = chapter.atm_gem_max * atmType;
			}
			param.Add ("Int_1", pms.int1.ToString ());
			param.Add ("Int_2", pms.int2.ToString ());
		} else {
			param.Add ("Int_1", "0");
			param.Add ("Int_2", "0");
		}
			
		// CallBack runs from this update's response, so the reply from stageEnd waits for this
		// request.
		module_state.Instance.UpdateModule_State (param, (LitJson.JsonData date) => {
			if (CallBack != null)
				CallBack ();
		});
	}


}
