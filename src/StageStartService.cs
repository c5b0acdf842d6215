/*
 * Starts a stage for a local request and reports the outcome as JSON. It checks the level and
 * player ids, loads the player, may deduct ep by mode, then loads or builds the stage-level
 * record. It passes an error code and a sync list to DataManager.handleData along with the succ
 * callback.
 */
using System;
using System.Collections.Generic;
using Ixvovik;
using LitJson;

public class StageStartService {

    /// <summary>
    /// Created on first read of Instance and reused afterwards.
    /// </summary>
    private static StageStartService _instance = null;

    public static StageStartService Instance {
        get {
            if (_instance == null) {
                _instance = new StageStartService ();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Every outcome goes through succ via handleData: ec 10000 for a missing id or pid, 2 for an
    /// unknown player, 0 on success.
    /// </summary>
    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ,Action<int> fail=null, Action<int> sysFail = null){
		HudManager.Instance.PopWaitView ();

		JsonData returnData = new JsonData ();
		string levelId;
		requestParam.TryGetValue ("id", out levelId);
		string playerId;
		requestParam.TryGetValue ("pid", out playerId);
		string mode;
		requestParam.TryGetValue ("mode", out mode);
		if (string.IsNullOrEmpty (levelId) || string.IsNullOrEmpty (playerId)) {
			returnData ["ec"] = 10000;
			DataManager.Instance.handleData (returnData, true, false, succ);
			return;
		}
		// Convert.ToInt32 throws on a non-numeric string, but returns 0 for null, so a missing
		// mode behaves as mode 0.
		int pid = Convert.ToInt32 (playerId);
		T_Player player = DAO<T_Player>.GetInfoWithCondition ("player", new object[] { "id", pid });
		if (player == null) {
			returnData ["ec"] = 2;
			DataManager.Instance.handleData (returnData, true, false, succ);
			return; 
		}
		int modeInt = Convert.ToInt32 (mode);
		int levelIdInt = Convert.ToInt32 (levelId);
		// Example: mode 2 with ep 1 deducts nothing and ep stays 1, so ep never goes negative;
		// level 100001 and IsMaxEp skip deduction entirely.
		if (levelIdInt != 100001 && !PushgitManager.Instance.IsMaxEp) {
			if (modeInt == 0) {
				if (player.ep >= 1) {
					player.ep -= 1;
				}
			} else if (modeInt == 1) {
				if (player.ep >= 1) {
					player.ep -= 1; 
				}
			} else {
				if (player.ep >= 2) {
					player.ep -= 2; 
				}
			}
		}

        T_PlayerStageLevel levelInfo = this.getPlayerStageLevel (pid, levelIdInt);
		returnData ["ec"] = 0;
		returnData ["em"] = string.Empty;
		JsonData dataUpdateList = new JsonData ();


		// The update list holds the stage-level entry first, then the player entry, each as the
		// record's ToString text.
		JsonData jData0 = new JsonData ();
		jData0 ["tbl"] = Constant.tbl_stage_level;
		jData0 ["data"] = levelInfo.ToString ();
		dataUpdateList.Add (jData0);

		JsonData jData1 = new JsonData ();
		jData1 ["tbl"] = Constant.tbl_player;
		jData1 ["data"] = player.ToString ();
		dataUpdateList.Add (jData1);

		JsonData sendData = new JsonData ();
		sendData ["update"] = dataUpdateList;
		returnData ["sync"] = sendData;
		DataManager.Instance.handleData (returnData, true, false, succ);
	}



    /// <summary>
    /// Looks up by player_id and stage_level_id; when none exists, it returns a new zeroed record
    /// for today's day-of-year without storing it.
    /// </summary>
    public T_PlayerStageLevel getPlayerStageLevel(int playerId, int levelId)
    {
        T_PlayerStageLevel stageLevel = DAO<T_PlayerStageLevel>.GetInfoWithCondition(Constant.tbl_stage_level, new object[] { "player_id", playerId, "stage_level_id", levelId });
        if (stageLevel == null)
        {
            stageLevel = new T_PlayerStageLevel();
            stageLevel.Player_id = playerId;
            stageLevel.Stage_level_id = levelId;
            stageLevel.Status = 0;
            stageLevel.Stars = string.Empty;
            stageLevel.Times = 0;
            stageLevel.Score = 0;
            stageLevel.Day = TimeUtil.GetDayOfYear();
            stageLevel.Reset = stageLevel.Reset;
            stageLevel.Sc = 0;
        }
        return stageLevel;
    }
}
