/*
 * Grants one day's newbie sign-in reward. It checks the player, loads or creates the player's
 * newbie-sign module-status row and raises its counter, reads the reward row for the requested
 * day, and feeds that row's six item triples through ServiceUtil.addItem into a shared set of
 * per-category maps. ServiceUtil turns those maps into a sync object. The status row and any
 * updated achievements are appended to it before DataManager.handleData sends it with code 0.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public partial class NewBieSignAwardService
{
    private static NewBieSignAwardService _instance = null;
    public NewBieSignAwardService() { }

    public static NewBieSignAwardService Instance
    {
        get { if (_instance == null) { _instance = new NewBieSignAwardService(); } return _instance; }
    }
	public void newBieSignAward(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();
        string pid;
        requestParam.TryGetValue("pid", out pid);
		string day;
		requestParam.TryGetValue("day", out day);
        // Only pid is checked. A missing day reaches Convert.ToInt32(null), which returns 0, so
        // the reward lookup then uses id 0.
        if (string.IsNullOrEmpty(pid))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        int playerId = Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (player == null)
        {
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        int port_type_db = 0;
        int create_time = player.create_time;
        int day_of_week = ToolUtil.getDayNumOfYear(create_time);

		int day_index = Convert.ToInt32(day);

        Constant.moduleDbStatus moudle_update_type = Constant.moduleDbStatus.update;

        T_PlayerMouduleStatus p_moudle = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", playerId, "type", (int)Constant.EModuleType.EMT_NEW_BIE_SIGN);
        // A new row starts Int3 at 1, and an existing row gets Int3 plus one, so a stored value of
        // 2 comes back as 3.
        if (p_moudle == null)
        {
            moudle_update_type = Constant.moduleDbStatus.insert;
            p_moudle = new T_PlayerMouduleStatus();
            p_moudle.Player_id = playerId;
            p_moudle.Type = (int)Constant.EModuleType.EMT_NEW_BIE_SIGN;
            p_moudle.Int1 = 0;
            p_moudle.Int2 = 0;
            p_moudle.Int3 = 1;
            p_moudle.Int4 = 0;
            p_moudle.Int5 = 0;
            p_moudle.Int6 = 0;
        }
        else {
			p_moudle.Int3 = p_moudle.Int3 + 1;
		}


        // This lookup runs after the counter is raised but before anything enters the sync, so a
        // missing day row returns code 5 with no rows sent.
        NewbieSignAward nbsa = DAO<NewbieSignAward>.GetInfoWithCondition("NewbieSignAward","id",day_index);
        if (nbsa == null)
        {
            data["ec"] = 5;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        List<int[]> parsedWeekItems = parseSign7WardItemList(nbsa);

        T_PlayerMoney p_m = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);

        Dictionary<string, T_PlayerConsumable> p_consumable_map = new Dictionary<string, T_PlayerConsumable>();
        Dictionary<string, T_PlayerMaterial> p_material_map = new Dictionary<string, T_PlayerMaterial>();
        Dictionary<string, T_PlayerFragment> p_fragment_map = new Dictionary<string, T_PlayerFragment>();
        Dictionary<string, T_PlayerWeapon> p_weapon_map = new Dictionary<string, T_PlayerWeapon>();
        // The same map instances must go to addItem, getItemInfoSyncMap and
        // updateItemRelatedAchive, since the later calls read what addItem put into them.
        Dictionary<string, bool> is_money_inited_map = new Dictionary<string, bool>();

        Dictionary<string, T_PlayerSkill> p_skill_map = new Dictionary<string, T_PlayerSkill>();
        Dictionary<string, T_PlayerDecoration> p_dec_map = new Dictionary<string, T_PlayerDecoration>();
        //军团
        Dictionary<string, T_PlayerLansq> p_lansq_map = new Dictionary<string, T_PlayerLansq>();
        Dictionary<string, T_PlayerLansqForce> p_lansq_force_map = new Dictionary<string, T_PlayerLansqForce>();

        foreach (int[] wItem in parsedWeekItems)
        {
            ServiceUtil.Instance.addItem(player, p_m, p_consumable_map, p_material_map, p_fragment_map, p_weapon_map, wItem, playerId, is_money_inited_map,
               p_skill_map, p_dec_map, p_lansq_map, p_lansq_force_map);
        }

        JsonData sync = ServiceUtil.Instance.getItemInfoSyncMap(player, p_m, p_consumable_map, p_material_map, p_fragment_map, p_weapon_map, 
            p_skill_map, p_dec_map, p_lansq_map, p_lansq_force_map,is_money_inited_map);


        // Expects getItemInfoSyncMap to have created the update list that this call appends to.
        addPlayerMoudleToSyncMap(p_moudle, sync);

        data["ec"] = 0;
        data["em"] = string.Empty;



        List<T_PlayerAchivement> p_achives = new List<T_PlayerAchivement>();

        // Achievements are derived from the weapon, skill, decoration and lansq maps, and each
        // resulting row joins the same sync.
        ServiceUtil.Instance.updateItemRelatedAchive(p_weapon_map, p_skill_map, p_dec_map, p_lansq_map,
            playerId, p_achives);

        foreach (T_PlayerAchivement temp in p_achives)
        {
            ServiceUtil.Instance.addPlayerAchiveToSync(temp, sync);
        }
        data["sync"] = sync;
        DataManager.Instance.handleData(data, true, false, succ);
    }

    public void addPlayerMoudleToSyncMap(T_PlayerMouduleStatus p_moudle, JsonData sync)
    {
        // Appends rather than replaces, so the item rows already in the list stay.
        JsonData update = sync["update"];
        JsonData d = new JsonData();
        d["tbl"] = Constant.tbl_player_module_status;
        d["data"] = p_moudle.ToString();
        update.Add(d);
    }

	/// <summary>
	/// Turns the reward row into six {item id, count, rev id} triples in slot order. Slot 1 uses
	/// the fixed value 1101 in place of a rev column. Empty slots are not filtered out, so addItem
	/// receives all six.
	/// </summary>
	public List<int[]> parseSign7WardItemList(NewbieSignAward nse){
		List<int[]> newBieSignAward = new List<int[]>();
		int[] item_1 = new int[3]{nse.item1_id,nse.item1_num, 1101};
		int[] item_2 = new int[3]{nse.item2_id,nse.item2_num, nse.item2_rev_id};
		int[] item_3 = new int[3]{nse.item3_id,nse.item3_num, nse.item3_rev_id};
		int[] item_4 = new int[3]{nse.item4_id,nse.item4_num, nse.item4_rev_id};
		int[] item_5 = new int[3]{nse.item5_id,nse.item5_num, nse.item5_rev_id};
		int[] item_6 = new int[3]{nse.item6_id,nse.item6_num, nse.item6_rev_id};

		newBieSignAward.Add(item_1);
		newBieSignAward.Add(item_2);
		newBieSignAward.Add(item_3);
		newBieSignAward.Add(item_4);
		newBieSignAward.Add(item_5);
		newBieSignAward.Add(item_6);
		return newBieSignAward;
	}
}
