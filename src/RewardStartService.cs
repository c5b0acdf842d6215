/*
 * Handles a stage-start request without a server round trip. It checks the "id" and "pid"
 * parameters, loads the player row, spends one energy point when the rules allow, and raises a
 * per-player module counter. It then packs the player and module rows into a "sync.update" array,
 * reports the start to the SDK, and passes the reply to DataManager.handleData with the success
 * callback. getPlayerStageLevel separately returns a player's stored stage-level row, or an
 * unsaved default built in memory.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class RewardStartService
{
	/// <summary>
	/// Created lazily on the first read of Instance and reused after that.
	/// </summary>
	private static RewardStartService _instance = null;
	
	public static RewardStartService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new RewardStartService();
			}	
			return _instance;
		}
	}
	
	public RewardStartService()
	{
	}

    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
    {
        HudManager.Instance.PopWaitView(null);
        JsonData req = new JsonData();
        // On a missing key TryGetValue sets these to null, so the string.Empty initial values are
        // always overwritten.
        string id = string.Empty;
        string pid = string.Empty;
        string mode = string.Empty;
        requestParam.TryGetValue("id", out id);
        requestParam.TryGetValue("pid", out pid);
        requestParam.TryGetValue("mode", out mode); ;

        // Only id and pid are required. A missing mode stays null, and Convert.ToInt32(null) gives
        // 0, so it is treated as mode 0.
        if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pid))
        {
            req["ec"] = 10000;
            DataManager.Instance.handleData(req, true, false, succ, null);
            return;
        }
        // A non-numeric pid throws FormatException here instead of producing an error code in the
        // reply.
        int playerid = Convert.ToInt32(pid);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", new object[] { "id", playerid });

        if (player == null)
        {
            req["ec"] = 2;
            DataManager.Instance.handleData(req, true, false, succ, null);
            return;
        }

        int modeType = Convert.ToInt32(mode);

        int levelId = Convert.ToInt32(id);

        // Energy is spent only when the level is not 100001 and IsMaxEp is false. Modes 0 and 1
        // each take one point, and any other mode takes none. The ep >= 1 guard keeps energy from
        // going below zero.
        if (levelId != 100001 && !PushgitManager.Instance.IsMaxEp)
        { 
            //让体力减一
            if (modeType == 0)
            {
                if (player.ep >= 1)
                {
                    player.ep--;
                }

            }
            else if (modeType == 1)
            {
                if (player.ep >= 1)
                {
                    player.ep--;
                }

            }
        }
    

      

        // The module counter changes only when this row already exists. No row is created here.
        T_PlayerMouduleStatus PlayerMouduleStatus = DAO<T_PlayerMouduleStatus>.GetInfoWithCondition("player_module_status",
          new object[] { "player_id", playerid, "type", Constant.levelMoudle }); ;
        req["ec"] = 0;
        req["em"] = string.Empty;
        JsonData updateArray = new JsonData();
        if (PlayerMouduleStatus != null)
        {
            PlayerMouduleStatus.Int1++; //获奖次数加一
            // The counter is capped at 4. For example, 3 becomes 4, and 4 becomes 5 and is then
            // set back to 4.
            if (PlayerMouduleStatus.Int1 >= 5)
            {
                PlayerMouduleStatus.Int1 = 4;
            }
            JsonData  tableData = new JsonData();
            tableData["tbl"] = Constant.tbl_player_module_status;
            tableData["data"] = PlayerMouduleStatus.ToString();
            updateArray.Add(tableData);
            
        }

        // 体力的值变化了，需要同步到后端去
        JsonData moneyTableData = new JsonData();

        // The player row is always added to the sync, even when ep did not change.
        moneyTableData["tbl"] = Constant.tbl_player;
        moneyTableData["data"] = player.ToString();
        updateArray.Add(moneyTableData);

        JsonData sync = new JsonData();
        sync["update"] = updateArray;
        req["sync"] = sync;
        SDK.SniperSDKMgr.GetInstance().gaManager.RewardStart(levelId, 1);
        DataManager.Instance.handleData(req, true, false, succ, null);
    }

    // 获取当前关卡信息（关卡状态等）
    public T_PlayerStageLevel getPlayerStageLevel(int playerId, int levelId)
    {
        // Returns the stored row if there is one. Otherwise it returns a fresh row with status 0,
        // empty stars, zero times, score and Sc, and Day set to today. Nothing is written to
        // storage here.
        T_PlayerStageLevel pstageLevelInfo = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level,
            new object[] { "player_id", playerId, "stage_level_id", levelId });
        if (pstageLevelInfo == null)
        {
            pstageLevelInfo = new T_PlayerStageLevel();
            pstageLevelInfo.Player_id = playerId;
            pstageLevelInfo.Stage_level_id = levelId;
            pstageLevelInfo.Status = 0;
            pstageLevelInfo.Stars = string.Empty;
            pstageLevelInfo.Times = 0;
            pstageLevelInfo.Score = 0;
            pstageLevelInfo.Day = TimeUtil.GetDayOfYear(); ;
            pstageLevelInfo.Reset = pstageLevelInfo.Reset;
            pstageLevelInfo.Sc = 0;
        }
        return pstageLevelInfo;
    }

}
