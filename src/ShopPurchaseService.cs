/*
 * Buys shop items for a player from local tables and pays for them in gold or diamonds. A first
 * pass over the requested items checks purchase limits, totals the discounted price, and turns
 * each item into reward triples of item id, count and rev id. After both balances pass, the money
 * is debited, the rewards go through ServiceUtil.addItem into shared per-kind dictionaries, and
 * those dictionaries feed the sync map and the achievement update. A second pass then writes the
 * limit records, and the reply carries the reward list plus the sync data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class ShopPurchaseService
{
	private static ShopPurchaseService _instance = null;
	
	public static ShopPurchaseService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new ShopPurchaseService();
			}	
			return _instance;
		}
	}
	
	public ShopPurchaseService()
	{
	}

    public void shopPurchase(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData req = new JsonData();

        // A missing key leaves the variable null. The purchase-type key is spelled "Type" with a
        // capital T, unlike the others.
        string idpara = string.Empty;
        string pid = string.Empty;
        string type = string.Empty;
        string discount = string.Empty;
        requestParam.TryGetValue("id", out idpara);
        requestParam.TryGetValue("pid", out pid);

        requestParam.TryGetValue("Type", out type);
        requestParam.TryGetValue("discount", out discount);
        

        
        // discount is optional. When it is absent, the price factor stays at 1.
        if (string.IsNullOrEmpty(idpara) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(type))
        {
            req["ec"] = 10000;
            DataManager.Instance.handleData(req, true, false, succ, null);
            return;
        }
        // Keys are item ids and values are counts. Later code looks up dicProp[id] and parses the
        // value as the quantity bought.
        Dictionary<string, string> dicProp = ToolUtil.SplitByEquals(idpara);

        int playerid = Convert.ToInt32(pid);
        int purchaseType = Convert.ToInt32(type);

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerid });

        if (player == null)
        {
            req["ec"] = 2;
            DataManager.Instance.handleData(req, true, false, succ, null);
            return;
        }

        // This lookup passes pid as a string, while the player lookup above used the parsed int.
        T_PlayerMoney playMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money",
          new object[] { "player_id", pid });

        string[] arr = new string[dicProp.Keys.Count];

        dicProp.Keys.CopyTo(arr, 0);

        // Only keys that round-trip exactly through int parsing reach the SQL text. "12" is kept,
        // while "012", " 12" and "abc" are dropped.
        arr = Array.FindAll(arr, key =>
        {
            int keyId;
            return int.TryParse(key, out keyId) && keyId.ToString() == key;
        });

        string sql = "select * from PurchaseItem where id in(" + string.Join(",", arr) + ")";

        List<PurchaseItem> pitemlist = DAO<PurchaseItem>.GetInfosWithSql(sql);

        int totalGoldPrice = 0;
        int totalDiamondPrice = 0;

        //列出所有的物品

        List<int[]> rewardItems = new List<int[]>();
        // First pass: it validates limits, accumulates prices and builds rewardItems. Apart from
        // the stale-record delete below, nothing is stored yet.
        foreach (var pitem in pitemlist)
        {
            // Int32.Parse throws on a non-numeric count.
            int proCount = Int32.Parse(dicProp[pitem.id.ToString()]);
            if (pitem.limit != 0)
            { // 有限制还得检查玩家是否有限制任务
                T_PlayerPuchaseLimitRecord limitRecord = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithCondition("player_puchase_limit_record",
                    new object[] { "player_id", pid, "prop_id", pitem.id });

                // A non-zero start and end give a time window. Otherwise the limit counts all past
                // purchases.
                if (pitem.start != 0 && pitem.end != 0)
                {
                    //取得在时间段里
                    if (limitRecord != null)
                    {
                        if (limitRecord.buyTime >= pitem.start && limitRecord.buyTime < pitem.end)
                        {
                            // Example: limit 5, totalNum 3 and a request for 3 gives 5 < 6, so the
                            // request fails with ec 703.
                            if (pitem.limit < limitRecord.totalNum + proCount)
                            {
                                req["ec"] = 703;
                                DataManager.Instance.handleData(req, true, false, succ, null);
                                return;
                            }
                        }
                        else
                        {
                            //重置记录
                            DataStoreSinge.Instance.excuteSql("delete from player_puchase_limit_record where player_id=" + playerid + " and prop_id=" + pitem.id);
                        }
                    }
                }
                else
                {
                    if (limitRecord != null)
                    {
                        // With no window, the stored totalNum is cumulative and is checked against
                        // the same limit.
                        if (pitem.limit < limitRecord.totalNum + proCount)
                        {
                            req["ec"] = 703;
                            DataManager.Instance.handleData(req, true, false, succ, null);
                            return;
                        }
                    }
                }
            }

            float dis = 1;
            if (!string.IsNullOrEmpty(discount))
            {
                // Convert.ToSingle uses the current culture's number format.
                dis = Convert.ToSingle(discount);
            }

            int tmppricetotal = pitem.price * proCount;
            // The price is scaled and then truncated. For example, price 100 times count 3 is 300,
            // and a discount of 0.5 gives 150. Fractions are dropped by the int cast.
            tmppricetotal = (int)(tmppricetotal * dis);

            // Type 1 charges gold and type 2 charges diamonds. Any other type adds to neither
            // total.
            if (purchaseType == 1)
            {
                totalGoldPrice += tmppricetotal;
            }
            else if (purchaseType == 2)
            {
                totalDiamondPrice += tmppricetotal;
            }

            int shopType = pitem.store_type;
            int awardType = pitem.shop_type;

            // Items matching both configured constants are loot packages. Their listed items are
            // resolved by ServiceUtil.getpkgLootitem, and each loot entry gets a random count.
            if (shopType == Constant.storeType && awardType == Constant.awardTye)
            {
                List<int> proplist = getItemListFromLootItem(pitem, pitem.id, proCount);

                List<LootItem> itemList = ServiceUtil.Instance.getpkgLootitem(proplist);

                for (int i = 0; i < itemList.Count; ++i)
                {
                    LootItem item = itemList[i];
                    // The count comes from ToolUtil.getRateInRange over the entry's min and max.
                    int count = ToolUtil.getRateInRange(item.min, item.max);
                    rewardItems.Add(new int[] { item.item_id, count, item.item_rev_id });
                }
            }
            else
            {
                // Any other item yields its fixed slot contents scaled by the quantity bought.
                setItemVal(rewardItems, pitem, proCount);
                
            }
        }


        // Both balances are checked against the totals for all items before any money is taken, so
        // a failure here leaves the balances unchanged. For example, 90 gold against a total of
        // 150 returns ec 104.
        if (playMoney.Gold < totalGoldPrice)
        {
            req["ec"] = 104;
            DataManager.Instance.handleData(req, true, false, succ, null);
            return;
        }

        if (playMoney.Diamond < totalDiamondPrice)
        {
            req["ec"] = 105;
            DataManager.Instance.handleData(req, true, false, succ, null);
            return;
        }

        // The debit happens only on the in-memory row. It reaches storage through the sync map
        // built below.
        playMoney.Gold = playMoney.Gold - totalGoldPrice;
        playMoney.Diamond = playMoney.Diamond - totalDiamondPrice;


        req["ec"] = 0;
        JsonData sync = new JsonData();
        JsonData tableData = new JsonData();
       

        // These dictionaries collect every row that addItem creates or changes. They are shared
        // across all reward items and then passed on to the sync map and the achievement update.
        Dictionary<string, T_PlayerConsumable> playerConsumableDic = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> playerMaterialDic = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> playerFragmentDic = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> playerWeaponDic = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, bool> varChangedMap = new Dictionary<string, bool>();
        Dictionary<string, T_PlayerSkill> playerSkillDic = new Dictionary<string, T_PlayerSkill>();
        Dictionary<string, T_PlayerDecoration> playerDecorationDic = new Dictionary<string, T_PlayerDecoration>();
        Dictionary<string, T_PlayerLansq> playerLansqDic = new Dictionary<string, T_PlayerLansq>();
        Dictionary<string, T_PlayerLansqForce> playerLansqForceDic = new Dictionary<string, T_PlayerLansqForce>();
        JsonData totalPlayerAchivements = new JsonData();
        // Each item is a triple of item id, count and rev id, as built by setItemVal or the loot
        // branch.
        foreach (var item in rewardItems)
        {
           ServiceUtil.Instance.addItem(player,
            playMoney,
            playerConsumableDic,
            playerMaterialDic,
            playerFragmentDic,
            playerWeaponDic,
            item,
            playerid, 
            varChangedMap,
            playerSkillDic,
            playerDecorationDic,
            playerLansqDic,
            playerLansqForceDic); ;
        }


        // Both money flags are forced to true after the debit, whether or not addItem already set
        // them, so the sync map treats gold and diamonds as changed.
        if (!varChangedMap.ContainsKey(Constant.addGold))
        {
            varChangedMap.Add(Constant.addGold, true);
        }
        else
        {
            varChangedMap[Constant.addGold] = true;
        }

        if (!varChangedMap.ContainsKey(Constant.addDiamond))
        {
            varChangedMap.Add(Constant.addDiamond, true);
        }
        else
        {
            varChangedMap[Constant.addDiamond] = true;
        }
 
        //获取需要同步的数据的整齐，（如果同步数据道具都放进去就代表拥有了）
        tableData = ServiceUtil.Instance.getItemInfoSyncMap(player, playMoney,
            playerConsumableDic,
            playerMaterialDic,
            playerFragmentDic,
            playerWeaponDic,
            playerSkillDic,
            playerDecorationDic,
            playerLansqDic,
            playerLansqForceDic,
            varChangedMap);


        List<T_PlayerAchivement> newachivementlist = new List<T_PlayerAchivement>();

        // Achievements are updated from the same dictionaries after all rewards are added. Any new
        // ones collect in newachivementlist.
        ServiceUtil.Instance.updateItemRelatedAchive(playerWeaponDic,
            playerSkillDic,
            playerDecorationDic,
            playerLansqDic,
            playerid, 
            newachivementlist);

        // 修改道具限购记录
        foreach (var pitem in pitemlist)
        {
            // Second pass: the record is fetched again because the first pass may have deleted it.
            int proCount = Int32.Parse(dicProp[pitem.id.ToString()]);
            if (pitem.limit != 0)
            { // 有限制还得检查玩家是否有限制任务
                T_PlayerPuchaseLimitRecord limitRecord = DAO<T_PlayerPuchaseLimitRecord>.GetInfoWithCondition("player_puchase_limit_record",
                    new object[] { "player_id", pid, "prop_id", pitem.id });
                string limitsql = string.Empty;
                // A missing record is inserted with this purchase's count. An existing one has the
                // count added. In both cases buy_time is set to now, which the window check above
                // compares against start and end.
                if (limitRecord == null)
                {
                    limitsql = "insert into player_puchase_limit_record"
                        + "(player_id,prop_id,total_num,buy_time) values("
                        + playerid + "," + pitem.id + "," + proCount + "," + ToolUtil.getTimeNow() + ")";
                }
                else
                {
                    limitsql = "update player_puchase_limit_record set total_num=total_num+"
                        + proCount + ", buy_time=" + ToolUtil.getTimeNow() + " where player_id=" + playerid + " and prop_id=" + pitem.id;
                }

                DataStoreSinge.Instance.excuteSql(limitsql);

             }
        }



        // The reply's data array lists each reward as id, count and rev, in the same order as
        // rewardItems.
        JsonData propjsonarr = new JsonData();
        foreach (var item in rewardItems)
        {
            JsonData propJsonObj = new JsonData();
            propJsonObj["id"] = item[0];
            propJsonObj["count"] = item[1];
            propJsonObj["rev"] = item[2];
            propjsonarr.Add(propJsonObj);
        }

 
        req["data"] = propjsonarr;

        foreach (T_PlayerAchivement pa in newachivementlist)
        {
            // New achievements are appended to the sync map after getItemInfoSyncMap has built it.
            ServiceUtil.Instance.addPlayerAchiveToSync(pa, tableData);
        }

        req["sync"] = tableData;
        DataManager.Instance.handleData(req, true, false, succ, null);
    }


    private void setItemVal(List<int[]> itemList, PurchaseItem pinfo, int num)
    {
        // Each of the six slots with an id above 0 adds one triple, and its count is multiplied by
        // the quantity bought. For example, item1_num 5 with num 3 adds a count of 15.
        if (pinfo.item1_id > 0)
        {

            int[] prop = new int[] { pinfo.item1_id, pinfo.item1_num * num, pinfo.item1_rev_id };
            itemList.Add(prop);
        }

        if (pinfo.item2_id > 0)
        {
            int[] prop = new int[] { pinfo.item2_id, pinfo.item2_num * num, pinfo.item2_rev_id };
            itemList.Add(prop);
        }

        if (pinfo.item3_id > 0)
        {
            int[] prop = new int[] { pinfo.item3_id, pinfo.item3_num * num, pinfo.item3_rev_id };
            itemList.Add(prop);
        }

        if (pinfo.item4_id > 0)
        {
            int[] prop = new int[] { pinfo.item4_id, pinfo.item4_num * num, pinfo.item4_rev_id };
            itemList.Add(prop);
        }

        if (pinfo.item5_id > 0)
        {
            int[] prop = new int[] { pinfo.item5_id, pinfo.item5_num * num, pinfo.item5_rev_id };
            itemList.Add(prop);
        }
     
        if (pinfo.item6_id > 0)
        {
            int[] prop = new int[] { pinfo.item6_id, pinfo.item6_num * num, pinfo.item6_rev_id };
            itemList.Add(prop);
        }

    }

    // 解锁相关成就
    private T_PlayerAchivement unlockAchivement(Achivement unlockAchive, T_PlayerAchivement lastAchive)
    {
        // 当前成就存在的话，就不需要做成就解锁的操作
        T_PlayerAchivement achive = DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement",
            new object[] { "player_id", lastAchive.Player_id, "achive_id", unlockAchive.id });

        // Returns the player's existing achievement row if one exists. Otherwise it builds a new
        // row for the same player and the unlocked achievement id, without saving it.
        if (achive == null)
        {
            achive = new T_PlayerAchivement();
            achive.Player_id = lastAchive.Player_id;
            achive.Achive_id = unlockAchive.id;

            int type = unlockAchive.type;

            // For these types, Param1 of the new row is seeded from the highest Param1 the player
            // already has on any achievement of the same type.
            if (type == Constant.achieve_bless || type == Constant.achieve_weapon_collect_num || type == Constant.achieve_headshot
                || type == Constant.achieve_kill_enemy || type == Constant.achieve_collect_decoration || type == Constant.achieve_challenge_score
                || type == Constant.achieve_actor_level || type == Constant.achieve_lans_level || type == Constant.achieve_weapon_level || type == Constant.achieve_to_challenge_level)
            {
                // 急迫需要解锁武器成就成就是，需要查找所有类型武器成就里面的最大值
                List<Achivement> achies = DAO<Achivement>.GetInfosWithCondition("Achivement", 
                    new object[] { "type", type });
                // For example, existing rows with Param1 values 2 and 7 give 7. With no existing
                // rows the value stays 0.
                int max = 0;
                foreach (Achivement acv in achies)
                {
                    int aid = acv.id;
                    T_PlayerAchivement achy = DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement",
                        new object[] { "player_id", lastAchive.Player_id, "achive_id", aid });
                    if (achy != null && achy.Param1 > max)
                    {
                        max = achy.Param1;
                    }
                }
                achive.Param1 = max;
            }
            else if (type == Constant.achieve_to_pve_level)
            {
                achive.Param1 = 0;
            }


            achive.Param2 = 0;
            achive.Param3 = 0;

        }

        // Status is set to 1 on both the existing row and the new one. The caller is left to
        // persist it.
        achive.Status = 1;

        return achive;
    }

    /// <summary>
    /// Expands a purchase item into a flat list of item ids, with each slot's id repeated slot-num
    /// times. Slots with a zero id or count are skipped.
    /// </summary>
    public List<int> getItemListFromLootItem(PurchaseItem pie, int id, int num)
    {
        List<int> itemList = new List<int>();
        if (pie != null)
        {
            // For example, item1_id 7 with item1_num 3 adds 7, 7, 7.
            if (pie.item1_id > 0 && pie.item1_num > 0)
            {
                for (int i = 0; i < pie.item1_num; i++)
                {
                    itemList.Add(pie.item1_id);
                }
            }

            if (pie.item2_id > 0 && pie.item2_num > 0)
            {
                for (int i = 0; i < pie.item2_num; i++)
                {
                    itemList.Add(pie.item2_id);
                }
            }

            if (pie.item3_id > 0 && pie.item3_num > 0)
            {
                for (int i = 0; i < pie.item3_num; i++)
                {
                    itemList.Add(pie.item3_id);
                }
            }

            if (pie.item4_id > 0 && pie.item4_num > 0)
            {
                for (int i = 0; i < pie.item4_num; i++)
                {
                    itemList.Add(pie.item4_id);
                }
            }

            if (pie.item5_id > 0 && pie.item5_num > 0)
            {
                for (int i = 0; i < pie.item5_num; i++)
                {
                    itemList.Add(pie.item5_id);
                }
            }

            if (pie.item6_id > 0 && pie.item6_num > 0)
            {
                for (int i = 0; i < pie.item6_num; i++)
                {
                    itemList.Add(pie.item6_id);
                }
            }
           
          
        }

        // A null purchase item gives an empty list.
        return itemList;
    }

}
