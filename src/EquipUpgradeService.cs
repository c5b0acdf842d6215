/*
 * Upgrades one equipment slot of a player, either by a single level or by as many levels as
 * resources allow, using local database rows. equipUpgrade validates type, op and pid, and loads
 * the force, player and money rows. It reads the slot level, checks it against the player's level,
 * and loads the EquipmentUpgrade cost row for that level. Gold, diamonds and materials are checked
 * for the first level. For the ONCEALL op, a loop keeps adding levels while the running costs
 * still fit. The slot is then raised, balances are deducted, and getEquipUpgradeSyncData builds
 * update and delete sync lists for handleData.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;

/// <summary>
/// 玩家装备升级相关请求
/// </summary>
public class EquipUpgradeService
{
    public static EquipUpgradeService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EquipUpgradeService();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 装备升级
    /// </summary>
    /// <param name="requestParam"></param>    
    /// <param name="succ">得到成功消息的回调方法</param>   
    public void equipUpgrade(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData response = new JsonData();
        string srv_type;
        requestParam.TryGetValue("type", out srv_type);
        string srv_op;
        requestParam.TryGetValue("op", out srv_op);
        string srv_id;
        requestParam.TryGetValue("pid", out srv_id);
        if (string.IsNullOrEmpty(srv_type) || string.IsNullOrEmpty(srv_op) || string.IsNullOrEmpty(srv_id))
        {
            response["ec"] = ErrorType.prama_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }
        // Convert.ToInt32 throws FormatException on non-numeric text. Only emptiness was checked
        // above.
        int type = Convert.ToInt32(srv_type);
        int op = Convert.ToInt32(srv_op);
        int playerId = Convert.ToInt32(srv_id);

        //玩家装备信息
        T_PlayerForce pfe = DAO<T_PlayerForce>.GetInfoWithCondition("player_force", "player_id", playerId);
        // 角色信息
        T_Player ply = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        // The player check comes first, so a missing player reports object_is_null even when the
        // force row is also missing.
        if (ply == null)
        {
            response["ec"] = ErrorType.object_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }
        if (pfe == null)
        {
            //玩家装备初始化
            response["ec"] = ErrorType.equipment_not_unlock;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        // -1 means type matches none of the five slot types.
        int equLv = this.getEquipmentLevel(pfe, type);
        if (equLv == -1)
        {
            response["ec"] = ErrorType.prama_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        // The slot level must stay strictly below the player level. For a level 10 player, a level
        // 10 helmet is refused, while a level 9 helmet can be upgraded.
        if (equLv >= ply.Level)
        {
            response["ec"] = ErrorType.equipment_lv_too_high;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        // The cost row is found by an id derived from the slot type and its current level.
        int id = ServiceUtil.Instance.getEquipmentIDByParameter(EquipAttr.EQUIPMENT, type, equLv);
        EquipmentUpgrade eu = DAO<EquipmentUpgrade>.GetInfoWithSql(string.Format("select * from EquipmentUpgrade where id={0}", id));

        if (eu == null)
        {
            // A missing cost row is reported with the literal code 5.
            response["ec"] = 5;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        //玩家货币信息
        T_PlayerMoney pme = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);

        // Balances are read once. needGold and needDiamond accumulate the totals across all levels
        // and are subtracted from these values at the end.
        int haveGold = pme.Gold, haveDiamond = pme.Diamond;

        int needGold = 0, needDiamond = 0;//角色从头到尾需要的消耗
        //计算金币是否够用
        if (eu.cost_gold > haveGold)
        {
            response["ec"] = ErrorType.gold_not_enough;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }
        else
        {
            needGold += eu.cost_gold;
        }
        if (eu.cost_diamond > haveDiamond)
        {
            response["ec"] = ErrorType.diamond_not_enough;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }
        else
        {
            needDiamond += eu.cost_diamond;
        }
        //计算物品数量是否足够
        Dictionary<int, T_PlayerMaterial> haveMat = new Dictionary<int, T_PlayerMaterial>();
        Dictionary<int, int> needMat = new Dictionary<int, int>();
        // The same haveMat and needMat dictionaries go to every later check in the loop, and
        // haveMat feeds the sync data. Whatever ServiceUtil records in them carries across levels.
        if (!ServiceUtil.Instance.checkMaterialWhenEquipUpgrade(playerId, eu, haveMat, needMat))
        {
            //材料数量 不足
            response["ec"] = ErrorType.material_not_enough;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        // amplitude is the number of levels gained. A single upgrade keeps it at 1.
        int amplitude = 1;
        if (op == EuqipUpgrade.ONCEALL)
        {
            int maxLv = ServiceUtil.Instance.getMaxLvOfType(EquipAttr.EQUIPMENT, type);
            bool quit = true;
            // Each pass tests level equLv+amplitude. It stops at the type's max level or at
            // ply.level, or when that level's gold, diamonds or materials no longer fit the
            // running totals. Example: equLv 3, ply.level 6, ample funds. Levels 4 and 5 pass and
            // amplitude reaches 3, then 3+3 >= 6 stops the loop, so the slot ends at 6.
            while (quit)
            {
                if (equLv + amplitude >= maxLv)
                {
                    break;
                }
                if (equLv + amplitude >= ply.level)
                {
                    break;
                }
                id = ServiceUtil.Instance.getEquipmentIDByParameter(EquipAttr.EQUIPMENT, type, equLv + amplitude);
                // eu now holds the cost row for the level being tested. It replaces the first row,
                // which was already counted in needGold and needDiamond.
                eu = DAO<EquipmentUpgrade>.GetInfoWithSql(string.Format("select * from EquipmentUpgrade where id={0}", id));

                if ((needGold + eu.cost_gold) > haveGold)
                {
                    break;
                }
                if ((needDiamond + eu.cost_diamond) > haveDiamond)
                {
                    break;
                }

                if (!ServiceUtil.Instance.checkMaterialWhenEquipUpgrade(playerId, eu, haveMat, needMat))
                {
                    break;
                }
                needGold += eu.cost_gold;
                needDiamond += eu.cost_diamond;
                amplitude++;
            }
        }

        // The level is raised only after every check has passed, so a refused request leaves pfe
        // unchanged.
        addEquipmentLevel(pfe, type, amplitude);

        //添加金币和扣除消费
        if (needGold > 0)
        {
            // The balance is written only when something was spent. A zero-cost upgrade leaves the
            // field as loaded.
            pme.Gold = haveGold - needGold;
        }
        if (needDiamond > 0)
        {
            pme.Diamond = haveDiamond - needDiamond;
        }

        response["ec"] = 0;//操作成功
        JsonData equipJson = getEquipUpgradeSyncData(pfe, pme, haveMat);
        response["sync"] = equipJson;

        DataManager.Instance.handleData(response, true, false, succ);
    }

    /// <summary>
    /// Puts the force and money rows in the update list. Each touched material row goes to update
    /// if its count is above 0, and to delete if it is 0 or less.
    /// </summary>
    private JsonData getEquipUpgradeSyncData(T_PlayerForce pf, T_PlayerMoney pme, Dictionary<int, T_PlayerMaterial> haveMat)
    {
        JsonData joData = new JsonData();
        JsonData upJsD = new JsonData();
        JsonData delJsD = new JsonData();
        JsonData equipUpJsD = new JsonData();
        equipUpJsD["tbl"] = Constant.tbl_player_force;
        equipUpJsD["data"] = pf.ToString();
        upJsD.Add(equipUpJsD);

        JsonData gemJsD = new JsonData();
        gemJsD["tbl"] = Constant.tbl_player_money;
        gemJsD["data"] = pme.ToString();
        upJsD.Add(gemJsD);

        //材料
        foreach (KeyValuePair<int, T_PlayerMaterial> kv in haveMat)
        {
            T_PlayerMaterial tpl = kv.Value;

            JsonData tplJsD = new JsonData();
            tplJsD["tbl"] = Constant.tbl_player_material;
            tplJsD["data"] = tpl.ToString();
            //最少的数量也为1，可减少客户上的易错性
            if (tpl.Count > 0)
            {
                upJsD.Add(tplJsD);

            }
            else
            {
                delJsD.Add(tplJsD);
            }
        }

        joData["update"] = upJsD;

        // The delete list is serialized and mapped to a list, so that delete is attached only when
        // at least one material row went to it.
        List<AwardData> awarDataList = JsonMapper.ToObject<List<AwardData>>(delJsD.ToJson());
        if (awarDataList != null && awarDataList.Count > 0)
        {
            joData["delete"] = delJsD;

        }

        return joData;
    }

    /// <summary>
    /// Returns the current level of the slot named by type, or -1 for an unknown type.
    /// </summary>
    private int getEquipmentLevel(T_PlayerForce pfe, int type)
    {
        if (type == EquipType.HELMET)
        {
            return pfe.LvHelmet;
        }
        else if (type == EquipType.VEST)
        {
            return pfe.LvVest;
        }
        else if (type == EquipType.UNIFORM)
        {
            return pfe.LvUniform;
        }
        else if (type == EquipType.BOOT)
        {
            return pfe.LvBoot;
        }
        else if (type == EquipType.GLOVE)
        {
            return pfe.LvGlove;
        }

        return -1;
    }

    /// <summary>
    /// Adds addLevel to the matching slot. An unknown type changes nothing, and equipUpgrade has
    /// already rejected that case through getEquipmentLevel.
    /// </summary>
    private void addEquipmentLevel(T_PlayerForce pfe, int type, int addLevel)
    {
        if (type == EquipType.HELMET)
        {
            pfe.LvHelmet = pfe.LvHelmet + addLevel;
        }
        else if (type == EquipType.VEST)
        {
            pfe.LvVest = pfe.LvVest + addLevel;
        }
        else if (type == EquipType.UNIFORM)
        {
            pfe.LvUniform = pfe.LvUniform + addLevel;
        }
        else if (type == EquipType.BOOT)
        {
            pfe.LvBoot = pfe.LvBoot + addLevel;
        }
        else if (type == EquipType.GLOVE)
        {
            pfe.LvGlove = pfe.LvGlove + addLevel;
        }
    }

    private static EquipUpgradeService _instance = null;

}
