/*
 * Handles a stage start. stageStart and stageStartAD read id, pid and mode from the request map
 * and load the player row. Both answer through DataManager.handleData and succ with an ec code,
 * and on success with a sync payload. stageStart also deducts energy by mode, while stageStartAD,
 * the ad-revive restart, leaves energy untouched. Both call getPlayerStageLevel to fetch or build
 * the player-stage record sent in the payload.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
using FrameWork;
using LitJson;
using BehaviorDesigner.Runtime;

/// <summary>
/// 连续关卡启动，返回模式信息
/// </summary>
public class MultipleStageStartService
{
    private static MultipleStageStartService _instance = null;

    public static MultipleStageStartService Instance
    {
        get
        {
            // The instance is created on first access, and every later call returns the same
            // object.
            if (_instance == null)
                _instance = new MultipleStageStartService();
            return _instance;
        }
    }

    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        LitJson.JsonData dataJD = new LitJson.JsonData();
        //校验数据 
        string id = string.Empty;
        // TryGetValue leaves the string null when the key is absent, which the IsNullOrEmpty check
        // below catches for id and pid. Mode is not checked.
        requestParam.TryGetValue("id", out id);
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);//玩家id
        string mode = string.Empty;
        requestParam.TryGetValue("mode", out mode);//对局赛事类型;匹配赛0，1v1约战赛1
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            // Missing id or pid answers with ec 10000 through succ. Neither fail nor sysFail is
            // called on this path.
            dataJD["ec"] = 10000;
            DataManager.Instance.handleData(dataJD, true, false, succ);
            return;
        }

        int playerId = Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (player == null)
        {
            // An unknown player id answers with ec 2, again through succ.
            dataJD["ec"] = 2;
            DataManager.Instance.handleData(dataJD, true, false, succ);
            return;
        }

        // Convert.ToInt32 returns 0 for a null string, so a request without mode counts as mode 0.
        // A non-numeric mode or id throws FormatException.
        int selectMode = Convert.ToInt32(mode);
        int levelID = Convert.ToInt32(id);
        // Level 100001 and an IsMaxEp player skip the deduction. Mode 0 costs 2 only when ep is at
        // least 2, and mode 1 costs 1 only when ep is at least 1, so ep never goes negative. For
        // example, ep 1 in mode 0 stays 1, and any other mode costs nothing.
        if (levelID != 100001)//不是新手关
        {
            if (!PushgitManager.Instance.IsMaxEp)
            {
                if (selectMode == 0) //对局赛事类型;匹配赛0，1v1约战赛1
                {
                    if (player.ep >= 2)
                        player.ep -= 2;//扣除体力
                }
                else if (selectMode == 1)//约战赛
                {
                    if (player.ep >= 1)
                        player.ep -= 1;//约战模式消耗
                }
            }
        }


        // This check runs after the deduction, so ep 2 in mode 0 drops to 0 and reports the event
        // for this level.
        if (player.ep == 0)
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.EPisZero(levelID);
        }

        //玩家关卡关系表
        T_PlayerMultipleStage player_multi_stage = getPlayerStageLevel(playerId, levelID);
        dataJD["ec"] = 0;
        dataJD["em"] = string.Empty;
        //Data返回平台信息
        LitJson.JsonData syncData = new LitJson.JsonData();
        LitJson.JsonData updateData = new LitJson.JsonData();
        LitJson.JsonData multi_level = new LitJson.JsonData();
        multi_level["tbl"] = Constant.tbl_multiple_level;
        // updateData becomes a JSON array of two entries, the stage record first and then the
        // player. Each entry holds its table name and the row's ToString text.
        multi_level["data"] = player_multi_stage.ToString();
        updateData.Add(multi_level);

        LitJson.JsonData playerTable = new LitJson.JsonData();
        playerTable["tbl"] = Constant.tbl_player;
        playerTable["data"] = player.ToString();
        updateData.Add(playerTable);

        syncData["update"] = updateData;
        dataJD["sync"] = syncData;
        DataManager.Instance.handleData(dataJD, true, false, succ);
    }

    public T_PlayerMultipleStage getPlayerStageLevel(int playerId, int levelId)
    {
        // When no row matches the player and level, a fresh record starts at Count 1, Win 0, Lose
        // 0. It is not stored here and only travels in the returned sync data.
        T_PlayerMultipleStage info = DAO<T_PlayerMultipleStage>.GetInfoWithCondition
            (Constant.tbl_multiple_level, "player_id", playerId, "stage_level_id", levelId);
        if (info == null)
        {
            info = new T_PlayerMultipleStage();
            info.Player_id = playerId;
            info.Stage_Level_ID = levelId;
            info.Count = 1;
            info.Win = 0;
            info.Lose = 0;
        }
        return info;
    }




    /// <summary>
    /// 连续关卡启动，返回模式信息 看广告复活重开
    /// </summary>
    /// <param name="requestParam"></param>
    /// <param name="succ"></param>
    /// <param name="fail"></param>
    /// <param name="sysFail"></param>
    public void stageStartAD(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        LitJson.JsonData dataJD = new LitJson.JsonData();
        //校验数据 
        string id = string.Empty;
        requestParam.TryGetValue("id", out id);
        string pid = string.Empty;
        requestParam.TryGetValue("pid", out pid);//玩家id
        string mode = string.Empty;
        requestParam.TryGetValue("mode", out mode);//对局赛事类型;匹配赛0，1v1约战赛1
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            dataJD["ec"] = 10000;
            DataManager.Instance.handleData(dataJD, true, false, succ);
            return;
        }

        int playerId = Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerId);
        if (player == null)
        {
            dataJD["ec"] = 2;
            DataManager.Instance.handleData(dataJD, true, false, succ);
            return;
        }

        int selectMode = Convert.ToInt32(mode);
        int levelID = Convert.ToInt32(id);

        // The flow is the same as stageStart but without the energy deduction, so the zero-energy
        // event fires only if ep was already 0.
        if (player.ep == 0)
        {
            SDK.SniperSDKMgr.GetInstance().gaManager.EPisZero(levelID);
        }


        //玩家关卡关系表
        T_PlayerMultipleStage player_multi_stage = getPlayerStageLevel(playerId, levelID);
        dataJD["ec"] = 0;
        dataJD["em"] = string.Empty;
        //Data返回平台信息
        LitJson.JsonData syncData = new LitJson.JsonData();
        LitJson.JsonData updateData = new LitJson.JsonData();
        LitJson.JsonData multi_level = new LitJson.JsonData();
        multi_level["tbl"] = Constant.tbl_multiple_level;
        multi_level["data"] = player_multi_stage.ToString();
        updateData.Add(multi_level);

        LitJson.JsonData playerTable = new LitJson.JsonData();
        playerTable["tbl"] = Constant.tbl_player;
        playerTable["data"] = player.ToString();
        updateData.Add(playerTable);

        syncData["update"] = updateData;
        dataJD["sync"] = syncData;
        DataManager.Instance.handleData(dataJD, true, false, succ);
    }
}
