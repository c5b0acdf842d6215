/*
 * Applies a gold or diamond credit to a player's money row and reports it in the response shape
 * the other services use. CustomAdd reads three string parameters, checks them, looks up the money
 * row and adjusts it in memory. It then passes an envelope holding ec and a sync update to
 * DataManager.handleData, and every exit, errors included, goes through handleData with succ.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
public class CustomAddG
{
    private static CustomAddG _instance = null;

    public static CustomAddG Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CustomAddG();
            }
            return _instance;
        }
    }
    public CustomAddG()
    {

    }
    /// <summary>
    /// 自定义加钱功能
    /// </summary>
    public void CustomAdd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData jd = new JsonData();
        string playerId; requestParam.TryGetValue("playerId", out playerId);
        string Money; requestParam.TryGetValue("Money", out Money);
        string MoneyType; requestParam.TryGetValue("MoneyType", out MoneyType);
        // Any missing or empty parameter answers with ec 10000 without touching data.
        if (string.IsNullOrEmpty(playerId) || string.IsNullOrEmpty(Money) || string.IsNullOrEmpty(MoneyType)) { jd["ec"] = 10000; DataManager.Instance.handleData(jd, true, false, succ); return; }
        // Convert.ToInt32 throws a FormatException for non-numeric text, and negative amounts
        // subtract.
        int MoneyNum = Convert.ToInt32(Money);
        //加钱，拿到加钱信息
        T_PlayerMoney ply = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", playerId);
        // No money row for the player answers with ec 2.
        if (ply == null) { jd["ec"] = 2; DataManager.Instance.handleData(jd, true, false, succ); return; }
        // MoneyType must be exactly gold or diamond; any other value changes nothing but still
        // reports ec 0 with the unchanged row.
        if (MoneyType == "gold") { ply.Gold += MoneyNum; }
        else if (MoneyType == "diamond") { ply.Diamond += MoneyNum; }
        jd["ec"] = 0;
        //设置返回信息
        JsonData returnData = new JsonData();
        JsonData syncData = new JsonData();
        syncData = GetSyncMap(ply);
        jd["sync"] = syncData;
        DataManager.Instance.handleData(jd, true, false, succ);
    }
    private JsonData GetSyncMap(T_PlayerMoney pme)
    {
        JsonData listmap = new JsonData();
        JsonData updateArray = new JsonData();
        JsonData updateInfo1 = new JsonData();
        // The row travels as its ToString text, matching the entries CloudSaveService saves.
        updateInfo1["tbl"] = Constant.tbl_player_money; updateInfo1["data"] = pme.ToString();
        updateArray.Add(updateInfo1);
        listmap["update"] = updateArray;
        return listmap;
    }
}
