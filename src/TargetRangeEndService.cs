/*
 * Settles the end of a target-range stage for one player. stageEnd reads the client's request
 * strings and checks the required fields and the player. On a win it grants base and kill-award
 * gold, experience, stars, best score, loot-package drops and the level's six rolled rewards, then
 * builds a sync block and updates achievements, daily tasks and the ATM module before replying.
 * The per-table dictionaries created in stageEnd are passed by reference to modifyDropItemNum,
 * stageEndAward and getStageEndSyncData, so each grant edits one cached row per item and the sync
 * lists that row once. On a loss only kill-award gold is paid and the used props are spent.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class TargetRangeEndService
{
    /// <summary>
    /// Created on first read of Instance; it is the only place this class constructs itself.
    /// </summary>
    private static TargetRangeEndService _instance = null;

    /// <summary>
    /// Shared by every probability roll in modifyDropItemNum, so the rolls of one settlement come
    /// from a single sequence instead of separate new generators.
    /// </summary>
    private static System.Random _random = new System.Random();

    /// <summary>
    /// Returns the single service object, creating it the first time it is read.
    /// </summary>
    public static TargetRangeEndService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TargetRangeEndService();
            }
            return _instance;
        }
    }

    //目标关卡，胜利，终点
    public void stageEnd(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {

        // Error paths set only "ec" on this object before replying; a settled win or loss also
        // fills "em", "data" and "sync". Every outcome, errors included, reaches the caller
        // through succ via DataManager.handleData.
        LitJson.JsonData data = new LitJson.JsonData();


        string stageId;
        // Each lookup leaves its variable null when the key is absent. Only the fields in the
        // check below are required. Missing score, hs, killgem or kills later reach
        // Convert.ToInt32, which turns a null string into 0, and a missing props skips prop
        // spending.
        requestParam.TryGetValue("id", out stageId); //关卡ID
        string win;
        requestParam.TryGetValue("win", out win); //是否胜利 1-wIN 0-lose
        string result;
        requestParam.TryGetValue("result", out result); //关底达成的内容
        string score;
        requestParam.TryGetValue("score", out score); //累计总分数
        string hs;
        requestParam.TryGetValue("hs", out hs); //爆表击杀数
        string pid;
        requestParam.TryGetValue("pid", out pid); //pid
        string killgem;
        requestParam.TryGetValue("killgem", out killgem); //击杀掉落白水晶
        string kills;
        requestParam.TryGetValue("kills", out kills); //击杀数
        string fid;
        requestParam.TryGetValue("fid", out fid); //fid
        string props;
        requestParam.TryGetValue("props", out props); //使用技能，武器记录
        string mk1;
        requestParam.TryGetValue("mk1", out mk1); //连杀
        string chestkill;
        requestParam.TryGetValue("chestkill", out chestkill);
        string limbakill;
        requestParam.TryGetValue("limbakill", out limbakill);
        string killAward;
        requestParam.TryGetValue("killAward", out killAward); //奖励评分
        string HoldBreath;
        requestParam.TryGetValue("HoldBreath", out HoldBreath); //屏住呼吸

        //检查是否缺少参数
        if (string.IsNullOrEmpty(stageId) || string.IsNullOrEmpty(win) || string.IsNullOrEmpty(result) ||
        string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(killAward) || string.IsNullOrEmpty(mk1) || string.IsNullOrEmpty(chestkill) || string.IsNullOrEmpty(limbakill) || string.IsNullOrEmpty(HoldBreath))
        {
            // Error 10000 is returned before anything is read or changed when any required field
            // is missing or empty.
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        //player不存在
        int playerId = Convert.ToInt32(pid);
        // pid must be numeric: Convert.ToInt32 throws on a non-numeric string before the player
        // lookup runs.
        T_Player p = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (p == null)
        {
            // An unknown player id returns error 2, again before any row is touched.
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        //player_money
        T_PlayerMoney pme = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);

        // These caches map an id string to the player's row. Consumables, materials and fragments
        // are keyed by prop id, and weapons and skills by the new row id. Each grant below reuses
        // a cached row before querying, so two rewards of the same item add onto one object and
        // getStageEndSyncData emits it once.
        Dictionary<string, T_PlayerConsumable> consumeDic = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> materialDic = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> fragmentDic = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> weaponDic = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, T_PlayerSkill> skillDic = new Dictionary<string, T_PlayerSkill>();

        // The highest stage already won, read before this result is recorded; it selects the
        // player's stage-level row and is reported to analytics at the end.
        int lastLv = StageManager.Instance.GetMaxStageLevelIdWinned();

        Dictionary<string, string> resultDic = ToolUtil.SplitByEquals(result);

        Dictionary<string, string> KillAward = ToolUtil.SplitByEquals(killAward);

        // Each result entry becomes a list of ints. Index 2 equal to 1 counts as an earned star,
        // both for newStar and in getStarJsonData, so every entry needs at least three numbers or
        // the indexing throws.
        Dictionary<string, List<int>> finalDic = new Dictionary<string, List<int>>();
        foreach (string key in resultDic.Keys)
        {
            string value;
            resultDic.TryGetValue(key, out value);
            // The parsed list for each result key is stored under the same key, so finalDic has
            // exactly the keys of resultDic.
            List<int> resultA = ToolUtil.splitByOr(value);
            finalDic.Add(key, resultA);
        }

        //读取表里的通关数据
        int lastUnlockedSLId = StageManager.Instance.GetLastUnLockedStageLevelOfChapter(StageManager.Instance.GetNewestChapterUnLocked(), ChapterType.Normal).id;
        // Rewards, experience and ATM amounts come from the last unlocked level of the newest
        // unlocked Normal chapter, not from the stageId in the request; stageId is only checked
        // for presence.
        Ixvovik.StageLevel sl = DAO<Ixvovik.StageLevel>.GetInfoWithCondition("StageLevel", "id", lastUnlockedSLId);

        //检查是否有野怪包需要靠技能消耗，消耗包中技能没有，返回消耗不足错误,包中没有技能就不计算，客户端控制不开枪。
        Dictionary<string, string> subPropsDic = new Dictionary<string, string>();
        // subPropsDic maps a prop id to the amount used, and subPropsList keeps the same ids for
        // the SQL IN list. Both stay empty when props is empty, which skips consumption on a win
        // and on a loss.
        List<string> subPropsList = new List<string>();
        if (!ToolUtil.isEmpty(props))
        {
            Dictionary<string, string> propsDic = ToolUtil.SplitByEquals(props);
            foreach (string key in propsDic.Keys)
            {
                string value = propsDic[key];
                // Only the first '|' part of each value, the amount used, is read. An entry is
                // kept only when that amount is above 0 and its key parses as an int. For example,
                // a first part of 3 records 3 used, and a first part of 0 is ignored.
                string[] valueArr = value.Split('|');
                int propId;
                if (int.Parse(valueArr[0]) > 0 && int.TryParse(key, out propId))
                {
                    subPropsDic.Add(key, valueArr[0]);
                    subPropsList.Add(key);
                }
            }
            if (subPropsDic.Count > 0)
            {
                Dictionary<string, T_PlayerConsumable> subPropMap = new Dictionary<string, T_PlayerConsumable>();
                // Loads the player's current rows for just the used prop ids.
                List<T_PlayerConsumable> subPropsList2 = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where player_id=" + playerId + " and prop_id in (" + string.Join(",", subPropsList.ToArray()) + ")");
                foreach (T_PlayerConsumable ppc in subPropsList2)
                {
                    // Keyed by the Prop_id string to match subPropsDic's keys; a prop the player
                    // holds no row for is absent from the map.
                    subPropMap.Add(ppc.Prop_id.ToString(), ppc);
                }

                if (!ServiceUtil.Instance.checkNumEnough(subPropsDic, subPropMap))
                {
                    // Error 702 is returned when checkNumEnough reports that the held counts
                    // cannot cover the used amounts. This runs before the win/loss split, so
                    // neither branch starts with too few props.
                    data["ec"] = 702;
                    DataManager.Instance.handleData(data, true, false, succ);
                    return;
                }
            }
        }

        // Only 1 and 0 are handled; any other value falls through both branches and no reply is
        // handed to handleData.
        int winInt = Convert.ToInt32(win);

        if (winInt == 1)
        { //通关结算

            List<T_PlayerAchivement> achivementList = new List<T_PlayerAchivement>();  //成就的Player集合
            JsonData awards = new JsonData();   //返回奖励
            JsonData update = new JsonData();   //同步的的update
            // The player's row for lastLv holds Stars and Score; it is changed in place and sent
            // back inside the sync.
            T_PlayerStageLevel psl = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, "player_id", playerId, "stage_level_id", lastLv);
            PlayerModuleStatus rs = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.levelMoudle);
            int baseGold = sl.gold_base;
            #region 计算奖励评分获得的金色能量
            int KillAddGold = 0;
            // Kill-award gold is scaled by the level's base gold; KillAwradData lists each paying
            // entry for the reply.
            JsonData KillAwradData = CalculateKillAward(KillAward, out KillAddGold, baseGold);
            int newStar = 0;
            int extraScore = 0;
            // For three result entries whose index 2 values are 1, 0 and 1, newStar ends at 2.
            foreach (string key in finalDic.Keys)
            {
                List<int> resultList;
                finalDic.TryGetValue(key, out resultList);
                if (resultList[2] == 1)
                {
                    newStar++;
                }
            }

            int headShot = Convert.ToInt32(hs);
            // On a win, base gold is paid on top of kill-award gold. With gold_base 100 and kill
            // gold 45, the player gains 145 and one award entry with count 145 is listed.
            int totalKillAddGold = baseGold + KillAddGold;

            // Nothing is paid or listed when the sum is 0 or less.
            if (totalKillAddGold > 0)
            {
                pme.addGold(totalKillAddGold);
                JsonData awardItem = new JsonData();
                awardItem["id"] = 900001;
                awardItem["count"] = totalKillAddGold;
                awards.Add(awardItem);
            }
            string stars = psl.Stars;
            // Status 1 marks the level cleared however many stars were earned.
            psl.Status = 1;

            if (string.IsNullOrEmpty(stars))
            {
                // On the first clear, the new star map is stored as it is.
                JsonData starDataTmp = getStarJsonData(finalDic);
                psl.Stars = starDataTmp.ToJson();
            }
            else
            {
                int oldStar2 = 0;
                string starsLocal = psl.Stars;
                // The stored stars are a JSON object of key to 0 or 1, and counting the 1s gives
                // the old total.
                Dictionary<string, int> localStarsDic = LitJson.JsonMapper.ToObject<Dictionary<string, int>>(starsLocal);
                foreach (string key in localStarsDic.Keys)
                {
                    int tmpValue;
                    localStarsDic.TryGetValue(key, out tmpValue);
                    if (tmpValue == 1)
                    {
                        oldStar2++;
                    }
                }

                // The new map replaces the old one when it has at least as many stars, so a tie
                // also overwrites. With 2 stored stars, a 1-star run keeps the old map, while a
                // 2-star run replaces it even if different entries are lit.
                if (newStar >= oldStar2)
                {
                    JsonData starDataTmp = getStarJsonData(finalDic);
                    psl.Stars = starDataTmp.ToJson();
                }
            }
            int _score = Convert.ToInt32(score);

            // Only the best score is kept. extraScore stays 0 in this method, so this compares the
            // submitted score alone.
            if ((_score + extraScore) > psl.Score)
            {
                psl.Score = _score + extraScore;
            }

            #endregion

            //增加经验
            if (sl.exp > 0)
            {
                // Experience is listed as an award and added to the player. A positive addExp
                // result means a level-up, and a negative result returns error 5 after gold, stars
                // and score were already changed on the in-memory rows.
                JsonData awardItem = new JsonData();
                awardItem["id"] = 1003;
                awardItem["count"] = sl.exp;
                awards.Add(awardItem);
                int old_lv = p.Level;
                // addExp also receives achivementList, so level-driven achievements join the list
                // appended to the sync at the end.
                int newLevel = p.addExp(sl.exp, achivementList);
                if (newLevel > 0)
                {
                    p.addEPByDaimond();
                    int new_lv = p.Level;
                    int addDimaond = 0;
                    // Diamonds are summed over every level gained, reading ActorUpgrade rows
                    // old_lv+1 through new_lv. Going from level 3 to 5 adds the rewards of rows 4
                    // and 5.
                    for (int i = old_lv + 1; i < new_lv + 1; i++)
                    {
                        ActorUpgrade au = DAO<ActorUpgrade>.GetInfoWithCondition("ActorUpgrade", "id", i);
                        addDimaond += au.reward;
                    }
                    pme.adddDiamond(addDimaond);
                }
                if (newLevel < 0)
                {
                    data["ec"] = 5;
                    DataManager.Instance.handleData(data, true, false, succ);
                    return;
                }
            }

            // A missing killgem becomes 0 here and is handed to stageEndAward.
            int killgemInt = Convert.ToInt32(killgem);
            //开枪消耗掉落
            if (subPropsDic != null && subPropsDic.Count > 0)
            {

                // Ids already in consumeDic are skipped so no row is added to it twice. No grant
                // has run yet at this point, so every used id is fetched.
                List<string> afterSubProp = new List<string>();
                foreach (string key in subPropsList)
                {
                    if (!consumeDic.ContainsKey(key))
                    {
                        afterSubProp.Add(key);
                    }
                }
                List<T_PlayerConsumable> cons = DAO<T_PlayerConsumable>.GetInfosWithSql("select * from player_consumable where player_id=" + playerId + " and prop_id in(" + string.Join(",", afterSubProp.ToArray()) + ")");
                foreach (T_PlayerConsumable pc in cons)
                {
                    consumeDic.Add(pc.Prop_id.ToString(), pc);
                }
                // Subtracts the used amounts from the cached rows, so getStageEndSyncData sees the
                // lowered counts and puts rows that reach 0 into the delete list.
                ServiceUtil.Instance.minusConsumabe(subPropsDic, consumeDic);
            }

            //检查击杀是否有掉落
            List<int> list1 = DropDataManager.Instance.GetAllBeKilledAiPkgId();
            if (list1 != null && list1.Count > 0)
            {
                List<LootItem> ls = ServiceUtil.Instance.getpkgLootitem(list1);
                for (int i = 0; i < ls.Count; i++)
                {
                    LootItem li = ls[i];
                    int rateInt = 0;
                    // The amount is drawn between the row's min and max by getRateInRange.
                    rateInt = ToolUtil.getRateInRange(li.min, li.max);
                    int[] award = new int[3];
                    award[0] = li.item_id;
                    award[1] = rateInt;
                    award[2] = li.item_rev_id;
                    JsonData aData = new JsonData();
                    aData["id"] = li.item_id;
                    aData["count"] = rateInt;
                    aData["rev"] = li.item_rev_id;
                    // Built in modifyDropItemNum's "id;chance;count" shape. random is false, so
                    // the middle field is never read.
                    string award1 = li.item_id + ";0;" + rateInt;
                    //创建物品
                    modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId, false, p, pme);
                    // aData is appended even when modifyDropItemNum finds no Props row and grants
                    // nothing.
                    awards.Add(aData);
                }
            }

            // The six level rewards are rolled after the drops, so they land on any rows the drops
            // already cached.
            stageEndAward(sl, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, playerId, awards, killgemInt, p, pme);


            data["ec"] = 0;
            data["em"] = string.Empty;
            JsonData sendData = new JsonData();
            sendData["awards"] = awards;
            sendData["killAwards"] = KillAwradData;
            data["data"] = sendData;

            // The force row goes into the sync, where skill slots whose consumable ran out are
            // emptied.
            T_PlayerForce pf = DAO<T_PlayerForce>.GetInfoWithCondition(Constant.tbl_player_force, "player_id", playerId);

            // Built before the achievement updates so that addPlayerAchiveToSync can append to it
            // once they are done.
            JsonData sync = getStageEndSyncData(p, pme, consumeDic, materialDic, fragmentDic, weaponDic, skillDic, psl, pf);

            int seriesId = sl.series_id;
            Achivement achieve1 = DAO<Achivement>.GetInfoWithCondition("Achivement", "type", Constant.achieve_to_pve_level, "param2", seriesId);
            // The series achievement advances only when the series has one and
            // checkHasFinishAllThreeStarPassLevelAchive confirms the three-star condition for this
            // player.
            if (achieve1 != null && ServiceUtil.Instance.checkHasFinishAllThreeStarPassLevelAchive(playerId, seriesId))
            {
                ServiceUtil.Instance.updateAchivement(Constant.achieve_to_pve_level, 1, seriesId, playerId, achivementList);
            }
            #region 成就领取与日常任务
            int killsInt = Convert.ToInt32(kills);
            // mk1 is a comma-separated list of combo lengths, and only the largest is reported:
            // "5,12,3" gives 12. Every part must be numeric, because an empty part reaches
            // Convert.ToInt32 as "" and throws.
            string[] combos = mk1.Split(',');
            int maxCombo = 0;
            for (int j = 0; j < combos.Length; j++)
            {
                int a = Convert.ToInt32(combos[j]);
                if (maxCombo < a)
                {
                    maxCombo = a;
                }
            }

            int chestkillInt = Convert.ToInt32(chestkill);
            int limbakillInt = Convert.ToInt32(limbakill);
            int HoldBreathInt = Convert.ToInt32(HoldBreath);
            ServiceUtil.Instance.updateAchivement(Constant.achieve_headshot, headShot, 0, playerId, achivementList);
            ServiceUtil.Instance.updateAchivement(Constant.achieve_kill_enemy, killsInt, 0, playerId, achivementList);
            // Each daily-task update raises UI_DailyTask_Red in its callback. The seven calls pass
            // this run's counts: kills twice, headshots, the largest combo, chest kills, limb
            // kills and hold-breath.
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.KillEnemy, killsInt, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.SingleLevelShootKill, killsInt, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.HeadShootEnemy, headShot, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.Combo, maxCombo, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.ChestKill, chestkillInt, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.LimbaKill, limbakillInt, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });
            DailyTaskService.Instance.UpdateDailyTaskService(DailyTaskType.HoldBreath, HoldBreathInt, delegate (LitJson.JsonData jason)
            {
                EventDispatcher.SendEvent(UIEventKeyDef.UI_DailyTask_Red);
            });

            // These maps are empty, so only the weapon and skill rows created in this settlement
            // feed the item-related achievement check.
            Dictionary<string, T_PlayerDecoration> decorationMap = new Dictionary<string, T_PlayerDecoration>();
            Dictionary<string, T_PlayerLansq> playerLansqMap = new Dictionary<string, T_PlayerLansq>();

            ServiceUtil.Instance.updateItemRelatedAchive(weaponDic, skillDic, decorationMap, playerLansqMap, playerId, achivementList);
            #endregion
            // Achievements changed anywhere above were collected in achivementList and join the
            // sync only now.
            foreach (T_PlayerAchivement pa in achivementList)
            {
                ServiceUtil.Instance.addPlayerAchiveToSync(pa, sync);
            }
            data["sync"] = sync;
            SDK.SniperSDKMgr.GetInstance().gaManager.RewardWin(lastLv, 1);
            // The reply waits for AtmAward's module update. Its callback plays the reward
            // advertisement and then hands data to handleData.
            AtmAward(sl, () =>
            {
                AdvertisingManager.Instance.PlayAdvertisement(AdvertisementType.RewardPass);
                DataManager.Instance.handleData(data, true, false, succ);
            });
        }
        else if (winInt == 0)
        {
            #region 失败结算
            // On a loss, base gold only scales the kill awards and is not paid itself.
            int baseGold = sl.gold_base;
            int KillAddGold = 0;
            JsonData KillAwradData = CalculateKillAward(KillAward, out KillAddGold, baseGold);

            // The award lists KillAddGold under id 1000, which modifyDropItemNum treats as gold.
            // It is sent even when the amount is 0.
            pme.addGold(KillAddGold);

            JsonData awardItem = new JsonData();
            awardItem["id"] = 1000;
            awardItem["count"] = KillAddGold;
            JsonData awards = new JsonData();
            awards.Add(awardItem);
            JsonData sendData = new JsonData();
            sendData["awards"] = awards;
            sendData["killAwards"] = KillAwradData;
            // Only the money row is synced as an update here, wrapped under "update" like the win
            // sync.
            JsonData sync = new JsonData();
            JsonData playerMData = new JsonData();
            playerMData["tbl"] = Constant.tbl_player_money;
            playerMData["data"] = pme.ToString();
            sync.Add(playerMData);
            JsonData sync1 = new JsonData();
            sync1["update"] = sync;
            // The props used in the stage are spent on a loss too.
            foreach (KeyValuePair<string, string> used in subPropsDic)
            {
                // Each used prop is spent directly with its amount and prop id, and the changed
                // row is added to the sync.
                ServiceUtil.Instance.addMinusConsumeToSync(ServiceUtil.Instance.minusConsume(playerId, Convert.ToInt32(used.Value), Convert.ToInt32(used.Key)), sync1);
            }
            data["ec"] = 0;
            data["em"] = string.Empty;
            data["data"] = sendData;
            data["sync"] = sync1;
            DataManager.Instance.handleData(data, true, false, succ);
            #endregion
        }
    }

    /// <summary>
    /// Builds the win sync. The player, money and force rows and every cached row go under
    /// "update". Consumable, material and fragment rows with a count of 0 or less go under "delete"
    /// instead, and weapon and skill rows are always updates.
    /// </summary>
    private JsonData getStageEndSyncData(T_Player pl, T_PlayerMoney pme, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, T_PlayerStageLevel psl, T_PlayerForce pf)
    {

        JsonData sdata = new JsonData();
        JsonData sdata1 = new JsonData();
        JsonData sdata2 = new JsonData();

        JsonData playerData = new JsonData();
        playerData["tbl"] = Constant.tbl_player;
        playerData["data"] = pl.ToString();
        sdata1.Add(playerData);

        if (pme != null)
        {
            JsonData playerMoneyData = new JsonData();
            playerMoneyData["tbl"] = Constant.tbl_player_money;
            playerMoneyData["data"] = pme.ToString();
            sdata1.Add(playerMoneyData);
        }

        if (consumeDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerConsumable> kv in consumeDic)
            {
                T_PlayerConsumable pcInfo = kv.Value;
                JsonData pcData = new JsonData();
                pcData["tbl"] = Constant.tbl_player_consumable;
                pcData["data"] = pcInfo.ToString();
                // A row emptied by minusConsumabe lands in the delete list instead of being sent
                // as an update with count 0.
                if (pcInfo.Count > 0)
                {
                    sdata1.Add(pcData);
                }
                else
                {
                    sdata2.Add(pcData);
                }
            }
        }
        if (materialDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerMaterial> kv in materialDic)
            {
                T_PlayerMaterial pmInfo = kv.Value;
                JsonData pmData = new JsonData();
                pmData["tbl"] = Constant.tbl_player_material;
                pmData["data"] = pmInfo.ToString();
                if (pmInfo.Count > 0)
                {
                    sdata1.Add(pmData);
                }
                else
                {
                    sdata2.Add(pmData);
                }
            }
        }
        if (fragmentDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerFragment> kv in fragmentDic)
            {
                T_PlayerFragment pfmeInfo = kv.Value;
                JsonData pfData = new JsonData();
                pfData["tbl"] = Constant.tbl_player_fragment;
                pfData["data"] = pfmeInfo.ToString();

                if (pfmeInfo.Count > 0)
                {
                    sdata1.Add(pfData);
                }
                else
                {
                    sdata2.Add(pfData);
                }
            }
        }

        if (weaponDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerWeapon> kv in weaponDic)
            {
                T_PlayerWeapon pwInfo = kv.Value;
                JsonData pwData = new JsonData();
                pwData["tbl"] = Constant.tbl_player_weapon;
                pwData["data"] = pwInfo.ToString();
                sdata1.Add(pwData);
            }
        }

        if (skillDic.Count > 0)
        {
            foreach (KeyValuePair<string, T_PlayerSkill> kv in skillDic)
            {
                T_PlayerSkill pwInfo = kv.Value;
                JsonData pwData = new JsonData();
                pwData["tbl"] = Constant.tbl_player_skill;
                pwData["data"] = pwInfo.ToString();
                sdata1.Add(pwData);
            }

        }
        // Each of the three skill slots on the force row is emptied to 0 when its prop is cached
        // with count 0. A slot whose prop was untouched this run is not in consumeDic and stays as
        // it is.
        if (consumeDic.Count > 0)
        {
            T_PlayerConsumable ttpc = new T_PlayerConsumable();
            if (consumeDic.TryGetValue(pf.Primaryskill.ToString(), out ttpc) && ttpc.Count == 0)
            {
                pf.Primaryskill = 0;
            }

            if (consumeDic.TryGetValue(pf.Secondaryskill.ToString(), out ttpc) && ttpc.Count == 0)
            {
                pf.Secondaryskill = 0;
            }

            if (consumeDic.TryGetValue(pf.TertiarySkill.ToString(), out ttpc) && ttpc.Count == 0)
            {
                pf.TertiarySkill = 0;
            }
        }

        JsonData pfmeData = new JsonData();
        pfmeData["tbl"] = Constant.tbl_player_force;
        pfmeData["data"] = pf.ToString();
        sdata1.Add(pfmeData);

        sdata["update"] = sdata1;
        string sdata2str = sdata2.ToJson();
        // The delete list is attached only when its JSON text is non-empty.
        if (sdata2str.Length > 0)
        {
            sdata["delete"] = sdata2;
        }
        return sdata;
    }

    /// <summary>
    /// Maps each result key to its index-2 flag, giving the 0/1 stars object that the next run
    /// reads back with JsonMapper.
    /// </summary>
    public JsonData getStarJsonData(Dictionary<string, List<int>> finalDic)
    {
        JsonData starData = new JsonData();
        foreach (string key in finalDic.Keys)
        {
            List<int> tmpList;
            finalDic.TryGetValue(key, out tmpList);
            starData[key] = tmpList[2];
        }
        return starData;
    }

    /// <summary>
    /// Rolls the level's six award strings in order through modifyDropItemNum with random enabled.
    /// Each non-null result is appended to awardsData; a failed roll or an unknown item adds
    /// nothing.
    /// </summary>
    public void stageEndAward(Ixvovik.StageLevel sl, Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, int playerId, JsonData awardsData, int killgem, T_Player p, T_PlayerMoney pm)
    {
        string award1 = sl.award_s1;
        string award2 = sl.award_s2;
        string award3 = sl.award_s3;
        string award4 = sl.award_s4;
        string award5 = sl.award_s5;
        string award6 = sl.award_s6;

        //开始奖励
        JsonData aData1 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award1, playerId, true, p, pm);
        JsonData aData2 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award2, playerId, true, p, pm);
        JsonData aData3 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award3, playerId, true, p, pm);

        if (aData1 != null)
        {
            awardsData.Add(aData1);
        }
        if (aData2 != null)
        {
            awardsData.Add(aData2);
        }
        if (aData3 != null)
        {
            awardsData.Add(aData3);
        }

        JsonData aData4 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award4, playerId, true, p, pm);
        if (aData4 != null)
        {
            awardsData.Add(aData4);
        }

        JsonData aData5 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award5, playerId, true, p, pm);
        if (aData5 != null)
        {
            awardsData.Add(aData5);
        }

        JsonData aData6 = modifyDropItemNum(consumeDic, materialDic, fragmentDic, weaponDic, skillDic, award6, playerId, true, p, pm);
        if (aData6 != null)
        {
            awardsData.Add(aData6);
        }
    }

    /// <summary>
    /// Grants one award string of the form item id;chance;count to the cached rows and returns its
    /// reply entry. It returns null when the item is unknown, the roll fails or no random prop
    /// fits. The Props type picks the branch: 3, 4 and 5 add to consumable, fragment and material
    /// rows, the random types choose a concrete prop, and type 0 changes money or the player
    /// directly.
    /// </summary>
    public JsonData modifyDropItemNum(Dictionary<string, T_PlayerConsumable> consumeDic, Dictionary<string, T_PlayerMaterial> materialDic, Dictionary<string, T_PlayerFragment> fragmentDic, Dictionary<string, T_PlayerWeapon> weaponDic, Dictionary<string, T_PlayerSkill> skillDic, string award1, int playerId, bool random, T_Player p, T_PlayerMoney plm)
    {
        JsonData ss = new JsonData();
        string[] parr1 = award1.Split(';');
        int itemId = Convert.ToInt32(parr1[0]);
        Ixvovik.Props need_p = DAO<Ixvovik.Props>.GetInfoWithCondition("Props", "id", itemId);
        if (need_p == null)
        {
            return null;
        }

        int num = Convert.ToInt32(parr1[2]);
        int type = need_p.type;
        if (random)
        {
            //需要随机概率
            float randomF = Convert.ToSingle(parr1[1], System.Globalization.CultureInfo.InvariantCulture);
            System.Random r = _random;
            double rateD = r.NextDouble();
            if (rateD >= randomF)
            {
                return null;
            }
        }

        if (3 == type)
        {
            //消耗品
            ss["id"] = itemId;
            ss["rev"] = 0;
            T_PlayerConsumable pc = null;
            // A cached row takes priority over the database, so earlier grants in the same
            // settlement are kept. A player with no row gets a new one starting at num, and in
            // every case the row ends up cached for the sync.
            if (consumeDic.ContainsKey(parr1[0]))
            {
                consumeDic.TryGetValue(parr1[0], out pc);
            }
            else
            {
                pc = DAO<T_PlayerConsumable>.GetInfoWithCondition(Constant.tbl_player_consumable, "player_id", playerId, "prop_id", itemId);
            }
            if (pc != null)
            {
                pc.Count = pc.Count + num;
            }
            else
            {
                pc = new T_PlayerConsumable();
                pc.Player_id = playerId;
                pc.Prop_id = itemId;
                pc.Count = num;
            }
            if (!consumeDic.ContainsKey(parr1[0]))
            {
                consumeDic.Add(parr1[0], pc);
            }
        }
        else if (4 == type)
        {

            ss["id"] = itemId;
            ss["rev"] = 0;
            T_PlayerFragment pf = null;
            // Same cache-then-database pattern as consumables, against the fragment table.
            if (fragmentDic.ContainsKey(parr1[0]))
            {
                fragmentDic.TryGetValue(parr1[0], out pf);
            }
            else
            {
                pf = DAO<T_PlayerFragment>.GetInfoWithCondition(Constant.tbl_player_fragment, "player_id", playerId, "prop_id", itemId);
            }
            if (pf != null)
            {
                pf.Count = pf.Count + num;
            }
            else
            {
                pf = new T_PlayerFragment();
                pf.Player_id = playerId;
                pf.Prop_id = itemId;
                pf.Count = num;
            }
            if (!fragmentDic.ContainsKey(parr1[0]))
            {
                fragmentDic.Add(parr1[0], pf);
            }
        }
        else if (5 == type)
        {
            ss["id"] = itemId;
            ss["rev"] = 0;
            T_PlayerMaterial pm = null;
            // Same pattern again, against the material table.
            if (materialDic.ContainsKey(parr1[0]))
            {
                materialDic.TryGetValue(parr1[0], out pm);
            }
            else
            {
                pm = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", itemId);
            }
            if (pm != null)
            {
                pm.Count = pm.Count + num;
            }
            else
            {
                pm = new T_PlayerMaterial();
                pm.Player_id = playerId;
                pm.Prop_id = itemId;
                pm.Count = num;
            }
            if (!materialDic.ContainsKey(parr1[0]))
            {
                materialDic.Add(parr1[0], pm);
            }
        }
        else if (Constant.random_widget == type || Constant.random_equipment == type)
        {
            // A random equipment or widget prop becomes one material prop of the same color; null
            // is returned when no prop matches.
            int color = need_p.color;
            int randomId = getRandomId(type, color);
            if (randomId == -1)
            {
                return null;
            }
            ss["id"] = randomId;
            ss["rev"] = 0;
            T_PlayerMaterial ypm = null;
            // Keyed by the chosen id rather than the award's own id, so it merges with any regular
            // grant of that material.
            if (materialDic.ContainsKey(randomId.ToString()))
            {
                materialDic.TryGetValue(randomId.ToString(), out ypm);
            }
            else
            {
                ypm = DAO<T_PlayerMaterial>.GetInfoWithCondition(Constant.tbl_player_material, "player_id", playerId, "prop_id", randomId);
            }
            if (ypm != null)
            {
                ypm.Count = ypm.Count + num;
            }
            else
            {
                ypm = new T_PlayerMaterial();
                ypm.Player_id = playerId;
                ypm.Prop_id = randomId;
                ypm.Count = num;
            }
            if (!materialDic.ContainsKey(randomId.ToString()))
            {
                materialDic.Add(randomId.ToString(), ypm);
            }
        }
        else if (Constant.random_weapon_from_lootItem == type)
        {
            // Only the first loot row is used. Its item type 1 creates weapons and type 12 creates
            // skills. Any other type still puts id and rev in the reply but grants nothing, and an
            // empty list returns an entry holding only count.
            List<LootItem> rateList = ServiceUtil.Instance.getRateLootitem(itemId);
            if (rateList.Count > 0)
            {
                LootItem li = rateList[0];
                int needItemId = li.item_id;
                int needItemRev = li.item_rev_id;
                ss["id"] = needItemId;
                ss["rev"] = needItemRev;
                Ixvovik.Props p2 = DAO<Ixvovik.Props>.GetInfoWithCondition("Props", "id", needItemId);
                if (p2 == null)
                {
                    return null;
                }
                int type2 = p2.type;
                if (type2 == 1)
                {
                    Ixvovik.PropsRev pr = DAO<Ixvovik.PropsRev>.GetInfoWithCondition("PropsRev", "id", needItemRev);
                    if (pr == null)
                    {
                        return null;
                    }
                    // num sets how many separate rows are generated, one per unit, each cached
                    // under its own new id.
                    for (int i = 0; i < num; i++)
                    {
                        T_PlayerWeapon tpw = ServiceUtil.Instance.generateWeaponByWeaponIdAndPropsrev(playerId, needItemId, pr);
                        weaponDic.Add(Convert.ToString(tpw.id), tpw);
                    }
                }
                else if (12 == type2)
                {
                    Ixvovik.PropsRev pr = DAO<Ixvovik.PropsRev>.GetInfoWithCondition("PropsRev", "id", needItemRev);
                    if (pr == null)
                    {
                        return null;
                    }
                    for (int i = 0; i < num; i++)
                    {
                        T_PlayerSkill tps = ServiceUtil.Instance.generateSkillBySkillIdAndPropsrev(playerId, needItemId, pr);
                        skillDic.Add(Convert.ToString(tps.id), tps);
                    }
                }
            }
        }
        else if (0 == type)
        {
            // For type 0, id 1000 adds gold, 1001 adds diamonds and 1011 adds player ep. Any other
            // id is listed in the reply with no change.
            if (1000 == itemId)
            {
                plm.Gold = plm.Gold + num;
            }
            else if (1001 == itemId)
            {
                plm.Diamond = plm.Diamond + num;
            }
            else if (1011 == itemId)
            {
                p.ep = p.ep + num;
            }
            ss["id"] = itemId;
            ss["rev"] = 0;
        }
        ss["count"] = num;
        return ss;
    }
    /// <summary>
    /// Returns the id of a uniformly chosen prop from the matching list, or -1 when nothing
    /// matches. It uses its own new Random rather than _random.
    /// </summary>
    public int getRandomId(int type, int color)
    {
        int id = -1;
        List<Ixvovik.Props> al = getRandomPropsByTypeAndColor(type, color);
        if (al == null || al.Count == 0)
        {
            return id;
        }
        System.Random r = new System.Random();
        // Next(al.Count) gives an index from 0 to Count-1.
        int rateInt = r.Next(al.Count);
        id = al[rateInt].id;
        return id;
    }

    /// <summary>
    /// Both random kinds consider only Props of type 5 in the given color. Equipment keeps sub_type
    /// 1 to 5, and a widget keeps sub_type 6 and above. Any other type matches nothing and yields
    /// an empty list. Every Props row is scanned on each call.
    /// </summary>
    public List<Ixvovik.Props> getRandomPropsByTypeAndColor(int type, int color)
    {
        List<Ixvovik.Props> rts = new List<Ixvovik.Props>();
        int subType = -1;
        int subType2 = -1;
        int realType = -1;

        if (type == Constant.random_equipment)
        {
            subType = 1;
            subType2 = 5;
            realType = 5;
        }
        else if (type == Constant.random_widget)
        {
            subType = 6;
            subType2 = 5;
            realType = 5;
        }

        List<Ixvovik.Props> ps = DAO<Ixvovik.Props>.GetAllInfos("Props");
        foreach (Ixvovik.Props p in ps)
        {
            if (type == Constant.random_widget)
            {
                if (p.type == realType && p.sub_type >= subType && p.color == color)
                {
                    rts.Add(p);
                }
            }
            else if (type == Constant.random_equipment)
            {
                if (p.type == realType && p.sub_type >= subType && p.sub_type <= subType2 && p.color == color)
                {
                    rts.Add(p);
                }
            }
        }
        return rts;
    }

    /// <summary>
    /// Each entry, a Clearing id mapped to a count, pays RoundToInt(log base K2 of (value*K1+1) *
    /// K3 * goldBase). For value 3, K1 1, K2 2, K3 0.5 and goldBase 100, that is log2(4)=2 times
    /// 50, giving 100. A value of 0 pays nothing, and ids 5 and 6 also pay nothing for a value of
    /// 1.
    /// </summary>
    private JsonData CalculateKillAward(Dictionary<string, string> KillAward, out int KillAddGold, int goldBase)
    {
        KillAddGold = 0;
        JsonData result = new JsonData();
        foreach (KeyValuePair<string, string> kv in KillAward)
        {
            int ID = Convert.ToInt32(kv.Key);
            int value = Convert.ToInt32(kv.Value);
            JsonData award = new JsonData();
            // A Clearing row must exist for every id with a nonzero value, since its K1, K2 and K3
            // are read directly.
            Ixvovik.Clearing cl = DAO<Ixvovik.Clearing>.GetById(ID);
            int yuanzi = 0;
            if (value != 0)
            {
                //处理爆表，和精彩射击
                if (ID == 6 || ID == 5)
                {
                    if (value != 1)
                    {
                        yuanzi = UnityEngine.Mathf.RoundToInt((float)(Math.Log(value * cl.K1 + 1, cl.K2) * cl.K3 * goldBase));
                        KillAddGold = KillAddGold + yuanzi;
                        award["id"] = ID;
                        award["count"] = yuanzi;
                        result.Add(award);
                    }
                }
                else
                {
                    yuanzi = UnityEngine.Mathf.RoundToInt((float)(Math.Log(value * cl.K1 + 1, cl.K2) * cl.K3 * goldBase));
                    KillAddGold = KillAddGold + yuanzi;
                    award["id"] = ID;
                    award["count"] = yuanzi;
                    result.Add(award);
                }
            }

        }
        return result;
    }

    /// <summary>
    /// Adds this level's ATM gold and gem, the gem doubled, to the ATM module status. Both are
    /// multiplied by times and capped at the chapter maximum times the same factor. The new values
    /// are sent through UpdateModule_State, and CallBack runs when it answers.
    /// </summary>
    private void AtmAward(Ixvovik.StageLevel sl, Action CallBack)
    {
        int gold = sl.atm_gold;
        int gem = sl.atm_gem * 2;
        // The newest unlocked chapter, the same one whose last unlocked level supplied sl in
        // stageEnd.
        int chapter = StageManager.Instance.GetNewestChapterUnLocked();

        Ixvovik.Chapter c = DAO<Ixvovik.Chapter>.GetById(chapter);

        //该关卡结束后的atm的存在数据
        Dictionary<string, string> requestParam = new Dictionary<string, string>();
        PlayerModuleStatus ms = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
        requestParam.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        requestParam.Add("type", Constant.Atm.ToString());
        // Int_3 to Int_6 are always sent as 0.
        requestParam.Add("Int_3", "0");
        requestParam.Add("Int_4", "0");
        requestParam.Add("Int_5", "0");
        requestParam.Add("Int_6", "0");

        // times is 2 in Advanced mode, and both the added amounts and the caps are multiplied by
        // it.
        int times = 1;
        if (ATMManager.Instance._AtmType == ATMManager.AtmType.Advanced)
        {
            times = 2;
        }
        if (ms != null)
        {
            int tmpGold = ms.int1 + gold * times;
            // With stored 180, atm_gold 30, max 100 and times 2: 180+60=240 reaches the cap of
            // 200, so 200 is stored. A stored 100 would become 160.
            if ((tmpGold) >= c.atm_gold_max * times)
            {
                ms.int1 = c.atm_gold_max * times;
            }
            else
            {
                ms.int1 = ms.int1 + gold * times;
            }

            int tmpGem = ms.int2 + gem * times;
            if ((tmpGem) >= c.atm_gem_max * times)
            {
                ms.int2 = c.atm_gem_max * times;
            }
            else
            {
                ms.int2 = ms.int2 + gem * times;
            }

            if (ms.int2 >= c.atm_gem_max * times)
            {
                ms.int2 = c.atm_gem_max * times;
            }

            requestParam.Add("Int_1", ms.int1.ToString());
            requestParam.Add("Int_2", ms.int2.ToString());
        }
        else
        {
            // With no current module status, both values are sent as 0 and this level's amounts
            // are not added.
            requestParam.Add("Int_1", "0");
            requestParam.Add("Int_2", "0");
        }
        module_state.Instance.UpdateModule_State(requestParam, delegate (LitJson.JsonData date) { if (CallBack != null) { CallBack(); } });
    }
}
