/*
 * Pays out the ATM module's stored amount as gold for type 1 or diamonds for type 2. It then
 * resets the ATM module state and only afterwards completes the request. The amounts come from the
 * cached PlayerModuleStatus int1 and int2. The response with the money sync row is built first but
 * is handed to handleData inside the UpdateModule_State callback.
 */
using System.Collections.Generic;
using LitJson;
using Ixvovik;
using System;
using UnityEngine;

public class GetATMMoney
{
	public static GetATMMoney Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new GetATMMoney();
			}
			return _instance;
		}
	}

	public void GetATMBuy(Dictionary<string, string> requestParam, Action<JsonData> succ, Action<int> fail = null, Action<int> sysFail = null)
	{
		JsonData data = new JsonData();
		string get_type;
		requestParam.TryGetValue("type", out get_type);
		string get_pid;
		requestParam.TryGetValue("pid", out get_pid);
		if (string.IsNullOrEmpty(get_type) || string.IsNullOrEmpty(get_pid))
		{
			data["ec"] = ErrorType.prama_is_null;
			DataManager.Instance.handleData(data, true, false, succ);
			return;
		}

		// Convert.ToInt32 throws on non-numeric text. Only emptiness was checked above.
		int type = Convert.ToInt32(get_type);
		int playerID = Convert.ToInt32(get_pid);


		Dictionary<string, string> pl = new Dictionary<string, string>();
		PlayerModuleStatus playerinfo = UserRoleManager.Instance.GetPlayerModuleStatus(Constant.Atm);
		T_PlayerMoney playerMoney = DAO<T_PlayerMoney>.GetInfoWithCondition("player_money", "player_id", playerID);
		// When no ATM status exists, or type is neither 1 nor 2, nothing is added, but the
		// response still reports success with the unchanged money row.
		if (playerinfo != null)
		{
			if (type == 1)
			{
				playerMoney.addGold(playerinfo.int1, false);

			}
			else if (type == 2)
			{
				playerMoney.adddDiamond(playerinfo.int2);
			}
		}

		JsonData playerJsonData = new JsonData();
		playerJsonData["tbl"] = Constant.tbl_player_money;
		playerJsonData["data"] = playerMoney.ToString();
		JsonData updatecSyncData = new JsonData();
		JsonData updateSyncDatas = new JsonData();
		updateSyncDatas.Add(playerJsonData);
		updatecSyncData["update"] = updateSyncDatas;

		data["ec"] = ErrorType.success;
		data["em"] = 0;
		data["sync"] = updatecSyncData;

		// The reset request takes pid from the logged-in role rather than from requestParam, uses
		// type Atm, and sets all six integer fields to "0".
		pl.Add("pid", UserRoleManager.Instance.userRoleInfo.srvData.id.ToString()); 
		pl.Add("type", Constant.Atm.ToString());
		pl.Add("Int_1", "0");
		pl.Add("Int_2", "0");
		pl.Add("Int_3", "0");
		pl.Add("Int_4", "0");
		pl.Add("Int_5", "0");
		pl.Add("Int_6", "0");
		
	
		// This is set before the module update returns, so it is stored even if the callback never
		// fires.
		PlayerPrefs.SetInt("UserIsBuyAtm", 2);
		// succ fires only from inside this callback. The money sync is therefore applied after the
		// module state update answers, and StateData is not consulted.
		module_state.Instance.UpdateModule_State(pl, (JsonData StateData) =>
		{
			DataManager.Instance.handleData(data, true, false, succ);
		});

	}

	private static GetATMMoney _instance = null;


}
