/// AddAndSub服务

using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using FrameWork.Commercialization;

/// 服务器报文格外逻辑统一定义在此处：
/// requestParam为服务器请求参数，调用方;success为成功回调,fail为失败回调（需要的话编写） 
public class AddAndSubEpService
{
    /// <summary>
    /// Backing field for the shared instance; every service method below is reached through
    /// Instance.
    /// </summary>
    private static AddAndSubEpService _instance = null;
    public static AddAndSubEpService Instance
    {
        get
        {
            // The instance is created on first access and reused afterwards. The class holds no
            // other fields, so each call works only on its own locals.
            if (_instance == null)
            {
                _instance = new AddAndSubEpService();
            }
            return _instance;
        }
    }
    //新的一天重置体力上限
    public void AddTotalEp(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Recomputes the player's energy cap ep_update. VIP players take the current card's
        // energyMax and others take the static EnergyMax, and only the non-VIP path trims current
        // ep down to the new cap.
        JsonData result = new JsonData();
        string pid;
        requestParam.TryGetValue("pid", out pid);
        // A missing or empty pid answers with ec 10000 and no sync block, and the player record is
        // never loaded.
        if (string.IsNullOrEmpty(pid))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        JsonData uArray = new JsonData();
        // The player row is loaded by id and changed in memory; the change reaches the caller only
        // through the serialized row placed in the response.
        T_Player pp1 = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pid });
        if (VipController.Instance.isVip)
        {
            pp1.ep_update = (int)VipController.Instance.currentCard.energyMax;
        }
        else
        {
            pp1.ep_update = (int)StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
            // Example: ep 120 with a static cap of 100 becomes 100, while ep 80 stays 80. The VIP
            // branch leaves ep as it is even when it is above the card's cap.
            if (pp1.ep > pp1.ep_update)
            {
                pp1.ep = pp1.ep_update;
            }
        }
        JsonData u1 = new JsonData();
        u1["tbl"] = Constant.tbl_player;
        u1["data"] = pp1.ToString();
        uArray.Add(u1);
        result["ec"] = 0;

        // The same uArray instance is placed under both data and sync.update, so the single player
        // row appears in both places.
        JsonData sync = new JsonData();
        sync["update"] = uArray;
        result["data"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);
    }

    //用于EnergyReceiving回调数据
    public void AddEpCallBack(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Fills current energy up to the cap. For VIP players the cap is first refreshed from the
        // card's energyMax; otherwise the player's stored ep_update is reused as it is.
        JsonData result = new JsonData();
        string pid;
        requestParam.TryGetValue("pid", out pid);
        if (string.IsNullOrEmpty(pid))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        JsonData uArray = new JsonData();
        T_Player pp1 = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pid });

        // Example: a VIP card with energyMax 150 and ep 40 gives ep_update 150 and ep 150, while a
        // non-VIP player with ep_update 100 gets ep 100.
        if (VipController.Instance.isVip)
        {
            pp1.ep_update = (int)VipController.Instance.currentCard.energyMax;
            pp1.ep = pp1.ep_update;
        }
        else
        {
            pp1.ep = pp1.ep_update;
        }
        JsonData u1 = new JsonData();
        u1["tbl"] = Constant.tbl_player;
        u1["data"] = pp1.ToString();
        uArray.Add(u1);
        result["ec"] = 0;

        JsonData sync = new JsonData();
        sync["update"] = uArray;
        result["data"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);
    }
    /// <summary>
    /// Applies a signed energy change num to the player's current ep. The sum is clamped in a fixed
    /// order: first to ep_update, then to 0, then to playerStrengthMax, and only otherwise is the
    /// plain sum stored.
    /// </summary>
    public void AddAndSubEp(IDictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData result = new JsonData();
        string num;
        requestParam.TryGetValue("num", out num);
        string pid;
        requestParam.TryGetValue("pid", out pid);
        if (string.IsNullOrEmpty(num) || string.IsNullOrEmpty(pid))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        JsonData uArray = new JsonData();
        T_Player pp1 = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", pid });

        // playerStrengthMax is read from the VIP card or the static table, the same way AddTotalEp
        // computes ep_update, but here it serves only as the third clamp.
        int playerStrengthMax = 0;
        if (VipController.Instance.isVip)
        {
            playerStrengthMax = (int)VipController.Instance.currentCard.energyMax;
        }
        else
        {
            playerStrengthMax = (int)StaticValueManager.Instance.GetStaticValue(StaticType.EnergyMax);
        }
        //超过上限时   可能存在负数的增减
        if (pp1.ep + int.Parse(num) >= pp1.ep_update)
        {
            pp1.ep = pp1.ep_update;
        }
        else if (pp1.ep + int.Parse(num) <= 0)
        {
            pp1.ep = 0;
        }
        else if (pp1.ep + int.Parse(num) >= playerStrengthMax)
        {
            pp1.ep = playerStrengthMax;
        }
        else
        {
            // Example: ep 50 and num 5, with both caps at 100, give ep 55.
            pp1.ep += int.Parse(num);
        }
        JsonData u1 = new JsonData();
        u1["tbl"] = Constant.tbl_player;
        u1["data"] = pp1.ToString();
        uArray.Add(u1);
        result["ec"] = 0;

        JsonData sync = new JsonData();
        sync["update"] = uArray;
        result["data"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);
    }
}
