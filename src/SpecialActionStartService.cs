/*
 * Handles a stage-start request. It reads the level, player and mode from the parameter map and
 * loads the player. It then lowers the player's ep according to the mode. It replies through
 * DataManager.handleData with either an error code or a sync update holding the player row and the
 * player's stage record. getPlayerStageLevel supplies that record, building a zeroed one for today
 * when none exists. One lazily created instance is shared through Instance.
 */
using System;
using System.Collections.Generic;
using LitJson;
using Ixvovik;

public class SpecialActionStartService
{
    private static SpecialActionStartService _instance = null;
    public SpecialActionStartService()
    {
    }
		public static SpecialActionStartService Instance
		{
			get {
				if (_instance == null){
					_instance = new SpecialActionStartService();
				}
				return _instance;
			}
		}

	public void stageStart(Dictionary<string, string> requestParam, Action<LitJson.JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData result = new JsonData();
		string levelId;
		requestParam.TryGetValue("id", out levelId);
		string playerId;
		requestParam.TryGetValue("pid", out playerId);
		string mode;
		requestParam.TryGetValue("mode", out mode);

		// Missing id or pid ends the request with code 10000, reported through succ.
		if (string.IsNullOrEmpty(levelId) || string.IsNullOrEmpty(playerId))
		{
			result["ec"] = 10000;
			DataManager.Instance.handleData(result, true, false, succ);
			return;
		}

		int _playerId = Convert.ToInt32(playerId);
		T_Player _player = DAO<T_Player>.GetInfoWithCondition("player", "id", _playerId);

		if( _player == null ) {
			result["ec"] = 2;
			DataManager.Instance.handleData(result, true, false, succ);
			return;
		}

		// Convert.ToInt32 turns a missing mode (null) into 0, so it is charged like mode 0.
		int _mode = Convert.ToInt32(mode);

		#region flos, ep

		int _levelId = Convert.ToInt32(levelId);
		// Level 100001 and the IsMaxEp flag skip the charge. Mode 0 costs 2 ep and mode 1 costs 1.
		// With too little ep nothing is deducted and the start still proceeds, e.g. ep 1 in mode 0
		// stays 1.
		if( _levelId != 100001 && PushgitManager.Instance.IsMaxEp == false)
		{
			if( _mode == 0 )
			{
				if( _player.ep >= 2 ) {
					_player.ep-=2;
				}
			}
			else if(_mode == 1)
			{
				if( _player.ep >= 1 )
				{
					_player.ep--;
				}
			}
		}
		#endregion

		var _playerStageLevel = getPlayerStageLevel(_playerId, _levelId);

		result["ec"] =  0;
		result["em"] = string.Empty;

		JsonData sync = new JsonData();

		JsonData playerStageLevel = new JsonData();
		playerStageLevel["tbl"] = Constant.tbl_gve_level;
		playerStageLevel["data"] = _playerStageLevel.ToString();
		sync.Add(playerStageLevel);

		JsonData player = new JsonData();
		player["tbl"] = Constant.tbl_player;
		player["data"] = _player.ToString();
		sync.Add(player);

		result["sync"] = new JsonData();
		result["sync"]["update"] = sync;
		DataManager.Instance.handleData(result, true, false, succ);
	}

	public T_PlayerGveStage getPlayerStageLevel(int playerId, int levelId)
	{

		T_PlayerGveStage psl = DAO<T_PlayerGveStage>.GetInfoWithCondition( Constant.tbl_gve_level, "player_id", playerId, "stage_id", levelId);
		// A new record is returned without being stored here.
		if(psl == null)
		{
			psl = new T_PlayerGveStage();
			psl.Player_id = playerId;
			psl.Stage_id = levelId;
			psl.Count = 0;
			psl.Score = 0;
			
			psl.Day = TimeUtil.GetDayOfYear();
		}
		return 	psl;
	}


}
