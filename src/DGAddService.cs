/*
 * Credits gold and gems to the current player's local money row and reports the result through the
 * shared DataManager response path. AddReward builds a request dictionary from the logged-in
 * role's id and the two amounts, then passes it to gAdd. gAdd validates the fields, loads the
 * player and money rows, applies both amounts, and builds a response with an ec code, a data block
 * holding the added amounts under Money, and a sync block from getDiamondInfoSyncMap. handleData
 * then applies the sync and hands the data block to the callback, which AddReward maps into an
 * AddMoney object.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;

public class DGAddService
{
    /// <summary>
    /// Creates the shared instance on first access, with no locking around the check.
    /// </summary>
    public static DGAddService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DGAddService();
            }
            return _instance;
        }
    }

    public void AddReward(int gold, int gem, System.Action<AddMoney> callback = null)
    {
        var p = new Dictionary<string, string>();
        p.Add("playerId", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString());
        p.Add("gold", gold.ToString());
        p.Add("gem", gem.ToString());

        // The lambda runs only on success, because handleData calls succ only when ec is 0. data
        // is then the response's data block, so data["Money"] holds the Gold and Gem amounts built
        // in gAdd.
        Instance.gAdd(p, (JsonData data) =>
        {
            AddMoney add = JsonMapper.ToObject<AddMoney>(data["Money"].ToJson());

            if (callback != null)
                callback(add);
        });
    }

    public void gAdd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData response = new JsonData();
        string player_id;
        requestParam.TryGetValue("playerId", out player_id);
        string gold;
        requestParam.TryGetValue("gold", out gold);
        string gem;
        requestParam.TryGetValue("gem", out gem);
        // gem is not checked. A missing gem leaves the string null, and Convert.ToInt32 turns null
        // into 0, so only playerId and gold are required.
        if (string.IsNullOrEmpty(player_id) || string.IsNullOrEmpty(gold))
        {
            response["ec"] = ErrorType.prama_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }
        int goldNum = Convert.ToInt32(gold);
        int gemNum = Convert.ToInt32(gem);
        int playerId = Convert.ToInt32(player_id);

        // 角色信息
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (player == null)
        {
            response["ec"] = ErrorType.object_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }
        //玩家货币信息
        T_PlayerMoney pme = DAO<T_PlayerMoney>.GetInfoWithCondition(Constant.tbl_player_money, "player_id", player_id);
        if (pme == null)
        {
            response["ec"] = ErrorType.object_is_null;
            DataManager.Instance.handleData(response, true, false, succ);
            return;
        }

        // Both amounts change the loaded money object in memory. The updated row is serialized
        // into the sync block below, which handleData passes to DataStore.handleDataSync.
        pme.addGold(goldNum, false);
        pme.adddDiamond(gemNum);

        response["ec"] = 0; //操作成功

        JsonData data = new JsonData();
        JsonData goldTypeJson = new JsonData();
        goldTypeJson["Gold"] = goldNum;
        goldTypeJson["Gem"] = gemNum;

        JsonData addJson = new JsonData();
        addJson["Money"] = goldTypeJson;

        // Replaces the empty object created above. The response carries the added amounts in data
        // and the whole money row in sync.
        data = getDiamondInfoSyncMap(pme);
        response["data"] = addJson;
        response["sync"] = data;

        DataManager.Instance.handleData(response, true, false, succ);
    }

    /// <summary>
    /// Wraps one money row as {update:[{tbl, data}]}, the sync shape that handleData forwards. data
    /// is the row's ToString serialization.
    /// </summary>
    public JsonData getDiamondInfoSyncMap(T_PlayerMoney pme)
    {
        JsonData jsd = new JsonData();
        JsonData addJsD = new JsonData();
        JsonData moneyJsD = new JsonData();
        moneyJsD["tbl"] = Constant.tbl_player_money;
        moneyJsD["data"] = pme.ToString();
        addJsD.Add(moneyJsD);
        jsd["update"] = addJsD;
        return jsd;
    }

    /// <summary>
    /// Returns true for exactly three fixed product id strings and false for anything else,
    /// including null.
    /// </summary>
    bool isDiscountProduct(string id)
    {
        if (id == "com.zenvazo_5" || id == "com.zenvazo_6" || id == "com.zenvazo_7")
        {
            return true;
        }
        return false;
    }

    private static DGAddService _instance = null;
}
