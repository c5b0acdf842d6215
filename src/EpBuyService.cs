/*
 * Spends diamonds to refill the player's EP using the local database. EpBuy reads pid and IsFirst,
 * validates the id, and loads the player. The price is the FullEp static value, or 5 when IsFirst
 * parses as true, and the purchase is refused if the money row holds fewer diamonds. On success it
 * calls player.addEPByDaimond, deducts the price, and returns sync rows for money and player plus
 * a data array through DataManager.handleData.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;
using UnityEngine;

public class EpBuyService
{
    public static EpBuyService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new EpBuyService();
            }
            return _instance;
        }
    }

    public void EpBuy(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData response = new JsonData();
        string player_id;
        requestParam.TryGetValue("pid", out player_id);
        string IsFirstStr;
        requestParam.TryGetValue("IsFirst", out IsFirstStr); //IsFirst为true代表是第一次购买

        if (string.IsNullOrEmpty(player_id))
        {
            response["ec"] = ErrorType.prama_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        int playerId;
        // A non-numeric pid gets the same parameter error as a missing one.
        if (!int.TryParse(player_id, out playerId))
        {
            response["ec"] = ErrorType.prama_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        // 角色信息
        T_Player player = DAO<T_Player>.GetInfoWithSql("select * from player where id=" + playerId);
        if (player == null)
        {
            response["ec"] = ErrorType.object_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        JsonData data = new JsonData();
        JsonData syncData = new JsonData();

        int needDiamond = (int)StaticValueManager.Instance.GetStaticValue(StaticType.FullEp);
        // Convert.ToBoolean accepts "True" or "False" in any case and returns false for null, so a
        // missing IsFirst means the full price. Any other text throws FormatException.
        bool IsFirst = Convert.ToBoolean(IsFirstStr);
        if (IsFirst)
        {
            needDiamond = 5;
        }

        //玩家货币信息
        T_PlayerMoney pme = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", player_id);
        // The balance is compared before any change, so a refused purchase leaves player and money
        // untouched. For example, a price of 50 against 30 diamonds returns diamond_not_enough.
        if (pme.Diamond < needDiamond)
        {
            response["ec"] = ErrorType.diamond_not_enough;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        List<T_PlayerAchivement> achiveUpList = new List<T_PlayerAchivement> { };

        player.addEPByDaimond();

        // Deducts the price chosen above: 5 on a first purchase, otherwise the FullEp value.
        pme.Diamond = pme.Diamond - needDiamond;
        JsonData mineJsonData = new JsonData();
        mineJsonData["tbl"] = Constant.tbl_player_money;
        mineJsonData["data"] = pme.ToString();
        syncData.Add(mineJsonData);

        JsonData playerJsonData = new JsonData();
        playerJsonData["tbl"] = Constant.tbl_player;
        // player is serialized after addEPByDaimond, so the sync row carries the refilled EP.
        playerJsonData["data"] = player.ToString();
        syncData.Add(playerJsonData);





        response["ec"] = 0;//操作成功

        JsonData dratJson = new JsonData();
        // count reports player.Exp and crit is a constant 1, the same data shape that ExpBuy
        // returns.
        dratJson["count"] = player.Exp;
        dratJson["crit"] = 1;
        data.Add(dratJson);


        JsonData updateJson = new JsonData();
        updateJson["update"] = syncData;
        foreach (T_PlayerAchivement tp in achiveUpList)
        {
            ServiceUtil.Instance.addPlayerAchiveToSync(tp, updateJson);
        }
        response["data"] = data;
        response["sync"] = updateJson;
        // Records locally that an EP purchase happened. It is written only on the success path,
        // just before handleData.
        PlayerPrefs.SetFloat("IsFirstBuyEP", 1);

        DataManager.Instance.handleData(response, true, false, succ);
    }

    private static EpBuyService _instance = null;

}
