/*
 * Sells an experience bundle for diamonds, with both the price and the amount scaling by player
 * level. ExpBuy validates pid, loads the player and money rows, and checks diamonds. It then calls
 * player.addExp, which may fill a list of achievement changes, and deducts the price. Money and
 * player sync rows, any achievement updates, and a data array go out through
 * DataManager.handleData.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;


/// <summary>
/// 玩家购买经验相关请求
/// </summary>
public class ExpBuyService
{
    public static ExpBuyService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ExpBuyService();
            }
            return _instance;
        }
    }

   /// <summary>
   /// 玩家购买经验
   /// </summary>
   /// <param name="requestParam"></param>    
   /// <param name="succ">得到成功消息的回调方法</param>   
	public void ExpBuy(Dictionary<string, string> requestParam, Action<JsonData> succ)
    {
        JsonData response = new JsonData();
        string player_id;
        requestParam.TryGetValue("pid", out player_id);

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


        // The price grows by 2 diamonds per level. For example, level 10 costs 100 + 20 = 120.
        int needDiamond = 100 + (2 * player.Level);
        //玩家货币信息

        T_PlayerMoney pme = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", player_id);
        if (pme.Diamond < needDiamond)
        {
            response["ec"] = ErrorType.diamond_not_enough;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        List<T_PlayerAchivement> achiveUpList = new List<T_PlayerAchivement> { };

        // The gain grows by 50 per level, so level 10 gains 1000 + 500 = 1500. Both price and gain
        // use the level read before addExp, which may raise it.
        int addexp = 1000 + 50 * player.Level;
        player.addExp(addexp, achiveUpList);

        // Deducted after addExp, and only once the balance check above has passed.
        pme.Diamond = pme.Diamond - needDiamond; 

        JsonData mineJsonData = new JsonData();
        mineJsonData["tbl"] = Constant.tbl_player_money;
        mineJsonData["data"] = pme.ToString();
        syncData.Add(mineJsonData);

        JsonData playerJsonData = new JsonData();
        playerJsonData["tbl"] = Constant.tbl_player;
        // Serialized after addExp, so the sync row carries the new experience and any level
        // change.
        playerJsonData["data"] = player.ToString();
        syncData.Add(playerJsonData);

        response["ec"] = 0;//操作成功

        JsonData dratJson = new JsonData();
        dratJson["count"] = player.Exp;
        dratJson["crit"] = 1;
        data.Add(dratJson);


        JsonData updateJson = new JsonData();
        updateJson["update"] = syncData;
        // Runs after update is set, so ServiceUtil can attach each achievement row to this same
        // sync object.
        foreach (T_PlayerAchivement tp in achiveUpList)
        {
            ServiceUtil.Instance.addPlayerAchiveToSync(tp, updateJson);
        }
        response["data"] = data;
        response["sync"] = updateJson;

        DataManager.Instance.handleData(response, true, false, succ);
    }

    private static ExpBuyService _instance = null;
}
