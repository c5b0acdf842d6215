/*
 * Overwrites a player's module-status row with fixed values and returns it serialized for syncing.
 * playerID, type and int1 must all be present, but only playerID is used; the other two are
 * checked for presence alone.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public partial class PlayerMouduleStatusService
{
    private static PlayerMouduleStatusService _instance = null;
    public PlayerMouduleStatusService() { }

    public static PlayerMouduleStatusService Instance
    {
        get { if (_instance == null) { _instance = new PlayerMouduleStatusService(); } return _instance; }
    }

    public void CustomPlayerModuleStatus(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();
        string pid;
        requestParam.TryGetValue("playerID", out pid);
        string type;
        requestParam.TryGetValue("type", out type);
        string int1;
        requestParam.TryGetValue("int1", out int1);
        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(type) || string.IsNullOrEmpty(int1))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // The lookup filters on player_id only, with no module type condition.
        T_PlayerMouduleStatus p_moudle = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition(Constant.tbl_player_module_status, "player_id", pid);
        if (p_moudle == null)
        {
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // Type becomes 20, Int1 becomes 1 and the other ints become 0, whatever type and int1 the
        // request sent.
        p_moudle.Type = 20;
        p_moudle.Int1 = 1;
        p_moudle.Int2 = 0;
        p_moudle.Int3 = 0;
        p_moudle.Int4 = 0;
        p_moudle.Int5 = 0;
        p_moudle.Int6 = 0;

        data["ec"] = 0;
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        // GetPlayerModuleStatusSync returns a complete {update:[row]} object, so it replaces both
        // objects created above instead of being nested in them.
        update = GetPlayerModuleStatusSync(p_moudle);

        sync = update;

        data["sync"] = sync;
        DataManager.Instance.handleData(data, true, false, succ);
    }

    /// <summary>
    /// Wraps one row in the shape the other services send: an update array holding the table name
    /// and the row's string form.
    /// </summary>
    public JsonData GetPlayerModuleStatusSync(T_PlayerMouduleStatus pms)
    {
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        JsonData d = new JsonData();
        d["tbl"] = Constant.tbl_player_module_status;
        d["data"] = pms.ToString();

        update.Add(d);
        sync["update"] = update;
        return sync;
    }
}
