/*
 * Credits a recharge package to a player. dBuy checks three parameters, confirms that the player
 * and the Recharge row exist, computes gold and diamonds and adds them to the money row. It then
 * returns an ec 0 envelope whose sync update comes from getDiamondInfoSyncMap, while each failure
 * sets its own ec and still calls handleData with succ.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
public class DBuyService
{
    private static DBuyService _instance = null;

    public static DBuyService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DBuyService();
            }
            return _instance;
        }
    }
    public DBuyService()
    {

    }
    public void dBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData jd = new JsonData();
        //goods
        string g; requestParam.TryGetValue("gp", out g);
        string playerId; requestParam.TryGetValue("playerId", out playerId);
        string isFirstTime; requestParam.TryGetValue("isFirstTime", out isFirstTime);
        // A missing or empty gp, playerId or isFirstTime gives ec 10000.
        if (string.IsNullOrEmpty(g) || string.IsNullOrEmpty(playerId)
            || string.IsNullOrEmpty(isFirstTime))
        {
            jd["ec"] = 10000;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        int _playerId = Convert.ToInt32(playerId);
        T_Player player = DAO<T_Player>.GetInfoWithCondition(Constant.tbl_player, "id", _playerId);
        if (player == null) { jd["ec"] = 2; DataManager.Instance.handleData(jd, true, false, succ); return; }

        int rechargeId;
        // gp must parse as an int, so only a number reaches the SQL text; a non-numeric gp yields
        // null and ec 1101.
        Recharge rehargeData = int.TryParse(g, out rechargeId)
            ? DAO<Recharge>.GetInfoWithSql("select * from Recharge where id = " + rechargeId)
            : null;
        if (rehargeData == null) { jd["ec"] = 1101; DataManager.Instance.handleData(jd, true, false, succ); return; }

        // Gold goes through StaticVoidCtrl.MaxChapterAwardInt, while diamonds use the table value
        // as it is.
        int gold = StaticVoidCtrl.MaxChapterAwardInt(rehargeData.gold);
        int ep = rehargeData.diamond;

        int _isFirstTime = Convert.ToInt32(isFirstTime);
        // A first purchase doubles both amounts; for example, 100 gold from MaxChapterAwardInt and
        // 60 diamonds become 200 and 120.
        if (_isFirstTime == 1) { ep += ep; gold += gold; }
        // The player was found by its int id, but the money row is looked up with the raw playerId
        // string.
        T_PlayerMoney ply = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);
        if (ply == null)
        {
            jd["ec"] = 2;
            DataManager.Instance.handleData(jd, true, false, succ);
            return;
        }
        ply.Diamond += ep;
        ply.Gold += gold;
        jd["ec"] = 0;
        JsonData returnData = new JsonData();
        JsonData syncData = new JsonData();
        syncData = getDiamondInfoSyncMap(ply);
        jd["sync"] = syncData;
        DataManager.Instance.handleData(jd, true, false, succ);



    }

    /// <summary>
    /// Builds the same single-entry update map as CustomAddG.GetSyncMap, with the row as its
    /// ToString text.
    /// </summary>
    public JsonData getDiamondInfoSyncMap(T_PlayerMoney pme)
    {
        JsonData listmap = new JsonData();
        JsonData updateArray = new JsonData();
        JsonData updateInfo1 = new JsonData();
        updateInfo1["tbl"] = Constant.tbl_player_money;
        updateInfo1["data"] = pme.ToString();
        updateArray.Add(updateInfo1);
        listmap["update"] = updateArray;
        return listmap;
    }

}
