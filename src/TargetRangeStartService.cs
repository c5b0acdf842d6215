/*
 * Starts a stage for a player. It reads the mission, player and mode from the request map, loads
 * the player row, may take one point of ep, and returns the player row as a sync update. Every
 * exit, error or success, goes through DataManager.handleData with a code in "ec", so the success
 * callback receives failures as well as the result.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using SDK;
using UnityEngine;

public class TargetRangeStartService
{
    /// <summary>
    /// Created lazily by Instance on first read; the public constructor still allows separate
    /// instances.
    /// </summary>
    private static TargetRangeStartService _instance = null;

    public TargetRangeStartService()
    {
    }

    public static TargetRangeStartService Instance
    {
		get
		{
			if (_instance == null)
			{
				_instance = new TargetRangeStartService ();
			}
			return _instance;
		}

	}

    /*
     * requestParam
     * pid 玩家pid
     * id 关卡id
     * */
    public void stageStart(Dictionary<string, string> requestParam, Action<JsonData> succ,
                           Action<int> fail = null, Action<int> sysFail = null)
    {
        // The wait view is popped before any check, so it also happens on the error paths below.
        HudManager.Instance.PopWaitView(null);
        JsonData data = new JsonData();
        string missionIdStr;
        requestParam.TryGetValue("id", out missionIdStr);
        string playeridStr;
        requestParam.TryGetValue("pid", out playeridStr);
        string modeStr;
        requestParam.TryGetValue("mode", out modeStr);
        if (string.IsNullOrEmpty(missionIdStr) || string.IsNullOrEmpty(playeridStr))
        {
            data["ec"] = (int)ErrorCode.common_1;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // Empty values were rejected above, but non-numeric text still makes Convert.ToInt32
        // throw.
        int playerid = Convert.ToInt32(playeridStr);
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", playerid);
        if (player == null)
        {
            data["ec"] = (int)ErrorCode.login_2;
            DataManager.Instance.handleData(data, true, false, succ);
            return;
        }

        // mode is not required; a missing "mode" key leaves modeStr null, which Convert.ToInt32
        // turns into 0, so an absent mode behaves like mode 0.
        int mode = Convert.ToInt32(modeStr);
        int missionId = Convert.ToInt32(missionIdStr);
        // 扣体力
        if(missionId!=100001 && !PushgitManager.Instance.IsMaxEp)
        {
            // ep is taken only when the mission id differs from the excluded one and IsMaxEp is
            // false. Modes 0 and 1 each take one point and any other mode takes none. An ep of 0
            // stays 0 rather than going negative.
            if (mode == 0)
            {
                if (player.ep >= 1)
                {
                    player.ep--;
                }
            }
            else if (mode == 1)
            {
                if (player.ep >= 1)
                {
                    player.ep--;
                }
            }
        }

        // The sync payload holds one "update" entry naming the player table, with the player's
        // ToString text as the changed row.
        data["ec"] = 0;
        data["em"] = string.Empty;
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        JsonData map = new JsonData();
        map["tbl"] = Constant.tbl_player;
        map["data"] = player.ToString();
        update.Add(map);
        sync["update"] = update;
        data["sync"] = sync;
        // Reported to the analytics manager before the response is handed to DataManager.
        SniperSDKMgr.GetInstance ().gaManager.RewardStart (missionId, 1);
        DataManager.Instance.handleData(data, true, false, succ);
    }
}
