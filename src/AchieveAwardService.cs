// Local service: claims a complete achievement's award (player_achivement status 2 to 3) and gives its items, as DailyTaskService.GetDailyAward does for tasks.
using System;
using System.Collections.Generic;
using Ixvovik;
using LitJson;

/// <summary>
/// A lazily created singleton whose achieveAward runs fixed checks in order: parameters, player,
/// achievement row and config, then status. Only then does it give the award. Each non-empty item
/// slot goes through ServiceUtil.addItem, which fills shared per-kind dictionaries. Those
/// dictionaries become one sync map that also carries the updated achievement row. Every outcome,
/// error or success, is answered through DataManager.handleData with the same flags.
/// </summary>
public class AchieveAwardService
{
    private static AchieveAwardService _instance;

    public static AchieveAwardService Instance
    {
        // Created on first access.
        get { return _instance ?? (_instance = new AchieveAwardService()); }
    }

    /// <summary>requestParam holds "id" (the achievement) and "pid". ec 10000 for a missing
    /// parameter, 2 for an unknown player, 0x3E9 for no row or no award, 0x3EC when not complete,
    /// 0x3EB when already claimed.</summary>
    public void achieveAward(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData response = new JsonData();
        string strId, strPid;
        requestParam.TryGetValue("id", out strId);
        requestParam.TryGetValue("pid", out strPid);
        int id, pid;
        // TryParse fails on a null string, so a missing key and a non-numeric value both end here.
        if (!int.TryParse(strId, out id) || !int.TryParse(strPid, out pid))
        {
            Reply(response, ErrorType.prama_is_null, succ);
            return;
        }
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", pid);
        if (player == null)
        {
            Reply(response, ErrorType.object_is_null, succ);
            return;
        }
        // The row is matched on both the player and the achievement.
        T_PlayerAchivement row = DAO<T_PlayerAchivement>.GetInfoWithCondition("player_achivement", "player_id", pid, "achive_id", id);
        Achivement cfg = DAO<Achivement>.GetById(id);
        if (row == null || cfg == null)
        {
            Reply(response, 0x3E9, succ);
            return;
        }
        // Checked before the finished check, so a claimed row reports already-claimed rather than
        // not-complete.
        if (row.Status == Constant.achieve_award)
        {
            Reply(response, 0x3EB, succ);
            return;
        }
        if (row.Status != Constant.achieve_finish)
        {
            Reply(response, 0x3EC, succ);
            return;
        }
        T_PlayerMoney money = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", pid);
        // These maps collect whatever addItem changes, so a single sync map covers every item the
        // award touched.
        var consumables = new Dictionary<string, T_PlayerConsumable>();
        var materials = new Dictionary<string, T_PlayerMaterial>();
        var fragments = new Dictionary<string, T_PlayerFragment>();
        var weapons = new Dictionary<string, T_PlayerWeapon>();
        var weaponSkins = new Dictionary<string, bool>();
        var skills = new Dictionary<string, T_PlayerSkill>();
        var decos = new Dictionary<string, T_PlayerDecoration>();
        var lansqs = new Dictionary<string, T_PlayerLansq>();
        var lansqForces = new Dictionary<string, T_PlayerLansqForce>();
        // Each slot is id, count and rev_id, taken from the config's three item columns.
        int[][] awards = { new[] { cfg.item1_id, cfg.item1_num, cfg.item1_rev_id },
            new[] { cfg.item2_id, cfg.item2_num, cfg.item2_rev_id }, new[] { cfg.item3_id, cfg.item3_num, cfg.item3_rev_id } };
        foreach (int[] award in awards)
        {
            // An id of 0 marks an empty slot; with item2_id 0, only slots 1 and 3 are given.
            if (award[0] != 0)
            {
                ServiceUtil.Instance.addItem(player, money, consumables, materials, fragments, weapons, award, pid,
                    weaponSkins, skills, decos, lansqs, lansqForces);
            }
        }
        JsonData sync = ServiceUtil.Instance.getItemInfoSyncMap(player, money, consumables, materials, fragments, weapons,
            skills, decos, lansqs, lansqForces, weaponSkins);
        // The status changes after the items are added, and addPlayerAchiveToSync puts the row
        // into the same sync.
        row.Status = Constant.achieve_award;
        ServiceUtil.Instance.addPlayerAchiveToSync(row, sync);
        response["ec"] = ErrorType.success;
        response["sync"] = sync;
        DataManager.Instance.handleData(response, true, false, succ, null);
    }

    private static void Reply(JsonData response, int ec, Action<JsonData> succ)
    {
        response["ec"] = ec;
        DataManager.Instance.handleData(response, true, false, succ, null);
    }
}
