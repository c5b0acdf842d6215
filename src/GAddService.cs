/*
 * Grants a fixed 5 diamonds to a player, counts one ad view toward the matching achievement, and
 * sends the money row plus any achievement rows as sync through DataManager.handleData. Unlike
 * DGAddService.gAdd, it takes no amounts and sets no data block, so succ receives null.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;

public class GAddService
{
	public static GAddService Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GAddService();
			}
			return _instance;
		}
	}

	public void gAdd(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData response = new JsonData();
		string player_id;
		requestParam.TryGetValue("playerId", out player_id);
		if (string.IsNullOrEmpty(player_id))
		{
			response["ec"] = ErrorType.prama_is_null;
			DataManager.Instance.handleData(response, true, false, succ);
			return;
		}
		// Convert.ToInt32 throws on a non-numeric id. Only emptiness is checked above.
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


		// The reward is a constant 5 diamonds per call, regardless of request parameters.
		pme.Diamond = pme.Diamond + 5;


		response["ec"] = 0; //操作成功
		JsonData data = new JsonData();

		// The money sync object is built first, so addPlayerAchiveToSync below appends achievement
		// rows into it.
		data = getDiamondInfoSyncMap(pme);

		//看广告成就
		List<T_PlayerAchivement> achiveUpList = new List<T_PlayerAchivement> { };
		// Reports one ad view for this player. Achievements it changes are collected in
		// achiveUpList and added to sync.
		ServiceUtil.Instance.updateAchivement(Constant.achieve_view_ads, 1, 0, playerId, achiveUpList);
		foreach (T_PlayerAchivement tp in achiveUpList)
		{
		   
			ServiceUtil.Instance.addPlayerAchiveToSync(tp, data);
		}


		response["sync"] = data;
		DataManager.Instance.handleData(response, true, false, succ);
	}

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

	private static GAddService _instance = null;


}
