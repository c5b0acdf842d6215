/// ChangeDecoration服务

using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Ixvovik;

/// 服务器报文格外逻辑统一定义在此处：
/// requestParam为服务器请求参数，调用方;success为成功回调,fail为失败回调（需要的话编写） 
public class ChangeDecorationService
{
    /// <summary>
    /// Backing field for the shared instance, created on first access through Instance like the
    /// other services.
    /// </summary>
    private static ChangeDecorationService _instance = null;
    public static ChangeDecorationService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ChangeDecorationService();
            }
            return _instance;
        }
    }
    //变更装饰品
    public void changeDecoration(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        // Equips or removes decorations for a player. Every entry in the parsed id is validated
        // first, and the skin, hat and mask fields are written only if all entries pass, so one
        // bad entry leaves the player row unchanged and sends no sync block.
        JsonData result = new JsonData();
        //localserver传过来的是道具内的ID
        string id;
        requestParam.TryGetValue("id", out id);
        string pid;
        requestParam.TryGetValue("pid", out pid);

        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            result["ec"] = 10000;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        //将字符串id解析成对应的字典
        Dictionary<string, string> id1Dic = ToolUtil.SplitByEquals(id);
        // Convert.ToInt32 throws FormatException for a non-numeric pid; error code 2 below covers
        // only a pid with no matching player.
        int player_id = Convert.ToInt32(pid);
        T_Player pp1 = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", player_id });
        if (pp1 == null)
        {
            result["ec"] = 2;
            DataManager.Instance.handleData(result, true, false, succ, null);
            return;
        }
        //遍历字典  将装饰品中玩家没有的属性剔出  剩下的分属性加载  因为之间有关联  所以要提前判断
        foreach (KeyValuePair<string, string> kv in id1Dic)
        {
            int value = Convert.ToInt32(kv.Value);
            //依value的值 value=0代表解下装饰物时   直接跳过
            if (value != 0)
            {
                // A non-zero value must be a prop that the player owns in player_decoration;
                // otherwise ec 1301 is returned at once.
                T_PlayerDecoration pd = DAO<T_PlayerDecoration>.GetInfoWithCondition("player_decoration", new object[] { "player_id", player_id, "prop_id", value });
                if (pd == null)
                {
                    result["ec"] = 1301;
                    DataManager.Instance.handleData(result, true, false, succ, null);
                    return;
                }
            }
            int key = Convert.ToInt32(kv.Key);
            // Keys 1, 2 and 3 are the only slots, and the loop below maps them to skin, hat and
            // mask. The ownership check runs before this key check, so a lookup is made even for
            // an out-of-range key.
            if (key < 1 || key > 3)
            {
                result["ec"] = 1301;
                DataManager.Instance.handleData(result, true, false, succ, null);
                return;
            }
        }
        //如果不出意外 拼凑角色id
        foreach (KeyValuePair<string, string> kv in id1Dic)
        {
            // Example: the entries 2=0 and 3=5, for a player who owns prop 5, set hat to 0 and
            // mask to 5 and leave skin untouched.
            int key = Convert.ToInt32(kv.Key);
            if (key == 1)
            {
                pp1.skin = Convert.ToInt32(kv.Value);
            }
            else if (key == 2)
            {
                pp1.hat = Convert.ToInt32(kv.Value);
            }
            else if (key == 3)
            {
                pp1.mask = Convert.ToInt32(kv.Value);
            }
        }
        //若数据操作顺利 ec设0  data置空
        result["ec"] = 0;
        // Unlike the energy service, the result has no data field; the updated player row travels
        // only in sync.update.
        JsonData uArray = new JsonData();
        JsonData sync = new JsonData();
        JsonData u1 = new JsonData();
        u1["tbl"] = Constant.tbl_player;
        u1["data"] = pp1.ToString();
        uArray.Add(u1);
        sync["update"] = uArray;
        result["sync"] = sync;
        DataManager.Instance.handleData(result, true, false, succ, null);
    }
}
