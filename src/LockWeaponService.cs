/*
 * Sets or clears the locked field on one player weapon (type 1) or one player skill (type 7),
 * writing oper straight into it. Checks run in a fixed order, and each failure replies through
 * DataManager.handleData with its own ec code and returns early. On success the changed row comes
 * back serialized under sync.update.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public partial class LockWeaponService
{
    private static LockWeaponService _instance = null;
    public LockWeaponService() { }

    public static LockWeaponService Instance
    {
        get { if (_instance == null) { _instance = new LockWeaponService(); } return _instance; }
    }
    public void lockWeapon(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        string type = string.Empty;
        string id = string.Empty;
        string pid = string.Empty;
        string oper = string.Empty;

        // When a key is missing, TryGetValue sets the variable to null and overwrites the
        // string.Empty initialiser; the check below rejects both null and empty.
        requestParam.TryGetValue("type", out type);
        requestParam.TryGetValue("id", out id);
        requestParam.TryGetValue("pid", out pid);
        requestParam.TryGetValue("oper", out oper);

        JsonData data = new JsonData();
        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(oper))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // int.Parse throws on non-numeric text, so a malformed value ends the call with an
        // exception instead of code 10000.
        int playerId = int.Parse(pid);
        int ID = int.Parse(id);
        int iType = int.Parse(type);
        if ((iType != 1) && (iType != 7))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        int iOper = int.Parse(oper);
        // oper must be 0 or 1 because it becomes the locked value unchanged, e.g. oper 1 sets
        // locked to 1 and oper 0 sets it back to 0.
        if ((iOper != 0) && (iOper != 1))
        {
            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        T_PlayerWeapon p_weapon = null;
        T_PlayerSkill p_skill = null;
        JsonData update = new JsonData();
        // The player row is only checked for existence, giving code 2 if it is absent; the item
        // itself is then looked up by its own id.
        var tmpP = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (tmpP == null)
        {
            data["ec"] = 2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        if (iType == 1)  //weapon
        {
            p_weapon = DAO<T_PlayerWeapon>.GetInfoWithCondition("player_weapon", "id", ID);
            if (p_weapon == null)
            {
                // Code 401 covers a missing weapon and a missing skill alike.
                data["ec"] = 401;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
            p_weapon.locked = iOper;

            JsonData j_tmp = new JsonData();
            j_tmp["tbl"] = Constant.tbl_player_weapon;
            j_tmp["data"] = p_weapon.ToString();
            update.Add(j_tmp);

        }
        else if (iType == 7)
        {
            p_skill = DAO<T_PlayerSkill>.GetInfoWithCondition("player_skill", "id", ID);
            if (p_skill == null)
            {
                data["ec"] = 401;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
            p_skill.locked = iOper;
            JsonData j_tmp = new JsonData();
            j_tmp["tbl"] = Constant.tbl_player_skill;
            j_tmp["data"] = p_skill.ToString();
            update.Add(j_tmp);
        }

        data["ec"] = 0;
        JsonData sync = new JsonData();
        sync["update"] = update;
        data["sync"] = sync;
        DataManager.Instance.handleData(data, true, false, succ);

    }
}
