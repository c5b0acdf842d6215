/*
 * Trades diamonds for gold for one player. It reads type and pid from the request, loads the
 * exchange rate and the player's money row, and adjusts both balances in memory. Every outcome,
 * errors included, goes to DataManager.handleData as an object with an ec code, together with
 * succ; fail and sysFail are not called.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public partial class GoldBuyService
{
    private static GoldBuyService _instance = null;
    public GoldBuyService() { }

    public static GoldBuyService Instance
    {
        get { if (_instance == null) { _instance = new GoldBuyService(); } return _instance; }
    }
    public void GoldBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();

        string type;
        requestParam.TryGetValue("type", out type);
        string pid;
        requestParam.TryGetValue("pid", out pid);
        // A missing type or pid replies with code 10000 before any lookup is made.
        if (string.IsNullOrEmpty(type) || string.IsNullOrEmpty(pid))
        {

            data["ec"] = 10000;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }
        JsonData update = new JsonData();
        JsonData dataArr = new JsonData();
        // Only type 0 performs an exchange; any other number skips the block and still replies
        // with code 0 and empty update and data lists.
        int iType = Convert.ToInt32(type);
        if (iType == 0)
        {
            // The rate always comes from row id 1. With diamond 10 and gold 1000, a balance of 25
            // diamonds and 0 gold becomes 15 diamonds and 1000 gold.
            var gb = DAO<GoldBuy>.GetInfoWithCondition("GoldBuy", "id", 1);
            int cstDiamond = gb.diamond;
            int cstGold = gb.gold;
            var playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", pid);
            if (playerMoney.Diamond < cstDiamond)
            {
                data["ec"] = 105;
                DataManager.Instance.handleData(data, true, false, succ);
                return;
            }
            else
            {
                playerMoney.Diamond = playerMoney.Diamond - cstDiamond;
                playerMoney.Gold = playerMoney.Gold + cstGold;

                JsonData j_tmp = new JsonData();
                j_tmp["tbl"] = Constant.tbl_player_money;
                j_tmp["data"] = playerMoney.ToString();
                update.Add(j_tmp);

                JsonData d_tmp = new JsonData();
                d_tmp["count"] = cstGold;
                d_tmp["crit"] = 1;
                dataArr.Add(d_tmp);
            }
        }
        data["ec"] = 0;
        JsonData sync = new JsonData();
        sync["update"] = update;
        data["data"] = dataArr;
        data["sync"] = sync;
        DataManager.Instance.handleData(data, true, false, succ);
    }
}
