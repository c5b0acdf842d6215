/*
 * Credits a promotion purchase to a player. Gold and diamond amounts are added directly to the
 * money row, and an optional purchase package and an optional loot package are expanded into item
 * triples for ServiceUtil.addItem. playerId is required; gold, diamond, weapon and prop are each
 * optional and count as 0 when absent. Both currencies are flagged in is_money_inited_map before
 * any item is added, and the sync built from the shared maps goes out through
 * DataManager.handleData with code 0.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;


public partial class PromotionService
{
    private static PromotionService _instance = null;
    public PromotionService() { }

    public static PromotionService Instance
    {
        // Created lazily on first access, without locking.
        get { if (_instance == null) { _instance = new PromotionService(); } return _instance; }
    }
    public void PromotionPurchase(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();
        string pid;
        requestParam.TryGetValue("playerId", out pid);
        string gold, weapon, prop, diamond;
        requestParam.TryGetValue("diamond", out diamond);
        requestParam.TryGetValue("gold", out gold);
        requestParam.TryGetValue("weapon", out weapon);
        requestParam.TryGetValue("prop", out prop);

        if (string.IsNullOrEmpty(pid))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int gold_num = 0;
        int diamond_num = 0;
        int weaponPackageId = 0;
        int prop_id = 0;

        // Convert.ToInt32 throws on non-numeric text, so a malformed playerId or amount ends the
        // call with an exception, not an error code.
        int playerId = Convert.ToInt32(pid);

        if (!string.IsNullOrEmpty(gold))
        {
            gold_num = Convert.ToInt32(gold);
        }

        if(!string.IsNullOrEmpty(diamond))
        {
            diamond_num = Convert.ToInt32(diamond);
        }

        if (!string.IsNullOrEmpty(weapon))
        {
            weaponPackageId = Convert.ToInt32(weapon);
        }

        if (!string.IsNullOrEmpty(prop))
        {
            prop_id = Convert.ToInt32(prop);
        }

        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (player == null)
        {
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        T_PlayerMoney p_m = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerId);
        // Amounts are added as given, e.g. gold 500 on a balance of 1200 gives 1700.
        p_m.Gold = p_m.Gold + gold_num;
        p_m.Diamond = p_m.Diamond + diamond_num;


        data["ec"] = 0;
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        Dictionary<string, T_PlayerConsumable> p_consumable_map = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> p_material_map = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> p_fragment_map = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> p_weapon_map = new Dictionary<string, T_PlayerWeapon>();
        Dictionary<string, bool> is_money_inited_map = new Dictionary<string, bool>();

        Dictionary<string, T_PlayerSkill> p_skill_map = new Dictionary<string, T_PlayerSkill>();
        Dictionary<string, T_PlayerDecoration> p_dec_map = new Dictionary<string, T_PlayerDecoration>();
        //军团
        Dictionary<string, T_PlayerLansq> p_lansq_map = new Dictionary<string, T_PlayerLansq>();
        Dictionary<string, T_PlayerLansqForce> p_lansq_force_map = new Dictionary<string, T_PlayerLansqForce>();

        update = new JsonData();


        // The map was just created, so the Add branch runs; either way both keys end up true.
        if (!is_money_inited_map.ContainsKey(Constant.addGold))
        {
            is_money_inited_map.Add(Constant.addGold, true);
        }
        else
        {
            is_money_inited_map[Constant.addGold] = true;
        }

        if (!is_money_inited_map.ContainsKey(Constant.addDiamond))
        {
            is_money_inited_map.Add(Constant.addDiamond, true);
        }
        else
        {
            is_money_inited_map[Constant.addDiamond] = true;
        }



        List<int[]> itemList = new List<int[]>();

        // A package id with no PurchaseItem row is skipped silently.
        if (weaponPackageId != 0)
        {
            PurchaseItem pinfo = DAO<PurchaseItem>.GetById( weaponPackageId);
            if(pinfo != null)
            {
                // num 1 grants each package item once, because setItemVal multiplies each count by
                // it.
                setItemVal(itemList, pinfo, 1);
            }
        }

        if (prop_id != 0)
        {
            // All LootItem rows are loaded and filtered in memory to those whose pkg_id equals
            // prop. Each match adds one triple whose count is ToolUtil.getRateInRange(min, max).
            List<LootItem>  pkgItemList = DAO<LootItem>.GetAllInfos("LootItem");
            pkgItemList = pkgItemList.FindAll((p => p.pkg_id == prop_id));
           
            for (int i = 0; i < pkgItemList.Count; i++)
            {
                LootItem ts = pkgItemList[i];
                int rn = ToolUtil.getRateInRange(ts.min, ts.max);
                int[] itm = new int[3] { ts.item_id, rn, ts.item_rev_id };
                itemList.Add(itm);
            }
        } 

        // Package items go in before loot items, all into the maps that getItemInfoSyncMap reads
        // next.
        foreach (int[] itemInfo in itemList)
        {
            ServiceUtil.Instance.addItem(player, p_m, p_consumable_map, p_material_map, p_fragment_map, p_weapon_map, itemInfo, playerId, is_money_inited_map,
                 p_skill_map, p_dec_map, p_lansq_map, p_lansq_force_map );
        }

        // Unlike NewBieSignAward, no module-status or achievement rows are added; the sync is
        // exactly what getItemInfoSyncMap returns.
        sync = ServiceUtil.Instance.getItemInfoSyncMap(player, p_m, p_consumable_map, p_material_map, p_fragment_map, p_weapon_map,
            p_skill_map, p_dec_map, p_lansq_map, p_lansq_force_map, is_money_inited_map);

        data["sync"] = sync;
        DataManager.Instance.handleData(data, true, false, succ);
    }

    /// <summary>
    /// Adds a triple only for slots with a positive item id and scales each count by num, so a
    /// package using slots 1 and 4 yields two triples.
    /// </summary>
    private void setItemVal(List<int[]> itemList, PurchaseItem pinfo, int num)
    {
        if (pinfo.item1_id > 0)
        {
            int[] itm = new int[3] { pinfo.item1_id, pinfo.item1_num * num, pinfo.item1_rev_id };
            itemList.Add(itm);
        }
        if (pinfo.item2_id > 0)
        {
            int[] itm = new int[3] { pinfo.item2_id, pinfo.item2_num * num, pinfo.item2_rev_id };
            itemList.Add(itm);
        }
        if (pinfo.item3_id > 0)
        {
            int[] itm = new int[3] { pinfo.item3_id, pinfo.item3_num * num, pinfo.item3_rev_id };
            itemList.Add(itm);
        }
        if (pinfo.item4_id > 0)
        {
            int[] itm = new int[3] { pinfo.item4_id, pinfo.item4_num * num, pinfo.item4_rev_id };
            itemList.Add(itm);
        }
        if (pinfo.item5_id > 0)
        {
            int[] itm = new int[3] { pinfo.item5_id, pinfo.item5_num * num, pinfo.item5_rev_id };
            itemList.Add(itm);
        }
        if (pinfo.item6_id > 0)
        {
            int[] itm = new int[3] { pinfo.item6_id, pinfo.item6_num * num, pinfo.item6_rev_id };
            itemList.Add(itm);
        }
    }
}
