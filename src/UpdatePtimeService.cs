/*
 * Resets one player row's Create_time to the value of ToolUtil.getNowUtcSeconds and returns that
 * player as a sync update through DataManager. getPlayerInfoSyncMap builds the sync shape: a
 * single "update" entry naming the player table, with the player's text form as its data.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class UpdatePtimeService
{
    /// <summary>
    /// Created lazily by Instance on first read.
    /// </summary>
    private static UpdatePtimeService _instance = null;

	public UpdatePtimeService()
	{
	}

	public static UpdatePtimeService Instance
	{
		get
		{
			if (_instance == null)
            {
				_instance = new UpdatePtimeService ();
			}
			return _instance;
		}
	}

    public void upTime(Dictionary<string,string> requestParam,Action<JsonData> succ,
                       Action<int> fail = null, Action<int> sysFail = null)
    {
        JsonData data = new JsonData();

        // The player is looked up by a fixed id rather than by a request value; if no row is
        // found, login_2 is returned.
        T_Player player = DAO<T_Player>.GetInfoWithCondition("player", "id", 39);
        if(player == null)
        {
            data["ec"] = (int)ErrorCode.login_2;
            DataManager.Instance.handleData (data, true, false, succ);
            return;
        }

        //更换礼物礼包时间
        player.Create_time = ToolUtil.getNowUtcSeconds();

        data["ec"] = 0;
        JsonData sync = new JsonData();
        // The sync object comes entirely from getPlayerInfoSyncMap.
        sync =  getPlayerInfoSyncMap(player);
        data["sync"] = sync;
        DataManager.Instance.handleData (data, true, false, succ);
    }

    public JsonData getPlayerInfoSyncMap(T_Player player)
    {
        JsonData sync = new JsonData();
        JsonData update = new JsonData();
        JsonData map = new JsonData();
        map["tbl"] = Constant.tbl_player;
        map["data"] = player.ToString();
        update.Add(map);
        sync["update"] = update;
        return sync;
    }

    /// <summary>
    /// Returns true only for the three listed ids and false for anything else, including null.
    /// </summary>
    private bool isDiscountProduct(string id)
    {
        if (id == "com.zenvazo_5"
            || id == "com.zenvazo_6"
            || id == "com.zenvazo_7")
        {
            return true;
        }
        return false;
    }
}
