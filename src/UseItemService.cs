/*
 * Uses items from a player's inventory. The request's "id" text is split into a map of prop ids to
 * use counts, the matching Props rows are loaded, and each row is validated before anything
 * changes. Package props of the offer or daily-menu sub types expand into loot, each entry with a
 * count drawn between its min and max. The loot is then granted through ServiceUtil.addItem into
 * per-kind maps. Achievement updates and package consumption are appended to the same sync list.
 * The loot is also echoed in "data" as id, count and rev for the client's effects.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;


/// <summary>
/// 使用道具
/// </summary>
public class UseItemService
{

    /// <summary>
    /// Created lazily by Instance on first read.
    /// </summary>
    private static UseItemService _instance = null;

	public UseItemService()
    {
    }

	public static UseItemService Instance
    {
		get
		{
			if (_instance == null)
			{
				_instance = new UseItemService ();
			}
			return _instance;
		}

	}

    public void useItem(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ,
                        Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();
        string idStr;
        requestParam.TryGetValue("id", out idStr);
        string playeridStr;
        requestParam.TryGetValue("pid", out playeridStr);
        // Both pid and id are required; if either is missing, common_1 is returned before any
        // lookup.
        if (string.IsNullOrEmpty(playeridStr) || string.IsNullOrEmpty(idStr))
        {
            data["ec"] = (int)ErrorCode.common_1;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // The keys of this map are prop ids and its values are use counts; both passes below index
        // it by the prop id's string form.
        Dictionary<string, string> dic = ToolUtil.SplitByEquals(idStr);

        int playerid = Convert.ToInt32(playeridStr);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerid);
        if (player == null)
        {
            data["ec"] = (int)ErrorCode.login_2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // Looked up by the raw pid string, while the player lookup uses the parsed int. The row is
        // passed to addItem and to the sync builder.
        T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playeridStr);

        // 每个人对应的道具数量
        List<string> idList = new List<string>();
        // Only keys that parse as integers enter the SQL list, so the IN clause holds only digits
        // and commas.
        foreach (string key in dic.Keys)
        {
            int propId;
            if (int.TryParse(key, out propId))
            {
                idList.Add(propId.ToString());
            }
        }
        string[] strArr = idList.ToArray();
        string propSql = "select * from Props where id in("
                         + string.Join(",", strArr) + ")";
        List<Props> propList = DAO<Props>.GetInfosWithSql(propSql);
        // Each entry is {item id, count, rev id}. It is filled in the validation pass and read by
        // both the granting loop and the response loop.
        List<int[]> itemList = new List<int[]>();
        // 判断道具是否存在
        if (propList != null && propList.Count > 0)
        {
            // In the validation pass, any failure returns an error code before addItem or
            // minusConsume runs, so a rejected request changes no inventory.
            foreach (Props pinfo in propList)
            {
                // 判断物品合法性
                if (pinfo == null)
                {
                    // 道具不存在
                    data["ec"] = (int)ErrorCode.common_701;
                    DataManager.Instance.handleData(data, true, false, succ);
                    return;
                }

                // int.Parse throws if the count text is not numeric.
                int useCount = int.Parse(dic[pinfo.id.ToString()]);
                // 道具数量是否足够
                if (!ServiceUtil.Instance.checkHasEoughPropNum(playerid, useCount, pinfo))
                {
                    data["ec"] = (int)ErrorCode.common_702;
                    DataManager.Instance.handleData(data, true, false, succ);
                    return;
                }

                int type = pinfo.type;
                int subType = pinfo.sub_type;
                //礼包
                if (type == (int)Constant.MaterialType.PACKAGE)
                {
                    // Only PACKAGE props of the OFFER_PACKAGE or DAILY_MENU sub types produce
                    // loot. Other PACKAGE props grant nothing here but are still consumed in the
                    // later pass.
                    if (subType == (int)Constant.MaterialSubType.OFFER_PACKAGE || subType == (int)Constant.MaterialSubType.DAILY_MENU)
                    {
                        if (subType == (int)Constant.MaterialSubType.DAILY_MENU)
                        {
                            //每日菜单要验证是否星级达到
                            int stars = ServiceUtil.Instance.computeStars(playerid);
                            // The player's star total must reach the prop's condition; for
                            // example, 12 stars against a condition of 15 returns common_705.
                            if (stars < pinfo.condition)
                            {
                                data["ec"] = (int)ErrorCode.common_705;
                                DataManager.Instance.handleData(data, true, false, succ);
                                return;
                            }
                        }
                        // The package's item list is built from the prop and the use count, then
                        // turned into loot entries with min and max ranges.
                        List<int> packList = ServiceUtil.Instance.getItemListFromPropsItem(pinfo, pinfo.id, useCount);
                        List<Ixvovik.LootItem> pkgLootList = ServiceUtil.Instance.getpkgLootitem(packList);
                        // 随机抽礼包
                        for (int i = 0; i < pkgLootList.Count; i++)
                        {
                            LootItem item = pkgLootList[i];
                            // The count comes from getRateInRange(item.min, item.max), and the rev
                            // id is kept so the response can echo it.
                            int num = ToolUtil.getRateInRange(item.min, item.max);
                            int[] lootNode = new int[] { item.item_id, num ,item.item_rev_id};
                            itemList.Add(lootNode);
                        }
                    }
                }
            }
        }

        data["ec"] = 0;
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        // These maps are filled by addItem and then read by both getItemInfoSyncMap and
        // updateItemRelatedAchive, so granted rows reach the sync list and the achievement checks.
        Dictionary<string, T_PlayerConsumable> consumeMap = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> materialMap = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> fragmentMap = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> weaponv = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, bool> playerResUpdate = new Dictionary<string, bool>();
        Dictionary<string, T_PlayerSkill> skills = new Dictionary<string, T_PlayerSkill>();
        Dictionary<string, T_PlayerDecoration> decorations = new Dictionary<string, T_PlayerDecoration>();
        Dictionary<string, T_PlayerLansq> lansqMap = new Dictionary<string, T_PlayerLansq>();
        Dictionary<string, T_PlayerLansqForce> lansqForce = new Dictionary<string, T_PlayerLansqForce>();
        foreach (int[] loot in itemList)
        {
            ServiceUtil.Instance.addItem(player, playerMoney, consumeMap, materialMap, fragmentMap, weaponv, loot, playerid, playerResUpdate, skills, decorations, lansqMap, lansqForce);
        }
        // The returned list replaces the empty update created above and becomes the base to which
        // the achievement and consumption entries are appended.
        update = ServiceUtil.Instance.getItemInfoSyncMap(player, playerMoney, consumeMap, materialMap, fragmentMap, weaponv, skills, decorations, lansqMap, lansqForce, playerResUpdate);

        // 任务相关道具获得成就处理
        List<T_PlayerAchivement> updateChive = new List<T_PlayerAchivement>();
        ServiceUtil.Instance.updateItemRelatedAchive(weaponv, skills, decorations, lansqMap, playerid, updateChive);
        foreach (var childD in updateChive)
        {
            ServiceUtil.Instance.addPlayerAchiveToSync(childD, update);
        }
        // 消耗道具
        if (propList != null && propList.Count > 0)
        {
            // In the consumption pass, every PACKAGE-type prop is reduced by its use count,
            // whatever its sub type; other types are not deducted here. A null result from
            // minusConsume adds no sync entry.
            foreach (Props pinfo in propList)
            {
                int useCount = int.Parse(dic[pinfo.id.ToString()]);
                int type = pinfo.type;
                if (type == (int)Constant.MaterialType.PACKAGE)
                {
                    T_PlayerConsumable info = ServiceUtil.Instance.minusConsume(playerid, useCount, pinfo.id);
                    if (info != null)
                    {
                        ServiceUtil.Instance.addMinusConsumeToSync(info, update);
                    }
                }
            }
        }

        // 返回给前端光效
        JsonData childD1 = new JsonData();
        // Array positions 0, 1 and 2 map to id, count and rev, in the order set when the loot was
        // rolled.
        foreach (int[] lootOD in itemList)
        {
            JsonData childd = new JsonData();
            childd["id"] = lootOD[0];
            childd["count"] = lootOD[1];
            childd["rev"] = lootOD[2];
            childD1.Add(childd);
        }
        data["data"] = childD1;

        data["sync"] = update;
        DataManager.Instance.handleData(data, true, false, succ);
    }

    /// <summary>
    /// Appends one {id, slot count × num, rev id} entry for each of the six purchase slots whose id
    /// is positive. For example, item1_num 5 with num 3 adds {item1_id, 15, item1_rev_id}, and
    /// slots with an id of 0 or less are skipped.
    /// </summary>
    private void setItemVal(List<int[]> itemList, Ixvovik.PurchaseItem pinfo, int num)
    {
        if(pinfo.item1_id > 0)
        {
            itemList.Add(new int[] { pinfo.item1_id, pinfo.item1_num * num ,pinfo.item1_rev_id});
        }
        if (pinfo.item2_id > 0)
        {
            itemList.Add(new int[] { pinfo.item2_id, pinfo.item2_num * num ,pinfo.item2_rev_id});
        }
        if (pinfo.item3_id > 0)
        {
            itemList.Add(new int[] { pinfo.item3_id, pinfo.item3_num * num ,pinfo.item3_rev_id});
        }
        if (pinfo.item4_id > 0)
        {
            itemList.Add(new int[] { pinfo.item4_id, pinfo.item4_num * num,pinfo.item4_rev_id });
        }
        if (pinfo.item5_id > 0)
        {
            itemList.Add(new int[] { pinfo.item5_id, pinfo.item5_num * num ,pinfo.item5_rev_id});
        }
        if (pinfo.item6_id > 0)
        {
            itemList.Add(new int[] { pinfo.item6_id, pinfo.item6_num * num ,pinfo.item6_rev_id});
        }
    }
}
